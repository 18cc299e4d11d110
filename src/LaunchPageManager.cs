/*
 * Runs once at startup to set a 60 fps target and single-touch input, copy the in-app purchase ids
 * for the current store into UnlockManager's static fields, and initialize UnlockManager. After a
 * 0.12 second wait it restores the saved audio volume, passes the inspector background volume to
 * AudioManager, and creates a Loading for "HomePage".
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 启动页面管理器脚本 挂载该页面
/// </summary>
public class LaunchPageManager : MonoBehaviour
{
	[Header("ios iap id")]
	public string ios_full_version = string.Empty;
	public string ios_all_content = string.Empty;
	public string ios_all_level = string.Empty;
	public string ios_no_ads = string.Empty;

	[Header("google play iap id")]
	public string gp_full_version = string.Empty;
	public string gp_all_content = string.Empty;
	public string gp_all_level = string.Empty;
	public string gp_no_ads = string.Empty;

	[Header("amazon iap id")]
	public string amazon_full_version = string.Empty;
	public string amazon_all_content = string.Empty;
	public string amazon_all_level = string.Empty;
	public string amazon_no_ads = string.Empty;

	[Header("Other")]
	[Range(0.1f, 1f)]
	public float bgVolume = 1.0f;

	private IEnumerator Start ()
	{
		Application.targetFrameRate = 60;

		Input.multiTouchEnabled = false;

		// The iOS ids are written first as the default, so every platform other than Android keeps
		// them; Trim drops stray whitespace typed in the inspector.
		UnlockManager.full_version = ios_full_version.Trim();
		UnlockManager.all_content = ios_all_content.Trim();
		UnlockManager.all_level = ios_all_level.Trim();
		UnlockManager.no_ads = ios_no_ads.Trim();

		if (Application.platform == RuntimePlatform.Android)
		{
			// A store code of 32 selects the Google Play ids; any other value selects the Amazon
			// ids.
			int ac_storeCode = AndroidHelper.getIapManagerAndroidObject().GetStatic<int>("platformCode");

			if (ac_storeCode == 32)
			{
				UnlockManager.full_version = gp_full_version.Trim();
				UnlockManager.all_content = gp_all_content.Trim();
				UnlockManager.all_level = gp_all_level.Trim();
				UnlockManager.no_ads = gp_no_ads.Trim();
			}
			else
			{
				UnlockManager.full_version = amazon_full_version.Trim();
				UnlockManager.all_content = amazon_all_content.Trim();
				UnlockManager.all_level = amazon_all_level.Trim();
				UnlockManager.no_ads = amazon_no_ads.Trim();
			}
		}

		// Init runs only after the store's ids have been assigned to the static fields.
		UnlockManager.instance.Init();

		yield return new WaitForSeconds(0.12f);
		// A missing "audio" preference reads as 1, full volume; a stored 0 mutes all audio.
		AudioListener.volume = PlayerPrefs.GetInt("audio", 1);
		AudioManager.Instance.bgMusicVolume = bgVolume;

		if (!UnlockManager.instance.GetUnlockAllContent())
		{
		}

		Loading lo = Loading.Create("HomePage", 0f);
		lo.isLaunchLoading = true;
		lo.nextDelay = 2f;
	}

}
