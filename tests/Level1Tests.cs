/*
 * Plays Level1 by concatenating command scripts, one per tool, and checks objects, tool completion
 * and the audio log. Tools only accept input in a fixed order (carton, wood, pesticide with the
 * brushes, mop, book), so the scripts are joined in that order. The remaining tests check story
 * stepping, out-of-order input being ignored, the bin hint and partial rubbing progress.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Level1, the free level: the story, the five tools used in order, and the level's end.
/// </summary>
public class Level1Tests : Play
{
	/// <summary>
	/// Loads the level, skips its opening story and waits for the game view.
	/// </summary>
	const string Story = "load Level1\nwait 0.5\ntap SkipBtn\nwait 3\n";
	/// <summary>
	/// Garbage goes to the trash bin and toys to the carton, alternating so that both bins are
	/// used.
	/// </summary>
	static readonly string Bins = "tap CartonTool\nwait 1.2\n" + Each("drag {0}\nwait 0.6\n", "garbage1 trash/Collider", "toy1 carton/Collider", "garbage2 trash/Collider", "toy2 carton/Collider") + "wait 3.5\n";
	/// <summary>
	/// The three old boards are tapped away first, then three new boards are dragged onto
	/// WoodCollider.
	/// </summary>
	static readonly string Boards = "tap WoodTool\n" + Each("tap oldwood{0}\nwait 0.6\n", "1", "2", "3") + "wait 0.4\n" + Each("drag woodTool{0} WoodCollider\nwait 0.8\n", "1", "2", "3") + "wait 2\n";
	/// <summary>
	/// Each bug takes one spray drag and 3.5 seconds to die before the next.
	/// </summary>
	static readonly string Bugs = "tap PesticideTool\nwait 1.2\n" + Each("drag PesticideTool bug{0}/Collider\nwait 3.5\n", "1", "2", "3");
	/// <summary>
	/// Both brushes are dragged with 210; the spray test shows that 99 leaves the dust at half and
	/// a further 110 clears it.
	/// </summary>
	const string Brushes = "drag DustTool dust/Collider 210\nwait 0.8\ndrag BrightTool bright/Collider 210\nwait 2.5\n";
	/// <summary>
	/// Each of the three patches is mopped with a drag of 95.
	/// </summary>
	static readonly string Mop = Each("drag MopTool patch{0}/Collider 95\n", "1", "2", "3") + "wait 2.5\n";
	/// <summary>
	/// Each piece is dragged onto the slot with the same number.
	/// </summary>
	static readonly string Book = "tap BookTool\nwait 0.5\n" + Each("drag piece{0} slot{0}\n", "1", "2", "3", "4") + "wait 6.5\n";

	/// <summary>
	/// Formats each item into the format and concatenates the results, e.g. Each("tap
	/// oldwood{0}\n", "1", "2") gives "tap oldwood1\ntap oldwood2\n".
	/// </summary>
	static string Each(string format, params string[] items) => string.Concat(items.Select(i => string.Format(format, i)));

	static UIToolCompleteCheck Tool(string name) => Find(name).GetComponent<UIToolCompleteCheck>();

	static float Alpha(string name) => Find(name).GetComponent<SpriteRenderer>().color.a;

	[Fact]
	public void PlayThroughCompletesTheLevel()
	{
		Run(Story + Bins + Boards + Bugs + Brushes + Mop + Book);

		Assert.All(new[] { "CartonTool", "WoodTool", "PesticideTool", "MopTool", "BookTool" }, t => Assert.True(Tool(t).Complete));
		// A sorted item is moved under its bin's Set child.
		Assert.Same(Find("trash/Set").transform, Find("garbage1").transform.parent);
		Assert.Same(Find("carton/Set").transform, Find("toy1").transform.parent);
		Assert.Equal(0, Alpha("paint_dust"));
		Assert.All(new[] { "Vo/11", "Vo/12", "Vo/13", "Vo/14", "Vo/16", "Vo/20", "UI/all_done" }, s => Assert.True(Printed("[audio] play " + s)));
		int story = Host.Printed.IndexOf("[audio] play Story/FinishStory/1");
		// The finish story must start after the last tool_done and before all_done.
		Assert.InRange(story, Host.Printed.LastIndexOf("[audio] play UI/tool_done") + 1, Host.Printed.IndexOf("[audio] play UI/all_done") - 1);
		Assert.True(Find("leveldone").GetComponent<ParticleSystem>().isPlaying);
		Assert.False(Find("FirstBar").activeSelf);
		Assert.True(Find("PresentPopup").activeInHierarchy);
		// Finishing Level1 sets the unlocked map level to 2 and the completion count to 1.
		Assert.Equal(2, UnlockManager.instance.GetUnlockMapLevel());
		Assert.Equal(1, UnlockManager.instance.GetLvCompleteCount());
	}

	[Fact]
	public void StoryStepsThenOnlyTheNextToolInOrderTakesTaps()
	{
		Run("load Level1\nwait 0.5\ntap NextBtn\nwait 0.1");
		Assert.True(Printed("[audio] stop Story/StartStory/1") && Printed("[audio] play Story/StartStory/2"));
		Assert.False(Find("Gaming").activeSelf);

		Run("tap SkipBtn\nwait 3");
		Assert.False(Printed("[audio] play Story/StartStory/3"));
		Assert.Null(Find("StartStory"));
		Assert.True(Find("Gaming").activeSelf && Find("FirstBar").activeSelf);
		Assert.Equal(-60, Find("HomeBtn").transform.localPosition.y);

		// All of these are out of order before the carton is done, so no tool voice, no book popup
		// and no mop progress result; a mop drag of 20 leaves patch1 at alpha 1.
		Run("tap WoodTool\ntap oldwood1\ntap PesticideTool\ntap BookTool\ndrag MopTool patch1/Collider 20\nwait 1");
		Assert.False(Printed("[audio] play Vo/12") || Printed("[audio] play Vo/13") || Find("JigsawBookPopup") != null);
		Assert.Equal(1, Alpha("patch1"));
		Assert.True(Find("oldwood1").activeSelf);

		Run(Bins + "tap WoodTool");
		Assert.True(Tool("CartonTool").Complete && Printed("[audio] play Vo/12"));
		// After the carton is complete, the wood tool accepts the tap and the old board's collider
		// is enabled.
		Assert.True(Find("oldwood1").GetComponent<Collider2D>().enabled);
	}

	[Fact]
	public void GarbageHintPointsToItsBinAndOnlyThatBinTakesIt()
	{
		Run(Story + "tap CartonTool\nwait 2.1");
		// The hint hand starts on the trash bin.
		Assert.True(Vector3.Distance(Find("trash/Collider").transform.position, Find("HandUITip").transform.position) < 0.01f);

		Run("drag toy1 trash/Collider\nwait 0.6");
		// A toy dropped on the trash bin is rejected and returns under Gaming.
		Assert.Same(Find("Gaming").transform, Find("toy1").transform.parent);

		Run("drag garbage1 trash/Collider\nwait 1.6");
		Assert.False(Find("garbage1").activeSelf);
		// After garbage1 is sorted, the hint moves to the carton.
		Assert.True(Vector3.Distance(Find("carton/Collider").transform.position, Find("HandUITip").transform.position) < 0.01f);
	}

	[Fact]
	public void SprayKillsEachBugThenBrushesRubWithProgress()
	{
		Run(Story + Bins + Boards + "tap PesticideTool\nwait 1.2\ndrag PesticideTool bug1/Collider\nwait 3.5");
		// One bug takes three spray sounds before it is destroyed.
		Assert.Equal(3, Host.Printed.Count(l => l == "[audio] play Sounds/LV1/spray"));
		Assert.Null(Find("bug1"));
		Assert.False(Find("DustTool").activeSelf);

		Run(Each("drag PesticideTool bug{0}/Collider\nwait 3.5\n", "2", "3") + "drag DustTool dust/Collider 99");
		// A drag of 99 leaves both the dust alpha and the progress fill at 0.5.
		Assert.Equal(0.5f, Alpha("dust"), 3);
		Assert.Equal(0.5f, Find("Fill").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);

		Run("drag DustTool dust/Collider 110\nwait 0.8");
		Assert.Equal(0, Alpha("dust"));
		Assert.False(Find("Progress").activeSelf);
		Assert.True(Find("BrightTool").activeSelf);

		Run("drag BrightTool bright/Collider 210\nwait 2.5\ndrag MopTool patch1/Collider 40");
		Assert.Equal(1, Alpha("bright"));
		Assert.True(Tool("PesticideTool").Complete && Tool("MopTool").touchEnable);
		// A mop drag of 40 lowers patch1 to an alpha of 0.59.
		Assert.Equal(0.59f, Alpha("patch1"), 3);
		Assert.True(Alpha("paint_dust") < 1 && Find("Progress").activeSelf);
	}
}
