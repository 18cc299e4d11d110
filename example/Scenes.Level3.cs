/*
 * Builds the Level3 scene in code: the builder passed to Host.RegisterScene makes each object,
 * wires it into the fields of Level3.GameViewController and sets its tuning values. Stages are
 * made under StageCache as a pool, and the single dot under StageFlow is the template. The objects
 * listed at the end are deactivated only after all wiring is done. Skeleton makes each story's
 * SkeletonAnimation at local z 2000.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Level3: the page manager; "GameView" with the game (player, stage pool, dot template, pick
	/// particle), the click and restart panels and the two stories; then the level canvas, drawn
	/// above the panels so its skip button stays tappable.
	/// </summary>
	static void RegisterLevel3()
	{
		Host.RegisterScene("Level3", () =>
		{
			Build.Node("LevelPageManager").AddComponent<Level3.LevelPageManager>();
			var view = Build.Node("GameView").AddComponent<Level3.GameViewController>();
			view.gaming = Build.Node("Gaming", view.transform).transform;
			view.stageFlow = Build.Node("StageFlow", view.gaming).transform;
			view.stageCache = Build.Node("StageCache", view.gaming).transform;
			view.stages = new List<Transform>();
			for (int i = 1; i <= 4; i++)
			{
				var stage = Build.Node("Stage" + i, view.stageCache).transform;
				// Rocks step 1.5 along x from -1.5 and alternate y: for example i=2 gives (0, 3),
				// and i=3 gives (1.5, -3).
				var rock = Build.Node("Rock" + i, stage, i * 1.5f - 3, i % 2 == 0 ? 3 : -3);
				rock.tag = "DeathArea";
				Build.Collider(rock);
				view.stages.Add(stage);
			}
			var dot = Build.Node("Dot", view.stageFlow, 2, 0);
			dot.tag = "Dot";
			Build.Collider(dot);
			Build.Node("Arrow", dot.transform, 0, 0.6f).SetActive(false);
			view.originDot = dot.transform;
			var player = Build.Node("Player", view.gaming, -1.5f, 0);
			// Zero gravity scale, so the player body does not fall under physics gravity from this
			// setting.
			player.AddComponent<Rigidbody2D>().gravityScale = 0;
			Build.Collider(player);
			view.player = player.AddComponent<Player>();
			view.pickParticle = Build.Particle("PickParticle", view.gaming);
			view.clickPanel = (RectTransform)Build.FullScreen("ClickPanel", view.transform).transform;
			// ClickPanel has a RectTransform, so OnClick adds no collider and the tap reaches it
			// as a UI raycast target.
			Build.OnClick(view.clickPanel.gameObject, view.ClickScreen);
			view.restartPanel = Build.Ui("RestartPanel", view.transform);
			Build.Button("RestartBtn", Build.Ui("RestartContent", view.restartPanel), view.OnRestartBtnClick);
			view.startStory = Story<Level3.LevelStartStory>("StartStory", view.transform);
			view.startStory.lv3 = Skeleton("StartSkeleton", view.startStory.transform);
			view.finishStory = Story<Level3.LevelFinishStory>("FinishStory", view.transform);
			view.finishStory.lv3 = Skeleton("FinishSkeleton", view.finishStory.transform);
			view.finishStory.enabled = false;
			// Zero scale keeps the disabled finish story invisible while it stays active.
			view.finishStory.transform.localScale = Vector3.zero;
			view.gravityScale = 1;
			view.jumpPower = 4;
			view.moveSpeed = 2;
			view.dotDistance = 3;
			view.dotUpDown = new Vector2(-2, 2);
			view.dotNum = 5;
			foreach (var hidden in new Component[] { view.gaming, view.stageCache, dot.transform, view.clickPanel, view.restartPanel })
			{
				hidden.gameObject.SetActive(false);
			}
			// An empty SecondIcons array gives this level no second-bar pages.
			LevelCanvas<Level3.GameUIController>(out _).SecondIcons = new RectTransform[0];
		});
	}

	/// <summary>
	/// A story's skeleton, parked out of view (z 2000) until its story shows it.
	/// </summary>
	static SkeletonAnimation Skeleton(string name, Transform story)
	{
		var skeleton = Build.Node(name, story).AddComponent<SkeletonAnimation>();
		skeleton.transform.localPosition = new Vector3(0, 0, 2000);
		return skeleton;
	}
}
