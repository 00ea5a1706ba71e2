/*
 * Places pooled buildings at random under this object and returns them to the pool on removal.
 * Start takes building_num objects from the shared pool, parents each here with a random local
 * position and scale, and keeps them in a list. Remove detaches each one, recycles it, then
 * destroys this object.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ビル生成
/// </summary>
public class CreateBuilding : MonoBehaviour {

	private List<GameObject> buildings = new List<GameObject>();

	public int building_num = 20;

	public Vector3 min_position = new Vector3 (25, -170, -40);
	public Vector3 max_position = new Vector3 (100, -50, 40);

	public float min_scale = 0.5f;
	public float max_scale = 2f;

	void Start () {
		// Spawns building_num; the first half gets positive x, the rest negative, so 25..100
		// becomes -100..-25.
		for (int i = 0; i < building_num; i++) {
			// Buildings come from the shared pool, so they must go back through Remove.
			GameObject building = MonoSingleton<ObjectManager>.Instance.singleBuildingPool.Get (null);
			building.SetActive (true);
			building.transform.parent = transform;
			building.transform.localPosition 
				= new Vector3 (((i < building_num / 2) ? 1 : -1) * Random.Range (min_position.x, max_position.x),
							   Random.Range (min_position.y, max_position.y),
							   Random.Range (min_position.z, max_position.z));
			// One random factor scales all axes, with y made 0.5% taller: a factor of 2 gives (2,
			// 2.01, 2).
			float scale = Random.Range(min_scale, max_scale);
			building.transform.localScale = new Vector3(scale, 1.005f * scale, scale);
			building.transform.localEulerAngles = Vector3.zero;
			buildings.Add(building);
		}
	}

	public void Remove(){
		for (int i = 0; i < buildings.Count; i++) {
			// Detaching first keeps the pooled building from being destroyed along with this
			// parent below.
			buildings[i].transform.parent = null;
			MonoSingleton<ObjectManager>.Instance.singleBuildingPool.Recycle (buildings [i]);
		}
        Destroy(gameObject);
	}
}
