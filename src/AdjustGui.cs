using UnityEngine;

/// <summary>
/// The screen's size over the 800 x 480 layout the GUI was made for.
/// </summary>
public class AdjustGui {
	public static float xScale = Screen.width / 800.0f;
	public static float yScale = Screen.height / 480.0f;
}
