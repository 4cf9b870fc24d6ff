/*
 * Checks audio through GameManager's sound managers: volume sliders in the menu and in game, the
 * music sequence and how a restart resets it, and player 1's pickup, wall and death sounds. The
 * slider test also starts a second host on the same persistentDataPath, so the volumes it expects
 * come from what the first session saved.
 */
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

public class SoundTests
{
	[Fact]
	public void VolumeSlidersStepByATenthWithinZeroAndOneAndApplyAtOnceAndOnTheNextStart()
	{
		Host host = Game.AtMainMenu();
		GameManager gm = host.GM;
		host.Run("click main_menu_btn/Options", "select OptionsPanel/SFXSlider", "button L1 Button");
		// One L1 step lowers SFX from 1 to 0.9 and applies it to the slider, the menu audio and
		// PlayerPrefs at once.
		Assert.Equal((0.9f, 0.9f, 0.9f), (gm.SFXSlider.sliderValue, gm.SMMenu.audio.volume, PlayerPrefs.GetFloat("SFXVolume")));
		// Two steps up from 0.9 stop at 1.
		host.Run("button R1 Button", "button R1 Button");
		Assert.Equal(1, gm.SFXSlider.sliderValue);

		// Holding the stick left for 0.25 s drives music to 0 and no lower.
		host.Run("select OptionsPanel/MusicSlider", "axis RightStickX -1", "wait 0.25", "axis RightStickX 0");
		Assert.Equal(0, gm.MusicSlider.sliderValue);
		Assert.Equal(0, gm.SMM.audio.volume);
		// Three R1 steps from 0 give 0.3.
		host.Run("button R1 Button", "button R1 Button", "button R1 Button");
		Assert.Equal(0.3f, gm.SMM.audio.volume, 3);

		Game.Climbing(0, host);
		Game.Pickups(host, 10);
		host.Run("button Fire2", "wait 2.6");
		Assert.Equal(0.3f, host.GM.SMM.audio.volume, 3);
		// Two L1 steps from the SFX value of 1 give 0.8, applied to player 1's sound at once.
		host.Run("key escape", "wait 0.6", "hover pause_menu_btn/Options", "select IngameOptionsPanel/IngameSFXSlider", "button L1 Button", "button L1 Button");
		Assert.Equal(0.8f, host.GM.IngameSFXSlider.sliderValue, 3);
		Assert.Equal(0.8f, host.GM.Player1.SM.audio.volume, 3);
		host.Run("quit");

		// The new host reads back the saved volumes: SFX 0.8 and music 0.3.
		host = Game.AtMainMenu(data: Application.persistentDataPath);
		Assert.Equal(0.8f, host.GM.SMMenu.audio.volume, 3);
		Assert.Equal(0.8f, host.GM.SFXSlider.sliderValue, 3);
		Assert.Equal(0.3f, host.GM.SMM.audio.volume, 3);
	}

	[Fact]
	public void MusicPlaysStartBridgeAndFullInALoopAndStopsOnDeath()
	{
		Host host = Game.Climbing();
		SoundManagerMusicScript music = host.GM.SMM;
		// Waits add up, so clips are sampled at 0, 2, 6 and 14 s: start, bridge, full, and bridge
		// again as the loop comes round.
		var heard = new[] { 0, 2, 4, 8 }.Select(t => { host.Wait(t); return music.audio.lastClip.name; }).ToList();
		Assert.Equal(new[] { "music start", "music bridge", "music full", "music bridge" }, heard);
		host.Run("hit electro", "wait 1.1");
		// Death stops background music but leaves the last clip as it was.
		Assert.False(music.playBackgroundMusic);
		Assert.Equal("music bridge", music.audio.lastClip.name);

		// a quick restart: the last game's queued full (due 4 s after its bridge) is not heard
		host.Run("click GameOverPanel/restart", "wait 0.1");
		// The music manager survives the reload as the single instance.
		Assert.Same(music, SoundManagerMusicScript.Instance);
		Assert.Single(Engine.Objects, g => g.GetComponent<SoundManagerMusicScript>() != null);
		host.Run("button Fire1", "wait 2.8");
		Assert.Same(music, host.GM.SMM);
		Assert.Equal("music start", music.audio.lastClip.name);
	}

	[Fact]
	public void PickupSoundsArePannedByTheirSideAndTakenInTurnTheWallRollsWhileTouchedAndTheDieSoundIsCentred()
	{
		Host host = Game.Climbing();
		SoundManagerScript sound = host.GM.Player1.SM;
		host.Wait(2);
		Assert.True(host.GM.Player1.SMR.audio.isPlaying && host.GM.Player1.SMR.audio.loop);
		// Each pickup takes the next of five clips, starting at collect_2 and wrapping to
		// collect_1.
		var heard = Enumerable.Range(0, 5).Select(_ => { host.Run("trigger magnetPickup", "wait 0.2"); return sound.audio.lastClip.name; }).ToList();
		Assert.Equal(new[] { "collect_2", "collect_3", "collect_4", "collect_5", "collect_1" }, heard);
		Assert.Equal(1, sound.audio.pan);
		host.Run("trigger magnetPickup", "trigger magnetPickup");
		// Seven pickups in all, and the seventh clip is collect_2 again.
		Assert.Equal(7, host.GM.Player1.pickUps);
		Assert.Equal("collect_2", sound.audio.lastClip.name);

		// Leaving the wall stops the looping roll sound and plays fromWall.
		host.Run("key space", "wait 0.35");
		Assert.False(host.GM.Player1.SMR.audio.isPlaying);
		Assert.Equal("fromWall", sound.audio.lastClip.name);
		host.Run("trigger magnetPickup");
		// On the other side the pickup sound is panned left.
		Assert.InRange(sound.audio.pan, -1, -0.2f);
		host.Run("hit electro");
		Assert.Equal(("dieSound", 0f), (sound.audio.lastClip.name, sound.audio.pan));
	}
}
