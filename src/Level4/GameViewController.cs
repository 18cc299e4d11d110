using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Level4
{
    /// <summary>
    /// Level 4 view: the opening story, the tool bar's tools and the closing story, which runs the
    /// pearl game.
    /// </summary>
    public class GameViewController : BaseView
    {
        [Space] public LevelStartStory startStory;
        public LevelFinishStory finishStory;
        public Transform gaming;

        /// <summary>
        /// The tool bar's tools. tools[0] is the tool whose choice is made in the SecondIcons[0]
        /// bar.
        /// </summary>
        [Space] public UIToolCompleteCheck[] tools;

        private bool retinaConfirmed;

        /// <summary>
        /// The callback and the game view run only after the start story ends, so input is not
        /// enabled while it plays.
        /// </summary>
        public void ShowStory(Action callBack)
        {
            AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0);
            startStory.StartStory();
            startStory.OnStoryEnd += () =>
            {
                callBack();
                ShowMainArmature();
            };
        }

        private void ShowMainArmature()
        {
            gaming.localScale = Vector3.one;
            gaming.gameObject.SetActive(true);
        }

        /// <summary>
        /// Closing the SecondIcons[0] bar after a choice marks its tool done, once; the tool stops
        /// taking taps, and a later close of the same bar does nothing.
        /// </summary>
        public void OnRetinaConfirm()
        {
            if (retinaConfirmed)
            {
                return;
            }
            retinaConfirmed = true;
            var tool = tools[0];
            tool.touchEnable = false;

            LevelPageManager.Instance.PlayRandomSoundImmediately();
            PlaySmallParticle(tool.transform.position);
            SetToolDone(tool.gameObject);
        }

        public void PlaySmallParticle(Vector3 position)
        {
            LevelPageManager.Instance.quanpingsmallParticle.transform.position = position;
            LevelPageManager.Instance.quanpingsmallParticle.Play();
            AudioManager.Instance.PlaySoundEffect("UI/shiny", 1, 0);
        }

        /// <summary>
        /// Shared finish for every tool: disables dragging, plays the reward effects, then after
        /// 1.8 s marks the tool complete and starts the closing story when all are done. The Image
        /// raycasts are off for the 1.8 s.
        /// </summary>
        private void SetToolDone(GameObject t)
        {
            AudioManager.Instance.PlaySoundEffect("UI/shiny", 1, 0);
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

            // The star flies to the tool at 1.5 s, before the tool receives OnComplete at 1.8 s.
            StartCoroutine(DelayCallBack(1.5f, () =>
            {
                AudioManager.Instance.PlaySoundEffect("UI/tool_done", 1, 0);
                Transform starAnimImagePrefab = Resources.Load<Transform>("StarAnimImage");
                Transform starAnimImage = Instantiate(starAnimImagePrefab);
                starAnimImage.DOMove(t.transform.position + new Vector3(0.2f, 0, 0), 0.5f).SetDelay(0.5f).OnComplete(() =>
                {
                    Destroy(starAnimImage.gameObject);
                });
            }));
            LevelPageManager.Instance.quanpingParticle.Play();
            StartCoroutine(DelayCallBack(1.8f, () =>
            {
                // The tool must handle OnComplete, which sets Complete before it is read below.
                t.SendMessage("OnComplete");
                if (graphic)
                {
                    graphic.raycastTarget = true;
                }

                // Done tools are counted from scratch; when all are done the level ends.
                int completeCount = 0;
                foreach (var tool in tools)
                {
                    if (tool.Complete) completeCount++;
                }
                if (completeCount == tools.Length)
                {
                    StartCoroutine(StartFinishStory());
                }
            }));
        }

        /// <summary>
        /// 0.5 s before the first bar hides, then 0.8 s more before the closing story, which runs
        /// the pearl game, starts.
        /// </summary>
        private IEnumerator StartFinishStory()
        {
            yield return new WaitForSeconds(0.5f);
            LevelPageManager.Instance.uiController.HideFirstBar();
            yield return new WaitForSeconds(0.8f);
            finishStory.enabled = true;
            finishStory.transform.localScale = Vector3.one;
            finishStory.StartStory();
            // Attached after StartStory; the story ends only after the pearl game and its last
            // step.
            finishStory.OnStoryEnd += OnGameDone;
        }

        public void OnGameDone()
        {
            LevelPageManager.Instance.SetLevelComplete();
        }
    }
}
