/*
 * Closing story of one step: it plays animation "1" on the lv1 skeleton through the base class,
 * then 0.3 s later moves the skeleton to z 0. With one _direction entry, the base ends the story
 * after that step and raises OnStoryEnd.
 */
using Spine.Unity;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Level1
{
    public class LevelFinishStory : LevelStoryBase
    {
        #region 骨骼动画
        public SkeletonAnimation lv1;
        #endregion

        #region 对白
        int index = 0;
        #endregion

        public override void StartStory()
        {
            base.StartStory();
            //开始执行动画
            StartAnimation();
        }

        /// <summary>
        /// 获取每段对白所用idx
        /// </summary>
        protected override void ReadData()
        {
            base.ReadData();
            // One entry means one step: after step 1 ends, EndStep finds step >= 1 and calls
            // OnStoryFinish.
            _direction = new DD[1].ToList();
        }

        /// <summary>
        /// 动画开始
        /// </summary>
        void StartAnimation()
        {
            ShowArmature();
        }

        /// <summary>
        /// 显示骨骼
        /// </summary>
        void ShowArmature()
        {
            StartCoroutine(StartDialogue());
        }

        protected override IEnumerator StartDialogue()
        {
            yield return new WaitForFixedUpdate();
            // Only the first run acts; any later run falls through the switch.
            index++;
            switch (index)
            {
                case 1:
                    PlayStory(lv1);
                    // PlayStory has already started the voice wait, so this delay does not
                    // lengthen the step.
                    yield return new WaitForSeconds(0.3f);
                    Vector3 cachePos = lv1.transform.localPosition;
                    cachePos.z = 0;
                    lv1.transform.localPosition = cachePos;
                    break;
            }
        }
    }
}
