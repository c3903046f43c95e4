/*
 * Base for slot views: subclasses fill content in setData and react in ClickButton, while
 * ShowButton keeps the button object's active state in step with the flag.
 */
using UnityEngine;

public abstract class MissionView : MonoBehaviour
{
    public GameObject button;

    protected Animator anim;

    public abstract void setData(Mission data, int slotPos);

    public abstract void ClickButton();

    public int slotPos { get; set; }

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    private bool showButton = true;

    public bool ShowButton
    {
        get { return showButton; }
        set
        {
            showButton = value;
            button.SetActive(showButton);
        }
    }
}
