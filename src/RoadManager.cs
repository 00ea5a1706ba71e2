/*
 * Hands out pre-built road splines one at a time for the track. Awake clones every prefab up front
 * and deactivates the clones, and later calls only pass those clones around. getNextComputer calls
 * reloadRoad to refill any emptied pool for the current GameManager mode. It then draws one road:
 * the front of a fixed queue in the five challenge modes, or otherwise a random pick from one of
 * five groups chosen by road_num. getNextLevelComputer looks up a level's roads by name through
 * searchComputer and falls back to getNextComputer, and Zero resets the counters between runs.
 */
using UnityEngine;
using System.Collections.Generic;
using Dreamteck.Splines; 

public class RoadManager : MonoSingleton<RoadManager> {

	/// <summary>
	/// Prefab groups for the normal road sequence, cycled in order 1 to 5, or 1 to 4 in FASTER
	/// mode. A group needs at least one prefab for a draw from it to succeed.
	/// </summary>
	public SplineComputer[] roads1;
	public SplineComputer[] roads2;
	public SplineComputer[] roads3;
	public SplineComputer[] roads4;
	public SplineComputer[] roads5;

	/// <summary>
	/// Deactivated clones of roads1 to roads5, made once in Awake; the pools and searchComputer
	/// only hold or return these objects.
	/// </summary>
	private SplineComputer[] instantiate_roads1;
	private SplineComputer[] instantiate_roads2;
	private SplineComputer[] instantiate_roads3;
	private SplineComputer[] instantiate_roads4;
	private SplineComputer[] instantiate_roads5;


	//도로번호
	private int road_num;

	//스테이지도로 - 일반도로 구분
	private int road_count;

	public SplineComputer[] spe_roads;

	public SplineComputer[] roads;

	/// <summary>
	/// Draw pools per group. reloadRoad refills a pool with every clone of its group only once it
	/// is empty, and getNextComputer removes what it draws, so each clone in a group is returned
	/// once before any repeats.
	/// </summary>
	private List<SplineComputer> roadList1 = new List<SplineComputer>();
	private List<SplineComputer> roadList2 = new List<SplineComputer>();
	private List<SplineComputer> roadList3 = new List<SplineComputer>();
	private List<SplineComputer> roadList4 = new List<SplineComputer>();
	private List<SplineComputer> roadList5 = new List<SplineComputer>();

	private List<SplineComputer> spe_roadList = new List<SplineComputer>();

	private SplineComputer[] instantiate_spe_roads;

	/// <summary>
	/// Prefabs per challenge mode, indexed by the GameManager mode level, or for SPEEDUP by the
	/// entries of GameData.CHALLENGE8_ROAD_LIST.
	/// </summary>
	public SplineComputer[] mode_score_roads;
	public SplineComputer[] mode_random_roads;
	public SplineComputer[] mode_dodge_roads;
	public SplineComputer[] mode_transform_roads;
	public SplineComputer[] mode_speedup_roads;

	/// <summary>
	/// Prefab k is cloned into slots 2k and 2k+1, so level 3 uses slots 6 and 7.
	/// </summary>
	private SplineComputer[] instantiate_mode_score_roads;
	private SplineComputer[] instantiate_mode_random_roads;
	private SplineComputer[] instantiate_mode_dodge_roads;
	private SplineComputer[] instantiate_mode_transform_roads;
	private SplineComputer[] instantiate_mode_speedup_roads;

	/// <summary>
	/// Queue for the challenge modes: getNextComputer consumes it from the front, reloadRoad
	/// refills it only when empty, and Zero clears it.
	/// </summary>
	private List<SplineComputer> mode_roadList = new List<SplineComputer>();

	void Awake() {
		instantiate_roads1 = new SplineComputer[roads1.Length];
		for (int i = 0; i < roads1.Length; i++) {
			SplineComputer spline = Instantiate(roads1 [i]);
			spline.gameObject.SetActive(false);

			instantiate_roads1 [i] = spline;
		}
		instantiate_roads2 = new SplineComputer[roads2.Length];
		for (int i = 0; i < roads2.Length; i++) {
			SplineComputer spline = Instantiate(roads2 [i]);
			spline.gameObject.SetActive(false);

			instantiate_roads2 [i] = spline;
		}
		instantiate_roads3 = new SplineComputer[roads3.Length];
		for (int i = 0; i < roads3.Length; i++) {
			SplineComputer spline = Instantiate(roads3 [i]);
			spline.gameObject.SetActive(false);

			instantiate_roads3 [i] = spline;
		}
		instantiate_roads4 = new SplineComputer[roads4.Length];
		for (int i = 0; i < roads4.Length; i++) {
			SplineComputer spline = Instantiate(roads4 [i]);
			spline.gameObject.SetActive(false);

			instantiate_roads4 [i] = spline;
		}
		instantiate_roads5 = new SplineComputer[roads5.Length];
		for (int i = 0; i < roads5.Length; i++) {

			SplineComputer spline = Instantiate(roads5 [i]);
			spline.gameObject.SetActive(false);

			instantiate_roads5 [i] = spline;
		}


			

		road_num = 0;
		road_count = 0;

		instantiate_spe_roads = new SplineComputer[spe_roads.Length];

		for (int i = 0; i < instantiate_spe_roads.Length; i++) {
			SplineComputer spline = Instantiate(spe_roads [i]);
			spline.gameObject.SetActive(false);

			instantiate_spe_roads [i] = spline;
		}
			

		for (int i = 0; i < instantiate_spe_roads.Length; i++) {
			spe_roadList.Add (instantiate_spe_roads[i]);
		}

		// Each prefab is cloned twice, so one road can be handed out as two separate objects back
		// to back; i steps by 2 and i / 2 picks the prefab.
		instantiate_mode_score_roads = new SplineComputer[mode_score_roads.Length * 2];
		for (int i = 0; i < instantiate_mode_score_roads.Length; i += 2) {
			SplineComputer spline = Instantiate(mode_score_roads [i / 2]);
			spline.gameObject.SetActive(false);

			instantiate_mode_score_roads [i] = spline;
				
			SplineComputer spline2 = Instantiate(mode_score_roads [i / 2]);
			spline2.gameObject.SetActive(false);

			instantiate_mode_score_roads [i+1] = spline2;
				
		}

		instantiate_mode_random_roads = new SplineComputer[mode_random_roads.Length * 2];
		for (int i = 0; i < instantiate_mode_random_roads.Length; i += 2) {
			SplineComputer spline = Instantiate(mode_random_roads [i / 2]);
			spline.gameObject.SetActive(false);

			instantiate_mode_random_roads [i] = spline;


			SplineComputer spline2 = Instantiate(mode_random_roads [i / 2]);
			spline2.gameObject.SetActive(false);

			instantiate_mode_random_roads [i+1] = spline2;

		}

		instantiate_mode_dodge_roads = new SplineComputer[mode_dodge_roads.Length * 2];
		for (int i = 0; i < instantiate_mode_dodge_roads.Length; i += 2) {
			SplineComputer spline = Instantiate(mode_dodge_roads [i / 2]);
			spline.gameObject.SetActive(false);

			instantiate_mode_dodge_roads [i] = spline;


			SplineComputer spline2 = Instantiate(mode_dodge_roads [i / 2]);
			spline2.gameObject.SetActive(false);

			instantiate_mode_dodge_roads [i+1] = spline2;

		}

		instantiate_mode_transform_roads = new SplineComputer[mode_transform_roads.Length * 2];
		for (int i = 0; i < instantiate_mode_transform_roads.Length; i += 2) {
			SplineComputer spline = Instantiate(mode_transform_roads [i / 2]);
			spline.gameObject.SetActive(false);

			instantiate_mode_transform_roads [i] = spline;


			SplineComputer spline2 = Instantiate(mode_transform_roads [i / 2]);
			spline2.gameObject.SetActive(false);

			instantiate_mode_transform_roads [i+1] = spline2;
		}

		instantiate_mode_speedup_roads = new SplineComputer[mode_speedup_roads.Length * 2];
		for (int i = 0; i < instantiate_mode_speedup_roads.Length; i += 2) {
			SplineComputer spline = Instantiate(mode_speedup_roads [i / 2]);
			spline.gameObject.SetActive(false);

			instantiate_mode_speedup_roads [i] = spline;


			SplineComputer spline2 = Instantiate(mode_speedup_roads [i / 2]);
			spline2.gameObject.SetActive(false);

			instantiate_mode_speedup_roads [i+1] = spline2;

		}
			
	}




	public SplineComputer getNextComputer() {

		//도로리스트 리로드
		reloadRoad ();

		SplineComputer ret_spline = null;

		switch (MonoSingleton<GameManager>.Instance.getGameMode ()) {
		case GameMode.SCORE:
		case GameMode.RANDOM:
		case GameMode.DODGE:
		case GameMode.TRANSFORM:
		case GameMode.SPEEDUP:
			// Takes the front entry. With SCORE at mode level 1 the queue holds slots 2 and 3, two
			// calls return them in order, and the third call refills the same pair.
			ret_spline = mode_roadList [0];
			mode_roadList.RemoveAt (0);
			break;
		default:
			{

				int road_size = 5;

				if (MonoSingleton<GameManager>.Instance.getGameMode () == GameMode.FASTER) {
					road_size = 4;
				}

				// Group from the running count: road_num 7 gives 7 % 5 + 1 = 3 normally and 7 % 4
				// + 1 = 4 in FASTER.
				switch (road_num % road_size + 1) {
				case 1:
					{
						// The int overload of Random.Range excludes the upper bound, so on a
						// non-empty pool the index is always a valid slot.
						int randIndex = Random.Range (0, roadList1.Count);

						ret_spline = roadList1 [randIndex];
						roadList1.RemoveAt (randIndex);
					}
					break;
				case 2:
					{
						int randIndex = Random.Range (0, roadList2.Count);

						ret_spline = roadList2 [randIndex];
						roadList2.RemoveAt (randIndex);


					}
					break;
				case 3:
					{
						int randIndex = Random.Range (0, roadList3.Count);

						ret_spline = roadList3 [randIndex];
						roadList3.RemoveAt (randIndex);
					}
					break;
				case 4:
					{
						int randIndex = Random.Range (0, roadList4.Count);

						ret_spline = roadList4 [randIndex];
						roadList4.RemoveAt (randIndex);
					}
					break;
				case 5:
					{
						int randIndex = Random.Range (0, roadList5.Count);

						ret_spline = roadList5 [randIndex];
						roadList5.RemoveAt (randIndex);
					}
					break;
				default:
					ret_spline = null;
					break;
				}
			}

			break;
		}





		// Advanced in both branches so the next call moves on to the next group.
		road_num++;

		return ret_spline;
	}

	/// <summary>
	/// Touches only the pool the current mode uses, and only when it is empty, so a partly used
	/// pool keeps its remaining roads.
	/// </summary>
	private void reloadRoad() {

	
		int mode_level = MonoSingleton<GameManager>.Instance.getModeLevel ();
		switch (MonoSingleton<GameManager>.Instance.getGameMode ()) {
		case GameMode.SCORE:
			if (mode_roadList.Count == 0) {
				// mode_level must be below the mode's prefab count, because slot mode_level*2+1 is
				// read.
				mode_roadList.Add (instantiate_mode_score_roads [mode_level*2]);
				mode_roadList.Add (instantiate_mode_score_roads [mode_level*2+1]);
			}

			break;


		case GameMode.RANDOM:
			if (mode_roadList.Count == 0) {
				mode_roadList.Add (instantiate_mode_random_roads [mode_level*2]);
				mode_roadList.Add (instantiate_mode_random_roads [mode_level*2+1]);
			}
			break;


		case GameMode.DODGE:
			if (mode_roadList.Count == 0) {
				mode_roadList.Add (instantiate_mode_dodge_roads [mode_level*2]);
				mode_roadList.Add (instantiate_mode_dodge_roads [mode_level*2+1]);
			}
			break;

		case GameMode.TRANSFORM:
			if (mode_roadList.Count == 0) {
				mode_roadList.Add (instantiate_mode_transform_roads [mode_level*2]);
				mode_roadList.Add (instantiate_mode_transform_roads [mode_level*2+1]);
			}
			break;

		case GameMode.SPEEDUP:
			if (mode_roadList.Count == 0) {
				// The level entry lists prefab indexes. The first loop queues each one's first
				// clone and the second loop each one's second clone, so {2, 0} queues slots 4, 0,
				// 5, 1 and the sequence plays twice on separate objects.
				for (int i = 0; i < GameData.CHALLENGE8_ROAD_LIST [mode_level].Length; i++) {
					mode_roadList.Add (instantiate_mode_speedup_roads [2* GameData.CHALLENGE8_ROAD_LIST[mode_level][i]]);
				}

				for (int i = 0; i < GameData.CHALLENGE8_ROAD_LIST [mode_level].Length; i++) {
					mode_roadList.Add (instantiate_mode_speedup_roads [2* GameData.CHALLENGE8_ROAD_LIST[mode_level][i] +1]);
				}
			}
			break;

		default:
			// All five pools are refilled here, including group 5 in FASTER mode, where it is
			// never drawn.
			if (roadList1.Count == 0) {
				for (int i = 0; i < instantiate_roads1.Length; i++) {
					roadList1.Add (instantiate_roads1 [i]);
				}
			}

			if (roadList2.Count == 0) {
				for (int i = 0; i < instantiate_roads2.Length; i++) {
					roadList2.Add (instantiate_roads2 [i]);
				}
			}

			if (roadList3.Count == 0) {
				for (int i = 0; i < instantiate_roads3.Length; i++) {
					roadList3.Add (instantiate_roads3 [i]);
				}
			}

			if (roadList4.Count == 0) {
				for (int i = 0; i < instantiate_roads4.Length; i++) {
					roadList4.Add (instantiate_roads4 [i]);
				}
			}

			if (roadList5.Count == 0) {
				for (int i = 0; i < instantiate_roads5.Length; i++) {
					roadList5.Add (instantiate_roads5 [i]);
				}
			}
			break;
		}




	}

	/// <summary>
	/// Picks without removing, so the same clone can come back on consecutive calls; this pool is
	/// only filled in Awake.
	/// </summary>
	public SplineComputer getNextSpeComputer() {
		return spe_roadList [Random.Range(0,spe_roadList.Count)];
	}


	public int getRoadNum() {
		return road_num;
	}

	/// <summary>
	/// road_num restarts the rotation at group 1. road_count 0 makes getNextLevelComputer reload
	/// the level length. Clearing the queue forces a refill for the current mode and level. The
	/// group pools are left as they are.
	/// </summary>
	public void Zero() {
		road_num = 0;
		road_count = 0;
		mode_roadList.Clear ();

	}

	/// <summary>
	/// Returns roads until road_count have been handed out, then null; with road_count 3, the
	/// fourth call returns null. Below level 50 with a road list, the named road is used. Otherwise
	/// it falls back to getNextComputer, which also advances road_num.
	/// </summary>
	public SplineComputer getNextLevelComputer(){
		int level_num = GameData.Instance.getLevelNum();	

		// If GameData reports 0, the count stays 0, the check below fails, and every call returns
		// null.
		if (road_count == 0) {			
			road_count = GameData.Instance.getLevelRoadCount ();
		}
			

		if (road_num < road_count) {

			if (level_num < 50) {
				List<string> road_list = GameData.Instance.getLevelRoadList();

				if(road_list != null) {
					// The list needs at least road_count entries, since road_num runs up to
					// road_count - 1 here.
					SplineComputer sp = searchComputer(road_list[road_num]);
				
					if (sp != null) {

						road_num++;
						return sp;
					}
				}
			}

			return getNextComputer();
		}
			
		return null;
	}

	/// <summary>
	/// Searches groups 1 to 5 in order and returns the first match, or null. Unity names a clone as
	/// the prefab name followed by (Clone), so the "(" suffix makes "A" match "A(Clone)" but not
	/// "AB(Clone)".
	/// </summary>
	private SplineComputer searchComputer(string road_name){

		for (int i = 0; i < instantiate_roads1.Length; i++) {
			if (instantiate_roads1 [i].name.Contains(road_name + "(")) {		
				return instantiate_roads1 [i];
			}
		}

		for (int i = 0; i < instantiate_roads2.Length; i++) {
			if (instantiate_roads2 [i].name.Contains(road_name + "(")) {		
				return instantiate_roads2 [i];
			}
		}

		for (int i = 0; i < instantiate_roads3.Length; i++) {
			if (instantiate_roads3 [i].name.Contains(road_name + "(")) {		
				return instantiate_roads3 [i];
			}
		}

		for (int i = 0; i < instantiate_roads4.Length; i++) {
			if (instantiate_roads4 [i].name.Contains(road_name + "(")) {		
				return instantiate_roads4 [i];
			}
		}

		for (int i = 0; i < instantiate_roads5.Length; i++) {
			if (instantiate_roads5 [i].name.Contains(road_name + "(")) {		
				return instantiate_roads5 [i];
			}
		}
		return null;
	}


}
