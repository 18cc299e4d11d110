using UnityEngine;

/// <summary>
/// Shows the banner on entering a module (page) when asked.
/// </summary>
public class ModuleManager : MonoBehaviour
{
	static ModuleManager _instance;

	public static ModuleManager Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("ModuleManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<ModuleManager>();
			}
			return _instance;
		}
	}

	public void EnterModule(string moduleName, bool showAds)
	{
		if (showAds)
		{
			AdsManager.Instance.ShowAds(AdType.Banner);
		}
	}
}
