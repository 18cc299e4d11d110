/*
 * Plays the tap-to-fly Level3 through scripted taps and Host.Touch contacts between the player and
 * scene objects. The helpers read the level's GameViewController: active dot clones sorted by x,
 * and the stage children of stageFlow. Tests cover buying at the lock, the opening story, how taps
 * set velocity, how picked dots and passed stages are recycled ahead, failure by missing or by
 * hitting a stage, restart, and the finish with its map level and present rules.
 */
using System.Linq;
using Level3;
using UnityEngine;
using Xunit;

/// <summary>
/// Level3, the tap-to-fly game: the purchase lock, the opening story, taps and dots, the end of a
/// run and its restart, and the finish that completes the level.
/// </summary>
public class Level3Tests : Play
{
	static GameViewController View => LevelPageManager.Instance.gameViewController;

	static Rigidbody2D Body => Find("Player").GetComponent<Rigidbody2D>();

	/// <summary>
	/// Only active dot clones count, sorted left to right, so Dots[0] is always the nearest dot.
	/// </summary>
	static Transform[] Dots => View.stageFlow.Cast<Transform>().Where(t => t.name == "Dot(Clone)" && t.gameObject.activeSelf).OrderBy(t => t.position.x).ToArray();

	static Transform[] Stages => View.stageFlow.Cast<Transform>().Where(t => t.name.StartsWith("Stage")).ToArray();

	/// <summary>Buys all levels in the lock popup (the store answers paid) and waits out the opening story.</summary>
	static void StartPaid()
	{
		Plugins.NativeStore.MarkPaidForTest(UnlockManager.all_level);
		// Eleven seconds after buying covers the opening story until the game shows.
		Run("load Level3\nwait 0.5\ntap IapPopUp/BuyBtn\nwait 11");
	}

	/// <summary>Flies to each dot as it reaches the player and picks it.</summary>
	static void PickAllDots()
	{
		Run("tap ClickPanel\nwait 1.8");
		for (int i = 0; i < 5; i++)
		{
			// Each dot is touched as it reaches the player, then a tap keeps the player flying;
			// five picks finish the run.
			Run("touch Player Dot(Clone)\nwait 1.5\ntap ClickPanel");
		}
	}

	[Fact]
	public void PlaysThroughBehindTheLockToThePresent()
	{
		StartPaid();
		// A rock hit ends the first run, and the restart must still allow a full finish.
		Run("tap ClickPanel\ntouch Player Rock2\nwait 0.7\ntap RestartBtn\nwait 0.8");
		Assert.True(Printed("[audio] play Sounds/LV3/game_failed"));
		PickAllDots();
		Run("wait 7");
		Assert.True(Printed("[audio] play Story/FinishStory/1"));
		// Finishing Level3 sets the unlocked map level to 4.
		Assert.Equal(4, UnlockManager.instance.GetUnlockMapLevel());
		Assert.Equal(1, UnlockManager.instance.GetLvCompleteCount());
		Run("tap OpenBtn\nwait 1.5");
		Assert.True(Printed("[scene] MapPage"));
	}

	[Fact]
	public void TheOpeningStoryPlaysThenTheGameShows()
	{
		Run("load Level3");
		// StartGame is called directly, so the story runs without going through the lock popup.
		LevelPageManager.Instance.StartGame();
		Run("wait 5.2");
		Assert.All(Enumerable.Range(1, 5), i => Assert.True(Printed("[audio] play Story/StartStory/" + i)));
		Assert.Equal("eat", View.startStory.lv3.AnimationName);
		Assert.False(Find("Gaming").activeSelf);
		Run("wait 6");
		Assert.Null(Find("StartStory"));
		Assert.Equal(new Vector3(-1.5f, 0, 0), Find("Player").transform.localPosition);
		Assert.True(Find("ClickPanel").activeInHierarchy && Find("HandClickTip").activeSelf);
		Assert.Equal(-60, Find("HomeBtn").transform.localPosition.y, 3);
		// The first two dots start at x 2 and 5, and the nearer one shows the arrow.
		Assert.Equal(new[] { 2f, 5f }, Dots.Select(d => d.localPosition.x));
		Assert.True(Dots[0].Find("Arrow").gameObject.activeSelf);
	}

	[Fact]
	public void TapsFlyAndDotsLeadOn()
	{
		StartPaid();
		Run("tap ClickPanel");
		float jump = Body.velocity.y;
		Assert.Equal(View.gravityScale, Body.gravityScale);
		Assert.False(Find("HandClickTip").activeSelf);
		Run("wait 0.5\ntap ClickPanel");
		// A second tap sets the same upward velocity instead of adding to it.
		Assert.Equal(jump, Body.velocity.y);
		Run("wait 1.3");
		Transform dot = Dots[0];
		Host.Touch(Find("Player"), dot.gameObject);
		Assert.True(Printed("[audio] play Sounds/LV3/right1") && Find("PickParticle").GetComponent<ParticleSystem>().isPlaying);
		// A picked dot is placed dotDistance beyond the nearest remaining dot; with dots at 2 and
		// 5, the picked one moves to 5 + dotDistance.
		Assert.Equal(Dots[0].localPosition.x + View.dotDistance, dot.localPosition.x, 3);
		Assert.InRange(dot.localPosition.y, View.dotUpDown.x, View.dotUpDown.y);
		Transform first = Stages.OrderBy(s => s.localPosition.x).First();
		Run("wait 1.5\ntap ClickPanel");
		Host.Touch(Find("Player"), Dots[0].gameObject);
		Run("wait 1.2");
		// The leftmost stage, once passed, is moved into stageCache, and three stages remain 7.68
		// apart.
		Assert.Same(View.stageCache, first.parent);
		float[] row = Stages.Select(s => s.localPosition.x).OrderBy(x => x).ToArray();
		Assert.Equal(3, row.Length);
		Assert.Equal(7.68f, row[1] - row[0], 3);
		Assert.Equal(7.68f, row[2] - row[1], 3);
	}

	[Fact]
	public void MissesAndDeathAreasEndTheRunAndRestartResetsIt()
	{
		StartPaid();
		// With no further taps the player falls, the run fails within 2.6 seconds and the body
		// stops.
		Run("tap ClickPanel\nwait 2.6");
		Assert.True(Printed("[audio] play Sounds/LV3/game_failed"));
		Assert.Equal(Vector2.zero, Body.velocity);
		Assert.False(Find("ClickPanel").activeSelf);
		Run("wait 0.7\ntap RestartBtn\nwait 0.8");
		Assert.False(Find("RestartPanel").activeSelf);
		Assert.Equal(new Vector3(-1.5f, 0, 0), Find("Player").transform.localPosition);
		// Restart rebuilds the stages at 0, 7.68 and 15.36 and the dots at 2 and 5.
		Assert.Equal(new[] { 0f, 7.68f, 15.36f }, Stages.Select(s => s.localPosition.x).OrderBy(x => x));
		Assert.Equal(new[] { 2f, 5f }, Dots.Select(d => d.localPosition.x));
		Assert.True(Find("HandClickTip").activeSelf && Find("ClickPanel").activeSelf);
		Host.Printed.Clear();
		Run("tap ClickPanel");
		// Touching a stage's first child ends the run as a death area.
		Host.Touch(Find("Player"), Stages[0].GetChild(0).gameObject);
		Assert.True(Printed("[audio] play Sounds/LV3/game_failed") && Find("RestartPanel").activeSelf);
	}

	[Fact]
	public void TheFinishKeepsAHigherMapLevelAndGoesToTheMapOnceEveryPresentIsGot()
	{
		// A saved map level of 5 is above Level3's 4 and must be kept; with every present got, no
		// present popup shows.
		PlayerPrefs.SetInt("MapLevel", 5);
		foreach (string level in PresentPopupController.PresentLevels)
		{
			PlayerPrefs.SetInt("Present_" + level, 1);
		}
		StartPaid();
		PickAllDots();
		Run("wait 2.5");
		Assert.False(Find("Player").activeSelf);
		Run("wait 5");
		Assert.Equal(5, UnlockManager.instance.GetUnlockMapLevel());
		Assert.Equal(1, UnlockManager.instance.GetLvCompleteCount());
		Assert.Null(Find("PresentPopup"));
		Run("wait 1");
		Assert.True(Printed("[scene] MapPage"));
	}
}
