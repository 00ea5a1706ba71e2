// Stand-in for the Unity player (host): builds scene 1's challenge menu.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    // The challenge menu: eight cards with five stars each, and the confirm popup.
    public static partial class SceneUI
    {
        static readonly string[] ChallengeTitles =
            { "COLLECT", "REVERSE", "COMBO", "DODGE", "FASTER", "CHANGE", "SPEED UP", "RANDOM" };

        static ChallengesRoot BuildChallengesRoot(Transform parent, UIManager ui)
        {
            GameObject go = Node(parent, "ChallengesRoot");
            ChallengesRoot challenges = go.AddComponent<ChallengesRoot>();
            Transform t = go.transform;

            Label(t, "TitleLabel", "挑战", 0, 590);
            Button(t, "BackButton", "UI_Challenges_FanHui", "返回", ui.Home, -300, 590);

            // Awake skips the scroll view's child 0 and takes children 1..8 as the cards (it lays
            // them out, gives each a pop-in tween and a click listener that reads the card's name).
            GameObject view = Node(t, "ScrollView");
            challenges.scrollView = view.AddComponent<UIScrollView>();
            view.AddComponent<UIPanel>();
            Node(view.transform, "Top");

            challenges.starGroups = new GameObject[8];
            for (int i = 0; i < 8; i++)
            {
                UISprite card = Sprite(view.transform, "Challenge" + (i + 1), "UI_Challenges_DiBan");
                card.gameObject.AddComponent<BoxCollider>();
                Label(card.transform, "NameLabel", ChallengeTitles[i], -150, 20);

                // Five stars; each holds the highlight that plays when that star is newly earned
                // (Awake hides the highlights).
                GameObject stars = Node(card.transform, "Stars", 100, -20);
                for (int j = 0; j < 5; j++)
                {
                    UISprite star = Sprite(stars.transform, "Star" + (j + 1), "UI_Challenges_Xing01", j * 50, 0);
                    UISprite effect = Sprite(star.transform, "StarEffect", "UI_Challenges_Xing02");
                    PlayTween(effect, false, 0.5f);
                }
                challenges.starGroups[i] = stars;
            }

            // Confirm popup: the goal of the chosen mode; confirm starts it.
            GameObject confirm = Popup(t, "ConfirmPanel");
            challenges.confirmPanel = confirm.AddComponent<BasePopRoot>();
            challenges.confirmTitleLabel = Label(confirm.transform, "TitleLabel", "", 0, 200);
            challenges.confirmContentLabel = Label(confirm.transform, "ContentLabel", "", 0, 50);
            Button(confirm.transform, "ConfirmButton", "UI_Challenges_AnNiu", "开始", ui.StartChallenge, 0, -150);
            Button(confirm.transform, "CloseButton", "UI_Pop_GuanBi", null, challenges.CloseConfirm, 250, 280);
            confirm.SetActive(false);
            return challenges;
        }
    }
}
