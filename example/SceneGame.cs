// The host's game scene: the 6x6 oven board from (-3,-4) to (3,2), one world unit a cell.
using UnityEngine;
using static Build;

static partial class Scenes
{
	/// <summary>
	/// Objects are created before the components that point at them, because each init lambda reads
	/// its references when Add runs; csManager's fields are set last, once everything exists.
	/// </summary>
	static void Game()
	{
		Camera();
		GameObject goManager = Obj("em_manager", 0, 0);
		// Kept so that its fields can be wired at the end of this method.
		cs_manager csManager = Add<cs_manager>(goManager);
		GameObject goSave = Obj("em_savestatelevel", 0, 0);
		Add<cs_save_state_level>(goSave);
		// Made active so it can be passed around, then deactivated as the last step of the scene.
		GameObject goWaiting = Waiting();
		// Created empty here because several components need it; its cs_hint is added later, once
		// the selection, ghost and hint button it points at exist.
		GameObject goHint = Obj("em_hint", 0, 0, null, -1);
		GameObject goScene = Obj("game_scene", 0, 0);
		GameObject goInfo = Info(3.2f).gameObject;
		GameObject goMoveCount = Text("move_count", 0, 2.8f, "").gameObject;
		Add<cs_movecount>(goMoveCount, m => m.tktxHintCount = goMoveCount.GetComponent<tk2dTextMesh>());

		// The collider is on the empty parent and the sprite is its first child, which cs_bt_next
		// takes as goBtSprite through GetChild(0); adding another child first would change that.
		GameObject goNext = Box(Obj("bt_next", 2.5f, 2.8f), 0.8f, 0.6f);
		Sprite("bt_next_sprite", 2.5f, 2.8f, "oven_bt_next", goNext);
		Add<cs_bt_next>(goNext, b => { b.goManager = goManager; b.goHint = goHint; b.goSave = goSave; b.goBtSprite = goNext.transform.GetChild(0).gameObject; });
		GameObject goPrev = Box(Obj("bt_prev", -2.5f, 2.8f), 0.8f, 0.6f);
		tk2dSprite tkPrev = Sprite("bt_prev_sprite", -2.5f, 2.8f, "oven_bt_prev", goPrev);
		Add<cs_bt_previous>(goPrev, b => { b.goManager = goManager; b.goHint = goHint; b.tkButton = tkPrev; b.goBtSprite = tkPrev.gameObject; });
		GameObject goNextStage = StageButton("bt_next_stage", 2.7f);
		Add<cs_bt_next_stage>(goNextStage);
		GameObject goPrevStage = StageButton("bt_prev_stage", -2.7f);
		Add<cs_bt_previous_stage>(goPrevStage);

		// Placed at z 2, behind everything else in the scene.
		GameObject goRed = Obj("background_red", 0, -1, null, 2);
		Add<tk2dTiledSprite>(goRed);
		Add<cs_sprite_color_loop>(goRed);
		GameObject[] agSmoke = new GameObject[3];
		string[] asSmoke = { "smoke", "smoke_mid", "smoke_small" };
		for (int i = 0; i < 3; i++)
		{
			GameObject go = agSmoke[i] = Obj(asSmoke[i], 0, 0, null, -0.5f);
			// i is read by the init lambda during Add, so each smoke gets its own index 0, 1 or 2;
			// each is also paired with a child sprite from SmokeSprite.
			Add<cs_smoke>(go, s => { s.goSprite = SmokeSprite(go); s.goManager = goManager; s.iAnimName = i; });
		}
		tk2dTextMesh tkIndex = Text("level_index", 2.2f, 4.2f, "");
		GameObject goModeUnlimited = Obj("mode_unlimited", 0, 0);
		// The navigation and stage buttons and the level index are the objects that
		// cs_mode_unlimited is given to hide.
		Add<cs_mode_unlimited>(goModeUnlimited, m => m.agHide = new[] { goNext, goPrev, goNextStage, goPrevStage, tkIndex.gameObject, null });

		// With a GestureRecognizer on game_scene, the FingerGestures events reach game_scene even
		// when the finger is on no collider.
		Add<GestureRecognizer>(goScene);
		Add<cs_fingergesture>(goScene, f => { f.goManager = goManager; f.goHint = goHint; f.goMoveCount = goMoveCount; });
		GameScene gameScene = Add<GameScene>(goScene, g =>
		{
			g.csManager = csManager;
			g.csInfo = goInfo.GetComponent<cs_info>();
			g.tktxHintCount = Text("hint_count", 0.5f, -4.45f, "");
		});
		// The back, retry and hint buttons all send their messages to game_scene; the hint button
		// is kept for cs_hint and the door.
		Button("bt_back", -2.7f, 4.2f, goScene, "backClick");
		Button("bt_retry", -1.5f, -4.45f, goScene, "reloadClick");
		GameObject goBtHint = Button("bt_hint", -0.4f, -4.45f, goScene, "hintClick");

		GameObject goGhost = Obj("hint_ghost", 0, 0, null, -0.8f);
		Add<cs_hint_ghost>(goGhost, g =>
		{
			g.go1x2 = Sprite("ghost_1x2", 0, 0, "oven_ghost_1x2", goGhost).gameObject;
			g.go1x3 = Sprite("ghost_1x3", 0, 0, "oven_ghost_1x3", goGhost).gameObject;
			g.go2x1 = Sprite("ghost_2x1", 0, 0, "oven_ghost_2x1", goGhost).gameObject;
			g.go3x1 = Sprite("ghost_3x1", 0, 0, "oven_ghost_3x1", goGhost).gameObject;
		});
		GameObject goSelection = Obj("selection", 0, 0, null, -0.2f);
		cs_selection csSelection = Add<cs_selection>(goSelection);
		// Ten selection sprites, numbered 0 to 9, each hidden until used.
		for (int i = 0; i < 10; i++)
		{
			csSelection.agSelection[i] = Sprite("selection_" + i, 0, 0, "oven_selection_" + i, goSelection).gameObject;
			csSelection.agSelection[i].SetActive(false);
		}
		// cs_hint is added after goSelection, goBtHint, gameScene and goGhost exist, since its
		// init reads them all; the result is also stored in gameScene.csHint.
		gameScene.csHint = Add<cs_hint>(goHint, h =>
		{
			h.goManager = goManager;
			h.goArrowTop = Sprite("arrow_top", 0, 0.6f, "oven_hint_arrow_top", goHint).gameObject;
			h.goArrowBottom = Sprite("arrow_bottom", 0, -0.6f, "oven_hint_arrow_bottom", goHint).gameObject;
			h.goArrowLeft = Sprite("arrow_left", -0.6f, 0, "oven_hint_arrow_left", goHint).gameObject;
			h.goArrowRight = Sprite("arrow_right", 0.6f, 0, "oven_hint_arrow_right", goHint).gameObject;
			h.goHintBG = Sprite("hint_bg", 0, 0, "oven_hint_bg", goHint).gameObject;
			h.goHintDistance = Text("hint_distance", 0, 0, "", goHint, -0.1f).gameObject;
			h.goSelection = goSelection;
			h.goBtHint = goBtHint;
			h.gameScene = gameScene;
			h.goHintGhost = goGhost;
		});

		// A full-screen door at z -5 in front of the board, with two child groups at z -5.1 for
		// the normal and endless modes.
		GameObject goDoor = Box(Obj("door_next", 0, 0, null, -5), 6.4f, 9.6f);
		GameObject goDoorNormal = Obj("door_normal", 0, 0, goDoor, -5.1f), goDoorUnlimited = Obj("door_unlimited", 0, 0, goDoor, -5.1f);
		tk2dTextMesh tkTotal = Text("total_score", 0, -1, "", goDoorNormal, -5.1f);
		// cs_score and cs_totalscore share this one text mesh, and bMode0000 is set only here, not
		// in the store's count.
		Add<cs_score>(tkTotal.gameObject, s => { s.tktxComment = tkTotal; s.bMode0000 = true; });
		Add<cs_totalscore>(tkTotal.gameObject);
		Add<GestureRecognizer>(goDoor);
		Add<cs_door_next>(goDoor, d =>
		{
			d.goSaveStateLevel = goSave;
			d.goPanel = Sprite("panel", 0, 0, "oven_door_panel", goDoor, -5.05f).gameObject;
			d.goManager = goManager;
			d.goBtHint = goBtHint;
			d.gameScene = gameScene;
			d.tktxClearMessage = Text("clear_message", 0, 1.5f, "", goDoor, -5.1f);
			// Three stars at x -1, 0 and 1; each star at z -5.2 lies in front of its background at
			// z -5.1.
			for (int i = 0; i < 3; i++)
			{
				d.atkStarBg[i] = Sprite("star_bg" + i, -1 + i, 0.5f, "oven_star_bg", goDoor, -5.1f);
				d.agStar[i] = Sprite("star" + i, -1 + i, 0.5f, "oven_star", goDoor, -5.2f).gameObject;
			}
			// Ten a row, 0.5 apart: for i = 13, x = -2.25 + 0.5 * 3 = -0.75 and y = -1 - 0.5 * 1 =
			// -1.5, giving three rows under the normal group.
			for (int i = 0; i < 30; i++)
				d.atkSprite[i] = Sprite("unlimited_star" + i.ToString("00"), -2.25f + 0.5f * (i % 10), -1 - 0.5f * (i / 10), "oven_star_unlimited_off", goDoorUnlimited, -5.1f);
			d.goTotalScore = tkTotal.gameObject;
			d.goModeUnlimited = goDoorUnlimited;
			d.goModeNormal = goDoorNormal;
			d.goWaiting = goWaiting;
			d.goInfo = goInfo;
			// These two corners span a click area from (-2.5,-3) to (2.5,1) on the door.
			d.trClickMax = Obj("door_click_max", 2.5f, 1).transform;
			d.trClickMin = Obj("door_click_min", -2.5f, -3).transform;
		});

		// The corners (-3,-4) and (3,2) give the 6 by 6 board of one unit a cell.
		csManager.goGridMax = Obj("grid_max", 3, 2);
		csManager.goGridMin = Obj("grid_min", -3, -4);
		csManager.trRoot = Obj("pieces", 0, 0).transform;
		csManager.goDoorNext = goDoor;
		csManager.txmhLevelName = Text("level_name", 0, 4.2f, "");
		csManager.txmhLevelIndex = tkIndex;
		csManager.goSaveStateLevel = goSave;
		// Placed at x 3.4, just past the board's right edge at x 3.
		csManager.goCollisionIcecream = Sprite("collision_icecream", 3.4f, 0, "oven_icecream_out").gameObject;
		csManager.goBtNext = goNext;
		csManager.goBtPrev = goPrev;
		csManager.goSmoke = agSmoke[0];
		csManager.goSmoke_mid = agSmoke[1];
		csManager.goSmoke_small = agSmoke[2];
		csManager.goBackGroundRed = goRed;
		csManager.goMoveCount = goMoveCount;
		// Prefabs.agPiece is filled by Prefabs.Register, which the Host constructor runs before
		// any scene is loaded.
		csManager.agPrefab = Prefabs.agPiece;
		csManager.goModeUnlimited = goModeUnlimited;
		csManager.goWaiting = goWaiting;
		csManager.goUnlimitedModeTitle = Text("unlimited_title", 0, 4.2f, "Endless").gameObject;
		// Hidden only after every component holds its reference.
		goWaiting.SetActive(false);
	}

	/// <summary>
	/// The sprite is "oven_" plus the name, with a 0.9 by 0.6 box on the bottom row at y -4.45 and
	/// an empty TextMesh child just above it at y -4.1.
	/// </summary>
	static GameObject StageButton(string name, float x)
	{
		GameObject go = Box(Sprite(name, x, -4.45f, "oven_" + name).gameObject, 0.9f, 0.6f);
		Add<TextMesh>(Obj("New Text", x, -4.1f, go, -0.1f));
		return go;
	}
}
