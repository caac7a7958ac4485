// The host's scenes: each is laid out when Application.LoadLevel names it, with every field the
// scripts use wired, as the scene files would under the engine.
using UnityEngine;
using static Build;

static partial class Scenes
{
	/// <summary>
	/// Maps each level name to its builder; this must be filled before Host.Start loads
	/// "sc_selectstage".
	/// </summary>
	public static void Register()
	{
		Engine.scenes["sc_selectstage"] = SelectStage;
		Engine.scenes["sc_selectlevel"] = SelectLevel;
		Engine.scenes["sc_option"] = Option;
		Engine.scenes["sc_store"] = Store;
		Engine.scenes["sc_game"] = Game;
	}

	/// <summary>
	/// The country choice screen: two flag slots that can be swiped, a confirm sprite and a row of
	/// menu buttons.
	/// </summary>
	static void SelectStage()
	{
		Camera();
		Add<cs_save_state_level>(Obj("em_savestatelevel", 0, 0));
		GameObject goTitle = Sprite("title", 0, 3.8f, "oven_title").gameObject;
		Add<cs_titlelooping>(goTitle);
		Add<LocalizeObject>(goTitle);
		// Holds the title text in English, Korean and Japanese.
		Add<LocalizeObject>(Text("title_text", 0, 3.1f, "Choose a country").gameObject, l => { l.engtext = "Choose a country"; l.kortext = "나라를 고르세요"; l.jptext = "国を選んでください"; });
		Add<cs_krmode>(Sprite("kr_only", 2.6f, 4.3f, "oven_kr_rating").gameObject);
		GameObject goSmoke = Obj("smoke_title", 1.6f, 3.4f);
		Add<cs_smoke_title>(goSmoke, s => { s.goSprite = SmokeSprite(goSmoke); s.fDelayStart = 0.5f; });
		Add<Rotator>(Sprite("light_rotator", 0, 0.8f, "oven_light", null, 1).gameObject);
		tk2dSprite tkLight = Sprite("entrance_light", 0, -1.2f, "oven_entrance_light", null, 0.5f);
		Add<cs_entrance_light>(tkLight.gameObject, l => l.tkSprite = tkLight);
		// This info starts on its own, since bAutoStart is true, unlike the ones in the game and
		// option scenes.
		Info(-0.3f, true);
		Add<cs_log>(Obj("log", 0, 0));

		GameObject goWaiting = Waiting();
		GameObject goNation = Obj("nation", 0, 0);
		// slot1 is one screen width of 6.4 to the right of slot0, so only one slot is on screen at
		// a time; each slot's flag, name and land are its children.
		GameObject goSlot0 = Obj("slot0", 0, 0.8f), goSlot1 = Obj("slot1", 6.4f, 0.8f);
		Add<GestureRecognizer>(goNation);
		Add<cs_finger_nation>(goNation, n =>
		{
			n.trSlot0 = goSlot0.transform;
			n.trSlot1 = goSlot1.transform;
			n.tkNation0 = Sprite("flag0", 0, 1.2f, "oven_nation_usa", goSlot0);
			n.tkNationName0 = Text("nation_name0", 0, 0.2f, "USA", goSlot0);
			n.tkNationLand0 = Sprite("land0", 0, 0.8f, "oven_nation_land_usa", goSlot0, 0.5f);
			n.tkNation1 = Sprite("flag1", 6.4f, 1.2f, "oven_nation_belgium", goSlot1);
			n.tkNationName1 = Text("nation_name1", 6.4f, 0.2f, "Belgium", goSlot1);
			n.tkButton = Sprite("bt_confirm", 0, -2.2f, "oven_bt_confirm");
			// The drag bounds run x ±3.2; the confirm area (-1.2,-2.8) to (1.2,-1.6) surrounds the
			// confirm sprite at (0,-2.2), and the left and right tap areas are 1 unit strips at
			// the screen edges.
			n.trMax = Obj("drag_max", 3.2f, 0).transform;
			n.trMin = Obj("drag_min", -3.2f, 0).transform;
			n.trClickMax = Obj("confirm_max", 1.2f, -1.6f).transform;
			n.trClickMin = Obj("confirm_min", -1.2f, -2.8f).transform;
			n.trClickMaxleft = Obj("left_max", -2.2f, 2).transform;
			n.trClickMinleft = Obj("left_min", -3.2f, -0.5f).transform;
			n.trClickMaxright = Obj("right_max", 3.2f, 2).transform;
			n.trClickMinright = Obj("right_min", 2.2f, -0.5f).transform;
			n.goArrowLeft = Sprite("arrow_left", -2.7f, 0.8f, "oven_arrow_left").gameObject;
			n.goArrowRight = Sprite("arrow_right", 2.7f, 0.8f, "oven_arrow_right").gameObject;
			n.goWaiting = goWaiting;
			n.goIndicator = Indicator(-0.8f).gameObject;
		});

		GameObject goStage = Obj("select_stage", 0, 0);
		Add<SelectStage>(goStage, s => s.goWaiting = goWaiting);
		// The x positions are -2.4 + 1.2i, so -2.4, -1.2, 0, 1.2 and 2.4; each sends, for example,
		// "rankClick" to the SelectStage object.
		string[] asButton = { "unlimited", "achievement", "rank", "option", "store" };
		for (int i = 0; i < asButton.Length; i++)
			Button("bt_" + asButton[i], -2.4f + 1.2f * i, -3.6f, goStage, asButton[i] + "Click");
	}

	/// <summary>
	/// Placed 0.2 above the parent's world position as its child at z -0.5, with an animator added.
	/// </summary>
	static GameObject SmokeSprite(GameObject parent)
	{
		GameObject go = Sprite("smoke_sprite", parent.transform.position.x, parent.transform.position.y + 0.2f, "smoke", parent, -0.5f).gameObject;
		Add<tk2dSpriteAnimator>(go);
		return go;
	}

	static void SelectLevel()
	{
		Camera();
		Obj("Cube_max", 3.2f, 3);
		Obj("Cube_min", -3.2f, -3);
		GameObject goStatic = Obj("lv_mode", 0, 0);
		// The second page starts one screen to the right, at x 6.4.
		GameObject goA = Obj("levels_a", 0, 0), goPlus = Obj("levels_plus", 6.4f, 0);
		Add<GestureRecognizer>(goStatic);
		cs_lv_mode_static cs = Add<cs_lv_mode_static>(goStatic, s =>
		{
			s.goLevels_a = goA;
			s.goLevels_plus = goPlus;
			s.goArrowLeft = Sprite("arrow_left", -2.9f, 0, "oven_arrow_left").gameObject;
			s.goArrowRight = Sprite("arrow_right", 2.9f, 0, "oven_arrow_right").gameObject;
			s.tktxPackName = Text("pack_name", 0, 3.6f, "");
			s.tktxPackNameShadow = Text("pack_name_shadow", 0.05f, 3.55f, "", null, 0.1f);
			s.goIndicator = Indicator(-3.5f).gameObject;
		});
		// Each page holds 24 levels, and the same index fills both arrays.
		for (int i = 0; i < 24; i++)
		{
			cs.agLevels_a[i] = LevelButton("level_" + i.ToString("00"), goA, i, goStatic);
			cs.agLevels_plus[i] = LevelButton("next_level_" + i.ToString("00"), goPlus, i, goStatic);
		}
		Button("bt_back", -2.6f, 4.2f, goStatic, "backClick");
	}

	static GameObject LevelButton(string name, GameObject parent, int i, GameObject goStatic)
	{
		// Four columns 1.4 apart and rows 1 apart, offset by the page's x: for i = 5 on the second
		// page, x = 6.4 - 2.1 + 1.4 = 5.7 and y = 2.5 - 1 = 1.5.
		float x = parent.transform.position.x - 2.1f + 1.4f * (i % 4), y = 2.5f - 1.0f * (i / 4);
		tk2dSprite tkBG = Sprite(name, x, y, "oven_whitebread", parent);
		GameObject go = Box(tkBG.gameObject, 1.2f, 0.9f);
		Add<cs_lv_mode_finger_level>(go, l =>
		{
			l.goLvModeStatic = goStatic;
			l.tkspBG = tkBG;
			// The hint mark sits at the top right, the lock and number over the centre, and three
			// medals 0.3 apart below it, all at z -0.1 in front of the bread.
			l.goHint = Sprite("hint", x + 0.4f, y + 0.3f, "oven_hint_mark", go, -0.1f).gameObject;
			l.goLock = Sprite("lock", x, y, "oven_lock", go, -0.1f).gameObject;
			l.tktxNumber = Text("number", x, y + 0.1f, "", go, -0.1f);
			l.goNumber = l.tktxNumber.gameObject;
			for (int k = 0; k < 3; k++)
				l.atkspMedal[k] = Sprite("medal" + k, x - 0.3f + 0.3f * k, y - 0.3f, "oven_star_off", go, -0.1f);
		});
		return go;
	}

	static void Option()
	{
		Camera();
		GameObject goOption = Obj("option", 0, 0);
		// Both switches start with the "oven_ox_o" sprite.
		Add<Option>(goOption, o =>
		{
			o.Music = Sprite("music_ox", 1.5f, 2, "oven_ox_o").gameObject;
			o.effect = Sprite("effect_ox", 1.5f, 1, "oven_ox_o").gameObject;
		});
		Button("bt_music", -0.5f, 2, goOption, "musicClick");
		Button("bt_effect", -0.5f, 1, goOption, "effectClick");
		Button("bt_back", -2.6f, 4.2f, goOption, "backClick");

		// An object with ten digit buttons, each sprite named by its digit, at x -2.7 + 0.6i along
		// y -3.
		GameObject goCheat = Obj("em_cheat", 0, -3);
		Add<cs_save_state_level>(goCheat);
		Add<cs_cheat>(goCheat);
		for (int i = 0; i < 10; i++)
			Add<cs_cheat_bt>(Box(Sprite(i.ToString(), -2.7f + 0.6f * i, -3, "oven_cheat_digit", goCheat).gameObject, 0.5f, 0.5f));
		Info(3.5f);

		// Exactly one flag is true for each button, chosen by its index, which the init lambda
		// reads during Add.
		string[] asReset = { "score0", "coin0", "hint99", "hint1" };
		for (int i = 0; i < asReset.Length; i++)
		{
			GameObject go = Box(Sprite("bt_" + asReset[i], -2.1f + 1.4f * i, -1, "oven_bt_" + asReset[i]).gameObject, 1.2f, 0.7f);
			Add<cs_save_state_level>(go);
			Add<cs_bt_reset_file>(go, r => { r.bToScore0 = i == 0; r.bToCoin0 = i == 1; r.bToHint99 = i == 2; r.bToHint1 = i == 3; });
		}
	}

	static void Store()
	{
		Camera();
		GameObject goWaiting = Waiting();
		GameObject goShop = Obj("em_lv_fingergesture", 0, 0);
		Add<GestureRecognizer>(goShop);
		Add<cs_save_state_level>(goShop);
		GameObject[] agBuy = new GameObject[4];
		// The four product ids name both the sprites and their "oven_store_" images.
		string[] asPid = { "takeoutbread_100hint", "takeoutbread_320hint", "takeoutbread_550hint", "takeoutbread_1800hint" };
		for (int i = 0; i < 4; i++)
		{
			// The rows are 4 by 1 at y 2, 0.8, -0.4 and -1.6, each tagged "button".
			agBuy[i] = Box(Sprite(asPid[i], 0, 2 - 1.2f * i, "oven_store_" + asPid[i]).gameObject, 4, 1);
			agBuy[i].tag = "button";
		}
		tk2dTextMesh tkCount = Text("hint_count", 0, 3.4f, "");
		Add<cs_score>(tkCount.gameObject, s => s.tktxComment = tkCount);
		Add<cs_bt_shop>(goShop, s =>
		{
			// The buttons are handed over in array order as goButton4 to goButton7.
			s.goButton4 = agBuy[0]; s.goButton5 = agBuy[1]; s.goButton6 = agBuy[2]; s.goButton7 = agBuy[3];
			s.goHint = tkCount.gameObject;
			s.goWaiting = goWaiting;
		});
		Button("bt_back", -2.6f, 4.2f, goShop, "backClick");
	}
}
