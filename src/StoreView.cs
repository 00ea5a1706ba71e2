/*
 * Runs the store preview: a ball model on a scrolling road between two building sets that loop
 * past it. Awake builds the road tint, ball and trail once. OnEnable, ChangeBall and ChangeTrail
 * swap in the selected ball and trail, and Update scrolls the textures and buildings every frame.
 */
using UnityEngine;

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

		// Renderer.material gives this renderer its own material copy, so the tint and the
		// scrolling touch only this road.
		roadMaterial = road.GetComponent<Renderer> ().material;
		roadMaterial.color = MonoSingleton<GameManager>.Instance.colors [0];	

		ball = (GameObject) Instantiate(MonoSingleton<ResourceManager>.Instance.ball);
		for (int i = 0; i < ball.GetComponentsInChildren<Transform> ().Length; i++) {
			// Moves the whole model hierarchy to the Store layer, as is done again for every new
			// ball and trail.
			ball.GetComponentsInChildren<Transform> () [i].gameObject.layer = LayerMask.NameToLayer ("Store");
		}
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

			// The trail sits in an empty wrapper under ball_parent, which ChangeTrail destroys
			// along with it.
			GameObject trailWrapper = new GameObject ();
			trail.transform.parent = trailWrapper.transform;
			trailWrapper.transform.parent = ball_parent.transform;
			trailWrapper.transform.localPosition = Vector3.zero;
			trailWrapper.transform.localEulerAngles = Vector3.zero;

			tail.SetActive (false);
		} else {
			tail.SetActive (true);
			tailMaterial.mainTexture = textures [GameData.Instance.getTrailNum (true)];	
		}




		tail_effect.Play ();

		Vector3 buildings2Position = buildings2.transform.position;
		// Starts buildings2 50 units ahead of buildings1, so after the wrap in Update the two sets
		// stay 50 apart over a 100-unit loop.
		buildings2Position.z += 50f;
		buildings2.transform.position = buildings2Position;

	}

	void OnEnable() {
		// On the first enable this runs after Awake, so a ball already exists for ChangeBall to
		// replace.
		ChangeBall (GameData.Instance.getWheelNum (true));
		ChangeTrail (GameData.Instance.getTrailNum (true));
	}
	
	// Update is called once per frame
	void Update () {

		Vector2 roadOffset = roadMaterial.mainTextureOffset;

		float x = Time.deltaTime * -1f;
		roadOffset += new Vector2 (x, 0);
		// Keeps the offset from going negative, for example -0.02 becomes 0.98.
		if (roadOffset.x < 0) {
			roadOffset += new Vector2 (1f, 0f);
		}

		roadMaterial.mainTextureOffset = roadOffset;

		if (tail.activeSelf) {
			Vector2 tailOffset = tailMaterial.mainTextureOffset;
			// Subtracting the negative step raises y, so the tail texture scrolls on its own axis
			// and wraps at 1.
			tailOffset -= new Vector2 (0, x);
			if (tailOffset.y >= 1f) {
				tailOffset += new Vector2 (0, -1f);
			}
			tailMaterial.mainTextureOffset = tailOffset;
		}

		Vector3 buildings1Position = buildings1.transform.position;

		buildings1Position.z += x * 20f;
		// Moving at 20 units per second, a set that passes -50 jumps back to 50; for example,
		// -49.9 minus 0.2 gives -50.1 and resets.
		if (buildings1Position.z <= -50f) {
			buildings1Position.z = 50f;
		}

		buildings1.transform.position = buildings1Position;


		Vector3 buildings2Position = buildings2.transform.position;

		buildings2Position.z += x * 20f;
		if (buildings2Position.z <= -50f) {
			buildings2Position.z = 50f;
		}

		buildings2.transform.position = buildings2Position;
	}

	public void Init() {

		if (ball != null) {
			ball.GetComponent<Skin> ().ChangeShape (Shape.TRIANGLE);
			ball.GetComponent<Animator> ().SetBool ("run", true);
		}

		tail_effect.Play ();


	}

	public void ChangeBall(int wheel_num) {

		// Detaching first takes the old ball out of ball_parent at once, since Destroy only
		// removes it at the end of the frame.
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
			Transform oldWrapper = trail.transform.parent;
			trail.transform.parent = null;
			Destroy (trail);

			oldWrapper.parent = null;
			Destroy (oldWrapper.gameObject);
		}


		// Numbers 5 and up load a preview prefab, so 7 loads Trails_Preview_Path[2]; lower numbers
		// show the flat tail with textures[trail_num].
		if (trail_num >= 5) {
			trail = (GameObject) Instantiate(Resources.Load(ResourceManager.Trails_Preview_Path[trail_num - 5]));

			for (int i = 0; i < trail.GetComponentsInChildren<Transform> ().Length; i++) {
				trail.GetComponentsInChildren<Transform> () [i].gameObject.layer = LayerMask.NameToLayer ("Store");
			}

			GameObject trailWrapper = new GameObject ();
			trail.transform.parent = trailWrapper.transform;
			trailWrapper.transform.parent = ball_parent.transform;
			trailWrapper.transform.localPosition = Vector3.zero;
			trailWrapper.transform.localEulerAngles = Vector3.zero;

			tail.SetActive (false);

		} else {
			tail.SetActive (true);
			tailMaterial.mainTexture = textures [trail_num];	
		}
	}
}
