// Stand-in for DOTween (DG.Tweening): Transform local-move shortcuts, DOTween.To and eases, ticked once a frame from Engine.Ticked.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
	public enum Ease { OutQuad, InBounce }

	public abstract class Tween
	{
		internal Ease ease = Ease.OutQuad;
		internal float duration, elapsed;
		internal bool started;
		internal Func<bool> alive = () => true;   // false once the target is gone
		internal Action begin;                    // reads the start value
		internal Action<float> apply;             // sets the value at an eased 0..1 position
	}

	public class Tweener : Tween { }

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static float lastTime;

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			float start = 0;
			return Add(new Tweener { duration = duration, begin = () => start = getter(), apply = e => setter(start + (endValue - start) * e) });
		}

		// Duration 0 lands at once; others join the list (the Ticked subscription is renewed, as Engine.Reset clears it).
		internal static Tweener Add(Tweener t)
		{
			Sync();
			if (t.duration <= 0f) { t.begin(); t.apply(1f); return t; }
			tweens.Add(t);
			Engine.Ticked -= Tick;
			Engine.Ticked += Tick;
			return t;
		}

		// Time only runs backwards after Engine.Reset: tweens of the forgotten scene are dropped.
		static void Sync()
		{
			if (Time.time < lastTime) tweens.Clear();
			lastTime = Time.time;
		}

		static void Tick()
		{
			Sync();
			foreach (Tween t in tweens.ToArray())
			{
				if (!t.alive()) { tweens.Remove(t); continue; }
				if (!t.started) { t.started = true; t.begin(); }
				t.elapsed += Time.deltaTime;
				bool done = t.elapsed >= t.duration - 1e-4f;
				t.apply(done ? 1f : Evaluate(t.ease, t.elapsed / t.duration));
				if (done) tweens.Remove(t);
			}
		}

		internal static float Evaluate(Ease ease, float x)
		{
			if (ease == Ease.InBounce) return 1f - Bounce(1f - x);
			return 1f - (1f - x) * (1f - x);   // OutQuad, DOTween's default
		}

		static float Bounce(float x)
		{
			const float n = 7.5625f, d = 2.75f;
			if (x < 1f / d) return n * x * x;
			if (x < 2f / d) { x -= 1.5f / d; return n * x * x + 0.75f; }
			if (x < 2.5f / d) { x -= 2.25f / d; return n * x * x + 0.9375f; }
			x -= 2.625f / d; return n * x * x + 0.984375f;
		}
	}

	public static class TweenExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

		// Moves the masked components of localPosition from where they are at the start to the end value.
		static Tweener Move(Transform target, Vector3 end, bool x, bool y, bool z, float duration, bool snapping)
		{
			Vector3 start = Vector3.zero;
			return DOTween.Add(new Tweener {
				duration = duration,
				alive = () => target != null,
				begin = () => start = target.localPosition,
				apply = e => {
					Vector3 p = target.localPosition;
					if (x) p.x = Value(start.x, end.x, e, snapping);
					if (y) p.y = Value(start.y, end.y, e, snapping);
					if (z) p.z = Value(start.z, end.z, e, snapping);
					target.localPosition = p;
				}
			});
		}
		static float Value(float a, float b, float e, bool snapping) { float v = a + (b - a) * e; return snapping ? (float)Math.Round(v) : v; }

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{ return Move(target, new Vector3(endValue, 0, 0), true, false, false, duration, snapping); }
		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{ return Move(target, new Vector3(0, endValue, 0), false, true, false, duration, snapping); }
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{ return Move(target, endValue, true, true, true, duration, snapping); }
	}
}
