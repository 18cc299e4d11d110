// Replacement for DOTween (DG.Tweening): the DOTween entry point, the hidden runner object, and the settings/control extensions.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();

	public delegate void DOSetter<in T>(T pNewValue);

	/// <summary>The hidden object whose Update advances every tween.</summary>
	public sealed class DOTweenComponent : MonoBehaviour
	{
		void Update()
		{
			DOTween.Step(Time.deltaTime);
		}
	}
}

namespace DG.Tweening
{
	public static class DOTween
	{
		static readonly List<Tween> active = new List<Tween>();
		static DOTweenComponent runner;

		public static Sequence Sequence()
		{
			var s = new Sequence();
			Add(s);
			return s;
		}

		/// <summary>Tweens the alpha of a colour reached through a getter and a setter.</summary>
		public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			return Make(null, duration, rel =>
			{
				float s = getter().a, e = rel ? s + endValue : endValue;
				return f =>
				{
					Color c = getter();
					c.a = s + (e - s) * f;
					setter(c);
				};
			});
		}

		/// <summary>Kills the playing tweens whose target is `target`; returns how many.</summary>
		public static int Kill(object target, bool complete = false)
		{
			int n = 0;
			foreach (var t in active.ToArray())
			{
				if (t.killed || t.parent != null || !ReferenceEquals(t.target, target)) continue;
				t.KillNow(complete);
				n++;
			}
			return n;
		}

		internal static Tweener Make(object target, float duration, Func<bool, Action<float>> setup)
		{
			var t = new Tweener(target, duration, setup);
			Add(t);
			return t;
		}

		/// <summary>Registers a new tween, creating the runner on first use. A runner that was destroyed
		/// (by Host.Reset) takes the tweens of that world with it, and a new one is made.</summary>
		static void Add(Tween t)
		{
			if (runner == null)
			{
				if (!ReferenceEquals(runner, null))
				{
					foreach (var old in active) old.killed = true;
					active.Clear();
				}
				var go = new GameObject("[DOTween]");
				runner = go.AddComponent<DOTweenComponent>();
				UnityEngine.Object.DontDestroyOnLoad(go);
			}
			active.Add(t);
		}

		internal static void Step(float dt)
		{
			foreach (var t in active.ToArray())
			{
				if (t.killed || t.parent != null) continue;
				if (t.TargetDestroyed)
				{
					t.killed = true;
					continue;
				}
				t.Goto(t.position + dt);
			}
			active.RemoveAll(t => t.killed || t.parent != null);
		}
	}

	/// <summary>Chained settings; each returns the tween it was called on.</summary>
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null) t.ease = ease;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t != null) t.delay = delay;
			return t;
		}

		/// <summary>The end value is added to the start value.</summary>
		public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
		{
			if (t != null) t.relative = isRelative;
			return t;
		}

		/// <summary>-1 loops forever.</summary>
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			if (t != null)
			{
				t.loops = loops;
				t.loopType = loopType;
			}
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null) t.onComplete = action;
			return t;
		}

		/// <summary>Called at the end of every loop, the last one included.</summary>
		public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null) t.onStepComplete = action;
			return t;
		}
	}

	/// <summary>Controls. All of them accept a null tween.</summary>
	public static class TweenExtensions
	{
		/// <summary>Tweens play by themselves; this only returns the tween.</summary>
		public static T Play<T>(this T t) where T : Tween => t;

		/// <summary>Stops the tween; with complete it first jumps to its end and runs OnComplete.</summary>
		public static void Kill(this Tween t, bool complete = false)
		{
			t?.KillNow(complete);
		}

		/// <summary>Yield it in a coroutine to wait until the tween completes or is killed.</summary>
		public static CustomYieldInstruction WaitForCompletion(this Tween t) => new TweenWait(t);

		sealed class TweenWait : CustomYieldInstruction
		{
			readonly Tween tween;

			public TweenWait(Tween tween)
			{
				this.tween = tween;
			}

			public override bool keepWaiting => tween != null && !tween.killed && !tween.completed;
		}
	}
}
