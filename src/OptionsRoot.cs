/*
 * The options popup reads the music, sound and vibration settings into button states, with Normal
 * meaning on and Disabled meaning off. It flips a saved setting on each click. The rate button is
 * hidden.
 */
using UnityEngine;

public class OptionsRoot : BasePopRoot
{
    public SimpleUIButton musicSwitch;

    public SimpleUIButton soundSwitch;

    public SimpleUIButton vibrateSwitch;



    void OnEnable()
    {
        // true applies each state immediately on open, while toggles pass false to animate.
        musicSwitch.SetState(GameData.Instance.getMusicSwitch() ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
        soundSwitch.SetState(GameData.Instance.getSoundSwitch() ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
        vibrateSwitch.SetState(GameData.Instance.getShakeSwitch() ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
        gameObject.transform.Find("Panel/RateButton").gameObject.SetActive(false);
	}

    public void MusicSwtich()
    {
        GameData.Instance.changeMusicSwitch();
        musicSwitch.SetState(GameData.Instance.getMusicSwitch() ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, false);
        // Hover and pressed take the default color, so those states look the same as normal.
        musicSwitch.hover = musicSwitch.defaultColor;
        musicSwitch.pressed = musicSwitch.defaultColor;

    }
    public void SoundSwtich()
    {
        GameData.Instance.changeSoundSwitch();
        soundSwitch.SetState(GameData.Instance.getSoundSwitch() ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, false);
        soundSwitch.hover = soundSwitch.defaultColor;
        soundSwitch.pressed = soundSwitch.defaultColor;
    }

    public void VibrateSwitch()
    {
        GameData.Instance.changeShakeSwitch();
        vibrateSwitch.SetState(GameData.Instance.getShakeSwitch() ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, false);
        vibrateSwitch.hover = vibrateSwitch.defaultColor;
        vibrateSwitch.pressed = vibrateSwitch.defaultColor;
    }

}
