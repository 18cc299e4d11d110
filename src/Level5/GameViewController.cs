/*
 * Drives a five-step level in which each entry of the tools array is used through a chain of
 * DOTween moves, armature animations and popups, and each chain ends in SetToolDone.
 * BlockLayer.Show holds off input while a sequence runs, and BlockLayer.Remove in a later
 * completion callback restores it. The steps share state through fields: the letter taken from the
 * letter popup is faded out in the perfume step, ropeCount gates the second bar, and bottleIsOpen
 * gates the bottle drop. SetToolDone counts completed tools after a delay. At five it plays the
 * finish story, whose end marks the level complete; otherwise, with useToolInOrder set, it enables
 * the next tool by index.
 */
using System;
using System.Collections;
using Bone2D;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Level5
{
    public class GameViewController : BaseView
    {
        /// <summary>
        /// When true, SetToolDone enables tools[completeCount] after each completion, so the array
        /// order is the order of use.
        /// </summary>
        [Header("是否按顺序使用工具")] public bool useToolInOrder;

        [Space] public Transform container;


        [Space] public LevelStartStory startStory;
        public LevelFinishStory finishStory;
        /// <summary>
        /// Root of the play area, shown at full scale by ShowMainArmature once the opening story
        /// ends.
        /// </summary>
        public Transform gaming;

        /// <summary>
        /// Indexed 0 to 4 by the tool regions below; the finish story starts when the number of
        /// entries reporting Complete equals five.
        /// </summary>
        [Space] public UIToolCompleteCheck[] tools;

        public ProgressIndicator progress;


        [Header("#工具一 信封")] public Transform letterSet;
        public RectTransform penTool;
        /// <summary>
        /// text1 to text3 must each have children named StartPos and EndPos, which OnPenToolHover
        /// looks up by name for the pen path.
        /// </summary>
        public SpriteRenderer text1;
        public SpriteRenderer text2;
        public SpriteRenderer text3;
        public Transform pencilAudio;


        [Header("#工具二 魔法水")] public RectTransform perfumeTool;
        public Transform perfumeSet;
        public Slot perfumeWaterSlot;
        public Armature volume;
        public Button clickBtn;
        public ParticleSystem bling;


        /// <summary>
        /// Each rope is swapped for its winding on click, and each must have a child named
        /// Collider, whose position places the hand tip.
        /// </summary>
        [Header("#工具三 绳子")] public Transform rope_1;
        public Transform rope_2;
        public Transform rope_winding_1;
        public Transform rope_winding_2;
        public Transform volumeCenter;
        /// <summary>
        /// All three ribbons always share the one displayIndex set in OnRibbonSelect.
        /// </summary>
        public DisplaySpriteFrames ribbon1;
        public DisplaySpriteFrames ribbon2;
        public DisplaySpriteFrames ribbon3;

        [Header("#工具四 瓶子")] public Armature bottle;
        public RectTransform volumeTool;


        [Header("#工具五 魔法棒")] public Transform bottleSet;
        public Transform magicParticle;
        /// <summary>
        /// Its duration sets how long DelayBack waits before returning the wand.
        /// </summary>
        public DOTweenPath magicMove;

    


        /// <summary>
        /// Set from the popup's main body in OnLetterDone and read again in OnVolumeClick, so the
        /// letter step must run before the perfume click.
        /// </summary>
        private Transform letter;

        /// <summary>
        /// Shared by both rope handlers; each rope hides itself on click, so the second click, in
        /// either order, brings it to two.
        /// </summary>
        private int ropeCount;
        /// <summary>
        /// Set by OpenBottle; OnVolumeToolHover returns at once until then.
        /// </summary>
        private bool bottleIsOpen;

        /// <summary>
        /// Starts the opening story, then adds an end handler that runs the caller's callback first
        /// and then reveals the gameplay root.
        /// </summary>
        public void ShowStory(Action callBack)
        {
            AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0);
            startStory.StartStory();
            startStory.OnStoryEnd += () =>
            {
                callBack.Invoke();
                ShowMainArmature();
            };
        }


        protected override void PreLoadComplete()
        {
            base.PreLoadComplete();
        }


        private void ShowMainArmature()
        {
            gaming.localScale = Vector3.one;
            gaming.gameObject.SetActive(true);
        }


        /// <summary>
        /// Activates trans if needed and tweens it to pos, in local or world space per isLocalMove,
        /// keeping the input blocker up for the tween's length. The callback runs before the
        /// blocker is removed. With the defaults this is a 0.7 s OutBack local move.
        /// </summary>
        void ShowTransform(Transform trans, Vector3 pos, UnityAction callBack = null, float duration = 0.70f,
            bool isLocalMove = true, Ease ease = Ease.OutBack)
        {
            if (!trans.gameObject.activeSelf)
            {
                trans.gameObject.SetActive(true);
            }


            BlockLayer.Show("BlockLayer2");
            AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.2f);
            if (isLocalMove)
            {
                trans.DOLocalMove(pos, duration).SetEase(ease).OnComplete(() =>
                {
                    if (callBack != null) callBack();
                    BlockLayer.Remove();
                });
            }
            else
            {
                trans.DOMove(pos, duration).SetEase(ease).OnComplete(() =>
                {
                    if (callBack != null) callBack();
                    BlockLayer.Remove();
                });
            }
        }

        /// <summary>
        /// Counterpart of ShowTransform for leaving. An inactive trans returns at once, with no
        /// sound and no blocker. An active one is tweened to pos, its callback runs, and then it is
        /// deactivated before the blocker is removed.
        /// </summary>
        void HideTransform(Transform trans, Vector3 pos, UnityAction callBack = null, float duration = 0.70f,
            bool isLocalMove = true, Ease ease = Ease.InBack)
        {
            if (!trans.gameObject.activeSelf)
            {
                return;
            }

            BlockLayer.Show("BlockLayer2");
            AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.2f);
            if (isLocalMove)
            {
                trans.DOLocalMove(pos, duration).SetEase(ease).OnComplete(() =>
                {
                    if (callBack != null) callBack();
                    trans.gameObject.SetActive(false);
                    BlockLayer.Remove();
                });
            }
            else
            {
                trans.DOMove(pos, duration).SetEase(ease).OnComplete(() =>
                {
                    if (callBack != null) callBack();
                    trans.gameObject.SetActive(false);
                    BlockLayer.Remove();
                });
            }
        }

        /*-------------------------------Tools1-----------------------------------------*/
        #region Tools1

        public void OnLetterClick()
        {
            // Opens the letter popup on the first tool and hands it letterSet as its scaleCenter.
            var popup = BasePopUp.Show<LetterMakePopup>("LetterMakePopup", tools[0].transform);
            popup.scaleCenter = letterSet;
        }


        /// <summary>
        /// Takes the popup's finished letter, reparents it under letterSet and slides it to
        /// letterSet's origin. It then moves every child sprite to the Default sorting layer and
        /// disables every SpriteDrag, so the letter stays fixed. The pen enters from world x 6 back
        /// to its scene x, and a hand tip points from the pen to the letter before input is
        /// released.
        /// </summary>
        public void OnLetterDone(LetterMakePopup letterMaker)
        {
            BlockLayer.Show("BlockLayer2");

            tools[0].clickTool = false;
            letter = letterMaker.mainBody;
            letter.SetParent(letterSet);

            letter.DOLocalMove(Vector3.zero, 0.7f).OnComplete(() =>
            {
                foreach (var spriteRenderer in letter.GetComponentsInChildren<SpriteRenderer>())
                {
                    spriteRenderer.sortingLayerName = "Default";
                }

                foreach (var drag in letter.GetComponentsInChildren<SpriteDrag>())
                {
                    drag.enabled = false;
                }

                // The scene position is read before the pen is placed at x 6, so DOMoveX can
                // return it there; only x is tweened, so y and z stay where they were.
                var penPos = penTool.transform.position;

                penTool.transform.position = new Vector3(6, penPos.y, penPos.z);
                penTool.gameObject.SetActive(true);
                penTool.transform.DOMoveX(penPos.x, 0.7f).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    LevelPageManager.Instance.uiController.ShowHandTip(penTool.transform.position,
                        letterSet.transform.position,
                        0.7f);
                    BlockLayer.Remove();
                });
            });
        }

        /// <summary>
        /// Writes the three text lines by walking the pen from each line's StartPos to its EndPos.
        /// Each target is that child's position minus the drager's trigger point, applied with
        /// SetRelative, so the pen is shifted by the gap between its trigger point and the target.
        /// Example: trigger at (1,0) and StartPos at (3,2) give a shift of (2,2), which puts the
        /// trigger point on (3,2). Each text fades in over 1 s as the pen starts its line, and the
        /// pencil audio object is active only while the pen travels along a line.
        /// </summary>
        public void OnPenToolHover(CollisionTriggerTool tool)
        {
            BlockLayer.Show("BlockLayer2");
            tool.SetDragEnable(false);
            var pen = tool.transform.GetChild(0).GetComponent<Armature>();
            tool.transform.DOMove(text1.transform.Find("StartPos").position - tool.drager.triggerPos.position, 0.5f)
                .SetRelative().OnComplete(() =>
                {
                    // Animation 1 plays for the whole writing run and is set back to animation 0
                    // after the third line.
                    pen.PlayAnimationByIndex(1);
                    text1.DOFade(1, 1);
                    pencilAudio.gameObject.SetActive(true);
                    tool.transform.DOMove(text1.transform.Find("EndPos").position - tool.drager.triggerPos.position, 1)
                        .SetRelative().OnComplete(() =>
                        {
                            pencilAudio.gameObject.SetActive(false);
                            tool.transform
                                .DOMove(text2.transform.Find("StartPos").position - tool.drager.triggerPos.position,
                                    1f).SetRelative().OnComplete(() =>
                                {
                                    text2.DOFade(1, 1);

                                    pencilAudio.gameObject.SetActive(true);
                                    tool.transform
                                        .DOMove(text2.transform.Find("EndPos").position - tool.drager.triggerPos.position,
                                            1).SetRelative().OnComplete(() =>
                                        {
                                            pencilAudio.gameObject.SetActive(false);
                                            tool.transform
                                                .DOMove(
                                                    text3.transform.Find("StartPos").position -
                                                    tool.drager.triggerPos.position, 1).SetRelative().OnComplete(
                                                    () =>
                                                    {
                                                        text3.DOFade(1, 1);
                                                        pencilAudio.gameObject.SetActive(true);
                                                        tool.transform
                                                            .DOMove(
                                                                text3.transform.Find("EndPos").position -
                                                                tool.drager.triggerPos.position, 1).SetRelative()
                                                            .OnComplete(
                                                                () =>
                                                                {
                                                                    pencilAudio.gameObject.SetActive(false);

                                                                    PlaySmallParticle(letterSet.transform.position);
                                                                    pen.PlayAnimationByIndex(0);
                                                                    // Slides the pen out to anchored x 600, hides it and
                                                                    // marks the first tool done. The blocker shown at
                                                                    // the start of the chain is removed only here, so
                                                                    // input stays blocked for the whole sequence.
                                                                    penTool.DOAnchorPosX(600, 0.7f).OnComplete(() =>
                                                                    {
                                                                        penTool.gameObject.SetActive(false);
                                                                        SetToolDone(tools[0].gameObject);

                                                                        BlockLayer.Remove();
                                                                    });
                                                                });
                                                    });
                                        });
                                });
                        });
                });
        }
        #endregion

        /*-------------------------------Tools2-----------------------------------------*/
        #region tools2

        public void OnPerfumeClick()
        {
            BasePopUp.Show<PerfumeMakePopup>("PerfumeMakePopup", tools[1].transform);
        }


        /// <summary>
        /// Moves the popup's finished bottle, a local that shadows the bottle armature field, into
        /// perfumeTool, which is drawn last among its siblings. After a 0.3 s delay the bottle
        /// tweens onto the local position of perfumeTool's first child. The moving bottle is then
        /// hidden and that child shown in its place, and a hand tip points from the tool to the
        /// letter.
        /// </summary>
        public void OnPerfumeDone(PerfumeMakePopup perfumeMaker)
        {
            BlockLayer.Show("BlockLayer2");
            tools[1].touchEnable = false;
            perfumeTool.gameObject.SetActive(true);
            perfumeTool.SetAsLastSibling();
            var bottle = perfumeMaker.bottle;
            bottle.SetParent(perfumeTool);
            bottle.DOLocalMove(perfumeTool.GetChild(0).localPosition, 0.7f).SetDelay(0.3f).OnComplete(() =>
            {
                bottle.gameObject.SetActive(false);
                perfumeTool.GetChild(0).gameObject.SetActive(true);
                LevelPageManager.Instance.uiController.ShowHandTip(perfumeTool.transform.position,
                    letterSet.transform.position,
                    0.7f);
                BlockLayer.Remove();
            });
        }


        /// <summary>
        /// Disables drag, removes the tool's current collider, tilts the tool to -30 degrees and
        /// moves it onto perfumeSet over 0.5 s. The blocker is released before the spray coroutine
        /// starts, because the coroutine shows its own blocker.
        /// </summary>
        public void OnPerfumeToolHover(CollisionTriggerTool tool)
        {
            BlockLayer.Show("BlockLayer2");
            tool.SetDragEnable(false);
            tool.RemoveCurrentCollider();
            tool.transform.DORotate(new Vector3(0, 0, -30), 0.5f);
            tool.transform.DOMove(perfumeSet.transform.position, 0.5f).OnComplete(() =>
            {
                BlockLayer.Remove();
                StartCoroutine(PerfumeAnim());
            });
        }


        /// <summary>
        /// Plays the particle system on perfumeSet's first child three times, 0.6 s apart and with
        /// a spray sound each time, 1.8 s in all. It then slides the tool to anchored x 600 over
        /// 1.4 s. On completion it puts the hand tip and clickBtn on the letter and wires
        /// OnVolumeClick as the next step.
        /// </summary>
        private IEnumerator PerfumeAnim()
        {
            BlockLayer.Show("BlockLayer2");
            var p = perfumeSet.GetChild(0).GetComponent<ParticleSystem>();

            AudioManager.Instance.PlaySoundEffect("Sounds/LV1/spray");
            p.Play();
            yield return new WaitForSeconds(0.6f);
            AudioManager.Instance.PlaySoundEffect("Sounds/LV1/spray");
            p.Play();
            yield return new WaitForSeconds(0.6f);
            AudioManager.Instance.PlaySoundEffect("Sounds/LV1/spray");
            p.Play();
            yield return new WaitForSeconds(0.6f);

            perfumeTool.DOAnchorPosX(600, 1.4f).OnComplete(() =>
            {
                perfumeTool.gameObject.SetActive(false);
                LevelPageManager.Instance.uiController.handClickTip.transform.position = letterSet.transform.position;
                LevelPageManager.Instance.uiController.handClickTip.gameObject.SetActive(true);
                LevelPageManager.Instance.uiController.handClickTip.transform.SetAsLastSibling();
                clickBtn.transform.position = letterSet.position;
                clickBtn.gameObject.SetActive(true);
                clickBtn.onClick.AddListener(OnVolumeClick);
                BlockLayer.Remove();
            });
        }


        /// <summary>
        /// Hides the button and hand tip. Over 0.5 s it fades the volume armature in while fading
        /// the letter's sprites and the three text lines out, then plays volume animation 1. When
        /// that animation ends, the letter is deactivated and the second tool is marked done.
        /// </summary>
        void OnVolumeClick()
        {
            clickBtn.gameObject.SetActive(false);
            LevelPageManager.Instance.uiController.handClickTip.gameObject.SetActive(false);


            // ToAlpha drives only the alpha of volume.color through the getter and setter, so its
            // RGB stays as it was.
            DOTween.ToAlpha(() => volume.color, x => volume.color = x, 1, 0.5f);

            foreach (var sp in letter.GetComponentsInChildren<SpriteRenderer>())
            {
                sp.DOFade(0, 0.5f);
            }

            text1.DOFade(0, 0.5f);
            text2.DOFade(0, 0.5f);
            text3.DOFade(0, 0.5f);


            volume.PlayAnimationByIndex(1, () =>
            {
                letter.gameObject.SetActive(false);
                SetToolDone(tools[1].gameObject);
            });
        }
        #endregion

        /*-------------------------------Tools3-----------------------------------------*/
        #region Tools3

        public void OnRopeToolHover(CollisionTriggerTool tool)
        {
            // Snaps the rope tool onto the collider it hovered and shows both ropes with a
            // particle. It then re-enables drag and sends the tool back through the drager. The
            // collider's position is read before the collider is removed. The hand tip on rope_1
            // and the blocker release wait for OnTweenOverAction, which runs after the return
            // tween.
            BlockLayer.Show("BlockLayer2");
            tool.SetDragEnable(false);
            var pos = tool.currentCollider.transform.position;
            tool.RemoveCurrentCollider();

            tool.transform.DOMove(pos, 0.3f).OnComplete(() =>
            {
                PlaySmallParticle(volumeCenter.position);
                rope_1.gameObject.SetActive(true);
                rope_2.gameObject.SetActive(true);
                tool.SetDragEnable(true);


                tools[2].touchEnable = false;
                tool.drager.BackPosition();
                tool.drager.OnTweenOverAction += (x) =>
                {
                    LevelPageManager.Instance.uiController.handClickTip.transform.position =
                        rope_1.Find("Collider").position;
                    LevelPageManager.Instance.uiController.handClickTip.gameObject.SetActive(true);

                    BlockLayer.Remove();
                };
            });
        }


        /// <summary>
        /// Either rope can be clicked first. Each click hides the rope, shows its winding and bumps
        /// ropeCount. The first click moves the hand tip to the other rope's Collider child; the
        /// second calls ShowSecondBar(0). Example: clicking rope_2 first gives a count of 1 and a
        /// tip on rope_1, and clicking rope_1 next gives 2 and the bar.
        /// </summary>
        public void OnRope1Click()
        {
            LevelPageManager.Instance.PlayRandomSoundImmediately();
            ropeCount++;
            rope_1.gameObject.SetActive(false);
            LevelPageManager.Instance.uiController.handClickTip.gameObject.SetActive(false);
            rope_winding_1.gameObject.SetActive(true);
            PlaySmallParticle(rope_winding_1.transform.position);

            if (ropeCount == 2)
            {
                LevelPageManager.Instance.uiController.ShowSecondBar(0);
            }
            else
            {
                LevelPageManager.Instance.uiController.handClickTip.transform.position =
                    rope_2.Find("Collider").position;
                LevelPageManager.Instance.uiController.handClickTip.gameObject.SetActive(true);
            }
        }


        /// <summary>
        /// Same as OnRope1Click with the ropes swapped, so the shared counter reaches two in either
        /// order.
        /// </summary>
        public void OnRope2Click()
        {
            LevelPageManager.Instance.PlayRandomSoundImmediately();
            ropeCount++;
            rope_2.gameObject.SetActive(false);
            LevelPageManager.Instance.uiController.handClickTip.gameObject.SetActive(false);
            rope_winding_2.gameObject.SetActive(true);
            PlaySmallParticle(rope_winding_2.transform.position);
            if (ropeCount == 2)
            {
                LevelPageManager.Instance.uiController.ShowSecondBar(0);
            }
            else
            {
                LevelPageManager.Instance.uiController.handClickTip.transform.position =
                    rope_1.Find("Collider").position;
                LevelPageManager.Instance.uiController.handClickTip.gameObject.SetActive(true);
            }
        }


        /// <summary>
        /// The style index is parsed from the clicked object's name after its first five
        /// characters. A name such as "Style2" gives index 2. int.Parse throws if what follows
        /// those five characters is not an integer. All three ribbons get the same index.
        /// </summary>
        public void OnRibbonSelect(UnityEngine.GameObject go)
        {
            var style = int.Parse(go.name.Substring(5));
            ribbon1.displayIndex = style;
            ribbon2.displayIndex = style;
            ribbon3.displayIndex = style;
        }


        /// <summary>
        /// Plays volume animation 2 and, when it ends, swaps the volume armature for volumeTool
        /// with drag still off; OpenBottle enables drag later. The third tool is marked done at
        /// once, without waiting for the animation.
        /// </summary>
        public void OnRibbonConfirm()
        {
            volume.PlayAnimationByIndex(2, () =>
            {
                volumeTool.gameObject.SetActive(true);
                volumeTool.GetComponent<CollisionTriggerTool>().SetDragEnable(false);
                volume.gameObject.SetActive(false);
            });

            LevelPageManager.Instance.PlayRandomSoundImmediately();
            PlaySmallParticle(ribbon1.transform.position);
            SetToolDone(tools[2].gameObject);
        }
        #endregion

        /*-------------------------------Tools4-----------------------------------------*/
        #region Tools4

        public void OnBottleClick()
        {
            // Turns off the fourth tool's touch and click flags, then brings the bottle armature
            // in from world x 6 to its scene position. The hand tip then points at the bottle's
            // third child, which OpenBottle hides.
            tools[3].touchEnable = false;
            tools[3].clickTool = false;

            var pos = bottle.transform.position;
            bottle.transform.position = new Vector3(6, pos.y, pos.z);
            bottle.gameObject.SetActive(true);
            BlockLayer.Show("BlockLayer2");
            bottle.transform.DOMove(pos, 0.7f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                AudioManager.Instance.PlaySoundEffect("Vo/68");
                LevelPageManager.Instance.uiController.handClickTip.transform.position =
                    bottle.transform.GetChild(2).position;
                LevelPageManager.Instance.uiController.handClickTip.gameObject.SetActive(true);
                BlockLayer.Remove();
            });
        }


        /// <summary>
        /// bottleIsOpen is set before the animation. Drag on volumeTool is enabled only after
        /// bottle animation 1 ends, and a hand tip then runs from volumeTool to the position of the
        /// bottle's now hidden third child.
        /// </summary>
        public void OpenBottle()
        {
            bottleIsOpen = true;
            LevelPageManager.Instance.uiController.handClickTip.gameObject.SetActive(false);
            bottle.transform.GetChild(2).gameObject.SetActive(false);
            AudioManager.Instance.PlaySoundEffect("Sounds/LV5/bottle_pop");
            BlockLayer.Show("BlockLayer2");
            bottle.PlayAnimationByIndex(1, () =>
            {
                AudioManager.Instance.PlaySoundEffect("Vo/67");
                volumeTool.GetComponent<CollisionTriggerTool>().SetDragEnable(true);
                LevelPageManager.Instance.uiController.ShowHandTip(volumeTool.transform.position,
                    bottle.transform.GetChild(2).transform.position, 0.7f);
                BlockLayer.Remove();
            });
        }


        /// <summary>
        /// Drops the volume tool into the bottle. It aligns x with the sibling named Set under the
        /// collider's parent in 0.1 s, then lowers the tool to Set's y over 1 s. It then hides the
        /// tool and shows the sibling named Style. The blocker is released as soon as bottle
        /// animation 2 starts, but the fourth tool is marked done only when that animation ends.
        /// </summary>
        public void OnVolumeToolHover(CollisionTriggerTool tool)
        {
            if (!bottleIsOpen) return;
            BlockLayer.Show("BlockLayer2");

            tool.SetDragEnable(false);

            // Set is reached through the current collider, so it is looked up before the collider
            // is removed.
            var set = tool.currentCollider.transform.parent.Find("Set");
            tool.RemoveCurrentCollider();
            tool.transform.DOMoveX(set.position.x, 0.1f).OnComplete(() =>
            {
                tool.transform.DOMoveY(set.position.y, 1f).OnComplete(() =>
                {
                    tool.gameObject.SetActive(false);
                    set.transform.parent.Find("Style").gameObject.SetActive(true);
                    PlaySmallParticle(tool.transform.position);
                    bottle.PlayAnimationByIndex(2, () =>
                    {
                        AudioManager.Instance.PlaySoundEffect("Sounds/LV5/bottle_pop");
                        SetToolDone(tools[3].gameObject);
                    });

                    BlockLayer.Remove();
                });
            });
        }

        #endregion

        /*-------------------------------Tools5-----------------------------------------*/
        #region Tools5

        public void OnMagicToolClick()
        {
            // Clears the fifth tool's click flag, moves the bottle onto bottleSet, then points the
            // hand tip from the tool to bottleSet.
            tools[4].clickTool = false;
            BlockLayer.Show("BlockLayer2");
            bottle.transform.DOMove(bottleSet.transform.position, 0.5f).OnComplete(() =>
            {
                AudioManager.Instance.PlaySoundEffect("Vo/69");
                LevelPageManager.Instance.uiController.ShowHandTip(tools[4].transform.position,
                    bottleSet.transform.position, 0.7f);
                BlockLayer.Remove();
            });
        }


        /// <summary>
        /// Uses the same trigger-point offset as the pen, so the wand's trigger point lands on
        /// magicMove's position. The tool is then parented to magicMove, the path is played and
        /// DelayBack waits for it.
        /// </summary>
        public void OnMagicToolHover(CollisionTriggerTool tool)
        {
            BlockLayer.Show("BlockLayer2");
            tool.SetDragEnable(false);
            tool.RemoveCurrentCollider();
            tool.transform.DOMove(
                    magicMove.transform.position - tool.drager.triggerPos.position, 0.5f)
                .SetRelative().OnComplete(() =>
                {
                    AudioManager.Instance.PlaySoundEffect("Sounds/LV5/magical_stick");
                    // Parenting makes the tool ride along as magicMove's path tween moves its
                    // transform.
                    tool.transform.SetParent(magicMove.transform);
                    magicMove.DOPlay();
                    StartCoroutine(DelayBack(tool));
                });
        }


        /// <summary>
        /// Waits for the path's duration, then re-enables drag, returns the tool and shows the
        /// magic particle. After two further 1.5 s waits, it plays a voice clip delayed by 1.5 s.
        /// Over 3 s it then flies the bottle to world (5,5), shrinks it to 0.2 scale after a 0.1 s
        /// delay and spins it. The blocker from OnMagicToolHover stays up through all of this and
        /// is released only when the bottle move ends.
        /// </summary>
        IEnumerator DelayBack(CollisionTriggerTool tool)
        {
            yield return new WaitForSeconds(magicMove.duration);
            tool.SetDragEnable(true);
            tools[4].touchEnable = false;
            tool.drager.BackPosition();
            magicParticle.gameObject.SetActive(true);
            yield return new WaitForSeconds(1.5f);
            yield return new WaitForSeconds(1.5f);
            AudioManager.Instance.PlaySoundEffect("Vo/71", 1, 1.5f);
            bottle.transform.DOMove(new Vector3(5, 5, bottle.transform.position.z), 3).OnComplete(() =>
            {
                BlockLayer.Remove();
                SetToolDone(tools[4].gameObject);
            });
            bottle.transform.DOScale(Vector3.one * 0.2f, 3).SetDelay(0.1f);
            // LocalAxisAdd adds 720 degrees, two full turns, to the current local rotation instead
            // of aiming at an angle.
            bottle.transform.DORotate(new Vector3(0, 0, 720), 3, RotateMode.LocalAxisAdd);
        }

        #endregion

        /*-------------------------------Other-----------------------------------------*/
        #region Other

        public void PlaySmallParticle(Vector3 position)
        {
            // Uses the one shared small particle system on LevelPageManager, so each call moves
            // that same emitter to the new position and plays it there.
            LevelPageManager.Instance.quanpingsmallParticle.transform.position = position;
            LevelPageManager.Instance.quanpingsmallParticle.Play();
            AudioManager.Instance.PlaySoundEffect("UI/shiny");
        }


        /// <summary>
        /// Marks a tool finished. It disables the tool's drag and raycasts at once and plays the
        /// full-screen particle. At 1.5 s a StarAnimImage loaded from Resources flies to 0.2 units
        /// right of the tool and is destroyed. At 1.8 s the tool is sent OnComplete, its raycasts
        /// are restored, and the tools reporting Complete are counted.
        /// </summary>
        private void SetToolDone(GameObject t)
        {
            AudioManager.Instance.PlaySoundEffect("UI/shiny");
            var colTool = t.GetComponent<CollisionTriggerTool>();
            if (colTool)
            {
                colTool.SetDragEnable(false);
            }

            var graphic = t.GetComponent<Image>();
            if (graphic)
            {
                graphic.raycastTarget = false;
            }

            StartCoroutine(DelayCallBack(1.5f, () =>
            {
                AudioManager.Instance.PlaySoundEffect("UI/tool_done");
                // The instance is created with no parent and is destroyed when its 0.5 s move
                // ends, which follows a 0.5 s delay.
                var StarAnimImagePrefab = Resources.Load<Transform>("StarAnimImage");
                var StarAnimImage = GameObject.Instantiate(StarAnimImagePrefab);
                StarAnimImage.DOMove(t.transform.position + new Vector3(0.2f, 0, 0), 0.5f).SetDelay(0.5f)
                    .OnComplete(() => { Destroy(StarAnimImage.gameObject); });
            }));

            LevelPageManager.Instance.quanpingParticle.Play();

            StartCoroutine(DelayCallBack(1.8f, () =>
            {
                t.SendMessage("OnComplete");
                if (graphic)
                {
                    graphic.raycastTarget = true;
                }

                // Example: after three tools report Complete, completeCount is 3, so in ordered
                // mode tools[3] is enabled; at 5 the finish story starts instead.
                int completeCount = 0;
                foreach (var tool in tools)
                {
                    if (tool.Complete)
                        completeCount++;
                }

                if (completeCount == 5)
                {
                    StartCoroutine(StartFinishStory());
                }
                else
                {
                    if (useToolInOrder)
                    {
                        var tool = tools[completeCount];
                        tool.SetTouchEnable(true);
                    }
                }
            }));
        }


        /// <summary>
        /// Waits 0.5 s, hides the first bar and waits 0.8 s more. It then enables the finish story,
        /// resets its scale to one, starts it and subscribes OnGameDone to its end.
        /// </summary>
        private IEnumerator StartFinishStory()
        {
            yield return new WaitForSeconds(0.5f);
            LevelPageManager.Instance.uiController.HideFirstBar();
      
            yield return new WaitForSeconds(0.8f);

            finishStory.enabled = true;
            finishStory.transform.localScale = Vector3.one;
            finishStory.StartStory();
            finishStory.OnStoryEnd += OnGameDone;
        }


        /// <summary>
        /// End point of the level: called when the finish story ends, and it reports completion to
        /// LevelPageManager.
        /// </summary>
        public void OnGameDone()
        {
            LevelPageManager.Instance.SetLevelComplete();
        }

        #endregion
    }
}
