// Replacement for DOTween Pro's DOTweenPath (DG.Tweening): a component that moves its transform through its waypoints.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>DOPlay moves this transform from where it is through the world-space waypoints `wps`,
	/// at even speed, over `duration` seconds.</summary>
	public class DOTweenPath : MonoBehaviour
	{
		public float duration = 1f;
		public List<Vector3> wps = new List<Vector3>();

		public void DOPlay()
		{
			DOTween.Kill(this);
			DOTween.Make(this, duration, rel =>
			{
				var points = new List<Vector3> { transform.position };
				foreach (Vector3 w in wps) points.Add(w);
				var lengths = new float[points.Count];
				for (int i = 1; i < points.Count; i++) lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
				float total = lengths[points.Count - 1];
				return f => transform.position = PointAt(points, lengths, total * Mathf.Clamp01(f));
			}).SetEase(Ease.Linear);
		}

		static Vector3 PointAt(List<Vector3> points, float[] lengths, float distance)
		{
			for (int i = 1; i < points.Count; i++)
			{
				if (distance > lengths[i] && i < points.Count - 1) continue;
				float seg = lengths[i] - lengths[i - 1];
				float f = seg > 0 ? (distance - lengths[i - 1]) / seg : 1f;
				return points[i - 1] + (points[i] - points[i - 1]) * f;
			}
			return points[points.Count - 1];
		}
	}
}
