/*
 * Drives the menu scenes end to end through a Host from Game.New or Game.AtMainMenu, feeding it
 * scripted steps such as keys, buttons, hovers, clicks and waits, then checking the text that
 * Screen returns, engine statics such as Application.loadedLevel and UICamera.selectedObject, and
 * fields on host.GM. Screen lines are matched by prefix, as "panel Name", "label Name: text" or
 * "logo name alpha value". Each test builds its own host; the camera test changes the static
 * Screen.width and sets it to 1920 before it ends.
 */
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void IntroFadesEachLogoInHoldsAndFadesOutThenLoadsTheGame()
	{
		Host host = Game.New();
		// Waits add up: at 0.5 s the first logo is half faded in, at 2.0 s it is held at full
		// alpha, and at 3.5 s the second logo is showing with an alpha below 1.
		host.Wait(0.5f);
		Assert.Contains("logo first logo alpha 0.5", host.Screen());
		host.Wait(1.5f);
		Assert.Contains("logo first logo alpha 1.0", host.Screen());
		host.Wait(1.5f);
		Assert.Contains("logo second logo alpha 0.", host.Screen());
		// At 7.5 s in total both logos are done and the title panel is up.
		host.Wait(4);
		Assert.Contains("panel TitleScreenPanel", host.Screen());
	}

	[Fact]
	public void AnyKeySkipsTheLogoBeingShown()
	{
		Host host = Game.New();
		// Space during the first logo jumps to the second, and any other key, here x, skips that
		// one too and loads level 1.
		host.Run("key space", "wait 0.1");
		Assert.Contains("logo second logo", host.Screen());
		host.Run("key x", "wait 0.1");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void TitleCyclesItsFramesAndAOrFire1OpensTheMainMenu()
	{
		Host host = Game.New();
		// Two spaces skip both logos so the title screen is running.
		host.Run("key space", "wait 0.2", "key space", "wait 0.2");
		// Samples the title sprite four times, 1/6 s apart; three distinct names with the first
		// equal to the fourth, as A, B, C, A, mean a three-frame loop.
		var frames = Enumerable.Range(0, 4).Select(i => { host.Wait(1f / 6); return Game.Find<UISprite>("TitleAnimation").spriteName; }).ToList();
		Assert.Equal(3, frames.Distinct().Count());
		Assert.Equal(frames[0], frames[3]);
		host.Run("button Fire1");
		Assert.Contains("panel MainMenuPanel", host.Screen());
		Assert.DoesNotContain("TitleScreenPanel", host.Screen());
	}

	[Fact]
	public void HoveringOrClickingAnEntryShowsExactlyItsPanel()
	{
		Host host = Game.AtMainMenu();
		foreach (var (entry, panel) in new[] { ("single", "SinglePanel"), ("multi", "MultiPanel"), ("howto", "HowtoPanel"), ("Options", "OptionsPanel"), ("highscore", "HighscorePanel"), ("credits", "CreditsPanel") })
		{
			host.Run("hover main_menu_btn/" + entry);
			// Only lines starting "panel" are compared, in order, so the check fails if the
			// previously hovered entry's panel is still shown.
			Assert.Equal(new[] { "panel MainMenuPanel", "panel " + panel }, host.Screen().Split('\n').Where(l => l.StartsWith("panel")));
		}
		host.Run("click main_menu_btn/quit");
		Assert.Equal(new[] { "panel MainMenuPanel", "panel QuitPanel" }, host.Screen().Split('\n').Where(l => l.StartsWith("panel")));
	}

	[Fact]
	public void MenuButtonsPlayTheMenuSoundReselectTheirEntryAndAnswerTheirKeys()
	{
		Host host = Game.AtMainMenu();
		host.Run("button Fire1");
		Assert.Equal("menuChoice", host.GM.SMMenu.audio.lastClip.name);
		// Fire2 inside the single panel hands selection back to the "single" entry.
		host.Run("click main_menu_btn/single", "button Fire2");
		Assert.Equal("single", UICamera.selectedObject.name);

		Game.Find<UIButton>("SinglePanel/left").isEnabled = false;
		host.Wait(0.5f);
		// A disabled button's sprite must turn grey within 0.5 s.
		Assert.Equal(Color.grey, Game.Find<UISprite>("SinglePanel/left").color);

		host.Run("click main_menu_btn/Options", "click OptionsPanel/language");
		Assert.Contains("panel LanguagePanel", host.Screen());

		host.Run("click main_menu_btn/single", "key return", "wait 0.1");
		// Return in the single panel starts the game, leaving player 1 in PreGame.
		Assert.Equal(PlayerScript.GameState.PreGame, host.GM.Player1.currentPlayerState);
	}

	[Fact]
	public void ShoulderButtonsAndArrowsCycleTheModesWithWrap()
	{
		Host host = Game.AtMainMenu();
		// L1 steps the mode back from where the panel opens to Insane; R1 and the right button
		// then land on Normal.
		host.Run("click main_menu_btn/single", "button L1 Button", "wait 0.1");
		Assert.Contains("label SinglePlayerModeLabel: Insane", host.Screen());
		Assert.Contains("label SinglePlayerExplanation: Only for the quickest hands.", host.Screen());
		host.Run("button R1 Button", "click SinglePanel/right", "wait 0.1");
		Assert.Contains("label SinglePlayerModeLabel: Normal", host.Screen());

		// The multi panel keeps its own mode: left then L1 go back two steps to Versus insane.
		host.Run("click main_menu_btn/multi", "click MultiPanel/left", "button L1 Button", "wait 0.1");
		Assert.Contains("label MultiPlayerModeLabel: Versus insane", host.Screen());
		Assert.Contains("label MultiPlayerExplanation: The race at full speed.", host.Screen());
	}

	[Fact]
	public void MultiPanelShowsTheNoticeWithOneGamepadAndItsOptionsWithTwo()
	{
		Host host = Game.AtMainMenu();
		host.Run("joysticks 1", "click main_menu_btn/multi");
		Assert.Contains("label Notice: Connect a second gamepad", host.Screen());
		Assert.Null(GameObject.Find("MultiPanel/start"));
		// The second gamepad takes effect within 0.1 s while the panel stays open.
		host.Run("joysticks 2", "wait 0.1");
		Assert.DoesNotContain("label Notice", host.Screen());
		Assert.NotNull(GameObject.Find("MultiPanel/start"));
	}

	[Fact]
	public void QuitYesEndsTheApplicationAndNoClosesThePanels()
	{
		Host host = Game.AtMainMenu();
		host.Run("click main_menu_btn/quit", "click QuitPanel/no");
		// No closes the quit panel and leaves only the main menu panel.
		Assert.Equal(new[] { "panel MainMenuPanel" }, host.Screen().Split('\n').Where(l => l.StartsWith("panel")));
		host.Run("click main_menu_btn/quit", "click QuitPanel/yes");
		Assert.True(host.Quit);
	}

	[Fact]
	public void LanguagePopupListsTheLanguagesAndChoosingOneSetsIt()
	{
		Host host = Game.AtMainMenu();
		host.Run("click main_menu_btn/Options", "click OptionsPanel/language", "wait 0.1");
		Assert.Contains("popup LanguagePanel: English of English, Deutsch", host.Screen());
		host.Run("choose LanguagePanel Deutsch");
		Assert.Contains("language Deutsch", host.Screen());
	}

	[Fact]
	public void TimeHelperKeepsOneInstanceAndItsFirstStampAcrossReloads()
	{
		Host host = Game.AtMainMenu();
		TimeHelperScript first = TimeHelperScript.Instance;
		// The stamp is read before the game scene loads so it can be compared after.
		var stamp = first.gamestartedStamp;
		host.Run("click main_menu_btn/single", "click SinglePanel/start", "wait 0.1");
		Assert.Same(first, TimeHelperScript.Instance);
		// After the load the same instance is kept and only one object carries the component.
		Assert.Single(Engine.Objects, g => g.GetComponent<TimeHelperScript>() != null);
		Assert.Equal(stamp, TimeHelperScript.Instance.gamestartedStamp);
		// The test runs quickly, so the played time is expected to be under a minute.
		Assert.InRange(TimeHelperScript.Instance.getMinutesPlayed().TotalSeconds, 0, 60);
	}

	[Fact]
	public void CamerasFollowThePlayerAndScaleTheirViewportsFrom1080p()
	{
		Host host = Game.AtMainMenu();
		Screen.width = 1280;
		host.Run("click main_menu_btn/single", "click SinglePanel/start", "wait 0.1");
		// Width 1280 against 1080p scales x by 1280/1920: a single-player viewport of x 620, width
		// 640 at 1920 becomes 620 × 2/3 = 413.33 and 640 × 2/3 = 426.67, while the height stays
		// 1080.
		Rect single = host.GM.Player1Camera.camera.pixelRect;
		Assert.Equal(413.33f, single.x, 2);
		Assert.Equal(426.67f, single.width, 2);
		Assert.Equal(1080f, single.height);
		// The camera sits 4.9 units above player 1.
		Assert.Equal(host.GM.Player1.transform.position.y + 4.9f, host.GM.Player1Camera.transform.position.y, 3);
		Screen.width = 1920;

		host.GM.OpenMultiPlayer();
		Rect left = host.GM.Player1Camera.camera.pixelRect, right = host.GM.Player2Camera.camera.pixelRect;
		// With the width at 1920 again, the two viewports are 320–960 and 980–1575 in pixels.
		Assert.Equal((320f, 640f, 1080f), (left.x, left.width, left.height));
		Assert.Equal((980f, 595f, 1080f), (right.x, right.width, right.height));
	}
}
