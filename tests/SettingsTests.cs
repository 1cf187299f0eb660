using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class SettingsTests : Scenario
{
	[Fact]
	public void TheBlockStyleSwapsItsNodeTheSpritesAndTheBackdrop()
	{
		Boot();
		Do("send MainMenu PlayAction");
		// The default style uses the block-011 sprite for the red tile and variant 01 for other
		// blocks, with a 650 × 650 backdrop.
		Assert.Equal("block-011", Board.instance.redTile.sprite.spriteName);
		Assert.All(Board.instance.tiles.Where(t => !t.isPrimary), t => Assert.Matches("^block-01[0-9]-01$", t.sprite.spriteName));
		Assert.Equal(new Vector3(650, 650, 1), Game.instance.backSprite.localScale);
		Assert.Equal(new Vector3(0, -20.16f, 0), Game.instance.offset.localPosition);

		Do("send Game BackAction");
		Do("send MainMenu PuzzlesAction");
		// Toggling the style switches to solid and stores 1 under "style", so the next game picks
		// it up.
		Assert.Contains("[PackageMenu] \"x3\" <style-solid>", Do("send PackageMenu ToggleStyleAction"));
		Assert.Equal(1, PlayerPrefs.GetInt("style"));
		Do("send PackageMenu BackAction");
		Do("send MainMenu PlayAction");
		Assert.Equal(new Vector3(678, 677, 1), Game.instance.backSprite.localScale);
		// Each reset may pick a different block variant; twenty resets check that every pick stays
		// within block-00x-01 to -04 and the red tile keeps block-001.
		for (int i = 0; i < 20; i++)
		{
			Do("send Game ResetAction");
			Assert.Equal("block-001", Board.instance.redTile.sprite.spriteName);
			Assert.All(Board.instance.tiles.Where(t => !t.isPrimary), t => Assert.Matches("^block-00[0-9]-0[1-4]$", t.sprite.spriteName));
		}
	}

	[Fact]
	public void TheSoundCheckboxTurnsMusicAndEffectsOffAndOnAcrossARestart()
	{
		Boot();
		Assert.True(AM.bgm.On && AM.sfx.On);
		Assert.False(AM.bgm.audio.mute || AM.sfx.audio.mute);
		Assert.True(AM.bgm.audio.isPlaying);
		Assert.Equal("bgm-menu", AM.bgm.audio.clip.name);

		Assert.Contains("<sound-off>", Do("tap SoundCheckBox"));
		Assert.True(AM.bgm.audio.mute && AM.sfx.audio.mute);

		// The muted state comes back after a restart, with the checkbox showing off and both
		// players still muted.
		string screen = Restart();
		Assert.Contains("<sound-off>", screen);
		Assert.DoesNotContain("<sound-on>", screen);
		Assert.True(AM.bgm.audio.mute && AM.sfx.audio.mute);
		Assert.Contains("<sound-on>", Do("tap SoundCheckBox"));
		Assert.False(AM.bgm.audio.mute || AM.sfx.audio.mute);

		Do("send MainMenu PlayAction");
		// Entering a game switches the music from the menu clip to the game clip.
		Assert.Equal("bgm-game", AM.bgm.audio.clip.name);
	}

	[Fact]
	public void AnEffectPlaysEachTimeItsObjectIsShown()
	{
		Boot();
		Do("send MainMenu PuzzlesAction");
		for (int shown = 1; shown <= 2; shown++)
		{
			Do("tap Buy-hard");
			Assert.Contains("[Alert]", Do("send Confirm CoinAction"));
			Assert.Equal(shown, Played(AM.sfx, "alert"));
			// Closing the alert hides it, so the next loop shows it again and plays the alert
			// effect a second time.
			Do("send Alert Close");
		}
	}

	[Fact]
	public void PlayLeavesTheSameClipRunningUnlessAskedToReplay()
	{
		Boot();
		AudioClip menu = AM.bgm.audio.clip;

		AM.bgm.Play(menu);
		Assert.Equal(1, Played(AM.bgm, "bgm-menu"));
		// Playing the clip already running does not restart it, though the loop flag is still set
		// from the second argument.
		AM.bgm.Play(menu, false);
		Assert.Equal(1, Played(AM.bgm, "bgm-menu"));
		Assert.False(AM.bgm.audio.loop);
		// The third argument forces a restart, taking the count from 1 to 2.
		AM.bgm.Play(menu, true, true);
		Assert.Equal(2, Played(AM.bgm, "bgm-menu"));

		AM.bgm.Pause();
		// A paused clip starts again when played, taking the count to 3.
		AM.bgm.Play(menu);
		Assert.Equal(3, Played(AM.bgm, "bgm-menu"));
	}

	[Fact]
	public void ChineseShowsEveryCnNodeAndTheSimulatedLanguageCountsOnlyInTheEditor()
	{
		string lang = Environment.GetEnvironmentVariable("LANG");
		Environment.SetEnvironmentVariable("LANG", "zh_CN.UTF-8");
		try
		{
			Assert.Contains("\"分享\"", Boot());
			Assert.Contains("\"第1关\"", Do("send MainMenu PlayAction"));
		}
		finally
		{
			// LANG is restored in finally so later tests and the following restart see the
			// original language.
			Environment.SetEnvironmentVariable("LANG", lang);
		}

		Restart();
		// After the restart, setting the simulated language to Chinese leaves the stage title in
		// English.
		SimulateConfig.instance.language = SystemLanguage.Chinese;
		Assert.Contains("\"Stage 1\"", Do("send MainMenu PlayAction"));
		Assert.DoesNotContain("第", Host.Describe());
	}

	[Fact]
	public void TheServicesReachTheirDefaultTwinsOffIOS()
	{
		Boot();
		Do("tap MoreGamesButton");
		Do("tap ShareButton");
		FlurryManager.instance.LogEvent("start");
		FlurryManager.instance.LogEvent("win", new Dictionary<string, string> { { "stage", "1" } });

		Assert.False(ChartBoostManager.instance.HasCachedInterstitial());
		Assert.False(AdsManager.instance.IsAdFree());
		// The shown calls must log no errors, and no iOS ad plugin object exists in the scene.
		Assert.Null(Host.Find("AdsPluginIOS"));
		NoErrors();
	}

	[Fact]
	public void SecurePrefsAndRecordsOutliveARestart()
	{
		Boot();
		Security.instance.SetValue("player", "ann");
		Security.instance.SetValue("level", 7);
		Security.instance.SetValue("vip", true);
		var records = new Dictionary<string, object> { { "000001", new List<object> { 3, 1, 3, 1 } } };
		Security.instance.Save("extra", records);

		Restart();
		Assert.Equal("ann", Security.instance.GetString("player"));
		Assert.Equal(7, Security.instance.GetInt("level"));
		Assert.True(Security.instance.GetBool("vip"));
		Assert.Null(Security.instance.GetValue("none"));
		Assert.Equal(0, Security.instance.GetInt("none"));
		Assert.False(Security.instance.GetBool("none"));

		byte[] file = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "extra.bin"));
		// The saved file must not hold the record key as plain UTF-8 text, yet Load returns the
		// same list.
		Assert.DoesNotContain("000001", Encoding.UTF8.GetString(file));
		Assert.Equal(records["000001"], (List<object>)Security.instance.Load("extra")["000001"]);
		Assert.Null(Security.instance.Load("missing"));
	}

	[Fact]
	public void TheTestObjectWritesAThumbnailForEveryStage()
	{
		Boot();
		Do("activate Test");

		string dir = Path.Combine(Application.persistentDataPath, "thumbnails");
		string[] files = Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(f => f).ToArray();
		Assert.Equal(13, files.Length);
		Assert.Equal("s-000001.png", files[0]);
		Assert.Equal("s-003003.png", files[12]);
		byte[] png = File.ReadAllBytes(Path.Combine(dir, "s-002001.png"));
		// Bytes 1 to 3 of a PNG signature read "PNG". Bytes 16 to 23 are the header's big-endian
		// width and height: 2 × 256 + 128 = 640 each.
		Assert.Equal("PNG", Encoding.ASCII.GetString(png, 1, 3));
		Assert.Equal(new byte[] { 0, 0, 2, 128, 0, 0, 2, 128 }, png.Skip(16).Take(8).ToArray());
	}

	[Fact]
	public void TheViewportCameraFollowsItsCorners()
	{
		Boot();
		Camera cam = Host.Find("BoardCamera").GetComponent<Camera>();
		Assert.Equal(new Rect(0.03125f, 0.1875f, 0.9375f, 0.625f), cam.rect);
		Assert.Equal(0.625f, cam.orthographicSize);

		Host.Find("TopLeft").transform.localPosition = new Vector3(-320, 480);
		// The scene gets one step to follow the moved corner before the rect is read.
		Driver.Step();
		// Only the top-left corner moved: the right edge stays at 0.03125 + 0.9375 = 0.96875,
		// while the top reaches 0.1875 + 0.8125 = 1. The orthographic size tracks the rect's
		// height in both cases.
		Assert.Equal(new Rect(0, 0.1875f, 0.96875f, 0.8125f), cam.rect);
		Assert.Equal(0.8125f, cam.orthographicSize);
	}
}
