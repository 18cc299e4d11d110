// Stand-in for the Spine runtime (Spine, Spine.Unity): SkeletonAnimation whose AnimationState.SetAnimation returns a TrackEntry that completes one second later unless it loops.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	/// <summary>One animation set on a track.</summary>
	public class TrackEntry
	{
		internal TrackEntry(int trackIndex, string animationName, bool loop)
		{
			TrackIndex = trackIndex;
			AnimationName = animationName;
			Loop = loop;
		}

		public int TrackIndex { get; }
		public string AnimationName { get; }
		public bool Loop { get; }

		/// <summary>Raised when the (non-looping) animation has played, one second after it was set.</summary>
		public event AnimationState.TrackEntryDelegate Complete;

		internal void RaiseComplete() => Complete?.Invoke(this);
	}

	/// <summary>The tracks of one skeleton. A new animation on a track replaces the old one, whose Complete then never comes.</summary>
	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);

		/// <summary>Raised for every entry of this state that completes.</summary>
		public event TrackEntryDelegate Complete;

		internal readonly MonoBehaviour owner;
		readonly Dictionary<int, TrackEntry> current = new Dictionary<int, TrackEntry>();
		readonly Dictionary<int, Coroutine> timers = new Dictionary<int, Coroutine>();

		internal AnimationState(MonoBehaviour owner)
		{
			this.owner = owner;
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			if (timers.TryGetValue(trackIndex, out Coroutine old) && old != null) owner.StopCoroutine(old);
			var entry = new TrackEntry(trackIndex, animationName, loop);
			current[trackIndex] = entry;
			timers[trackIndex] = !loop && owner.gameObject.activeInHierarchy ? owner.StartCoroutine(CompleteLater(entry)) : null;
			return entry;
		}

		public TrackEntry GetCurrent(int trackIndex) => current.TryGetValue(trackIndex, out TrackEntry e) ? e : null;

		IEnumerator CompleteLater(TrackEntry entry)
		{
			yield return new WaitForSeconds(1f);
			timers[entry.TrackIndex] = null;
			entry.RaiseComplete();
			Complete?.Invoke(entry);
		}
	}
}

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		Spine.AnimationState state;

		public Spine.AnimationState AnimationState
		{
			get
			{
				if (state == null || state.owner != this) state = new Spine.AnimationState(this);
				return state;
			}
		}

		/// <summary>The animation last set on track 0 (null before any).</summary>
		public string AnimationName => state != null && state.owner == this ? state.GetCurrent(0)?.AnimationName : null;
	}
}
