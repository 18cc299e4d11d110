/*
 * Plays the level's opening story on the lv4 skeleton. StartStory moves the skeleton to z 0 and
 * starts a dialogue coroutine. Each StartDialogue run raises a shared counter, and that counter
 * picks extra effects: the 10th run adds a hit sound and the 15th switches to the mini-game music.
 * SkipAll starts that music if the 15th run was never reached. When the story finishes, the whole
 * object is destroyed.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Level4
{
    public class LevelStartStory : LevelStoryBase
    {
        public Spine.Unity.SkeletonAnimation lv4;
        public AudioClip lv4_2bgm;   // level4小游戏的bgm
        /// <summary>
        /// Set by the 15th dialogue run, so that SkipAll does not start the same music again.
        /// </summary>
        bool isPlaied = false;
        /// <summary>
        /// Counts StartDialogue runs. It is raised before the checks, so the first run sees 1.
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
            // Replaces the list that base.ReadData read with these 19 entries, in this order.
            _direction = new DD[]{
            DD.LEFT,
            DD.LEFT,
            DD.RIGHT,
            DD.LEFT,
            DD.LEFT,
            DD.RIGHT,
            DD.LEFT,
            DD.LEFT,
            DD.RIGHT,
            DD.LEFT,
            DD.LEFT,
            DD.LEFT,
            DD.LEFT,
            DD.LEFT,
            DD.RIGHT,
            DD.RIGHT,
            DD.RIGHT,
            DD.RIGHT,
            DD.RIGHT
            }.ToList();
        }
        void StartAnimation()
        {
            ShowArmature();
        }
        void ShowArmature()
        {
            var pos = lv4.transform.localPosition;
            // Only z is zeroed; x and y keep their scene values.
            pos.z = 0;
            lv4.transform.localPosition = pos;

            StartCoroutine(StartDialogue());
        }
        protected override IEnumerator StartDialogue()
        {
            // Waits one physics step before counting and playing the next part.
            yield return new WaitForFixedUpdate();
            index++;
            if (index == 10)
            {
                AudioManager.Instance.PlaySoundEffect("Sounds/LV4/magical_hit", 1f, 0.5f);
                PlayStory(lv4);
            }
            else if (index == 15)
            {
                isPlaied = true;
                AudioManager.Instance.PlayBgMusic(lv4_2bgm);
                PlayStory(lv4);
            }
            else
            {
                PlayStory(lv4);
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
            if (!isPlaied)
            {
                AudioManager.Instance.PlayBgMusic(lv4_2bgm);
            }
          
        }
        protected override void OnStoryFinish()
        {
            base.OnStoryFinish();
            Destroy(gameObject);
        }
    }
}
