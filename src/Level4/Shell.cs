/*
 * One clickable shell in the shell game. A click plays the open animation. A pearl shell then
 * reports to its controller at once. An empty shell instead waits, closes, returns to standby and
 * then reports, which makes the controller shuffle it. A block layer stops input from the click
 * until either path ends.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using Bone2D;

namespace Level4
{
    public class Shell : MonoBehaviour
    {
        [HideInInspector] public ShellGameController controller;    // ShellGameController
        public SpriteRenderer item;
        [HideInInspector] public ShellType shellType;   // 贝壳类型，是否有珍珠
        [HideInInspector] public Armature armature;     // 贝壳的动画
        /// <summary>
        /// Set true by the controller's InitShell, and false once the pearl is found or Open is
        /// called.
        /// </summary>
        [HideInInspector] public bool canClick = false; // 贝壳能否点击
        void Start()
        {
            armature = GetComponent<Armature>();
        }
        public void OnClick()
        {
            // Ignores clicks while the shell is locked or after the game has ended.
            if (!canClick || controller.isFinish)
                return;
            LevelPageManager.Instance.uiController.handClickTip.gameObject.SetActive(false);
            BlockLayer.Show("BlockLayer2");
            armature.PlayAnimation("2open", () =>
            {
                if(shellType == ShellType.Pearl)
                {
                    // Locks the found pearl before reporting, so it cannot be clicked and counted
                    // again.
                    canClick = false;
                    LevelPageManager.Instance.PlayRandomSoundImmediately();
                    LevelPageManager.Instance.gameViewController.PlaySmallParticle(item.transform.position);
            
                    controller.ClickShell(this);
                    BlockLayer.Remove(0f);
                }
                else
                {
                    StartCoroutine(DelayClose(0.2f,()=>
                    {
                        BlockLayer.Remove(0f);
                    }));
                }
            });
                
        }
        /// <summary>
        /// 延迟关闭
        /// </summary>
        /// <param name="delayTime"></param>
    private IEnumerator DelayClose(float delayTime, UnityEngine.Events.UnityAction callBack = null)
    {
        yield return new WaitForSeconds(delayTime);

        // The controller is told only after the close animation, so the shuffle moves a closed
        // shell.
        armature.PlayAnimation("3close", () =>
        {
            armature.PlayAnimation("1standby");
            controller.ClickShell(this);
            if (callBack != null)
                {
                    callBack();
                }
        });
    }
        public void Open()
        {
            armature.PlayAnimation("2open");
            canClick = false;
        }
    }
}
