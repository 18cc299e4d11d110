using System;
using UnityEngine;

/// <summary>
/// The store popup for one product. It reports once through OnResult: true when bought, false when
/// closed unbought.
/// </summary>
public class IapPopUp : BasePopUp
{
	/// <summary>
	/// One value a product: full version, all content, all levels, no ads.
	/// </summary>
	public enum IapShopType
	{
		Full_Version,
		Full_Content,
		Full_Level,
		No_Ads
	}

	public IapShopType shopType;

	/// <summary>
	/// Raised once: true after a successful purchase, false when the popup closes unbought.
	/// </summary>
	public event Action<bool> OnResult;

	private bool m_Reported;
	private bool m_Buying;

	/// <summary>
	/// Shows the "IapPopUp" prefab for the given product.
	/// </summary>
	public static IapPopUp Open(IapShopType type, Transform scaleCenter = null)
	{
		IapPopUp popup = Show<IapPopUp>("IapPopUp", scaleCenter);
		popup.shopType = type;
		return popup;
	}

	/// <summary>
	/// The store product id of a shop type, as UnlockManager holds them.
	/// </summary>
	public static string ProductId(IapShopType type)
	{
		switch (type)
		{
			case IapShopType.Full_Version: return UnlockManager.full_version;
			case IapShopType.Full_Content: return UnlockManager.all_content;
			case IapShopType.Full_Level: return UnlockManager.all_level;
			default: return UnlockManager.no_ads;
		}
	}

	public void OnBuyClick()
	{
		if (IsClosing || m_Buying)
		{
			return;
		}
		m_Buying = true;
		AudioManager.Instance.PlaySoundEffect("UI/button_common");
		UnlockManager.instance.Purchase(ProductId(shopType), ok =>
		{
			m_Buying = false;
			if (ok)
			{
				Report(true);
				Close();
			}
		});
	}

	public override void Close()
	{
		base.Close();
		Report(false);
	}

	private void Report(bool bought)
	{
		if (m_Reported)
		{
			return;
		}
		m_Reported = true;
		if (OnResult != null)
		{
			OnResult(bought);
		}
	}
}
