// Stand-in for the Unity player (host): builds scene 1's popups.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    // The popups (BasePopRoot): pause, options, daily reward, unlock, pre-rate and rate.
    public static partial class SceneUI
    {
        /// <summary>
        /// The root component is added before its children so that its MusicSwtich, SoundSwtich and
        /// Close methods exist to be passed to Switch and Button; each returned switch is kept in a
        /// field of the root.
        /// </summary>
        static GamePauseRoot BuildGamePauseRoot(Transform parent)
        {
            GameObject go = Popup(parent, "GamePauseRoot");
            GamePauseRoot pause = go.AddComponent<GamePauseRoot>();
            Transform t = go.transform;
            Label(t, "TitleLabel", "暂停", 0, 200);
            // The two switches sit side by side at x -100 and 100, both at y 50.
            pause.musicSwitch = Switch(t, "MusicButton", "音乐", pause.MusicSwtich, -100, 50);
            pause.soundSwitch = Switch(t, "SoundButton", "音效", pause.SoundSwtich, 100, 50);
            Button(t, "CloseButton", "UI_Pause_JiXu", "继续", pause.Close, 0, -150);
            return pause;
        }

        static OptionsRoot BuildOptionsRoot(Transform parent, UIManager ui)
        {
            GameObject go = Popup(parent, "OptionsRoot");
            OptionsRoot options = go.AddComponent<OptionsRoot>();
            // OnEnable hides "Panel/RateButton".
            Transform panel = Node(go.transform, "Panel").transform;
            Label(panel, "TitleLabel", "设置", 0, 250);
            // The three switches are spaced 150 apart (x -150, 0, 150) on one row at y 80, under
            // Panel rather than directly under the popup.
            options.musicSwitch = Switch(panel, "MusicButton", "音乐", options.MusicSwtich, -150, 80);
            options.soundSwitch = Switch(panel, "SoundButton", "音效", options.SoundSwtich, 0, 80);
            options.vibrateSwitch = Switch(panel, "VibrateButton", "震动", options.VibrateSwitch, 150, 80);
            // Rating goes to the UIManager's Rate, not to an OptionsRoot method, which is why this
            // builder takes the UIManager.
            Button(panel, "RateButton", "UI_Setting_PingFen", "评分", ui.Rate, 0, -80);
            Button(panel, "CloseButton", "UI_Pop_GuanBi", null, options.Close, 250, 280);
            return options;
        }

        /// <summary>
        /// HomeRoot must be built before this is called, since its instance is stored in
        /// daily.homeRoot.
        /// </summary>
        static DailyRoot BuildDailyRoot(Transform parent, HomeRoot home)
        {
            GameObject go = Popup(parent, "DailyRoot");
            DailyRoot daily = go.AddComponent<DailyRoot>();
            Transform t = go.transform;
            daily.homeRoot = home;
            Label(t, "TitleLabel", "每日奖励", 0, 450);

            // Seven days; each day's sprites are [itself, mark, border, cover], its labels
            // [day, amount].
            GameObject items = Node(t, "Items", 0, 100);
            for (int i = 0; i < 7; i++)
            {
                // Four days per row: i % 4 picks the column and i / 4 the row, so days 1 to 4 land
                // at x -240, -80, 80, 240 and y 150, and days 5 to 7 at x -240, -80, 80 and y -70.
                UISprite day = Sprite(items.transform, "Day" + (i + 1), "UI_Daily_DiBan", -240 + (i % 4) * 160, 150 - (i / 4) * 220);
                Sprite(day.transform, "Mark", "UI_Daily_Gou");
                Sprite(day.transform, "Border", "UI_Daily_BianKuang");
                Sprite(day.transform, "Cover", "UI_Daily_Zhe");
                Label(day.transform, "DayLabel", "第" + (i + 1) + "天", 0, 70);
                // DailyRoot.BONUS needs at least seven entries or this indexing throws; AddLabel
                // is added right after DayLabel so it stays the second label, and SkinLabel comes
                // third.
                Label(day.transform, "AddLabel", "+" + DailyRoot.BONUS[i], 0, -60);
                // Days 2 and 7 give a skin (OnEnable hides their gem amount).
                if (i == 1 || i == 6)
                    Label(day.transform, "SkinLabel", "皮肤", 0, -60);
            }
            // The Items children Day1 to Day7 are created in day order, so child index i is day i
            // + 1.
            daily.items = items;

            // ReceiveButton and OkButton share the spot (0, -473.4); the video button sits 111.8
            // to the right on the same row.
            daily.receiveButton = Button(t, "ReceiveButton", "UI_Daily_AnNiu", "领取", daily.Receive, 0, -473.4f);

            // The video button: labels [DoubleLabel, gem amount], sprites [itself, video icon, gem].
            // OnEnable wires it to onClickVideo again.
            UIEventTrigger video = Button(t, "VideoButton", "UI_Daily_AnNiu02", null, daily.onClickVideo, 111.8f, -473.4f);
            Sprite(video.transform, "VideoIcon", "UI_Daily_ShiPin", -80, 0);
            Label(video.transform, "DoubleLabel", "三倍领取", 20, 0);
            Sprite(video.transform, "DiamondSprite", "UI_ZhuJieMian_ZuanShi", 0, 0);
            Label(video.transform, "DiamondLabel", "+0", 60, 0);
            daily.videoButton = video;

            // The OK button and the close button both call daily.Close.
            daily.okButton = Button(t, "OkButton", "UI_Daily_AnNiu", "OK", daily.Close, 0, -473.4f);
            // Close is refused until OK shows (today's reward taken).
            Button(t, "CloseButton", "UI_Pop_GuanBi", null, daily.Close, 250, 450);

            // The gems of a claim fly over everything, to the home screen's coin anchor.
            GameObject coinRoot = Node(parent, "CoinRoot");
            // CoinRoot is created under parent, as a sibling of DailyRoot rather than its child,
            // so deactivating the popup does not deactivate it.
            daily.coinRoot = coinRoot.AddComponent<UIPanel>();
            return daily;
        }

        static UnlockRoot BuildUnlockRoot(Transform parent)
        {
            GameObject go = Popup(parent, "UnlockRoot");
            UnlockRoot unlock = go.AddComponent<UnlockRoot>();
            Transform t = go.transform;
            Label(t, "TitleLabel", "解锁新皮肤", 0, 250);
            // The sprite starts on UI_Customize_Ball00 and is kept in unlock.sprite, the root's
            // only handle on it.
            unlock.sprite = Sprite(t, "Sprite", "UI_Customize_Ball00", 0, 50);
            Button(t, "UseButton", "UI_Unlock_AnNiu", "使用", unlock.Use, 0, -200);
            Button(t, "CloseButton", "UI_Pop_GuanBi", null, unlock.Close, 250, 280);
            return unlock;
        }

        /// <summary>
        /// The pre-rate and rate popups share one layout: a content label at y 100, the main button
        /// at y -80 and a close button at y -200 on the same UI_RateUs_AnNiu sprite.
        /// </summary>
        static PreRateRoot BuildPreRateRoot(Transform parent)
        {
            GameObject go = Popup(parent, "PreRateRoot");
            PreRateRoot preRate = go.AddComponent<PreRateRoot>();
            Transform t = go.transform;
            Label(t, "ContentLabel", "喜欢这个游戏吗？", 0, 100);
            Button(t, "LoveItButton", "UI_RateUs_AnNiu02", "喜欢", preRate.LoveIt, 0, -80);
            Button(t, "CloseButton", "UI_RateUs_AnNiu", "以后再说", preRate.Close, 0, -200);
            return preRate;
        }

        static RateRoot BuildRateRoot(Transform parent)
        {
            GameObject go = Popup(parent, "RateRoot");
            RateRoot rate = go.AddComponent<RateRoot>();
            Transform t = go.transform;
            Label(t, "ContentLabel", "给我们评个分吧！", 0, 100);
            Button(t, "RateButton", "UI_RateUs_AnNiu02", "评分", rate.Rate, 0, -80);
            Button(t, "CloseButton", "UI_RateUs_AnNiu", "以后再说", rate.Close, 0, -200);
            return rate;
        }
    }
}
