using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every page's scene controller. Start runs Init, unlocks what is bought, then
/// OnLoadingRemoved at once, or when the Loading that brought the scene goes.
/// </summary>
public class GamePageManager : MonoBehaviour
{
	/// <summary>Values handed from one page to the next (e.g. "UnlockedMap").</summary>
	public static Dictionary<string, object> sharedData = new Dictionary<string, object>();

	static GamePageManager current;

	protected ParticleSystem levelfinishParticle;
	public ParticleSystem quanpingParticle;
	public ParticleSystem quanpingsmallParticle;

	/// <summary>Praise voice clips, one played at random by PlayRandomSoundImmediately.</summary>
	static readonly string[] praiseSounds = { "Vo/praise1", "Vo/praise2", "Vo/praise3" };

	bool started;

	protected virtual void Start()
	{
		current = this;
		Init();
		RefreshUnlocks();
		started = true;
		if (!Loading.IsShowing)
		{
			OnLoadingRemoved();
		}
	}

	protected virtual void Init()
	{
	}

	protected virtual void OnLoadingRemoved()
	{
	}

	protected virtual void OnUnlockContents()
	{
	}

	protected virtual void OnUnlockLevels()
	{
	}

	public void PlayRandomSoundImmediately()
	{
		AudioManager.Instance.PlaySoundEffect(praiseSounds[UnityEngine.Random.Range(0, praiseSounds.Length)]);
	}

	/// <summary>
	/// The levels' purchase lock: opens at once when all levels are bought; else shows the IAP popup
	/// for all levels, opens when that purchase succeeds, and goes back to the map when the popup
	/// is closed unbought.
	/// </summary>
	protected void ShowSceneLock(string scene, Action open)
	{
		if (UnlockManager.instance.GetUnlockAllLevel())
		{
			open();
			return;
		}
		IapPopUp popup = BasePopUp.Show<IapPopUp>("IapPopUp");
		popup.shopType = IapPopUp.IapShopType.Full_Level;
		popup.OnResult += bought =>
		{
			if (this == null) return;
			if (bought) open();
			else Loading.Create("MapPage", 0.5f);
		};
	}

	void RefreshUnlocks()
	{
		if (UnlockManager.instance.GetUnlockAllContent()) OnUnlockContents();
		if (UnlockManager.instance.GetUnlockAllLevel()) OnUnlockLevels();
	}

	/// <summary>After a purchase or restore: the running page unlocks what is now bought.</summary>
	internal static void RefreshCurrentUnlocks()
	{
		if (current != null && current.started) current.RefreshUnlocks();
	}

	/// <summary>Called by the Loading when it goes; a page not yet started runs it from Start.</summary>
	internal static void NotifyLoadingRemoved()
	{
		if (current != null && current.started) current.OnLoadingRemoved();
	}
}
