/*
 * Plays Level5 behind its lock with one command script per tool, run in the order that each tool
 * unlocks the next. The letter, perfume, spray, rope and bottle steps each check that input out of
 * turn is ignored and that each step leaves objects, sprites and sounds in the expected state. The
 * full playthrough also checks the wand finish, the map level of 6 and the present popup.
 */
using System.Linq;
using Bone2D;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Issue 10: Level5 behind its lock, its five tools in turn, and the rules they rest on.
/// </summary>
public class Level5Tests : Play
{
	/// <summary>
	/// Stamp, seal and flower must all be on the letter before DoneBtn, then the pen is dragged to
	/// the letter set.
	/// </summary>
	const string Letter = "tap LetterIcon\nwait 0.5\ndrag Stamp Letter\ndrag Seal Letter\ndrag Flower Letter\ntap DoneBtn\nwait 2.5\ndrag Pen LetterSet\nwait 9";
	/// <summary>
	/// The three bottles are poured before the spoon is dragged.
	/// </summary>
	const string Pour = "drag Perfume1 Crock\nwait 4\ndrag Perfume2 Crock\nwait 4\ndrag Perfume3 Crock\nwait 4\ndrag Spoon Crock\nwait 8";
	const string Spray = "drag PerfumeSpray PerfumeSet\nwait 5\ntap LetterBtn\nwait 3";
	/// <summary>
	/// Both rope ends are tapped, then a band is chosen before closing.
	/// </summary>
	const string Rope = "drag Rope Scroll\nwait 1\ntap RopeEnd1/Collider\ntap RopeEnd2/Collider\nwait 3\ntap Bands2\ntap CloseBtn\nwait 5";
	/// <summary>
	/// The cork is tapped before the scroll is dragged into the neck.
	/// </summary>
	const string Bottle = "tap BottleIcon\nwait 1.5\ntap Cork\nwait 1.5\ndrag ScrollTool Neck\nwait 4";

	static void Open()
	{
		Plugins.NativeStore.MarkPaidForTest(UnlockManager.all_level);
		Run("load Level5\ntap IapPopUp/BuyBtn\nwait 8");
	}

	static Vector3 At(string name)
	{
		return Find(name).transform.position;
	}

	[Fact]
	public void PlaysTheLevelThroughTheLock()
	{
		// A buy before the store is marked paid leaves the game hidden; the second tap after
		// marking it paid opens the level.
		Run("load Level5\ntap IapPopUp/BuyBtn\nwait 1");
		Assert.False(Find("Gaming").activeSelf);
		Plugins.NativeStore.MarkPaidForTest(UnlockManager.all_level);
		Run("tap IapPopUp/BuyBtn\nwait 8");
		Assert.True(Printed("[audio] play Story/StartStory/5") && Find("FirstBar").activeSelf && Find("Gaming").activeSelf);
		Run(Letter + "\ntap PerfumeIcon\nwait 0.5\n" + Pour + "\n" + Spray + "\n" + Rope + "\n" + Bottle);
		Run("tap Wand\nwait 1\ndrag Wand Bottle\nwait 12");
		foreach (var tool in Find("GameView").GetComponent<Level5.GameViewController>().tools)
		{
			Assert.True(tool.Complete);
		}
		Assert.True(Find("Style").activeSelf);
		Assert.Equal(2, Find("Ribbon3").GetComponent<DisplaySpriteFrames>().displayIndex);
		// The wand finish moves the bottle to (5, 5, 0).
		Assert.Equal(new Vector3(5, 5, 0), At("Bottle"));
		Assert.True(Find("Sparkles").activeSelf && Printed("[audio] play Vo/69"));
		Run("wait 5");
		Assert.False(Find("FirstBar").activeSelf);
		Assert.True(Printed("[audio] play Story/FinishStory/1"));
		// Finishing Level5 sets the unlocked map level to 6.
		Assert.Equal(6, UnlockManager.instance.GetUnlockMapLevel());
		Assert.Equal(1, UnlockManager.instance.GetLvCompleteCount());
		Assert.NotNull(Find("PresentPopup"));
	}

	[Fact]
	public void ToolsOpenInTurnAndTheLetterOnlyWhenMade()
	{
		Open();
		// Before the letter is done, the other icons and the rope are ignored.
		Run("tap PerfumeIcon\ntap BottleIcon\ndrag Rope Scroll\nwait 1");
		Assert.Null(Find("PerfumeMakePopup"));
		Assert.False(Find("Bottle").activeSelf || Find("RopeEnd1").activeSelf);
		// With only the stamp placed, DoneBtn opens LetterMakePopup instead of finishing the
		// letter.
		Run("tap LetterIcon\nwait 0.5\ndrag Stamp Letter\ntap DoneBtn\nwait 1");
		Assert.NotNull(Find("LetterMakePopup"));
		Run("tap LetterMakePopup/CloseBtn\nwait 1");
		Assert.Null(Find("Letter"));
		Assert.False(Find("Pen").activeSelf);
		Run(Letter);
		Assert.Equal(At("LetterSet"), At("Letter"));
		Assert.False(Find("Stamp").GetComponent<SpriteDrag>().enabled);
		Assert.Equal(1f, Find("Line2").GetComponent<SpriteRenderer>().color.a);
		// The pencil sound is stopped three times while the pen writes.
		Assert.Equal(3, Host.Printed.FindAll(line => line == "[audio] stop Sounds/LV5/pencil").Count);
		Assert.True(Find("LetterIcon").GetComponent<UIToolCompleteCheck>().Complete);
		Run("tap LetterIcon\nwait 0.5");
		Assert.Null(Find("LetterMakePopup"));
	}

	[Fact]
	public void TheSpoonWaitsForTheThreeBottles()
	{
		Open();
		Run(Letter + "\ntap PerfumeIcon\nwait 0.5");
		Assert.True(Printed("[audio] play Vo/65"));
		Vector3 spoon = At("Spoon");
		Run("drag Spoon Crock\nwait 1");
		Assert.Equal(spoon, At("Spoon"));
		Assert.False(Find("Flask").activeSelf);
		var crock = Find("Crock").GetComponent<Armature>();
		// The pour order differs from Pour to show that any order works; the crock's animation
		// name is the pour index 0, 1 and 2.
		string[] order = { "Perfume2", "Perfume3", "Perfume1" };
		for (int i = 0; i < 3; i++)
		{
			Vector3 home = At(order[i]);
			Run("drag " + order[i] + " Crock\nwait 2.15");
			Assert.Equal(i.ToString(), crock.animationName);
			Assert.True(Find("PourDrops").GetComponent<ParticleSystem>().isPlaying);
			Run("wait 2");
			// Each bottle returns to its start position after pouring.
			Assert.Equal(home, At(order[i]));
		}
		Assert.Equal("Show2", Find("Show1").GetComponent<Image>().sprite.name);
		Assert.True(Printed("[audio] play Sounds/LV5/water") && Find("PerfumeMask").activeSelf);
		int spoonAt = Host.Printed.Count;
		Run("drag Spoon Crock\nwait 6.2");
		// Only one water start and one stop follow the spoon.
		Assert.Equal(new[] { "[audio] play Sounds/LV5/water", "[audio] stop Sounds/LV5/water" }, Host.Printed.Skip(spoonAt).Where(line => line.EndsWith("LV5/water")));
		Assert.NotNull(Find("PerfumeMakePopup"));
		Run("wait 2");
		Assert.Null(Find("PerfumeMakePopup"));
		Assert.True(Find("PerfumeSpray/Filled").activeSelf);
		// Once the popup closes, the perfume icon stops taking taps.
		Assert.False(Find("PerfumeIcon").GetComponent<UIToolCompleteCheck>().touchEnable);
		Run(Spray);
		Assert.False(Find("Letter").activeSelf);
		Assert.Equal(1f, Find("Scroll").GetComponent<Armature>().color.a);
		Assert.True(Find("PerfumeIcon").GetComponent<UIToolCompleteCheck>().Complete);
	}

	[Fact]
	public void RopeEndsInAnyOrderAndTheCorkBeforeTheScroll()
	{
		Open();
		Run(Letter + "\ntap PerfumeIcon\nwait 0.5\n" + Pour + "\n" + Spray + "\ndrag Rope Scroll\nwait 1\ntap RopeEnd2/Collider");
		// Tapping RopeEnd2 first moves the hint to RopeEnd1, and the bar waits for both ends.
		Assert.Equal(At("RopeEnd1/Collider"), At("HandClickTip"));
		Assert.False(Find("SecondBar").activeSelf);
		Run("tap RopeEnd1/Collider\nwait 3\ntap Bands2\ntap Bands1\ntap CloseBtn\nwait 5");
		// Tapping Bands2 then Bands1 leaves Ribbon1 at display index 1.
		Assert.Equal(1, Find("Ribbon1").GetComponent<DisplaySpriteFrames>().displayIndex);
		Assert.False(Find("Scroll").activeSelf);
		Assert.False(Find("ScrollTool").GetComponent<SpriteDrag>().enabled);
		Run("tap BottleIcon\nwait 1.5");
		Assert.True(Printed("[audio] play Vo/68"));
		Assert.Equal(At("Cork"), At("HandClickTip"));
		Vector3 scroll = At("ScrollTool");
		Run("drag ScrollTool Neck\nwait 1");
		// The scroll drag is ignored until the cork is tapped.
		Assert.Equal(scroll, At("ScrollTool"));
		Assert.False(Find("Style").activeSelf);
		Run("tap Cork\nwait 1.5");
		Assert.True(Find("ScrollTool").GetComponent<SpriteDrag>().enabled);
	}
}
