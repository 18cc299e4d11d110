/*
 * Plays the opening story for level 3 on one Spine skeleton. StartStory brings the skeleton
 * forward by setting its z to 0, then steps the dialogue one index per call. When the story ends,
 * it plays an "eat" animation with a sound, pushes the skeleton back to z 2000, reports the finish
 * to the base class and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using System.Linq;

namespace Level3 {
	public class LevelStartStory : LevelStoryBase {

		public SkeletonAnimation lv3;

		/// <summary>
		/// Counts dialogue steps; only steps 1 to 5 play a story line, and later calls do nothing.
		/// </summary>
		int index = 0;

		protected override void Start()
		{
			base.Start();
		}

		public override void StartStory()
		{
			base.StartStory();
			StartAnimation();
		}

		protected override void ReadData()
		{
			base.ReadData();

			// Builds a list of five default DD entries, one per dialogue step.
			_direction = new DD[5].ToList();
		}

		void StartAnimation()
		{
			ShowArmature();
		}

		void ShowArmature()
		{
			Vector3 lv3TempPos = lv3.transform.localPosition;
			lv3TempPos.z = 0;
			lv3.transform.localPosition = lv3TempPos;

			StartCoroutine(StartDialogue());
		}

		protected override IEnumerator StartDialogue()
		{
			// Waits one physics step before advancing, so the index moves at most once per fixed
			// update from a single call.
			yield return new WaitForFixedUpdate();

			index++;
			switch (index)
			{
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
					PlayStory(lv3);
					break;
			}
		}

		public void ContinueDialogue()
		{
			StartCoroutine(StartDialogue());
		}

		public override void Skip()
		{
			base.Skip();
		}

		public override void SkipAll()
		{
			base.SkipAll();
		}

		protected override void OnStoryFinish()
		{
			lv3.AnimationState.SetAnimation(0, "eat", false);
			AudioManager.Instance.PlaySoundEffect("Sounds/LV3/right1", 1.0f, 2.0f);
			// The 5.3-second delay lets the eat animation and its sound, which starts after 2
			// seconds, play before cleanup.
			StartCoroutine(DelayFinish(5.3f));
		}

		IEnumerator DelayFinish(float time)
		{
			yield return new WaitForSeconds(time);
			Vector3 cachePos = lv3.transform.localPosition;
			cachePos.z = 2000;
			lv3.transform.localPosition = cachePos;

			base.OnStoryFinish();
			// Destroys the whole story object, so nothing here can run again after the finish.
			Destroy(gameObject);
		}
	}
}
