// Stand-in for the NGUI user-interface widgets the game's scenes carry. Nothing is drawn: each
// widget only holds the values the scripts set and read.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int depth;
	public Color color = new Color(1, 1, 1, 1);
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
}

public class UIFilledSprite : UISprite
{
	public float fillAmount = 1;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1;
}

public class UIImageButton : MonoBehaviour
{
}

public class UICheckbox : MonoBehaviour
{
	public bool isChecked;

	/// <summary>A click toggles the box, as the widget does.</summary>
	void OnClick()
	{
		isChecked = !isChecked;
	}
}

public class UISlider : MonoBehaviour
{
	public float sliderValue;
}

public class UIButtonSound : MonoBehaviour
{
	public AudioClip audioClip;
}

public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset;
}
