using UnityEngine;

/// <summary>
/// Shop preview. It scrolls the road texture and two building blocks, and shows the selected ball
/// and trail on the Store layer.
/// </summary>
public class StoreView : MonoBehaviour {

	public GameObject road;

	public GameObject buildings1;
	public GameObject buildings2;
	public GameObject ball_parent;

	public GameObject tail;

	public ParticleSystem tail_effect;

	public Texture[] textures;

	private Material roadMaterial;

	private GameObject ball;
	private GameObject trail;
	private Material tailMaterial;
	void Awake () {

		roadMaterial = road.GetComponent<Renderer> ().material;
		roadMaterial.color = MonoSingleton<GameManager>.Instance.colors [0];	

		ball = (GameObject) Instantiate(MonoSingleton<ResourceManager>.Instance.ball);
		for (int i = 0; i < ball.GetComponentsInChildren<Transform> ().Length; i++) {
			ball.GetComponentsInChildren<Transform> () [i].gameObject.layer = LayerMask.NameToLayer ("Store");
		}
		// The whole ball hierarchy is moved to the Store layer before it is parented under
		// ball_parent.
		ball.transform.parent = ball_parent.transform;
		ball.transform.localPosition = Vector3.zero;
		ball.transform.localEulerAngles = Vector3.zero;

		ball.GetComponent<Skin> ().ChangeShape (Shape.TRIANGLE);
		ball.GetComponent<Animator> ().SetBool ("run", true);
	
		tailMaterial = tail.GetComponent<Renderer> ().material;
		if (MonoSingleton<ResourceManager>.Instance.trail_preview != null) {
			trail = (GameObject) Instantiate(MonoSingleton<ResourceManager>.Instance.trail_preview);
			for (int i = 0; i < trail.GetComponentsInChildren<Transform> ().Length; i++) {
				trail.GetComponentsInChildren<Transform> () [i].gameObject.layer = LayerMask.NameToLayer ("Store");
			}

			// The trail sits under its own empty wrapper, and ChangeTrail destroys that wrapper
			// along with it.
			GameObject tmpObject = new GameObject ();
			trail.transform.parent = tmpObject.transform;
			tmpObject.transform.parent = ball_parent.transform;
			tmpObject.transform.localPosition = Vector3.zero;
			tmpObject.transform.localEulerAngles = Vector3.zero;

			tail.SetActive (false);
		} else {
			tail.SetActive (true);
			tailMaterial.mainTexture = textures [GameData.Instance.getTrailNum (true)];	
		}




		tail_effect.Play ();

		// Puts buildings2 50 units ahead of buildings1 so the two blocks take turns across the
		// 100-unit loop in Update.
		Vector3 temp = buildings2.transform.position;
		temp.z += 50f;
		buildings2.transform.position = temp;

	}

	/// <summary>
	/// Runs after Awake and on every re-enable, so the current selection always replaces the
	/// default ball.
	/// </summary>
	void OnEnable() {
		ChangeBall (GameData.Instance.getWheelNum (true));
		ChangeTrail (GameData.Instance.getTrailNum (true));
	}
	
	// Update is called once per frame
	void Update () {

		Vector2 temp = roadMaterial.mainTextureOffset;

		float x = Time.deltaTime * -1f;
		temp += new Vector2 (x, 0);
		// Keeps the road offset in [0, 1) while it falls by 1 per second.
		if (temp.x < 0) {
			temp += new Vector2 (1f, 0f);
		}

		roadMaterial.mainTextureOffset = temp;

		if (tail.activeSelf) {
			Vector2 temp2 = tailMaterial.mainTextureOffset;
			temp2 -= new Vector2 (0, x);
			if (temp2.y >= 1f) {
				temp2 += new Vector2 (0, -1f);
			}
			tailMaterial.mainTextureOffset = temp2;
		}

		Vector3 temp3 = buildings1.transform.position;

		temp3.z += x * 20f;
		// Both blocks move 20 units per second and jump from -50 to 50.
		if (temp3.z <= -50f) {
			temp3.z = 50f;
		}

		buildings1.transform.position = temp3;


		Vector3 temp4 = buildings2.transform.position;

		temp4.z += x * 20f;
		if (temp4.z <= -50f) {
			temp4.z = 50f;
		}

		buildings2.transform.position = temp4;
	}

	public void Init() {

		if (ball != null) {
			ball.GetComponent<Skin> ().ChangeShape (Shape.TRIANGLE);
			ball.GetComponent<Animator> ().SetBool ("run", true);
		}

		tail_effect.Play ();


	}

	public void ChangeBall(int wheel_num) {

		// Destroy is deferred to the end of the frame, so the old ball is detached first and
		// leaves ball_parent right away.
		ball.transform.parent = null;
		Destroy (ball);
		ball = (GameObject) Instantiate(Resources.Load(ResourceManager.Balls_Path[wheel_num]));

		for (int i = 0; i < ball.GetComponentsInChildren<Transform> ().Length; i++) {
			ball.GetComponentsInChildren<Transform> () [i].gameObject.layer = LayerMask.NameToLayer ("Store");
		}
		ball.transform.parent = ball_parent.transform;
		ball.transform.localPosition = Vector3.zero;
		ball.transform.localEulerAngles = Vector3.zero;

		ball.GetComponent<Skin> ().ChangeShape (Shape.TRIANGLE);
		ball.GetComponent<Animator> ().SetBool ("run", true);
	}

	public void ChangeTrail(int trail_num) {

		if (trail != null) {
			Transform del_tr = trail.transform.parent;
			trail.transform.parent = null;
			Destroy (trail);

			del_tr.parent = null;
			Destroy (del_tr.gameObject);
		}


		// Numbers 5 and up are preview prefabs, with 7 giving Trails_Preview_Path[2]. Lower
		// numbers pick a texture for the plain tail.
		if (trail_num >= 5) {
			trail = (GameObject) Instantiate(Resources.Load(ResourceManager.Trails_Preview_Path[trail_num - 5]));

			for (int i = 0; i < trail.GetComponentsInChildren<Transform> ().Length; i++) {
				trail.GetComponentsInChildren<Transform> () [i].gameObject.layer = LayerMask.NameToLayer ("Store");
			}

			GameObject tmpObject = new GameObject ();
			trail.transform.parent = tmpObject.transform;
			tmpObject.transform.parent = ball_parent.transform;
			tmpObject.transform.localPosition = Vector3.zero;
			tmpObject.transform.localEulerAngles = Vector3.zero;

			tail.SetActive (false);

		} else {
			tail.SetActive (true);
			tailMaterial.mainTexture = textures [trail_num];	
		}
	}
}
