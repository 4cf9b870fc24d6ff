/*
 * Drives climbs through the Game helpers and Host commands, then checks the launch timing, speed,
 * magnetic polarity, wall and parallax recycling and seeded wall generation. Each test starts a
 * fresh host with its own settings folder and advances simulated time with Wait or wait commands.
 * Tests run one at a time because Time, Input and PlayerPrefs are static and shared. Game.Climbing
 * and Game.TwoPlayers already wait 2 s after the launch button, so later waits count from a
 * running climb.
 */
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

public class GameplayTests
{
	[Fact]
	public void StartReloadsIntoPreGameAndReadyLaunchesTheClimbAfter1Point9Seconds()
	{
		Host host = Game.AtMainMenu();
		// One step right picks the second mode, which the assert below expects to give a base
		// speed of 6 after the reload into PreGame.
		host.Run("click main_menu_btn/single", "click SinglePanel/right", "click SinglePanel/start", "wait 0.1");
		PlayerScript player = host.GM.Player1;
		Assert.Equal((PlayerScript.GameState.PreGame, 6f, 0), (player.currentPlayerState, player.baseSpeed, PlayerPrefs.GetInt("restartSP")));
		Assert.Equal(new[] { "SinglePlayerPanelLeft", "SinglePlayerPanelRight" }, host.Panels());

		// After Fire1 and 1.8 s, the launch animation and sound have begun but the state is still
		// PreGame. Another 0.2 s passes the 1.9 s mark, and the music starts.
		host.Run("button Fire1", "wait 1.8");
		Assert.True(host.GM.Player1Launcher.GetComponent<Animator>().GetBool("start"));
		Assert.Equal("startingSequence", player.SM.audio.lastClip.name);
		Assert.Equal(PlayerScript.GameState.PreGame, player.currentPlayerState);
		host.Wait(0.2f);
		Assert.Equal(PlayerScript.GameState.Started, player.currentPlayerState);
		Assert.Equal("music start", host.GM.SMM.audio.lastClip.name);

		host.Wait(1);
		// The expected height is derived from world y. The label, without its trailing m, may
		// trail the live height by up to 1.5.
		Assert.InRange((player.transform.position.y + 12.7f) / 0.361f * 2.5f - player.currentHeightMeters, 0, 1);
		Assert.InRange(player.currentHeightMeters - float.Parse(host.GM.SinglePlayerPanelHeight.text.TrimEnd('m')), 0, 1.5f);
	}

	[Fact]
	public void SpeedGrowsWithHeightUpToTheCapThenStaysAtTheMaximum()
	{
		Host host = Game.Climbing();
		PlayerScript player = host.GM.Player1;
		host.Wait(2);
		Assert.InRange(player.currentHeightMeters, 1, player.heightCap);
		// Speed rises linearly from 5 to 12 over 500 m. For example, at 50 m it is 5 + 7 * 50 /
		// 500 = 5.7. Lowering heightCap to 10 puts the player above the cap, so the next frame
		// must give the full 12.
		Assert.Equal(5 + (12 - 5) * player.currentHeightMeters / 500, player.currentSpeed, 3);
		player.heightCap = 10;
		host.Wait(0.1f);
		Assert.Equal(12, player.currentSpeed);
	}

	[Fact]
	public void PolaritySwitchesByKeyShoulderFireAndTouchAndTheWallOnThatSidePulls()
	{
		Host host = Game.Climbing();
		PlayerScript player = host.GM.Player1;
		host.Wait(2);
		Assert.Equal(14, player.transform.position.x, 3);
		// Select is lazy, so each command runs in order as Assert.Equal enumerates it. L1 sets
		// polarity false and R1 sets it true whatever it was, while Fire1, a touch and space each
		// flip it.
		var seen = new[] { "button L1 Button", "button L1 Button", "button R1 Button", "button Fire1", "touch", "key space" }
			.Select(c => { host.Run(c); return player.polarity; });
		Assert.Equal(new[] { false, false, true, false, true, false }, seen);
		Assert.Equal("TouchFeedback", player.SM.audio.lastClip.name);
		Assert.Contains("image Player1Sprite: blueBro", host.Screen());
		host.Wait(2);
		Assert.Equal(6, player.transform.position.x, 3);
	}

	[Fact]
	public void MagneticPullIsMeasuredFromTheCentreOnBothSides()
	{
		Host host = Game.Climbing();
		PlayerScript player = host.GM.Player1;
		// Resets position and velocity so each reading starts from rest, 2 units either side of
		// the centre. The two pulls must be equal and opposite within 5%.
		float Pull(float localX, bool polarity)
		{
			player.transform.localPosition = new Vector3(localX, player.transform.localPosition.y, 0);
			player.rigidbody2D.velocity = Vector2.zero;
			player.polarity = polarity;
			host.Wait(0.1f);
			return player.rigidbody2D.velocity.x;
		}
		float right = Pull(2, true), left = Pull(-2, false);
		Assert.Equal(right, -left, right * 0.05f);
	}

	[Fact]
	public void WallsBackgroundsAndMidgroundsRecycleAsTheyFallBelowTheSpawnTrigger()
	{
		Host host = Game.Climbing();
		PlayerScript player = host.GM.Player1;
		ParallaxBgScript back = GameObject.Find("Player1Container/Background").GetComponent<ParallaxBgScript>();
		ParallaxMgScript middle = GameObject.Find("Player1Container/Midground").GetComponent<ParallaxMgScript>();
		float startBack = back.transform.position.y;
		host.Wait(12);
		Assert.Equal(PlayerScript.GameState.Started, player.currentPlayerState);
		// After 12 s the scene holds only three wall nodes, four backgrounds and three midgrounds,
		// all less than 65 below the player. Older ones must therefore have been recycled.
		Assert.Equal((3, 4, 3), (player.WS.nodes.Count, back.LiveBackgrounds.Count, middle.LiveMidgrounds.Count));
		Assert.True(player.WS.wallSpawned > 1);
		Assert.All(player.WS.nodes.Concat(back.LiveBackgrounds).Concat(middle.LiveMidgrounds), t => Assert.True(t.position.y > player.transform.position.y - 65));
		Assert.True(back.transform.position.y > startBack);
		Assert.True(GameObject.Find("Player1Container/Drifters").transform.childCount > 0);
		Assert.Equal((8, 10), (player.widthBetweenWalls, player.centerBetweenWalls));
	}

	[Fact]
	public void TheSameSeedBuildsTheSameWalls()
	{
		Host host = Game.TwoPlayers(0);
		host.Wait(15);
		// Both spawners share one seed, so once more than two walls have spawned their node names
		// must match one for one.
		string[] Names(PlayerScript p) { return p.WS.nodes.Select(n => n.name).ToArray(); }
		Assert.True(host.GM.Player1.WS.wallSpawned > 2);
		Assert.Equal(host.GM.Player1.WS.seed, host.GM.Player2.WS.seed);
		Assert.Equal(Names(host.GM.Player1), Names(host.GM.Player2));
	}
}
