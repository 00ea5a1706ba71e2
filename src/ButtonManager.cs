/*
 * Holds an inspector reference to one UIButton; Start and Update do nothing.
 */
using UnityEngine;

public class ButtonManager : MonoBehaviour {
	public UIButton re;

	void Start () {
	}
	
	void Update () {
	}
}
