using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Level 4: the retina tool with its icon bar, the opening story, and the finish story with
	/// the shell game (three rows of three shells, one pearl a row).
	/// </summary>
	static void RegisterLevel4()
	{
		Host.RegisterScene("Level4", () =>
		{
			var ui = LevelCanvas<Level4.GameUIController>(out RectTransform canvas);
			canvas.Find("Left_Anchor/SecondBar/CloseBtn").GetComponent<Button>().onClick.AddListener(ui.HideSecondBar);
			ui.SecondIcons = new[] { IconBar("Retina", canvas, 3) };
			var tool = Build.Image("RetinaTool", canvas.Find("FirstBar"), 0, 100).gameObject.AddComponent<UIToolCompleteCheck>();
			tool.onClickTool.AddListener(() => ui.ShowSecondBar(0));

			var view = Build.Node("GameView").AddComponent<Level4.GameViewController>();
			view.tools = new[] { tool };
			view.gaming = Build.Node("Gaming", view.transform).transform;
			view.gaming.gameObject.SetActive(false);

			var start = Story<Level4.LevelStartStory>("LevelStartStory");
			start.lv4 = Build.Node("StartLv4", start.transform).AddComponent<SkeletonAnimation>();
			start.lv4_2bgm = Resources.Load<AudioClip>("Sounds/LV4/lv4_2bgm");
			view.startStory = start;

			var finish = Story<Level4.LevelFinishStory>("LevelFinishStory");
			finish.enabled = false;
			finish.transform.localScale = Vector3.zero;
			finish.lv4 = Build.Node("FinishLv4", finish.transform).AddComponent<SkeletonAnimation>();
			finish.lv4.gameObject.SetActive(false);
			finish.shellGameController = ShellGame(view.gaming);
			view.finishStory = finish;

			Build.Node("LevelPageManager").AddComponent<Level4.LevelPageManager>();
		});
	}

	/// <summary>
	/// The hidden shell game: rows A, B, C of three shells, each with its item sprite and a tap
	/// wired to Shell.OnClick.
	/// </summary>
	static Level4.ShellGameController ShellGame(Transform parent)
	{
		var game = Build.Node("ShellGame", parent).AddComponent<Level4.ShellGameController>();
		game.pearl = Resources.Load<Sprite>("Sprites/LV4/pearl");
		game.others = new[] { Resources.Load<Sprite>("Sprites/LV4/starfish"), Resources.Load<Sprite>("Sprites/LV4/stone") };
		game.needPearNum = 3;
		game.onComplete = new UnityEvent();
		var rows = new List<Level4.Shell>[3];
		for (int row = 0; row < 3; row++)
		{
			rows[row] = new List<Level4.Shell>();
			for (int i = 0; i < 3; i++)
			{
				string name = "Shell" + "ABC"[row] + i;
				var go = Build.Node(name, game.transform, i * 3 - 3, 3 - row * 3);
				go.AddComponent<Bone2D.Armature>();
				var shell = go.AddComponent<Level4.Shell>();
				shell.item = Build.Sprite(name + "Item", go.transform);
				Build.OnClick(go, shell.OnClick);
				rows[row].Add(shell);
			}
		}
		game.shellListA = rows[0];
		game.shellListB = rows[1];
		game.shellListC = rows[2];
		game.gameObject.SetActive(false);
		return game;
	}
}
