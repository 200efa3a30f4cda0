using UnityEngine.UI;

/// <summary>
/// The game's button over several images (background, icon, text); it behaves as a Button.
/// </summary>
public class MultiImageButton : Button
{
}
