// Replacement for DOTween (DG.Tweening): the tween core (Tween, Tweener, Sequence, eases, loops) that the shortcuts build on.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	/// <summary>Easing curves. OutQuad is the default of a new tween; Sequences run linearly.</summary>
	public enum Ease { Linear, OutQuad, OutSine, InOutSine, OutBack, InBack }

	public enum LoopType { Restart, Yoyo }

	public enum RotateMode { Fast, LocalAxisAdd }

	/// <summary>
	/// A running animation. Time since play (delay included) is kept in <see cref="position"/>;
	/// <see cref="Goto"/> moves it, taking the start values the first time the delay has passed.
	/// </summary>
	public abstract class Tween
	{
		internal object target;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal bool relative;
		internal TweenCallback onComplete, onStepComplete;
		internal Sequence parent;
		internal bool started, completed, killed;
		internal float position;
		int loopsDone;

		/// <summary>Length of one loop, without the delay.</summary>
		internal abstract float Duration { get; }

		/// <summary>Delay plus every loop; an endless tween counts one loop (its length inside a Sequence).</summary>
		internal float FullDuration => delay + Duration * (loops < 0 ? 1 : Math.Max(1, loops));

		internal bool TargetDestroyed => target is UnityEngine.Object o && o == null;

		/// <summary>Takes the start values.</summary>
		internal abstract void Startup();

		/// <summary>Shows the state at time u (0..Duration) of loop number `loop`.</summary>
		internal abstract void ApplyAt(int loop, float u);

		internal void Goto(float time)
		{
			if (killed || completed) return;
			if (parent != null && TargetDestroyed) return;
			position = time;
			if (time < delay) return;
			if (!started)
			{
				started = true;
				Startup();
			}
			float d = Duration, t = time - delay;
			int total = loops < 0 ? -1 : Math.Max(1, loops);
			int loop = d > 0 ? (int)(t / d) : (total < 0 ? 0 : total);
			if (total >= 0 && loop > total) loop = total;
			while (loopsDone < loop)
			{
				ApplyAt(loopsDone, d);
				if (killed) return;
				loopsDone++;
				onStepComplete?.Invoke();
				if (killed) return;
			}
			if (total >= 0 && loopsDone >= total)
			{
				Finish();
				return;
			}
			ApplyAt(loopsDone, t - loopsDone * d);
		}

		/// <summary>Jumps to the end of the last loop (the current one when endless) and completes.</summary>
		internal void Complete()
		{
			if (killed || completed) return;
			if (!started)
			{
				started = true;
				Startup();
			}
			int total = loops < 0 ? loopsDone + 1 : Math.Max(1, loops);
			ApplyAt(total - 1, Duration);
			loopsDone = total;
			if (!killed) Finish();
		}

		internal void KillNow(bool complete)
		{
			if (killed) return;
			if (complete) Complete();
			killed = true;
		}

		/// <summary>Back to time 0 (used by a looping Sequence on its children). Start values are kept.</summary>
		internal virtual void Rewind()
		{
			position = 0;
			loopsDone = 0;
			completed = false;
		}

		void Finish()
		{
			completed = true;
			if (parent == null) killed = true;
			onComplete?.Invoke();
		}
	}

	/// <summary>A tween of one value: `setup` reads the start value (told whether the tween is relative)
	/// and returns the setter that takes the eased fraction 0..1.</summary>
	public class Tweener : Tween
	{
		readonly float duration;
		readonly Func<bool, Action<float>> setup;
		Action<float> apply;

		internal Tweener(object target, float duration, Func<bool, Action<float>> setup)
		{
			this.target = target;
			this.duration = duration;
			this.setup = setup;
		}

		internal override float Duration => duration;

		internal override void Startup() => apply = setup(relative);

		internal override void ApplyAt(int loop, float u)
		{
			float f = duration > 0 ? Math.Clamp(u / duration, 0f, 1f) : 1f;
			if (loopType == LoopType.Yoyo && loop % 2 == 1) f = 1f - f;
			if (!TargetDestroyed) apply(EaseCurve.Evaluate(ease, f));
		}

		internal override void Rewind()
		{
			if (started && !TargetDestroyed) apply(EaseCurve.Evaluate(ease, 0f));
			base.Rewind();
		}
	}

	/// <summary>Tweens and intervals played one after another. Appended tweens belong to the sequence.</summary>
	public sealed class Sequence : Tween
	{
		readonly List<(Tween tween, float gap)> items = new List<(Tween, float)>();
		int appliedLoop = -1;

		internal Sequence()
		{
			ease = Ease.Linear;
		}

		internal override float Duration
		{
			get
			{
				float d = 0;
				foreach (var it in items) d += it.tween != null ? it.tween.FullDuration : it.gap;
				return d;
			}
		}

		public Sequence Append(Tween t)
		{
			if (t == null || t == this || t.parent != null) return this;
			t.parent = this;
			items.Add((t, 0f));
			return this;
		}

		public Sequence AppendInterval(float interval)
		{
			items.Add((null, interval));
			return this;
		}

		internal override void Startup() { }

		internal override void ApplyAt(int loop, float u)
		{
			if (loop != appliedLoop)
			{
				if (appliedLoop >= 0) RewindChildren();
				appliedLoop = loop;
			}
			float at = 0;
			foreach (var (tween, gap) in items.ToArray())
			{
				if (tween != null && u >= at) tween.Goto(u - at);
				if (killed) return;
				at += tween != null ? tween.FullDuration : gap;
			}
		}

		internal override void Rewind()
		{
			RewindChildren();
			appliedLoop = -1;
			base.Rewind();
		}

		void RewindChildren()
		{
			for (int i = items.Count - 1; i >= 0; i--) items[i].tween?.Rewind();
		}
	}

	static class EaseCurve
	{
		const float Back = 1.70158f;

		public static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
				case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * t) - 1) / 2);
				case Ease.OutBack: { float s = t - 1; return 1 + (Back + 1) * s * s * s + Back * s * s; }
				case Ease.InBack: return (Back + 1) * t * t * t - Back * t * t;
				default: return 1 - (1 - t) * (1 - t);
			}
		}
	}
}
