/*
 * Fills one road segment with pooled obstacles and later returns them. Inspector lists hold marker
 * objects. initObstacle takes gates, transform sets, doors, speed-up sets, a jump set and an
 * optional channel from the ObjectManager pools, parents each under its marker at zero local
 * offset, and tracks it in a private list; buildings are newly created objects instead. remove
 * unparents, deactivates and recycles everything tracked, clears the lists and deactivates the
 * road, so each initObstacle should be followed by one remove before the next.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class Road : MonoBehaviour {
	public GameObject putJumpSet;
	public List<PutGate> putGateList = new List<PutGate>();
	public List<PutTransform> putTransformList = new List<PutTransform>();
	public List<GameObject> putDoorList = new List<GameObject>();
	public List<GameObject> putDiamondList = new List<GameObject>();
	public List<GameObject> putCloudList = new List<GameObject>();
	public List<GameObject> putBuildingList = new List<GameObject>();
    public List<GameObject> putSpeedUpList = new List<GameObject>();
    public List<double> percentList = new List<double>();
    /// <summary>
    /// Private lists hold what the current initObstacle placed, in placement order, for remove to
    /// return.
    /// </summary>
    private List<Gate> gateList = new List<Gate>();
	private List<GameObject> throughList = new List<GameObject>();
	private List<TransformSet> transformList = new List<TransformSet>();
	private List<Door> doorList = new List<Door>();
	private List<Diamond> diamondList = new List<Diamond>();
	private List<GameObject> cloudList = new List<GameObject>();
	private List<GameObject> buildingList = new List<GameObject>();
    private List<SpeedUpSet> speedUpList = new List<SpeedUpSet>();
    /// <summary>
    /// One slot per putGateList entry, holding each gate marker's original local x so remove can
    /// restore it.
    /// </summary>
    private float[] gateOriginalOffset;

	private JumpSet jumpSet;
	private GameObject channel;
	private float road_width = 1.8f;
	private float road_range = 5.0f;
    /// <summary>
    /// Awake turns this into the geometry: 3 lanes give width 1.8 and range 5.0, and any other
    /// value gives 2.5 and 6.5.
    /// </summary>
    public int lane_num = 3;

	// Use this for initialization
	void Awake () {
		if(lane_num == 3){
			road_width = 1.8f;
			road_range = 5.0f;
		}else{
			road_width = 2.5f;
			road_range = 6.5f;
		}

        chuli();
		chuli2();

        //gateのoriginalが
        gateOriginalOffset = new float[putGateList.Count];
        // -100 marks a slot whose offset has not been recorded yet, so initObstacle records each
        // marker's x only once across reuses.
        for (int i = 0; i < gateOriginalOffset.Length; i++)
        {
            gateOriginalOffset[i] = -100f;
        }

	}

	public void chuli(){
	}

	public void chuli2(){
	}
		

	//道情報をゲームmainで保存し，ゲームをスタートする時表示する
	public void initObstacle(int set_type, bool isFirstRoad = false){
        // Through colliders are grouped by gate parent; only the previous gate's parent is
        // compared, so gates sharing a parent must sit next to each other in putGateList to share
        // one collider.
        GameObject oldpuJumpSet = null;
        GameObject currentPuJumpSet;
        ThroughCollider currentThrough = null;

        //putarraylist順次 gateとtransformsetを配置する
        for (int i = 0; i < putGateList.Count; i++)
        {
            PutGate obstacle = putGateList[i];

            currentPuJumpSet = obstacle.transform.parent.gameObject;

            if (currentPuJumpSet != oldpuJumpSet)
            {
                GameObject throughColliderObj = MonoSingleton<ObjectManager>.Instance.throughPool.Get();
                throughColliderObj.SetActive(true);
                currentThrough = throughColliderObj.GetComponent<ThroughCollider>();
                currentThrough.gateList.Clear();

                throughColliderObj.transform.parent = currentPuJumpSet.transform;
                throughColliderObj.transform.localPosition = Vector3.zero;
                throughColliderObj.transform.localEulerAngles = Vector3.zero;
                // range/5 stretches the collider sideways: 1.0 for 3 lanes and 1.3 (6.5/5)
                // otherwise.
                throughColliderObj.transform.localScale = new Vector3(road_range / 5f, 1, 1);

                throughList.Add(throughColliderObj);
            }

            oldpuJumpSet = currentPuJumpSet;
            // Shape comes from the marker's gate type, and speed is move_speed only when isMoved
            // is set, otherwise 0, along with the road width and special flag.
            Gate descGate = MonoSingleton<ObjectManager>.Instance.gatePool.Get();
            descGate.gameObject.SetActive(true);

            //退避パラメーター
            descGate.init(getRandomShape((int)obstacle.gate_type), obstacle.isMoved == true ? obstacle.move_speed : 0f, road_width, obstacle.isSpecial);
            descGate.transform.parent = obstacle.transform;
            descGate.transform.localPosition = Vector3.zero;
            descGate.transform.localEulerAngles = Vector3.zero;
            descGate.SetMove();
            currentThrough.gateList.Add(descGate);
            gateList.Add(descGate);

            // Only the first placement records the offset; later calls keep the first value.
            if (gateOriginalOffset[i] == -100f)
            {
                gateOriginalOffset[i] = obstacle.transform.localPosition.x;
            }
        }

        //三角を変える棒
        for (int i = 0; i < putTransformList.Count; i++) {
			PutTransform obstacle = putTransformList [i];
			int gateType = (int)obstacle.gate_type;
			TransformSet descTransformSet = MonoSingleton<ObjectManager>.Instance.transformSetPool.Get();
			descTransformSet.gameObject.SetActive (true);


			// In TRANSFORM mode the marker's own lane count is used, and in other modes the road's
			// lane_num.
			descTransformSet.init (MonoSingleton<GameManager>.Instance.getGameMode() == GameMode.TRANSFORM ? obstacle.lane_num : lane_num
                , getRandomShape (gateType));
			descTransformSet.transform.parent = obstacle.transform;
			descTransformSet.transform.localPosition = Vector3.zero;
			descTransformSet.transform.localEulerAngles = Vector3.zero;

			transformList.Add (descTransformSet);
		}


		//putarraylist順次 doorを配置する
		for (int i = 0; i < putDoorList.Count; i++) {
			Door descDoorGate = MonoSingleton<ObjectManager>.Instance.doorPool.Get();
			descDoorGate.gameObject.SetActive (true);
			descDoorGate.transform.parent = putDoorList[i].transform;
			descDoorGate.transform.localPosition = Vector3.zero;
			descDoorGate.transform.localEulerAngles = Vector3.zero;

			// Doors are sized to the road range of 5.0 or 6.5.
			descDoorGate.fit (road_range);
			doorList.Add (descDoorGate);
		}
        //putarraylist順次 SpeedUpを配置する
        for (int i = 0; i < putSpeedUpList.Count; i++)
        {
            SpeedUpSet speedUpSet = MonoSingleton<ObjectManager>.Instance.speedUpSetPool.Get();
            speedUpSet.gameObject.SetActive(true);
            speedUpSet.speedUpObject.SetActive(true);
            Vector3 thispositionVector = putSpeedUpList[i].transform .localPosition;
            // Snaps off-centre speed-up markers to ±1.67 by sign, for example x = -2.5 becomes
            // 1.67 * 2.5 / -2.5 = -1.67, while a centred marker at x = 0 stays put.
            if(thispositionVector.x != 0)
            {
                thispositionVector.x = 1.67f * Mathf.Abs(thispositionVector.x) / thispositionVector.x;
                putSpeedUpList[i].transform.localPosition = thispositionVector;
            }

            speedUpSet.transform.parent = putSpeedUpList[i].transform;
            speedUpSet.transform.localPosition = Vector3.zero;
            speedUpSet.transform.localEulerAngles = Vector3.zero;


            speedUpList.Add(speedUpSet);

        }


        //jumpPointをゲット，配置する
        jumpSet = MonoSingleton<ObjectManager>.Instance.jumpSetPool.Get();
		jumpSet.gameObject.SetActive (true);
		jumpSet.transform.parent = putJumpSet.transform;


        jumpSet.transform.localPosition = Vector3.zero;
        jumpSet.transform.localEulerAngles = Vector3.zero;
		// The jump set is scaled by range/5 on x and y, so it becomes 1.3 times larger on the
		// wider road.
		jumpSet.transform.localScale = new Vector3 (road_range / 5f, road_range / 5f, 1);
		jumpSet.Init (set_type);

		// A channel is placed 300 units behind the road origin only for set types 0 and 4, and
		// never on the first road.
		if (set_type == 0 || set_type == 4) {
			if (!isFirstRoad) {
				channel = MonoSingleton<ObjectManager>.Instance.channelPool.Get();
				channel.SetActive (true);
				channel.transform.parent = transform;
				channel.transform.localPosition = new Vector3 (0, 0, -300f);
				channel.transform.localEulerAngles = Vector3.zero;
			}
		}

		//putarraylist順次 建物を配置する
		createBuilding();
	}
	//ランダム三角四角円星を得る
	private Shape getRandomShape(int shape_num){
		// Maps gate types in order to shapes: RED to RECTANGLE, YELLOW to TRIANGLE, GREEN to
		// CIRCLE, and PURPLE or any other value to STAR.
		if(shape_num == 0){
			return Shape.RECTANGLE;
		}else if(shape_num == 1){
			return Shape.TRIANGLE;
		}else if(shape_num == 2){
			return Shape.CIRCLE;
		}
		return Shape.STAR;
	}

	//remove
	public void remove(){
        // Each gate's parent marker gets back the x recorded in gateOriginalOffset at the same
        // index before the gate is detached and recycled.
        for (int i = 0; i < gateList.Count; i++)
        {
            Vector3 _thisPosition = gateList[i].transform.parent.localPosition;
            _thisPosition.x = gateOriginalOffset[i];
            gateList[i].transform.parent.localPosition = _thisPosition;
            gateList[i].ClearMoveSeq();
            gateList[i].transform.parent = null;
            gateList[i].gameObject.SetActive(false);
            MonoSingleton<ObjectManager>.Instance.gatePool.Recycle(gateList[i]);
        }
        gateList.Clear();

        for (int i = 0; i < throughList.Count; i++)
        {

            throughList[i].transform.parent = null;
            throughList[i].gameObject.SetActive(false);
            MonoSingleton<ObjectManager>.Instance.throughPool.Recycle(throughList[i]);
        }
        throughList.Clear();

        for (int i = 0; i < transformList.Count; i++)
        {

            transformList[i].transform.parent = null;
            transformList[i].gameObject.SetActive(false);
            MonoSingleton<ObjectManager>.Instance.transformSetPool.Recycle(transformList[i]);
        }
        transformList.Clear();

        for (int i = 0; i < doorList.Count; i++)
        {

            doorList[i].transform.parent = null;
            doorList[i].gameObject.SetActive(false);
            MonoSingleton<ObjectManager>.Instance.doorPool.Recycle(doorList[i]);
        }
        doorList.Clear();

        // jumpSet is used without a null check, so initObstacle must have run since the last
        // remove.
        jumpSet.Reset();
        jumpSet.transform.parent = null;
        jumpSet.gameObject.SetActive(false);
        MonoSingleton<ObjectManager>.Instance.jumpSetPool.Recycle(jumpSet);
        jumpSet = null;

        if (channel != null)
        {
            channel.transform.parent = null;
            channel.SetActive(false);
            MonoSingleton<ObjectManager>.Instance.channelPool.Recycle(channel);
            channel = null;
        }

        // Buildings are not returned to an ObjectManager pool here: each is moved to z = -1000 and
        // handed to its CreateBuilding.Remove.
        for (int i = 0; i < buildingList.Count; i++)
        {

            buildingList[i].transform.parent = null;
            //指示改変，pool連携処理，非表示処理
            buildingList[i].transform.localPosition = new Vector3(0, 0, -1000);
            //特別pool処理

            buildingList[i].GetComponent<CreateBuilding>().Remove();
        }
        buildingList.Clear();

        for (int i = 0; i < speedUpList.Count; i++)
        {

            speedUpList[i].transform.parent = null;
            speedUpList[i].gameObject.SetActive(false);
            MonoSingleton<ObjectManager>.Instance.speedUpSetPool.Recycle(speedUpList[i]);
        }
        speedUpList.Clear();

        // Deactivating the road last leaves it empty for the next initObstacle.
        gameObject.SetActive (false);
	}

	//建物を配置する
	private void createBuilding(){
		// Creates one new building object per marker, 30 units above it. Its local x rotation is
		// the negation of the marker's local x rotation.
		for (int i = 0; i < putBuildingList.Count; i++) {
            GameObject building = new GameObject();
            building.AddComponent<CreateBuilding>();
            building.gameObject.SetActive(true);
            building.transform.parent = putBuildingList [i].transform;
            building.transform.localPosition = new Vector3 (0, 30, 0);
            building.transform.localEulerAngles = new Vector3(-building.transform.parent.localEulerAngles.x, 0, 0);
			buildingList.Add (building);
        }
	}

    /// <summary>
    /// Returns 1.8 or 2.5, fixed in Awake by lane_num.
    /// </summary>
    public float getRoadWidth()
    {
        return road_width;
    }
} 
