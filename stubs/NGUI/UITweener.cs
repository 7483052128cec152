// Stand-in for NGUI: UITweener (delayed plays forward/reverse, styles, finished callbacks), TweenPosition and EventDelegate.Callback.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();
}

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public float duration = 1f;
	public float delay;
	public Style style = Style.Once;

	const float Eps = 1e-4f;   // absorbs float drift of summed frame times
	List<EventDelegate.Callback> onFinished = new List<EventDelegate.Callback>();
	float factor, waitLeft;
	int direction = 1;
	bool begun;

	public void AddOnFinished(EventDelegate.Callback callback)
	{
		if (callback != null && !onFinished.Contains(callback)) onFinished.Add(callback);
	}

	public void PlayForward() { Play(1); }
	public void PlayReverse() { Play(-1); }

	// A play goes on from the current factor; one already at its end starts over from the other end.
	void Play(int dir)
	{
		if (dir > 0 ? factor >= 1f : factor <= 0f) factor = dir > 0 ? 0f : 1f;
		direction = dir;
		waitLeft = delay;
		begun = true;
		enabled = true;
	}

	void Update()
	{
		if (!begun) Play(1);   // an enabled tweener that nobody played runs forward, as in NGUI
		float dt = Time.deltaTime;
		if (waitLeft > 0f)
		{
			waitLeft -= dt;
			if (waitLeft > Eps) return;
			dt = Mathf.Max(0f, -waitLeft);
			waitLeft = 0f;
		}
		factor += duration > 0f ? direction * dt / duration : direction;
		bool pastEnd = direction > 0 ? factor >= 1f - Eps : factor <= Eps;
		if (pastEnd && style == Style.Once)
		{
			factor = direction > 0 ? 1f : 0f;
			OnUpdate(factor);
			enabled = false;
			foreach (EventDelegate.Callback cb in onFinished.ToArray()) cb();
			return;
		}
		if (style == Style.Loop)
		{
			if (factor >= 1f - Eps && direction > 0) factor = Mathf.Max(0f, factor - 1f);
			else if (factor <= Eps && direction < 0) factor = Mathf.Min(1f, factor + 1f);
		}
		else if (style == Style.PingPong && pastEnd)
		{
			factor = direction > 0 ? Mathf.Max(0f, 2f - factor) : Mathf.Min(1f, -factor);
			direction = -direction;
		}
		OnUpdate(factor);
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}
