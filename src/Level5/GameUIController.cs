/*
 * Drives the in-game UI bars and the hint hand with DOTween. Awake finds the buttons, bars and
 * hints by name and hides both bars and every icon set. ShowUI slides the first bar and its
 * buttons in. ShowSecondBar moves one icon set into the second bar's scroll content and swaps the
 * bars. HideSecondBar clears that set's toggles and brings the first bar back. BlockLayer stops
 * input while these timed moves run.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Random = UnityEngine.Random;

namespace Level5
{
public class GameUIController : MonoBehaviour
{
	///----Auto set
	[HideInInspector]public RectTransform btnHome;
	[HideInInspector]public RectTransform btnStore;
	[HideInInspector]public RectTransform btnMoregame;
	[HideInInspector]public RectTransform firstBar;
	[HideInInspector]public RectTransform secondBar;
	[HideInInspector]public RectTransform handTip;
	[HideInInspector] public RectTransform handClickTip;
	private RectTransform m_SecondContent;
	private Sequence       m_HandTipQue;

	/// <summary>
	/// 需要设置
	/// </summary>
	public RectTransform[] SecondIcons;

	private void Awake()
	{
		// GameObject.Find searches the whole scene, while transform.Find searches only under this
		// object. If a name is missing, the call chain throws here.
		btnHome       = GameObject.Find("HomeBtn").GetComponent<RectTransform>();
		btnStore      = GameObject.Find("StoreBtn").GetComponent<RectTransform>();
		btnMoregame   = GameObject.Find("MoreBtnInGame").GetComponent<RectTransform>();
		firstBar      = GameObject.Find("FirstBar").GetComponent<RectTransform>();
		secondBar     = transform.Find("Left_Anchor/SecondBar").GetComponent<RectTransform>();
		handTip       = transform.Find("HandUITip").GetComponent<RectTransform>();
		handClickTip  = transform.Find("HandClickTip").GetComponent<RectTransform>();
		m_SecondContent = secondBar.Find("ScrollBar/Viewport/Content") as RectTransform;

		firstBar.gameObject.SetActive(false);
		secondBar.gameObject.SetActive(false);
		foreach (var second in SecondIcons)
		{
			second.gameObject.SetActive(false);
		}
	}

	#region Icons
    public void UnlockToolsAndDecoras()
    {
        foreach (var second in SecondIcons)
        {
            UnlockToolIcons(second);
        }
    }
    /// <summary>
    /// Skips a null or destroyed icon set. Passing true includes inactive buttons.
    /// </summary>
    private void UnlockToolIcons(Transform icons)
    {
        if (icons)
        {
            var toolIcons = icons.GetComponentsInChildren<ToolIconButton>(true);
            foreach (var toolIcon in toolIcons)
            {
                toolIcon.Unlock();
            }
        }
    }

	public void UnlockLevels()
	{
		// Includes inactive tools, but unlocks only those of type Full_Level.
		var tools = firstBar.GetComponentsInChildren<BaseTool>(true);
		foreach (var tool in tools)
		{
			if(tool.iapShopType == IapPopUp.IapShopType.Full_Level)
				tool.Unlock();
		}
	}

	#endregion

	#region Hand Tips

	public void HideHandTip()
	{
		// Kill ends the endless loop that ShowHandTip starts.
		m_HandTipQue.Kill();
		handTip.gameObject.SetActive(false);
	}
	public void ShowDragToolHandTip(Vector3 toolPos)
	{
		// The hand slides 2 units to the right of the tool. One loop takes 0.2 + 0.7 + 0.2 + 0.2 =
		// 1.3 seconds.
		ShowHandTip(toolPos, new Vector3(toolPos.x + 2.0f, toolPos.y, toolPos.z), 0.7f);
	}

	public void ShowHandTip(Vector3 startPos, Vector3 endPos, float during)
	{
		// Killing the old sequence first keeps only one loop running on the hand.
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
		// -1 loops forever, restarting from startPos each time; only Kill stops it.
		m_HandTipQue.SetLoops(-1, LoopType.Restart);
		m_HandTipQue.Play();
	}

	#endregion

	#region UIbarAnimation

	public IEnumerator ShowUI(float delay=0)
	{
		BlockLayer.Show("BlockLayer2");
		////First Bar
		firstBar.gameObject.SetActive(true);
		// Shifts children 1 to 6 left by 200 and leaves child 0 in place. The later loop slides
		// each one back by 200, 0.1 seconds apart.
		for (var i = 1; i < firstBar.childCount && i < 7; i++)
		{
			var child = firstBar.GetChild(i) as RectTransform;
			var pos = child.anchoredPosition;
			pos.x -= 200;
			child.anchoredPosition = pos;

		}

		yield return new WaitForSeconds(0.4f);
		AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
		// The coroutine continues only once the bar has reached x 85.
		yield return firstBar.DOAnchorPosX(85, 0.4F).SetEase(Ease.OutBack).WaitForCompletion();

		yield return new WaitForSeconds(0.05f);
		for (var i = 1; i < firstBar.childCount && i < 7; i++)
		{
			var child = firstBar.GetChild(i) as RectTransform;
			child.DOAnchorPosX(child.anchoredPosition.x + 200, 0.25F).SetEase(Ease.OutBack);
			AudioManager.Instance.PlaySoundEffect("UI/button_common");
			yield return new WaitForSeconds(0.1f);
		}

		// Input is freed before the top buttons drop to y -60, each 0.1 seconds after the last.
		BlockLayer.Remove();

		yield return new WaitForSeconds(0.25f);
		AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
		btnStore.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack);
		btnHome.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack).SetDelay(0.1f);
		btnMoregame.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack).SetDelay(0.2f);
		AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.2f);
	}

	#region FirstBar

	public void ShowFirstBar()
	{
		firstBar.gameObject.SetActive(true);
		firstBar.DOKill();
		AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
		firstBar.DOAnchorPosX(90, 0.4f).SetEase(Ease.OutBack);
	}

	public void HideFirstBar()
	{
		firstBar.DOKill();
		AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
		firstBar.DOAnchorPosX(-90, 0.4f).SetEase(Ease.InBack).OnComplete(() =>
		{
			firstBar.gameObject.SetActive(false);
		});
	}

	#endregion

	#region SecondBar
	public void ShowSecondBar(int index)
	{
		ShowSecondBar(SecondIcons[index]);
	}

	/// <summary>
	/// Timeline: the first bar leaves between 0.4 and 0.8 seconds. The second bar arrives between 1
	/// and 1.4 seconds, when input is freed. The icon set then rises from half its height to 0 over
	/// 0.75 seconds.
	/// </summary>
	public void ShowSecondBar(RectTransform bar)
	{
		BlockLayer.Show("BlockLayer2");
		ClearSecondBarContent();
		firstBar.DOKill();
		AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.4f);
		firstBar.DOAnchorPosX(-90, 0.4f).SetEase(Ease.InBack).SetDelay(0.4f).OnComplete(() =>
		{
			firstBar.gameObject.SetActive(false);
		});
		secondBar.gameObject.SetActive(true);
		bar.gameObject.SetActive(true);
		bar.SetParent(m_SecondContent);
		// SetParent keeps world scale by default, so local scale is reset to one.
		bar.localScale = Vector3.one;
		bar.anchoredPosition = new Vector2(0, bar.sizeDelta.y * 0.5f);

		// Sizes the scroll content to the set's height.
		m_SecondContent.sizeDelta     = new Vector2(m_SecondContent.sizeDelta.x, bar.sizeDelta.y);
		m_SecondContent.anchoredPosition = Vector2.zero;

		secondBar.DOKill();
		AudioManager.Instance.PlaySoundEffect("UI/RopeSwing",1, 1);
		secondBar.DOAnchorPosX(85, 0.4F).SetEase(Ease.OutBack).SetDelay(1).OnComplete(() =>
		{
			BlockLayer.Remove();
		});
		bar.DOKill();
		bar.DOAnchorPosY(0, 0.75f).SetEase(Ease.InOutSine).SetDelay(1.4f);
	}

	public void HideSecondBar()
	{
		BlockLayer.Show("BlockLayer2");
		secondBar.DOKill();
		AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.4f);
		secondBar.DOAnchorPosX(-120, 0.4f).SetEase(Ease.InBack).SetDelay(0.4f).OnComplete(() =>
		{
			// Each set is expected to hold a ToggleGroup whose children are Toggles. Switch-off is
			// allowed only while the toggles are cleared, because a group that forbids it keeps
			// one toggle on.
			foreach (Transform second in m_SecondContent)
			{
				var group = second.GetComponent<ToggleGroup>();
				group.allowSwitchOff = true;
				foreach (Transform child in second)
				{
					child.GetComponent<Toggle>().isOn = false;
				}
				group.allowSwitchOff = false;
			}
			secondBar.gameObject.SetActive(false);
			secondBar.Find("CloseBtn").gameObject.SetActive(false);
		});

		firstBar.gameObject.SetActive(true);
		firstBar.DOKill();
		AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.9f);

		firstBar.DOAnchorPosX(85, 0.4F).SetEase(Ease.OutBack).SetDelay(0.9f).OnComplete(() =>
        {
            // Closing confirms the ribbon only when the set shown is SecondIcons[0].
            if (m_SecondContent.GetChild(0) == SecondIcons[0])
            {
                LevelPageManager.Instance.gameViewController.OnRibbonConfirm();
            }
            BlockLayer.Remove();
        });
	}

	/// <summary>
	/// Moves only the first content child out: it is parked at 2000,2000 under this object and
	/// hidden, so ShowSecondBar can show it again later.
	/// </summary>
	private void ClearSecondBarContent()
	{
		if (m_SecondContent.childCount > 0)
		{
			var firstChild = m_SecondContent.GetChild(0) as RectTransform;
			firstChild.SetParent(transform);
			firstChild.anchoredPosition = new Vector2(2000, 2000);
			firstChild.gameObject.SetActive(false);
		}
	}
	#endregion

	#endregion
}
}
