/*
 * Plays levels through the host as a user would, by taps, drags and waits, and checks the texts,
 * sprites, PlayerPrefs and host output that follow. Each test starts a new Play, so prefs and
 * static fields start fresh. Game sets the prefs a level needs before the title is shown, and
 * Solve and Drag supply the moves. Positions are world units of one per cell, with y growing
 * upward, so dragging to a larger y moves a vertical piece up.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
	/// <summary>Opens a level from the title, as a user would, with that level unlocked.</summary>
	static Play Game(int iStage = 0, int iLevel = 0, int iHints = 5)
	{
		Play play = new Play();
		PlayerPrefs.SetInt("stnmsv", iStage);
		PlayerPrefs.SetInt("stnm", iStage);
		PlayerPrefs.SetInt("lv", iLevel);
		PlayerPrefs.SetInt("hint", iHints);
		// A level past the first opens only with a saved key; 0 writes one with no stars, such as
		// s_00_05 for level 5.
		if (iLevel > 0) PlayerPrefs.SetInt(string.Format("s_{0:D2}_{1:D2}", iStage, iLevel), 0);
		// The level page holds 24 slots, so level 383 is tapped as level_23 on the page that lv
		// opens.
		return play.Start("tap bt_confirm", "tap level_" + (iLevel % 24).ToString("00"), "wait 1");
	}

	static int Stars() { return Enumerable.Range(0, 3).Count(i => Play.Find("star" + i) != null); }

	/// <summary>
	/// liHintGameObj holds the pieces in board order, so index 0 is the ice cream.
	/// </summary>
	static Vector3 Pos(int iPiece) { return Play.Find("em_manager").GetComponent<cs_manager>().liHintGameObj[iPiece].transform.position; }

	[Fact]
	public void PlayingALevelToTheEndScoresAndOpensTheNext()
	{
		Play play = Game();
		Assert.Equal("0/3", Play.Text("move_count"));
		Assert.Equal(Pos(0).x + 0.5f, Play.Find("smoke").transform.position.x);
		Assert.NotNull(Play.Find("smoke_sprite"));
		Transform trSelection = Play.Find("selection").transform, trPiece = Play.Find("em_manager").GetComponent<cs_manager>().liHintGameObj[3].transform;
		bool bFollowed = false;
		// Runs every frame during Solve and records whether, at some frame, the selection marker
		// sat exactly on piece 3 while it was below y 0.4, that is, while it was being dragged.
		Engine.frameHooks.Add(() => bFollowed |= Play.Find("selection_5") != null && trSelection.position == trPiece.position && trPiece.position.y < 0.4f);
		string sOut = play.Solve();
		Assert.True(bFollowed);
		Assert.Contains("sound: sound/drag01_00\nsound: sound/oven_open2", sOut);
		// Level 1 needs 3 moves, and using exactly 3 earns all three stars.
		Assert.Equal(("3/3", "Level 1", 3), (Play.Text("move_count"), Play.Text("clear_message"), Stars()));
		// The stars are saved under s_00_00, and the next level's key is written as 0, which opens
		// it; -1 would mean the key is missing.
		Assert.Equal((3, 0), (PlayerPrefs.GetInt("s_00_00"), PlayerPrefs.GetInt("s_00_01", -1)));
		// The 40 points show padded to seven digits and also reach the native side as a score.
		Assert.Equal("0000040", Play.Text("total_score"));
		Assert.Contains("native: achieve|0", sOut);
		Assert.Contains("native: score|40", sOut);
		// The tap after the clear opens level 2, whose minimum is 4 moves, and removes the result
		// panel.
		play.Do("tap 0 0");
		Assert.Equal(("02/384", "0/4"), (Play.Text("level_index"), Play.Text("move_count")));
		Assert.Null(Play.Find("panel"));
	}

	[Fact]
	public void PiecesMoveOnlyAlongTheirAxisIntoFreeCells()
	{
		Play play = Game();
		// Each of these drags breaks the rule in the test name, so the count stays 0 and the
		// pieces stay where they were.
		play.Do("drag -1.5 -0.5 1.5 -0.5", "drag -1.5 -0.5 -1.5 1.5", "drag 2.5 -1.5 2.5 -4");
		Assert.Equal(("0/3", -1.5f, -0.5f), (Play.Text("move_count"), Pos(0).x, Pos(0).y));
		Assert.Equal(-1.5f, Pos(2).y);
		// Piece 3 is dragged 3 cells up but ends at 1.5, one cell above 0.5, and this counts as
		// one move.
		play.Do("drag 0.5 0.5 0.5 3.5");
		Assert.Equal(("1/3", 1.5f), (Play.Text("move_count"), Pos(3).y));
		// A 0.2-unit drag, less than a cell, leaves both the piece and the count as they were.
		play.Do("drag 0.5 1.5 0.6 1.3");
		Assert.Equal(("1/3", 1.5f), (Play.Text("move_count"), Pos(3).y));
	}

	[Fact]
	public void StarsFollowTheMoveRuleAndTheLastLevelReturnsToTheLevelPage()
	{
		// Level 383 is the last of country 0's 384 levels. Two wasted moves give 11 against a
		// minimum of 9 and two stars; the same two on level 1 give 5 against 3 and one star.
		Play play = Game(0, 383);
		string sOut = play.Solve(2);
		Assert.Equal(("11/9", "USA's Levels", 2), (Play.Text("move_count"), Play.Text("clear_message"), Stars()));
		Assert.Contains("native: achieve|1", sOut);
		// After the last level the tap goes back to the level page, because there is no next
		// level.
		Assert.Contains("scene: sc_selectlevel", play.Do("tap 0 0"));
		play = Game();
		play.Solve(2);
		Assert.Equal(("5/3", 1), (Play.Text("move_count"), Stars()));
	}

	[Fact]
	public void ReplayWithFewerStarsChangesNothing()
	{
		Play play = Game();
		play.Solve();
		// Continues to level 2, then steps back to level 1 to play it worse.
		play.Do("tap 0 0", "tap bt_prev");
		Assert.Equal("01/384", Play.Text("level_index"));
		string sOut = play.Solve(2);
		Assert.Equal(1, Stars());
		// A worse replay keeps the saved 3 stars and the 40 high score, and sends no new score.
		Assert.Equal((3, 40f), (PlayerPrefs.GetInt("s_00_00"), GameManager.highScore));
		Assert.DoesNotContain("native: score", sOut);
	}

	[Fact]
	public void HintSpendsOneAndGuidesEachStepToTheExit()
	{
		Play play = Game();
		// A hint spends one of the 5, both on screen and in prefs.
		play.Do("tap bt_hint");
		Assert.Equal(("4", 4), (Play.Text("hint_count"), PlayerPrefs.GetInt("hint")));
		cs_hint csHint = Play.Find("em_hint").GetComponent<cs_hint>();
		int iSteps = 0;
		// Each pass follows one hint step. The distance shown is the number of cells between the
		// piece and its ghost, exactly one arrow shows, and the drag lands the piece on the ghost.
		// The cap of 5 stops a loop that would never end.
		while (csHint.bRunningHint && iSteps < 5)
		{
			GameObject goGhost = Play.Find("hint_ghost").GetComponentsInChildren<tk2dSprite>()[0].gameObject;
			Vector3 from = csHint.goBlock1.transform.position, to = goGhost.transform.position;
			float fDist = Mathf.Abs(to.x - from.x) + Mathf.Abs(to.y - from.y);
			Assert.Equal(fDist.ToString(), Play.Text("hint_distance"));
			Assert.Single(new[] { "arrow_top", "arrow_bottom", "arrow_left", "arrow_right" }, a => Play.Find(a) != null);
			// Invariant culture keeps a decimal point in the coordinates whatever the machine's
			// locale.
			play.Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", from.x, from.y, to.x, to.y), "wait 0.5");
			iSteps++;
		}
		// Level 1's hint guides two steps. The ice cream's exit then comes without a hint, and the
		// level clears during the wait.
		Assert.Equal(2, iSteps);
		Assert.Null(Play.Find("hint_distance"));
		play.Do("wait 2");
		Assert.Equal("Level 1", Play.Text("clear_message"));
	}

	[Fact]
	public void HintWithNoneLeftAsksToCharge()
	{
		Play play = Game(0, 0, 0);
		play.Do("tap bt_hint");
		// With no hints left, the charge message appears, no hint path is shown, and the count
		// stays 0.
		Assert.Equal("oven_local_infotxt_chargehint", Play.Sprite("comment"));
		Assert.Null(Play.Find("hint_distance"));
		Assert.Equal(0, PlayerPrefs.GetInt("hint"));
	}

	[Fact]
	public void RetryRebuildsTheLevelAndBackReturnsToTheLevelPage()
	{
		Play play = Game();
		play.Do("drag 0.5 0.5 0.5 1.5");
		Assert.Equal("1/3", Play.Text("move_count"));
		play.Do("tap bt_retry");
		// Retry resets the count and puts piece 3 back at 0.5.
		Assert.Equal(("0/3", 0.5f), (Play.Text("move_count"), Pos(3).y));
		Assert.Contains("scene: sc_selectlevel", play.Do("tap bt_back"));
	}

	[Fact]
	public void NextAndPreviousLevelButtonsMoveBetweenUnlockedLevels()
	{
		Play play = new Play();
		// Only level 2 is opened, so next can work once and then has nothing to reach.
		PlayerPrefs.SetInt("s_00_01", 0);
		play.Start("tap bt_confirm", "tap level_00", "wait 1");
		Assert.Null(Play.Find("bt_prev_sprite"));
		play.Do("tap bt_next");
		Assert.Equal(("02/384", "0/4"), (Play.Text("level_index"), Play.Text("move_count")));
		Assert.Null(Play.Find("bt_next_sprite"));
		// Next does nothing on level 2 because level 3 is locked; prev returns to level 1 and its
		// 3-move minimum.
		play.Do("tap bt_next", "tap bt_prev");
		Assert.Equal(("01/384", "0/3"), (Play.Text("level_index"), Play.Text("move_count")));
	}

	[Fact]
	public void CountryButtonsJumpToTheNeighboursFirstLevel()
	{
		// Country 11 shows as 12/14. Next country opens country 12 at the first of its 216 levels
		// and saves it in stnm; prev and then back land on UK's level page.
		Play play = Game(11);
		Assert.Equal("12/14", Play.Find("New Text").GetComponent<TextMesh>().text);
		play.Do("tap bt_next_stage");
		Assert.Equal(("13/14", "01/216", 12), (Play.Find("New Text").GetComponent<TextMesh>().text, Play.Text("level_index"), PlayerPrefs.GetInt("stnm")));
		play.Do("tap bt_prev_stage", "tap bt_back");
		Assert.Equal("UK", Play.Text("pack_name"));
	}

	[Fact]
	public void CountryButtonsStopAtTheFirstAndLastCountry()
	{
		// Country 13 is the last and country 0 the first, so these taps leave stnm and the level
		// as they were.
		Game(13).Do("tap bt_next_stage");
		Assert.Equal((13, "14/14"), (PlayerPrefs.GetInt("stnm"), Play.Find("New Text").GetComponent<TextMesh>().text));
		Game(0).Do("tap bt_prev_stage");
		Assert.Equal((0, "01/384"), (PlayerPrefs.GetInt("stnm"), Play.Text("level_index")));
	}

	static int Moves() { return int.Parse(Play.Text("move_count").Split('/')[1]); }

	/// <summary>Runs the frames until the endless board is ready (its search may take a few hundred frames).</summary>
	static void Ready(Play play)
	{
		// Waits up to 120 half-second steps, 60 seconds of game time, while the waiting panel
		// stays.
		for (int i = 0; i < 120 && Play.Find("em_waiting") != null; i++) play.Do("wait 0.5");
	}

	[Fact]
	public void EndlessModeMakesBoardsOfFiveToFifteenMoves()
	{
		// Endless mode shows the waiting panel while a board is made, sets stnm to 14, and makes
		// boards that need 5 to 15 moves.
		Play play = new Play().Start();
		bool bWaited = false;
		Engine.frameHooks.Add(() => bWaited |= Play.Find("em_waiting") != null);
		play.Do("tap bt_unlimited");
		Ready(play);
		Assert.True(bWaited);
		Assert.Equal(14, PlayerPrefs.GetInt("stnm"));
		Assert.NotNull(Play.Find("unlimited_title"));
		Assert.InRange(Moves(), 5, 15);
		play.Solve();
		Assert.Equal(("Cleared 1", 3), (Play.Text("clear_message"), Stars()));
		// A 3-star clear fills 3 of the 30 star slots.
		Assert.Equal(3, Enumerable.Range(0, 30).Count(i => Play.Sprite("unlimited_star" + i.ToString("00")) == "oven_star_unlimited"));
		bWaited = false;
		// The tap after a clear makes a new board, again behind the waiting panel, and starts its
		// count at 0.
		play.Do("tap 0 0");
		Ready(play);
		Assert.True(bWaited);
		Assert.Equal("0/" + Moves(), Play.Text("move_count"));
		Assert.Contains("scene: sc_selectstage", play.Do("tap bt_back"));
	}

	[Fact]
	public void ThirtyEndlessStarsGiveAHintAndTheRestCarryOver()
	{
		Play play = new Play().Start("tap bt_unlimited");
		Ready(play);
		// With 29 stars banked, 3 more make 32: 30 of them become one hint, taking 5 to 6, and 2
		// carry over. All 30 slots show full and the charged message appears.
		cs_manager.iCountUnlimitedStar = 29;
		play.Solve();
		Assert.Equal((2, 6), (cs_manager.iCountUnlimitedStar, PlayerPrefs.GetInt("hint")));
		Assert.True(Enumerable.Range(0, 30).All(i => Play.Sprite("unlimited_star" + i.ToString("00")) == "oven_star_unlimited"));
		Assert.Equal("oven_local_infotxt_chargedhint", Play.Sprite("comment"));
	}
}
