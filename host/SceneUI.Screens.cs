// Stand-in for the Unity player (host): builds scene 1's full screens.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    // The full screens: loading, home, in-game, ready and the two result screens.
    public static partial class SceneUI
    {
        /// <summary>
        /// The bar is given a value of 0.9 when it is built, before LoadingRoot is attached.
        /// </summary>
        static LoadingRoot BuildLoadingRoot(Transform parent)
        {
            GameObject go = Node(parent, "LoadingRoot");
            Label(go.transform, "TitleLabel", "加载中", 0, 100);
            GameObject barObject = Node(go.transform, "ProgressBar", 0, -400);
            AddSprite(barObject, "UI_Loading_JinDuTiao");
            UIProgressBar bar = barObject.AddComponent<UIProgressBar>();
            bar.value = 0.9f;

            // LoadingRoot is added after its children and then handed the bar through its
            // progressBar field.
            LoadingRoot loading = go.AddComponent<LoadingRoot>();
            loading.progressBar = bar;
            return loading;
        }

        static HomeRoot BuildHomeRoot(Transform parent, UIManager ui)
        {
            GameObject go = Node(parent, "HomeRoot");
            HomeRoot home = go.AddComponent<HomeRoot>();
            Transform t = go.transform;

            // Coins: HomeRoot's coinLabel is the label under the anchor, DailyRoot flies gems to
            // the anchor and reads its sprite and label (the label must hold a plain integer).
            GameObject anchor = Node(t, "DiamondAnchor", -250, 590);
            Sprite(anchor.transform, "DiamondSprite", "UI_ZhuJieMian_ZuanShi");
            Label(anchor.transform, "CoinLabel", "0", 60, 0);
            // The root keeps the anchor object itself; its sprite and label are reached as
            // children of it.
            home.diamondAnchor = anchor;

            Label(t, "HighScoreTitle", "最高分", 0, 420);
            home.highScoreLabel = Label(t, "HighScoreLabel", "0", 0, 360);

            GameObject levelGroup = Node(t, "LevelGroup", 0, 250);
            home.levelGroup = levelGroup;
            // The level label lives inside LevelGroup, so showing or hiding home.levelGroup takes
            // the label with it.
            home.levelLabel = Label(levelGroup.transform, "LevelLabel", "关卡  1");

            // The ball and trail the player wears, seen behind the menu, named for `screen`.
            Label(t, "BallLabel", "", 0, 100).gameObject.AddComponent<SkinLook>();

            // The buttons share UIGroup as their parent, apart from the scores and level, and
            // home.uiGroup holds that parent.
            GameObject uiGroup = Node(t, "UIGroup");
            home.uiGroup = uiGroup;
            Transform g = uiGroup.transform;
            Button(g, "PlayButton", "UI_ZhuJieMian_KaiShi", "开始", ui.Play, 0, -150);

            // Challenge, store and settings buttons form one row at y -450, x -220, 0 and 220.
            UIEventTrigger challenge = Button(g, "ChallengeButton", "UI_ZhuJieMian_TiaoZhan", "挑战", ui.Challenges, -220, -450);
            home.challengeRedPoint = Sprite(challenge.transform, "RedPoint", "UI_ZhuJieMian_HongDian", 50, 50);
            // Both red points start inactive and are reached through the root's challengeRedPoint
            // and storeRedPoint fields.
            home.challengeRedPoint.gameObject.SetActive(false);

            UIEventTrigger store = Button(g, "StoreButton", "UI_ZhuJieMian_ShangDian", "商店", ui.Store, 0, -450);
            home.storeRedPoint = Sprite(store.transform, "RedPoint", "UI_ZhuJieMian_HongDian", 50, 50);
            home.storeRedPoint.gameObject.SetActive(false);

            Button(g, "SettingButton", "UI_ZhuJieMian_SheZhi", "设置", home.OpenSettings, 220, -450);
            // The daily button belongs to UIGroup, yet it sits at the top right (250, 590), across
            // from the diamond anchor at (-250, 590).
            home.dailyButton = Button(g, "DailyButton", "UI_ZhuJieMian_QianDao", "每日奖励", ui.Daily, 250, 590);
            return home;
        }

        static GameStartRoot BuildGameStartRoot(Transform parent, UIManager ui)
        {
            GameObject go = Node(parent, "GameStartRoot");
            GameStartRoot start = go.AddComponent<GameStartRoot>();
            Transform t = go.transform;

            // The pause button takes the top-left spot (-300, 590).
            start.pauseButton = Button(t, "PauseButton", "UI_GamePlay_ZanTing", null, ui.Pause, -300, 590);

            // Labels whose UIPlayTween (and tweeners) Start fetches. The pop-ups hide again when
            // their tween has played; the score and the challenge counter stay.
            start.totalScoreLabel = Label(t, "TotalScoreLabel", "0", 0, 450);
            // The labels that stay (total score and challengeLabel1) pass false to PlayTween, and
            // the pop-ups that hide again pass true.
            PlayTween(start.totalScoreLabel, false, 0.2f);

            start.evaluateLabel = Label(t, "EvaluateLabel", "", 0, 240.4f);
            PlayTween(start.evaluateLabel, true);
            // Each pop-up label is switched off only after its tween is attached, so it starts
            // hidden.
            start.evaluateLabel.gameObject.SetActive(false);

            start.newBestLabel = Label(t, "NewBestLabel", "新纪录！", 0, 280);
            PlayTween(start.newBestLabel, true, 1.5f);
            start.newBestLabel.gameObject.SetActive(false);

            start.nextRoadLabel = Label(t, "NextRoadLabel", "道路 01", 0, 100);
            PlayTween(start.nextRoadLabel, true, 1.5f);
            start.nextRoadLabel.gameObject.SetActive(false);

            // AddScoreLabel and the AddEffect particles below share y 212; the label sits 5 to the
            // left.
            start.addScoreLabel = Label(t, "AddScoreLabel", "+1", -5, 212);
            PlayTween(start.addScoreLabel, true);
            start.addScoreLabel.gameObject.SetActive(false);

            // Version A's round progress (never shown in the level build, but its sprite's atlas
            // is what the level build's road signs use).
            GameObject progressGroup = Node(t, "ProgressGroup", 0, 520);
            start.progressGroup = progressGroup;
            start.progressSprite = Sprite(progressGroup.transform, "ProgressSprite", "UI_GamePlay_QuanShu01");
            // fillAmount 1 starts the round sprite full.
            start.progressSprite.fillAmount = 1f;
            start.curRoadLabel = Label(progressGroup.transform, "CurRoadLabel", "道路 01");
            progressGroup.SetActive(false);

            // The level build's bar: current level, bar (road signs are added under it), next level.
            GameObject levelProgressGroup = Node(t, "LevelProgressGroup", 0, 560);
            start.levelProgressGroup = levelProgressGroup;
            start.curLevelLabel = Label(levelProgressGroup.transform, "CurLevelLabel", "1", -220, 0);
            // The bar sits between the current-level label at x -220 and the next-level label at x
            // 220, and starts empty at value 0.
            GameObject bar = Node(levelProgressGroup.transform, "LevelProgressBar");
            AddSprite(bar, "UI_GamePlay_GK_JinDuTiao01");
            start.levelProgressBar = bar.AddComponent<UIProgressBar>();
            start.levelProgressBar.value = 0f;
            start.nextLevelLabel = Label(levelProgressGroup.transform, "NextLevelLabel", "2", 220, 0);

            // The invincible label sits at the screen centre and starts hidden.
            start.invincibleLabel = Label(t, "InvincibleLabel", "0", 0, 0);
            start.invincibleLabel.gameObject.SetActive(false);

            // challengeLabel1 uses the total score's spot (0, 450); challengeLabel2 sits below it
            // at y 380.
            start.challengeLabel1 = Label(t, "ChallengeLabel1", "", 0, 450);
            PlayTween(start.challengeLabel1, false, 0.2f);
            start.challengeLabel1.gameObject.SetActive(false);
            start.challengeLabel2 = Label(t, "ChallengeLabel2", "", 0, 380);
            start.challengeLabel2.gameObject.SetActive(false);

            start.addEffect = Node(t, "AddEffect", 0, 212).AddComponent<ParticleSystem>();

            // The first runs' guide: Awake collects the tweeners under it and hides it.
            start.guideBottom = Sprite(t, "GuideBottom", "UI_GamePlay_YinDao_DiBan", 0, -400);
            Label(start.guideBottom.transform, "GuideLabel", "左右滑动控制小球");
            UISprite hand = Sprite(start.guideBottom.transform, "Hand", "UI_GamePlay_YinDao_Shou");
            TweenScale handTween = AddPop(hand.gameObject, 1f);
            // Setting from after AddPop replaces the starting scale AddPop gave, so the hand
            // pulses between 0.8 and its full size.
            handTween.from = new Vector3(0.8f, 0.8f, 1f);
            return start;
        }

        static ReadyRoot BuildReadyRoot(Transform parent, UIManager ui)
        {
            GameObject go = Node(parent, "ReadyRoot");
            // The whole screen is the button: a tap starts the challenge run.
            AddSprite(go, "UI_Ready_DiBan");
            // NGUI delivers clicks only to objects with a collider, so the box collider is what
            // lets the full-screen trigger receive the tap.
            go.AddComponent<BoxCollider>();
            go.AddComponent<UIEventTrigger>().onClick.Add(new EventDelegate(ui.ReadyStart));

            // ReadyRoot is added after the trigger; its contentLabel and touchLabel fields are
            // filled from the labels below.
            ReadyRoot ready = go.AddComponent<ReadyRoot>();
            Label(go.transform, "TargetTitle", "目标", 0, 200);
            ready.contentLabel = Label(go.transform, "ContentLabel", "", 0, 100);
            ready.touchLabel = Label(go.transform, "TouchLabel", "点击屏幕继续", 0, -400);
            return ready;
        }

        /// <summary>
        /// The parts both result screens share: revive button with the count-down sprite, restart
        /// button with its label, home button, gem icon and count.
        /// </summary>
        struct ResultParts
        {
            public UIEventTrigger videoButton;
            public UISprite countDown;
            public UISprite restartButton;
            public UILabel restartLabel;
            public UISprite coinSprite;
            public UILabel coinLabel;
            public UILabel highScoreLabel;
            public GameObject highScoreGroup;
            public TweenScale newRecord;
        }

        /// <summary>
        /// Builds the shared parts under t and returns references to them. It runs once for each
        /// result screen, so each screen gets its own copies.
        /// </summary>
        static ResultParts BuildResultParts(Transform t, UIManager ui)
        {
            ResultParts p = new ResultParts();

            // The gem icon and count take the top-left row, (-250, 590) and (-190, 590), the same
            // spot as the home screen's diamond anchor.
            p.coinSprite = Sprite(t, "CoinSprite", "UI_ZhuJieMian_ZuanShi", -250, 590);
            p.coinLabel = Label(t, "CoinLabel", "0", -190, 590);

            p.highScoreGroup = Node(t, "HighScoreGroup", 0, 200);
            Label(p.highScoreGroup.transform, "HighScoreTitle", "最高分", -60, 0);
            p.highScoreLabel = Label(p.highScoreGroup.transform, "HighScoreLabel", "0", 60, 0);

            UILabel newRecord = Label(t, "NewRecord", "新纪录！", 0, 400);
            // p.newRecord keeps the label's TweenScale rather than the label, and the label starts
            // hidden.
            p.newRecord = AddPop(newRecord.gameObject, 0.5f);
            newRecord.gameObject.SetActive(false);

            // Revive offer: shown by the count-down, hidden when it runs out.
            p.videoButton = Button(t, "VideoButton", "UI_GameOver_ShiPin", "复活", ui.ReviveVideo, 0, -150);
            // The count-down sprite is a child of the video button, so hiding the button also
            // hides it.
            p.countDown = Sprite(p.videoButton.transform, "CountDownSprite", "UI_GameOver_5", 0, 120);
            p.videoButton.gameObject.SetActive(false);

            UIEventTrigger restart = Button(t, "RestartButton", "UI_GameOver_ChongXin", null, ui.Restart, 0, -350);
            // GetComponent relies on Button having put a UISprite on the button object; without
            // one, restartButton would be null.
            p.restartButton = restart.GetComponent<UISprite>();
            p.restartLabel = Label(restart.transform, "RestartLabel", "-重新开始-");

            Button(t, "HomeButton", "UI_GameOver_ZhuYe", "主页", ui.Home, 0, -500);
            return p;
        }

        static GameOverRoot BuildGameOverRoot(Transform parent, UIManager ui)
        {
            GameObject go = Node(parent, "GameOverRoot");
            GameOverRoot over = go.AddComponent<GameOverRoot>();
            Transform t = go.transform;

            // TotalScoreLabel and CompleteLabel share (0, 300); CompleteLabel starts hidden.
            over.totalScoreLabel = Label(t, "TotalScoreLabel", "0", 0, 300);

            over.completeLabel = Label(t, "CompleteLabel", "挑战成功！", 0, 300);
            PlayTween(over.completeLabel, false, 0.5f);
            over.completeLabel.gameObject.SetActive(false);

            over.curRoadTextLabel = Label(t, "CurRoadTextLabel", "道路", -60, 100);
            over.curRoadLabel = Label(t, "CurRoadLabel", "0", 60, 100);

            // The shared parts are copied into the root's fields; coinTransform is the gem
            // sprite's own transform.
            ResultParts p = BuildResultParts(t, ui);
            over.highScoreGroup = p.highScoreGroup;
            over.highScoreLabel = p.highScoreLabel;
            over.newRecordTweener = p.newRecord;
            over.vedioButton = p.videoButton;
            over.countDownSprite = p.countDown;
            over.restartButton = p.restartButton;
            over.restartLabel = p.restartLabel;
            over.coinSprite = p.coinSprite;
            over.coinLabel = p.coinLabel;
            over.coinTransform = p.coinSprite.transform;
            return over;
        }

        static LevelGameOverRoot BuildLevelGameOverRoot(Transform parent, UIManager ui)
        {
            GameObject go = Node(parent, "LevelGameOverRoot");
            LevelGameOverRoot over = go.AddComponent<LevelGameOverRoot>();
            Transform t = go.transform;

            over.levelLabel = Label(t, "LevelLabel", "关卡 1", 0, 480);
            over.totalScoreLabel = Label(t, "TotalScoreLabel", "0", 0, 300);

            // CompleteSprite and UncompleteGroup share the spot (0, 100) and both start hidden.
            over.completeSprite = Sprite(t, "CompleteSprite", "UI_GameOver_WanCheng", 0, 100);
            over.completeSprite.gameObject.SetActive(false);

            GameObject uncomplete = Node(t, "UncompleteGroup", 0, 100);
            over.uncompleteGroup = uncomplete;
            Label(uncomplete.transform, "PercentTitle", "完成度", -100, 0);
            // The percentage sits between the title at x -100 and the percent sign at x 100.
            over.percentLabel = Label(uncomplete.transform, "PercentLabel", "0", 40, 0);
            Label(uncomplete.transform, "PercentSign", "%", 100, 0);
            uncomplete.SetActive(false);

            // The complete effect sits at (0, 100), the same spot as the complete sprite.
            over.completeEffect = Node(t, "CompleteEffect", 0, 100).AddComponent<ParticleSystem>();

            // The field mapping here is the same as on the plain game-over screen.
            ResultParts p = BuildResultParts(t, ui);
            over.highScoreGroup = p.highScoreGroup;
            over.highScoreLabel = p.highScoreLabel;
            over.newRecordTweener = p.newRecord;
            over.vedioButton = p.videoButton;
            over.countDownSprite = p.countDown;
            over.restartButton = p.restartButton;
            over.restartLabel = p.restartLabel;
            over.coinSprite = p.coinSprite;
            over.coinLabel = p.coinLabel;
            over.coinTransform = p.coinSprite.transform;
            return over;
        }
    }
}
