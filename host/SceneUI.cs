// Stand-in for the Unity player (host): builds scene 1's UI root, its screens and popups.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The UI of scene 1, built in code: "UI Root" with UIManager and ScreenManager, and under it
    /// every screen (BaseRoot) and popup (BasePopRoot) of the game, with the children, fields and
    /// button wiring their scripts use. Art is blank: sprites carry names only.
    /// Call while the scene builder runs (no callbacks); LoadingRoot starts active, everything else
    /// inactive, so each root gets Awake/OnEnable on its first activation.
    /// </summary>
    public static partial class SceneUI
    {
        static UIAtlas atlas;

        public static UIManager Build()
        {
            atlas = MakeAtlas();

            GameObject rootObject = new GameObject("UI Root");
            UIManager ui = rootObject.AddComponent<UIManager>();
            rootObject.AddComponent<ScreenManager>();
            Transform root = rootObject.transform;

            // Screens, in drawing order.
            ui.loadingRoot = BuildLoadingRoot(root);
            ui.homeRoot = BuildHomeRoot(root, ui);
            ui.gameStartRoot = BuildGameStartRoot(root, ui);
            ui.readyRoot = BuildReadyRoot(root, ui);
            ui.gameOverRoot = BuildGameOverRoot(root, ui);
            ui.levelGameOverRoot = BuildLevelGameOverRoot(root, ui);
            ui.challengesRoot = BuildChallengesRoot(root, ui);
            ui.storeRoot = BuildStoreRoot(root, ui);

            // Popups, drawn over the screens.
            ui.gamePauseRoot = BuildGamePauseRoot(root);
            ui.optionsRoot = BuildOptionsRoot(root, ui);
            ui.dailyRoot = BuildDailyRoot(root, ui.homeRoot);
            // The unlock popup opens over the daily one, so it comes after it.
            ui.unlockRoot = BuildUnlockRoot(root);
            ui.dailyRoot.unlockRoot = ui.unlockRoot;
            ui.preRateRoot = BuildPreRateRoot(root);
            ui.rateRoot = BuildRateRoot(root);

            ui.homeRoot.OptionGroup = ui.optionsRoot;

            // Only the loading screen shows at start.
            for (int i = 0; i < root.childCount; i++)
            {
                GameObject child = root.GetChild(i).gameObject;
                if (child.GetComponent<BaseRoot>() != null && child != ui.loadingRoot.gameObject)
                    child.SetActive(false);
            }
            return ui;
        }

        // ---- assets ------------------------------------------------------------------------

        static UIAtlas MakeAtlas()
        {
            // A blank atlas asset that sprites refer to (GameOverRoot, DailyRoot and GameStartRoot
            // copy a sprite's atlas onto sprites they create).
            GameObject go = new GameObject("UIAtlas");
            UIAtlas a = go.AddComponent<UIAtlas>();
            Engine.MakePrefab(go);
            return a;
        }

        // ---- building blocks ---------------------------------------------------------------

        static GameObject Node(Transform parent, string name, float x = 0, float y = 0)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
                go.transform.parent = parent;
            go.transform.localPosition = new Vector3(x, y, 0);
            go.transform.localScale = Vector3.one;
            return go;
        }

        static UILabel Label(Transform parent, string name, string text, float x = 0, float y = 0)
        {
            UILabel label = Node(parent, name, x, y).AddComponent<UILabel>();
            label.text = text;
            return label;
        }

        static UISprite Sprite(Transform parent, string name, string spriteName, float x = 0, float y = 0)
        {
            return AddSprite(Node(parent, name, x, y), spriteName);
        }

        static UISprite AddSprite(GameObject go, string spriteName)
        {
            UISprite sprite = go.AddComponent<UISprite>();
            sprite.atlas = atlas;
            sprite.spriteName = spriteName;
            return sprite;
        }

        /// <summary>
        /// A button: UISprite, BoxCollider, UIEventTrigger wired to `handler` (when given), and,
        /// when `text` is given, a child "Label" with it.
        /// </summary>
        static UIEventTrigger Button(Transform parent, string name, string spriteName, string text,
            EventDelegate.Callback handler, float x = 0, float y = 0)
        {
            GameObject go = Node(parent, name, x, y);
            AddSprite(go, spriteName);
            go.AddComponent<BoxCollider>();
            UIEventTrigger trigger = go.AddComponent<UIEventTrigger>();
            if (handler != null)
                trigger.onClick.Add(new EventDelegate(handler));
            if (text != null)
                Label(go.transform, "Label", text);
            return trigger;
        }

        /// <summary>An on/off switch: a SimpleUIButton whose click runs `handler`.</summary>
        static SimpleUIButton Switch(Transform parent, string name, string text, EventDelegate.Callback handler,
            float x = 0, float y = 0)
        {
            UIEventTrigger trigger = Button(parent, name, SwitchLook.OnSprite, text, handler, x, y);
            // The click goes through the trigger; the button only holds the on/off state, which
            // SwitchLook shows in the sprite.
            SimpleUIButton button = trigger.gameObject.AddComponent<SimpleUIButton>();
            SwitchLook look = trigger.gameObject.AddComponent<SwitchLook>();
            look.button = button;
            look.sprite = trigger.GetComponent<UISprite>();
            // After the handler has switched, so the sprite follows at once.
            trigger.onClick.Add(new EventDelegate(look.Show));
            return button;
        }

        /// <summary>
        /// A UIPlayTween on `widget`'s object (tween group 0, its own object as target) and a
        /// TweenScale in that group that it plays.
        /// </summary>
        static UIPlayTween PlayTween(Component widget, bool hideWhenDone, float duration = 0.8f)
        {
            TweenScale tween = AddPop(widget.gameObject, duration);
            tween.enabled = false;
            UIPlayTween pt = widget.gameObject.AddComponent<UIPlayTween>();
            pt.tweenGroup = 0;
            pt.resetOnPlay = true;
            pt.disableWhenFinished = hideWhenDone
                ? AnimationOrTween.DisableCondition.DisableAfterForward
                : AnimationOrTween.DisableCondition.DoNotDisable;
            return pt;
        }

        /// <summary>A TweenScale that pops the object from 1.3 times its size to its size.</summary>
        static TweenScale AddPop(GameObject go, float duration)
        {
            TweenScale tween = go.AddComponent<TweenScale>();
            tween.from = new Vector3(1.3f, 1.3f, 1f);
            tween.to = Vector3.one;
            tween.duration = duration;
            tween.tweenGroup = 0;
            tween.enabled = false;
            return tween;
        }

        /// <summary>Every popup has "BackgoundSprite" (UISprite + BoxCollider); BasePopRoot scales it.</summary>
        static GameObject Popup(Transform parent, string name)
        {
            GameObject go = Node(parent, name);
            UISprite bk = Sprite(go.transform, "BackgoundSprite", "UI_Pop_DiBan");
            bk.gameObject.AddComponent<BoxCollider>();
            return go;
        }
    }

    /// <summary>
    /// Shows a switch's state in its sprite, as an NGUI button's normal and disabled sprites do:
    /// "UI_Setting_KaiGuan_On", or "UI_Setting_KaiGuan_Off" while the button is Disabled (the
    /// pause and options popups set a switched-off setting as Disabled).
    /// </summary>
    public class SwitchLook : MonoBehaviour
    {
        public const string OnSprite = "UI_Setting_KaiGuan_On";
        public const string OffSprite = "UI_Setting_KaiGuan_Off";

        public UIButton button;
        public UISprite sprite;

        void OnEnable()
        {
            Show();
        }

        void LateUpdate()
        {
            Show();
        }

        public void Show()
        {
            if (button != null && sprite != null)
                sprite.spriteName = button.state == UIButtonColor.State.Disabled ? OffSprite : OnSprite;
        }
    }
}
