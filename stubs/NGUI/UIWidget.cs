// Stand-in for NGUI's root, panel and widgets (UIRoot, UIPanel, UIWidget, UILabel, UISprite): they keep what is drawn.
using UnityEngine;

public class UIRoot : MonoBehaviour {
	public int manualHeight = 960;
}

public class UIPanel : MonoBehaviour {
	public float alpha = 1f;
	public Vector2 clipOffset;
}

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
	public int depth;

	public float alpha {
		get { return color.a; }
		set {
			Color c = color;
			c.a = value;
			color = c;
		}
	}

	// Sprites have no pixel size here, so the widget keeps its size.
	public void MakePixelPerfect() {
	}
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UISprite : UIWidget {
	public string spriteName;
	public float fillAmount = 1f;
}
