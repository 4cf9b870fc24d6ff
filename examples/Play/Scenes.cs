// The game's two scenes as the editor would have saved them: objects, hierarchy, references and
// inspector values. Art and sound are blank placeholders named after what they stand for.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LanreTro;
using UnityEngine;

namespace Play
{
	public partial class Host
	{
		/// <summary>
		/// Builds the game's scenes in code for Host. Build is called through the engine's
		/// LevelBuilder: level 0 gets the intro, and any other level gets the game. BuildGame
		/// creates the UI root and an inactive Prefabs holder. It then sets up the GameManager with
		/// its modes, menus, panels and in-game display, adds two players, and finally calls Fill
		/// to give the manager's still-unset engine references blank objects named after their
		/// fields. The helpers Obj, Label, Entry, Piece, Module and Place create and parent
		/// objects. The fields platform and server come from the constructor, and prefabs must
		/// exist before Prefab, Piece or Module is called.
		/// </summary>
		readonly GameManager.Platform platform;
		/// <summary>
		/// Used only for the Gamestick connection helper.
		/// </summary>
		readonly string server;
		/// <summary>
		/// An inactive parent for templates. Everything under it is inactive in the hierarchy, so
		/// Contacts and Show pass over it. It is replaced each time BuildGame runs.
		/// </summary>
		GameObject prefabs;

		void Build(int level)
		{
			// Any level other than 0 builds the game scene.
			if (level == 0) BuildIntro(); else BuildGame();
		}

		void BuildIntro()
		{
			IntroScript intro = new GameObject("Intro").AddComponent<IntroScript>();
			intro.garnebexLogo = new Texture2D { name = "first logo" };
			intro.magnetoidLogo = new Texture2D { name = "second logo" };
		}

		void BuildGame()
		{
			GameObject ui = Obj("UI Root");
			// Created before anything calls Prefab, which parents under it.
			prefabs = Obj("Prefabs", active: false);

			GameObject musicObject = Obj("Music");
			musicObject.AddComponent<AudioSource>();
			SoundManagerMusicScript music = musicObject.AddComponent<SoundManagerMusicScript>();
			music.start = new AudioClip("music start", 2);
			music.bridge = new AudioClip("music bridge", 4);
			music.full = new AudioClip("music full", 8);
			music.maxVol = 1;

			GameObject managerObject = Obj("GameManagerObject");
			GameManager gm = managerObject.AddComponent<GameManager>();
			MainMenuPanelHelper mmph = managerObject.AddComponent<MainMenuPanelHelper>();
			// The menu panel helper sits on the same object as the manager and is linked to it
			// here.
			gm.MMPH = mmph;
			gm.TargetPlatform = platform;
			gm.framerateLimit = 60;
			gm.SMM = music;
			gm.SMMenu = Sound("MenuSound", null);
			gm.InternetConnectionTimeout = 10;
			gm.ScrollSpeed = 0.05f;
			gm.CountDownSteps = 1;
			gm.moveGameOverPanelSpeed = 1;
			// Each mode gives a base speed, a maximum speed and a height cap. The first entry's
			// description is the starting text of the explanation label set up below.
			gm.SPGameModes = new List<GameManager.GameMode> {
				Mode("Easy", 5, 12, 500, "A gentle climb that speeds up slowly."),
				Mode("Normal", 6, 16, 400, "The climb as it is meant to be."),
				Mode("Hard", 8, 20, 300, "Fast from the start."),
				Mode("Insane", 10, 26, 200, "Only for the quickest hands.") };
			gm.MPGameModes = new List<GameManager.GameMode> {
				Mode("Versus", 5, 12, 500, "Climb side by side: the last one up wins."),
				Mode("Versus fast", 7, 18, 350, "The race, but faster."),
				Mode("Versus insane", 10, 26, 200, "The race at full speed."),
				Mode("Co-op", 5, 12, 500, "Climb together: collect 30 batteries to bring your partner back.") };
			gm.CountdownPrefab3 = new Sprite { name = "3" };
			gm.CountdownPrefab2 = new Sprite { name = "2" };
			gm.CountdownPrefab1 = new Sprite { name = "1" };
			gm.CountdownPrefabGo = new Sprite { name = "Go" };
			// Both animations are inactive templates under Prefabs, and each carries a
			// PickupScript.
			gm.BatteryPickupAnimation = Prefab("BatteryPickupAnimation").transform;
			gm.BatteryPickupAnimation.gameObject.AddComponent<PickupScript>();
			gm.PlayerDeathAnimation = Prefab("PlayerDeathAnimation").transform;
			gm.PlayerDeathAnimation.gameObject.AddComponent<PickupScript>();

			// The high-score row template, with three labels that Describe prints together as one
			// row line.
			GameObject row = Prefab("HighscoreRow");
			HighscoreLabelContainer labels = row.AddComponent<HighscoreLabelContainer>();
			labels.position = Label("Position", row);
			labels.name = Label("Name", row);
			labels.score = Label("Score", row);
			gm.HighscoreLabelPrefab = row;

			// title and main menu
			GameObject title = Obj("TitleScreenPanel", ui);
			gm.TitleScreenPanel = title;
			gm.TitleAnimation = Obj("TitleAnimation", title).AddComponent<UISprite>();
			TitleScreenAnimationScript animation = gm.TitleAnimation.gameObject.AddComponent<TitleScreenAnimationScript>();
			animation.names = new[] { "title_0", "title_1", "title_2" };
			// The step is taken from the script's fps at this moment, so it has to be set after
			// the component exists. An fps of 10, for example, gives a step of 0.1.
			animation.step = 1f / animation.fps;

			// The title panel starts active and the main menu starts hidden.
			GameObject menu = Obj("MainMenuPanel", ui, false);
			gm.MainMenuPanel = menu;
			GameObject buttons = Obj("main_menu_btn", menu);
			Entry("single", buttons, Menu.ButtonType.SinglePlayer);
			Entry("multi", buttons, Menu.ButtonType.Multiplayer);
			Entry("howto", buttons, Menu.ButtonType.HowToPlay);
			Entry("Options", buttons, Menu.ButtonType.Options);
			Entry("highscore", buttons, Menu.ButtonType.Highscore);
			Entry("credits", buttons, Menu.ButtonType.Credits);
			Entry("quit", buttons, Menu.ButtonType.Quit);

			mmph.SinglePanel = Obj("SinglePanel", menu, false);
			mmph.SinglePlayerModeLabel = Label("SinglePlayerModeLabel", mmph.SinglePanel);
			gm.SinglePlayerExplanation = Label("SinglePlayerExplanation", mmph.SinglePanel, gm.SPGameModes[0].description);
			Entry("left", mmph.SinglePanel, Menu.ButtonType.SingleLeft);
			Entry("right", mmph.SinglePanel, Menu.ButtonType.SingleRight);
			// The start entry is also bound to the Return key.
			Entry("start", mmph.SinglePanel, Menu.ButtonType.StartGame).AddComponent<UIButtonKeyBinding>().keyCode = KeyCode.Return;

			mmph.MultiPanel = Obj("MultiPanel", menu, false);
			mmph.MultiPlayerModeLabel = Label("MultiPlayerModeLabel", mmph.MultiPanel);
			gm.MultiPlayerExplanation = Label("MultiPlayerExplanation", mmph.MultiPanel, gm.MPGameModes[0].description);
			Entry("left", mmph.MultiPanel, Menu.ButtonType.MultiLeft);
			Entry("right", mmph.MultiPanel, Menu.ButtonType.MultiRight);
			Entry("start", mmph.MultiPanel, Menu.ButtonType.StartMultiGame);
			// A separate panel under the menu for when a second gamepad is missing.
			mmph.MultiPanelNoSecondGamepad = Obj("MultiPanelNoSecondGamepad", menu, false);
			Label("Notice", mmph.MultiPanelNoSecondGamepad, "Connect a second gamepad to play together.");

			mmph.HighscorePanel = Obj("HighscorePanel", menu, false);
			gm.HighscoreHeadline = Label("HighscoreHeadline", mmph.HighscorePanel);
			gm.loadingIndicator1 = Obj("loadingIndicator1", mmph.HighscorePanel);
			gm.loadingIndicator2 = Obj("loadingIndicator2", mmph.HighscorePanel);
			// The loading label starts visible and the connection error starts hidden.
			gm.loadingIndicatorLabel = Label("loadingIndicatorLabel", mmph.HighscorePanel, "Loading...").gameObject;
			gm.HighscorePanelConnectionError = Label("HighscorePanelConnectionError", mmph.HighscorePanel, "No connection to the server.", false).gameObject;
			gm.HighscoreScrollbar = Obj("HighscoreScrollbar", mmph.HighscorePanel).AddComponent<UIScrollBar>();
			gm.HighscoreScrollbar.barSize = 0.5f;
			// Two high-score views, each an inactive panel holding a Table with a UIGrid.
			gm.HighscorePanel = new List<GameManager.highscorePanel> { Scores("Near you", "NearestPanel", mmph.HighscorePanel), Scores("Top 50", "Top50Panel", mmph.HighscorePanel) };
			Entry("left", mmph.HighscorePanel, Menu.ButtonType.HighscoreLeft);
			Entry("right", mmph.HighscorePanel, Menu.ButtonType.HighscoreRight);

			mmph.OptionsPanel = Obj("OptionsPanel", menu, false);
			// Each slider is added onto a menu entry, so the object has both the Menu action and
			// the slider.
			gm.SFXSlider = Entry("SFXSlider", mmph.OptionsPanel, Menu.ButtonType.OptionsSFXSlider).AddComponent<UISlider>();
			gm.MusicSlider = Entry("MusicSlider", mmph.OptionsPanel, Menu.ButtonType.OptionsMusicSlider).AddComponent<UISlider>();
			// The language popup panel starts hidden. The "language" entry has no Menu action and
			// opens it through UIButtonActivate.
			GameObject languages = Obj("LanguagePanel", mmph.OptionsPanel, false);
			languages.AddComponent<UIPopupList>();
			languages.AddComponent<LanguageSelection>();
			Entry("language", mmph.OptionsPanel, null).AddComponent<UIButtonActivate>().target = languages;
			// Localization sits on its own root object, outside the UI root.
			Localization localization = Obj("Localization").AddComponent<Localization>();
			localization.languages = new[] { new TextAsset { name = "English" }, new TextAsset { name = "Deutsch" } };
			localization.currentLanguage = "English";

			mmph.HowtoPanel = Obj("HowtoPanel", menu, false);
			Label("Text", mmph.HowtoPanel, "Switch your polarity to cling to the other wall. Avoid electric walls, collect batteries, boost.");
			mmph.CreditsPanel = Obj("CreditsPanel", menu, false);
			Label("Text", mmph.CreditsPanel, "Made by the climbing team.");
			mmph.QuitPanel = Obj("QuitPanel", menu, false);
			Label("Question", mmph.QuitPanel, "Really quit?");
			Entry("yes", mmph.QuitPanel, Menu.ButtonType.QuitYes);
			Entry("no", mmph.QuitPanel, Menu.ButtonType.QuitNo);

			// in game: heads-up display, pause and game over
			gm.SinglePlayerPanelLeft = Obj("SinglePlayerPanelLeft", ui, false);
			gm.SinglePlayerPressAToStart = Label("SinglePlayerPressAToStart", gm.SinglePlayerPanelLeft, "Press A to start").gameObject;
			gm.SinglePlayerPanelHeightTitle = Label("SinglePlayerPanelHeightTitle", gm.SinglePlayerPanelLeft, "Height", false).gameObject;
			gm.SinglePlayerPanelHeight = Label("SinglePlayerPanelHeight", gm.SinglePlayerPanelLeft, "", false);
			gm.SinglePlayerPanelBoostsTitle = Label("SinglePlayerPanelBoostsTitle", gm.SinglePlayerPanelLeft, "Boosts", false).gameObject;
			gm.SinglePlayerPanelBoosts = Label("SinglePlayerPanelBoosts", gm.SinglePlayerPanelLeft, "", false);
			gm.SinglePlayerPanelBatteriesTitle = Label("SinglePlayerPanelBatteriesTitle", gm.SinglePlayerPanelLeft, "Batteries", false).gameObject;
			gm.SinglePlayerPanelBatteries = Label("SinglePlayerPanelBatteries", gm.SinglePlayerPanelLeft, "", false);
			gm.SinglePlayerPanelRight = Obj("SinglePlayerPanelRight", ui, false);
			MultiPlayerSide(gm, ui, 1);
			MultiPlayerSide(gm, ui, 2);
			gm.MultiPlayerPanelMiddle = Obj("MultiPlayerPanelMiddle", ui, false);

			gm.PauseMenuPanel = Obj("PauseMenuPanel", ui, false);
			GameObject tabs = Obj("pause_menu_btn", gm.PauseMenuPanel);
			gm.PauseMenuResumeButton = Entry("Continue", tabs, Menu.ButtonType.ContinueIngame);
			Entry("Restart", tabs, Menu.ButtonType.RestartIngame);
			Entry("Options", tabs, Menu.ButtonType.OptionsIngame);
			Entry("Controls", tabs, Menu.ButtonType.ControlsIngame);
			Entry("HowToPlay", tabs, Menu.ButtonType.HowToPlayIngame);
			// Under the hidden pause panel, the continue panel is active by default and the other
			// tab panels are hidden.
			mmph.IngameContinuePanel = Obj("IngameContinuePanel", gm.PauseMenuPanel);
			Label("Text", mmph.IngameContinuePanel, "Continue the climb");
			mmph.IngameRestartPanel = Obj("IngameRestartPanel", gm.PauseMenuPanel, false);
			Entry("restart", mmph.IngameRestartPanel, Menu.ButtonType.Restart);
			Entry("mainmenu", mmph.IngameRestartPanel, Menu.ButtonType.MainMenu);
			mmph.IngameOptionsPanel = Obj("IngameOptionsPanel", gm.PauseMenuPanel, false);
			gm.IngameSFXSlider = Entry("IngameSFXSlider", mmph.IngameOptionsPanel, Menu.ButtonType.OptionsSFXSlider).AddComponent<UISlider>();
			gm.IngameMusicSlider = Entry("IngameMusicSlider", mmph.IngameOptionsPanel, Menu.ButtonType.OptionsMusicSlider).AddComponent<UISlider>();
			mmph.IngameControlsPanel = Obj("IngameControlsPanel", gm.PauseMenuPanel, false);
			Label("Text", mmph.IngameControlsPanel, "A or L1/R1: switch polarity. B: boost.");
			mmph.IngameHowToPlayPanel = Obj("IngameHowToPlayPanel", gm.PauseMenuPanel, false);
			Label("Text", mmph.IngameHowToPlayPanel, "Cling to the walls and climb as high as you can.");

			gm.GameOverPanel = Obj("GameOverPanel", ui, false);
			gm.GameOverDarkSprite = Obj("GameOverDarkSprite", gm.GameOverPanel).AddComponent<UISprite>();
			gm.GameOverDarkSprite.spriteName = "dark";
			// Fully transparent at first, so Show lists it as "dark alpha 0.00".
			gm.GameOverDarkSprite.color = new Color(1, 1, 1, 0);
			gm.GameOverPlayer1Win = Label("GameOverPlayer1Win", gm.GameOverPanel, "Player 1 wins!", false).gameObject;
			gm.GameOverPlayer2Win = Label("GameOverPlayer2Win", gm.GameOverPanel, "Player 2 wins!", false).gameObject;
			gm.GameOverPlayer2Name = Label("GameOverPlayer2Name", gm.GameOverPanel, "Player 2");
			gm.GameOverRestart = Entry("restart", gm.GameOverPanel, Menu.ButtonType.Restart);
			Entry("mainmenu", gm.GameOverPanel, Menu.ButtonType.MainMenu);
			// Restricted to UILabel, this gives only the manager's unset label fields new labels
			// under GameOverPanel. The final Fill then places every other reference still unset
			// under the UI root.
			Fill(gm, gm.GameOverPanel, typeof(UILabel));

			// The players' containers are centred at x 10 and -10, each with its own touch and
			// boost keys.
			Player(gm, 1, 10, KeyCode.Space, KeyCode.B);
			Player(gm, 2, -10, KeyCode.M, KeyCode.N);

			// Made with new GameObject rather than Obj, so it is an active root object.
			new GameObject("TimeHelper").AddComponent<TimeHelperScript>();
			if (platform == GameManager.Platform.Gamestick)
			{
				GameObject stick = Obj("GameStick");
				DesktopConnectionHelper helper = stick.AddComponent<DesktopConnectionHelper>();
				helper.Server = server;
				helper.Device = "stick";
				helper.DeviceID = Environment.MachineName.ToLowerInvariant();
				helper.UiVersion = "1";
				helper.GameID = "climber";
				stick.AddComponent<ServiceResponseHandler>();
				// On Gamestick both manager fields point to the same helper.
				gm.GameStickDCH = gm.GameStickObject = helper;
			}
			Fill(gm, ui);
			// MenuCamera is not assigned earlier in this method, so it is the object the Fill call
			// above just created. It gets its Camera here.
			gm.MenuCamera.AddComponent<Camera>();
		}

		void Player(GameManager gm, int n, float x, KeyCode touch, KeyCode boostKey)
		{
			// The container starts inactive, so the player and everything inside it are skipped by
			// Contacts and Show until it is activated.
			GameObject container = Obj("Player" + n + "Container", null, false, x);
			GameObject player = Obj("Player" + n, container, true, 0, -12.7f);
			player.tag = "Player";
			player.AddComponent<Rigidbody2D>();
			player.AddComponent<CircleCollider2D>();
			player.AddComponent<SpriteRenderer>();
			PlayerScript ps = player.AddComponent<PlayerScript>();
			ps.playerNumber = n;
			ps.GM = gm;
			ps.currentPlayerState = PlayerScript.GameState.Menu;
			ps.boostAt = 10;
			ps.maxMagneticPower = 10;
			// Width 8 around the container's x matches the walls placed at local x ±4 below. For
			// player 1 at x 10, Contacts stops the player at 6 and at 14.
			ps.widthBetweenWalls = 8;
			ps.centerBetweenWalls = x;
			ps.oneTouchInput = touch;
			ps.boostInput = boostKey;
			ps.SM = Sound("Player" + n + "Sound", container);
			GameObject roll = Obj("Player" + n + "Roll", container);
			roll.AddComponent<AudioSource>().clip = new AudioClip("rolling", 1);
			ps.SMR = roll.AddComponent<SoundManagerRoll>();
			// These names and tags are what Wall looks up when a contact message is sent.
			Obj("plusWall", container, true, 4).tag = "plusWall";
			Obj("minusWall", container, true, -4).tag = "minusWall";

			GameObject sprite = Obj("Player" + n + "Sprite", container, true, 0, -12.7f);
			sprite.AddComponent<SpriteRenderer>();
			sprite.AddComponent<CircleCollider2D>();
			sprite.AddComponent<Rigidbody2D>().isKinematic = true;
			PlayerSpriteContainerScript psc = sprite.AddComponent<PlayerSpriteContainerScript>();
			psc.Player = ps;
			psc.RotationSpeed = 2;
			// Fill supplies the sprite container's unset references, such as the red and blue
			// parts and the redBro sprite used on the next line.
			Fill(psc, sprite);
			sprite.GetComponent<SpriteRenderer>().sprite = psc.redBro;
			// The blue parts and both trails start hidden.
			foreach (Transform blue in new[] { psc.blueRing, psc.blueFill, psc.blueIndicator }) blue.gameObject.SetActive(false);
			psc.MagentaTrail.SetActive(false);
			psc.CyanTrail.SetActive(false);
			ps.PSC = psc;
			ps.blueFill = psc.blueFill;
			ps.blueIndicator = psc.blueIndicator;
			ps.redFill = psc.redFill;
			ps.redIndicator = psc.redIndicator;
			// The boost notice is built as a template under the inactive Prefabs holder.
			ps.BoostReadyPressBPrefab = Label("BoostReadyPressB", prefabs, "Boost ready: press B").gameObject;
			// Fill places the player's other unset references inside the container. BoostBg is
			// among them and is hidden right after.
			Fill(ps, container);
			ps.BoostBg.gameObject.SetActive(false);

			WallSpawnScript walls = Obj("WallSpawner", container).AddComponent<WallSpawnScript>();
			// Module widths are 8, 8 and 10, and each one becomes the size of that module's width
			// trigger.
			walls.modules = new List<Transform> { Module("ModuleA", 8), Module("ModuleB", 8), Module("WideModule", 10) };
			walls.emptyModule = Module("EmptyModule", 8);
			walls.bonusModule = Module("BonusModule", 8);
			// Three copies of the first module are placed 60 apart, at -30, 30 and 90, which
			// matches the 60-unit trigger height.
			walls.nodes = new[] { -30f, 30f, 90f }.Select(y => Place(walls.modules[0], walls.gameObject, y)).ToList();
			ps.WS = walls;

			ParallaxBgScript back = Obj("Background", container).AddComponent<ParallaxBgScript>();
			back.Player = ps;
			back.Backgrounds = Enumerable.Range(0, 6).Select(i => Piece("Background" + i, "background")).ToList();
			// Four of the six background templates are placed at -30, 0, 30 and 60, and the
			// highest one becomes lastSpawned.
			back.LiveBackgrounds = Enumerable.Range(0, 4).Select(i => Place(back.Backgrounds[i], back.gameObject, -30 + 30 * i)).ToList();
			back.lastSpawned = back.LiveBackgrounds.Last();
			ParallaxMgScript middle = Obj("Midground", container).AddComponent<ParallaxMgScript>();
			middle.Player = ps;
			middle.Midgrounds = Enumerable.Range(0, 3).Select(i => Piece("Midground" + i, "midground")).ToList();
			// Only one midground starts live, at -30.
			middle.LiveMidgrounds = new List<Transform> { Place(middle.Midgrounds[0], middle.gameObject, -30) };
			middle.lastSpawned = middle.LiveMidgrounds[0];
			ParallaxMgStrafeScript strafe = Obj("Drifters", container).AddComponent<ParallaxMgStrafeScript>();
			strafe.Player = ps;
			strafe.SpawnSizes = new List<float> { 0.5f, 1, 1.5f };
			strafe.MidgroundObjects = new List<GameObject> { Piece("Drifter0", "Untagged").gameObject, Piece("Drifter1", "Untagged").gameObject };
			strafe.LiveObjects = new List<GameObject>();

			// 65 below the player, where its Update keeps it: below what the camera shows.
			GameObject trigger = Obj("SpawnTrigger", container, true, 0, player.transform.localPosition.y - 65);
			// With the player at local y -12.7, the trigger starts at -77.7 inside the container.
			trigger.AddComponent<BoxCollider2D>();
			SpawnTrigger spawn = trigger.AddComponent<SpawnTrigger>();
			spawn.WS = walls;
			spawn.PBGS = back;
			spawn.PMGS = middle;
			spawn.Player = ps;

			GameObject launcher = Obj("Player" + n + "Launcher", container);
			launcher.AddComponent<Animator>();
			// The camera is a root object, not inside the container, so it stays active while the
			// container is hidden. Its Camera starts disabled.
			GameObject camera = Obj("Player" + n + "Camera", null, true, x);
			camera.AddComponent<Camera>().enabled = false;
			MainCameraScript follow = camera.AddComponent<MainCameraScript>();
			follow.currentPlayer = ps;
			follow.currentCameraType = n == 1 ? MainCameraScript.CameraType.Player1Camera : MainCameraScript.CameraType.Player2Camera;
			// The countdown object is a hidden child of the camera.
			GameObject countdown = Obj("Player" + n + "CountdownGameObject", camera, false);
			countdown.AddComponent<SpriteRenderer>();

			// Number 1 fills the Player1 fields, and any other number fills the Player2 fields.
			if (n == 1)
			{
				gm.Player1 = ps; gm.Player1Container = container; gm.Player1SpriteContainer = sprite;
				gm.Player1Camera = camera; gm.Player1Launcher = launcher.AddComponent<launcherScript>(); gm.Player1CountdownGameObject = countdown;
			}
			else
			{
				gm.Player2 = ps; gm.Player2Container = container; gm.Player2SpriteContainer = sprite;
				gm.Player2Camera = camera; gm.Player2Launcher = launcher.AddComponent<launcherScript>(); gm.Player2CountdownGameObject = countdown;
			}
		}

		void MultiPlayerSide(GameManager gm, GameObject ui, int n)
		{
			GameObject side = Obj(n == 1 ? "MultiPlayerPanelLeft" : "MultiPlayerPanelRight", ui, false);
			string p = "MultiPlayerPlayer" + n;
			// Fields are set by name through reflection. A name that GameManager lacks gives null
			// from GetField, and the call then throws. For n = 2, the names look like
			// "MultiPlayerPlayer2Height".
			Action<string, object> set = (field, value) => typeof(GameManager).GetField(field).SetValue(gm, value);
			set(n == 1 ? "MultiPlayerLeftPressA" : "MultiPlayerRightPressA", Label("PressA", side, "Press A when ready").gameObject);
			foreach (string stat in new[] { "Height", "Boosts", "Batteries" })
			{
				set(p + stat + "Label", Label(p + stat + "Label", side, stat, false));
				set(p + stat, Label(p + stat, side, "", false));
			}
			set(p + "ReviveNote", Label(p + "ReviveNote", side, "Collect 30 batteries to bring your partner back", false).gameObject);
			set(p + "ReviveBar", Obj(p + "ReviveBar", side, false).AddComponent<UISlider>());
			set(p + "ReviveCounter", Label(p + "ReviveCounter", side, "", false));
			set(n == 1 ? "MultiPlayerPanelLeft" : "MultiPlayerPanelRight", side);
		}

		/// <summary>
		/// Packs the mode's values into a GameMode.
		/// </summary>
		static GameManager.GameMode Mode(string name, float baseSpeed, float maxSpeed, float heightCap, string description)
		{
			return new GameManager.GameMode { name = name, baseSpeed = baseSpeed, maxSpeed = maxSpeed, heightCap = heightCap, description = description };
		}

		static GameManager.highscorePanel Scores(string name, string panelName, GameObject parent)
		{
			// The panel starts hidden, and its Table child carries the UIGrid.
			GameObject panel = Obj(panelName, parent, false);
			GameObject table = Obj("Table", panel);
			table.AddComponent<UIGrid>();
			return new GameManager.highscorePanel { name = name, panel = panel, table = table };
		}

		/// <summary>A wall module: tagged as wall, with the trigger that tells its width.</summary>
		Transform Module(string name, float width)
		{
			// Wall modules are tagged plusWall, the same tag the player's plus wall uses.
			Transform module = Piece(name, "plusWall");
			GameObject widthTrigger = Obj("WidthTrigger", module.gameObject);
			// This 60-unit-high box is what Contacts measures a player against.
			widthTrigger.AddComponent<BoxCollider2D>().size = new Vector2(width, 60);
			widthTrigger.AddComponent<ModuleWidthTrigger>();
			return module;
		}

		/// <summary>A blank piece of art kept as a prefab.</summary>
		Transform Piece(string name, string tag)
		{
			GameObject piece = Prefab(name);
			piece.tag = tag;
			piece.AddComponent<SpriteRenderer>();
			piece.AddComponent<BoxCollider2D>();
			return piece.transform;
		}

		static Transform Place(Transform prefab, GameObject parent, float y)
		{
			// The copy is placed at the parent's position plus y in world space, then parented, so
			// its offset from the parent is y.
			var copy = (Transform)UnityEngine.Object.Instantiate(prefab, parent.transform.position + Vector3.up * y, Quaternion.identity);
			copy.parent = parent.transform;
			return copy;
		}

		/// <summary>
		/// Every template is parented under the current prefabs holder.
		/// </summary>
		GameObject Prefab(string name) { return Obj(name, prefabs); }

		static SoundManagerScript Sound(string name, GameObject parent)
		{
			GameObject go = Obj(name, parent);
			go.AddComponent<AudioSource>();
			SoundManagerScript sound = go.AddComponent<SoundManagerScript>();
			// Fill gives the sound script's unset clips and references blank objects under the
			// same object.
			Fill(sound, go);
			return sound;
		}

		/// <summary>A menu entry: a collider, a sprite to colour, a button and its Menu action.</summary>
		static GameObject Entry(string name, GameObject parent, Menu.ButtonType? type)
		{
			GameObject entry = Obj(name, parent);
			// The collider lets the entry be hit by the pointer, and the sprite gives the button
			// something to colour.
			entry.AddComponent<Collider>();
			entry.AddComponent<UISprite>();
			entry.AddComponent<UIButton>().tweenTarget = entry;
			// A null type makes a plain button with no Menu action.
			if (type != null) entry.AddComponent<Menu>().thisButtonType = type.Value;
			return entry;
		}

		static UILabel Label(string name, GameObject parent, string text = "", bool active = true)
		{
			UILabel label = Obj(name, parent, active).AddComponent<UILabel>();
			label.text = text;
			return label;
		}

		static GameObject Obj(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.parent = parent.transform;
			// The position is set after parenting, so x and y are relative to the parent.
			// Activation comes last.
			go.transform.localPosition = new Vector3(x, y, 0);
			go.SetActive(active);
			return go;
		}

		/// <summary>Gives each unset engine or NGUI reference of the script an object named after its
		/// field: a component on a new object, a blank sprite, texture or one-second clip.</summary>
		static void Fill(object script, GameObject parent, Type only = null)
		{
			// Only public instance fields are examined.
			foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				Type t = f.FieldType;
				// A field is skipped when it already holds an object, when its type is not an
				// engine object, when its type comes from the game's own assembly, or when a type
				// filter is given and the field's type differs from it.
				if ((f.GetValue(script) as UnityEngine.Object) || !typeof(UnityEngine.Object).IsAssignableFrom(t) || t.Assembly == typeof(GameManager).Assembly || (only != null && t != only)) continue;
				object value;
				if (t == typeof(AudioClip)) value = new AudioClip(f.Name, 1);
				else if (t == typeof(Sprite)) value = new Sprite { name = f.Name };
				else if (t == typeof(Texture2D)) value = new Texture2D { name = f.Name };
				else if (t == typeof(GameObject)) value = Obj(f.Name, parent);
				else if (t == typeof(Transform)) { GameObject art = Obj(f.Name, parent); art.AddComponent<SpriteRenderer>(); value = art.transform; }
				else value = typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(Obj(f.Name, parent), null);
				f.SetValue(script, value);
			}
		}
	}
}
