/*
 * Tests that drive the example's scene through Program.StartGame, Program.Frame and direct calls,
 * then check the console output, the executing block, flowchart variables and object state. They
 * share static state: the scene, Social.Active, Application.quitRequested, the current UI culture
 * and the PlayerPrefs file in the working folder. Parallel runs are therefore turned off, and
 * tests that depend on stored prefs or the quit flag reset them first.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Fungus;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test builds the example's scene anew, with a Play Games platform that nobody is signed in to,
/// and reads what the stand-ins print.
/// </summary>
public class GameTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so each test reads only its own output.
	/// </summary>
	readonly StringWriter output = new StringWriter ();

	public GameTests ()
	{
		// Catches everything that Debug, Play Games, the ads and Frame's status line print.
		Console.SetOut (output);
		NewPlatform ();
		Program.BuildScene ();
	}

	/// <summary>
	/// A fresh platform starts with nobody signed in and no achievements or scores. Activate routes
	/// Social through it, so calling this in the middle of a test signs the player out.
	/// </summary>
	static void NewPlatform ()
	{
		PlayGamesPlatform.InitializeInstance (new PlayGamesClientConfiguration.Builder ().Build ());
		PlayGamesPlatform.Activate ();
	}

	/// <summary>
	/// Fails unless exactly one block is executing, and returns that block's name.
	/// </summary>
	static string Executing ()
	{
		return Assert.Single (Program.flowchart.GetExecutingBlocks ()).blockName;
	}

	static string Saved (string key)
	{
		return Program.flowchart.GetVariable<StringVariable> (key).value;
	}

	[Fact]
	public void StartShowsAdsAndInitSignsInSetsLanguageAndResendsAchievements ()
	{
		// The achievement is added before sign-in, so it is not reported then. Init signs the
		// player in and sends it again, which gives "achievement A at 100".
		AchievementsController.GetInstance ().AddAchievement ("A");
		// es-ES has the neutral parent Spanish, which maps to SystemLanguage.Spanish and then to
		// ES.
		CultureInfo.CurrentUICulture = new CultureInfo ("es-ES");
		Program.StartGame ();
		Assert.Contains ("banner YOUR_BANNER_AD_UNIT_ID shows", output.ToString ());
		Assert.Contains ("interstitial YOUR_INTERSTITIAL_AD_UNIT_ID loaded", output.ToString ());
		Assert.Same (Program.flowchart, GameController.generalFlowchart);
		Assert.True (Social.localUser.authenticated);
		Assert.Equal ("ES", GameObject.FindObjectOfType<Localization> ().activeLanguage);
		Assert.Contains ("achievement A at 100", output.ToString ());
		Assert.Equal ("Init", Executing ());
	}

	/// <summary>
	/// Ukrainian and Belarusian give RU. German, e.g. for "de", is not a SystemLanguage name, so it
	/// becomes Unknown and then EN.
	/// </summary>
	[Theory]
	[InlineData ("en", "EN")]
	[InlineData ("ru-RU", "RU")]
	[InlineData ("es", "ES")]
	[InlineData ("uk", "RU")]
	[InlineData ("be", "RU")]
	[InlineData ("de", "EN")]
	public void LanguageComesFromTheSystem (string culture, string code)
	{
		CultureInfo.CurrentUICulture = new CultureInfo (culture);
		Program.StartGame ();
		Assert.Equal (code, GameObject.FindObjectOfType<Localization> ().activeLanguage);
	}

	[Fact]
	public void AchievementIsStoredOnceAndLoadedAgainAndTheFifteenthUnlocksSoDormant ()
	{
		// Clears the list, since the prefs file outlasts earlier tests and runs.
		PlayerPrefs.SetString ("Achievements", string.Empty);
		AchievementsController achievements = new AchievementsController ();
		Assert.False (achievements.AchievementOpened ("A1"));
		achievements.AddAchievement ("A1");
		achievements.AddAchievement ("A2");
		// The duplicate A1 is not stored twice, so the saved string stays "A1|A2".
		achievements.AddAchievement ("A1");
		Assert.Equal ("A1|A2", PlayerPrefs.GetString ("Achievements"));
		// The new controller reloads A1 and A2. The loop adds A3 to A14, making 14, and A15 makes
		// 15, which opens GP.achievement_so_dormant.
		achievements = new AchievementsController ();
		for (int i = 3; i < 15; i++) {
			achievements.AddAchievement ("A" + i);
		}
		Assert.False (achievements.AchievementOpened (GP.achievement_so_dormant));
		achievements.AddAchievement ("A15");
		Assert.True (achievements.AchievementOpened (GP.achievement_so_dormant));
	}

	[Fact]
	public void AchievementsAreReportedOnlyWhileSignedInAndAllAtOnce ()
	{
		PlayerPrefs.SetString ("Achievements", "A|B");
		AchievementsController achievements = new AchievementsController ();
		// Signed out, so C is stored but nothing is reported.
		achievements.AddAchievement ("C");
		Assert.DoesNotContain ("Play Games: achievement", output.ToString ());
		Social.localUser.Authenticate (success => {});
		// Adding C again while signed in reports all three stored achievements, A, B and C.
		achievements.AddAchievement ("C");
		Assert.Equal (3, Regex.Matches (output.ToString (), "achievement [ABC] at 100").Count);
	}

	[Fact]
	public void ScoreReachesTheLeaderboardOnlyWhenSetAndSignedIn ()
	{
		Program.StartGame ();
		// Chapter1 runs HideAllPortraits and then ReportScore with the Score variable's 42.
		Program.Frame ("OpenBlock Chapter1");
		Assert.Contains ("score 42 to LEADERBOARD_ID", output.ToString ());
		// Empties the captured text so the later check sees only the next two frames.
		output.GetStringBuilder ().Clear ();
		ReportScore reportScore = GameObject.FindObjectOfType<ReportScore> ();
		Variable score = reportScore.score;
		// With no score variable, nothing is sent.
		reportScore.score = null;
		Program.Frame ("OpenBlock Chapter1");
		reportScore.score = score;
		// Signs the player out, so this run also sends nothing.
		NewPlatform ();
		Program.Frame ("OpenBlock Chapter1");
		Assert.DoesNotContain ("score", output.ToString ());
		// In both runs ReportScore still continues to the block's WaitLine.
		Assert.IsType<WaitLine> (Program.flowchart.FindBlock ("Chapter1").activeCommand);
	}

	[Fact]
	public void ButtonsShowTheirUIAndAnInterstitialAndLoadANewOne ()
	{
		Program.StartGame ();
		// Opening the Achievements block shows the UI once, and the OpenAchievements button shows
		// it a second time. The two buttons each show an interstitial, so each show must be
		// followed by a new load.
		Program.Frame ("OpenBlock Achievements");
		Assert.Contains ("achievements UI", output.ToString ());
		Program.Frame ("OpenAchievements");
		Program.Frame ("OpenLeaderboard");
		Assert.Equal (2, Regex.Matches (output.ToString (), "achievements UI").Count);
		Assert.Contains ("leaderboard UI", output.ToString ());
		Assert.Equal (2, Regex.Matches (output.ToString (), "interstitial YOUR_INTERSTITIAL_AD_UNIT_ID shows").Count);
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void HideAllPortraitsFadesEveryPortraitThenGoesOnOnce (bool waitUntilFinished)
	{
		Program.StartGame ();
		// Set after StartGame and before Chapter1 opens. LeanTween here finishes each fade at
		// once, so both settings are checked for continuing exactly once, which means a single
		// score report.
		GameObject.FindObjectOfType<HideAllPortraits> ().waitUntilFinished = waitUntilFinished;
		Stage stage = GameObject.FindObjectOfType<Stage> ();
		Program.Frame ("OpenBlock Chapter1");
		Assert.False (stage.dimPortraits);
		Assert.All (stage.charactersOnStage, c => Assert.Equal (0, c.state.portraitImage.alpha));
		Assert.Single (Regex.Matches (output.ToString (), "score 42"));
		Assert.IsType<WaitLine> (Program.flowchart.FindBlock ("Chapter1").activeCommand);
	}

	[Fact]
	public void HideAllPortraitsWithNoStageGoesOn ()
	{
		// An inactive Stage is not found, and the command must still continue.
		GameObject.FindObjectOfType<Stage> ().gameObject.SetActive (false);
		Program.StartGame ();
		Program.Frame ("OpenBlock Chapter1");
		Assert.IsType<WaitLine> (Program.flowchart.FindBlock ("Chapter1").activeCommand);
	}

	[Fact]
	public void HideAllPortraitsWithNoPortraitsGoesOnWhenWaiting ()
	{
		// With no portraits to fade, a command that waits must still continue.
		GameObject.FindObjectOfType<Stage> ().charactersOnStage.Clear ();
		Program.StartGame ();
		GameObject.FindObjectOfType<HideAllPortraits> ().waitUntilFinished = true;
		Program.Frame ("OpenBlock Chapter1");
		Assert.IsType<WaitLine> (Program.flowchart.FindBlock ("Chapter1").activeCommand);
	}

	[Fact]
	public void BackKeySavesAndOpensTheMenuInAStoryAndQuitsInTheMenu ()
	{
		// The flag is static and persists between tests.
		Application.quitRequested = false;
		Program.StartGame ();
		Program.Frame ("OpenBlock Chapter1");
		// Escape in a story saves the block, background and music names, shows the menu background
		// and runs Menu. A second Escape, in Menu, quits.
		Program.Frame ("Escape");
		Assert.Equal ("Chapter1", Saved ("Block"));
		Assert.Equal ("bg1", Saved ("Background"));
		Assert.Equal ("music1", Saved ("Music"));
		Assert.Equal ("menu", Program.game.background.sprite.name);
		Assert.Equal ("Menu", Executing ());
		Assert.False (Application.quitRequested);
		Program.Frame ("Escape");
		Assert.True (Application.quitRequested);
	}

	[Fact]
	public void SoundChangeMutesThenUnmutes ()
	{
		Program.StartGame ();
		AudioSource music = MusicController.GetInstance ().GetComponent<AudioSource> ();
		BooleanVariable sound = Program.flowchart.GetVariable<BooleanVariable> ("Sound");
		GameController game = Program.game;
		// Each SoundChange flips the Sound variable, the music volume between 0 and 1, and which
		// pair of buttons is shown.
		Program.Frame ("SoundChange");
		Assert.Equal (0, music.volume);
		Assert.False (sound.value);
		Assert.True (game.soundOn.activeSelf && game.soundOn2.activeSelf && !game.soundOff.activeSelf && !game.soundOff2.activeSelf);
		Program.Frame ("SoundChange");
		Assert.Equal (1, music.volume);
		Assert.True (sound.value);
		Assert.True (!game.soundOn.activeSelf && !game.soundOn2.activeSelf && game.soundOff.activeSelf && game.soundOff2.activeSelf);
	}

	[Fact]
	public void OpenBlockStopsTheRunningBlockAndRunsTheNewOne ()
	{
		Program.StartGame ();
		MenuDialog menu = MenuDialog.GetMenuDialog ();
		SayDialog say = SayDialog.GetSayDialog ();
		// An unknown block name leaves Init running and the menu dialog shown.
		Program.Frame ("OpenBlock Nowhere");
		Assert.Equal ("Init", Executing ());
		Assert.True (menu.gameObject.activeSelf);
		// Opening a real block hides the menu dialog and fades the say dialog to alpha 0.
		Program.Frame ("OpenBlock Chapter1");
		Assert.Equal ("Chapter1", Executing ());
		Assert.False (menu.gameObject.activeSelf);
		Assert.Equal (0, say.alpha);
		Program.game.OpenBlock ("Menu", "bg2", "music1");
		Assert.Equal ("Menu", Executing ());
		// The background name "bg" throws before any block is switched, so Menu keeps running.
		Assert.Throws<FormatException> (() => Program.game.OpenBlock ("Chapter1", "bg", "music1"));
		Assert.Equal ("Menu", Executing ());
		// With the music object inactive there is no MusicController to find, and the block still
		// opens.
		GameObject.FindObjectOfType<MusicController> ().gameObject.SetActive (false);
		Program.game.OpenBlock ("Chapter1", "bg2", "music1");
		Assert.Equal ("Chapter1", Executing ());
	}

	[Fact]
	public void OpenURLHandsTheAddressToTheSystem ()
	{
		Program.StartGame ();
		// The address is one word, so it matches OpenURL taking one string.
		Program.Frame ("OpenURL https://example.org");
		Assert.Contains ("System opens https://example.org", output.ToString ());
	}
}
