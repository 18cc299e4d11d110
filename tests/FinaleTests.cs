/*
 * Drives the finale scene with command scripts passed to Run, then checks scene objects found by
 * name and the lines in Host.Printed. Each test first opens the purchase lock, either through
 * Unlock or by marking the products paid and calling Init before the load. It then waits through
 * the story, taps Next and follows the closing lines until the scene changes to the map.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The finale (scene Level6) behind its purchase lock: the story, the closing lines, their skip
/// and the way back to the map.
/// </summary>
public class FinaleTests : Play
{
	/// <summary>Loads the finale and buys all levels in its lock popup.</summary>
	static void Unlock()
	{
		Run("load Level6");
		// The store is marked paid after the load but before BuyBtn is tapped, so the tap in the
		// lock popup completes the purchase.
		Plugins.NativeStore.MarkPaidForTest(UnlockManager.all_level);
		Run("tap BuyBtn");
	}

	static int Count(string line)
	{
		// Only exact matches are counted, so a log line with extra text is not included.
		return Host.Printed.Count(l => l == line);
	}

	[Fact]
	public void TheFinalePlaysBehindTheLockAndEndsOnTheMap()
	{
		Unlock();
		// Five seconds covers the story up to the Next button, and the sixteen after Next cover
		// the closing lines and the move to the map.
		Run("wait 5\ntap Next\nwait 16");
		Assert.True(Printed("[audio] play Story/Level6Story/4"));
		Assert.True(Printed("[audio] play Sounds/LV6/next5"));
		Assert.True(Printed("[scene] MapPage"));
		Assert.Equal(1, UnlockManager.instance.GetLvCompleteCount());
	}

	[Fact]
	public void TheStoryEndsOnTheNextButtonAndSkipAllGoesStraightThere()
	{
		Unlock();
		Run("wait 1.5");
		Assert.True(Printed("[audio] play Story/Level6Story/2"));
		Assert.False(Find("BlockLayer2").activeSelf);
		Assert.False(Find("Next").activeSelf);
		Run("tap SkipBtn\nwait 3");
		Assert.False(Printed("[audio] play Story/Level6Story/3"));
		Assert.False(Find("SkipBtn").activeSelf);
		Assert.False(Find("BottomText").activeSelf);
		Assert.True(Find("Next").activeSelf);
		Assert.False(Printed("[scene] MapPage"));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TheClosingLinesTypeFiveLinesThenTheBannerAndTheMap(bool adsRemoved)
	{
		if (adsRemoved)
		{
			// Both products are marked paid and Init runs before Level6 loads, so the lock is
			// already open and no BuyBtn tap is needed.
			Plugins.NativeStore.MarkPaidForTest(UnlockManager.no_ads);
			Plugins.NativeStore.MarkPaidForTest(UnlockManager.all_level);
			UnlockManager.instance.Init();
			Run("load Level6");
		}
		else
		{
			Unlock();
		}
		Run("wait 5\ntap Next\nwait 1");
		Assert.False(Find("NextBG").activeSelf);
		Run("wait 1");
		Assert.True(Find("NextBG").activeSelf);
		Assert.True(Printed("[audio] play Sounds/LV6/type"));
		Run("wait 1.5");
		Assert.StartsWith("Here is a magical book", Find("NextText").GetComponent<Text>().text);
		// Typing advances the display by -768 per line, so five lines end at 5 × -768 = -3840.
		Assert.Equal(-768, ((RectTransform)Find("NextDisplay").transform).anchoredPosition.x, 1);
		Run("wait 8");
		Assert.True(Printed("[audio] stop Sounds/LV6/type"));
		Assert.Equal(-3840, ((RectTransform)Find("NextDisplay").transform).anchoredPosition.x, 1);
		// Without no_ads the banner is shown twice; with no_ads it is never shown.
		Assert.Equal(adsRemoved ? 0 : 2, Count("[ads] Banner shown"));
		Assert.False(Printed("[scene] MapPage"));
		Run("wait 3");
		Assert.Equal(-60, ((RectTransform)Find("HomeBtn").transform).anchoredPosition.y, 1);
		Assert.Equal(1, UnlockManager.instance.GetLvCompleteCount());
		Run("wait 1");
		Assert.True(Printed("[scene] MapPage"));
	}

	[Fact]
	public void SkipNextEndsTheStoryOnceAndStopsTheSoundASecondLater()
	{
		Unlock();
		Run("wait 5\ntap Next\nwait 3\ntap SkipNextBtn");
		// The log length is taken after the first skip so that the final check looks only at later
		// lines.
		int skip = Host.Printed.Count;
		Run("tap SkipNextBtn\nwait 0.9");
		// A second tap inside the skip window is logged once as blocked, and the typing sound
		// stops about a second after the first tap.
		Assert.Equal(1, Count("[input] tap SkipNextBtn blocked"));
		Assert.False(Printed("[audio] stop Sounds/LV6/type"));
		Run("wait 0.2");
		Assert.True(Printed("[audio] stop Sounds/LV6/type"));
		Run("wait 2.5");
		Assert.True(Printed("[scene] MapPage"));
		Assert.DoesNotContain(Host.Printed.Skip(skip), line => line.StartsWith("[audio] play Sounds/LV6/"));
		Assert.Equal(1, UnlockManager.instance.GetLvCompleteCount());
	}
}
