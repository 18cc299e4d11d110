/*
 * Registers with Host the Level5 scene and the LetterMakePopup and PerfumeMakePopup prefabs. The
 * scene builder lays the letter, scroll and bottle pieces out in world units under a Gaming node
 * that starts inactive. The tools go on a canvas scaled by 0.01, so UI offsets shrink a
 * hundredfold. DraggedTool ties each dragged tool to the one collider it must hover and to the
 * handler it calls, and click handlers are matched to icons by index.
 */
using System.Collections.Generic;
using Bone2D;
using DG.Tweening;
using Level5;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Level5: the letter, perfume, rope, bottle and wand tools, used in order; the canvas is in
	/// UI units (scale 0.01), the game in world units. Prefabs LetterMakePopup and PerfumeMakePopup.
	/// </summary>
	static void RegisterLevel5()
	{
		Host.RegisterScene("Level5", () =>
		{
			var ui = LevelCanvas<GameUIController>(out RectTransform canvas);
			// At 0.01, a tool placed at (300, -100) sits 3 world units across and 1 down from the
			// canvas's own position, given an unrotated canvas.
			canvas.localScale = Vector3.one * 0.01f;
			var view = Build.Node("GameView").AddComponent<GameViewController>();
			Build.Node("LevelPage").AddComponent<LevelPageManager>();
			view.useToolInOrder = true;
			view.startStory = Story<LevelStartStory>("StartStory", view.transform);
			view.startStory.lv5 = Build.Node("StartAnim", view.startStory.transform).AddComponent<SkeletonAnimation>();
			view.finishStory = Story<LevelFinishStory>("FinishStory", view.transform);
			view.finishStory.lv5 = Build.Node("FinishAnim", view.finishStory.transform).AddComponent<SkeletonAnimation>();
			view.gaming = Build.Node("Gaming", view.transform).transform;
			view.gaming.gameObject.SetActive(false);
			Transform game = view.gaming;

			view.letterSet = Build.Node("LetterSet", game, -2, 0).transform;
			// The letter set's collider is the pen's drop target; it shares (-2, 0) with the
			// scroll.
			var letterSet = Build.Collider(view.letterSet.gameObject);
			var lines = new SpriteRenderer[3];
			for (int i = 0; i < 3; i++)
			{
				// Lines sit at y 0.6, 0 and -0.6, each with a StartPos and an EndPos 1 unit to its
				// left and right.
				lines[i] = Build.Sprite("Line" + (i + 1), view.letterSet, 0, 0.6f - i * 0.6f, 0);
				Build.Node("StartPos", lines[i].transform, -1, 0);
				Build.Node("EndPos", lines[i].transform, 1, 0);
			}
			view.text1 = lines[0];
			view.text2 = lines[1];
			view.text3 = lines[2];
			view.pencilAudio = Inactive(Build.Node("PencilAudio", game));
			var pencil = view.pencilAudio.gameObject.AddComponent<AudioSource>();
			pencil.clip = Resources.Load<AudioClip>("Sounds/LV5/pencil");
			pencil.loop = true;
			view.perfumeSet = Build.Node("PerfumeSet", game, -2, 1.5f).transform;
			var perfumeSet = Build.Collider(view.perfumeSet.gameObject);
			Build.Particle("Mist", view.perfumeSet);

			var scroll = Build.Node("Scroll", game, -2, 0);
			view.volume = scroll.AddComponent<Armature>();
			// The scroll's armature starts fully transparent even though its node is active.
			view.volume.color = new Color(1, 1, 1, 0);
			var scrollCollider = Build.Collider(scroll);
			view.volumeCenter = Build.Node("ScrollCenter", scroll.transform).transform;
			// The rope ends sit at x -1 and 1 on the scroll, with their windings at the same x;
			// all four start hidden.
			view.rope_1 = RopeEnd("RopeEnd1", scroll.transform, -1, view.OnRope1Click);
			view.rope_2 = RopeEnd("RopeEnd2", scroll.transform, 1, view.OnRope2Click);
			view.rope_winding_1 = Inactive(Build.Node("Winding1", scroll.transform, -1, 0));
			view.rope_winding_2 = Inactive(Build.Node("Winding2", scroll.transform, 1, 0));
			var ribbons = new DisplaySpriteFrames[3];
			for (int i = 0; i < 3; i++)
			{
				// Ribbons sit at x -1, 0 and 1 and are stored as ribbon1 to ribbon3.
				ribbons[i] = Build.Node("Ribbon" + (i + 1), scroll.transform, i - 1, 0).AddComponent<DisplaySpriteFrames>();
			}
			view.ribbon1 = ribbons[0];
			view.ribbon2 = ribbons[1];
			view.ribbon3 = ribbons[2];

			var bottle = Build.Node("Bottle", game, 2, 0);
			view.bottle = bottle.AddComponent<Armature>();
			var bottleCollider = Build.Collider(bottle);
			Build.Node("Set", bottle.transform, 0, 1);
			Inactive(Build.Node("Style", bottle.transform));
			// The cork at (0, 1.2) is clicked to open the bottle; the neck collider at (0, 0.8) is
			// the scroll tool's target, while the wand aims at the whole bottle's collider.
			Build.OnClick(Build.Node("Cork", bottle.transform, 0, 1.2f), view.OpenBottle);
			var neck = Build.Collider(Build.Node("Neck", bottle.transform, 0, 0.8f));
			bottle.SetActive(false);
			view.bottleSet = Build.Node("BottleSet", game).transform;
			view.magicMove = Build.Node("WandPath", game, -0.5f, 1).AddComponent<DOTweenPath>();
			// The wand path lasts 2 s and runs through (0, 1.5), (0.5, 1) and (0, 0.5).
			view.magicMove.duration = 2;
			view.magicMove.wps = new List<Vector3> { new Vector3(0, 1.5f, 0), new Vector3(0.5f, 1, 0), new Vector3(0, 0.5f, 0) };
			view.magicParticle = Inactive(Build.Node("Sparkles", game));

			view.penTool = Build.Ui("Pen", canvas, 300, -100);
			Build.Node("PenArmature", view.penTool).AddComponent<Armature>();
			// DraggedTool returns the tool, so each canvas tool is wired and hidden in one
			// statement.
			DraggedTool(view.penTool.gameObject, letterSet, view.OnPenToolHover).gameObject.SetActive(false);
			view.perfumeTool = Build.Ui("PerfumeSpray", canvas, 300, 100);
			Inactive(Build.Image("Filled", view.perfumeTool).gameObject);
			DraggedTool(view.perfumeTool.gameObject, perfumeSet, view.OnPerfumeToolHover).gameObject.SetActive(false);
			view.volumeTool = Build.Ui("ScrollTool", canvas, -200, 0);
			DraggedTool(view.volumeTool.gameObject, neck, view.OnVolumeToolHover).gameObject.SetActive(false);
			view.clickBtn = Build.Button("LetterBtn", canvas, null);
			view.clickBtn.gameObject.SetActive(false);

			var bar = IconBar("Bands", canvas, 3);
			foreach (Transform icon in bar)
			{
				// foreach gives each iteration its own icon, so every lambda selects its own icon;
				// the bool is ignored, so switching a toggle off also calls OnRibbonSelect.
				icon.GetComponent<Toggle>().onValueChanged.AddListener(on => { view.OnRibbonSelect(icon.gameObject); });
			}
			ui.SecondIcons = new[] { bar };
			// If any part of this path is missing, Find returns null and the GetComponent call
			// throws.
			canvas.Find("Left_Anchor/SecondBar/CloseBtn").GetComponent<Button>().onClick.AddListener(ui.HideSecondBar);

			Transform firstBar = canvas.Find("FirstBar");
			view.tools = new UIToolCompleteCheck[5];
			string[] names = { "LetterIcon", "PerfumeIcon", "Rope", "BottleIcon", "Wand" };
			// The rope has no click handler, so it is only dragged; only the letter icon starts
			// touchable.
			UnityAction[] clicks = { view.OnLetterClick, view.OnPerfumeClick, null, view.OnBottleClick, view.OnMagicToolClick };
			for (int i = 0; i < 5; i++)
			{
				var tool = Build.Image(names[i], firstBar, 0, 200 - i * 100).gameObject.AddComponent<UIToolCompleteCheck>();
				tool.touchEnable = i == 0;
				tool.clickTool = clicks[i] != null;
				if (clicks[i] != null)
				{
					tool.onClickTool.AddListener(clicks[i]);
				}
				view.tools[i] = tool;
			}
			// The rope and wand icons are dragged straight from the bar onto the scroll and the
			// bottle, and they stay visible.
			DraggedTool(view.tools[2].gameObject, scrollCollider, view.OnRopeToolHover);
			DraggedTool(view.tools[4].gameObject, bottleCollider, view.OnMagicToolHover);
		});
		Host.RegisterPrefab("LetterMakePopup", () => UiScaled(Popup<LetterMakePopup>("LetterMakePopup", p =>
		{
			p.mainBody = Build.Sprite("Letter", p.transform, 0, 100).transform;
			Build.Collider(p.mainBody.gameObject);
			string[] parts = { "Stamp", "Seal", "Flower" };
			for (int i = 0; i < 3; i++)
			{
				// Stamp, Seal and Flower sit at x -200, 0 and 200 below the letter, which puts
				// them 2 units apart once the popup is scaled.
				var part = Build.Sprite(parts[i], p.transform, i * 200 - 200, -150).gameObject;
				part.AddComponent<SpriteDrag>();
				Build.Collider(part);
				p.parts.Add(part.transform);
			}
			Build.Button("DoneBtn", p.transform, p.OnDoneClick, 0, -300);
		})));
		// The water clip runs 2 s, so the spoon's stop at 4.8 s cuts it 1.8 s in.
		Host.ClipLengths["Sounds/LV5/water"] = 2;
		Host.RegisterPrefab("PerfumeMakePopup", () => UiScaled(Popup<PerfumeMakePopup>("PerfumeMakePopup", p =>
		{
			p.crock = Build.Node("Crock", p.transform, 0, -50).AddComponent<Armature>();
			p.crock.animationLengths["5spoon2"] = 5;
			p.crockPos = p.crock.transform;
			var crock = Build.Collider(p.crock.gameObject);
			p.magicWater1 = Inactive(Build.Node("MagicWater", p.crock.transform));
			Build.Node("Set", p.transform, -100, 150);
			Build.Node("SpoonSet", p.transform, 100, 100);
			p.showSprites = new Sprite[3];
			var bottles = new Transform[3];
			for (int i = 0; i < 3; i++)
			{
				p.showSprites[i] = Sprite.Create("Show" + (i + 1));
				p.showList.Add(Build.Image("Show" + (i + 1), p.transform, i * 100 - 100, 300));
				// The three bottles stack at x -400 on y 150, 0 and -150; all of them drop onto
				// the crock, as does the spoon, which calls its own hover handler.
				bottles[i] = DraggedTool(Build.Node("Perfume" + (i + 1), p.transform, -400, 150 - i * 150), crock, p.OnPerfumeToolHover).transform;
				Build.Node("GameObject", Build.Node("1_1", Build.Node("slots", Build.Node("Body", bottles[i]).AddComponent<Armature>().transform).transform).transform);
			}
			// perfume1Pos and crockBottle1 are the same transform, the first bottle.
			p.perfume1Pos = bottles[0];
			p.crockBottle1 = bottles[0];
			p.crockBottle2 = bottles[1];
			p.crockBottle3 = bottles[2];
			p.spoonTool = DraggedTool(Build.Node("Spoon", p.transform, 400, -100), crock, p.OnSpoonToolHover).transform;
			p.perfumeMask = Inactive(Build.Node("PerfumeMask", p.transform));
			p.bottle = Inactive(Build.Node("Flask", p.transform, 300, -200));
			// FlaskWater is hidden under a flask that is hidden too, so both must be turned on for
			// it to show.
			p.bottleWater = Inactive(Build.Node("FlaskWater", p.bottle));
			p.particle1 = Build.Particle("PourDrops", p.transform);
			p.particle2 = Build.Particle("SpoonDrops", p.transform);
			p.handTip = (RectTransform)Inactive(Build.Image("TipHand", p.transform).gameObject);
		})));
	}

	/// <summary>
	/// Hides the node and returns its transform, so a node can be built, hidden and stored in one
	/// expression.
	/// </summary>
	static Transform Inactive(GameObject go)
	{
		go.SetActive(false);
		return go.transform;
	}

	static GameObject UiScaled(GameObject popup)
	{
		// Matches the canvas's 0.01 scale, so a popup offset of 200 UI units spans 2 world units.
		popup.transform.localScale = Vector3.one * 0.01f;
		return popup;
	}

	/// <summary>
	/// A dragged tool: its drag, its collider and its hover on the target.
	/// </summary>
	static CollisionTriggerTool DraggedTool(GameObject go, Collider2D target, UnityAction<CollisionTriggerTool> hover)
	{
		var tool = DragTool<CollisionTriggerTool>(go, true, target);
		tool.onHover.AddListener(hover);
		return tool;
	}

	/// <summary>
	/// A rope end, hidden; a tap on its "Collider" runs the handler.
	/// </summary>
	static Transform RopeEnd(string name, Transform scroll, float x, UnityAction click)
	{
		var end = Build.Node(name, scroll, x, 0);
		Build.OnClick(Build.Node("Collider", end.transform), click);
		// The end starts hidden, and its tap is taken on the Collider child, not on the end
		// itself.
		return Inactive(end);
	}
}
