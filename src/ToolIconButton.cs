using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// An icon (with a Toggle) in a second-level bar. A locked icon cannot be turned on and a tap shows
/// the IAP popup for its shop type; choosing an unlocked icon shows the bar's "CloseBtn". The child
/// "Lock", when present, shows while it is locked.
/// </summary>
public class ToolIconButton : MonoBehaviour, IPointerClickHandler
{
	public IapPopUp.IapShopType iapShopType;
	public bool isLocked;

	private void Awake()
	{
		Apply();
		Transform lockMark = transform.Find("Lock");
		if (lockMark != null)
		{
			lockMark.gameObject.SetActive(isLocked);
		}
	}

	private void Start()
	{
		if (isLocked && IapPopUp.IsBought(iapShopType))
		{
			Unlock(false);
		}
	}

	private void Apply()
	{
		Toggle toggle = GetComponent<Toggle>();
		if (toggle != null)
		{
			toggle.interactable = !isLocked;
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
		// The close button belongs to the second bar that holds this icon.
		for (Transform parent = transform.parent; parent != null; parent = parent.parent)
		{
			Transform closeBtn = parent.Find("CloseBtn");
			if (closeBtn != null)
			{
				closeBtn.gameObject.SetActive(true);
				break;
			}
		}
	}

	/// <summary>
	/// Lifts the lock; with anim the lock mark shrinks away instead of vanishing.
	/// </summary>
	public void Unlock(bool anim = true)
	{
		isLocked = false;
		Apply();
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
