/*
 * Loads the launch scene and the map page with command scripts and checks their state and log
 * lines. This covers frame rate and touch settings, store product ids per platform, the delayed
 * audio volume, the home page and its loading overlay. It also covers which map nodes are locked
 * for a saved map level, the one-time unlock animation, and the rating popup that depends on the
 * level-complete count.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 6: the launch (store ids, restore, audio, the home page) and the map (nodes, unlock, rating).
/// </summary>
public class LaunchMapTests : Play
{
	[Fact]
	public void LaunchSetsTheStoreAndBringsTheHomePage()
	{
		AudioListener.volume = 0.5f;
		Run("load Launch\nwait 0.05");
		Assert.Equal(60, Application.targetFrameRate);
		Assert.False(Input.multiTouchEnabled);
		Assert.Equal(new[] { "ios.full_version", "ios.all_content", "ios.all_level", "ios.no_ads" },
			new[] { UnlockManager.full_version, UnlockManager.all_content, UnlockManager.all_level, UnlockManager.no_ads });
		// The volume set before the load stays in place for at least 0.05 seconds and reads 1 by
		// 0.15 seconds.
		Assert.Equal(0.5f, AudioListener.volume);
		Run("wait 0.1");
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal(0.8f, AudioManager.Instance.bgMusicVolume);
		Assert.True(Printed("[scene] HomePage"));
		Run("wait 1.8");
		Assert.NotNull(Find("Loading"));
		Run("wait 0.3");
		Assert.Null(Find("Loading"));
	}

	[Theory]
	[InlineData(32, "gp.")]
	[InlineData(7, "amazon.")]
	public void AndroidRestoresItsOwnStoresIdsAndTheLockOpens(int storeCode, string prefix)
	{
		Application.platform = RuntimePlatform.Android;
		// The Android store is chosen by the platformCode static; each InlineData pairs a code
		// with the id prefix that the restored purchase must use.
		Host.JavaStatics["platformCode"] = storeCode;
		Plugins.NativeStore.MarkPaidForTest(prefix + "all_level");
		Run("load Launch\nwait 2.1\nload Level3\nwait 0.5");
		Assert.Null(Find("IapPopUp"));
		Assert.True(Printed("[audio] play Story/StartStory/1"));
	}

	[Fact]
	public void SavedAudioOffMutesTheListener()
	{
		PlayerPrefs.SetInt("audio", 0);
		Run("load Launch\nwait 2.1\nload Level1\nwait 0.5");
		Assert.Equal(0f, AudioListener.volume);
		// With audio saved off, the listener is muted and no audio line is logged at all.
		Assert.DoesNotContain(Host.Printed, line => line.StartsWith("[audio]"));
	}

	[Fact]
	public void MapOpensNodesUpToTheMapLevel()
	{
		UnlockManager.instance.SetMapLevel(4);
		Run("load MapPage");
		foreach (string node in new[] { "Level1", "Level3", "Level4", "Level5", "Level6" })
		{
			// With map level 4, only Level5 and Level6 keep their lock shown.
			Assert.Equal(node == "Level5" || node == "Level6", Find(node + "/Lock").activeSelf);
		}
		Run("tap Level5\nwait 1");
		Assert.Null(Find("Loading"));
		// A locked node ignores the tap: no loading overlay appears and no scene is loaded.
		Assert.False(Printed("[scene] Level5"));
		Run("tap Level1\nwait 1");
		Assert.True(Printed("[scene] Level1"));
	}

	[Fact]
	public void FinishedLevelsNodeUnlocksOnce()
	{
		UnlockManager.instance.SetMapLevel(4);
		// UnlockedMap in sharedData makes the map animate Level4's lock away once; a second load
		// shows it open with no shiny sound.
		GamePageManager.sharedData["UnlockedMap"] = 4;
		Run("load MapPage");
		Assert.True(Find("Level4/Lock").activeSelf);
		Run("wait 1.5");
		Assert.False(Find("Level4/Lock").activeSelf);
		Assert.True(Printed("[audio] play UI/shiny"));
		Host.Printed.Clear();
		Run("load MapPage\nwait 1.5");
		Assert.False(Find("Level4/Lock").activeSelf);
		Assert.False(Printed("[audio] play UI/shiny"));
	}

	[Fact]
	public void RatingPopupOnEveryThirdLevelUntilRated()
	{
		// The map is loaded at completion counts 0 through 6, and the popup appears only at 3 and
		// 6; the count is saved after each check.
		for (int count = 0; count <= 6; count++)
		{
			Run("load MapPage\nwait 0.5");
			Assert.Equal(count == 3 || count == 6, Find("RateUsPopUp") != null);
			UnlockManager.instance.SaveLvCompleteCount();
		}
		Run("tap RateBtn\nwait 0.5");
		Assert.True(UnlockManager.instance.GetRateused());
		Assert.True(Printed("[store] rating page"));
		Assert.Null(Find("RateUsPopUp"));
		// The loop saved seven times, and these two saves bring the count to 9, a multiple of
		// three, yet no popup appears because the game is rated.
		UnlockManager.instance.SaveLvCompleteCount();
		UnlockManager.instance.SaveLvCompleteCount();
		Run("load MapPage\nwait 0.5");
		Assert.Null(Find("RateUsPopUp"));
	}
}
