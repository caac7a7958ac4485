/*
 * Drives the country page, the level page, options, the store and the digit codes by taps and
 * drags, and checks names, sprites, prefs and the native and scene lines in the host output. On a
 * fresh start the country page opens at stnmsv. Its arrows sit at x ±2.7, y 0.8. A confirmed
 * country is saved in stnm, and going back reopens the page there.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Alpha of one indicator dot: the current page's dot is full and the others are dimmed.
	/// </summary>
	static float Alpha(int iDot) { return Play.Find("indicator").GetComponent<cs_indicator>().liIndic[iDot].GetComponent<tk2dSprite>().color.a; }

	[Fact]
	public void ArrowsAndLongDragsBrowseTheCountries()
	{
		Play play = new Play().Start("tap 2.7 0.8");
		Assert.Equal("Belgium", Play.Text("nation_name0"));
		Assert.Equal("oven_nation_land_belgium", Play.Sprite("land0"));
		Assert.NotNull(Play.Find("arrow_left"));
		Assert.Equal(1f, Alpha(1));
		// A 2-unit drag to the left turns to the next country.
		play.Do("drag 1 0.8 -1 0.8");
		Assert.Equal("Germany", Play.Text("nation_name0"));
		// A 1-unit drag to the right is too short to turn the page, so only the left arrow moves
		// back to Belgium, leaving Germany's dot at 0.35.
		play.Do("drag 0 0.8 1 0.8", "tap -2.7 0.8");
		Assert.Equal("Belgium", Play.Text("nation_name0"));
		Assert.Equal(0.35f, Alpha(2), 3);
	}

	[Fact]
	public void PagingStopsAtTheFirstAndLastPage()
	{
		// On the first page the left arrow and a right drag change nothing, and the page has no
		// left arrow.
		Play play = new Play().Start("tap -2.7 0.8", "drag -1 0.8 2 0.8");
		Assert.Equal("USA", Play.Text("nation_name0"));
		Assert.Null(Play.Find("arrow_left"));
		play.Do("tap bt_confirm");
		PlayerPrefs.SetInt("stnm", 13);
		// Back reopens at stnm, now 13, the last country. Two right taps and a long left drag
		// would pass the end, so paging stops at ComingSoon, which has no right arrow.
		play.Do("tap bt_back", "tap 2.7 0.8", "tap 2.7 0.8", "drag 1 0.8 -2 0.8");
		Assert.Equal("ComingSoon", Play.Text("nation_name0"));
		Assert.Null(Play.Find("arrow_right"));
	}

	[Fact]
	public void FirstStartOpensTheCountryLastPlayedThenTheOneChosen()
	{
		Play play = new Play();
		PlayerPrefs.SetInt("stnmsv", 3);
		PlayerPrefs.SetInt("stnm", 5);
		// The first start opens at stnmsv 3, Italy. The right arrow then chooses 4, France, and
		// back reopens there.
		play.Start();
		Assert.Equal("Italy", Play.Text("nation_name0"));
		play.Do("tap 2.7 0.8", "tap bt_confirm", "tap bt_back");
		Assert.Equal("France", Play.Text("nation_name0"));
	}

	[Fact]
	public void ChoosingACountrySavesItAndOpensItsLevels()
	{
		Play play = new Play();
		PlayerPrefs.SetInt("lv", 30);
		play.Start("tap 2.7 0.8", "tap bt_confirm");
		// Choosing a country shows an ad before the level page and resets lv, so its levels open
		// at the first page.
		Assert.Contains("native: AD|show\nscene: sc_selectlevel", play.Log);
		Assert.Equal(1, PlayerPrefs.GetInt("stnm"));
		Assert.Equal(0, PlayerPrefs.GetInt("lv"));
		Assert.Equal("Belgium", Play.Text("pack_name"));
	}

	[Fact]
	public void ComingSoonCannotBeChosen()
	{
		Play play = new Play();
		PlayerPrefs.SetInt("stnmsv", 13);
		// ComingSoon, one past stnmsv 13, ignores confirm: no level page opens and stnm stays 0.
		play.Start("tap 2.7 0.8", "tap bt_confirm");
		Assert.Equal("ComingSoon", Play.Text("nation_name0"));
		Assert.DoesNotContain("sc_selectlevel", play.Log);
		Assert.Equal(0, PlayerPrefs.GetInt("stnm"));
	}

	[Fact]
	public void LevelPageShowsSavedStatesTurnsByDragAndOpensALevel()
	{
		Play play = new Play();
		PlayerPrefs.SetInt("lv", 30);
		PlayerPrefs.SetInt("s_00_24", 3);
		PlayerPrefs.SetInt("s_00_25", 5);
		// lv 30 opens the page that starts at level 25, with 24 levels per page. Slot 0 is level
		// 25, whose key s_00_24 at 3 shows three stars; slot 1's key at 5 shows its child 0; slot
		// 2, with no key, shows child 1.
		play.Start("tap bt_confirm");
		Assert.Equal("25", Play.Text("number"));
		Assert.Equal(new[] { "oven_star", "oven_star", "oven_star" }, Enumerable.Range(0, 3).Select(i => Play.Find("level_00").transform.GetChild(3 + i).GetComponent<tk2dSprite>().sSprite));
		Assert.True(Play.Find("level_01").transform.GetChild(0).gameObject.activeSelf);
		Assert.True(Play.Find("level_02").transform.GetChild(1).gameObject.activeSelf);
		// A 3-unit drag to the left turns to the page starting at 49, and two right drags go back
		// through 25 to 1.
		play.Do("drag 2 0 -1 0");
		Assert.Equal("49", Play.Find("level_00").transform.GetChild(2).GetComponent<tk2dTextMesh>().text);
		play.Do("drag -2 0 1.5 0", "drag -2 0 1.5 0");
		Assert.Equal("1", Play.Text("number"));
		string sOut = play.Do("tap level_00");
		Assert.Contains("scene: sc_game", sOut);
		// Opening level 1 of country 0 saves lv and stnmsv as 0.
		Assert.Equal(0, PlayerPrefs.GetInt("lv"));
		Assert.Equal(0, PlayerPrefs.GetInt("stnmsv"));
	}

	[Fact]
	public void LockedLevelIgnoresTapsAndBackReturnsToTheCountries()
	{
		// Without a saved key level 2 is locked, so tapping it neither starts the game nor shows
		// the waiting clone.
		Play play = new Play().Start("tap bt_confirm", "tap level_01");
		Assert.DoesNotContain("sc_game", play.Log);
		Assert.Null(Play.Find("em_Waiting(Clone)"));
		Assert.Contains("scene: sc_selectstage", play.Do("tap bt_back"));
	}

	[Fact]
	public void OptionsToggleMusicAndEffects()
	{
		Play play = new Play().Start("tap bt_option");
		// Muting both writes 0 to the prefs, shows x sprites and mutes the effect source; a second
		// tap replays the title music and shows o.
		string sOut = play.Do("tap bt_music", "tap bt_effect");
		Assert.Contains("music: muted", sOut);
		Assert.Equal(("oven_ox_x", "oven_ox_x"), (Play.Sprite("music_ox"), Play.Sprite("effect_ox")));
		Assert.Equal((0, 0), (PlayerPrefs.GetInt("Music"), PlayerPrefs.GetInt("Effect")));
		Assert.True(GameManager.Instance().EffectAudio.mute);
		Assert.Contains("music: sound/cruades_crop", play.Do("tap bt_music", "tap bt_effect"));
		Assert.Equal(("oven_ox_o", 1), (Play.Sprite("effect_ox"), PlayerPrefs.GetInt("Effect")));
		// With effects back on, confirm plays its sound.
		Assert.Contains("sound: sound/empty01_00", play.Do("tap bt_back", "tap bt_confirm"));
	}

	[Fact]
	public void StoreBuyIsAnsweredUnpaidAndAddsNoHints()
	{
		Play play = new Play();
		PlayerPrefs.SetInt("hint", 5);
		play.Start("tap bt_store");
		Assert.Equal("5", Play.Text("hint_count"));
		// Buying sends a billing call and shows the waiting panel. The host answers without
		// payment within a second, and hints stay at 5.
		Assert.Contains("native: BILLING|takeoutbread_320hint", play.Do("tap takeoutbread_320hint"));
		Assert.NotNull(Play.Find("em_waiting"));
		play.Do("wait 1");
		Assert.Null(Play.Find("em_waiting"));
		Assert.Equal(5, PlayerPrefs.GetInt("hint"));
	}

	[Fact]
	public void PaidAnswerAddsThePacksHints()
	{
		Play play = new Play();
		PlayerPrefs.SetInt("hint", 5);
		play.Start("tap bt_store");
		// A billing answer naming the 1800 pack adds its hints, so 5 becomes 1805 on screen and in
		// prefs.
		GameManager.Instance().FromNative("BILLING|takeoutbread_1800hint");
		Assert.Equal(("1805", 1805), (Play.Text("hint_count"), PlayerPrefs.GetInt("hint")));
	}

	[Fact]
	public void AchievementsAndLeaderboardAreNativeCalls()
	{
		string sOut = new Play().Start().Do("tap bt_achievement", "tap bt_rank");
		Assert.Contains("native: achievements|0\n", sOut);
		Assert.Contains("native: leaderboard|0\n", sOut);
	}

	/// <summary>
	/// Taps each character as the object of that name, one tap per digit.
	/// </summary>
	static void Type(Play play, string code) { play.Do(code.Select(c => "tap " + c).ToArray()); }

	[Fact]
	public void CheatCodeSetsHintsAndConfirms()
	{
		Play play = new Play().Start("tap bt_option");
		// This code sets 4000 hints and shows a confirm message; after a 3-second wait a second
		// code sets hints to 1.
		Type(play, "800309");
		Assert.Equal(4000, PlayerPrefs.GetInt("hint"));
		Assert.Equal("oven_local_infotxt0", Play.Sprite("comment"));
		play.Do("wait 3");
		Type(play, "800209");
		Assert.Equal(1, PlayerPrefs.GetInt("hint"));
	}

	[Fact]
	public void CheatDigitsRestartOnEightAndUnlockOrLockTheCountry()
	{
		Play play = new Play().Start("tap bt_option");
		// Per the test name, an 8 restarts entry. This code writes 0 for country 0's levels up to
		// s_00_383; the next leaves only s_00_00; the last writes no hint key.
		Type(play, "8120813329");
		Assert.Equal((0, 0), (PlayerPrefs.GetInt("s_00_00", -1), PlayerPrefs.GetInt("s_00_383", -1)));
		Type(play, "813309");
		Assert.Equal((0, -1), (PlayerPrefs.GetInt("s_00_00", -1), PlayerPrefs.GetInt("s_00_01", 0)));
		Type(play, "800009");
		Assert.Equal(-1, PlayerPrefs.GetInt("hint", -1));
	}

	[Fact]
	public void ResetButtonsWriteTheirValues()
	{
		Play play = new Play().Start("tap bt_option");
		// Reset buttons write their named values: score and coin 0, hints 99 or 1.
		play.Do("tap bt_score0", "tap bt_coin0");
		Assert.Equal((0, 0), (PlayerPrefs.GetInt("score", -1), PlayerPrefs.GetInt("coin", -1)));
		play.Do("tap bt_hint99");
		Assert.Equal(99, PlayerPrefs.GetInt("hint"));
		play.Do("tap bt_hint1");
		Assert.Equal(1, PlayerPrefs.GetInt("hint"));
	}
}
