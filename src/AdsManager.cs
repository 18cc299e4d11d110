using UnityEngine;
using Plugins;

/// <summary>
/// Hands the ad network the ads the game asks for; nothing is shown once ads are bought off.
/// </summary>
public class AdsManager : MonoBehaviour
{
	static AdsManager _instance;

	public static AdsManager Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("AdsManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<AdsManager>();
			}
			return _instance;
		}
	}

	public void ShowAds(AdType type)
	{
		if (PluginManager.Instance.IsAdRemovedByIAP)
		{
			return;
		}
		switch (type)
		{
			case AdType.Banner:
				NativeAds.ShowBanner();
				break;
		}
	}
}
