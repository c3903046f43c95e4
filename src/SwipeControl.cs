using UnityEngine;
using System.Collections;

public class SwipeControl : MonoBehaviour {
	//Let the element be controlled or not (also part of custom menu interface)
	public bool controlEnabled = true;
	public bool allowInput = true;
	
	//If you enable this, the script will not automatically call Setup() 
	public bool skipAutoSetup = false;
	
	//How wide is the slider? Should possibly only be changed through script or inspector.
	//Use in combo with skipAutoSetup
	public float partWidth = 0f;

	//We can use clickEdgeToSwitch to let the user click on edges (specified with edgeRectForClickSwitch) to quickly switch to another item
	public bool clickEdgeToSwitch = true;
	/// <summary>
	/// Always 1 / partWidth, so partWidth must be non-zero before Setup or Update run.
	/// </summary>
	private float partFactor = 1;
	
	
	//Which item should the slider start showing?
	public int startValue;
	
	//Which value is the slider set to (involving a lot of smooth animation)
	public int currentValue;
	
	//How many items are in this control? This can be used to define an upper limit on the slider
	public int maxValue;
	
	//Mouse rects can now be set; previously they were set to entire screen which was very bad for interactions with macro camera
	public Rect mouseRect;
	public Rect leftEdgeRectForClickSwitch;
	public Rect rightEdgeRectForClickSwitch;
	
	//Matrix that can be set, if you want a custom mouse-space (for elements rotated etc)
	public Matrix4x4 matrix = Matrix4x4.identity;
	
	//Global variable to see if this element is touched or activated
	private bool touched = false;
	private int mouseStartArea = 0;
	private float smoothDragOffset = 0.2f;
	
	//Variable to control speed of swipe speed measurement
	private float[] prevSmoothValue = new float[20];
	
	//Read-only property to get speed of swipe
	public float Velocity {
		get {
			return xVelocity;
		}
	}
	
	public int LastMouseDataSize {
		get {
			return prevSmoothValue.Length;
		}
		set {
			// Resizing keeps the newest samples up to the new length; sizes below 1 are ignored.
			if (prevSmoothValue.Length != value && value >= 1) {
				float[] tmp = new float[value];
				for (int i =0; i < Mathf.Min(value, prevSmoothValue.Length); i++) {
					tmp[i] = prevSmoothValue[i];
				}
				prevSmoothValue = tmp;
			}
		}
	}
	
	//Public variable that the GUI script can set to see what item the slider should show
	public float smoothValue = 0f;

	
	//Local variables for smoothing algorithm
	private float smoothStartPos= 0f;
	private float lastSmoothValue = 0f;
	private float realtimeStamp = 0f;
	public float maxSpeed = 20f;
	
	//How fast should the slider accelerate when swiped
	public float kLen = 1f;
	
	//multiplier when shooting forward
	public float kVel = 0.1f;

	private Vector2 mStartPos = new Vector2();
	private Vector3 pos = new Vector3();
	private Vector2 tPos = new Vector2();
	private float xVelocity;
	
	//Set value of camera if you use GUI and object is placed x units away from camera		
	public float CameraZDist = 0f;
	public float MaxSmoothLengthForSingleSwipe = 1f;
	
	
	IEnumerator Start (){
		
		if (clickEdgeToSwitch && !allowInput)
		{
			Debug.LogWarning("You have enabled clickEdgeToSwitch, but it will not work because allowInput is disabled!", this);
		}
		
		yield return new WaitForSeconds(0.2f);
		
		if (skipAutoSetup == false) {
			Setup();
		}
	
	}
	
	public void Setup ()
	{
		partFactor = 1f /partWidth;
		// smoothValue takes the old currentValue before currentValue moves to startValue, so the
		// slider animates from there to the start item.
		smoothValue = currentValue;
		currentValue = startValue;
		
		//We call this if we have set the rect but not set the edgeRect yet
		if (mouseRect != new Rect(0.0f, 0.0f, 0.0f, 0.0f))
		{
			SetMouseRect(mouseRect);
		}
		// Edge rects are derived from mouseRect, halves left and right, only while the left edge
		// rect is still all zero.
		if (leftEdgeRectForClickSwitch == new Rect(0.0f, 0.0f, 0.0f, 0.0f))
		{
			CalculateEdgeRectsFromMouseRect();
		}
		
		//Setup transform for control (make it the identity matrix)
		if (matrix == Matrix4x4.zero) 
			matrix = Matrix4x4.identity.inverse;
		
		//transform to Camera
		if (Camera.main.orthographic == true) {
			// Orthographic cameras ignore depth; perspective ones need a distance for
			// ScreenToWorldPoint.
			CameraZDist = 0;
		} else {
			CameraZDist = 20;
		}		
	}
	
	public void SetMouseRect (Rect myRect)
	{
		mouseRect = myRect;
	}
	
	public void CalculateEdgeRectsFromMouseRect ()
	{
		CalculateEdgeRectsFromMouseRect(mouseRect);
	}

	
	
	
	public void CalculateEdgeRectsFromMouseRect (Rect myRect)
	{
		leftEdgeRectForClickSwitch.x = myRect.x;
		leftEdgeRectForClickSwitch.y = myRect.y;
		leftEdgeRectForClickSwitch.width = myRect.width * 0.5f;
		leftEdgeRectForClickSwitch.height = myRect.height;
		
		rightEdgeRectForClickSwitch.x = myRect.x + (myRect.width * 0.5f);
		rightEdgeRectForClickSwitch.y = myRect.y;
		rightEdgeRectForClickSwitch.width = myRect.width * 0.5f;
		rightEdgeRectForClickSwitch.height = myRect.height;
	}
	
	public void SetEdgeRects (Rect leftRect, Rect rightRect)
	{
		leftEdgeRectForClickSwitch = leftRect;
		rightEdgeRectForClickSwitch = rightRect;
	}
	
	private float GetAvgValue (float[] arr)
	{
		float res = 0;
		for (int i = 0; i < arr.Length; i++) {
			res += arr[i];
		}
		
		return res / arr.Length; 
	}
	private void FillArrayWithValue (float[] arr, float val)
	{
		for (int i = 0; i < arr.Length; i++) {
			arr[i] = val;
		}
	}
	
	void Update (){
		if (controlEnabled) 
		{
			partFactor = 1f /partWidth;
			touched = false;
			
			//Only check input if it's allowed
			if (allowInput) 
			{	
				if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)) 
				{
					// Input y counts from the bottom; it is flipped so it matches the top-down
					// rects.
					pos = new Vector3(	Input.mousePosition[0], Screen.height - Input.mousePosition[1], CameraZDist);
					Vector3 transPos = matrix.inverse.MultiplyPoint3x4(pos);
					
					//If the first click went into the mouse rect
					if (Input.GetMouseButtonDown(0) && mouseRect.Contains(transPos))
					{
						// A drag only begins when the press starts inside mouseRect; presses
						// elsewhere are ignored until release.
						mouseStartArea = 1;
					}
					
					//Transform for multicamera setup
					
					Vector3 wpos = Camera.main.ScreenToWorldPoint(transPos);
					tPos = (Vector2)wpos;
					if (mouseStartArea == 1) {
						touched = true;
						
						//Just pressed
						if (Input.GetMouseButtonDown(0)) 
						{
							//Cache original pos of "initial touch" - used for determining where distances were swiped
							mStartPos.x = tPos.x;
							mStartPos.y = tPos.y;
							
							//Cache current SmoothValue state
							smoothStartPos = smoothValue + (tPos.x * partFactor);
							
							FillArrayWithValue(prevSmoothValue, smoothValue);
						}	
						smoothValue = smoothStartPos - (tPos.x * partFactor);
						//Better with a ceil on smooth value for
						//visually pleasing results. ie. no need to float yet ;)
						if (smoothValue < -0.12f) {
							smoothValue = -0.12f;
						} else if (smoothValue > (maxValue + 0.12f) ) {
							smoothValue = (maxValue + 0.12f) ;
						}
						
						//Mouse button released
						if (Input.GetMouseButtonUp(0)) 
						{
							// Movement under 0.1 world units is a tap, not a swipe.
							if ( (tPos - mStartPos).magnitude < 0.1f ){
								//Well, we released at the same spot as clicked, first check if we should skip to another item
								// 	by clicking the left or right edge
								if (clickEdgeToSwitch && Mathf.Abs(currentValue - smoothValue) < 0.2f)
								{
									if (leftEdgeRectForClickSwitch.Contains(transPos))
									{
										currentValue --;
									}
									else if (rightEdgeRectForClickSwitch.Contains(transPos))
									{
										currentValue ++;
									}
								}
								
								//Boundary check
								if (currentValue > maxValue) {
									currentValue = maxValue;
								}
								if (currentValue < 0) {
									currentValue = 0;
								}
							} else {
								// Projects one step ahead from the recent average; the item
								// changes only if that differs from currentValue by more than
								// smoothDragOffset.
								if ( ((currentValue  -  (smoothValue + (smoothValue  - GetAvgValue(prevSmoothValue))) ) > smoothDragOffset) ||
									((currentValue  -  (smoothValue + (smoothValue  - GetAvgValue(prevSmoothValue))) ) < -smoothDragOffset) )  {
									
							
									//Should we do no animation at all, just set it directly
									currentValue = (int) (Mathf.Round(smoothValue + (kLen * (smoothValue - GetAvgValue(prevSmoothValue)))));
									xVelocity = kVel * (smoothValue - GetAvgValue(prevSmoothValue));
	
									
								
									//Boundary check
									if (currentValue > maxValue) {
										currentValue = maxValue;
									}
									if (currentValue < 0) {
										currentValue = 0;
									}
								}
							}
							
							mouseStartArea = 0;
						}
						//Horrendous shifty process, but it finds a good time to estimate swiping speed.
						//Will not work if there are almost no updates in between swiping sequences.
						for (int i = prevSmoothValue.Length - 1; i > 0; i--) {
							prevSmoothValue[i] = prevSmoothValue[i - 1] ;
						}
						prevSmoothValue[0] = smoothValue;
					}
				}
			}
				
			//Don't move the items if we are touching the surface
			if (!touched) 
			{
				// Uses real elapsed time, so the slider still settles when Time.timeScale is 0.
				smoothValue = Mathf.SmoothDamp(smoothValue, currentValue, ref xVelocity, 0.3f, maxSpeed, Time.realtimeSinceStartup - realtimeStamp);	
			}
			// Stamped every frame, even while touched, so the next damping step never sees a long
			// gap.
			realtimeStamp = Time.realtimeSinceStartup;
			
			
		}
	}
		
}
