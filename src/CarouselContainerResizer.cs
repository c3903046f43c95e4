using UnityEngine;
using UnityEngine.UI;

/* 
 * Resizes the container's rect transform's width from the left and right padding plus a fixed spacing per child.
 */
[ExecuteInEditMode]
public class CarouselContainerResizer : MonoBehaviour {
	public float spacing;
	public float paddingLeft;
	public float paddingRight;

	// Sets this container's rect transform width from the number of children
	public void Resize()
	{
		var containerRectTransform = GetComponent<RectTransform>();

		Vector2 newSizeDelta = containerRectTransform.sizeDelta;
		// The width is padding plus spacing per child, inactive ones included. Padding 20+20 with
		// 5 children at spacing 100 gives 540.
		newSizeDelta.x = paddingLeft + paddingRight + transform.childCount * spacing;
		containerRectTransform.sizeDelta = newSizeDelta;
	}
}
