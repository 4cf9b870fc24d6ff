// Stand-in for the NGUI menu library: a small working replacement with only the members that src/
// calls. Widgets hold their text, sprite name and colour; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UISlider : MonoBehaviour
{
	float value;
	public float sliderValue { get { return value; } set { this.value = Mathf.Clamp01(value); } }
}

public class UIScrollBar : MonoBehaviour
{
	float value;
	public float barSize = 1;
	public float scrollValue { get { return value; } set { this.value = Mathf.Clamp01(value); } }
}

/// <summary>Lays its children out in a column on the Update after repositionNow is set.</summary>
public class UIGrid : MonoBehaviour
{
	public bool repositionNow;
	public float cellHeight = 50;

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		for (int i = 0; i < transform.childCount; i++)
			transform.GetChild(i).localPosition = new Vector3(0, -i * cellHeight, 0);
	}
}

public class UICamera : MonoBehaviour
{
	static GameObject selected;
	public static bool inputHasFocus;

	/// <summary>The old selection is told OnSelect(false), the new one OnSelect(true).</summary>
	public static GameObject selectedObject
	{
		get { return selected; }
		set
		{
			if (selected == value) return;
			if (selected != null) selected.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
			selected = value;
			if (selected != null) selected.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";
	string chosen;

	/// <summary>Choosing an item sends functionName to eventReceiver with the choice.</summary>
	public string selection
	{
		get { return chosen; }
		set
		{
			if (chosen == value) return;
			chosen = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class Localization : MonoBehaviour
{
	public static Localization instance;
	public TextAsset[] languages;
	public string currentLanguage;

	void Awake() { instance = this; }
}

/// <summary>Tweens the target's colour to hover and pressed colours and back.</summary>
public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = new Color(0.6f, 1f, 0.2f, 1f);
	public Color pressed = Color.grey;
	public float duration = 0.2f;
	protected bool mStarted;
	public Color defaultColor { get; set; }

	void Start()
	{
		if (!mStarted) { mStarted = true; Init(); }
	}

	protected void Init()
	{
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget widget = tweenTarget.GetComponent<UIWidget>();
		defaultColor = widget != null ? widget.color : Color.white;
	}

	protected virtual void OnEnable()
	{
		if (mStarted && tweenTarget != null) TweenColor.Begin(tweenTarget, 0, defaultColor);
	}

	public virtual void OnHover(bool isOver)
	{
		if (!enabled) return;
		if (!mStarted) { mStarted = true; Init(); }
		TweenColor.Begin(tweenTarget, duration, isOver ? hover : defaultColor);
	}

	public virtual void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if (!mStarted) { mStarted = true; Init(); }
		TweenColor.Begin(tweenTarget, duration, isPressed ? pressed : defaultColor);
	}
}

/// <summary>Moves the target widget's colour to the chosen one over the duration.</summary>
public class TweenColor : MonoBehaviour
{
	Color from, to;
	float duration, elapsed;

	public Color color
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : to; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tween = go.GetComponent<TweenColor>() ?? go.AddComponent<TweenColor>();
		tween.from = tween.color;
		tween.to = color;
		tween.duration = duration;
		tween.elapsed = 0;
		tween.enabled = duration > 0;
		if (duration <= 0) tween.color = color;
		return tween;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		color = Color.Lerp(from, to, elapsed / duration);
		if (elapsed >= duration) enabled = false;
	}
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
}
