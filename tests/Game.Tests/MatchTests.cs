/*
 * Checks match rules through the Host: batteries and boosts, death and the local best, leaving the
 * walls, versus and coop endings, ghost revival and its HUD countdown, pause and continue, and the
 * flags kept in PlayerPrefs. Each test builds a fresh game with the Game helpers. It then feeds
 * commands such as trigger, hit, button and wait, and asserts on PlayerScript fields, GameManager
 * labels and the rendered screen text. Several tests take readings inside a lazy Select, so those
 * commands run only as the assertion enumerates the sequence.
 */
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

public class MatchTests
{
	[Fact]
	public void PickupsGrowTheFillAndEveryBoostAtPickupsGiveABoost()
	{
		Host host = Game.Climbing();
		PlayerScript player = host.GM.Player1;
		// Readings are taken after each batch of five pickups, one per frame. The fill is 0.7 at
		// five and full from the first boost at ten. The indicator reads 0.4 on each tenth pickup
		// and 0.7 halfway to the next, and a boost is added every ten.
		var seen = new[] { 5, 5, 5, 5 }.Select(n => { Game.Pickups(host, n); return new[] { player.pickUps, player.boosts, player.redFill.localScale.x, player.redIndicator.localScale.x }; }).ToList();
		Assert.Equal(new[] { 5, 0, 0.7f, 0 }, seen[0], new Near());
		Assert.Equal(new[] { 10, 1, 1, 0.4f }, seen[1], new Near());
		Assert.Equal(new[] { 15, 1, 1, 0.7f }, seen[2], new Near());
		Assert.Equal(new[] { 20, 2, 1, 0.4f }, seen[3], new Near());
		Assert.Contains("label SinglePlayerPanelBatteries: 20", host.Screen());
	}

	[Fact]
	public void BoostTakesTenPickupsForTwoSecondsOfSpeedThroughEmptyThenBonusWalls()
	{
		Host host = Game.Climbing();
		PlayerScript player = host.GM.Player1;
		Game.Pickups(host, 10);
		Assert.True(player.PSC.MagentaTrail.activeSelf);
		Assert.Contains("label BoostReadyPressB: Boost ready: press B", host.Screen());

		// Fire2 spends the one boost, giving a temporary speed of 25 and zeroing pickups and
		// boosts. The pickup triggered in the same run must not count while Boosting.
		host.Run("button Fire2", "trigger magnetPickup");
		Assert.Equal((PlayerScript.GameState.Boosting, 25f, 0, 0), (player.currentPlayerState, player.temporarySpeedBoost, player.pickUps, player.boosts));
		Assert.True(player.rigidbody2D.isKinematic && !player.GetComponent<CircleCollider2D>().enabled);
		Assert.Equal("boost", player.SM.audio.lastClip.name);
		float y = player.transform.position.y;
		host.Wait(0.5f);
		// The average climb over 0.5 s must lie between currentSpeed minus 3 and plus 1.
		Assert.InRange((player.transform.position.y - y) / 0.5f, player.currentSpeed - 3, player.currentSpeed + 1);
		host.Wait(0.3f);
		// 0.8 s into the boost the music is silent and the beam is showing.
		Assert.Equal(0, host.GM.SMM.audio.volume);
		Assert.True(player.PSC.transform.position.y > player.transform.position.y);
		Assert.Equal(Quaternion.identity, player.PSC.transform.localRotation);
		Assert.True(player.PSC.redBeam.GetComponent<SpriteRenderer>().color.a > 0);

		// 0.5 + 0.3 + 1.5 = 2.3 s after Fire2, the boost is over and the state is back to Started.
		// Music and beam return 0.5 s later.
		host.Wait(1.5f);
		Assert.Equal((PlayerScript.GameState.Started, 0f), (player.currentPlayerState, player.temporarySpeedBoost));
		host.Wait(0.5f);
		Assert.Equal(1, host.GM.SMM.audio.volume);
		Assert.True(player.PSC.redBeam.GetComponent<SpriteRenderer>().color.a <= 0);
		var spawned = player.WS.nodes.ToList();
		// Gathers each new node every 0.5 s for 15 s, in spawn order. The joined names must show
		// an empty module followed by two bonus modules, and never three bonus modules in a row.
		for (int i = 0; i < 30; i++) { host.Wait(0.5f); spawned.AddRange(player.WS.nodes.Where(n => !spawned.Contains(n))); }
		string order = string.Join(" ", spawned.Select(n => n.name));
		Assert.Contains("EmptyModule BonusModule BonusModule", order);
		Assert.DoesNotContain("BonusModule BonusModule BonusModule", order);
	}

	[Fact]
	public void DeathShowsTheGameOverPanelAndKeepsOnlyANewLocalBest()
	{
		Host host = Game.Climbing();
		PlayerScript player = host.GM.Player1;
		host.Wait(1);
		host.Run("trigger magnetPickup", "hit electro");
		// The best is the height rounded to the nearest whole metre, matching the game-over label.
		int best = (int)Mathf.Round(player.currentHeightMeters);
		Assert.Equal(PlayerScript.GameState.Dead, player.currentPlayerState);
		Assert.Equal("dieSound", player.SM.audio.lastClip.name);
		Assert.NotNull(GameObject.Find("PlayerDeathAnimation"));
		Assert.False(host.GM.SMM.playBackgroundMusic);
		Assert.DoesNotContain("GameOverPanel", host.Panels());
		// The game-over panel is absent at the moment of death and present 1.1 s later.
		host.Wait(1.1f);
		Assert.Contains("GameOverPanel", host.Panels());
		foreach (string shown in new[] { "GameOverPlayer1height: " + best + "m", "GameOverPlayer1Batteries: 1", "GameOverPlayer1Deaths: 1", "GameOverPlayer1Boosts: 0", "sprite GameOverDarkSprite: dark" })
			Assert.Contains(shown, host.Screen());
		Assert.DoesNotContain("GameOverPlayer2height", host.Screen());
		Assert.Equal(best, PlayerPrefs.GetInt("localHighscore"));

		// The second run dies 2.1 s after launch, lower than the first at 3 s, so the stored best
		// must stay unchanged.
		host.Run("click GameOverPanel/restart", "wait 0.1", "button Fire1", "wait 2.1", "hit electro");
		Assert.Equal(best, PlayerPrefs.GetInt("localHighscore"));
	}

	[Fact]
	public void LeavingTheWallsKills()
	{
		Host host = Game.Climbing();
		PlayerScript player = host.GM.Player1;
		// With widthBetweenWalls raised to 10, the player ends more than 4.25 right of the
		// container's centre within 3 s and must be dead.
		player.widthBetweenWalls = 10;
		host.Wait(3);
		Assert.Equal(PlayerScript.GameState.Dead, player.currentPlayerState);
		Assert.True(player.transform.localPosition.x > 4.25f);
	}

	[Fact]
	public void VersusLaunchesBothPlayersAndTheSurvivorWinsWhenOneDies()
	{
		Host host = Game.AtMainMenu();
		// Player 1 readies 0.5 s before player 2 but is still in PreGame 2.3 s after pressing.
		// Both start 2 s after player 2, so the launch waits for the last player.
		host.Run("joysticks 2", "click main_menu_btn/multi", "click MultiPanel/start", "wait 0.1", "button Fire1", "wait 0.5", "button p2_Fire1", "wait 1.8");
		Assert.Equal(PlayerScript.GameState.PreGame, host.GM.Player1.currentPlayerState);
		host.Wait(0.2f);
		Assert.Equal((PlayerScript.GameState.Started, PlayerScript.GameState.Started), (host.GM.Player1.currentPlayerState, host.GM.Player2.currentPlayerState));

		host.Run("hit electro 1");
		Assert.Equal(PlayerScript.GameState.Win, host.GM.Player2.currentPlayerState);
		host.Wait(1.1f);
		string screen = host.Screen();
		Assert.Contains("label GameOverPlayer2Win: Player 2 wins!", screen);
		Assert.Contains("label GameOverPlayer1Deaths: 1", screen);
		Assert.Contains("label GameOverPlayer2Deaths: 0", screen);
	}

	[Fact]
	public void CoopRevivesTheDeadPlayerAsAGhostAfterThirtyPickupsAndTwoDeathsEndIt()
	{
		// Mode index 3 is the coop mode this test depends on.
		Host host = Game.TwoPlayers(3);
		PlayerScript first = host.GM.Player1, second = host.GM.Player2;
		host.Run("hit electro 1");
		Assert.Contains("label MultiPlayerPlayer2ReviveNote: Collect 30 batteries", host.Screen());
		Game.Pickups(host, 29, 2);
		// Player 2's batteries go to the revive count, not to pickUps; 29 of 30 fills the bar to
		// 0.967.
		Assert.Equal((PlayerScript.GameState.Dead, 0, "29"), (first.currentPlayerState, second.pickUps, host.GM.MultiPlayerPlayer2ReviveCounter.text));
		Assert.Equal(29 / 30f, host.GM.MultiPlayerPlayer2ReviveBar.sliderValue, 3);
		Game.Pickups(host, 1, 2);
		Assert.Equal(PlayerScript.GameState.Ghost, first.currentPlayerState);
		host.Wait(0.5f);
		// The ghost's alpha is read mid-fade; a hit then leaves it a Ghost and its alpha keeps
		// changing. After 0.5 + 2.6 = 3.1 s it is Started again at full alpha.
		float alpha = first.PSC.renderer.material.color.a;
		host.Run("hit electro 1");
		Assert.Equal(PlayerScript.GameState.Ghost, first.currentPlayerState);
		Assert.NotEqual(alpha, first.PSC.renderer.material.color.a);
		host.Wait(2.6f);
		Assert.Equal(PlayerScript.GameState.Started, first.currentPlayerState);
		Assert.Equal(1, first.PSC.renderer.material.color.a);

		// With no ghost running, both deaths end the coop game within 1.1 s.
		host.Run("hit electro 2", "hit electro 1", "wait 1.1");
		Assert.Contains("GameOverPanel", host.Panels());
	}

	[Fact]
	public void EachGhostShowsItsCountdownInPlaceOfItsHudUntilTheGhostEnds()
	{
		Host host = Game.TwoPlayers(3);
		foreach (var (dead, survivor) in new[] { (1, 2), (2, 1) })
		{
			string p = "MultiPlayerPlayer" + dead;
			host.Run("hit electro " + dead);
			Game.Pickups(host, 30, survivor);
			// Readings at 0.5, 1.5 and 2.5 s after revival take the last character of the Ghost
			// Mode line. Any reading that also shows the dead player's Height label gains " hud"
			// and breaks the match with "3", "2", "1".
			var counted = new[] { 0.5f, 1, 1 }.Select(t => { host.Wait(t); string[] shown = host.Screen().Split('\n'); return (shown.FirstOrDefault(l => l.Contains("Ghost Mode!")) ?? "-").Last() + (shown.Any(l => l.Contains(p + "Height:")) ? " hud" : ""); }).ToList();
			Assert.Equal(new[] { "3", "2", "1" }, counted);
			host.Wait(1);
			Assert.DoesNotContain("Ghost Mode!", host.Screen());
			HudFollows(host, dead == 1 ? host.GM.Player1 : host.GM.Player2);
		}
	}

	/// <summary>
	/// The label must be active and may trail the live height by up to 10 or lead it by 0.5 m.
	/// </summary>
	static void HudFollows(Host host, PlayerScript player)
	{
		UILabel height = player.playerNumber == 1 ? host.GM.MultiPlayerPlayer1Height : host.GM.MultiPlayerPlayer2Height;
		Assert.True(height.gameObject.activeInHierarchy);
		Assert.InRange(player.currentHeightMeters - float.Parse(height.text.TrimEnd('m')), -0.5f, 10);
	}

	[Fact]
	public void EachPlayersHudFollowsHimWhileTheOtherBoosts()
	{
		Host host = Game.TwoPlayers(0);
		Game.Pickups(host, 10);
		// Player 1 boosts while player 2 climbs; after 1 s each HUD must still track its own
		// player.
		host.Run("button Fire2", "wait 1");
		HudFollows(host, host.GM.Player1);
		HudFollows(host, host.GM.Player2);
	}

	[Fact]
	public void AWinnerWhoWasBoostingStaysStoppedAndTheOverlayFadesInWhenPlayerTwoDies()
	{
		Host host = Game.TwoPlayers(0);
		Game.Pickups(host, 10);
		// Player 2 dies 0.3 s into player 1's boost. 2.5 s later the label still equals player 1's
		// live height, so the winner has not moved, and the dark overlay has faded in to alpha 1.
		host.Run("button Fire2", "wait 0.3", "hit electro 2", "wait 2.5");
		Assert.Equal(PlayerScript.GameState.Win, host.GM.Player1.currentPlayerState);
		Assert.Contains("label GameOverPlayer1height: " + Mathf.Round(host.GM.Player1.currentHeightMeters) + "m", host.Screen());
		Assert.Equal(1, host.GM.GameOverDarkSprite.color.a, 3);
	}

	[Fact]
	public void PauseKeepsTheStatesFreezesTimeAndContinueCountsDownBeforeRestoringThem()
	{
		Host host = Game.Climbing();
		PlayerScript player = host.GM.Player1;
		host.Run("key escape");
		Assert.Equal(PlayerScript.GameState.Pause, player.currentPlayerState);
		Assert.True(AudioListener.pause);
		Assert.Contains("PauseMenuPanel", host.Panels());
		host.Wait(0.6f);
		// The state and paused audio come at once; time scale reaches 0 only by 0.6 s.
		Assert.Equal(0, Time.timeScale);
		host.Run("hover pause_menu_btn/Controls");
		Assert.Contains("IngameControlsPanel", host.Panels());
		host.Run("hover pause_menu_btn/Continue", "click pause_menu_btn/Continue");
		// The sprite is read before each 1 s wait, so it shows 3, 2, 1, Go while the state stays
		// Pause. The state becomes Started 0.1 s after Go.
		var steps = new[] { "3", "2", "1", "Go" }.Select(_ => { string shown = host.GM.Player1CountdownGameObject.GetComponent<SpriteRenderer>().sprite.name + " " + player.currentPlayerState; host.Wait(1); return shown; }).ToList();
		Assert.Equal(new[] { "3 Pause", "2 Pause", "1 Pause", "Go Pause" }, steps);
		host.Wait(0.1f);
		Assert.Equal(PlayerScript.GameState.Started, player.currentPlayerState);
		Assert.False(AudioListener.pause || host.GM.Player1CountdownGameObject.activeSelf);

		host.Run("button p1pause");
		// Pausing with the pad records Started as the state to return to.
		Assert.Equal(PlayerScript.GameState.Started, host.GM.Player1PrevState);
	}

	[Fact]
	public void ContinueAfterAPauseInTheLaunchOrInABoostLeavesThePlayerStarted()
	{
		Host host = Game.AtMainMenu();
		// The 0.5 s wait pauses inside the 1.9 s launch. Then the second pass pauses 0.3 s into a
		// boost. The 4.1 s after Continue covers the four countdown steps, and the final hit
		// proves the player can die again.
		host.Run("click main_menu_btn/single", "click SinglePanel/start", "wait 0.1", "button Fire1", "wait 0.5");
		PlayerScript player = host.GM.Player1;
		foreach (string during in new[] { "launch", "boost" })
		{
			if (during == "boost") { Game.Pickups(host, 10); host.Run("button Fire2", "wait 0.3"); }
			host.Run("key escape", "wait 0.6", "click pause_menu_btn/Continue", "wait 4.1");
			Assert.Equal(PlayerScript.GameState.Started, player.currentPlayerState);
		}
		host.Run("hit electro");
		Assert.Equal(PlayerScript.GameState.Dead, player.currentPlayerState);
	}

	[Fact]
	public void RestartKeepsTheModeMainMenuReturnsToTheMenuAndQuittingClearsTheFlags()
	{
		Host host = Game.Climbing(2);
		// Mode 2 gives base speed 8; restart keeps it and resets the time scale to 1.
		host.Run("key escape", "wait 0.6", "hover pause_menu_btn/Restart", "click IngameRestartPanel/restart", "wait 0.1");
		Assert.Equal((PlayerScript.GameState.PreGame, 8f), (host.GM.Player1.currentPlayerState, host.GM.Player1.baseSpeed));
		Assert.Equal(1, Time.timeScale);

		host.Run("key escape", "wait 0.6", "hover pause_menu_btn/Restart", "click IngameRestartPanel/mainmenu", "wait 0.1");
		Assert.Equal(new[] { "MainMenuPanel" }, host.Panels());
		Assert.False(AudioListener.pause);
		// The main-menu choice must already be written to the settings file. Quitting then saves
		// again with both flags at 0.
		Assert.Contains("backToMainMenu=0", System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "playerprefs.txt")));
		host.Run("quit");
		Assert.Equal(0, PlayerPrefs.GetInt("backToMainMenu") + PlayerPrefs.GetInt("restartSP"));
		Assert.Contains("backToMainMenu=0", System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "playerprefs.txt")));
	}

	/// <summary>
	/// Compares floats within 0.001. GetHashCode returns 0 for every value so that near values are
	/// never separated by their hashes.
	/// </summary>
	class Near : System.Collections.Generic.IEqualityComparer<float>
	{
		public bool Equals(float a, float b) { return System.Math.Abs(a - b) < 0.001f; }
		public int GetHashCode(float f) { return 0; }
	}
}
