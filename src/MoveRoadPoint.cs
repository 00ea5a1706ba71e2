using UnityEngine;

public class MoveRoadPoint : MonoBehaviour {
	public Transform copy_road;

	void Start () {
		// Adds one copy of copy_road per child, each following this spline.
		for (int i = 0; i < copy_road.childCount; i++) {
			GameObject tmp_obj = Instantiate(copy_road).gameObject;
			tmp_obj.transform.parent = transform;
			tmp_obj.GetComponent<Dreamteck.Splines.SplinePositioner> ().computer = GetComponent<Dreamteck.Splines.SplineComputer> ();
		}
	}
}
