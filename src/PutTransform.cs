/*
 * Marker component, also run in edit mode, holding a gate type and a lane count that Road reads.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PutTransform : MonoBehaviour {
	public enum Gate_Type
	{
		RED,
		YELLOW,
		GREEN,
		PURPLE
	}
	public Gate_Type gate_type;
	public int lane_num;

	[Space(20)]
	public GameObject part01;
	public GameObject part02;
	public GameObject part03;
	public GameObject part04;
	public GameObject part05;

	void Start () {
	}
}
