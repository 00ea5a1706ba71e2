/*
 * Instantiates one copy of copy_road per child it has, parents each copy here and binds its
 * SplinePositioner to this spline.
 */
using UnityEngine;

public class MoveRoadPoint : MonoBehaviour {
	public Transform copy_road;

	void Start () {
		for (int i = 0; i < copy_road.childCount; i++) {
			GameObject road = Instantiate(copy_road).gameObject;
			road.transform.parent = transform;
			road.GetComponent<Dreamteck.Splines.SplinePositioner> ().computer = GetComponent<Dreamteck.Splines.SplineComputer> ();
		}
	}
}
