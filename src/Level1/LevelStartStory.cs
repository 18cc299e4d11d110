using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using System.Linq;

namespace Level1 {
	/// <summary>
	/// Opening story for this level; it plays the lv1 skeleton and destroys itself when done.
	/// </summary>
	public class LevelStartStory : LevelStoryBase {

		public SkeletonAnimation lv1;

		int index = 0;

		public override void StartStory()
		{
			base.StartStory();
			StartAnimation();
		}

		protected override void ReadData()
		{
			base.ReadData();

			// Five empty entries give the story five direction slots, matching the five dialogue
			// steps below.
			_direction = new DD[5].ToList();
		}

		void StartAnimation()
		{
			ShowArmature();
		}

		void ShowArmature()
		{
			Vector3 lv1TempPos = lv1.transform.localPosition;
			// z of 0 brings the skeleton into view; OnStoryFinish later pushes it to 2000 to hide
			// it.
			lv1TempPos.z = 0;
			lv1.transform.localPosition = lv1TempPos;

			StartCoroutine(StartDialogue());
		}

		protected override IEnumerator StartDialogue()
		{
			yield return new WaitForFixedUpdate();

			// Each call advances one step; after the fifth, calls fall outside the switch and play
			// nothing.
			index++;
			switch (index)
			{
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
					PlayStory(lv1);
					break;
			}
		}

		protected override void OnStoryFinish()
		{
			Vector3 cachePos = lv1.transform.localPosition;
			cachePos.z = 2000;
			lv1.transform.localPosition = cachePos;

			base.OnStoryFinish();
			// The base finish is called before Destroy so its callbacks run while this object
			// still exists.
			Destroy(gameObject);
		}
	}
}
