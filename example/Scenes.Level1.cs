/*
 * Registers with Host one builder for the Level1 scene and one for the JigsawBookPopup prefab. The
 * scene builder puts the play area under a Gaming node that starts inactive and hides most tools.
 * It wires each tool both to the GameViewController handler it calls and to the colliders it must
 * touch. Bin and Hit return a child collider rather than the sprite, so targets are wired first
 * and each sprite is reached back through its collider's parent. The view's parallel lists are
 * filled in the same loop, so index i in one list belongs with index i in the others.
 */
using System.Collections.Generic;
using Level1;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;

public static partial class Scenes
{
	/// <summary>
	/// Level1: the page manager, the canvas with the five tools used in order, the game view with
	/// its stories, bins and garbage, boards, bugs, dust, shine and mop patches; the book jigsaw.
	/// </summary>
	static void RegisterLevel1()
	{
		Host.RegisterScene("Level1", () =>
		{
			Build.Node("LevelPage").AddComponent<LevelPageManager>();
			// Level1 has no second icon bar, so the array is empty rather than unset.
			LevelCanvas<GameUIController>(out RectTransform canvas).SecondIcons = new RectTransform[0];
			var view = Build.Node("GameView").AddComponent<GameViewController>();
			view.useToolInOrder = true;
			view.startStory = Story<LevelStartStory>("StartStory", view.transform);
			view.startStory.lv1 = Build.Node("lv1", view.startStory.transform).AddComponent<SkeletonAnimation>();
			view.finishStory = Story<LevelFinishStory>("FinishStory", view.transform);
			view.finishStory.lv1 = Build.Node("lv1", view.finishStory.transform).AddComponent<SkeletonAnimation>();
			view.finishStory.enabled = false;
			// The finish story starts disabled and at zero scale, so nothing of it shows at first.
			view.finishStory.transform.localScale = Vector3.zero;
			Transform gaming = view.gaming = Build.Node("Gaming", view.transform).transform;
			gaming.gameObject.SetActive(false);

			// The trash bin sits at x 2.5 and the carton at x 4, both at y -1.5; the view keeps
			// each collider's parent, which is the bin sprite.
			Collider2D trashHit = Bin("trash", gaming, 2.5f), cartonHit = Bin("carton", gaming, 4);
			view.trash = trashHit.transform.parent;
			view.carton = cartonHit.transform.parent;
			view.garbages = new List<Collider2D>();
			// Pieces are placed at x -3, -1.8, -0.6 and 0.6 on y -2.5; names holding "garbage" aim
			// at the trash, and the toys aim at the carton.
			string[] pieces = { "garbage1", "toy1", "garbage2", "toy2" };
			for (int i = 0; i < pieces.Length; i++)
			{
				var piece = DragTool<SpriteDragCollistionTool>(Build.Sprite(pieces[i], gaming, -3 + i * 1.2f, -2.5f).gameObject, false, pieces[i].Contains("garbage") ? trashHit : cartonHit);
				piece.onSpriteHover.AddListener(view.OnGarbageHover);
				view.garbages.Add(piece.GetComponent<Collider2D>());
			}

			var board = Build.Collider(Build.Node("WoodCollider", gaming, -2, 1.5f));
			Build.Node("Outline", board.transform);
			view.oldwoods = new List<Collider2D>();
			view.newwoods = new List<SpriteRenderer>();
			view.woodTools = new List<RectTransform>();
			for (int i = 0; i < 3; i++)
			{
				// old is declared inside the loop, so each click lambda captures its own board, at
				// x -3, -2 or -1.
				var old = Build.Collider(Build.Sprite("oldwood" + (i + 1), gaming, -3 + i, 1.5f).gameObject, false);
				Build.Node("targetPos", old.transform, 0, -6);
				Build.OnClick(old.gameObject, () => view.OnWoodClick(old));
				view.oldwoods.Add(old);
				view.newwoods.Add(Build.Sprite("newwood" + (i + 1), gaming, -3 + i, 1.5f, 0));
				// All three wood tool images aim at the one WoodCollider at (-2, 1.5), not at a
				// single board.
				var wood = DragTool<CollisionTriggerTool>(Build.Image("woodTool" + (i + 1), canvas, -200, -200).gameObject, true, board);
				wood.onHover.AddListener(view.OnWoodToolHover);
				wood.gameObject.SetActive(false);
				view.woodTools.Add((RectTransform)wood.transform);
			}

			view.bugs = new List<Transform>();
			var bugHits = new List<Collider2D>();
			for (int i = 0; i < 3; i++)
			{
				Transform bug = Build.Sprite("bug" + (i + 1), gaming, 1 + i, 1).transform;
				// Bugs start at zero scale, so they are unseen though active; their colliders
				// become the spray's targets.
				bug.localScale = Vector3.zero;
				bugHits.Add(Hit(bug));
				view.bugs.Add(bug);
			}
			view.dust = Build.Sprite("dust", gaming, 0, 0, 0);
			view.bright = Build.Sprite("bright", gaming, 0, 0, 0);
			view.dustTool = Brush("DustTool", canvas, Hit(view.dust.transform), view.OnDustBrushToolHover);
			view.brightTool = Brush("BrightTool", canvas, Hit(view.bright.transform), view.OnBrightBrushToolHover);
			var patchHits = new List<Collider2D>();
			for (int i = 0; i < 3; i++)
			{
				patchHits.Add(Hit(Build.Sprite("patch" + (i + 1), gaming, -2 + i * 2, -3).transform));
			}
			view.paint_dust = Build.Sprite("paint_dust", gaming, 0, -3);
			view.progress = Build.Ui("Progress", canvas, 0, 250).gameObject.AddComponent<ProgressIndicator>();
			view.progress.fill = Build.Image("Fill", view.progress.transform);
			view.progress.gameObject.SetActive(false);

			Transform bar = canvas.Find("FirstBar");
			string[] names = { "CartonTool", "WoodTool", "PesticideTool", "MopTool", "BookTool" };
			// The mop's click is null, so it is not a click tool, gets no listener and is only
			// dragged.
			UnityAction[] clicks = { view.OnCartonToolClick, view.OnWoodToolClick, view.OnPesticideToolClick, null, view.OnBookToolClick };
			view.tools = new UIToolCompleteCheck[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				var tool = view.tools[i] = Build.Image(names[i], bar, 0, 200 - i * 100).gameObject.AddComponent<UIToolCompleteCheck>();
				// Only the carton icon starts touchable.
				tool.touchEnable = i == 0;
				tool.clickTool = clicks[i] != null;
				if (clicks[i] != null) tool.onClickTool.AddListener(clicks[i]);
			}
			// tools[2], the pesticide icon, is also made a drag tool over all three bugs.
			GameObject spray = view.tools[2].gameObject;
			DragTool<CollisionTriggerTool>(spray, true, bugHits.ToArray()).onHover.AddListener(view.OnPesticideToolHover);
			Build.Ui("handle", Build.Ui("style", spray.transform));
			Build.Particle("Spray", spray.transform);
			DragTool<CollisionTriggerTool>(view.tools[3].gameObject, true, patchHits.ToArray()).onHover.AddListener(view.OnMopToolHover);
		});
		Host.RegisterPrefab("JigsawBookPopup", () => Popup<JigsawSecondPopController>("JigsawBookPopup", p =>
		{
			for (int i = 1; i <= 4; i++)
			{
				// Slot i and piece i share x, from -150 to 150 in steps of 100; the pieces start
				// 200 lower, at y -140.
				p.slots.Add(Build.Collider(Build.Image("slot" + i, p.transform, -250 + i * 100, 60).gameObject).transform);
				GameObject piece = Build.Image("piece" + i, p.transform, -250 + i * 100, -140).gameObject;
				piece.AddComponent<SpriteDrag>();
				Build.Collider(piece);
				p.pieces.Add(piece.transform);
			}
		}));
	}

	/// <summary>
	/// A hidden brush in the canvas that rubs the sprite over target.
	/// </summary>
	static RectTransform Brush(string name, Transform canvas, Collider2D target, UnityAction<CollisionTriggerTool> onHover)
	{
		var brush = DragTool<CollisionTriggerTool>(Build.Image(name, canvas, -200, -200).gameObject, true, target);
		brush.onHover.AddListener(onHover);
		brush.gameObject.SetActive(false);
		// The cast assumes the image node has a RectTransform; any other transform would throw.
		return (RectTransform)brush.transform;
	}

	/// <summary>
	/// A hidden bin with its "Collider" (and the hint under it) and the "Set" its pieces go in.
	/// </summary>
	static Collider2D Bin(string name, Transform parent, float x)
	{
		Transform bin = Build.Sprite(name, parent, x, -1.5f).transform;
		Collider2D hit = Hit(bin);
		Build.Node("Hint", hit.transform);
		Build.Node("Set", bin, 0, 0.3f);
		bin.gameObject.SetActive(false);
		return hit;
	}

	/// <summary>
	/// The "Collider" child a tool hits on the sprite.
	/// </summary>
	static Collider2D Hit(Transform sprite)
	{
		return Build.Collider(Build.Node("Collider", sprite));
	}
}
