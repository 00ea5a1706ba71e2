using UnityEngine;

public class WheelButton : MonoBehaviour {


	// Use this for initialization
	void Start () {
        UIDragScrollView uiUIDragScrollView = GetComponent<UIDragScrollView>();
	}
	
	// Update is called once per frame
	void Update () {
        // Scale peaks at positions that are multiples of 720, e.g. x = 735 gives f = 15.
        float f = Mathf.Abs(transform.localPosition.x % 720);
        // t is 1 at f = 0 and falls to 0 at f = 30, so scale runs from 1 down to 0.8.
        float t = Mathf.InverseLerp(30, 0, Mathf.Min(f, 30));

        transform.localScale = new Vector3(0.8f + t*0.2f, 0.8f + t * 0.2f, 1);
    }
}
