// Stand-in for the NGUI widget kit: labels, sprites, buttons, sliders, inputs, tables and grids,
// event delegates and the tweens the game starts. Nothing is drawn; the host prints the labels.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public GameObject anchorTarget;

	/// <summary>
	/// Only the target is kept and the offsets are ignored, unlike NGUI, which anchors each edge to
	/// the target by them.
	/// </summary>
	public void SetAnchor(GameObject target, int left, int bottom, int right, int top)
	{
		anchorTarget = target;
	}

	public void SetDimensions(int width, int height)
	{
		this.width = width;
		this.height = height;
	}
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UIInput : MonoBehaviour
{
	public string text = string.Empty;
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class UIProgressBar : MonoBehaviour
{
	// The bar whose change is being reported, while its onChange runs.
	public static UIProgressBar current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] float mValue = 1f;

	public float value {
		get { return mValue; }
		set {
			float clamped = Mathf.Clamp01(value);
			if (clamped == mValue) {
				return;
			}
			mValue = clamped;
			UIProgressBar before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}
}

public class UISlider : UIProgressBar
{
	public float sliderValue { get { return value; } set { this.value = value; } }
}

// Lays its children out top to bottom, one row each.
public class UITable : MonoBehaviour
{
	public float rowHeight = 60f;

	public void Reposition()
	{
		int row = 0;
		foreach (Transform child in transform) {
			child.localPosition = new Vector3(0, -row * rowHeight, 0);
			row++;
		}
	}
}

/// <summary>
/// Lays out by fixed rows like UITable, unlike NGUI's grid with its cell size and columns.
/// </summary>
public class UIGrid : UITable
{
}

public class EventDelegate : IRemappable
{
	public delegate void Callback();

	MonoBehaviour target;
	string methodName;
	object[] parameters;
	Callback callback;

	public EventDelegate(Callback callback)
	{
		this.callback = callback;
		target = callback.Target as MonoBehaviour;
		methodName = callback.Method.Name;
	}

	// A call set up in the scene, with the arguments NGUI's inspector would hold.
	public EventDelegate(MonoBehaviour target, string methodName, params object[] parameters)
	{
		this.target = target;
		this.methodName = methodName;
		this.parameters = parameters;
	}

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		list.Add(new EventDelegate(callback));
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray()) {
			d.Execute();
		}
	}

	public void Execute()
	{
		if ((object)target == null) {
			callback();
			return;
		}
		if (target == null) {
			return;
		}
		object[] arguments = parameters ?? new object[0];
		MethodInfo m = null;
		for (Type t = target.GetType(); t != null && m == null; t = t.BaseType) {
			m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
				candidate => candidate.Name == methodName && candidate.GetParameters().Length == arguments.Length);
		}
		m.Invoke(target, arguments);
	}

	object IRemappable.Remap(Func<UnityEngine.Object, UnityEngine.Object> map)
	{
		return (object)target == null ? this : new EventDelegate((MonoBehaviour)map(target), methodName, parameters);
	}
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject child = UnityEngine.Object.Instantiate(prefab);
		// The prefab's local position, rotation and scale are kept, unlike NGUI, which resets them
		// to zero, identity and one.
		child.transform.SetParent(parent.transform, false);
		child.layer = parent.layer;
		return child;
	}
}

// Animates a value from where it is to a target over a duration, in unscaled time.
public abstract class UITweener : MonoBehaviour
{
	public float duration;
	public float factor;

	protected static T Begin<T>(GameObject go, float duration, Action<T> setTarget) where T : UITweener
	{
		T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
		setTarget(tween);
		tween.duration = duration;
		tween.factor = 0;
		tween.Capture();
		tween.enabled = true;
		if (duration <= 0) {
			tween.Sample(1);
			tween.enabled = false;
		}
		return tween;
	}

	void Update()
	{
		// A linear step only, unlike NGUI, whose tweens can delay, loop, ping-pong and follow a
		// curve.
		factor = Mathf.Clamp01(factor + Time.unscaledDeltaTime / duration);
		Sample(factor);
		if (factor >= 1) {
			enabled = false;
		}
	}

	protected abstract void Capture();
	protected abstract void Sample(float t);
}

public class TweenScale : UITweener
{
	public Vector3 from, to;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		return Begin<TweenScale>(go, duration, tween => tween.to = scale);
	}

	protected override void Capture() { from = transform.localScale; }
	protected override void Sample(float t) { transform.localScale = Vector3.Lerp(from, to, t); }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 position)
	{
		return Begin<TweenPosition>(go, duration, tween => tween.to = position);
	}

	protected override void Capture() { from = transform.localPosition; }
	protected override void Sample(float t) { transform.localPosition = Vector3.Lerp(from, to, t); }
}

public class TweenRotation : UITweener
{
	public Quaternion from, to;

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rotation)
	{
		return Begin<TweenRotation>(go, duration, tween => tween.to = rotation);
	}

	protected override void Capture() { from = transform.localRotation; }
	protected override void Sample(float t) { transform.localRotation = Quaternion.Slerp(from, to, t); }
}

public class TweenColor : UITweener
{
	public Color from, to;

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		return Begin<TweenColor>(go, duration, tween => tween.to = color);
	}

	UIWidget widget { get { return GetComponent<UIWidget>(); } }
	/// <summary>
	/// Only a UIWidget is coloured, unlike NGUI's TweenColor, which also colours renderers and
	/// lights.
	/// </summary>
	protected override void Capture() { from = widget == null ? to : widget.color; }
	protected override void Sample(float t) {
		if (widget != null) {
			widget.color = Color.Lerp(from, to, t);
		}
	}
}
