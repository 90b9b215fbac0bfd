// Stand-in for NGUI's widgets and value holders: UIWidget, UILabel, UISprite, UIPanel, UIInput, UIProgressBar, UISlider. They keep what is set on them.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
	public int width { get; set; } = 100;
	public int height { get; set; } = 100;
}

/// <summary>The text is kept as set, NGUI colour codes such as "[833b00]" included.</summary>
public class UILabel : UIWidget {
	public string text { get; set; } = "";
	public int fontSize { get; set; } = 20;
}

/// <summary>GrayScale is this project's own addition to NGUI's sprite; here it only keeps the flag.</summary>
public class UISprite : UIWidget {
	public string spriteName { get; set; } = "";
	public bool isGrayScale { get; private set; }

	public void GrayScale(bool gray) { isGrayScale = gray; }
}

public class UIPanel : MonoBehaviour {
	public Vector2 clipOffset { get; set; }
}

public class UIInput : MonoBehaviour {
	public string value { get; set; } = "";
}

public class UIProgressBar : MonoBehaviour {
	float progress = 1f;

	/// <summary>Kept between 0 and 1, as NGUI clamps it.</summary>
	public float value {
		get { return progress; }
		set { progress = value < 0f ? 0f : value > 1f ? 1f : value; }
	}
}

public class UISlider : UIProgressBar {
}
