/*
 * Drives the in-game UI: a first bar of tools, a second bar whose scroll content shows one page
 * from SecondIcons at a time, a looping hand hint, a click hint, and three top buttons. Awake
 * finds the parts by name and hides both bars and every page, so nothing shows until ShowUI,
 * ShowFirstBar or ShowSecondBar runs. Bar changes are DOTween animations bracketed by
 * BlockLayer.Show and a later BlockLayer.Remove, either in a completion callback or at the end of
 * the coroutine. ShowSecondBar moves a page into the content, and ClearSecondBarContent parks the
 * previous one back under this object.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Level1
{
	/// <summary>
	/// 游戏界面控制脚本 游戏界面上蹦出来的UI都可以用这个调控
	/// </summary>
	public class GameUIController : MonoBehaviour
	{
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
		private RectTransform m_SecondContent;
		private Sequence m_HandTipQue;
		// 第二级媒体栏下的菜单，有几个元素就有几个
		public RectTransform[] SecondIcons;

		private void Awake ()
		{
			// GameObject.Find searches the whole scene and returns only active objects, while
			// transform.Find looks below this object; a name that is not found makes the following
			// GetComponent throw.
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
			foreach (var item in SecondIcons)
			{
				item.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// 解锁道具和装饰图层级菜单中的锁
		/// </summary>
		public void UnlockToolsAndDecoras ()
		{
			foreach (var item in SecondIcons)
			{
				UnlockToolIcons(item);
			}
		}

		private void UnlockToolIcons (Transform icons)
		{
			if (icons)
			{
				// Passing true includes inactive children, which matters because pages are kept
				// hidden until shown.
				foreach (var item in icons.GetComponentsInChildren<ToolIconButton>(true))
				{
					item.Unlock(false);
				}
			}
		}

		/// <summary>
		/// 解锁所有关卡与未来关卡
		/// </summary>
		public void UnlockLevels ()
		{
			foreach (var item in firstBar.GetComponentsInChildren<BaseTool>(true))
			{
				// Only tools whose shop type is Full_Level are unlocked here.
				if (item.iapShopType == IapPopUp.IapShopType.Full_Level)
				{
					item.Unlock();
				}
			}
		}

		public void HideHandTip ()
		{
			// Kill(false) stops the loop where it is instead of completing it.
			m_HandTipQue.Kill(false);
			handTip.gameObject.SetActive(false);
		}

		public void ShowDragToolHandTip (Vector3 toolPos)
		{
			// Drags the hint 2 units to the right of the tool over 0.7 s.
			ShowHandTip(toolPos, new Vector3(toolPos.x + 2, toolPos.y, toolPos.z), 0.7f);
		}

		public void ShowHandTip (Vector3 startPos, Vector3 endPos, float during)
		{
			m_HandTipQue.Kill(false);
			handTip.gameObject.SetActive(true);
			// Alpha is reset because the previous loop may have been killed mid-fade.
			handTip.GetComponentInChildren<Image>().color = Color.white;
			handTip.position = startPos;
			handTip.transform.SetAsLastSibling();
			// Each cycle fades in for 0.2 s, moves for during, fades out for 0.2 s and pauses for
			// 0.2 s, and SetLoops(-1) repeats it without end; for ShowDragToolHandTip one cycle is
			// 0.2 + 0.7 + 0.2 + 0.2 = 1.3 s.
			m_HandTipQue = DOTween.Sequence();
			m_HandTipQue.Append(handTip.GetComponentInChildren<Image>().DOFade(1, 0.2f));
			m_HandTipQue.Append(handTip.DOMove(endPos, during).SetEase(Ease.OutSine));
			m_HandTipQue.Append(handTip.GetComponentInChildren<Image>().DOFade(0f, 0.2f));
			m_HandTipQue.AppendInterval(0.2f);
			m_HandTipQue.SetLoops(-1);
			m_HandTipQue.Play();
		}

		public void ShowClickTip (Vector3 pos)
		{
			handClickTip.transform.position = pos;
			handClickTip.gameObject.SetActive(true);
			handClickTip.transform.SetAsLastSibling();
		}

		/// <summary>
		/// 延时弹出游戏中的主要UI
		/// </summary>
		public IEnumerator ShowUI (float delay = 0)
		{
			BlockLayer.Show("BlockLayer2");

			firstBar.gameObject.SetActive(true);

			// Children 1 to 6 are pushed 200 left so they can slide back in one by one; child 0
			// stays in place.
			for (int i = 1; i < firstBar.childCount && i < 7; i++)
			{
				RectTransform child = firstBar.GetChild(i) as RectTransform;
				Vector2 pos = child.anchoredPosition;
				pos.x -= 200;
				child.anchoredPosition = pos;
			}
			yield return new WaitForSeconds(0.4f);
			AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0f);
			yield return firstBar.DOAnchorPosX(85, 0.4f).SetEase(Ease.OutBack).WaitForCompletion();
			yield return new WaitForSeconds(0.05f);
			for (int i = 1; i < firstBar.childCount && i < 7; i++)
			{
				RectTransform child = firstBar.GetChild(i) as RectTransform;
				// Each child tweens to its current x plus 200, undoing the earlier shift, and
				// starts 0.1 s after the previous one.
				child.DOAnchorPosX(child.anchoredPosition.x + 200, 0.25f).SetEase(Ease.OutBack);
				AudioManager.Instance.PlaySoundEffect("UI/button_common", 1, 0f);
				yield return new WaitForSeconds(0.1f);
			}

			BlockLayer.Remove();
			yield return new WaitForSeconds(0.25f);
			AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0f);
			btnStore.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack);
			btnHome.DOAnchorPosY(-60, 0.2f).SetDelay(0.1f).SetEase(Ease.OutBack);
			btnMoregame.DOAnchorPosY(-60, 0.2f).SetDelay(0.2f).SetEase(Ease.OutBack);
			AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.2f);
		}

		public void ShowFirstBar ()
		{
			firstBar.gameObject.SetActive(true);
			// DOKill stops a running hide tween, so its OnComplete cannot deactivate the bar after
			// it has been shown again.
			firstBar.DOKill(false);
			AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0f);
			firstBar.DOAnchorPosX(90, 0.4f).SetEase(Ease.OutBack);
		}

		public void HideFirstBar ()
		{
			firstBar.DOKill(false);
			AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0f);
			firstBar.DOAnchorPosX(-90, 0.4f).SetEase(Ease.InBack).OnComplete(() =>
			{
				firstBar.gameObject.SetActive(false);
			});
		}

		public void ShowSecondBar (int index)
		{
			// index must lie within SecondIcons, or the array access throws.
			ShowSecondBar(SecondIcons[index]);
		}

		public void ShowSecondBar (RectTransform bar)
		{
			BlockLayer.Show("BlockLayer2");
			ClearSecondBarContent();
			firstBar.DOKill(false);
			AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.4f);
			// Timeline: the first bar leaves between 0.4 and 0.8 s, the second bar enters between
			// 1.0 and 1.4 s and lifts the block, and the page slides down between 1.4 and 2.15 s.
			firstBar.DOAnchorPosX(-90, 0.4f).SetEase(Ease.InBack).SetDelay(0.4f).OnComplete(() =>
			{
				firstBar.gameObject.SetActive(false);
			});
			secondBar.gameObject.SetActive(true);
			bar.gameObject.SetActive(true);
			bar.SetParent(m_SecondContent);
			bar.localScale = Vector3.one;
			// The page starts raised by half its height and later tweens to y 0; a page 600 tall
			// starts at y 300.
			bar.anchoredPosition = new Vector2(0, bar.sizeDelta.y * 0.5f);
			// Content height is matched to the page and scrolled back to the start.
			m_SecondContent.sizeDelta = new Vector2(m_SecondContent.sizeDelta.x, bar.sizeDelta.y);
			m_SecondContent.anchoredPosition = Vector2.zero;
			secondBar.DOKill(false);
			AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 1f);
			secondBar.DOAnchorPosX(85, 0.4f).SetEase(Ease.OutBack).SetDelay(1f)
					.OnComplete(() =>
					{
						BlockLayer.Remove();
					});
			bar.DOKill(false);
			bar.DOAnchorPosY(0, 0.75f).SetEase(Ease.InOutSine).SetDelay(1.4f);
		}

		public void HideSecondBar ()
		{
			BlockLayer.Show("BlockLayer2");
			secondBar.DOKill(false);
			AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.4f);
			secondBar.DOAnchorPosX(-120, 0.4f).SetEase(Ease.InBack).SetDelay(0.4f).OnComplete(() =>
			{
				// 将打开的菜单关闭
				foreach (Transform page in m_SecondContent)
				{
					// Every page in the content needs a ToggleGroup, and every child of a page
					// needs a Toggle. allowSwitchOff is briefly enabled because a ToggleGroup
					// otherwise forces its last active toggle back on.
					ToggleGroup group = page.GetComponent<ToggleGroup>();
					group.allowSwitchOff = true;
					foreach (Transform item in page)
					{
						item.GetComponent<Toggle>().isOn = false;
					}
					group.allowSwitchOff = false;
				}
				secondBar.gameObject.SetActive(false);
				secondBar.Find("CloseBtn").gameObject.SetActive(false);
			});
			// The first bar comes back at 0.9 s, after the second bar has left at 0.8 s, and the
			// block is lifted when it settles at 1.3 s.
			firstBar.gameObject.SetActive(true);
			firstBar.DOKill(false);
			AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.9f);
			firstBar.DOAnchorPosX(85, 0.4f).SetEase(Ease.OutBack).SetDelay(0.9f)
					.OnComplete(() =>
					{
						BlockLayer.Remove();
					});
		}

		private void ClearSecondBarContent ()
		{
			if (m_SecondContent.childCount > 0)
			{
				// Only the first child is moved out; the page goes back under this object,
				// off-screen and inactive, and SecondIcons still references it for a later
				// ShowSecondBar.
				RectTransform pageBar = m_SecondContent.GetChild(0) as RectTransform;
				// 换切菜单的时候先关闭其他菜单
				pageBar.SetParent(transform);
				pageBar.anchoredPosition = new Vector2(2000, 2000);
				pageBar.gameObject.SetActive(false);
			}
		}
	}
}
