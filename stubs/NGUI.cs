// Stand-in for the NGUI interface library: widgets hold their values (alpha, colour, text, fill),
// tweens advance each frame and call their onFinished delegates, toggles switch in groups.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UI2DSprite : UIWidget
{
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Texture2D mainTexture;
}

public class UISlider : MonoBehaviour
{
	public float value;
}

public class UIScrollView : MonoBehaviour { }

public class EventDelegate
{
	public delegate void Callback();
	private readonly Callback _callback;

	public EventDelegate(Callback callback) { _callback = callback; }

	public static void Add(List<EventDelegate> list, Callback callback) { list.Add(new EventDelegate(callback)); }
	public static void Remove(List<EventDelegate> list, Callback callback) { list.RemoveAll(d => d._callback == callback); }

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray()) d._callback();
	}
}

public class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	public float delay;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private float _factor;
	private float _delayLeft;
	private bool _forward = true;

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	private void Play(bool forward)
	{
		_forward = forward;
		_delayLeft = delay;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		_factor = _forward ? 0f : 1f;
		Sample(_factor);
	}

	private void Update()
	{
		if (_delayLeft > 0)
		{
			_delayLeft -= Time.deltaTime;
			return;
		}
		float step = duration > 0 ? Time.deltaTime / duration : 1f;
		_factor += _forward ? step : -step;
		bool done = _forward ? _factor >= 1f : _factor <= 0f;
		if (done && style == Style.Once) _factor = _forward ? 1f : 0f;
		if (done && style == Style.Loop) _factor = _factor - (float)Math.Floor(_factor);
		if (done && style == Style.PingPong) { _forward = !_forward; _factor = Mathf.Clamp01(_factor); }
		Sample(_factor);
		if (done && style == Style.Once)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	protected virtual void Sample(float factor) { }
}

public class TweenAlpha : UITweener
{
	public float from = 0f;
	public float to = 1f;

	protected override void Sample(float factor)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.alpha = from + (to - from) * factor;
	}
}

/// <summary>A tap flips it; in a group a tap only checks it and unchecks the others.</summary>
public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	private bool _value;

	public bool value
	{
		get { return _value; }
		set
		{
			if (_value == value) return;
			_value = value;
			if (value && group != 0)
			{
				foreach (UIToggle other in UnityEngine.Object.FindObjectsOfType<UIToggle>())
					if (other != this && other.group == group) other.value = false;
			}
			UIToggle previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}

	private void OnClick()
	{
		if (group != 0 && _value) return;
		value = !_value;
	}
}

public static class NGUITools
{
	/// <summary>A copy of the prefab under the parent, at its origin.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.name = prefab.name;
		return go;
	}
}
