// Stand-in for NGUI's label and slider, which no registry serves: the members the game sets.
// Nothing is drawn; the start prints what they hold.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
}

public class UISlider : MonoBehaviour {
	public float sliderValue;
}
