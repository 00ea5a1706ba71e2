/*
 * Logs each click and, when pt is set, plays it forward; ExecuteInEditMode makes it run in the
 * editor too.
 */
using UnityEngine;


[ExecuteInEditMode()]
public class NewButton : MonoBehaviour
{

	private UISprite sampleSprite;
    private UITexture sampleTexture;
	private UISprite copySprite;
	private UITexture copyTexture;
	private UIPlayTween pt;


	public Vector3 scale_from=Vector3.one;
	public Vector3 scale_to=new Vector3(1.2f,1.2f,1.2f);

	void Start(){
		chuli ();
	}

	void chuli(){
	}

	void Update(){
		
	}

	/// <summary>
	/// NGUI sends OnClick to the clicked object.
	/// </summary>
	void OnClick(){
		UnityEngine.Debug.Log ("click");
		if (pt != null) {
			pt.Play (true);
		}
	}

}
