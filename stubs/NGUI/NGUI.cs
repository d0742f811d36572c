// Stand-in for the NGUI toolkit (global namespace, as the scripts expect): widgets, buttons,
// sliders, tweens, lists and localization, written from what src/ calls. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public class AnchorPoint { public int absolute; }

	public int width = 100;
	public int height = 100;
	public float alpha = 1;
	public AnchorPoint topAnchor = new AnchorPoint();
}

public class UILabel : UIWidget { public string text = string.Empty; }

public class UITexture : UIWidget {}

/// <summary>Holds sprite names only; GetSprite is null for a name it lacks.</summary>
public class UIAtlas : MonoBehaviour
{
	public List<string> spriteNames = new List<string>();
	public string GetSprite(string name) { return spriteNames.Contains(name) ? name : null; }
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	public Color32 color = new Color32(255, 255, 255, 255);
	public void MakePixelPerfect() {}
}

/// <summary>A disabled button takes no presses or clicks (the host checks isEnabled).</summary>
public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public Color32 defaultColor;
	public Color32 hover;
}

public class EventDelegate
{
	public delegate void Callback();
	public Callback callback;

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		if (!list.Any(d => d.callback == callback)) list.Add(new EventDelegate { callback = callback });
	}

	public static void Remove(List<EventDelegate> list, Callback callback) { list.RemoveAll(d => d.callback == callback); }

	public static void Execute(List<EventDelegate> list) { foreach (EventDelegate d in list.ToList()) d.callback(); }
}

/// <summary>value stays within 0..1; a new value runs onChange. A drag moves it by the widget's width.</summary>
public class UISlider : MonoBehaviour
{
	[SerializeField] float mValue;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	public float value
	{
		get { return mValue; }
		set
		{
			float v = value < 0 ? 0 : value > 1 ? 1 : value;
			if (v == mValue) return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}

	void OnDrag(Vector2 delta)
	{
		UIWidget w = GetComponent<UIWidget>();
		value += delta.x / (w != null ? w.width : 100);
	}
}

public class UIScrollBar : UISlider {}

/// <summary>Plays on game time while enabled; at its end it disables itself and runs onFinished.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	[SerializeField] float mFactor;
	[SerializeField] int mDirection = 1;

	public void PlayForward() { mDirection = 1; enabled = true; }
	public void PlayReverse() { mDirection = -1; enabled = true; }

	void Update()
	{
		mFactor += mDirection * Time.deltaTime / duration;
		bool done = mFactor > 0.9999f || mFactor < 0.0001f;
		mFactor = mFactor < 0 ? 0 : mFactor > 1 ? 1 : mFactor;
		OnUpdate(mFactor);
		if (!done) return;
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	protected override void OnUpdate(float f) { transform.localPosition = from + (to - from) * f; }
}

public class TweenAlpha : UITweener
{
	public float from = 1;
	public float to;
	protected override void OnUpdate(float f) { GetComponent<UIWidget>().alpha = from + (to - from) * f; }
}

public class UIPanel : MonoBehaviour { public float width = 400; }

public class UIScrollView : MonoBehaviour { public void UpdatePosition() {} }

public class UIDragScrollView : MonoBehaviour { public UIScrollView scrollView; }

/// <summary>Reposition lays the children out top to bottom, one cell height apart.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellHeight = 40;

	public void Reposition()
	{
		for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).localPosition = new Vector3(0, -i * cellHeight);
	}
}

/// <summary>A drag moves the object, scaled by dragMovement on each axis.</summary>
public class UIDragObject : MonoBehaviour
{
	public Vector3 dragMovement = Vector3.one;
	void OnDrag(Vector2 delta) { transform.localPosition += new Vector3(delta.x * dragMovement.x, delta.y * dragMovement.y); }
}

public class UIRoot : MonoBehaviour { public int manualHeight = 720; }

public static class NGUITools
{
	/// <summary>Both ends included.</summary>
	public static int RandomRange(int min, int max) { return UnityEngine.Random.Range(min, max + 1); }
}

public class Localization : MonoBehaviour
{
	public TextAsset[] languages;
	public static string language;
}
