// Replacement for NGUI's tweens: each runs from its start value to its end value over `duration` seconds
// (real time when ignoreTimeScale), then stops, sends callWhenFinished to eventReceiver and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		mFactor = duration > 0f ? Mathf.Min(1f, mFactor + delta / duration) : 1f;
		// The factor is passed on linear here; NGUI first shapes it with the tween's
		// animationCurve, so any easing seen in the game is absent in this stub.
		OnUpdate(mFactor);
		if (mFactor < 1f)
			return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		EventDelegate.Execute(onFinished);
	}

	public void ResetToBeginning()
	{
		mFactor = 0f;
		OnUpdate(0f);
	}

	// plays on from where it stands (only forward here)
	public void Play(bool forward)
	{
		enabled = true;
	}

	protected abstract void OnUpdate(float factor);

	protected static float Lerp(float from, float to, float factor)
	{
		return from + (to - from) * factor;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}

// moves and scales the object from one transform's place to another's; without `from`, from where it stands
public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;
	Vector3 mStartPosition;
	Vector3 mStartScale;
	bool mHasStart;

	protected override void OnUpdate(float factor)
	{
		if (to == null)
			return;
		if (!mHasStart)
		{
			mHasStart = true;
			mStartPosition = from != null ? from.position : transform.position;
			mStartScale = from != null ? from.localScale : transform.localScale;
		}
		transform.position = Vector3.Lerp(mStartPosition, to.position, factor);
		transform.localScale = Vector3.Lerp(mStartScale, to.localScale, factor);
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor)
	{
		// Only widgets change colour here; NGUI's TweenColor also tints a renderer's material, a
		// sprite renderer or a light.
		foreach (UIWidget w in GetComponents<UIWidget>())
			w.color = Color.Lerp(from, to, factor);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		foreach (UIWidget w in GetComponents<UIWidget>())
			w.alpha = Lerp(from, to, factor);
		foreach (UIPanel p in GetComponents<UIPanel>())
			p.alpha = Lerp(from, to, factor);
	}
}

public class TweenHeight : UITweener
{
	public int from = 100;
	public int to = 100;

	protected override void OnUpdate(float factor)
	{
		foreach (UIWidget w in GetComponents<UIWidget>())
			w.height = Mathf.RoundToInt(Lerp(from, to, factor));
	}
}
