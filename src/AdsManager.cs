using UnityEngine;
using Plugins;

/// <summary>
/// Hands the ad network the ads the game asks for; callers ask only while ads are not bought off.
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
		switch (type)
		{
			case AdType.Banner:
				NativeAds.ShowBanner();
				break;
		}
	}
}
