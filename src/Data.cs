using UnityEngine;

/// <summary>
/// Holds no state; both Unity callbacks are empty.
/// </summary>
public class Data : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
