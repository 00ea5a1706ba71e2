/*
 * A popup that shows unlocked items one at a time. Negative ids stand for balls and are applied
 * with setWheelNum, and non-negative ids stand for trails. Init copies the ids into a queue and
 * shows the popup for the first one. Use applies the front item and moves on, and Close skips it;
 * once the queue is empty, the popup is closed and the store red point is checked again.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class UnlockRoot : BasePopRoot
{
    public  UISprite sprite;

    /// <summary>
    /// The displayed item is always element 0, and the sign of each id sets its type.
    /// </summary>
    private List<int> sprite_unlock_list = new List<int>();

    public void Init(List<int> unlock_list)
    {
        // An empty input leaves the old queue and the popup as they were.
        if (unlock_list.Count > 0)
        {
            sprite_unlock_list.Clear();
            for (int i = 0; i < unlock_list.Count; i++)
            {
                sprite_unlock_list.Add(unlock_list[i]);
            }
            // For example, -3 gives "UI_Customize_Ball03" and 12 gives "UI_Customize_Trail12".
            sprite.spriteName = sprite_unlock_list[0] < 0 ? "UI_Customize_Ball" + string.Format("{0:D2}", -sprite_unlock_list[0]) : "UI_Customize_Trail" + string.Format("{0:D2}", sprite_unlock_list[0]);
            ScreenManager.Instance.ShowPop(this);
        }
    }

    public void Use()
    {
        int num = sprite_unlock_list[0];
        if (num >= 0)
        {
            GameData.Instance.setTrailNum(num, true);
            GameData.Instance.SetTrailShowed(num, true);
        }
        else
        {
            GameData.Instance.setWheelNum(-num, true);
            GameData.Instance.SetWheelShowed();
        }
        // Use calls base.Close and not the override, so the item is removed only once.
        sprite_unlock_list.RemoveAt(0);
        if (sprite_unlock_list.Count > 0)
            sprite.spriteName = sprite_unlock_list[0] < 0 ? "UI_Customize_Ball" + string.Format("{0:D2}", -sprite_unlock_list[0]) : "UI_Customize_Trail" + string.Format("{0:D2}", sprite_unlock_list[0]);
        else
        {
            base.Close();
            GameManager.Instance.uiManager.homeRoot.JudgeStoreRedPoint();
        }
        // This uses num, which was read before the removal, so the player refreshes the item that
        // was just applied.
        if (num >= 0)
        {
            GameManager.Instance.getPlayer().UpdateTrail();
            if (GameData.Instance.isTrailVideoItems(num))
            {
                GameManager.Instance.uiManager.storeRoot.ShowTrailSelected();
            }
        }
        else
            GameManager.Instance.getPlayer().UpdateWheel();
    }

    public override void Close()
    {
        // This skips the front item without applying it. A Close on an empty queue would fail at
        // RemoveAt.
        sprite_unlock_list.RemoveAt(0);
        if (sprite_unlock_list.Count > 0)
            sprite.spriteName = sprite_unlock_list[0] < 0 ? "UI_Customize_Ball" + string.Format("{0:D2}", -sprite_unlock_list[0]) : "UI_Customize_Trail" + string.Format("{0:D2}", sprite_unlock_list[0]);
        else
        {
            base.Close();
            GameManager.Instance.uiManager.homeRoot.JudgeStoreRedPoint();
        }
    }
}
