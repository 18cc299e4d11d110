using System;
using System.Collections.Generic;
using UnityEngine;
using Plugins;

/// <summary>
/// Progress, kept in PlayerPrefs: the map level (starts at 1, only moves up), the completed-level
/// count and whether rating was used. Bought product ids are held in memory only, as the store
/// answers them (a purchase in this run, or Init's restore at launch).
/// </summary>
public class UnlockManager : MonoBehaviour
{
	/// <summary>Store product ids; the launch page sets them for the platform's store.</summary>
	public static string full_version = "full_version";
	public static string all_content = "all_content";
	public static string all_level = "all_level";
	public static string no_ads = "no_ads";

	const string MapLevelKey = "MapLevel";
	const string CompleteCountKey = "LvCompleteCount";
	const string RateKey = "Rateused";

	static UnlockManager _instance;

	readonly HashSet<string> bought = new HashSet<string>();

	public static UnlockManager instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("UnlockManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<UnlockManager>();
			}
			return _instance;
		}
	}

	/// <summary>Asks the store to restore the four products; each one restored is kept.</summary>
	public void Init()
	{
		string[] ids = { full_version, all_content, all_level, no_ads };
		NativeStore.Restore(ids, (id, ok) =>
		{
			if (ok) KeepBought(id);
		});
	}

	public bool GetUnlockFullVersion()
	{
		return IsBought(full_version);
	}

	public bool GetUnlockAllContent()
	{
		return IsBought(all_content) || GetUnlockFullVersion();
	}

	public bool GetUnlockAllLevel()
	{
		return IsBought(all_level) || GetUnlockFullVersion();
	}

	public bool GetUnlockNoAds()
	{
		return IsBought(no_ads) || GetUnlockFullVersion();
	}

	/// <summary>Buys through the store; on success the id is kept and the page unlocks what it opens.</summary>
	public void Purchase(string productId, Action<bool> done)
	{
		if (string.IsNullOrEmpty(productId))
		{
			done?.Invoke(false);
			return;
		}
		NativeStore.Buy(productId, (id, ok) =>
		{
			if (ok) KeepBought(id);
			done?.Invoke(ok);
		});
	}

	public int GetUnlockMapLevel()
	{
		return PlayerPrefs.GetInt(MapLevelKey, 1);
	}

	/// <summary>The map level only moves up.</summary>
	public void SetMapLevel(int level)
	{
		if (level > GetUnlockMapLevel())
		{
			PlayerPrefs.SetInt(MapLevelKey, level);
			PlayerPrefs.Save();
		}
	}

	public int GetLvCompleteCount()
	{
		return PlayerPrefs.GetInt(CompleteCountKey, 0);
	}

	/// <summary>Counts one more completed level.</summary>
	public void SaveLvCompleteCount()
	{
		PlayerPrefs.SetInt(CompleteCountKey, GetLvCompleteCount() + 1);
		PlayerPrefs.Save();
	}

	public bool GetRateused()
	{
		return PlayerPrefs.GetInt(RateKey, 0) == 1;
	}

	public void SetRateused()
	{
		PlayerPrefs.SetInt(RateKey, 1);
		PlayerPrefs.Save();
	}

	bool IsBought(string productId)
	{
		return !string.IsNullOrEmpty(productId) && bought.Contains(productId);
	}

	void KeepBought(string productId)
	{
		if (string.IsNullOrEmpty(productId)) return;
		bought.Add(productId);
		GamePageManager.RefreshCurrentUnlocks();
	}
}
