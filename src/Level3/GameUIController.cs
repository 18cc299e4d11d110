/*
 * Runs the level's on-screen interface. Awake finds the top buttons, the first tool bar, the
 * second bar and two hand hints by name, then hides both bars and every SecondIcons panel. The
 * other methods slide these pieces in and out with DOTween and play rope-swing sounds. ShowUI and
 * ShowTopUI play the opening entrance. ShowSecondBar moves one SecondIcons panel into the second
 * bar's scroll content while the first bar slides away, and HideSecondBar reverses this, turning
 * the panel's toggles off once it has left. BlockLayer.Show and BlockLayer.Remove enclose each
 * transition, and the layer is removed in the last step or last tween's callback.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace Level3
{
    public class GameUIController : MonoBehaviour
    {
        /// <summary>
        /// Awake overwrites these hidden references by scene lookup, so any value set before Awake
        /// is replaced.
        /// </summary>
        [HideInInspector]
        public RectTransform btnHome;
        [HideInInspector]
        public RectTransform btnStore;
        [HideInInspector]
        public RectTransform btnMoregame;
        [HideInInspector]
        public RectTransform firstBar;
        [HideInInspector]
        public RectTransform secondBar;
        [HideInInspector]
        public RectTransform handTip;
        [HideInInspector]
        public RectTransform handClickTip;
        /// <summary>
        /// The scroll content inside SecondBar that holds the SecondIcons panel now shown;
        /// ClearSecondBarContent moves the previous one out before a new one is added.
        /// </summary>
        private RectTransform m_SecondContent;
        /// <summary>
        /// Kept so ShowHandTip and HideHandTip can kill the running looped hint before starting or
        /// hiding another.
        /// </summary>
        private Sequence m_HandTipQue;

        /// <summary>
        /// Sub-menu panels, chosen by index in ShowSecondBar(int); hidden in Awake and reparented
        /// into m_SecondContent when shown.
        /// </summary>
        public RectTransform[] SecondIcons;

        private void Awake()
        {
            // GameObject.Find only returns active objects, so these named objects must be active
            // when Awake runs; the bars are hidden only after they are found.
            btnHome = GameObject.Find("HomeBtn").GetComponent<RectTransform>();
            btnStore = GameObject.Find("StoreBtn").GetComponent<RectTransform>();
            btnMoregame = GameObject.Find("MoreBtnInGame").GetComponent<RectTransform>();
            firstBar = GameObject.Find("FirstBar").GetComponent<RectTransform>();
            secondBar = transform.Find("Left_Anchor/SecondBar").GetComponent<RectTransform>();
            handTip = transform.Find("HandUITip").GetComponent<RectTransform>();
            handClickTip = transform.Find("HandClickTip").GetComponent<RectTransform>();
            // Transform.Find returns a Transform, and the cast yields null if the found object is
            // not a RectTransform.
            m_SecondContent = secondBar.Find("ScrollBar/Viewport/Content") as RectTransform;
            firstBar.gameObject.SetActive(false);
            secondBar.gameObject.SetActive(false);
            foreach (var item in SecondIcons)
            {
                item.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// GetComponentsInChildren(true) includes inactive children, so icons in hidden panels are
        /// unlocked too.
        /// </summary>
        public void UnlockToolsAndDecoras()
        {
            foreach (var item in SecondIcons)
            {
                UnlockToolIcons(item);
            }
        }

        private void UnlockToolIcons(Transform icons)
        {
            // Unity's bool conversion skips null or destroyed entries in SecondIcons.
            if (icons)
            {
                var remoteTools = icons.GetComponentsInChildren<ToolIconButton>(true);
                foreach (var item in remoteTools)
                {
                    item.Unlock(false);
                }
            }
        }

        public void UnlockLevels()
        {
            // Searches inactive children as well and unlocks only tools whose iapShopType is
            // Full_Level.
            var remoteTools = firstBar.GetComponentsInChildren<BaseTool>(true);
            foreach (var item in remoteTools)
            {
                if (item.iapShopType == IapPopUp.IapShopType.Full_Level)
                {
                    item.Unlock();
                }
            }
        }

        public void HideHandTip()
        {
            m_HandTipQue.Kill(false);
            handTip.gameObject.SetActive(false);
        }

        /// <summary>
        /// The hand moves 2 world units to the right, for example from (1,0,0) to (3,0,0), over 0.7
        /// s.
        /// </summary>
        public void ShowDragToolHandTip(Vector3 toolPos)
        {
            ShowHandTip(toolPos, new Vector3(toolPos.x + 2f, toolPos.y, toolPos.z), 0.7f);
        }

        /// <summary>
        /// One cycle fades in over 0.2 s, moves over `during`, fades out over 0.2 s and pauses 0.2
        /// s, then restarts from startPos without end until the sequence is killed; with during 0.7
        /// a cycle lasts 1.3 s.
        /// </summary>
        public void ShowHandTip(Vector3 startPos, Vector3 endPos, float during)
        {
            // Kills the previous loop first so two sequences never drive the same hand.
            m_HandTipQue.Kill(false);
            handTip.gameObject.SetActive(true);
            // Restores full alpha, because a killed loop can leave the image faded out.
            handTip.GetComponentInChildren<UnityEngine.UI.Image>().color = Color.white;
            handTip.position = startPos;
            // Moves the hint last among its siblings so it draws over them.
            handTip.transform.SetAsLastSibling();
            m_HandTipQue = DOTween.Sequence();
            m_HandTipQue.Append(handTip.GetComponentInChildren<UnityEngine.UI.Image>().DOFade(1f, 0.2f));
            m_HandTipQue.Append(handTip.DOMove(endPos, during).SetEase(Ease.OutSine));
            m_HandTipQue.Append(handTip.GetComponentInChildren<UnityEngine.UI.Image>().DOFade(0f, 0.2f));
            m_HandTipQue.AppendInterval(0.2f);
            m_HandTipQue.SetLoops(-1, LoopType.Restart);
            m_HandTipQue.Play();
        }

        /// <summary>
        /// A coroutine, run through StartCoroutine; it shows the first bar, then its icons, then
        /// the top buttons.
        /// </summary>
        public IEnumerator ShowUI(float delay = 0)
        {
            BlockLayer.Show("BlockLayer2");
            firstBar.gameObject.SetActive(true);
            // Child 0 is skipped and at most children 1 to 6 are moved; a bar with 4 children
            // shifts only indices 1 to 3 left by 200.
            for (int i = 1; i < firstBar.childCount && i < 7; i++)
            {
                var child = firstBar.GetChild(i) as RectTransform;
                var pos = child.anchoredPosition;
                pos.x -= 200;
                child.anchoredPosition = pos;
            }
            yield return new WaitForSeconds(0.4f);
            AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
            // Yielding on WaitForCompletion holds the coroutine until the bar has slid to x 85.
            yield return firstBar.DOAnchorPosX(85, 0.4f).SetEase(Ease.OutBack).WaitForCompletion();
            yield return new WaitForSeconds(0.05f);
            for (int i = 1; i < firstBar.childCount && i < 7; i++)
            {
                var child = firstBar.GetChild(i) as RectTransform;
                // The target adds back the 200 taken away above, so each icon returns to its
                // earlier x, one every 0.1 s.
                child.DOAnchorPosX(child.anchoredPosition.x + 200f, 0.25f).SetEase(Ease.OutBack);
                AudioManager.Instance.PlaySoundEffect("UI/button_common");
                yield return new WaitForSeconds(0.1f);
            }
            // The block lifts once the last icon starts moving, before the top buttons drop in.
            BlockLayer.Remove();
            yield return new WaitForSeconds(0.25f);
            AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
            // The buttons drop to y -60 staggered by SetDelay of 0, 0.1 and 0.2 s.
            btnStore.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack);
            btnHome.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack).SetDelay(0.1f);
            btnMoregame.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack).SetDelay(0.2f);
            AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1f, 0.2f);
        }

        /// <summary>
        /// The same top-button entrance as the end of ShowUI, without the bar animation.
        /// </summary>
        public IEnumerator ShowTopUI()
        {
            yield return new WaitForSeconds(0.25f);
            AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
            btnStore.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack);
            btnHome.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack).SetDelay(0.1f);
            btnMoregame.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack).SetDelay(0.2f);
            AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1f, 0.2f);
        }

        public void ShowFirstBar()
        {
            firstBar.gameObject.SetActive(true);
            // DOKill(false) stops any running slide without completing it, so a show can interrupt
            // a hide.
            firstBar.DOKill(false);
            AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
            firstBar.DOAnchorPosX(90, 0.4f).SetEase(Ease.OutBack);
        }

        public void HideFirstBar()
        {
            firstBar.DOKill(false);
            AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
            // The bar is deactivated only when the slide-out finishes; killing this tween first
            // skips OnComplete and leaves it active.
            firstBar.DOAnchorPosX(-90, 0.4f).SetEase(Ease.InBack).OnComplete(() =>
            {
                firstBar.gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// Index 0 also plays a voice clip; an index outside SecondIcons throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void ShowSecondBar(int index)
        {
            if (index == 0)
            {
                AudioManager.Instance.PlaySoundEffect("Vo/67");
            }
            ShowSecondBar(SecondIcons[index]);
        }

        /// <summary>
        /// Timeline: the first bar slides out from 0.4 to 0.8 s. The second bar slides in from 1.0
        /// to 1.4 s, and the block is removed then. The panel rises from 1.4 to 2.15 s.
        /// </summary>
        public void ShowSecondBar(RectTransform bar)
        {
            BlockLayer.Show("BlockLayer2");
            // The old panel leaves first so the content holds only the new one, whose height is
            // applied below.
            ClearSecondBarContent();
            firstBar.DOKill(false);
            AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1f, 0.4f);
            firstBar.DOAnchorPosX(-90, 0.4f).SetDelay(0.4f).SetEase(Ease.InBack).OnComplete(() =>
            {
                firstBar.gameObject.SetActive(false);
            });
            secondBar.gameObject.SetActive(true);
            bar.gameObject.SetActive(true);
            // SetParent keeps world transform by default, which can alter local scale, so scale is
            // reset next.
            bar.SetParent(m_SecondContent);
            bar.localScale = Vector3.one;
            // Starts the panel half its height up, e.g. y 300 for a 600-high panel, before it
            // eases to 0.
            bar.anchoredPosition = new Vector2(0f, bar.sizeDelta.y * 0.5f);
            // Content height matches the panel so the scroll range fits it; the zero position
            // scrolls back to the start.
            m_SecondContent.sizeDelta = new Vector2(m_SecondContent.sizeDelta.x, bar.sizeDelta.y);
            m_SecondContent.anchoredPosition = Vector2.zero;
            secondBar.DOKill(false);
            AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1f, 1f);
            secondBar.DOAnchorPosX(85, 0.4f).SetDelay(1f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                BlockLayer.Remove();
            });
            bar.DOKill(false);
            bar.DOAnchorPosY(0f, 0.75f).SetDelay(1.4f).SetEase(Ease.InOutSine);
        }

        /// <summary>
        /// Reverses ShowSecondBar. The second bar leaves to x -120 from 0.4 to 0.8 s, and the first
        /// bar returns from 0.9 to 1.3 s, when the block is removed.
        /// </summary>
        public void HideSecondBar()
        {
            BlockLayer.Show("BlockLayer2");
            secondBar.DOKill(false);
            AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1f, 0.4f);
            secondBar.DOAnchorPosX(-120, 0.4f).SetDelay(0.4f).SetEase(Ease.InBack).OnComplete(() =>
            {
                // Each content child needs a ToggleGroup and each of its children a Toggle. A
                // ToggleGroup with allowSwitchOff false keeps one toggle on. The flag is lifted
                // while all toggles are cleared, then set back.
                foreach (Transform tran in m_SecondContent)
                {
                    var toggleGroup = tran.GetComponent<UnityEngine.UI.ToggleGroup>();
                    toggleGroup.allowSwitchOff = true;
                    foreach (Transform item in tran)
                    {
                        item.GetComponent<UnityEngine.UI.Toggle>().isOn = false;
                    }
                    toggleGroup.allowSwitchOff = false;
                }
                secondBar.gameObject.SetActive(false);
                secondBar.Find("CloseBtn").gameObject.SetActive(false);
            });
            firstBar.gameObject.SetActive(true);
            firstBar.DOKill(false);
            AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1f, 0.9f);
            firstBar.DOAnchorPosX(85, 0.4f).SetDelay(0.9f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                BlockLayer.Remove();
            });
        }

        /// <summary>
        /// 清除二级菜单上一次打开时的子菜单
        /// </summary>
        private void ClearSecondBarContent()
        {
            // Handles only child 0: it goes back under this controller, is parked at (2000, 2000)
            // and deactivated.
            if (m_SecondContent.childCount > 0)
            {
                var bar = m_SecondContent.GetChild(0) as RectTransform;
                bar.SetParent(transform);
                bar.anchoredPosition = new Vector2(2000f, 2000f);
                bar.gameObject.SetActive(false);
            }
        }
    }
}
