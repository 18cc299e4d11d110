/*
 * Drives scenes with Run scripts of load, tap and wait steps, then checks the popup's shop type,
 * the icons' lock flags and the lines the host printed. Purchases are faked with
 * Plugins.NativeStore.MarkPaidForTest, either before a buy tap or before
 * UnlockManager.instance.Init is called again. Each test sets the store state before the scene
 * load or Init that must see it.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Shop = IapPopUp.IapShopType;

/// <summary>
/// The level lock, the locked icons, what a purchase unlocks, restoring bought products at
/// launch, and the banner.
/// </summary>
public class PurchaseTests : Play
{
	/// <summary>
	/// Returns null when no IapPopUp object exists, which the tests use to assert that the popup
	/// has closed.
	/// </summary>
	static IapPopUp Popup() => Find("IapPopUp")?.GetComponent<IapPopUp>();

	[Fact]
	public void LockedLevelAsksForAllLevelsAndGoesBackToTheMapUnbought()
	{
		Run("load Level3\nwait 0.5");
		Assert.Equal(Shop.Full_Level, Popup().shopType);
		Run("tap IapPopUp/BuyBtn\nwait 1");
		// An unpaid buy leaves the popup open, and no story audio starts behind it.
		Assert.True(Printed("[store] buy " + UnlockManager.all_level + ": unpaid"));
		Assert.NotNull(Popup());
		Assert.DoesNotContain(Host.Printed, line => line.StartsWith("[audio] play Story/"));
		Run("tap IapPopUp/CloseBtn\nwait 1.5");
		Assert.True(Printed("[scene] MapPage"));
	}

	[Fact]
	public void ALockedIconShowsTheIapPopupForItsProductAndBuyingAllLevelsLeavesItLocked()
	{
		Run("load Level4");
		// Marking the product paid before the tap makes the buy succeed, so the popup closes and
		// the level's start story plays.
		Plugins.NativeStore.MarkPaidForTest(UnlockManager.all_level);
		Run("tap IapPopUp/BuyBtn\nwait 1");
		Assert.True(Printed("[store] buy " + UnlockManager.all_level + ": paid"));
		Assert.Null(Popup());
		Assert.True(Printed("[audio] play Story/LevelStartStory/1"));
		Run("tap SkipBtn\nwait 2\ntap RetinaTool\nwait 2.5\ntap Retina3\nwait 0.5");
		// all_level does not cover tools, so Retina3 stays locked and opens a Full_Content popup
		// without a close button.
		Assert.Equal(Shop.Full_Content, Popup().shopType);
		Assert.True(Find("Retina3").GetComponent<ToolIconButton>().isLocked);
		Assert.False(Find("CloseBtn").activeSelf);
	}

	[Fact]
	public void AllContentUnlocksEverySecondBarIcon()
	{
		Run("load Level4");
		var icons = Find("Retina").GetComponentsInChildren<ToolIconButton>(true);
		Assert.True(icons.Last().isLocked);
		Plugins.NativeStore.MarkPaidForTest(UnlockManager.all_content);
		// Init is rerun so that the purchase reaches icons that were already built.
		UnlockManager.instance.Init();
		Assert.Equal(3, icons.Count(icon => !icon.isLocked));
	}

	[Fact]
	public void TheLaunchRestoresWhatTheStoreHoldsAndTheLockOpens()
	{
		// Only the store's record counts: the launch restores this product, while the PlayerPrefs
		// lines in the next test open nothing.
		Plugins.NativeStore.MarkPaidForTest("ios.all_level");
		Run("load Launch\nwait 2.1\nload Level3\nwait 0.5");
		Assert.Null(Popup());
		Assert.True(Printed("[audio] play Story/StartStory/1"));
	}

	[Fact]
	public void ASavedPurchaseLineOpensNoLock()
	{
		PlayerPrefs.SetInt("Bought_all_level", 1);
		PlayerPrefs.SetInt("Bought_ios.all_level", 1);
		Run("load Launch\nwait 2.1\nload Level3\nwait 0.5");
		Assert.Equal(Shop.Full_Level, Popup().shopType);
		Assert.False(Printed("[audio] play Story/StartStory/1"));
	}

	[Fact]
	public void FullVersionCountsAsEverything()
	{
		Plugins.NativeStore.MarkPaidForTest(UnlockManager.full_version);
		UnlockManager.instance.Init();
		Run("load Level4\nwait 0.5");
		Assert.Null(Popup());
		Assert.False(Printed("[ads] Banner shown"));
		Assert.All(Find("Retina").GetComponentsInChildren<ToolIconButton>(true), icon => Assert.False(icon.isLocked));
	}

	[Fact]
	public void BannerOnEnteringALevelOrTheFinaleUntilAdsAreBought()
	{
		Run("load Level1\nwait 0.1");
		Assert.True(Printed("[ads] Banner shown"));
		// Clearing the log lets the next check see only Level6's output.
		Host.Printed.Clear();
		Run("load Level6\nwait 0.1");
		Assert.True(Printed("[ads] Banner shown"));
		Host.Printed.Clear();
		Plugins.NativeStore.MarkPaidForTest(UnlockManager.no_ads);
		UnlockManager.instance.Init();
		Run("load Level1\nwait 0.1\nload Level6\nwait 0.1");
		Assert.False(Printed("[ads] Banner shown"));
	}
}
