// Stand-in for the Unity player (host): builds scene 0, the loading scene.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Scene 0, the loading scene: Platform (DontDestroyOnLoad; its Awake reads the daily state)
    /// and, under "UI Root", LoadingScene with its progress bar, title texture (hidden), sprite
    /// animation (disabled until HideFake enables it) and tweener. LoadingScene's Invoke/Update
    /// chain loads scene 1 through Application.LoadLevelAsync(1).
    /// </summary>
    public static class Scene0
    {
        public static void Build()
        {
            GameObject platform = new GameObject("Platform");
            platform.AddComponent<Platform>();

            GameObject uiRoot = new GameObject(Printer.UIRootName);
            GameObject loading = Node(uiRoot.transform, "LoadingScene");
            LoadingScene scene = loading.AddComponent<LoadingScene>();

            GameObject background = Node(loading.transform, "Background");
            background.AddComponent<UISprite>().spriteName = "Loading_BG";

            // The title shows once the intro animation has played.
            GameObject title = Node(loading.transform, "Title");
            UITexture titleTexture = title.AddComponent<UITexture>();
            title.SetActive(false);

            // The intro animation: a sprite animation, off until HideFake turns it on.
            GameObject anim = Node(loading.transform, "Animation");
            UISprite animSprite = anim.AddComponent<UISprite>();
            animSprite.spriteName = "Loading_Logo_01";
            UISpriteAnimation animation = anim.AddComponent<UISpriteAnimation>();
            animation.frameCount = 30;
            animation.framesPerSecond = 30;
            animation.enabled = false;

            // The bar, which a tweener brings in when loading starts.
            GameObject barObject = Node(loading.transform, "ProgressBar");
            UIProgressBar bar = barObject.AddComponent<UIProgressBar>();
            bar.value = 0f;
            GameObject foreground = Node(barObject.transform, "Foreground");
            foreground.AddComponent<UISprite>().spriteName = "Loading_Bar";
            TweenScale tween = barObject.AddComponent<TweenScale>();
            tween.from = new Vector3(0.8f, 0.8f, 1f);
            tween.to = Vector3.one;
            tween.duration = 0.3f;
            tween.enabled = false;

            scene.progressBar = bar;
            scene.titleTexture = titleTexture;
            scene.animation = animation;
            scene.tweener = tween;
        }

        static GameObject Node(Transform parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            return go;
        }
    }
}
