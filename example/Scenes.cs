using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Registers a builder for each scene and prefab, as the engine's build settings would.
/// </summary>
public static partial class Scenes
{
	public static void Register()
	{
		RegisterPages();
		RegisterLevel1();
		RegisterLevel3();
		RegisterLevel4();
		RegisterLevel5();
		RegisterLevel6();
	}

	/// <summary>
	/// What every level scene holds for its page manager and UI controller: the three particles,
	/// "Canvas" with the top buttons, the first bar (child 0 its background), the second bar with
	/// its content and close button, the hand hints and the skip button. TUi is the level's
	/// GameUIController.
	/// </summary>
	public static T LevelCanvas<T>(out RectTransform canvas) where T : MonoBehaviour
	{
		Build.Particle("leveldone");
		Build.Particle("tooldone_fullscreen");
		Build.Particle("tool_small");
		canvas = Build.Ui("Canvas");
		var ui = canvas.gameObject.AddComponent<T>();
		var secondBar = Build.Ui("SecondBar", Build.Ui("Left_Anchor", canvas), -120, 0);
		Build.Ui("Content", Build.Ui("Viewport", Build.Ui("ScrollBar", secondBar)));
		Build.Button("CloseBtn", secondBar, null).gameObject.SetActive(false);
		Build.Ui("Background", Build.Ui("FirstBar", canvas, -90, 0));
		Build.Image("Hand", Build.Ui("HandUITip", canvas));
		Build.Image("HandClickTip", canvas).gameObject.SetActive(false);
		Build.Ui("HomeBtn", canvas, -300, 60);
		Build.Ui("StoreBtn", canvas, 300, 60);
		Build.Ui("MoreBtnInGame", canvas, 200, 60);
		Build.Button("SkipBtn", canvas, null, 300, -300);
		return ui;
	}

	/// <summary>
	/// A story object with its bottom bar (BottomText with a NextBtn).
	/// </summary>
	public static T Story<T>(string name, Transform parent = null) where T : LevelStoryBase
	{
		var story = Build.Node(name, parent).AddComponent<T>();
		var bar = Build.Ui("BottomText", story.transform, 0, -250);
		bar.gameObject.AddComponent<BottomText>();
		Build.Button("NextBtn", bar, null, 300, 0);
		return story;
	}

	/// <summary>
	/// A dragged tool on go: its SpriteDrag, collider and trigger with the given targets.
	/// </summary>
	public static T DragTool<T>(GameObject go, bool colliderOn, params Collider2D[] targets) where T : CollisionTriggerTool
	{
		go.AddComponent<SpriteDrag>();
		Build.Collider(go, colliderOn);
		var tool = go.AddComponent<T>();
		tool.targetColliders = new List<Collider2D>(targets);
		return tool;
	}

	/// <summary>
	/// A second-bar page: a ToggleGroup whose icons each carry a Toggle and a ToolIconButton. The
	/// last icon is locked behind all content.
	/// </summary>
	public static RectTransform IconBar(string name, Transform parent, int icons)
	{
		var bar = Build.Ui(name, parent, 2000, 2000);
		bar.sizeDelta = new Vector2(100, 600);
		var group = bar.gameObject.AddComponent<ToggleGroup>();
		for (int i = 1; i <= icons; i++)
		{
			var icon = Build.Image(name + i, bar, 0, 200 - i * 100);
			icon.gameObject.AddComponent<Toggle>().group = group;
			var button = icon.gameObject.AddComponent<ToolIconButton>();
			if (i == icons)
			{
				button.isLocked = true;
				button.iapShopType = IapPopUp.IapShopType.Full_Content;
				Build.Image("Lock", icon.transform);
			}
		}
		return bar;
	}
}
