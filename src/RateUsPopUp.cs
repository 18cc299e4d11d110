using UnityEngine;

/// <summary>
/// Asks for a rating: rating marks it used (so the map stops asking) and opens the store's rating
/// page.
/// </summary>
public class RateUsPopUp : BasePopUp
{
	public void OnRateClick()
	{
		if (IsClosing)
		{
			return;
		}
		UnlockManager.instance.SetRateused();
		Plugins.NativeRating.Open();
		Close();
	}
}
