/*
 * Rescales a rotated object each frame, using the sine of its z rotation scaled by the starting
 * x/y scale ratio.
 */
using UnityEngine;

public class UnSkew : MonoBehaviour {

	public float XScaleOrig;
	public float YScaleOrig;


	private float localXYScaleRatio;

	/// <summary>
	/// The ratio is read once here, before Update starts overwriting localScale.
	/// </summary>
	void Awake()
	{
		localXYScaleRatio = transform.localScale.x / transform.localScale.y;
	}

	void Start () {
	
	}
	
	void Update () {

		// With a ratio of 1 at 30 degrees, the modifier is 0.5, so x becomes twice XScaleOrig and
		// y becomes half YScaleOrig.
		float sinWidthModifier = Mathf.Abs(Mathf.Sin(Mathf.Deg2Rad * transform.rotation.eulerAngles.z) * localXYScaleRatio);

		// At 0 or 180 degrees the sine is 0; 1 is used instead, which avoids dividing by zero and
		// leaves the original scales.
		if (sinWidthModifier == 0) {
			sinWidthModifier = 1;
		}

		float XScale = XScaleOrig / sinWidthModifier;
		float YScale = YScaleOrig * sinWidthModifier;
		Vector3 scale = new Vector3 (XScale, YScale, 1f);

		transform.localScale = scale;


	}
}
