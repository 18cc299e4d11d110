using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// The finale: the page manager, the game view (inactive until the lock opens) with the story
	/// and its skeleton, and the canvas with the top buttons, the skip button and the closing
	/// lines' next button, skip-next button, text panel and sliding display.
	/// </summary>
	static void RegisterLevel6()
	{
		Host.RegisterScene("Level6", () =>
		{
			var page = Build.Node("FinishPage").AddComponent<FinishPageManager>();
			var view = Build.Node("GameView").AddComponent<FinishGameViewController>();
			var story = Story<Level6Story>("Level6Story", view.transform);
			story.lv6 = Build.Node("lv6", view.transform, 0, -100).AddComponent<SkeletonAnimation>();
			page.gameViewController = view;
			view.story = story;

			var canvas = Build.Ui("Canvas");
			var ui = page.uiController = canvas.gameObject.AddComponent<FinishUIController>();
			ui.btnHome = Build.Ui("HomeBtn", canvas, -300, 60);
			ui.btnStore = Build.Ui("StoreBtn", canvas, 300, 60);
			ui.btnMoregame = Build.Ui("MoreBtnInGame", canvas, 200, 60);
			Build.Button("SkipBtn", canvas, null, 300, -300);
			story.nextDisplay = Build.Ui("NextDisplay", canvas);
			story.nextBG = Build.Image("NextBG", canvas, 0, -200);
			story.nextText = Build.Ui("NextText", story.nextBG.transform).gameObject.AddComponent<Text>();
			story.next = Build.Button("Next", canvas, story.OnNext, 300, -300).transform;
			Build.Image("SkipNextBtn", story.next, 0, 100).gameObject.AddComponent<UITouchScale>();
			story.nextBG.gameObject.SetActive(false);
			story.next.gameObject.SetActive(false);
			view.gameObject.SetActive(false);
		});
	}
}
