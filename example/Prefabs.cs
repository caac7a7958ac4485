// The prefabs that Resources.Load and the scenes ask for, as the host's assets.
using UnityEngine;
using static Build;

/// <summary>
/// Registers named prefab builders with the engine and keeps the unnamed ones in fields that the
/// scene builders read.
/// </summary>
static class Prefabs
{
	/// <summary>
	/// Filled by Register; goDot is read by Build.Indicator and agPiece by the game scene as
	/// csManager.agPrefab.
	/// </summary>
	public static GameObject goDot;
	public static GameObject[] agPiece;

	public static void Register()
	{
		Engine.MakePrefab("Prefabs/em_exit", () =>
		{
			GameObject go = Box(Sprite("em_exit", 0, 0, "oven_exit_bg").gameObject, 6.4f, 9.6f);
			// "yes" sits at x -1 and sends exitYesClick, and "no" sits at x 1 and sends
			// exitNoClick; each gets a 1.4 by 0.8 box.
			foreach (string s in new[] { "yes", "no" })
				Box(Add<tk2dBtn>(Sprite("bt_" + s, s == "yes" ? -1 : 1, -0.5f, "oven_exit_" + s, go, -0.1f).gameObject, b => b.sMessage = s == "yes" ? "exitYesClick" : "exitNoClick").gameObject, 1.4f, 0.8f);
			Text("exit_text", 0, 0.8f, "Quit the game?", go, -0.1f);
			return go;
		});
		Engine.MakePrefab("Prefabs/FingerGestures", () => Add<FingerGestures>(Obj("FingerGestures", 0, 0)).gameObject);
		Engine.MakePrefab("em_Waiting", () => Waiting("em_Waiting"));
		Engine.MakePrefab("Prefabs/em_message", () =>
		{
			GameObject go = Obj("em_message", 0, 0);
			Add<cs_message>(go, m => { m.tkTitle = Sprite("title", 0, 0.3f, "oven_local_infotitle", go); m.tkComment = Sprite("comment", 0, -0.2f, "", go); });
			return go;
		});
		// Registered with a null name, so the scenes reach this prefab only through the returned
		// object kept in goDot.
		goDot = Engine.MakePrefab(null, () => Sprite("indicator_dot", 0, 0, "oven_indicator").gameObject);
		// The ids are 4, 5, 7 and 8; bX is true for "2x1" and "3x1", which sets bAxisX on their
		// cs_piece1.
		agPiece = new[] { Piece("1x2", 4, 2, false), Piece("1x3", 5, 3, false), Piece("2x1", 7, 2, true), Piece("3x1", 8, 3, true) };
	}

	/// <summary>A bread piece: anchored on its left cell when horizontal, on its top cell when vertical.</summary>
	static GameObject Piece(string size, int id, int len, bool bX)
	{
		return Engine.MakePrefab(null, () =>
		{
			GameObject go = Obj("piece_" + size, 0, 0);
			// Every piece carries the "blockused" tag.
			go.tag = "blockused";
			Add<cs_piece1>(go, p => { p.iID = id; p.iPiceceCount = len; p.bAxisX = bX; p.bAxisY = !bX; });
			// fMid centres the sprite and box over the len cells from the anchor: for len 3, fMid
			// is 1, so a horizontal piece is centred at (1,0) and a vertical one at (0,-1).
			float fMid = (len - 1) / 2f;
			Sprite("Sprite", bX ? fMid : 0, bX ? 0 : -fMid, "oven_bread_" + size, go);
			// The second sprite is a copy 0.05 lower at z 0.1, behind the first.
			Sprite("Sprite_s", bX ? fMid : 0, bX ? -0.05f : -fMid - 0.05f, "oven_bread_" + size, go, 0.1f);
			// Each cell takes 0.95 of a unit, so a horizontal 3-long piece has a 2.85 by 0.95 box
			// and a small gap is left between neighbours.
			return Box(go, bX ? len * 0.95f : 0.95f, bX ? 0.95f : len * 0.95f, bX ? fMid : 0, bX ? 0 : -fMid);
		});
	}
}
