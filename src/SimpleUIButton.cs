using UnityEngine;

/// <summary>
/// The switch button of the pause and options popups. Everything they use (SetState, hover,
/// pressed, defaultColor) comes from UIButton; the class only gives these switches their own type.
/// </summary>
public class SimpleUIButton : UIButton
{
}
