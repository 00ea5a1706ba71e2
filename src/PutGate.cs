/*
 * Marker component, also run in edit mode, holding one gate's type, movement flag and speed,
 * special flag, and body and border objects for each shape.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PutGate : MonoBehaviour {
	public enum Gate_Type
	{
		RED,
		YELLOW,
		GREEN,
		PURPLE
	}
	public Gate_Type gate_type;
	public bool isMoved;
	public float move_speed;
	public bool isSpecial;

	[Space(20)]
	public GameObject rectangle_body;
	public GameObject triangle_body;
	public GameObject circle_body;
	public GameObject star_body;
	public GameObject rectangle_border;
	public GameObject triangle_border;
	public GameObject circle_border;
	public GameObject star_border;

	// Use this for initialization
	void Start () {
	}
}
