using UnityEngine;

public class WheelButton : MonoBehaviour {


	// Use this for initialization
	void Start () {
        UIDragScrollView dragScrollView = GetComponent<UIDragScrollView>();
	}
	
	// Update is called once per frame
	void Update () {
        // Scale peaks at positions that are multiples of 720; f is the distance to the nearest
        // one, e.g. x = 735 gives f = 15 and x = 710 gives f = 10.
        float f = Mathf.Abs(transform.localPosition.x % 720);
        f = Mathf.Min(f, 720 - f);
        // t is 1 at f = 0 and falls to 0 at f = 30, so scale runs from 1 down to 0.8.
        float t = Mathf.InverseLerp(30, 0, Mathf.Min(f, 30));

        transform.localScale = new Vector3(0.8f + t*0.2f, 0.8f + t * 0.2f, 1);
    }
}
