using UnityEngine;

/// <summary>
/// The native plugins' state as the game asks for it.
/// </summary>
public class PluginManager : MonoBehaviour
{
	static PluginManager _instance;

	public static PluginManager Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("PluginManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<PluginManager>();
			}
			return _instance;
		}
	}

	/// <summary>True when no_ads or the full version is bought.</summary>
	public bool IsAdRemovedByIAP
	{
		get { return UnlockManager.instance.GetUnlockNoAds(); }
	}
}
