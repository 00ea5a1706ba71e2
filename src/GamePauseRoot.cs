/*
 * Pause pop-up whose music and sound buttons mirror the switches in GameData, with Disabled
 * meaning off and Normal meaning on. OnEnable syncs both buttons instantly each time the panel is
 * enabled. The toggle handlers flip the stored switch and then redraw their button.
 */
using UnityEngine;

public class GamePauseRoot : BasePopRoot {
	public SimpleUIButton musicSwitch;
	public SimpleUIButton soundSwitch;

    private void OnEnable()
    {
        musicSwitch.SetState(!GameData.Instance.getMusicSwitch() ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal, true);
        soundSwitch.SetState(!GameData.Instance.getSoundSwitch() ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal, true);
    }

    public void MusicSwtich()
    {
        GameData.Instance.changeMusicSwitch();
        musicSwitch.SetState(!GameData.Instance.getMusicSwitch() ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal, false);
        // Hover and pressed are set to the default colour so the button shows no hover or press
        // tint after a toggle.
        musicSwitch.hover = musicSwitch.defaultColor;
        musicSwitch.pressed = musicSwitch.defaultColor;
    }
    public void SoundSwtich()
    {
        GameData.Instance.changeSoundSwitch();
        soundSwitch.SetState(!GameData.Instance.getSoundSwitch() ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal, false);
        soundSwitch.hover = soundSwitch.defaultColor;
        soundSwitch.pressed = soundSwitch.defaultColor;
    }

    public override void Close()
    {
        // The base close animation starts first, then the game resumes and the ad banner is
        // hidden.
        base.Close();
		MonoSingleton<GameManager> .Instance.Resume();
		Platform.HideAdsBanner ();
    }

}
