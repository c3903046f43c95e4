/*
 * Keeps a horizontal ScrollRect snapped so one child sits on the center marker. Start caches the
 * content's children and ReevaluateDistance picks the child nearest to center by world x. Each
 * Update, unless IsDragging is set through BeginDrag/EndDrag, eases the content toward the
 * position that puts that child on center.
 */
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Carousel : MonoBehaviour
{
	public float smoothing;
    public RectTransform center;

    private RectTransform[] scrollChildren;
    private float[] distance;

    private ScrollRect scrollRect;

	public int currentCenteredItemNum = 0;

	public bool CycleLock { get; set;}
	public bool IsDragging { get; set;}

	public void BeginDrag()
	{
        IsDragging = true;
	}

	public void EndDrag()
	{
        IsDragging = false;
	}

	void Start()
    {
		scrollRect = GetComponent<ScrollRect>();
		// The child list is fixed here; children added to the content later are not tracked.
		scrollChildren = new RectTransform[scrollRect.content.transform.childCount];
		distance = new float[scrollChildren.Length];

		var tr = scrollRect.content.transform;
		for(int i = 0; i < scrollChildren.Length; i++)
		{
			scrollChildren[i] = tr.GetChild(i).gameObject.GetComponent<RectTransform>();
		}

		ReevaluateDistance();

    }

    void Update()
    {
        if (!IsDragging)
        {
            SnapToCenter();
        }
    }

    public void ReevaluateDistance()
    {
        for (int i = 0; i < distance.Length; i++)
        {
            distance[i] = Mathf.Abs(scrollChildren[i].transform.position.x - center.transform.position.x);
        }

		// IndexOf returns the first match, so ties go to the lower index: distances {40, 5, 5}
		// give item 1.
		currentCenteredItemNum = Array.IndexOf(distance, distance.Min());
    }

    public void SnapToCenter()
    {
        // Target x puts the child on center: child at 300 and center at 0 gives -300. With
        // smoothing 10 at 60 fps, t is about 0.17, covering a sixth of the remaining gap per
        // frame.
        scrollRect.content.anchoredPosition = new Vector2(Mathf.Lerp(scrollRect.content.anchoredPosition.x,
            -(scrollChildren[currentCenteredItemNum].anchoredPosition.x - center.anchoredPosition.x),
            Time.deltaTime * smoothing), scrollRect.content.anchoredPosition.y);
    }
}
