using System.Linq;
using UnityEngine;
using Xunit;
using Shop = IapPopUp.IapShopType;

/// <summary>
/// Issue 12: the level lock, locked tools and icons, what a purchase unlocks, keeping and
/// restoring bought products, and the banner. No scene locks a tool, so a test sets the
/// inspector's lock on the one it taps.
/// </summary>
public class PurchaseTests : Play
{
	static IapPopUp Popup() => Find("IapPopUp")?.GetComponent<IapPopUp>();

	static UIToolCompleteCheck LockTool(string name, Shop shop)
	{
		var tool = Find(name).GetComponent<UIToolCompleteCheck>();
		tool.isLocked = true;
		tool.iapShopType = shop;
		return tool;
	}

	[Fact]
	public void LockedLevelAsksForAllLevelsAndGoesBackToTheMapUnbought()
	{
		Run("load Level3\nwait 0.5");
		Assert.Equal(Shop.Full_Level, Popup().shopType);
		Run("tap IapPopUp/BuyBtn\nwait 1");
		Assert.True(Printed("[store] buy " + UnlockManager.all_level + ": unpaid"));
		Assert.NotNull(Popup());
		Assert.False(UnlockManager.instance.GetUnlockAllLevel());
		Assert.DoesNotContain(Host.Printed, line => line.StartsWith("[audio] play Story/"));
		Run("tap IapPopUp/CloseBtn\nwait 1.5");
		Assert.True(Printed("[scene] MapPage"));
	}

	[Fact]
	public void LockedToolShowsTheIapPopupForItsProduct()
	{
		Run("load Level1\nwait 0.5\ntap SkipBtn\nwait 3");
		LockTool("BookTool", Shop.Full_Content);
		Run("tap BookTool\nwait 0.5");
		Assert.Equal(Shop.Full_Content, Popup().shopType);
		Assert.Null(Find("JigsawBookPopup"));
	}

	[Fact]
	public void BuyingAllLevelsOpensTheLockAndUnlocksOnlyLevelTools()
	{
		Run("load Level5\nwait 0.5");
		var levelTool = LockTool("LetterIcon", Shop.Full_Level);
		var contentTool = LockTool("PerfumeIcon", Shop.Full_Content);
		Plugins.NativeStore.MarkPaidForTest(UnlockManager.all_level);
		Run("tap IapPopUp/BuyBtn\nwait 1");
		Assert.True(Printed("[store] buy " + UnlockManager.all_level + ": paid"));
		Assert.Null(Popup());
		Assert.False(levelTool.isLocked);
		Assert.True(contentTool.isLocked);
		Assert.Contains(Host.Printed, line => line.StartsWith("[audio] play Story/"));
	}

	[Fact]
	public void AllContentUnlocksEverySecondBarIcon()
	{
		Run("load Level4");
		var icons = Find("Retina").GetComponentsInChildren<ToolIconButton>(true);
		Assert.True(icons.Last().isLocked);
		Plugins.NativeStore.MarkPaidForTest(UnlockManager.all_content);
		UnlockManager.instance.Init();
		Assert.Equal(3, icons.Count(icon => !icon.isLocked));
	}

	[Fact]
	public void TheLaunchRestoresWhatTheStoreHoldsAndTheLockOpens()
	{
		Run("load Launch\nwait 2.1");
		Plugins.NativeStore.MarkPaidForTest("ios.all_level");
		Run("load Level3\nwait 0.5\ntap IapPopUp/BuyBtn");
		Host.Reset();
		Scenes.Register();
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
		Assert.True(UnlockManager.instance.GetUnlockAllContent() && UnlockManager.instance.GetUnlockAllLevel() && UnlockManager.instance.GetUnlockNoAds());
		Run("load Level3\nwait 0.5");
		Assert.Null(Popup());
		Assert.False(Printed("[ads] Banner shown"));
	}

	[Fact]
	public void BannerOnEnteringALevelOrTheFinaleUntilAdsAreBought()
	{
		Run("load Level1\nwait 0.1");
		Assert.True(Printed("[ads] Banner shown"));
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
