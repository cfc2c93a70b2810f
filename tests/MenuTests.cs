/*
 * Works the main menu through the Game helper without loading a mission: the sound and music
 * toggles, the typed briefing, level locking, the exit prompt and the store links. Each check
 * reads the status line from Do or the text printed to the console.
 */
using UnityEngine;
using GlobalScripts;
using Xunit;

public class MenuTests
{
	[Fact]
	public void OpeningTheMenuShowsTheSettingsAndTheBanner()
	{
		// No saved progress, and sound and music are off: both icons show off and the volume is 0.
		var g = new Game(0, false);
		Assert.True(g.Menu.soundf.activeSelf && !g.Menu.soundt.activeSelf);
		Assert.True(g.Menu.musicf.activeSelf && !g.Menu.musict.activeSelf);
		Assert.Equal(0, AudioListener.volume);
		Assert.Contains("[AdMob] banner shown", g.printed.ToString());
		// With no progress only level 1 is open; with progress 1 below, levels 1 and 2 are.
		Assert.Contains("MainMenu | panels: MainMenu | locked: 2 3 4 5 | sound off", g.Do("wait 0.1"));
	}

	[Fact]
	public void PlayRestartsTheBriefingAndNextOpensLevelSelect()
	{
		var g = new Game();
		UILabel text = g.Menu.gameBriefing.GetComponent<UILabel>();
		string full = text.text;
		g.Do("ClickPlay");
		// Play clears the briefing and types it out again: after a second the text is a strict,
		// non-empty start of the full text.
		Assert.Equal("", text.text);
		Assert.True(g.Menu.gameBriefing.GetComponent<AudioSource>().enabled);
		g.Do("wait 1");
		Assert.True(text.text.Length > 0 && full.StartsWith(text.text) && text.text != full);
		g.Do("DisableSound");
		Assert.False(g.Menu.gameBriefing.GetComponent<AudioSource>().enabled);
		Assert.Contains("panels: LevelSelect |", g.Do("ClickNext"));
		// Next shows the whole briefing at once.
		Assert.Equal(full, text.text);
		Assert.Contains("[Chartboost] interstitial", g.printed.ToString());
	}

	[Fact]
	public void OnlyOpenLevelsLoadTheBattle()
	{
		var g = new Game(1);
		Assert.Contains("locked: 3 4 5 |", g.Do("ClickPlay", "ClickNext"));
		// A locked level stays on LevelSelect; an open one loads the battle.
		Assert.StartsWith("MainMenu | panels: LevelSelect", g.Do("ClickLevel 3"));
		Assert.StartsWith("SnowBattleField | mission 2", g.Do("ClickLevel 2"));
	}

	[Fact]
	public void SoundTogglesVolumeAndIconsAndMusicItsIcons()
	{
		var g = new Game();
		Assert.Contains("sound off (volume 0)", g.Do("ClickSound"));
		Assert.True(g.Menu.soundf.activeSelf && !GlobalInfo.isSound);
		Assert.Contains("sound on (volume 1)", g.Do("ClickSound"));
		Assert.Contains("music off", g.Do("ClickMusic"));
		Assert.True(g.Menu.musicf.activeSelf && !g.Menu.musict.activeSelf && !GlobalInfo.isMusic);
	}

	[Fact]
	public void EscapeAndExitOpenThePromptNoReturnsYesQuits()
	{
		var g = new Game();
		g.Do("ClickPlay");
		// Escape on the main menu opens the exit prompt; No returns and Yes makes the application
		// quit.
		Assert.Contains("panels: ExitMenu |", g.Do("key Escape"));
		Assert.Contains("panels: MainMenu |", g.Do("ClickNo"));
		Assert.Contains("panels: ExitMenu |", g.Do("ClickExit"));
		g.Do("ClickYes");
		Assert.True(Application.quitting);
	}

	[Fact]
	public void BackLeavesLevelSelect()
	{
		var g = new Game();
		Assert.Contains("panels: MainMenu |", g.Do("ClickPlay", "ClickNext", "ClickBack"));
	}

	[Fact]
	public void MoreAndRateOpenTheStorePages()
	{
		var g = new Game();
		g.Do("ClickMore", "ClickRate");
		// Only the start of each store address is checked.
		Assert.Contains("[OpenURL] https://play.google.com/store/apps/developer?id=", g.printed.ToString());
		Assert.Contains("[OpenURL] https://play.google.com/store/apps/details?id=", g.printed.ToString());
	}
}
