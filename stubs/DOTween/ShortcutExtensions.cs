// Replacement for DOTween (DG.Tweening): the shortcut extension methods (DOMove, DOScale, DORotate, DOAnchorPosX, DOFade, DOText, DOLocalJump, DOKill...).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	/// <summary>Each shortcut returns a tween whose target is the object it was called on.</summary>
	public static class ShortcutExtensions
	{
		// Transform position

		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
			Vec(t, duration, () => t.position, v => t.position = v, endValue);

		public static Tweener DOMoveX(this Transform t, float endValue, float duration) =>
			Num(t, duration, () => t.position.x, v => { Vector3 p = t.position; p.x = v; t.position = p; }, endValue);

		public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
			Num(t, duration, () => t.position.y, v => { Vector3 p = t.position; p.y = v; t.position = p; }, endValue);

		public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
			Vec(t, duration, () => t.localPosition, v => t.localPosition = v, endValue);

		public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration) =>
			Num(t, duration, () => t.localPosition.x, v => { Vector3 p = t.localPosition; p.x = v; t.localPosition = p; }, endValue);

		/// <summary>Moves the local position to endValue along numJumps arcs of height jumpPower.</summary>
		public static Sequence DOLocalJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration)
		{
			int jumps = Math.Max(1, numJumps);
			Tweener jump = DOTween.Make(t, duration, rel =>
			{
				Vector3 s = t.localPosition, e = rel ? s + endValue : endValue;
				return f =>
				{
					Vector3 p = s + (e - s) * f;
					float k = f * jumps;
					k -= (float)Math.Floor(k);
					if (f >= 1f) k = 0f;
					p.y += 4f * jumpPower * k * (1f - k);
					t.localPosition = p;
				};
			}).SetEase(Ease.Linear);
			Sequence seq = DOTween.Sequence();
			seq.target = t;
			return seq.Append(jump);
		}

		// Transform scale and rotation

		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
			Vec(t, duration, () => t.localScale, v => t.localScale = v, endValue);

		/// <summary>Fast takes the shortest way to the end angles; LocalAxisAdd adds endValue to the local angles.</summary>
		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
			mode == RotateMode.LocalAxisAdd
				? Rot(t, duration, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue, mode)
				: Rot(t, duration, () => t.eulerAngles, v => t.eulerAngles = v, endValue, mode);

		public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration) =>
			Rot(t, duration, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue, RotateMode.Fast);

		// RectTransform

		public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration) =>
			Num(t, duration, () => t.anchoredPosition.x, v => { Vector2 p = t.anchoredPosition; p.x = v; t.anchoredPosition = p; }, endValue);

		public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration) =>
			Num(t, duration, () => t.anchoredPosition.y, v => { Vector2 p = t.anchoredPosition; p.y = v; t.anchoredPosition = p; }, endValue);

		// Colour and text

		public static Tweener DOFade(this Graphic g, float endValue, float duration) =>
			Num(g, duration, () => g.color.a, a => { Color c = g.color; c.a = a; g.color = c; }, endValue);

		public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration) =>
			Num(r, duration, () => r.color.a, a => { Color c = r.color; c.a = a; r.color = c; }, endValue);

		/// <summary>Types endValue out letter by letter (after the start text when relative).</summary>
		public static Tweener DOText(this Text text, string endValue, float duration)
		{
			return DOTween.Make(text, duration, rel =>
			{
				string s = rel ? text.text ?? "" : "", e = endValue ?? "";
				return f => text.text = s + e.Substring(0, Math.Clamp((int)Math.Round(e.Length * f), 0, e.Length));
			}).SetEase(Ease.Linear);
		}

		// Kill

		/// <summary>Kills the tweens whose target is this very object (not its transform or other components).</summary>
		public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

		// Helpers

		static Tweener Num(object target, float duration, Func<float> get, Action<float> set, float endValue)
		{
			return DOTween.Make(target, duration, rel =>
			{
				float s = get(), e = rel ? s + endValue : endValue;
				return f => set(s + (e - s) * f);
			});
		}

		static Tweener Vec(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 endValue)
		{
			return DOTween.Make(target, duration, rel =>
			{
				Vector3 s = get(), e = rel ? s + endValue : endValue;
				return f => set(s + (e - s) * f);
			});
		}

		static Tweener Rot(Transform t, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, RotateMode mode)
		{
			return DOTween.Make(t, duration, rel =>
			{
				Vector3 s = get();
				Vector3 e = rel || mode == RotateMode.LocalAxisAdd
					? s + endValue
					: s + new Vector3(Turn(s.x, endValue.x), Turn(s.y, endValue.y), Turn(s.z, endValue.z));
				return f => set(s + (e - s) * f);
			});
		}

		/// <summary>Shortest signed turn from one angle to another, in degrees.</summary>
		static float Turn(float from, float to)
		{
			float d = (to - from) % 360f;
			if (d > 180f) d -= 360f;
			else if (d < -180f) d += 360f;
			return d;
		}
	}
}
