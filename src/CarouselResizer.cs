using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scales each content child's "Preview" up as it nears the scroll rect's horizontal world
/// position, and restores its stored size once it is farther than distanceThreshold.
/// </summary>
public class CarouselResizer : MonoBehaviour {

	private Vector2[] startDelta;
	private RectTransform[] childRectTransforms;
	private ScrollRect scrollRect;
	public RectTransform scrollCenter;
	public float magnificationFactor;
	public float distanceThreshold;

	void Start(){

		//get the scroll rect component
		scrollRect = this.GetComponent<ScrollRect>();

		//get all the transform of the content's children
		Transform content = scrollRect.content.transform;

		//initialize the array for the starting deltas and for the child rect transform
		startDelta = new Vector2[ scrollRect.content.transform.childCount ];
		childRectTransforms = new RectTransform[ scrollRect.content.transform.childCount ];	

		// Every content child needs a child named "Preview" with a RectTransform; the sizes stored
		// here are the base for all later scaling.
		for(int i = 0; i < scrollRect.content.transform.childCount; i++){

			//populate the childRectTransform
			childRectTransforms[i] = content.GetChild(i).Find("Preview").GetComponent<RectTransform>();

			//store all the starting deltas
			startDelta[i] = childRectTransforms[i].sizeDelta;
		}
	}

	void Update(){
		this.ResizeChildPreviews();
	}

	/*
	 * Resize the previews of the skins on the game.
	 * The one in the center should be the biggest
	 * 
	 */
	public void ResizeChildPreviews(){
		
		for(int i = 0; i < childRectTransforms.Length; i++){
			
			//calculate the distance between this particular child and the scrollRect
			float distance = Mathf.Abs(childRectTransforms[i].transform.position.x - scrollRect.transform.position.x);

			// Linear falloff that needs distanceThreshold above zero. Threshold 100, magnification
			// 0.5: distance 0 gives size x1.5, distance 50 gives x1.25, distance 100 gives x1.
			if( distance <= distanceThreshold){

				//get the new magnifiction percentage based on the distance
				float newFactor = ( (distanceThreshold - distance)/distanceThreshold ) * magnificationFactor;		
				
				//make the changed
				childRectTransforms[i].sizeDelta = new Vector2( 
				                                               startDelta[i].x + ( startDelta[i].x*newFactor),
				                                               startDelta[i].y + ( startDelta[i].y*newFactor)
				                                               );

			}
			else
			{
				// Reapplied every frame, so a child that leaves the range goes back to base size
				// instead of keeping its last scaled size.
				childRectTransforms[i].sizeDelta = startDelta[i];
			}

		}
	}
}
