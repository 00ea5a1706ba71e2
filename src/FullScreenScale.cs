/*
 * Stretches this object along one axis at start so a 720 by 1280 design fills screens of another
 * aspect ratio.
 */
using UnityEngine;
using DG.Tweening;


public class FullScreenScale : MonoBehaviour {

	public const float design_width = 720.0f;
	public const float design_height = 1280.0f;

	private float scale_x;
	private float scale_y;


	// Use this for initialization
	void Start () {
		scale_x = Screen.width / design_width;
		scale_y = Screen.height / design_height;
		// A 1440x1280 screen gives 2 and 1, so x scales to 2.
		if (scale_x > scale_y) {
			transform.localScale = new Vector3(scale_x / scale_y, 1.0f, 1.0f);			
		}
		else {
			transform.localScale = new Vector3(1.0f, scale_y / scale_x, 1.0f);			
		}
	}

	public void log() {
		Debug.Log("click");		
	}

}
