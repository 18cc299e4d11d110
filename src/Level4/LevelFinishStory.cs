/*
 * Runs a level's closing story as a sequence driven by a counter. Each StartDialogue call waits
 * one fixed-update frame, advances index and picks the matching step. Steps one to three play
 * story on the lv4 skeleton, and step three also shows the shell game flagged as finished. Step
 * four resets the game and resumes the sequence from its onComplete event. Step five plays the
 * last story. ContinueDialogue lets outside code advance the sequence.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using Object = UnityEngine.Object;
using Spine;
using Spine.Unity;

namespace Level4
{
    /// <summary>
    /// 五级蚌 关
    /// </summary>
    public class LevelFinishStory : LevelStoryBase
    {
        public SkeletonAnimation lv4;

        [Header("#找珍珠游戏")]
        public ShellGameController shellGameController;

        private int index;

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
            // Replaces whatever direction list the base class read with a fixed order: left, down,
            // right, up.
            _direction = new []
            {
                DD.LEFT, DD.DOWN, DD.RIGHT, DD.UP
            }.ToList();
        }

        #region 开始动画界面
        void StartAnimation()
        {
            ShowArmature();
        }

        void ShowArmature()
        {
            lv4.gameObject.SetActive(true);
            lv4.transform.localScale = Vector3.one;
            StartCoroutine(StartDialogue());
        }


        protected override IEnumerator StartDialogue()
        {
            yield return new WaitForFixedUpdate();
            // index starts at 0, so the first call gives 1. Calls past 5 match no case and do
            // nothing.
            ++index;
            switch (index)
            {
                case 1:
                case 2:
                    PlayStory(lv4);
                    break;
                case 3:
                    shellGameController.gameObject.SetActive(true);
                    shellGameController.isFinish = true;
                    PlayStory(lv4);
                    break;
                case 4:
                    shellGameController.Init();
                    shellGameController.isFinish = false;
                    // The listener is added each time step four runs. When the game completes, it
                    // triggers step five.
                    shellGameController.onComplete.AddListener(() =>
                    {
                        StartCoroutine(StartDialogue());
                    });
                    break;
                case 5:
                    PlayStory(lv4);
                    break;
            }
        }
        #endregion
                        

        #region 对话

        /// <summary>
        /// 外部继续对话
        /// </summary>
        public void ContinueDialogue()
        {
            // Each call advances index by one, so extra calls skip ahead in the sequence.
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
            base.OnStoryFinish();
        }
        #endregion
    }
}
