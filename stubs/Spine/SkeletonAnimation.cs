// Stand-in for the Spine runtime (Spine, Spine.Unity): SkeletonAnimation whose AnimationState.SetAnimation records the animation set on a track and returns its TrackEntry.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	/// <summary>One animation set on a track.</summary>
	public class TrackEntry
	{
		internal TrackEntry(string animationName)
		{
			AnimationName = animationName;
		}

		public string AnimationName { get; }
	}

	/// <summary>The tracks of one skeleton. A new animation on a track replaces the old one.</summary>
	public class AnimationState
	{
		internal readonly MonoBehaviour owner;
		readonly Dictionary<int, TrackEntry> current = new Dictionary<int, TrackEntry>();

		internal AnimationState(MonoBehaviour owner)
		{
			this.owner = owner;
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			var entry = new TrackEntry(animationName);
			current[trackIndex] = entry;
			return entry;
		}

		public TrackEntry GetCurrent(int trackIndex) => current.TryGetValue(trackIndex, out TrackEntry e) ? e : null;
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
