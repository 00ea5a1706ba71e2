/*
 * Refreshes the home screen each time it is enabled. It shows coins, high score and level, decides
 * the store and daily-challenge red points, opens the daily popup once when the UI manager flags
 * it, and starts the menu music. OpenSettings calls showAds on the current Android activity before
 * it shows the options popup.
 */
using UnityEngine;

public class HomeRoot : BaseRoot {
	public UILabel highScoreLabel;
	public BasePopRoot OptionGroup;
	public GameObject diamondAnchor;

	public GameObject uiGroup;

	private UILabel coinLabel;

	//关卡
	public GameObject levelGroup;
	public UILabel levelLabel;
	public UISprite challengeRedPoint;
	public UISprite storeRedPoint;
	public UIEventTrigger dailyButton;

	void Awake(){
		isSpecial_leave = true;
		coinLabel = diamondAnchor.GetComponentInChildren<UILabel>();

		// The level display only appears off version A.
		levelGroup.SetActive(!Platform.isVersionA());
	}

	void OnEnable(){
		coinLabel.text = GameData.Instance.getCoinNum() + "";
		highScoreLabel.text = GameData.Instance.getHighScore() + "";


		levelLabel.text = "关卡  " + (GameData.Instance.getLevelNum() + 1);

		JudgeStoreRedPoint();
		if(GameData.Instance.getRedPointDay() < Platform.GetDay())
		{
			// The red point appears at most once per day. The first time, when the stored day is
			// 0, it also needs at least 5 deaths.
			if(0 == GameData.Instance.getRedPointDay() && 5 <= GameManager.Instance.uiManager.death_num || GameData.Instance.getRedPointDay() > 0)
			{
				challengeRedPoint.gameObject.SetActive(true);
				GameData.Instance.setRedPointDay(Platform.GetDay());
			}
		}

		// The flag is cleared before Daily runs, so the popup opens only once.
		if(GameManager.Instance.uiManager.canShowDaily){
			GameManager.Instance.uiManager.canShowDaily = false;
			GameManager.Instance.uiManager.Daily();
		}

		// Hidden once the login count reaches 7.
		dailyButton.gameObject.SetActive(GameData.Instance.GetLoginNum()<7);

		AudioManager.Instance.PlayMusic(ResourceManager.Instance.music_menu_bgm);
	}

    public void OpenSettings()
    {
        Debug.Log("dev1-----HomeRoot--OpenSettings-");
        AndroidJavaObject currentActivityObj = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        currentActivityObj.Call<int>("showAds", 2, 1);
        
        ScreenManager.Instance.ShowPop (OptionGroup);
    }

	public void JudgeStoreRedPoint(){
		storeRedPoint.gameObject.SetActive(GameData.Instance.HaveTrailNoShowed());
	}
}
