/*
 * Deactivates its own GameObject when the private Hide method runs.
 */
using UnityEngine;


public class ExpendableUIElement : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }
}
