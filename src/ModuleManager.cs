using UnityEngine;

/// <summary>
/// Keeps which module (page) the player is in, and shows the banner on entering when asked.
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

	/// <summary>The module entered last.</summary>
	public string currentModule { get; private set; }

	public void EnterModule(string moduleName, bool showAds)
	{
		currentModule = moduleName;
		if (showAds)
		{
			AdsManager.Instance.ShowAds(AdType.Banner);
		}
	}
}
