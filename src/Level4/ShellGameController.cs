/*
 * Runs a find-the-pearl game over three groups of shells. Init gives every shell a random decoy
 * sprite, hides one pearl per group, and shows a hand hint over the first shell of group A. Shells
 * call ClickShell. A pearl opens the rest of its group and counts down needPearNum until
 * onComplete fires. A decoy starts a coroutine that swaps shells within the same group twice by
 * tween. Groups are found by list membership, and the group lists themselves are edited during
 * swaps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

namespace Level4
{
    public class ShellGameController : MonoBehaviour 
    {
        public Sprite pearl;
        public Sprite[] others;
        public List<Shell> shellListA;
        public List<Shell> shellListB;
        public List<Shell> shellListC;
        /// <summary>
        /// Lowered by one for each pearl found. isFinish is set and onComplete fires when it
        /// reaches exactly 0.
        /// </summary>
        public int needPearNum;                 // 需要找出珍珠贝的数量
        public UnityEvent onComplete;           // 完成
        [HideInInspector]
        public bool isFinish = false;           // 游戏是否结束
        /// <summary>
        /// The first shuffle always plays the voice line. Later shuffles play it one time in three,
        /// because Random.Range(0,3) returns 0, 1 or 2.
        /// </summary>
        private bool first = true;              // 是否第一次交换
        public void Init()
        {
            AudioManager.Instance.PlaySoundEffect("Vo/85", 1.0f, 0.0f);
            InitShell(shellListA);
            InitShell(shellListB);
            InitShell(shellListC);
           LevelPageManager.Instance.uiController.handClickTip.transform.position = shellListA[0].transform.position;
            LevelPageManager.Instance.uiController.handClickTip.transform.SetAsLastSibling();
            LevelPageManager.Instance.uiController.handClickTip.gameObject.SetActive(true);
           
        }
        /// <summary>
        /// 随机指定珍珠贝
        /// </summary>
        /// <param name="shellList"></param>
        void InitShell(List<Shell> shellList)
        {
            for(int i = 0; i < shellList.Count; i++)
            {
                shellList[i].shellType = ShellType.Other;
                shellList[i].item.sprite = others[Random.Range(0, others.Length)];
                shellList[i].canClick = true;
                shellList[i].controller = this;
            }
            // The pearl is picked after the loop, so exactly one shell per group ends up holding
            // it.
            int index = Random.Range(0, shellList.Count);
            shellList[index].shellType = ShellType.Pearl;
            shellList[index].item.sprite = pearl;
        }
        /// <summary>
        /// 贝壳被点击
        /// </summary>
        public void ClickShell(Shell shell)
        {
            if(shell.shellType == ShellType.Pearl)
            {
                var list = JudgeShellBelong(shell);
                // JudgeShellBelong returns the group list itself, so this removes the pearl shell
                // from that list, and only the other shells get opened.
                list.Remove(shell);
                foreach (var s in list)
                    s.Open();
                needPearNum -= 1;
                if(needPearNum ==0)
                {
                    isFinish = true;
                    onComplete.Invoke();
                }
            }
            else
            {
                StartCoroutine(ChangePos(2,shell));
            }
        }
        /// <summary>
        /// 交换n次
        /// </summary>
        /// <param name="shell"></param>
        /// <returns>第n次交换保存在temp</returns>
        IEnumerator ChangePos(int nums,Shell shell)
        {
            BlockLayer.Show("BlockLayer2");
            yield return new WaitForSeconds(0.3f);
            Shell temp = shell;
            // Each round swaps the shell that the previous round returned. With nums 2: the
            // clicked shell X swaps with a random Y, then Y swaps with a random other shell of the
            // group.
            while(nums > 0)
            {
          
                temp = ChangePos(temp);
                // One swap's tweens take 0.2 + 1.1 + 0.2 = 1.5 seconds. The 1.7 second wait
                // therefore lets the moved shell rejoin its list before the next round.
                yield return new WaitForSeconds(1.7f);
                nums -= 1;
            }
            if(first)
            {
                 AudioManager.Instance.PlaySoundEffect("Vo/86", 1.0f, 0.0f);
                 first = false;
            }else if(Random.Range(0,3) ==1)
                  AudioManager.Instance.PlaySoundEffect("Vo/86", 1.0f, 0.0f);
            BlockLayer.Remove();
        }
        /// <summary>
        /// 直接交换位置
        /// </summary>
        /// <param name="shell"></param>
        Shell ChangePos(Shell shellA)
        {
            // 随机取一个位置
            List<Shell> shells = JudgeShellBelong(shellA);
            // Taking shellA out stops it from being picked as its own partner. It stays out until
            // shellB's last tween adds it back at the end of the list.
            shells.Remove(shellA);
            int index = Random.Range(0, shells.Count);
            Shell shellB = shells[index];
            var posA = shellA.transform.position;
            var posB = shellB.transform.position;
            BlockLayer.Show("BlockLayer2");
            shellA.DOKill();
            shellB.DOKill();
            // shellA moves to 0.2 above posB's height and shellB to 0.2 below posA's. When the two
            // share a height, they cross 0.4 apart, then slide for 1.1 seconds and settle in each
            // other's places.
            shellA.transform.DOMoveY(posB.y + 0.2f, 0.2f).OnComplete(() =>
            {
                shellA.transform.DOMoveX(posB.x, 1.1f).OnComplete(() =>
                {
                    shellA.transform.DOMoveY(posB.y, 0.2f);
                });
            });
            shellB.transform.DOMoveY(posA.y - 0.2f, 0.2f).OnComplete(() =>
            {
                shellB.transform.DOMoveX(posA.x, 1.1f).OnComplete(() =>
                {
                    shellB.transform.DOMoveY(posA.y, 0.2f).OnComplete(() =>
                    {
                        shells.Add(shellA);
                        BlockLayer.Remove();
                    });
                });
            });
            return shellB;
        }
        /// <summary>
        /// 判断一个贝壳属于哪组
        /// </summary>
        /// <param name="shell"></param>
        /// <returns></returns>
        List<Shell> JudgeShellBelong(Shell shell)
        {
            if (shellListA.Contains(shell))
                return shellListA;
            if (shellListB.Contains(shell))
                return shellListB;
            if (shellListC.Contains(shell))
                return shellListC;
            // Returns null when the shell is in none of the three lists.
            return null;
        }
    }
}
