/*
 * Drives the in-game HUD: score popups with a rating label, misses, road and level progress,
 * invincibility and challenge counters, and a short guide hint. Init must run at the start of a
 * round, because it builds the road-sign sprites that setRoadNum and ShowRoadSigns write to when
 * not on version A. UpdateScore and Miss share evaluateLabel, so each call resets its text,
 * position, color and size before playing it. ShowGuide only sets a flag, and the guide plays the
 * next time this object is enabled.
 */
using UnityEngine;
using DG.Tweening;

public class GameStartRoot : BaseRoot
{
	public UILabel totalScoreLabel;
	public UILabel evaluateLabel;
	public UILabel newBestLabel;
	public UILabel nextRoadLabel;
	public UILabel addScoreLabel;

	/// <summary>
	/// Ratings ordered by combo size, and UpdateScore picks one by additional_score - 1. The first
	/// entry is reserved for Miss.
	/// </summary>
	string[] evaluateStrings = new string[]{"错过！","好！","很好","太棒了！","完美！","棒极了！","令人难以置信！","惊人！","了不起！","精彩！","优秀！"};

	private UIPlayTween totalScoreLabelPT;
	private UIPlayTween evaluateLabelPT;
	private UIPlayTween newBestLabelPT;
	private UIPlayTween nextRoadLabelPT;
	/// <summary>
	/// Reset to their start in setRoadNum before each replay, so the road label pops in again from
	/// the beginning.
	/// </summary>
	private UITweener[] nextRoadLabelTweeners;
	private UIPlayTween addScoreLabelPT;
	private UIPlayTween challengeLabel1PT;

	public GameObject progressGroup;
	public UISprite progressSprite;
	public UILabel curRoadLabel;

	//关卡
	public GameObject levelProgressGroup;
	public UIProgressBar levelProgressBar;
	public UILabel curLevelLabel;
	public UILabel nextLevelLabel;

	public UIEventTrigger pauseButton;
	public UILabel invincibleLabel;
	public UILabel challengeLabel1;
	public UILabel challengeLabel2;

	public ParticleSystem addEffect;

	public UISprite guideBottom;
	/// <summary>
	/// Collected in Awake while the guide is still active, since GetComponentsInChildren skips
	/// inactive children by default.
	/// </summary>
	private UITweener[] guideTweeners;

	private UISprite[] roadSigns;

	void Awake(){
		// This must come before the deactivation below, or inactive tweeners would not be found.
		guideTweeners = guideBottom.GetComponentsInChildren<UITweener>();
		guideBottom.gameObject.SetActive(false);
	}
	void OnEnable(){
		if(showGuide){
			showGuide = false;
			Guide();
		}
	}

	void Start(){
		totalScoreLabelPT = totalScoreLabel.GetComponent<UIPlayTween>();
		evaluateLabelPT = evaluateLabel.GetComponent<UIPlayTween>();
		newBestLabelPT = newBestLabel.GetComponent<UIPlayTween>();
		nextRoadLabelPT = nextRoadLabel.GetComponent<UIPlayTween>();
		nextRoadLabelTweeners = nextRoadLabel.GetComponents<UITweener>();
		addScoreLabelPT = addScoreLabel.GetComponent<UIPlayTween>();
		challengeLabel1PT = challengeLabel1.GetComponent<UIPlayTween>();
    }

    public void UpdateScore(int additional_score, bool isSpecial, int add_score, int total_score, bool new_record)
    {
        // Expects additional_score of at least 1. For example, 3 gives index 2, while 11 or more
        // gives the last entry.
        if (additional_score-1 >= evaluateStrings.Length)
        {
            evaluateLabel.text = evaluateStrings[evaluateStrings.Length - 1];
        }
        else
        {
            evaluateLabel.text = evaluateStrings[additional_score - 1];
        }
        evaluateLabel.gameObject.SetActive(false);
        evaluateLabel.transform.localPosition = new Vector3(0, 240.4f, 0);
        evaluateLabel.color = new Color(115f / 255f, 249f / 255f, 253f / 255f);
        evaluateLabel.fontSize = 86;

        if (new_record)
        {
            newBestLabelPT.Play(true);
        }
        addScoreLabel.text = "+" + add_score;
        // && binds tighter than ||, so the score label moves lower (152.2) when a special combo
        // above 1 or the new-best label is showing, and otherwise sits higher at 212.
        if (additional_score - 1 > 0 && isSpecial || evaluateLabel.gameObject.activeSelf || newBestLabel.gameObject.activeSelf)
        {
            addScoreLabel.transform.localPosition = new Vector3(-5f, 152.2f, 0);
            // The rating plays only if the new-best label is not taking that slot.
            if (!newBestLabel.gameObject.activeSelf && additional_score - 1 > 0 && isSpecial)
            { 
                evaluateLabelPT.Play(true);
            }
        }
        else
        {
            addScoreLabel.transform.localPosition = new Vector3(-5f, 212f, 0);
        }
        addScoreLabelPT.Play(true);
        addEffect.Play();
        totalScoreLabel.text = "" + total_score;
        totalScoreLabelPT.Play(true);
	}

	public void Miss(){
        addScoreLabel.gameObject.SetActive(false);
        newBestLabel.gameObject.SetActive(false);

        evaluateLabel.text = evaluateStrings[0];
        evaluateLabel.transform.localPosition = new Vector3(0, 225, 0);
        evaluateLabel.color = new Color(251f / 255f, 79f / 255f, 136f / 255f);
        evaluateLabel.fontSize = 117;
        evaluateLabelPT.Play(true);
	}

	//设置路径进度
	public void setProgress(float progress){
		// On version A the sprite fill counts down: progress 0.25 leaves fill 0.75.
		if(Platform.isVersionA()){
			progressSprite.fillAmount = 1 - progress;
		}else{
			levelProgressBar.value = progress;
		}
	}

	//设置道路数
	public void setRoadNum(int road_num)
    {
		// Pads to two digits, so 7 shows as 07 and 12 as 12.
		if(road_num < 10)
        {
			curRoadLabel.text = "道路 0" + road_num;
			nextRoadLabel.text = "道路 0" + road_num;
		}else{
			curRoadLabel.text = "道路 " + road_num;
			nextRoadLabel.text = "道路 " + road_num;
		}
		if(!Platform.isVersionA()){
			for(int i = 0; i < roadSigns.Length; i ++){
				// Marks the signs for roads already passed. For road 3, signs 0 and 1 get the
				// passed sprite and the rest stay plain.
				if (i < road_num - 1f) {
					roadSigns [i].spriteName = "UI_GamePlay_GK_JinDuTiao05";
				} else {
					roadSigns [i].spriteName = "UI_GamePlay_GK_JinDuTiao06";
				}
			}
		}

		// No banner for the first road. In endless mode off version A, it only shows while
		// road_num is within the level's road count.
		if(road_num > 1 && (GameMode.ENDLESS != GameManager.Instance.getGameMode() || Platform.isVersionA() || road_num <= GameData.Instance.getLevelRoadCount())){
			for(int i = 0; i < nextRoadLabelTweeners.Length; i++){
				nextRoadLabelTweeners[i].ResetToBeginning();
			}
			// The tweeners were just reset, and the banner plays half a second later.
			DOTween.Sequence().AppendInterval(0.5f).AppendCallback(delegate() {
				nextRoadLabelPT.Play(true);
			});
		}
	}

	public void ShowRoadSigns(){
		for (int i = 0; i < roadSigns.Length; i++) {
			roadSigns [i].spriteName = "UI_GamePlay_QuanShu02";
		}
	}

	public void Revive(){
		GameMode mode = GameManager.Instance.getGameMode();
		if(GameMode.ENDLESS == mode){
			totalScoreLabel.gameObject.SetActive(true);
		}else if(GameMode.REDBALL == mode){
			challengeLabel1.gameObject.SetActive(true);
		}
	}

    /// <summary>
    /// Resets every popup label and then sets up the layout for the given mode. Endless mode
    /// finishes by calling setRoadNum(1), which shows no banner.
    /// </summary>
    public void Init(GameMode mode = GameMode.ENDLESS)
    {
        evaluateLabel.gameObject.SetActive(false);
		newBestLabel.gameObject.SetActive(false);
		nextRoadLabel.gameObject.SetActive(false);
		addScoreLabel.gameObject.SetActive(false);
		invincibleLabel.gameObject.SetActive(false);
		challengeLabel1.gameObject.SetActive(false);
		challengeLabel2.gameObject.SetActive(false);
		
		progressGroup.SetActive(false);
		levelProgressGroup.SetActive(false);

        if (GameMode.ENDLESS == mode){
            totalScoreLabel.gameObject.SetActive(true);
            totalScoreLabel.text = 0 + "";
            
			if(Platform.isVersionA())
			{
                progressGroup.SetActive(true);
            }else{
				levelProgressGroup.SetActive(true);
				// getLevelNum is zero-based, so level 0 shows 1 with 2 as the next level.
				curLevelLabel.text = (GameData.Instance.getLevelNum() + 1) + "";
				nextLevelLabel.text = (GameData.Instance.getLevelNum() + 2) + "";

				if(roadSigns != null){
					for (int i = 0; i < roadSigns.Length; i++) {
						// Old signs are destroyed at once, so a new level does not stack signs on
						// top of the old ones.
						DestroyImmediate(roadSigns [i].gameObject);
					}
					roadSigns = null;
				}
				// One sign marks each boundary between roads, so a level of 4 roads gets 3 signs.
				roadSigns = new UISprite[GameData.Instance.getLevelRoadCount() - 1];

				for(int i = 0; i < roadSigns.Length; i ++){
					GameObject signObject = new GameObject();
					signObject.transform.parent = levelProgressBar.transform;
					float barWidth = 366f;
					// Spreads the signs evenly across the 366-wide bar. With 3 signs the step is
					// 91.5, giving x = -91.5, 0 and 91.5.
					signObject.transform.localPosition = new Vector3(-barWidth / 2 + (i + 1) * (barWidth / (roadSigns.Length + 1)), 0);
					signObject.transform.localScale = Vector3.one;
					roadSigns[i] = signObject.AddComponent<UISprite>();
					roadSigns[i].atlas = progressSprite.atlas;
					roadSigns[i].spriteName = "UI_GamePlay_GK_JinDuTiao06";
					roadSigns[i].width = 39;
					roadSigns[i].height = 39;
					roadSigns[i].depth = 3;
				}
			}
			setRoadNum(1);
        }else{
			totalScoreLabel.gameObject.SetActive(false);
		}
    }

	public void UpdateInvincible(float invincible_time){
		invincibleLabel.gameObject.SetActive(true);
		// Truncates and adds 1, so 2.3 seconds shows 3. At zero or below the label reads 0 and is
		// hidden.
		invincibleLabel.text = (int)invincible_time + 1 + "";
		if(invincible_time <= 0){
            invincibleLabel.text = "0";
            invincibleLabel.gameObject.SetActive(false);
		}
	}

	public void UpdateChallenge1(string progress,bool isShowTime = false){
		challengeLabel1.gameObject.SetActive(true);
		challengeLabel1.text = progress;
		// With isShowTime set, the text updates without the pop tween.
		if(!isShowTime){
			// Fetched here as well, in case this runs before Start has cached it.
			if(challengeLabel1PT == null){
				challengeLabel1PT = challengeLabel1.GetComponent<UIPlayTween>();
			}
			challengeLabel1PT.Play(true);
		}
	}

	public void UpdateChallenge2(string progress){
		challengeLabel2.gameObject.SetActive(true);
		challengeLabel2.text = progress;
	}

	/// <summary>
	/// Set by ShowGuide and cleared in OnEnable, so the guide plays once per request.
	/// </summary>
	private bool showGuide = false;
	public void ShowGuide(){
		showGuide = true;
	}

    private void Guide()
    {
		if(guideTweeners == null){
			guideTweeners = guideBottom.GetComponentsInChildren<UITweener>();
		}
		for(int i = 0; i < guideTweeners.Length; i ++){
			guideTweeners[i].ResetToBeginning();
			guideTweeners[i].PlayForward();
		}

        guideBottom.gameObject.SetActive(true);
        // The guide hides itself two seconds after it appears.
        DOTween.Sequence().AppendInterval(2f).AppendCallback(delegate () { guideBottom.gameObject.SetActive(false); });
    }

	void gy(){
		nextRoadLabelPT.Play(true);
	}
}
