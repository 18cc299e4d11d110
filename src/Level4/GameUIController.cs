/*
 * Runs the in-game tool bars and hint hand for level 4 with DOTween. Awake finds the home, store
 * and more buttons, the first bar, the second bar and its scroll content, and the hand tips, then
 * hides both bars and every icon set. The first bar and the second bar take turns on screen: the
 * second bar holds one icon set from SecondIcons at a time, reparented into its scroll content,
 * and returns it when another set is shown. Shown, unlocked levels and tools go through
 * ToolIconButton and BaseTool children. Most transitions put up a block layer to stop taps until
 * their tweens finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Level4 {
    public class GameUIController : MonoBehaviour {
		[HideInInspector]public RectTransform btnHome;
		[HideInInspector]public RectTransform btnStore;
		[HideInInspector]public RectTransform btnMoregame;
        [HideInInspector] public RectTransform firstBar;
        [HideInInspector] public RectTransform secondBar;
        [HideInInspector] public RectTransform handTip;
        [HideInInspector] public RectTransform handClickTip;

        RectTransform m_SecondContent;
        /// <summary>
        /// Holds the looping hand-tip sequence so it can be killed before a new one starts or the
        /// tip is hidden.
        /// </summary>
        Sequence m_HandTipQue;

        /// <summary>
        /// Icon sets for the second bar; all are hidden in Awake and shown one at a time by
        /// ShowSecondBar.
        /// </summary>
        public RectTransform[] SecondIcons;

        void Awake() {
			btnHome = GameObject.Find("HomeBtn").GetComponent<RectTransform>();
			btnStore = GameObject.Find("StoreBtn").GetComponent<RectTransform>();
			btnMoregame = GameObject.Find("MoreBtnInGame").GetComponent<RectTransform>();

            firstBar = GameObject.Find("FirstBar").GetComponent<RectTransform>();
            secondBar = transform.Find("Left_Anchor/SecondBar").GetComponent<RectTransform>();
            handTip = transform.Find("HandUITip").GetComponent<RectTransform>();
            handClickTip = transform.Find("HandClickTip").GetComponent<RectTransform>();
            m_SecondContent = secondBar.Find("ScrollBar/Viewport/Content") as RectTransform;

            firstBar.gameObject.SetActive(false);
            secondBar.gameObject.SetActive(false);

			foreach (RectTransform bar in SecondIcons) {
				bar.gameObject.SetActive(false);
			}
        }

		public void UnlockToolsAndDecoras()
		{
			foreach (RectTransform bar in SecondIcons) {
				UnlockToolIcons(bar);
			}
		}

		void UnlockToolIcons(Transform icons)
		{
			if (icons) {
				// Passing true also collects buttons on inactive objects, so hidden icon sets get
				// unlocked too.
				ToolIconButton[] btns = icons.GetComponentsInChildren<ToolIconButton>(true);
				foreach (ToolIconButton btn in btns) {
					btn.Unlock(false);
				}
			}
		}

		public void UnlockLevels()
		{
			BaseTool[] levels = firstBar.GetComponentsInChildren<BaseTool>(true);
			foreach (BaseTool level in levels) {
				// Only children whose shop type is Full_Level are unlocked; other BaseTool entries
				// keep their state.
				if (level.iapShopType == IapPopUp.IapShopType.Full_Level) {
					level.Unlock();
				}
			}
		}

        public void HideHandTip()
        {
            m_HandTipQue.Kill();
            handTip.gameObject.SetActive(false);
        }

        public void ShowDragToolHandTip(Vector3 toolPos)
        {
            // Moves the hand two world units to the right of the tool over 0.7 seconds.
            ShowHandTip(toolPos, new Vector3(toolPos.x + 2, toolPos.y, toolPos.z), 0.7f);
        }

        public void ShowHandTip(Vector3 startPos, Vector3 endPos, float during)
        {
            // Kills any running loop first, so two sequences never move the same hand.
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
            // A loop count of -1 repeats fade in, move, fade out and a 0.2-second pause until
            // HideHandTip or a new tip kills it.
            m_HandTipQue.SetLoops(-1, LoopType.Restart);
            m_HandTipQue.Play();
        }

		public IEnumerator ShowUI(float delay = 0)
		{
            BlockLayer.Show("BlockLayer2");

            firstBar.gameObject.SetActive(true);
            // Index 0 is skipped and at most children 1 to 6 are moved; each starts 200 units left
            // so it can slide back in later.
            for (int i = 1; i < firstBar.childCount && i < 7; i++) {
                RectTransform child = firstBar.GetChild(i) as RectTransform;
                Vector2 childPos = child.anchoredPosition;
                childPos.x -= 200;
                child.anchoredPosition = childPos;
            }

			yield return new WaitForSeconds(0.4f);
			AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0);
			// The coroutine waits for the bar to settle at x 85 before the items pop in.
			yield return firstBar.DOAnchorPosX(85, 0.4f).SetEase(Ease.OutBack).WaitForCompletion();

			yield return new WaitForSeconds(0.05f);
			//control items popup
			for (int i = 1; i < firstBar.childCount && i < 7; i++) {
                RectTransform child = firstBar.GetChild(i) as RectTransform;
                // Each item returns the 200 units it was shifted, 0.1 seconds apart, each with a
                // click sound.
                child.DOAnchorPosX(child.anchoredPosition.x + 200, 0.25f).SetEase(Ease.OutBack);
                AudioManager.Instance.PlaySoundEffect("UI/button_common", 1, 0);
                yield return new WaitForSeconds(0.1f);
            }
			// Input is unblocked before the three buttons drop to y -60, staggered by 0.1 seconds.
			BlockLayer.Remove();

            yield return new WaitForSeconds(0.25f);
            AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0);
            btnStore.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack);
            btnHome.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack).SetDelay(0.1f);
            btnMoregame.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack).SetDelay(0.2f);
			AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.2f);
		}

		public void ShowFirstBar()
        {
            firstBar.gameObject.SetActive(true);
            firstBar.DOKill();
			AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0);
			firstBar.DOAnchorPosX(90, 0.4f).SetEase(Ease.OutBack);
        }

        public void HideFirstBar()
        {
            firstBar.DOKill();
			AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0);
			firstBar.DOAnchorPosX(-90, 0.4f).SetEase(Ease.InBack).OnComplete(() =>
            {
                firstBar.gameObject.SetActive(false);
            });
        }

        public void ShowSecondBar(int index)
        {
           // Throws if index is outside SecondIcons.
           ShowSecondBar(SecondIcons[index]);
        }

        public void ShowSecondBar(RectTransform bar)
        {
            // The sequence spans about 2.15 seconds: the first bar leaves after 0.4, the second
            // bar arrives after 1, and the icons slide up after 1.4.
            BlockLayer.Show("BlockLayer2");

            // Returns the set already shown before this one is reparented, so the content holds a
            // single set.
            ClearSecondBarContent();
            firstBar.DOKill();
			AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.4f);
			firstBar.DOAnchorPosX(-90, 0.4f).SetDelay(0.4f).SetEase(Ease.InBack).OnComplete(() =>
            {
                firstBar.gameObject.SetActive(false);
            });

            secondBar.gameObject.SetActive(true);
            bar.gameObject.SetActive(true);
            bar.SetParent(m_SecondContent);
            bar.localScale = Vector3.one;
            // Starts the set half its height above rest; the tween at 1.4 seconds brings it down
            // to y 0.
            bar.anchoredPosition = new Vector2(0, bar.sizeDelta.y / 2);
            // Matches the scroll content height to the set so the scroll range fits it.
            m_SecondContent.sizeDelta = new Vector2(m_SecondContent.sizeDelta.x, bar.sizeDelta.y);
            m_SecondContent.anchoredPosition = Vector3.zero;

            secondBar.DOKill();
			AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 1);
			secondBar.DOAnchorPosX(85, 0.4f).SetDelay(1).SetEase(Ease.OutBack).OnComplete(() =>
            {
				// Input unblocks once the second bar has arrived, before the icons finish sliding.
				BlockLayer.Remove();
            });

            bar.DOKill();
            bar.DOAnchorPosY(0, 0.75f).SetDelay(1.4f).SetEase(Ease.InOutSine);
        }

        public void HideSecondBar()
        {
			BlockLayer.Show("BlockLayer2");

            secondBar.DOKill();
			AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.4f);
			secondBar.DOAnchorPosX(-120, 0.4f).SetDelay(0.4f).SetEase(Ease.InBack).OnComplete(() =>
            {
                foreach (Transform bar in m_SecondContent)
                {
                    ToggleGroup tggroup = bar.GetComponent<ToggleGroup>();
                    // Switch-off is allowed for a moment so every toggle can be turned off, then
                    // forbidden again.
                    tggroup.allowSwitchOff = true;
                    foreach (Transform btn in bar)
                    {
                        btn.GetComponent<Toggle>().isOn = false;
                    }
                    tggroup.allowSwitchOff = false;
                }
                secondBar.gameObject.SetActive(false);
                // Also hides the close button, so whoever opens the bar again has to show it.
                secondBar.Find("CloseBtn").gameObject.SetActive(false);
            });

			firstBar.gameObject.SetActive(true);
			firstBar.DOKill();
			AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.9f);
			firstBar.DOAnchorPosX(85, 0.4f).SetDelay(0.9f).SetEase(Ease.OutBack).OnComplete(()=>
            {
				BlockLayer.Remove();
                // Only when the set just closed is the first one in SecondIcons does the game view
                // get OnRetinaConfirm.
                if (m_SecondContent.GetChild(0) == SecondIcons[0])
                {
                    LevelPageManager.Instance.gameViewController.OnRetinaConfirm();
                }
            });
        }

        void ClearSecondBarContent()
        {
            // Only child 0 is parked; it goes back under this transform, far off-screen at 2000,
            // 2000, and is deactivated.
            if (m_SecondContent.childCount > 0)
            {
                RectTransform bar = m_SecondContent.GetChild(0) as RectTransform;
                bar.SetParent(transform);
                bar.anchoredPosition = new Vector2(2000, 2000);
                bar.gameObject.SetActive(false);
            }
        }
    }
}
