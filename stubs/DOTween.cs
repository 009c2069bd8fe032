// A small working replacement of DOTween, which NuGet does not serve: only the members that the
// scripts and the example use. Tweens move linearly from the start value to the end value; the host
// advances them frame by frame with DOTween.ManualUpdate.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum LogBehaviour
	{
		Default
	}

	public abstract class Tween
	{
		internal float duration;
		internal float elapsed;
		TweenCallback onComplete;

		public Tween OnComplete(TweenCallback action)
		{
			onComplete = action;
			return this;
		}

		protected abstract void Apply(float progress);

		// Moves the tween to the given time; at its end it stops running and calls its callback.
		internal void Goto(float time)
		{
			elapsed = Math.Min(time, duration);
			Apply(duration > 0 ? elapsed / duration : 1);
			if (elapsed < duration)
				return;
			DOTween.running.Remove(this);
			if (onComplete != null)
				onComplete();
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tween> running = new List<Tween>();

		// The settings change nothing in this replacement.
		public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
		{
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			TweenerCore<Vector3, Vector3, VectorOptions> tween = new TweenerCore<Vector3, Vector3, VectorOptions>(getter(), endValue, setter, Vector3.Lerp);
			tween.duration = duration;
			running.Add(tween);
			return tween;
		}

		public static void KillAll(bool complete = false)
		{
			foreach (Tween tween in running.ToArray())
			{
				if (!complete)
					running.Remove(tween);
				else if (running.Contains(tween))
					tween.Goto(tween.duration);
			}
		}

		public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
		{
			foreach (Tween tween in running.ToArray())
			{
				if (running.Contains(tween))
					tween.Goto(tween.elapsed + deltaTime);
			}
		}
	}
}

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();

	public delegate void DOSetter<in T>(T pNewValue);

	public class TweenerCore<T1, T2, TPlugOptions> : Tween
	{
		readonly T1 startValue;
		readonly T2 endValue;
		readonly DOSetter<T1> setter;
		readonly Func<T1, T2, float, T1> interpolate;

		internal TweenerCore(T1 startValue, T2 endValue, DOSetter<T1> setter, Func<T1, T2, float, T1> interpolate)
		{
			this.startValue = startValue;
			this.endValue = endValue;
			this.setter = setter;
			this.interpolate = interpolate;
		}

		protected override void Apply(float progress)
		{
			setter(interpolate(startValue, endValue, progress));
		}
	}
}

namespace DG.Tweening.Plugins.Options
{
	public struct VectorOptions
	{
	}
}
