// Stand-in for the Unity player (host): builds scene 1's store.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    // The store: the ball and trail carousels, their buttons, the 3D preview and the locked panel.
    public static partial class SceneUI
    {
        const int StoreItems = 14; // GameData has 14 balls (WHEEL_ORDER) and 14 trails (TRAIL_ORDER)

        static StoreRoot BuildStoreRoot(Transform parent, UIManager ui)
        {
            GameObject go = Node(parent, "StoreRoot");
            StoreRoot store = go.AddComponent<StoreRoot>();
            Transform t = go.transform;

            Button(t, "BackButton", "UI_Customize_FanHui", "返回", ui.StoreBack, -300, 590);
            Sprite(t, "CoinSprite", "UI_ZhuJieMian_ZuanShi", 200, 590);
            store.coinLabel = Label(t, "CoinLabel", "0", 260, 590);

            store.view = BuildStoreView(t);
            // The preview's ball and trail (the centred items), named for `screen`.
            Label(t, "PreviewLabel", "", 0, 100).gameObject.AddComponent<SkinLook>().view = store.view;

            // Balls: items Wheel1..Wheel14, each [frame (itself), icon, cover, red point (item 2 only)].
            store.wheelsGroup = BuildCarousel(t, "WheelsGroup", "Wheel", 0, -150, i =>
                "UI_Customize_Ball" + string.Format("{0:D2}", GameData.WHEEL_ORDER[i]), i => i == 1,
                "UI_Customize_QiuKuang");

            // Under the balls: the select button, the price button ("Sprite" is the coin icon,
            // sprite [2] the cover shown when coins are short) or the progress of a ball unlocked
            // by playing.
            store.wheelSelectButton = Button(t, "SelectButton", "UI_Customize_AnNiu", "SELECTED", store.SelectWheel, 0, -280);

            UIEventTrigger price = Button(t, "PriceButton", "UI_Customize_AnNiu02", null, store.BuyWheel, 0, -280);
            Sprite(price.transform, "Sprite", "UI_ZhuJieMian_ZuanShi", -60, 0);
            Label(price.transform, "PriceLabel", "0", 20, 0);
            Sprite(price.transform, "Cover", "UI_Customize_AnNiuZhe");
            store.priceButton = price;

            GameObject wheelProgress = Node(t, "WheelProgressGroup", 0, -280);
            Label(wheelProgress.transform, "ConditionLabel", "", 0, 40);
            GameObject wheelBar = Node(wheelProgress.transform, "ProgressBar", 0, -20);
            AddSprite(wheelBar, "UI_Customize_JinDuTiao");
            wheelBar.AddComponent<UIProgressBar>();
            store.wheelProgressGroup = wheelProgress;

            // Trails: items Tail1..Tail14, each [frame (itself), icon, cover, red point].
            store.trailsGroup = BuildCarousel(t, "TrailsGroup", "Tail", 0, -420, i =>
                "UI_Customize_Trail" + string.Format("{0:D2}", GameData.TRAIL_ORDER[i]), i => true,
                "UI_Customize_TuoWeiKuang");

            store.trailSelectButton = Button(t, "TrailSelectButton", "UI_Customize_AnNiu", "SELECTED", store.SelectTrail, 0, -540);
            store.trailVideoButton = Button(t, "TrailVideoButton", "UI_Customize_AnNiu02", "看视频", store.VideoTrail, 0, -540);

            GameObject trailProgress = Node(t, "TrailProgressGroup", 0, -540);
            Label(trailProgress.transform, "ConditionLabel", "", 0, 40);
            GameObject trailBar = Node(trailProgress.transform, "ProgressBar", 0, -20);
            AddSprite(trailBar, "UI_Customize_JinDuTiao");
            trailBar.AddComponent<UIProgressBar>();
            Button(trailProgress.transform, "TrailDetailButton", "UI_Customize_XiangQing", null, store.ShowTrailDetail, 250, 0);
            store.trailProgressGroup = trailProgress;

            store.lockedPanel = BuildLockedRoot(t, store);
            return store;
        }

        /// <summary>
        /// A carousel: a UIScrollView with its UIPanel, a UIWrapContent child, and the items under
        /// it, each a frame sprite with UICenterOnClick (a tap centres it) and a box collider.
        /// </summary>
        static UIScrollView BuildCarousel(Transform parent, string name, string itemName, float x, float y,
            Func<int, string> icon, Func<int, bool> hasRedPoint, string frame)
        {
            GameObject group = Node(parent, name, x, y);
            UIScrollView view = group.AddComponent<UIScrollView>();
            group.AddComponent<UIPanel>();
            GameObject wrap = Node(group.transform, "WrapContent");
            wrap.AddComponent<UIWrapContent>();
            for (int i = 0; i < StoreItems; i++)
            {
                UISprite item = Sprite(wrap.transform, itemName + (i + 1), frame, i * 126, 0);
                item.gameObject.AddComponent<BoxCollider>();
                item.gameObject.AddComponent<UICenterOnClick>();
                Sprite(item.transform, "Icon", icon(i));
                Sprite(item.transform, "Cover", "UI_Customize_Suo");
                if (hasRedPoint(i))
                    Sprite(item.transform, "RedPoint", "UI_ZhuJieMian_HongDian", 40, 40);
            }
            return view;
        }

        /// <summary>
        /// The 3D preview: a scrolling road, two building blocks, the ball (under BallParent) and
        /// the plain tail with its 14 textures. StoreRoot.OpenView activates it.
        /// </summary>
        static StoreView BuildStoreView(Transform parent)
        {
            GameObject go = Node(parent, "StoreView");
            StoreView view = go.AddComponent<StoreView>();

            view.road = Node(go.transform, "Road");
            AddRenderer(view.road, "StoreRoad");
            view.buildings1 = Node(go.transform, "Buildings1");
            view.buildings2 = Node(go.transform, "Buildings2");
            view.ball_parent = Node(go.transform, "BallParent");
            view.tail = Node(go.transform, "Tail");
            AddRenderer(view.tail, "StoreTail");
            view.tail_effect = Node(go.transform, "TailEffect").AddComponent<ParticleSystem>();

            view.textures = new Texture[StoreItems];
            for (int i = 0; i < StoreItems; i++)
                view.textures[i] = MakeTexture("TrailTexture" + i);

            go.SetActive(false);
            return view;
        }

        static LockedRoot BuildLockedRoot(Transform parent, StoreRoot store)
        {
            GameObject go = Popup(parent, "LockedRoot");
            LockedRoot locked = go.AddComponent<LockedRoot>();
            Transform t = go.transform;
            locked.storeRoot = store;

            // Buying a ball: its picture, price and the buy button.
            GameObject wheelGroup = Node(t, "WheelGroup");
            locked.WheelGroup = wheelGroup;
            locked.WheelSprite = Sprite(wheelGroup.transform, "WheelSprite", "UI_Customize_Ball00", 0, 150);
            Sprite(wheelGroup.transform, "PriceSprite", "UI_ZhuJieMian_ZuanShi", -50, 0);
            locked.WheelPriceLabel = Label(wheelGroup.transform, "WheelPriceLabel", "0", 30, 0);
            Button(wheelGroup.transform, "BuyButton", "UI_Customize_AnNiu02", "购买", locked.Buy, 0, -150);

            // A locked trail: its picture, condition and progress.
            GameObject trailGroup = Node(t, "TrailGroup");
            locked.TrailGroup = trailGroup;
            locked.TrailSprite = Sprite(trailGroup.transform, "TrailSprite", "UI_Customize_Trail01", 0, 150);
            locked.UnlockConditionLabel = Label(trailGroup.transform, "UnlockConditionLabel", "", 0, 30);
            locked.UnlockProgressLabel = Label(trailGroup.transform, "UnlockProgressLabel", "", 0, -30);
            GameObject bar = Node(trailGroup.transform, "UnlockProgressBar", 0, -80);
            AddSprite(bar, "UI_Customize_JinDuTiao");
            locked.UnlockProgressBar = bar.AddComponent<UIProgressBar>();

            Button(t, "CloseButton", "UI_Pop_GuanBi", null, locked.Close, 250, 280);
            go.SetActive(false);
            return locked;
        }

        // ---- blank art -------------------------------------------------------------------

        static void AddRenderer(GameObject go, string materialName)
        {
            go.AddComponent<MeshRenderer>().sharedMaterial = Assets.Material(materialName);
        }

        static Texture MakeTexture(string name)
        {
            return Assets.Texture(name);
        }
    }
}
