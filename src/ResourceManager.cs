/*
 * Loads prefabs and audio clips from Resources folder paths into public fields that other code
 * reads. load fills the fields in one pass. ReloadBall and ReloadTrail re-pick the ball and trail
 * prefabs from the player's selections in GameData.Instance, so they can be called again after a
 * selection changes. Until load runs, every asset field holds null. Resources.Load also leaves a
 * field null when no asset exists at its path.
 */
using UnityEngine;

public class ResourceManager : MonoSingleton<ResourceManager>{
	public Object gate = null;
	public Object through = null;
	public Object transform_set = null;
	public Object door = null;
	public Object jump_set = null;
	public Object speed_up_set = null;
	public Object channel = null;
	public Object single_building = null;
	public Object ball = null;
	public Object trail = null;
	public Object trail_preview = null;
	/// <summary>
	/// Holds twelve entries after load, two per cleared path; see the loop in load.
	/// </summary>
	public AudioClip[] sound_cleared = null;
	public AudioClip sound_special = null;
	public AudioClip sound_crash = null;
	public AudioClip sound_death = null;
	public AudioClip sound_button1 = null;
	public AudioClip sound_win = null;
	public AudioClip sound_highscoure = null;
	public AudioClip sound_star = null;
	public AudioClip sound_button2 = null;
	public AudioClip sound_inform = null;
	public AudioClip sound_jump = null;
	public AudioClip sound_gem = null;
	public AudioClip sound_arrive = null;
	public AudioClip music_bgm = null;
	public AudioClip music_menu_bgm = null;

	/// <summary>
	/// ReloadBall indexes this directly with GameData.Instance.getWheelNum(true), so valid wheel
	/// numbers are 0 to 13; a larger value throws IndexOutOfRangeException.
	/// </summary>
	public static string[] Balls_Path = new string[] {
		"Prefabs/Balls/qiu_01",
		"Prefabs/Balls/qiu_02",
		"Prefabs/Balls/qiu_03",
		"Prefabs/Balls/qiu_04",
		"Prefabs/Balls/qiu_05",
		"Prefabs/Balls/qiu_06",
		"Prefabs/Balls/qiu_07",
		"Prefabs/Balls/qiu_08",
		"Prefabs/Balls/qiu_09",
		"Prefabs/Balls/qiu_10",
		"Prefabs/Balls/qiu_11",
		"Prefabs/Balls/qiu_12",
		"Prefabs/Balls/qiu_13",
		"Prefabs/Balls/qiu_14",
	};

	public const string Gate_Path = "Prefabs/Gate";
	public const string Through_Path = "Prefabs/ThroughRange";
	public const string Transform_Set_Path = "Prefabs/TransformSet";
	public const string Door_Path = "Prefabs/Door";
	public const string Jump_Set_Path = "Prefabs/JumpSet";
	public const string SpeedUp_Path = "Prefabs/SpeedUpSet";
	public const string Channel_Path = "Prefabs/Channel";
	public const string Single_Building_Path = "Prefabs/SingleBuilding";

	/// <summary>
	/// Indexed by trail number minus 5, so trail numbers 5 to 13 map to entries 0 to 8; for
	/// example, trail 7 loads TuoWei_3.
	/// </summary>
	public static string[] Trails_Path = new string[] {
		"Prefabs/Trails/TuoWei_1",
		"Prefabs/Trails/TuoWei_2",
		"Prefabs/Trails/TuoWei_3",
		"Prefabs/Trails/TuoWei_4",
		"Prefabs/Trails/TuoWei_5",
		"Prefabs/Trails/TuoWei_6",
		"Prefabs/Trails/TuoWei_7",
		"Prefabs/Trails/TuoWei_8",
		"Prefabs/Trails/TuoWei_9",
	};

	/// <summary>
	/// Parallel to Trails_Path and indexed the same way, giving the preview variant of each trail.
	/// </summary>
	public static string[] Trails_Preview_Path = new string[] {
		"Prefabs/Trails/TuoWei_1_SD",
		"Prefabs/Trails/TuoWei_2_SD",
		"Prefabs/Trails/TuoWei_3_SD",
		"Prefabs/Trails/TuoWei_4_SD",
		"Prefabs/Trails/TuoWei_5_SD",
		"Prefabs/Trails/TuoWei_6_SD",
		"Prefabs/Trails/TuoWei_7_SD",
		"Prefabs/Trails/TuoWei_8_SD",
		"Prefabs/Trails/TuoWei_9_SD",
	};

	public static string[] Sound_Cleared_Path = new string[] {
		"Audios/cleared1",
		"Audios/cleared2",
		"Audios/cleared3",
		"Audios/cleared4",
		"Audios/cleared5",
		"Audios/cleared6",
	};

	public const string Sound_Special_Path = "Audios/special";
	public const string Sound_Crash_Path = "Audios/crash";
	public const string Sound_Death_Path = "Audios/death";
	public const string Sound_Button1_Path = "Audios/button1";
	public const string Sound_Win_Path = "Audios/win";
	public const string Sound_HighScore_Path = "Audios/highscore";
	public const string Sound_Star_Path = "Audios/star";
	public const string Sound_Button2_Path = "Audios/button2";
	public const string Sound_Inform_Path = "Audios/inform";
	public const string Sound_Jump_Path = "Audios/jump";
	public const string Sound_Gem_Path = "Audios/gem";
	public const string Sound_Arrive_Path = "Audios/arrive";
	public const string Music_Bgm_Path = "Audios/bgm";
	public const string Music_Menu_Bgm_Path = "Audios/menu_bgm";

	/// <summary>
	/// Must run before any field is read, and it relies on GameData.Instance already holding the
	/// wheel and trail selections.
	/// </summary>
	public void load() {
		gate = Resources.Load(Gate_Path);
		through = Resources.Load(Through_Path);
		transform_set = Resources.Load(Transform_Set_Path);
		door = Resources.Load(Door_Path);
		jump_set = Resources.Load(Jump_Set_Path);
		speed_up_set = Resources.Load(SpeedUp_Path);
		channel = Resources.Load(Channel_Path);
		single_building = Resources.Load(Single_Building_Path);

		ReloadBall ();
		ReloadTrail ();
		// trail_preview is set only here, not in ReloadTrail, so a later trail change keeps the
		// preview from load time; for trail numbers below 5 it keeps its previous value.
		if (GameData.Instance.getTrailNum(true) >= 5) {
			trail_preview = Resources.Load (Trails_Preview_Path [GameData.Instance.getTrailNum (true) - 5]);
		}
		// Each cleared clip fills two adjacent slots: i / 2 maps slots 0 and 1 to cleared1 and
		// slots 10 and 11 to cleared6, giving 12 entries from 6 paths.
		sound_cleared = new AudioClip[Sound_Cleared_Path.Length * 2];
		for (int i = 0; i < sound_cleared.Length; i++) {
			sound_cleared[i] = Resources.Load<AudioClip> (Sound_Cleared_Path [i / 2]);
		}

		sound_special = Resources.Load<AudioClip> (Sound_Special_Path);
		sound_crash = Resources.Load<AudioClip> (Sound_Crash_Path);
		sound_death = Resources.Load<AudioClip> (Sound_Death_Path);
		sound_win = Resources.Load<AudioClip> (Sound_Win_Path);
		sound_button1 = Resources.Load<AudioClip> (Sound_Button1_Path);
		sound_highscoure = Resources.Load<AudioClip> (Sound_HighScore_Path);
		sound_star = Resources.Load<AudioClip> (Sound_Star_Path);
		sound_button2 = Resources.Load<AudioClip> (Sound_Button2_Path);
		sound_inform = Resources.Load<AudioClip> (Sound_Inform_Path);
		sound_jump = Resources.Load<AudioClip> (Sound_Jump_Path);
		sound_gem = Resources.Load<AudioClip> (Sound_Gem_Path);
		sound_arrive = Resources.Load<AudioClip> (Sound_Arrive_Path);
		music_bgm = Resources.Load<AudioClip> (Music_Bgm_Path);
		music_menu_bgm = Resources.Load<AudioClip> (Music_Menu_Bgm_Path);
	}

	public void LoadComplete() {

	}

	public void ReloadBall() {
		ball = Resources.Load (Balls_Path[GameData.Instance.getWheelNum(true)]);
	}

	public void ReloadTrail() {
		// Trail numbers below 5 have no prefab, so trail is set to null rather than keeping the
		// previous selection's prefab.
		if (GameData.Instance.getTrailNum(true) >= 5) {
			trail = Resources.Load (Trails_Path [GameData.Instance.getTrailNum (true) - 5]);
		} else {
			trail = null;
		}
	}
}
