// Stand-in for the NGUI widget library: widgets are components holding their values (label text, slider and
// toggle values, sprite names, colours), a grid that lays out its children, centring, tweens and press events.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width, height;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName, atlas;
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	public void MakePixelPerfect()
	{
		if (mainTexture != null) SetDimensions(mainTexture.width, mainTexture.height);
	}
}

public class UISlider : MonoBehaviour
{
	float _value;
	public float value { get { return _value; } set { _value = Mathf.Clamp01(value); } }
}

public class UIScrollBar : UISlider
{
	public float barSize = 1f;
}

public class UIToggle : MonoBehaviour
{
	public bool value;
}

public class UIInput : MonoBehaviour
{
	public string value = "";
}

public class UIButton : MonoBehaviour
{
	public Color defaultColor = Color.white;

	// A disabled button keeps its component but stops taking touches: its collider is switched off.
	public bool isEnabled
	{
		get { Collider c = GetComponent<Collider>(); return enabled && c != null && c.enabled; }
		set { Collider c = GetComponent<Collider>(); if (c != null) c.enabled = value; }
	}
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight;
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, BottomRight }
	public Side side;
	public Vector2 relativeOffset;
}

// Lays the active children out one cell apart: a row when cellHeight is 0, a column when cellWidth is 0.
public class UIGrid : MonoBehaviour
{
	public float cellWidth, cellHeight;

	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(cellWidth * i, cellHeight * -i, 0f);
			i++;
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	// Dragging and momentum are not modelled, so a press has nothing to stop.
	public void Press(bool pressed) { }
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterFinished();
	public OnCenterFinished onCenterFinished, onCenterManually;
	public GameObject centeredObject;

	// Opening the list lets its owner centre it on the item it wants shown.
	void OnEnable()
	{
		if (onCenterManually != null) onCenterManually();
	}

	bool moving;

	// The list springs to the target and reports the end of the move on a later frame, once.
	public void CenterOn(Transform target)
	{
		centeredObject = target.gameObject;
		moving = true;
	}

	void Update()
	{
		if (!moving) return;
		moving = false;
		if (onCenterFinished != null) onCenterFinished();
	}
}

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	float factor;

	public void Play() { PlayForward(); }

	public void PlayForward()
	{
		factor = 0f;
		enabled = true;
	}

	void Update()
	{
		factor = duration > 0f ? Mathf.Clamp01(factor + Time.deltaTime / duration) : 1f;
		Sample(factor);
		if (factor >= 1f) enabled = false;
	}

	protected abstract void Sample(float f);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	protected override void Sample(float f)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w == null) return;
		Color c = w.color;
		c.a = Mathf.Lerp(from, to, f);
		w.color = c;
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void BoolDelegate(GameObject go, bool state);
	public BoolDelegate onPress;

	// Sent to the touched object ("OnPress") when a touch goes down (true) and up (false).
	void OnPress(bool pressed)
	{
		if (onPress != null) onPress(gameObject, pressed);
	}

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener l = go.GetComponent<UIEventListener>();
		return l != null ? l : go.AddComponent<UIEventListener>();
	}
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		return go;
	}
}
