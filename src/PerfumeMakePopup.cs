/*
 * Runs a perfume-making popup in two stages. Each perfume bottle dropped on the crock plays open,
 * pour and empty animations and uses up one showList entry. Once showList is empty, the spoon tool
 * fills the bottle. A BlockLayer covers each stage from the drop until its animations end, and a
 * looping hand tip points at the next target. The spoon stage sets isFinished and closes the
 * popup, and Close then reports to the level page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Level5;

public class PerfumeMakePopup : BasePopUp
{
    /// <summary>
    /// Indexed by the number parsed from the tool's name, minus one.
    /// </summary>
    public Sprite[] showSprites;

    public Transform magicWater1;

    public Bone2D.Armature crock;

    public Transform perfumeMask;

    public RectTransform handTip;
    private Sequence m_HandTipQue;

    public Transform perfume1Pos;
    public Transform crockPos;

    public Transform spoonTool;

    public Transform crockBottle1;
    public Transform crockBottle2;
    public Transform crockBottle3;

    public Transform bottle;
    public Transform bottleWater;

    public ParticleSystem particle1;
    public ParticleSystem particle2;

    /// <summary>
    /// Used as a queue of slots still to fill: each poured bottle sets the sprite of entry 0 and
    /// then removes it, so Count is the number of bottles left.
    /// </summary>
    public List<Image> showList = new List<Image>();

    /// <summary>
    /// Set only when the spoon animation ends; Close reports completion only when it is true.
    /// </summary>
    private bool isFinished;

    protected override void OnShow()
    {
        base.OnShow();

        AudioManager.Instance.PlaySoundEffect("Vo/65");

        ShowHandTip(perfume1Pos.position, crockPos.position, 0.7f);
    }

    public void OnPerfumeToolHover(CollisionTriggerTool tool)
    {
        // Input stays blocked until the bottle has slid back; the OnTweenOverAction handler
        // removes the block.
        BlockLayer.Show("BlockLayer2");

        Bone2D.Armature toolArmature = tool.transform.GetChild(0).GetComponent<Bone2D.Armature>();

        tool.SetDragEnable(false);

        // The tool snaps to the Set child of its collider's parent over 0.3 s before any animation
        // plays.
        tool.transform.DOMove(tool.currentCollider.transform.parent.Find("Set").transform.position, 0.3f).OnComplete(() => 
            {
                    
                // Substring(7) skips the first seven characters of the name, so a tool whose name
                // continues with 2 selects showSprites[1].
                showList[0].sprite = showSprites[int.Parse(tool.gameObject.name.Substring(7)) - 1];
                showList[0].SetNativeSize();

                AudioManager.Instance.PlaySoundEffect("Sounds/LV5/bottle_pop");

                toolArmature.PlayAnimation("2open", () => 
                    {

                        magicWater1.gameObject.SetActive(true);
                        // This runs before RemoveAt. With three entries, the crock plays index 0,
                        // 1 and 2 for the first, second and third bottle.
                        crock.PlayAnimationByIndex(3 - showList.Count);

                        showList.RemoveAt(0);

                        StartCoroutine(DelayPlay(0.8f, () => 
                            {

                                Vector3 pos = toolArmature.transform.Find("slots/1_1/GameObject").transform.position;
                                // Particles start 0.8 s into the pour, placed at the armature's
                                // slots/1_1/GameObject child.
                                particle1.transform.position = pos;

                                particle1.Play();

                                AudioManager.Instance.PlaySoundEffect("Sounds/LV5/water");
                            }));

                        toolArmature.PlayAnimation("3pour", () => 
                            {

                                StartCoroutine(DelayPlay(0.8f, () => 
                                    {

                                        AudioManager.Instance.StopSoundEffect("Sounds/LV5/water");

                                    }));

                                particle1.Stop();

                                toolArmature.PlayAnimation("4empty", () => 
                                    {

                                        AudioManager.Instance.PlaySoundEffect("Sounds/LV5/bottle_pop");

                                        tool.drager.BackPosition();
                                        // The check runs only after the bottle has returned, so
                                        // the mask and spoon hint appear once the last bottle is
                                        // back. Each drop adds another handler.
                                        tool.drager.OnTweenOverAction += (arg) => 
                                        {

                                            if(showList.Count == 0)
                                            {
                                                perfumeMask.gameObject.SetActive(true);
                                                ShowHandTip(spoonTool.position, crockPos.position, 0.7f);
                                            }


                                            BlockLayer.Remove();
                                        };

                                    },0);
                            }, 0);
                        
                    },0);
            });
    }

    private IEnumerator DelayPlay(float delayTime, UnityAction callBack)
    {
        yield return new WaitForSeconds(delayTime);

        callBack();
    }

    public void OnSpoonToolHover(CollisionTriggerTool tool)
    {
        // The spoon is ignored until every bottle has been poured.
        if (showList.Count != 0)
            return;


        BlockLayer.Show("BlockLayer2");

        tool.SetDragEnable(false);

        tool.transform.DOMove(tool.currentCollider.transform.parent.Find("SpoonSet").transform.position, 0.3f)
            .OnComplete(() => 
            {
                tool.gameObject.SetActive(false);
                bottle.gameObject.SetActive(true);
                Vector3 originBottlePos = bottle.transform.localPosition;
                // The bottle starts 600 units right in local x and, after 0.3 s, slides back to
                // its original spot over 0.7 s.
                bottle.transform.localPosition = new Vector3(600, originBottlePos.y, originBottlePos.z);
                bottle.transform.DOLocalMove(originBottlePos, 0.7f).SetDelay(0.3f);

                crock.PlayAnimation("4spoon", () => 
                    {
                        bottle.gameObject.SetActive(false);

                        AudioManager.Instance.PlaySoundEffect("Sounds/LV5/bottle_pop", 1, 1.5f);

                        // These timers count from the end of 4spoon and run alongside 5spoon2. The
                        // water sound and particles start at 3 s, the particles stop at 4 s and
                        // the sound stops at 4.8 s.
                        StartCoroutine(DelayPlay(3, () => 
                            {

                                AudioManager.Instance.PlaySoundEffect("Sounds/LV5/water");

                                particle2.Play();

                            }));

                        StartCoroutine(DelayPlay(4, () => 
                            {

                                particle2.Stop();

                            }));

                        StartCoroutine(DelayPlay(4.8f, () => 
                            {
                                
                                AudioManager.Instance.StopSoundEffect("Sounds/LV5/water");
                                
                            }));

                        crock.PlayAnimation("5spoon2", () => 
                            {
                                AudioManager.Instance.PlaySoundEffect("Sounds/LV5/bottle_pop");

                                crockBottle1.gameObject.SetActive(false);
                                crockBottle2.gameObject.SetActive(false);
                                crockBottle3.gameObject.SetActive(false);

                                bottle.gameObject.SetActive(true);
                                bottleWater.gameObject.SetActive(true);

                                isFinished = true;

                                // Close runs before BlockLayer.Remove, and with isFinished set it
                                // reports completion to the level page.
                                Close();

                                BlockLayer.Remove();

                            }, 0);
                    }, 0);
            });
    }

    public void ShowHandTip(Vector3 startPos, Vector3 endPos, float during)
    {
        m_HandTipQue.Kill();
        handTip.gameObject.SetActive(true);
        handTip.GetComponentInChildren<Image>().color = Color.white;

        handTip.position = startPos;
        handTip.transform.SetAsLastSibling();

        m_HandTipQue = DOTween.Sequence();
        m_HandTipQue.Append(handTip.GetComponentInChildren<Image>().DOFade(1, 0.2f));
        m_HandTipQue.Append(handTip.DOMove(endPos, during).SetEase(Ease.OutSine));
        m_HandTipQue.Append(handTip.GetComponentInChildren<Image>().DOFade(0, 0.2f));
        m_HandTipQue.AppendInterval(0.2f);
        // The tip loops until HideHandTip, Close or the next ShowHandTip kills it.
        m_HandTipQue.SetLoops(-1);
        m_HandTipQue.Play();
    }

    public void HideHandTip()
    {
        m_HandTipQue.Kill();
        handTip.gameObject.SetActive(false);
    }

    public override void Close()
    {
        base.Close();
        HideHandTip();
        if (isFinished)
        {
            // scaleCenter is set to the level's perfume tool child, then OnPerfumeDone is given
            // this popup.
            scaleCenter = LevelPageManager.Instance.gameViewController.perfumeTool.transform.GetChild(0);
            LevelPageManager.Instance.gameViewController.OnPerfumeDone(this);
        }
    }
}
