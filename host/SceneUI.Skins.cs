// Stand-in for the Unity player (host): labels that name the ball and trail a 3D view shows (the art is blank).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Names in a label the ball and trail that a 3D view shows (the art is blank, so `screen`
    /// could not tell them otherwise): "Ball03 Trail07", as the store's icons name them. With
    /// `view` set it reads the store's preview, else the player's ball on the home screen.
    /// </summary>
    public class SkinLook : MonoBehaviour
    {
        public StoreView view;

        UILabel label;

        void LateUpdate()
        {
            if (label == null)
                label = GetComponent<UILabel>();
            Player player = view == null && GameManager.Instance != null ? GameManager.Instance.getPlayer() : null;
            if (view != null)
                label.text = Ball(view.ball_parent.transform) + " " + StoreTrail();
            else if (player != null)
                label.text = Ball(player.ballParent) + " " + PlayerTrail(player);
        }

        static string Ball(Transform parent)
        {
            // The live instance of a ball prefab under the parent, "qiu_NN(Clone)".
            for (int i = 0; i < parent.childCount; i++)
            {
                int id = Index(ResourceManager.Balls_Path, parent.GetChild(i).name);
                if (id >= 0)
                    return "Ball" + id.ToString("D2");
            }
            return "Ball?";
        }

        string StoreTrail()
        {
            // A preview prefab (trails 5 and up) under its wrapper, else the plain tail's texture.
            Transform parent = view.ball_parent.transform;
            for (int i = 0; i < parent.childCount; i++)
                for (int j = 0; j < parent.GetChild(i).childCount; j++)
                {
                    int id = Index(ResourceManager.Trails_Preview_Path, parent.GetChild(i).GetChild(j).name);
                    if (id >= 0)
                        return "Trail" + (id + 5).ToString("D2");
                }
            if (view.tail.activeSelf)
                return "Trail" + Array.IndexOf(view.textures, view.tail.GetComponent<Renderer>().material.mainTexture).ToString("D2");
            return "Trail?";
        }

        static string PlayerTrail(Player player)
        {
            for (int i = 0; i < player.transform.childCount; i++)
            {
                int id = Index(ResourceManager.Trails_Path, player.transform.GetChild(i).name);
                if (id >= 0)
                    return "Trail" + (id + 5).ToString("D2");
            }
            if (player.trail != null && player.trail.gameObject.activeSelf)
                return "Trail" + Array.IndexOf(player.trail.texture, player.trail.GetComponent<Renderer>().material.mainTexture).ToString("D2");
            return "Trail?";
        }

        static int Index(string[] paths, string instanceName)
        {
            string name = instanceName.Replace("(Clone)", "");
            for (int i = 0; i < paths.Length; i++)
                if (paths[i].EndsWith("/" + name, StringComparison.Ordinal))
                    return i;
            return -1;
        }
    }
}
