/*
 * Drives Level4 from its lock through the opening story, the retina tool and the finish story's
 * shell game, checking the audio order and the shell states. The shell game keeps three rows of
 * shells (shellListA, B and C), each holding one pearl, and needPearNum counts the pearls still to
 * find. A pearl opens its row, while a wrong shell closes and shuffles the row.
 */
using System.Collections.Generic;
using System.Linq;
using Level4;
using UnityEngine;
using Xunit;

/// <summary>
/// Level 4 through the example's scene, behind the purchase lock: the opening story, the retina
/// tool, the finish story's shell game and the level's completion.
/// </summary>
public class Level4Tests : Play
{
	/// <summary>
	/// Buys, waits out the opening story, uses the retina tool, closes its bar and waits until the
	/// shell game is ready.
	/// </summary>
	const string Through = "tap BuyBtn\nwait 23\ntap RetinaTool\nwait 2.5\ntap Retina1\ntap CloseBtn\nwait 8";

	/// <summary>Loads the level and buys all levels at its lock.</summary>
	static void Open(string commands)
	{
		// The scene loads before the store is marked paid, so the lock popup still appears and
		// BuyBtn must be tapped.
		Run("load Level4");
		Plugins.NativeStore.MarkPaidForTest(UnlockManager.all_level);
		Run(commands);
	}

	static ShellGameController Game => Find("ShellGame").GetComponent<ShellGameController>();

	/// <summary>
	/// Uses First, so a row without a shell of the given type throws.
	/// </summary>
	static Shell Pick(List<Shell> row, ShellType type) => row.First(s => s.shellType == type);

	static void FindPearls()
	{
		foreach (var row in new[] { Game.shellListA, Game.shellListB, Game.shellListC })
		{
			// Tapping one pearl per row finds all three.
			Run("tap " + Pick(row, ShellType.Pearl).name + "\nwait 1.2");
		}
	}

	/// <summary>
	/// Returns -1 when the line was never played.
	/// </summary>
	static int Index(string line) => Host.Printed.IndexOf("[audio] play " + line);

	[Fact]
	public void PlaysLevel4BehindTheLock()
	{
		Run("load Level4");
		Assert.NotNull(Find("IapPopUp"));
		Assert.False(Find("Gaming").activeInHierarchy);
		Plugins.NativeStore.MarkPaidForTest(UnlockManager.all_level);
		Run(Through);
		FindPearls();
		Run("wait 4");
		Assert.Equal(5, UnlockManager.instance.GetUnlockMapLevel());
		Assert.Equal(1, UnlockManager.instance.GetLvCompleteCount());
		Assert.NotNull(Find("PresentPopup"));
	}

	[Fact]
	public void OpeningStoryPlaysItsStepsThenTheGameShows()
	{
		Open("tap BuyBtn\nwait 23");
		Assert.InRange(Index("Sounds/LV4/magical_hit"), Index("Story/LevelStartStory/10"), Index("Story/LevelStartStory/11"));
		Assert.InRange(Index("Sounds/LV4/lv4_2bgm"), Index("Story/LevelStartStory/14"), Index("Story/LevelStartStory/15"));
		Assert.True(Printed("[audio] play Story/LevelStartStory/19"));
		Assert.False(Printed("[audio] play Story/LevelStartStory/20"));
		Assert.Null(Find("LevelStartStory"));
		Assert.True(Find("Gaming").activeInHierarchy);
		Assert.True(Find("FirstBar").activeInHierarchy);
	}

	[Fact]
	public void SkippingTheOpeningStoryStartsTheGameMusic()
	{
		Open("tap BuyBtn\nwait 3\ntap SkipBtn\nwait 2");
		Assert.True(Printed("[audio] play Sounds/LV4/lv4_2bgm"));
		Assert.False(Printed("[audio] play Story/LevelStartStory/5"));
		Assert.Null(Find("LevelStartStory"));
		Assert.True(Find("Gaming").activeInHierarchy);
		Assert.True(Find("RetinaTool").activeInHierarchy);
	}

	[Fact]
	public void ClosingTheRetinaBarCompletesTheToolAndStartsTheFinishStory()
	{
		Open("tap BuyBtn\nwait 1\ntap SkipBtn\nwait 2\ntap RetinaTool\nwait 2.5");
		Assert.True(Find("Retina").activeInHierarchy);
		// CloseBtn only appears once a retina has been tapped.
		Assert.False(Find("CloseBtn").activeSelf);
		Run("tap Retina2");
		Assert.True(Find("CloseBtn").activeSelf);
		Run("tap CloseBtn\nwait 3.3");
		Assert.True(Find("RetinaTool").GetComponent<UIToolCompleteCheck>().Complete);
		Run("wait 1.5");
		Assert.False(Find("FirstBar").activeSelf);
		Assert.True(Printed("[audio] play Story/LevelFinishStory/1"));
		Run("wait 3");
		Assert.True(Find("ShellGame").activeInHierarchy);
		Assert.False(Game.isFinish);
		Assert.True(Printed("[audio] play Vo/85"));
		// The hint hand is placed on ShellA0 when the shell game starts.
		Assert.Equal(Find("ShellA0").transform.position, Find("HandClickTip").transform.position);
		Assert.True(Find("HandClickTip").activeSelf);
	}

	[Fact]
	public void AWrongShellClosesAndShufflesItsRowAndThePearlOpensTheRow()
	{
		Open(Through);
		var row = Game.shellListB;
		var wrong = Pick(row, ShellType.Other);
		var place = wrong.transform.position;
		// The wrong shell opens, closes 1.2 seconds later and is then moved; Vo/86 plays only a
		// few seconds after that.
		Run("tap " + wrong.name + "\nwait 1.1");
		Assert.False(Find("HandClickTip").activeSelf);
		Assert.Equal("2open", wrong.armature.animationName);
		Run("wait 1.2");
		Assert.Equal("1standby", wrong.armature.animationName);
		Run("wait 1");
		Assert.NotEqual(place, wrong.transform.position);
		Assert.False(Printed("[audio] play Vo/86"));
		Run("wait 3");
		Assert.True(Printed("[audio] play Vo/86"));
		// A wrong pick does not change the pearls still needed.
		Assert.Equal(3, Game.needPearNum);
		var pearl = Pick(row, ShellType.Pearl);
		Run("tap " + pearl.name + "\nwait 1.1");
		Assert.Contains(Host.Printed, line => line.StartsWith("[audio] play Vo/praise"));
		Assert.Equal(pearl.item.transform.position, Find("tool_small").transform.position);
		Assert.All(row, s => Assert.Equal("2open", s.armature.animationName));
		// The pearl opens every shell in its row and lowers the count from 3 to 2.
		Assert.Equal(2, Game.needPearNum);
	}
}
