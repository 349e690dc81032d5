/*
 * Drives the menu through its taps and Escape key: the chapter and level pickers with their medals
 * and best times, the life gate on play, back navigation down to quitting, settings toggles,
 * username filtering, stats, rate-me, credits and the restore notice. Each test boots to the menu
 * with the saved progress it needs and reads results from the menu's panels, its
 * currentMenuShowing name and PlayerPrefs. The last test instead calls the dark-completion check
 * directly on saved chapter keys.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void PlayChapterLevelShowsMedalsAndPlaysWhileLivesRemain()
	{
		// Level 1's best is stored as 2 whole seconds and 50 hundredths, which the level panel
		// shows as "2.50".
		BootToMenu(("Level1BestSeconds", 2), ("Level1BestMSeconds", 50), ("Level2BestSeconds", 3), ("HighestLevelBeat", 1));
		PlayerPrefs.SetInt("Lives", 0); // the first lives that LifeRegeneration gave a fresh player are spent
		Input("tap MenuController.PlayPressed", "wait 1", "tap ChapterObjectController.OnClick", "wait 1.5");
		Assert.Equal("LevelSelect", menu.currentMenuShowing);
		// A best of whole seconds (3.00 on level 2) is a stored time too.
		Assert.True(Object.FindObjectsOfType<LevelObjectController>().Single(l => l.levelNumber == 2).goldMedal.activeSelf);
		// Level 1 is picked after level 2's medal is checked, so the panel below shows level 1's
		// time and medal.
		Input("tap LevelObjectController@Level1.OnClick", "wait 1.5");
		LevelSelectedController sel = menu.levelSelectedPanel.GetComponent<LevelSelectedController>();
		Assert.Equal("2.50", sel.bestLabel.text);
		Assert.Equal("goldmedal", sel.medalSprite.spriteName);
		Assert.Contains("titleLabel: \"Level 1\"", Show());
		Assert.DoesNotContain("LOC_KEY", Show());

		// With zero lives, Play opens the Life menu instead of the level, and Escape goes back to
		// the level panel.
		Input("tap LevelSelectedController.PlayPressed", "wait 1");
		Assert.Equal("Life", menu.currentMenuShowing);
		Assert.True(menu.lifeMenuPanel.activeSelf);
		Input("key Escape", "wait 1");
		Assert.Equal("LevelSelected", menu.currentMenuShowing);

		// A single life is enough for Play to load the Game scene with the picked level.
		PlayerPrefs.SetInt("Lives", 1);
		Input("tap LevelSelectedController.PlayPressed", "wait 1");
		Assert.Equal(1, LevelLoader.LevelName);
		Assert.Equal("Game", Application.loadedLevelName);
	}

	[Fact]
	public void BackAndEscapeReturnStepByStepThenQuit()
	{
		BootToMenu(("Level1BestSeconds", 2), ("Level1BestMSeconds", 50));
		Input("tap MenuController.PlayPressed", "wait 1", "tap ChapterObjectController.OnClick", "wait 1.5", "tap LevelObjectController@Level2.OnClick", "wait 1.5");
		// BackPressed and Escape each step back one menu: level panel, level list, chapter list,
		// main menu.
		Input("tap MenuController.BackPressed", "wait 1");
		Assert.Equal("LevelSelect", menu.currentMenuShowing);
		Input("key Escape", "wait 1");
		Assert.Equal("ChapterSelect", menu.currentMenuShowing);
		Input("key Escape", "wait 1");
		Assert.Equal("Menu", menu.currentMenuShowing);
		Assert.False(menu.chapterSelectPanel.activeSelf);
		// Only on the main menu, after the wait, does Escape request a quit from the engine.
		Input("wait 2", "key Escape");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void SoundAndMusicTogglesChangePrefsAndMusic()
	{
		BootToMenu();
		AudioSource music = Object.FindObjectOfType<MusicManager>().menuMusic;
		Assert.True(music.isPlaying);
		// Music and sound are toggled one after the other, so 1 in each pref means off: music
		// stops and the sound sprite shows "soundoff".
		Input("tap MenuController.SettingsPressed", "wait 1", "tap MenuController.MusicButtonPressed", "tap MenuController.SoundButtonPressed");
		Assert.Equal(1, PlayerPrefs.GetInt("Music"));
		Assert.False(music.isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.Equal("soundoff", menu.soundSprite.spriteName);
		// A second music tap sets the pref back to 0 and the music plays again.
		Input("tap MenuController.MusicButtonPressed", "wait 0.5");
		Assert.Equal(0, PlayerPrefs.GetInt("Music"));
		Assert.True(music.isPlaying);
		Input("key Escape", "wait 1");
		Assert.False(menu.settingsPanel.activeSelf);
	}

	[Fact]
	public void UsernameWithFilteredWordIsRefusedAndCleanOneStored()
	{
		BootToMenu();
		FB.Login();
		Input("wait 0.1", "tap MenuController.LeaderboardsPressed", "wait 1");
		UsernameController panel = Object.FindObjectOfType<UsernameController>();
		// The first name is refused with an error and no Username key saved; the second is saved
		// and the panel closes.
		Input("tap UIInput.set_value Bitchy", "tap UsernameController.ConfirmButtonPressed");
		Assert.False(PlayerPrefs.HasKey("Username"));
		Assert.Equal("That name is not allowed.", panel.errorLabel1.text);
		Input("tap UIInput.set_value Fingers", "tap UsernameController.ConfirmButtonPressed", "wait 0.5");
		Assert.Equal("Fingers", PlayerPrefs.GetString("Username"));
		Assert.Null(Object.FindObjectOfType<UsernameController>());
	}

	[Fact]
	public void StatsPanelShowsTheStats()
	{
		// PlayTime is held in seconds, so 3725 is 1 h 2 min 5 s, shown as "1:02:05".
		BootToMenu(("TotalAttempts", 7), ("PlayTime", 3725));
		Input("tap MenuController.TrophyPressed", "wait 1", "tap TrophyPanelController.StatsPressed", "wait 1");
		StatObjectManager[] rows = Object.FindObjectsOfType<StatObjectManager>();
		// One row is expected for each stat listed in the stats JSON.
		Assert.Equal(StatsManager.statJSON["data"]["stats"].Count, rows.Length);
		Assert.Contains(rows, r => r.nameLabel.text == "Attempts" && r.valueLabel.text == "7");
		Assert.Contains(rows, r => r.nameLabel.text == "Play time" && r.valueLabel.text == "1:02:05");
		Input("key Escape", "wait 1");
		Assert.Null(Object.FindObjectOfType<StatsManager>());
		Assert.Equal("Trophies", menu.currentMenuShowing);
	}

	[Fact]
	public void RateMeOpensOnLaunchAndCloses()
	{
		// With RateNow set, the rate-me panel opens shortly after the menu, and No thanks closes
		// it and saves RatedAlready.
		BootToMenu(("RateNow", 1));
		Input("wait 2.5");
		Assert.NotNull(Object.FindObjectOfType<RateMeController>());
		Input("tap RateMeController.NoThanksPressed", "wait 0.5");
		Assert.Null(Object.FindObjectOfType<RateMeController>());
		Assert.Equal(1, PlayerPrefs.GetInt("RatedAlready"));
	}

	[Fact]
	public void CreditsOpenAndCloseToSettings()
	{
		BootToMenu();
		Input("tap MenuController.SettingsPressed", "wait 1", "tap MenuController.CreditsButtonPressed");
		Assert.True(menu.credits.activeSelf);
		Assert.False(menu.settingsPanel.activeSelf);
		// Escape closes the credits and leaves Settings as the current menu.
		Input("key Escape", "wait 0.5");
		Assert.False(menu.credits.activeSelf);
		Assert.Equal("Settings", menu.currentMenuShowing);
	}

	[Fact]
	public void RestoreShowsANoticeAtTheTopThatGoes()
	{
		BootToMenu();
		// The restore notice is placed under "Top" and is gone within five seconds.
		Input("tap MenuController.SettingsPressed", "wait 1", "tap MenuController.RestoreButtonPressed", "wait 1");
		NotificationInitializer notice = Object.FindObjectOfType<NotificationInitializer>();
		Assert.Equal("Top", notice.transform.parent.name);
		Assert.Equal("Purchases restored!", notice.label.text);
		Input("wait 5");
		Assert.Null(Object.FindObjectOfType<NotificationInitializer>());
	}

	[Fact]
	public void DarkGameCompleteReadsTheSavedChapterKeys()
	{
		Boot();
		// Every chapter's X key set makes the game dark-complete; clearing chapter 6's alone makes
		// it not.
		for (int i = 1; i <= Constants.totalChapters; i++) PlayerPrefs.SetInt("Chapter" + i + "XFinished", 1);
		Assert.True(GetLevelMedal.IsGameDarkComplete());
		PlayerPrefs.SetInt("Chapter6XFinished", 0);
		Assert.False(GetLevelMedal.IsGameDarkComplete());
	}
}
