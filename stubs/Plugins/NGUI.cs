// Stand-in for the NGUI widget kit: labels, sprites, a slider, anchors, click listeners and the
// position and alpha tweens, with only the members that the game calls. Nothing is drawn; the
// start (host/) taps a button by calling its listener's onClick.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

public class UISprite : MonoBehaviour
{
	public string spriteName = string.Empty;
	public int width;
	public int height;
}

public class UISlider : MonoBehaviour
{
	public float value = 1;
}

public class UIAnchor : MonoBehaviour
{
	public GameObject container;
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	/// <summary>The object's listener, added where there is none.</summary>
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback _callback;

	public EventDelegate(Callback callback) { _callback = callback; }

	public static void Add(List<EventDelegate> list, Callback callback) { list.Add(new EventDelegate(callback)); }

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray()) d._callback();
	}
}

/// <summary>
/// Plays while enabled, from its start to its end over duration seconds; at the end it stops, sets
/// current and runs each of onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public static UITweener current;

	public float duration = 1;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	Direction _direction = Direction.Forward;
	float _factor;

	public void ResetToBeginning()
	{
		_factor = _direction == Direction.Forward ? 0 : 1;
		Sample(_factor);
	}

	public void PlayForward()
	{
		_direction = Direction.Forward;
		enabled = true;
	}

	void Update()
	{
		_factor += (int)_direction * Time.deltaTime / duration;
		bool done = _factor >= 1 || _factor <= 0;
		_factor = System.Math.Clamp(_factor, 0, 1);
		Sample(_factor);
		if (done)
		{
			enabled = false;
			current = this;
			EventDelegate.Execute(onFinished);
			current = null;
		}
	}

	protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor) { transform.localPosition = from * (1 - factor) + to * factor; }
}

public class TweenAlpha : UITweener
{
	public float from = 1;
	public float to;
	public float value = 1;

	protected override void Sample(float factor) { value = from * (1 - factor) + to * factor; }
}
