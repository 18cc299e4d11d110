using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A tool-bar item that may be locked behind a purchase of its shop type. A tap on a locked tool
/// shows the IAP popup for that type; the purchase (or an earlier one) unlocks it. The child
/// "Lock", when present, shows while it is locked.
/// </summary>
public class BaseTool : MonoBehaviour, IPointerClickHandler
{
	public IapPopUp.IapShopType iapShopType;
	public bool isLocked;

	protected virtual void Awake()
	{
		ShowLock(isLocked);
	}

	protected virtual void Start()
	{
		if (isLocked && IapPopUp.IsBought(iapShopType))
		{
			Unlock();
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

	public void Unlock()
	{
		isLocked = false;
		ShowLock(false);
	}

	private void ShowLock(bool shown)
	{
		Transform lockMark = transform.Find("Lock");
		if (lockMark != null)
		{
			lockMark.gameObject.SetActive(shown);
		}
	}
}
