using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A tool-bar item that may be locked behind a purchase of its shop type. A tap on a locked tool
/// shows the IAP popup for that type; the purchase unlocks it (an earlier one, the page at its
/// start). The child "Lock", when present, shows while it is locked.
/// </summary>
public class BaseTool : MonoBehaviour, IPointerClickHandler
{
	public IapPopUp.IapShopType iapShopType;
	public bool isLocked;

	protected virtual void Awake()
	{
		OnLockChanged();
		Transform lockMark = transform.Find("Lock");
		if (lockMark != null)
		{
			lockMark.gameObject.SetActive(isLocked);
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (isLocked)
		{
			IapPopUp.Open(iapShopType, transform).OnResult += bought =>
			{
				if (bought)
				{
					Unlock();
				}
			};
			return;
		}
		OnToolClick();
	}

	/// <summary>
	/// A tap on the unlocked tool; a plain BaseTool only holds the lock, so it has nothing to do.
	/// </summary>
	protected virtual void OnToolClick()
	{
	}

	/// <summary>
	/// Runs when the lock is set up or lifted.
	/// </summary>
	protected virtual void OnLockChanged()
	{
	}

	/// <summary>
	/// Lifts the lock; with anim the lock mark shrinks away instead of vanishing.
	/// </summary>
	public void Unlock(bool anim = true)
	{
		isLocked = false;
		OnLockChanged();
		Transform lockMark = transform.Find("Lock");
		if (lockMark == null || !lockMark.gameObject.activeSelf)
		{
			return;
		}
		if (anim)
		{
			Vector3 scale = lockMark.localScale;
			lockMark.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
			{
				lockMark.gameObject.SetActive(false);
				lockMark.localScale = scale;
			});
		}
		else
		{
			lockMark.gameObject.SetActive(false);
		}
	}
}
