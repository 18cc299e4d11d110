// Stand-in for the Bone2D skeletal animation runtime: Armature (plays an animation by name or index and calls back when it ends: its length from the armature's data, else one second), Slot, DisplaySpriteFrames.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Bone2D
{
	public class Armature : MonoBehaviour
	{
		public Color color = Color.white;

		/// <summary>The armature's data: each animation's length in seconds, by name; one not named lasts one second.</summary>
		public Dictionary<string, float> animationLengths = new Dictionary<string, float>();

		/// <summary>The animation playing now: its name, or its index as text.</summary>
		public string animationName { get; private set; }

		Coroutine pending;

		/// <summary>Plays `name`; onComplete runs when it ends unless another animation is played first.
		/// playTimes is accepted and not used.</summary>
		public void PlayAnimation(string name, UnityAction onComplete = null, int playTimes = 0)
		{
			Play(name, onComplete);
		}

		public void PlayAnimationByIndex(int index, UnityAction onComplete = null)
		{
			Play(index.ToString(), onComplete);
		}

		void Play(string name, UnityAction onComplete)
		{
			if (pending != null) StopCoroutine(pending);
			pending = null;
			animationName = name;
			if (onComplete != null && gameObject.activeInHierarchy) pending = StartCoroutine(CallLater(onComplete));
		}

		IEnumerator CallLater(UnityAction onComplete)
		{
			yield return new WaitForSeconds(animationLengths.TryGetValue(animationName, out float length) ? length : 1f);
			pending = null;
			onComplete();
		}
	}

	/// <summary>A display slot of an armature (only held in fields).</summary>
	public class Slot
	{
	}

	/// <summary>Shows one of several sprite frames.</summary>
	public class DisplaySpriteFrames : MonoBehaviour
	{
		public int displayIndex;
	}
}
