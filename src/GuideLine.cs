/*
 * Builds a flat ribbon mesh that runs along a spline ahead of a moving position and keeps it
 * updated each time it is sampled. Start allocates resolution+1 sample points, and CreateMesh
 * turns each point into a left/right vertex pair joined by triangles. InitFollower indexes a
 * road's obstacle children; Mark then samples the spline forward from a percent, easing sideways
 * toward upcoming gate offsets, and UpdateMesh rewrites the vertices and scrolling UVs. reset
 * collapses every point onto target, and the shape applied through setPreShape or draw picks the
 * material tint. Invincible and InvincibleOff loop or restore the material's _Alpha float with a
 * DOTween sequence.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GuideLine : MonoBehaviour {
	public Transform target;
	public Vector3 offset;
	public int resolution;
	public float spread;
	public float width;

	/// <summary>
	/// Centre points, sideways directions and normals for each sample. All three arrays hold
	/// resolution+1 entries and are rewritten in place by reset and Mark.
	/// </summary>
	private Vector3[] lineSegmentPositions;
	private Vector3[] lineSegmentRights;
	private Vector3[] lineSegmentUps;

	/// <summary>
	/// Built once in CreateMesh and reused by UpdateMesh, with two entries per sample point: vertex
	/// 2k lies right of point k and vertex 2k+1 lies left of it.
	/// </summary>
	Vector3[] verticesArray;
	Vector3[] normalsArray;
	Vector2[] uvArray;

	MeshFilter mf;
	Mesh mesh;

	/// <summary>
	/// Scrolling UV offset in world units, kept below spread by UpdateMesh.
	/// </summary>
	float sum_distance;
	bool isDraw;
	public float move_speed;
	Sequence invincible_trail_sequence;
	Shape shape;
	Shape preShape;
	Material material;

	/// <summary>
	/// Tints indexed by changePath, in the order rectangle, triangle, circle, star.
	/// </summary>
	Color[] trail_colors = new Color[] {
		new Color (240f/255f, 0f/255f,  68f/255f, 1f),
		new Color (0f/255f,   209f/255f, 240f/255f, 1f),
		new Color (240f/255f, 215f/255f,  0f/255f, 1f),
		new Color (160f/255f, 0f/255f, 240f/255f, 1f)       
	};
    public Texture[] texture;
	public Dreamteck.Splines.SplineFollower follower;
	public Transform target_transform;
	public float[] gate_offset;
	public GameObject[] gate_splinePositioners;
	public double[] gate_percents;
	/// <summary>
	/// Spline percents of shape-changing items found ahead by the last updateTargetPosition call.
	/// </summary>
	public List<double> transform_percentsList = new List<double>();
	private List<GameObject> obstacleList = new List<GameObject>();
	/// <summary>
	/// One list per obstacleList entry at the same index: its PutGate components, or else a single
	/// PutTransform or PutDoor.
	/// </summary>
	private List<MonoBehaviour>[] obstacleArray;
	private List<double> percentList;
	private float road_width;


	void Start () {
		// Low-end phones get half the samples, so the ribbon has 51 or 101 points.
		resolution = MonoSingleton<GameManager>.Instance.getPhoneLow()?50:100;

		lineSegmentPositions = new Vector3[resolution + 1];
		lineSegmentRights = new Vector3[resolution + 1];
		lineSegmentUps = new Vector3[resolution + 1];

		// Every point starts on this object's own transform, giving a zero-length ribbon until
		// reset or Mark moves the points.
		for (int i = 0; i < lineSegmentPositions.Length; i++)
		{
			lineSegmentPositions[i] = new Vector3 ();
			lineSegmentRights [i] = new Vector3 ();
			lineSegmentUps [i] = new Vector3 ();
			lineSegmentPositions [i] = transform.position;
			lineSegmentRights [i] = transform.right;
			lineSegmentUps [i] = transform.up;
		}
		// Must run before any UpdateMesh, which reuses the mesh and arrays created here.
		CreateMesh (lineSegmentPositions, lineSegmentRights, lineSegmentUps);
		if (material == null) {
			material = GetComponent<MeshRenderer>().material;
		}
	}

	public void setTarget(Transform target)
	{
		this.target = target;
	}

	void CreateMesh(Vector3[] lineSegmentPositions,Vector3[] lineSegmentRights,Vector3[] lineSegmentUps )
	{
		mf = GetComponent<MeshFilter> ();
		mesh = new Mesh ();
		mf.mesh = mesh;

		verticesArray = new Vector3[lineSegmentPositions.Length*2];
		normalsArray = new Vector3[lineSegmentPositions.Length*2];
		uvArray = new Vector2[lineSegmentPositions.Length*2];
		List<int> list_triangles = new List<int> ();

		List<Color> list_colors = new List<Color> ();



		// Each centre point becomes two vertices offset by width along its right vector, and both
		// share its up vector as their normal.
		for (int segments = 0; segments < lineSegmentPositions.Length; segments++)
		{
			Vector3 right = lineSegmentRights[segments] * width;
			verticesArray[segments * 2 ] = lineSegmentPositions[segments] + right;
			normalsArray[segments * 2 ] = lineSegmentUps[segments];
			verticesArray[segments * 2 + 1] = lineSegmentPositions[segments] - right;
			normalsArray[segments * 2 + 1] = lineSegmentUps[segments];
		}

		// 三角ポリゴン配列作成
		for (int  segments = 0; segments< verticesArray.Length;) {
			if (segments + 3 < verticesArray.Length) {
			
				list_triangles.Add (segments);
				list_triangles.Add (segments+1);
				list_triangles.Add (segments+3);

				list_triangles.Add (segments);
				list_triangles.Add (segments+3);
				list_triangles.Add (segments+2);

				segments += 2;
			} else {
				break;
			}
		}


		// Alpha is set per vertex pair: indices 0, 2 and 4 are fully transparent, then (i-5)/5
		// gives 0.2 at 6, 0.6 at 8 and 1 from 10 on, which fades in the start of the ribbon.
		// Colours are set only here.
		for (int i = 0; i < verticesArray.Length; i+=2) {
			uvArray [i] = new Vector2 (0f, 1f);
			uvArray [i + 1] = new Vector2 (1f, 1f);
			float max = 5f;
			if (i < max) {
				list_colors.Add (new Color (1f, 1f, 1f, 0f));
				list_colors.Add (new Color (1f, 1f, 1f, 0f));
			} else {
				list_colors.Add (new Color (1f, 1f, 1f,Mathf.Min(1f,(i-5f)/max)));
				list_colors.Add (new Color (1f, 1f, 1f,Mathf.Min(1f,(i-5f)/max)));
			}
		}


		mesh.vertices = verticesArray;
		mesh.normals = normalsArray;
		mesh.uv = uvArray;
		mesh.triangles = list_triangles.ToArray ();
		// UpdateMesh never recalculates bounds, so this large fixed box stays in force as the
		// vertices move.
		mesh.bounds = new Bounds (Vector3.zero,Vector3.one * 10000f);
		mesh.colors = list_colors.ToArray ();
		mesh.MarkDynamic ();//動的な更新を許可
	}
		

	// 可変メッシュ
	void UpdateMesh(Vector3[] lineSegmentPositions,Vector3[] lineSegmentRights,Vector3[] lineSegmentUps,int transparency_num)
	{

		List<Color> list_colors = new List<Color> ();

		float sum_distance_tmp = 0f;
		// The offset advances by spread*move_speed units per second and wraps by one spread. For
		// example, spread 2 and move_speed 1.5 at 0.02 s per frame add 0.06.
		sum_distance += Time.deltaTime * spread * move_speed;
		if (sum_distance >= spread) {
			sum_distance -= spread;
		}

		sum_distance_tmp += sum_distance;

		for (int segments = 0; segments < lineSegmentPositions.Length; segments++)
		{
			
			Vector3 right = lineSegmentRights[segments] * width;
			verticesArray[segments * 2 ] = lineSegmentPositions[segments] + right;
			normalsArray[segments * 2 ] = lineSegmentUps[segments];
			verticesArray[segments * 2 + 1] = lineSegmentPositions[segments] - right;
			normalsArray[segments * 2 + 1] = lineSegmentUps[segments];

			// V grows with arc length from the first point, so the texture repeats every spread
			// units and the offset scrolls it along the ribbon.
			sum_distance_tmp += segments == 0 ? 0 : Vector3.Distance (lineSegmentPositions [segments], lineSegmentPositions [segments - 1]);
			uvArray[segments * 2] = new Vector2(0f,sum_distance_tmp / spread);
			uvArray[segments * 2 +1] = new Vector2(1f,sum_distance_tmp / spread);
		}

		// Only vertices, normals and UVs are pushed. The triangles and colours from CreateMesh
		// stay valid because the array sizes never change.
		mesh.vertices = verticesArray;
		mesh.normals = normalsArray;
		mesh.uv = uvArray;
	}

	public void reset()
	{
		// Skipped while inactive. Otherwise target must be set, and the whole ribbon collapses
		// onto it.
		if(gameObject.activeSelf)
		{
			for (int i = 0; i < lineSegmentPositions.Length; i++)
			{
				lineSegmentPositions[i] = new Vector3 ();
				lineSegmentRights [i] = new Vector3 ();
				lineSegmentUps [i] = new Vector3 ();
				//位置Vector
				lineSegmentPositions [i] = target.position;
			lineSegmentRights[i] = target.right;
			lineSegmentUps[i] = target.up;
			}
			UpdateMesh (lineSegmentPositions, lineSegmentRights, lineSegmentUps,lineSegmentPositions.Length);
		}
	}

	public void draw()
	{
		reset();
		// Reapplies the tint only when the shape last given to setPreShape has not been applied
		// yet.
		if(shape != preShape)
		{
			changePath();
		}
		isDraw = true;
	}

	public void stop()
	{
		isDraw = false;
	}


	public void setPreShape(Shape shape)
	{
		this.preShape = shape;
		// Applied at once, which makes shape equal to preShape.
		changePath ();
	}

	void changePath()
	{
		// This can run before Start, so the material is fetched here if it is not yet cached.
		if (material == null) {
			material = GetComponent<MeshRenderer>().material;
		}
		shape = preShape;
		// Shapes other than these four leave the current tint unchanged.
		switch (shape) {
		case Shape.RECTANGLE:
			material.color = trail_colors [0];
			break; 
		case Shape.TRIANGLE:
			material.color = trail_colors [1];
			break;
		case Shape.CIRCLE:
			material.color = trail_colors [2];
			break;
		case Shape.STAR:
			material.color = trail_colors [3];
			break;

		}	
	}
	 	
 	 
	public void Invincible()
	{
		// Any running sequence is killed first, so two loops never compete over _Alpha.
		if (invincible_trail_sequence != null) {
			invincible_trail_sequence.Kill ();
			invincible_trail_sequence = null;
		}

		// Alpha fades to 0 and back to 1 over 0.25 s each, repeating until InvincibleOff.
		invincible_trail_sequence = DOTween.Sequence()
			.Append(material.DOFloat (0f, "_Alpha", 0.25f))
			.Append(material.DOFloat (1f, "_Alpha", 0.25f)).SetLoops(-1);
	}

	public void InvincibleOff()
	{

		// _Alpha is restored to 1 only when a sequence was running.
		if (invincible_trail_sequence != null) {
			invincible_trail_sequence.Kill ();
			invincible_trail_sequence = null;
			material.SetFloat ("_Alpha", 1f);
		}
	}

	public void UpdateTexture()
	{
		// A texture is applied only for order values below 5; other values keep the current main
		// texture.
		if(GameData.TRAIL_ORDER[GameData.Instance.getTrailNum(true)] < 5)
		{
			if(material == null)
			{
				material = GetComponent<MeshRenderer>().material;
			}
			material.mainTexture = texture[GameData.TRAIL_ORDER[GameData.Instance.getTrailNum(true)]];
		}
	}

	public void InitFollower(Dreamteck.Splines.SplineComputer computer)
	{
		follower.computer = computer;
		obstacleList.Clear ();

		Road road = computer.GetComponent<Road> ();
		// Obstacles are the spline's direct children whose names contain "Point(Clone)", kept in
		// child order.
		for (int itemIndex = 0; itemIndex < computer.transform.childCount; itemIndex++)
		{
			GameObject item = computer.transform.GetChild(itemIndex).gameObject;
			if (item.name.Contains("Point(Clone)"))
			{
				obstacleList.Add(item);
			}
		}
		obstacleArray = new List<MonoBehaviour>[obstacleList.Count];
		for (int index = 0; index < obstacleArray.Length; index++)
		{
			obstacleArray [index] = new List<MonoBehaviour> ();
			// Order of precedence: all PutGate components if any exist; else the first
			// PutTransform; else a PutDoor, which is added to the first child when none exists.
			MonoBehaviour[] gates = obstacleList[index].GetComponentsInChildren<PutGate> ();
			if (gates.Length > 0) {
				for (int i = 0; i < gates.Length; i++) {
					obstacleArray [index].Add (gates[i]);
				}
			} else {
				MonoBehaviour obstacle = obstacleList[index].GetComponentInChildren<PutTransform> ();
				if (obstacle != null) {
					obstacleArray [index].Add (obstacle);
				} else {
					obstacle = obstacleList [index].GetComponentInChildren<PutDoor> ();
					if (obstacle == null) {
						obstacle = obstacleList [index].transform.GetChild (0).gameObject.AddComponent<PutDoor> ();
					}
					obstacleArray [index].Add (obstacle);
				}
			}
		}
		// updateTargetPosition reads percentList with obstacle indices, so the road's list is
		// expected to follow the same child order.
		percentList = road.percentList;
		// At most eight gates are tracked per Mark call.
		gate_splinePositioners = new GameObject[8];
		gate_percents = new double[8];
		gate_offset = new float[8];
		road_width = road.getRoadWidth ();
	}

	/// <summary>
	/// Updates the target position.
	/// </summary>
	/// <returns>ゲート数.</returns>
	/// <param name="percent">Percent.</param>
	/// <param name="shape">Shape.</param>
	int updateTargetPosition(double percent, Shape shape)
	{
		// Fills the gate arrays with the next gates beyond percent and returns how many were
		// stored. shapeInt starts as the given shape.
		int gate = 0;
		int shapeInt = (int)shape;
		transform_percentsList.Clear ();
		for (int index = 0; index < obstacleList.Count; index++)
		{
//			ゲート数は8つまで取得
			if (gate >= gate_splinePositioners.Length)
				break;
			// Only obstacles past the current percent count; earlier ones are skipped.
			if (percentList [index] > percent) {
//				現在のプレイヤーの位置を越えている
				if (obstacleArray [index] [0].name == "PutGate") {
					gate_splinePositioners [gate] = obstacleList[index];
					gate_percents [gate] = percentList [index];
					// At most three gates are checked. A gate matching the shape sets the offset
					// to its own x and ends the check. Each mismatch sets x shifted by road_width
					// toward the other side, so x 1.5 with road_width 3 gives -1.5, and a later
					// mismatch overwrites an earlier one.
					for (int i = 0; i < obstacleArray [index].Count; i++) {
//						３枚まで
						if (i >= 3)
							break;
						PutGate putGate = (PutGate)obstacleArray [index] [i];
						if ((int)putGate.gate_type == shapeInt) {
							gate_offset [gate] = putGate.transform.localPosition.x;
							break;
						} else {
							if (putGate.transform.localPosition.x > 0) {
								gate_offset [gate] = putGate.transform.localPosition.x - road_width;
							} else {
								gate_offset [gate] = putGate.transform.localPosition.x + road_width;
							}
						}
					}
					gate++;
				} else if (obstacleArray [index] [0].name == "Putransform") {
					PutTransform transformItem = (PutTransform)obstacleArray [index] [0];
					// A shape-changing item ahead changes which gate type matches for every later
					// gate in this scan.
					shapeInt = (int)transformItem.gate_type;
					transform_percentsList.Add (percentList [index]);
				} else if (obstacleArray [index] [0].name == "Door") {
					// Doors always use their own local x.
					gate_splinePositioners [gate] = obstacleList[index];
					gate_percents [gate] = percentList [index];
					gate_offset [gate] = obstacleArray [index] [0].transform.localPosition.x;
					gate++;
				}
			}
		}
		return gate;
	}

	public void Mark(double percent, Shape shape)
	{
		int gate = updateTargetPosition (percent, shape);
		// Samples sit 0.002 of spline percent apart, so 101 points cover 0.2 ahead of percent,
		// plus a 0.001 lead.
		double followerSpace = 0.002;
		// The lateral position starts from target's local x.
		target_transform.localPosition = new Vector3 (target.localPosition.x, 0f, 0f);
//		間を補完
		int gateIndex = 0;
		int oldTime = 50;
		int time = 0;
		float start = 0;
		int len = lineSegmentPositions.Length;

		for (int index = 0; index < lineSegmentPositions.Length; index++) {
			follower.SetPercent(percent + index * followerSpace + 0.001);
			// While gates remain, the samples before each gate ease toward its offset. Sample 0 is
			// never eased.
			if (index > 0 && gateIndex < gate) {
				if (percent + index * followerSpace + 0.001 < gate_percents [gateIndex]) {
					if (time == 0) {
						// On the first eased step for a gate, oldTime shrinks from 50 to the
						// number of further samples that still fall before the gate. For example,
						// percent 0.3, index 10 and a gate at 0.35 give 14.
						while (percent + (index + oldTime) * followerSpace + 0.001 >= gate_percents [gateIndex]) {
							oldTime--;
						}

						start = target_transform.localPosition.x;
					}
					if (time < oldTime + 1) {
						// SmoothStep of (time+1)/(oldTime+1) moves x from start to the gate offset
						// over oldTime+1 samples and reaches it exactly on the last one.
						float tmpValue = (time + 1f) / (oldTime + 1f);
//							イージングを用いてSmoothStepを作出
						float tmpTarget = Mathf.SmoothStep (0f, 1f, tmpValue);

						float x = Mathf.Lerp (start, gate_offset [gateIndex], tmpTarget);
						target_transform.localPosition = new Vector3 (x, 0f, 0f);
						time++;
					}
				} else {
					// Once a sample reaches the gate percent, x snaps to the offset and easing
					// restarts for the next gate.
					target_transform.localPosition = new Vector3 (gate_offset [gateIndex], 0f, 0f);
					gateIndex++;
					oldTime = 50;
					time = 0;
				}
			}
			// Read after SetPercent, so each point combines the spline sample with the lateral x
			// set above.
			lineSegmentPositions [index] = new Vector3 (target_transform.position.x, target_transform.position.y, target_transform.position.z);
			lineSegmentRights [index] = new Vector3 (target_transform.right.x, target_transform.right.y, target_transform.right.z);
			lineSegmentUps [index] = new Vector3 (target_transform.up.x, target_transform.up.y, target_transform.up.z);
		}
		UpdateMesh(lineSegmentPositions, lineSegmentRights, lineSegmentUps,len);
	}


}
