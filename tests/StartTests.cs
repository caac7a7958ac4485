/*
 * Checks start-up through the host: the order of its output, the high score rebuilt from saved
 * stars, the manager's objects, texts and sprites that follow the system language, mute settings,
 * the exit dialog and its save, and button feedback under a finger.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartPlaysMusicBuildsTheManagerAndShowsTheTitle()
	{
		Play play = new Play();
		PlayerPrefs.SetInt("s_00_00", 3);
		PlayerPrefs.SetInt("s_12_108", 3);
		play.Start("wait 1");
		// Music starts before the ad is hidden, and the key call follows.
		Assert.Contains("music: sound/cruades_crop\nnative: AD|hide\nnative: key|", play.Log);
		// The two 3-star keys give 40 + (108 / 216 + 13) * 40 = 40 + 13.5 * 40 = 580.
		Assert.Equal(40f + (108f / 216 + 13) * 40, GameManager.highScore);
		GameObject goManager = Play.Find("GameManager");
		Assert.Null(Play.Find("em_exit"));
		Assert.Equal(goManager.transform, Play.Find("FingerGestures").transform.parent);
		Assert.NotEqual(0f, Play.Find("light_rotator").transform.rotation.z);
		Assert.StartsWith("oven_local_infotxt", Play.Sprite("comment"));
		Assert.StartsWith("debug, 640x960", Play.Find("_guitext").guiText.text);
		// After the 3-second wait and a trip to options and back, the title comment is gone.
		play.Do("wait 3", "tap bt_option", "tap bt_back", "wait 1");
		Assert.Null(Play.Find("comment"));
	}

	[Fact]
	public void EscapeTogglesTheExitDialogWhoseYesQuitsAndSaves()
	{
		string sFile = Path.GetTempFileName();
		// A temporary prefs file lets the test read what quitting writes. Escape opens the dialog,
		// and no closes it.
		Play play = new Play(sFile).Start("key escape");
		Assert.NotNull(Play.Find("em_exit"));
		play.Do("tap bt_no");
		Assert.Null(Play.Find("em_exit"));
		PlayerPrefs.SetInt("lv", 7);
		play.Do("key escape", "tap bt_yes");
		Assert.True(Engine.bQuit);
		Assert.Contains("lv=7", File.ReadAllText(sFile));
		File.Delete(sFile);
	}

	[Theory]
	[InlineData("ko-KR", "나라를 고르세요", "oven_title_kr", true)]
	[InlineData("ja-JP", "国を選んでください", "oven_title_jp", false)]
	[InlineData("en-US", "Choose a country", "oven_title", false)]
	public void TextsAndSpritesFollowTheSystemLanguage(string culture, string text, string sprite, bool bKorean)
	{
		CultureInfo old = CultureInfo.CurrentUICulture;
		// The UI culture is set for the whole process, so finally restores it for the tests that
		// follow.
		CultureInfo.CurrentUICulture = new CultureInfo(culture);
		try
		{
			new Play().Start("wait 1");
			Assert.Equal(text, Play.Text("title_text"));
			Assert.Equal(sprite, Play.Sprite("title"));
			Assert.Equal(bKorean, Play.Find("kr_only") != null);
		}
		finally { CultureInfo.CurrentUICulture = old; }
	}

	[Fact]
	public void MutedMusicAndEffectsReachNoSound()
	{
		Play play = new Play();
		// With both prefs at 0, nothing reaches the sound output, not even the first screen
		// change.
		PlayerPrefs.SetInt("Music", 0);
		PlayerPrefs.SetInt("Effect", 0);
		play.Start("tap bt_confirm");
		Assert.True(play.Log.Contains("scene: sc_selectlevel"), play.Log);
		Assert.DoesNotContain("sound:", play.Log);
		Assert.DoesNotContain("music:", play.Log);
	}

	[Fact]
	public void ButtonGrowsUnderAFingerAndShrinksWhenItLeaves()
	{
		Play play = new Play().Start();
		Transform tr = Play.Find("bt_option").transform;
		float fMax = 0;
		Engine.frameHooks.Add(() => fMax = Math.Max(fMax, tr.localScale.x));
		// The drag enters and then leaves the option button; the hook catches its peak scale above
		// 1.09, and it must end back at 1.
		play.Do("drag 0.3 -2.9 1.2 -3.6");
		Assert.True(fMax > 1.09f);
		Assert.Equal(1f, tr.localScale.x, 3);
	}
}
