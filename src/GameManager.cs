/*
 * Runs one scene of a height-scoring game for one or two players: it switches the menu panels,
 * copies the chosen game mode onto the PlayerScript objects, starts rounds after a short launcher
 * delay, pauses and resumes with a sprite countdown, handles deaths and co-op revives, and shows
 * the game-over statistics. Restarting reloads the scene. RestartGame writes flags and mode
 * indices to PlayerPrefs, and OnLevelWasLoaded reads them back to reopen the same mode without the
 * title screen. Update polls keyboard and controller input every frame for whichever panel is
 * active, saves volume changes, refreshes the HUD labels and drives the leaderboard loading state.
 * On the Gamestick platform, leaderboard results arrive as ZaldaVoServices events and are rebuilt
 * into UI grids.
 */
using UnityEngine;
using LanreTro;
using System;
using System.Collections.Generic;

/// <summary>
/// ExecuteInEditMode makes Unity run Start and Update in the editor as well, so the input polling
/// and label writes below also run outside play mode.
/// </summary>
[ExecuteInEditMode]
public class GameManager : MonoBehaviour {
	
	/// <summary>
	/// Of these values, the class only tests for PC and Gamestick; every other value takes the same
	/// paths as PC.
	/// </summary>
	public enum Platform{PC, Android, Gamestick, Ouya, Console, Other}
	
	public	Platform TargetPlatform = Platform.PC;
	
	public DesktopConnectionHelper GameStickDCH;		
		
	/// <summary>
	/// The selected entry's speeds and height cap are copied onto the players when a round opens,
	/// and its name and description fill the mode labels. Update indexes these lists every frame
	/// while a mode panel is open, so each list needs at least one entry.
	/// </summary>
	public List<GameMode> SPGameModes;
	public List<GameMode> MPGameModes;
	
	/// <summary>
	/// Indices into SPGameModes and MPGameModes, wrapped by changeSinglePlayerMode and
	/// changeMultiPlayerMode. RestartGame saves them so that the reloaded scene can restore them.
	/// MPModeIndicator also picks the death rule in PlayerDies: 0 to 2 end the round at the first
	/// death, and 3 is co-op.
	/// </summary>
	private int SPModeIndicator;
	private int MPModeIndicator;
		
	[System.Serializable]
	public class GameMode{
		public string name;
		public float baseSpeed;
		public float maxSpeed;
		public float heightCap;
		public string description;
	}
	
	// game stuff
	public int framerateLimit;
	/// <summary>
	/// start() is called when a player readies up, 1.9 s before launchSP or launchMP sets that
	/// player to Started.
	/// </summary>
	public launcherScript Player1Launcher;
	public launcherScript Player2Launcher;
	public UICamera MainCamera;
	
	public GameObject HighscorePanelConnectionError;
	
	/// <summary>
	/// Seconds that HighscoresLoading adds up over every frame the highscore panel waits for data,
	/// compared against InternetConnectionTimeout.
	/// </summary>
	public float ping;
	
	//ingame elements ui
	
	public GameObject SinglePlayerPressAToStart;
	
	public GameObject SinglePlayerPanelHeightTitle;
	public GameObject SinglePlayerPanelBoostsTitle;
	public GameObject SinglePlayerPanelBatteriesTitle;
	
	public UILabel SinglePlayerPanelHeight;
	public UILabel SinglePlayerPanelBoosts;
	public UILabel SinglePlayerPanelBatteries;
	
	
	public UILabel MultiPlayerPlayer1Height;
	public UILabel MultiPlayerPlayer1Boosts;
	public UILabel MultiPlayerPlayer1Batteries;
	
	public UILabel MultiPlayerPlayer2Height;
	public UILabel MultiPlayerPlayer2Boosts;
	public UILabel MultiPlayerPlayer2Batteries;
	
	public UILabel MultiPlayerPlayer1HeightLabel;
	public UILabel MultiPlayerPlayer1BoostsLabel;
	public UILabel MultiPlayerPlayer1BatteriesLabel;
	
	public UILabel MultiPlayerPlayer2HeightLabel;
	public UILabel MultiPlayerPlayer2BoostsLabel;
	public UILabel MultiPlayerPlayer2BatteriesLabel;
	
	//multiplayer revive stuff
	public GameObject MultiPlayerPlayer1ReviveNote;
	public GameObject MultiPlayerPlayer2ReviveNote;
	public UISlider MultiPlayerPlayer1ReviveBar;
	public UILabel MultiPlayerPlayer1ReviveCounter;
	public UISlider MultiPlayerPlayer2ReviveBar;
	public UILabel MultiPlayerPlayer2ReviveCounter;
	
	
	public Transform BatteryPickupAnimation;
	public Transform PlayerDeathAnimation;
	
	public GameObject Player1Container;
	public GameObject Player1SpriteContainer;
	public GameObject Player2Container;
	public GameObject Player2SpriteContainer;
	
	public PlayerScript Player1;
	public PlayerScript Player2;
	
	/// <summary>
	/// Set by readyUp in multiplayer. When both are true, Update starts the round once, guarded by
	/// multiplayerStarted.
	/// </summary>
	public bool Player1Ready=false;
	public bool Player2Ready=false;
	
	/// <summary>
	/// Written by PauseGame before the players are switched to Pause, and written back at the last
	/// step of the UnpauseGame countdown.
	/// </summary>
	public PlayerScript.GameState Player1PrevState;
	public PlayerScript.GameState Player2PrevState;
	
	public GameObject MenuCamera;
	public GameObject Player1Camera;
	public GameObject Player2Camera;
	
	// highscore scripting
	[System.Serializable]
	public class highscorePanel{
		public string name;
		public GameObject panel;
		public GameObject table;
	}
	
	/// <summary>
	/// Index 0 takes the nearest-scores rows and index 1 the top-50 rows, so the leaderboard
	/// callbacks need at least two entries. ChangeHighscoreViewNext and ChangeHighscoreViewPrev
	/// cycle through the whole list.
	/// </summary>
	public List<highscorePanel> HighscorePanel;
	public UILabel HighscoreHeadline;
	public float ScrollSpeed;
	public UIScrollBar HighscoreScrollbar;
	public GameObject HighscoreLabelPrefab;
	public GameObject HighscireLabelPlayerPrefab;
	public int HighscoreViewIndex;
	
	/// <summary>
	/// When true, the nearest-scores handler adds two placeholder rows after the real entries.
	/// </summary>
	public bool generateTestValues;
	
	public GameObject AchievementParent;
	
	// scene scripting
	
	// highscore scene
	public DesktopConnectionHelper GameStickObject;
	/// <summary>
	/// Seconds of summed ping after which HighscoresLoading shows the connection-error panel.
	/// </summary>
	public float InternetConnectionTimeout = 10;
	public GameObject loadingIndicator1;
	public GameObject loadingIndicator2;
	public GameObject loadingIndicatorLabel;
	/// <summary>
	/// serverConnection becomes true on the first frame after leaderboardsLoaded, so the panel
	/// switch after loading happens once. Start clears both, so a reloaded scene requests the data
	/// again.
	/// </summary>
	bool serverConnection = false;
	bool leaderboardsLoaded = false;
	
	// main menu
	public GameObject TitleScreenPanel;
	public UISprite TitleAnimation;
	public GameObject MainMenuPanel;
	
	
	public UILabel SinglePlayerExplanation;
	public UILabel MultiPlayerExplanation;
		
	public GameObject SinglePlayerPanelLeft;
	public GameObject SinglePlayerPanelRight;
	
	public GameObject MultiPlayerPanelLeft;
	public GameObject MultiPlayerLeftPressA;
	
	public GameObject MultiPlayerPanelRight;
	public GameObject MultiPlayerRightPressA;
	
	public GameObject MultiPlayerPanelMiddle;
		
	//pause menu
	public GameObject PauseMenuPanel;
	public GameObject PauseMenuResumeButton;
	
	//game over menu
	public GameObject GameOverPanel;
	public UISprite GameOverDarkSprite;
	/// <summary>
	/// Raised by 0.05 per frame while the game-over panel shows, which takes about twenty frames to
	/// reach full opacity.
	/// </summary>
	private float darkAlpha = 0f;
	private bool turnUpDarkAlpha;
	private bool moveGameOverPanel=false;
	public float moveGameOverPanelSpeed;
	
	
	//gameOver stuff
	public UILabel GameOverPlayer2height;
	public UILabel GameOverPlayer2Batteries;
	public UILabel GameOverPlayer2Deaths;
	public UILabel GameOverPlayer2Boosts;
	public UILabel GameOverPlayer2Name;
	public GameObject GameOverPlayer2Win;
	
	public UILabel GameOverPlayer1height;
	public UILabel GameOverPlayer1Batteries;
	public UILabel GameOverPlayer1Deaths;
	public UILabel GameOverPlayer1Boosts;
	public GameObject GameOverPlayer1Win;
	
	public GameObject GameOverRestart;
	
	// gameOverHelpers
	public MainMenuPanelHelper MMPH;
	
	//Sound Stuff
	public SoundManagerMusicScript SMM;
	public SoundManagerScript SMMenu;
	
	
	//other stuff
	public float Player1Height;
	public float Player2Height;
	
	/// <summary>
	/// multiplayer chooses readyUp's branch and is set by both Open methods. Most other methods
	/// test Player1.multiPlayer instead, which only OpenMultiPlayer sets in this class.
	/// </summary>
	public bool multiplayer = false;
	public bool multiplayerStarted = false;
	
	/// <summary>
	/// Chosen in pairs by MenuSwitchOptionsSlider. Both start false, so the shoulder buttons move
	/// no slider until one is picked.
	/// </summary>
	public bool musicSliderActive;
	public bool sfxSliderActive;
	
	public UISlider MusicSlider;
	public UISlider SFXSlider;
	
	public UISlider IngameMusicSlider;
	public UISlider IngameSFXSlider;
	
	//values for multiplayer death stuff
	private int playersDead=0;
	
	//unpause stuff
	
	
	private int unpauseCountdown = 4;
	public float CountDownSteps = 1;
	public Sprite CountdownPrefab1;
	public Sprite CountdownPrefab2;
	public Sprite CountdownPrefab3;
	public Sprite CountdownPrefabGo;
	
	public GameObject Player1CountdownGameObject;
	public GameObject Player2CountdownGameObject;
	
	/// <summary>
	/// Stops launchSP from being scheduled a second time when readyUp is called again during the
	/// same round.
	/// </summary>
	private bool spgamestarted=false;
	/// <summary>
	/// While true, MenuOpenHighscore sends no new top-50 request. resetRequestTimer clears it 120 s
	/// after a request.
	/// </summary>
	private bool RequestTimeout = false;
	
	/// <summary>
	/// Stays false for the first 0.5 s after PauseGame, so a resume press in that window does
	/// nothing.
	/// </summary>
	private bool unpausable = false;
	
	/// <summary>
	/// Rebuilds the top-50 table in HighscorePanel[1]. It removes the old rows, creates one row per
	/// entry with position, tag and score in metres, and asks the UIGrid to lay them out again.
	/// Setting leaderboardsLoaded lets Update stop the spinner and show the tables. If an exception
	/// is thrown, it is logged and the flag stays unchanged, so loading continues.
	/// </summary>
	void OnLeaderBoardGetTop50Success(LeaderboardData data)
	{
		try
		{
			for(int i=0;i<HighscorePanel[1].table.transform.childCount;i++)
			{
				// Destroy only takes effect at the end of the frame, so childCount and GetChild(i)
				// stay stable while this loop walks the children.
				Destroy(HighscorePanel[1].table.transform.GetChild(i).gameObject);
			}
			foreach (LeaderboardDataItem entry in data.GetEntries ())
	        {
	              GameObject highscoreTable = Instantiate(HighscoreLabelPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
				// Reassigning the parent keeps the world position, so the local position and scale
				// are reset to put the row at the grid origin at unit scale before the grid places
				// it.
				highscoreTable.transform.parent = HighscorePanel[1].table.transform;
				// The grid rearranges its children on its next update. Setting the flag once per
				// row only asks again for the same reposition.
				HighscorePanel[1].table.GetComponent<UIGrid>().repositionNow =true;
				highscoreTable.transform.localPosition = new Vector3(0f, 0f, 0f);
				highscoreTable.transform.localScale = new Vector3(1f, 1f, 1f);
				highscoreTable.GetComponent<HighscoreLabelContainer>().position.text = entry.position.ToString();
				highscoreTable.GetComponent<HighscoreLabelContainer>().name.text = entry.userPlayTag.ToString();
				highscoreTable.GetComponent<HighscoreLabelContainer>().score.text = entry.score.ToString() + "m";
				
				
	        }
			leaderboardsLoaded = true;
			HighscorePanelConnectionError.SetActive(false);
		}
		catch(Exception error)
		{
			Debug.LogWarning("exception caught: " + error.Message + " | type: " + error.GetType().ToString());
		}
	}
	/// <summary>
	/// Fills HighscorePanel[0] the same way as the top-50 handler, but it catches no exceptions and
	/// does not set leaderboardsLoaded.
	/// </summary>
	void OnLeaderBoardGetNearestSuccess(LeaderboardData data)
	{
		for(int i=0;i<HighscorePanel[0].table.transform.childCount;i++)
		{
			Destroy(HighscorePanel[0].table.transform.GetChild(i).gameObject);
		}
		foreach (LeaderboardDataItem entry in data.GetEntries ())
        {
              GameObject highscoreTable = Instantiate(HighscoreLabelPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			highscoreTable.transform.parent = HighscorePanel[0].table.transform;
			HighscorePanel[0].table.GetComponent<UIGrid>().repositionNow=true;
			highscoreTable.transform.localPosition = new Vector3(0f, 0f, 0f);
			highscoreTable.transform.localScale = new Vector3(1f, 1f, 1f);
			highscoreTable.GetComponent<HighscoreLabelContainer>().position.text = entry.position.ToString();
			highscoreTable.GetComponent<HighscoreLabelContainer>().name.text = entry.userPlayTag.ToString();
			highscoreTable.GetComponent<HighscoreLabelContainer>().score.text = entry.score.ToString() + "m";
        }
		if(generateTestValues)
		{
			// With i = 2 and 3 this adds rows showing positions "2" and "3", the name "test", and
			// scores "20m" and "30m".
			for(int i=2;i<=3;i++)
			{
				GameObject highscoreTable = Instantiate(HighscoreLabelPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
				highscoreTable.transform.parent = HighscorePanel[0].table.transform;
				highscoreTable.transform.localPosition = new Vector3(0f, 0f, 0f);
				highscoreTable.transform.localScale = new Vector3(1f, 1f, 1f);
				highscoreTable.GetComponent<HighscoreLabelContainer>().position.text = i.ToString();
				highscoreTable.GetComponent<HighscoreLabelContainer>().name.text = "test";
				highscoreTable.GetComponent<HighscoreLabelContainer>().score.text = (i*10).ToString() + "m";
			}
		}
	}
		
		
	/// <summary>
	/// Subscribed in Start on Gamestick. The empty body means a successful score save has no
	/// visible effect.
	/// </summary>
	void OnSaveNewHighScoreSuccess(String data)
	{
		
	}
    /************ *** Core Api Events *** ***********/
          
     void OnDatabaseFail(string data)
    {
  
    }

    //triggered when one of the asset downloads fails - this is called once per asset so you can
    //determine which asset has failed if you are downloading mutiple assets
    void OnDownloadFailed(string url, string message)
    {
    
    }

          //complete achievement success
    void OnAchievementSetAchievementCompleteSuccess(String data)
    {
     
    }
	
	 /// <summary>
	 /// Unity calls this after a scene load. It reads the flags RestartGame wrote and reopens
	 /// single player or multiplayer with the saved mode index, or goes straight to the main menu
	 /// when backToMainMenu is 1. Each flag is set back to 0 as it is used, so a later plain load
	 /// shows the title screen again. playersDead is cleared here as well as in OpenMultiPlayer.
	 /// </summary>
	 void OnLevelWasLoaded()
	{
		int SPRestart= PlayerPrefs.GetInt("restartSP",0);
		int MPRestart = PlayerPrefs.GetInt("restartMP",0);
		int MenuLoadRestart = PlayerPrefs.GetInt("backToMainMenu",0);
		if(SPRestart == 1)
		{
			TitleScreenPanel.SetActive(false);
			// GetInt with no default returns 0 for a missing key, so a missing index selects the
			// first mode.
			SPModeIndicator = PlayerPrefs.GetInt("spmodeIndicator");
			PlayerPrefs.SetInt("restartSP",0);
			OpenSinglePlayer();
		}
		if(MPRestart ==1)
		{
			TitleScreenPanel.SetActive(false);
			MPModeIndicator = PlayerPrefs.GetInt("mpmodeIndicator");
			PlayerPrefs.SetInt("restartMP",0);
			OpenMultiPlayer();
		}
		if(MenuLoadRestart == 1)
		{
			PlayerPrefs.SetInt("backToMainMenu",0);
			TitleScreenPanel.SetActive(false);
			MainMenuPanel.SetActive(true);
		}
		// Writes the cleared flags to disk, so they are not read again on the next launch.
		PlayerPrefs.Save();
			playersDead = 0;
	}
	// Use this for initialization
	void Start () {
		// The music player kept from an earlier load plays on, and this scene's copy destroys itself.
		if(SoundManagerMusicScript.Instance != null)
			SMM = SoundManagerMusicScript.Instance;
		// Caps the frame rate at framerateLimit on platforms that honour
		// Application.targetFrameRate.
		Application.targetFrameRate = framerateLimit;

		if(TargetPlatform==Platform.PC)
		{
		}
		else if(TargetPlatform == Platform.Gamestick)
		{
		// The ZaldaVo leaderboard and achievement callbacks are only subscribed in the GameStick
		// build.
		ZaldaVoServices.events.OnLeaderBoardSaveScoreSuccess += new Events.ResponseDelegate(OnSaveNewHighScoreSuccess);
		ZaldaVoServices.events.OnLeaderBoardGetTop50Success += new Events.LeaderBoardDataDelegate(OnLeaderBoardGetTop50Success);
		
		// achievement stuff
		ZaldaVoServices.events.OnAchievementSetAchievementCompleteSuccess += new Events.ResponseDelegate(OnAchievementSetAchievementCompleteSuccess);
		ZaldaVoServices.events.OnDownloadFailed += new Events.DownloadResponseDelegate(OnDownloadFailed);
        ZaldaVoServices.events.OnDatabaseFailed += new Events.ResponseDelegate(OnDatabaseFail);
			
		}
		// Resets the leaderboard view and loading flags, so a reloaded scene starts the highscore
		// panel from its loading state.
		HighscoreViewIndex = 0;
		spgamestarted=false;
		leaderboardsLoaded = false;
		serverConnection = false;
		
		// If any slider is unassigned, the exception is logged here, so the time-scale and audio
		// resets after this block still run.
		try{
			
			// PlayerPrefs returns 0 for a key that has never been saved; the sound managers store
			// their starting volumes under these keys on first run.
			SFXSlider.sliderValue = PlayerPrefs.GetFloat("SFXVolume");
			IngameSFXSlider.sliderValue = PlayerPrefs.GetFloat("SFXVolume");
			MusicSlider.sliderValue = PlayerPrefs.GetFloat("MusicVolume");
			IngameMusicSlider.sliderValue = PlayerPrefs.GetFloat("MusicVolume");
		}catch(Exception error)
		{
			Debug.LogWarning("exception caught: " + error.Message + " | type: " + error.GetType().ToString());
		}
		
		// Clears any time scale and paused sound left from a pause before the scene was reloaded.
		Time.timeScale=1;
		AudioListener.pause = false;
	}
	
	/// <summary>
	/// Handles each panel's input in turn, and several blocks can act in the same frame if more
	/// than one panel is active. It then refreshes the HUD from the players' state and starts a
	/// multiplayer round once both players are ready. Player1, Player2, MMPH and the panel
	/// references must all be assigned, since they are read every frame.
	/// </summary>
	void Update () {
		if(TitleScreenPanel.activeInHierarchy)
		{
			// The "a" key or Fire1 leaves the title screen for the main menu.
			if(Input.GetKeyDown("a") || Input.GetButtonDown("Fire1"))
			{
				TitleScreenPanel.SetActive(false);
				MainMenuPanel.SetActive(true);
			}
		}
		
		// Both GetKeyDown calls must be true in the same frame, so the two keys have to go down
		// together. This pair sets the time scale to 0, and the next pair sets it back to 1.
		if(Input.GetKeyDown("d") && Input.GetKeyDown("e"))
		{
			Time.timeScale=0;
		}
		if(Input.GetKeyDown("f") && Input.GetKeyDown("r"))
		{
			Time.timeScale=1;
		}
		
		//options panel ingame stuff
		
		if(MMPH.IngameOptionsPanel.activeInHierarchy)
		{
			// A button fires once per press, but the stick test is true every frame it is held, so
			// holding the stick moves the slider 0.1 per frame. If both flags were true, only the
			// SFX slider would move.
			if(Input.GetButtonDown("R1 Button") || Input.GetAxis("RightStickX")>0.2f)
			{
				if(sfxSliderActive && IngameSFXSlider.sliderValue<1){
					IngameSFXSlider.sliderValue+=0.1f;
					PlayerPrefs.SetFloat("SFXVolume",IngameSFXSlider.sliderValue);
					// The SFX volume goes to the menu sound source and to both sound sources of
					// player 1, and to player 2's only in multiplayer. The value is also saved, so
					// OpenSinglePlayer and OpenMultiPlayer pick it up next round.
					SMMenu.audio.volume = IngameSFXSlider.sliderValue;
					Player1.SM.audio.volume = IngameSFXSlider.sliderValue;
					Player1.SMR.audio.volume = IngameSFXSlider.sliderValue;
					if(Player1.multiPlayer){
						Player2.SM.audio.volume = IngameSFXSlider.sliderValue;
						Player2.SMR.audio.volume = IngameSFXSlider.sliderValue;}
				}
				else if(musicSliderActive && IngameMusicSlider.sliderValue<1) {
					IngameMusicSlider.sliderValue+=0.1f;
					PlayerPrefs.SetFloat("MusicVolume",IngameMusicSlider.sliderValue);
					SMM.audio.volume = IngameMusicSlider.sliderValue;
				}
			}
			if(Input.GetButtonDown("L1 Button") || Input.GetAxis("RightStickX")<-0.2f)
			{
				if(sfxSliderActive && IngameSFXSlider.sliderValue>0){
					IngameSFXSlider.sliderValue-=0.1f;
					PlayerPrefs.SetFloat("SFXVolume",IngameSFXSlider.sliderValue);
					SMMenu.audio.volume = IngameSFXSlider.sliderValue;
					Player1.SM.audio.volume = IngameSFXSlider.sliderValue;
					Player1.SMR.audio.volume = IngameSFXSlider.sliderValue;
					if(Player1.multiPlayer){
						Player2.SM.audio.volume = IngameSFXSlider.sliderValue;
						Player2.SMR.audio.volume = IngameSFXSlider.sliderValue;}
				}
				else if(musicSliderActive && IngameMusicSlider.sliderValue>0) {
					IngameMusicSlider.sliderValue-=0.1f;
					PlayerPrefs.SetFloat("MusicVolume",IngameMusicSlider.sliderValue);
					SMM.audio.volume = IngameMusicSlider.sliderValue;
				}
			}
			
			if(Input.GetButtonDown("Fire2") )
            {
				// GameObject.Find only returns active objects, so "pause_menu_btn" must be active
				// when Fire2 moves the selection back to its Options button.
				UICamera.selectedObject= GameObject.Find("pause_menu_btn").transform.FindChild("Options").gameObject;
			}
		}
		
		//options panel main menu stuff
		if(MMPH.OptionsPanel.activeInHierarchy)
		{
			// The main-menu options change the non-ingame sliders and, for SFX, only the menu
			// sound source, since no player is running.
			if(Input.GetButtonDown("R1 Button") || Input.GetAxis("RightStickX")>0.2f)
			{
				if(sfxSliderActive && SFXSlider.sliderValue<1){
					SFXSlider.sliderValue+=0.1f;
					PlayerPrefs.SetFloat("SFXVolume",SFXSlider.sliderValue);
					SMMenu.audio.volume = SFXSlider.sliderValue;
				}
				else if(musicSliderActive && MusicSlider.sliderValue<1) {
					MusicSlider.sliderValue+=0.1f;
					PlayerPrefs.SetFloat("MusicVolume",MusicSlider.sliderValue);
					SMM.audio.volume = MusicSlider.sliderValue;
				}
			}
			if(Input.GetButtonDown("L1 Button") || Input.GetAxis("RightStickX")<-0.2f)
			{
				if(sfxSliderActive && SFXSlider.sliderValue>0){
					SFXSlider.sliderValue-=0.1f;
					PlayerPrefs.SetFloat("SFXVolume",SFXSlider.sliderValue);
					SMMenu.audio.volume = SFXSlider.sliderValue;
				}
				else if(musicSliderActive && MusicSlider.sliderValue>0) {
					MusicSlider.sliderValue-=0.1f;
					PlayerPrefs.SetFloat("MusicVolume",MusicSlider.sliderValue);
					SMM.audio.volume = MusicSlider.sliderValue;
				}
			}
			
			if(Input.GetButtonDown("Fire2") )
            {
				UICamera.selectedObject= GameObject.Find("main_menu_btn").transform.FindChild("Options").gameObject;
			}
		}
		
		//main menu play action button click
		if(MainMenuPanel.activeInHierarchy && Input.GetButtonDown("Fire1"))
		{
			// Only plays the selection sound. The button's own action is handled through the UI
			// camera.
			SMMenu.playMenuChoice();
		}
		
		//single player panel
		if(MMPH.SinglePanel.activeInHierarchy)
		{
			// The label is rewritten every frame, so SPModeIndicator must always be a valid index
			// into SPGameModes.
			MMPH.SinglePlayerModeLabel.text = SPGameModes[SPModeIndicator].name;
				if(Input.GetButtonDown("L1 Button"))
				{
					changeSinglePlayerMode(0);
				}
				if(Input.GetButtonDown("R1 Button"))
				{
					changeSinglePlayerMode(1);
				}
			if(Input.GetButtonDown("Fire2") )
            {
				UICamera.selectedObject= GameObject.Find("main_menu_btn").transform.FindChild("single").gameObject;
			}
		}
		
		//multi player panel
		if(MMPH.MultiPanel.activeInHierarchy)
		{
			
			// With exactly one controller, every child of the multiplayer panel is hidden and the
			// no-second-gamepad notice is shown. With two or more, the children come back and the
			// notice is hidden. With none, nothing changes.
			if(Input.GetJoystickNames().Length == 1)
			{
				foreach(Transform children in MMPH.MultiPanel.transform)
				{
					children.gameObject.SetActive(false);
				}
			// The notice is set after the loop, so it ends in the right state even if it is itself
			// a child of MultiPanel.
			MMPH.MultiPanelNoSecondGamepad.SetActive(true);
			}
			else if(Input.GetJoystickNames().Length > 1)
			{
				foreach(Transform children in MMPH.MultiPanel.transform)
				{
					children.gameObject.SetActive(true);
				}
			MMPH.MultiPanelNoSecondGamepad.SetActive(false);
			}
			
			MMPH.MultiPlayerModeLabel.text = MPGameModes[MPModeIndicator].name;
				if(Input.GetButtonDown("L1 Button"))
				{
					changeMultiPlayerMode(0);
				}
				if(Input.GetButtonDown("R1 Button"))
				{
					changeMultiPlayerMode(1);
				}
			if(Input.GetButtonDown("Fire2") )
            {
				UICamera.selectedObject= GameObject.Find("main_menu_btn").transform.FindChild("multi").gameObject;
			}
		}
		
		//highscore panel
		if(MMPH.HighscorePanel.activeInHierarchy)
		{	
			// Scrolls by ScrollSpeed per frame, but only when the content is larger than the view
			// (barSize below 1) and the value is not yet at that end.
			if(Input.GetAxis("RightStickY")>0 && HighscoreScrollbar.scrollValue < 1 && HighscoreScrollbar.barSize<1)
				{
					HighscoreScrollbar.scrollValue = HighscoreScrollbar.scrollValue+ScrollSpeed;
				}
			if(Input.GetAxis("RightStickY")<0 && HighscoreScrollbar.scrollValue > 0 && HighscoreScrollbar.barSize<1)
				{
					HighscoreScrollbar.scrollValue=HighscoreScrollbar.scrollValue-ScrollSpeed;
				}
				if(Input.GetButtonDown("L1 Button"))
				{
				}
				if(Input.GetButtonDown("R1 Button"))
				{
				}
				if(Input.GetButtonDown("Fire2") )
	            {
					UICamera.selectedObject= GameObject.Find("main_menu_btn").transform.FindChild("highscore").gameObject;
				}
			// While the data is missing, MenuOpenHighscore runs every frame (it throttles its own
			// requests) and HighscoresLoading spins the indicators. On the first frame after
			// loading, SwitchHighscorePanel shows index 0 and ChangeHighscoreViewNext moves to
			// index 1. With two panels, the top-50 table is the one that ends up shown.
			if(!leaderboardsLoaded)
			{
				MenuOpenHighscore();
				
				HighscoresLoading();
			}
			else
			{
				if(!serverConnection)
				{
					serverConnection=true;
					SwitchHighscorePanel();
					ChangeHighscoreViewNext();
				}
					loadingIndicator1.gameObject.SetActive(false);
					loadingIndicator2.gameObject.SetActive(false);
					loadingIndicatorLabel.gameObject.SetActive(false);
			}
			
			// Assigns scrollValue twice each frame with almost no net change, so whatever the
			// scrollbar does on assignment runs every frame while the panel is open.
			HighscoreScrollbar.scrollValue =HighscoreScrollbar.scrollValue + 0.0000001f;
			HighscoreScrollbar.scrollValue =HighscoreScrollbar.scrollValue - 0.0000001f;
		}
	
			// Heights are rounded to whole metres, so 12.6 shows as "13m". Player 1's values go to
			// both the single-player and multiplayer labels whatever the mode, and labels on
			// inactive panels just hold the text.
			if(Player1.currentPlayerState == PlayerScript.GameState.Started || Player1.currentPlayerState == PlayerScript.GameState.Boosting)
			{
				
				SinglePlayerPanelHeight.text = Mathf.Round(Player1.currentHeightMeters) + "m";
				SinglePlayerPanelBoosts.text = Player1.boosts+"";
				SinglePlayerPanelBatteries.text = Player1.pickUps+"";
			}
			
			if(Player1.currentPlayerState == PlayerScript.GameState.Started || Player1.currentPlayerState == PlayerScript.GameState.Boosting)
			{
		
				MultiPlayerPlayer1Height.text = Mathf.Round(Player1.currentHeightMeters) + "m";
				MultiPlayerPlayer1Boosts.text = Player1.boosts+"";
				MultiPlayerPlayer1Batteries.text = Player1.pickUps+"";
			}
			if(Player2.currentPlayerState == PlayerScript.GameState.Started || Player2.currentPlayerState == PlayerScript.GameState.Boosting)
			{
					MultiPlayerPlayer2Height.text = Mathf.Round(Player2.currentHeightMeters) + "m";
					MultiPlayerPlayer2Boosts.text = Player2.boosts+"";
					MultiPlayerPlayer2Batteries.text = Player2.pickUps+"";
			}
			// launchMP is invoked after the same 1.9 s as launchSP, so the launchers and starting
			// sounds play out before the players are set to Started.
			if(Player1Ready && Player2Ready && !multiplayerStarted)
			{
				multiplayerStarted=true;
				Invoke("launchMP",1.9f);
				Player1.SM.playStartingsquence();
				Player1Launcher.start();
				Player2.SM.playStartingsquence();
				Player2Launcher.start();
			}
		
		
		// Fades the dark overlay in by 0.05 alpha per frame and stops once alpha reaches 1.
		if(GameOverPanel.activeInHierarchy)
		{
			if(turnUpDarkAlpha)
			{	
				darkAlpha = darkAlpha + 0.05f;
				GameOverDarkSprite.color = new Color(1,1,1,darkAlpha);
				if(darkAlpha >=1) {turnUpDarkAlpha= false;}
			}
		}
		
	}
	
		
	//zum fortsetzen des spiels
	public void UnpauseGame()
	{
		// Runs a countdown by invoking itself every CountDownSteps seconds. At 4 it hides the
		// pause menu and shows "3", then it shows "2", "1" and "Go". At 0 it hides the sprites,
		// resumes audio and restores the saved states. The time scale is set to 1 first because
		// Invoke runs on scaled time and would never fire at 0. With CountDownSteps = 1, play
		// resumes about 4 s after the first call, and the players stay in Pause until then.
		if(unpausable)
		{
		Time.timeScale=1;
		if(unpauseCountdown ==4)
		{
			PauseMenuPanel.SetActive(false);
			Player1CountdownGameObject.SetActive(true);
			Player1CountdownGameObject.GetComponent<SpriteRenderer>().sprite = CountdownPrefab3;
			if(Player1.multiPlayer){
				Player2CountdownGameObject.SetActive(true);
				Player2CountdownGameObject.GetComponent<SpriteRenderer>().sprite = CountdownPrefab3;}
			unpauseCountdown --;
			Invoke("UnpauseGame",CountDownSteps);
		}
		else if(unpauseCountdown ==3)
		{
			Player1CountdownGameObject.GetComponent<SpriteRenderer>().sprite = CountdownPrefab2;
			if(Player1.multiPlayer){
				Player2CountdownGameObject.GetComponent<SpriteRenderer>().sprite = CountdownPrefab2;}
			unpauseCountdown --;
			Invoke("UnpauseGame",CountDownSteps);
		}
		else if(unpauseCountdown == 2)
		{
			Player1CountdownGameObject.GetComponent<SpriteRenderer>().sprite = CountdownPrefab1;
			if(Player1.multiPlayer){
				Player2CountdownGameObject.GetComponent<SpriteRenderer>().sprite = CountdownPrefab1;}
			unpauseCountdown --;
			Invoke("UnpauseGame",CountDownSteps);
		}
		else if(unpauseCountdown == 1)
		{
			Player1CountdownGameObject.GetComponent<SpriteRenderer>().sprite = CountdownPrefabGo;
			if(Player1.multiPlayer){
				Player2CountdownGameObject.GetComponent<SpriteRenderer>().sprite = CountdownPrefabGo;}
			unpauseCountdown --;
			Invoke("UnpauseGame",CountDownSteps);
		}
		else if(unpauseCountdown == 0)
		{
			Player1CountdownGameObject.SetActive(false);
			if(Player1.multiPlayer)
				Player2CountdownGameObject.SetActive(false);
			
			AudioListener.pause=false;
			// Restores the states saved by PauseGame, where a launch, boost or ghost that ran out
			// during the pause has left Started (PlayerScript.SetState).
			Player1.currentPlayerState = Player1PrevState;
			if(Player1.multiPlayer)
				Player2.currentPlayerState = Player2PrevState;
			unpauseCountdown=4;
			}
		}
	}
	//zum pausieren des spiels
	public void PauseGame()
	{
		// Saves each player's state and sets it to Pause, pauses all audio and selects the resume
		// button. The time scale stays at 1 so that the 0.5 s setUnpausable Invoke can fire. Only
		// then is time frozen and resuming allowed. Setting the countdown to 4 makes the next
		// resume start from the first step.
		unpausable = false;
		AudioListener.pause=true;
		PauseMenuPanel.SetActive(true);
		UICamera.selectedObject=PauseMenuResumeButton;
		Player1PrevState = Player1.currentPlayerState;
		Player1.currentPlayerState = PlayerScript.GameState.Pause;
		if(Player1.multiPlayer)
		{
			Player2PrevState = Player2.currentPlayerState;
			Player2.currentPlayerState = PlayerScript.GameState.Pause;
		}
		unpauseCountdown =4;
		Invoke("setUnpausable",0.5f);
	}
	
	/// <summary>
	/// Freezes the game and enables resuming. Running this any earlier would stop its own Invoke
	/// from firing.
	/// </summary>
	void setUnpausable()
	{
		Time.timeScale=0f;
		unpausable=true;
	}
	
	public void StartGameWorkAround()
	{
		RestartGame();
		
	}
	
	// initialize gameelements
	
	
	public void OpenSinglePlayer()
	{
		// Opens a single-player round in PreGame. It enables player 1 with its sprite hidden until
		// launchSP, copies the selected mode's speeds and height cap, applies the saved SFX
		// volume, swaps the main menu for the HUD panels and passes a new random seed to player
		// 1's WS.
		multiplayer=false;
		
		//initialize single player
		Player1Container.SetActive(true);
		Player1SpriteContainer.SetActive(false);
		Player1Camera.camera.enabled = true;
		Player1Camera.GetComponent<MainCameraScript>().enableSinglePlayer();
		Player1.currentPlayerState = PlayerScript.GameState.PreGame;
		
		GameMode currentPlayMode = SPGameModes[SPModeIndicator];
		
		Player1.baseSpeed = currentPlayMode.baseSpeed;
		Player1.maxSpeed = currentPlayMode.maxSpeed;
		Player1.heightCap = currentPlayMode.heightCap;
		
		
		
		Player1.SM.audio.volume = PlayerPrefs.GetFloat("SFXVolume");
		Player1.SMR.audio.volume = PlayerPrefs.GetFloat("SFXVolume");

		MainMenuPanel.SetActive(false);
		SinglePlayerPanelLeft.SetActive(true);
		SinglePlayerPanelRight.SetActive(true);
		
		// The integer Random.Range excludes its upper bound, so the seed falls between 0 and
		// 99998.
		int seed = UnityEngine.Random.Range(0,99999);
		Player1.WS.updateSeed(seed);
	}
	
	/// <summary>
	/// Does the same setup as OpenSinglePlayer for both players with the selected multiplayer mode,
	/// and also sets multiPlayer on each PlayerScript. The other methods read that flag to decide
	/// whether player 2 is involved.
	/// </summary>
	public void OpenMultiPlayer()
	{
		multiplayer = true;
		MainMenuPanel.SetActive(false);
		// init multiplayer
		
		// player1
		Player1Container.SetActive(true);
		Player1SpriteContainer.SetActive(false);
		Player1Camera.camera.enabled = true;
		Player1Camera.GetComponent<MainCameraScript>().enableMultiPlayer();
		Player1.currentPlayerState = PlayerScript.GameState.PreGame;
		Player1.multiPlayer=true;
		
		GameMode currentPlayMode = MPGameModes[MPModeIndicator];
		
		Player1.baseSpeed = currentPlayMode.baseSpeed;
		Player1.maxSpeed = currentPlayMode.maxSpeed;
		Player1.heightCap = currentPlayMode.heightCap;
		
		Player1.SM.audio.volume = PlayerPrefs.GetFloat("SFXVolume");
		Player1.SMR.audio.volume = PlayerPrefs.GetFloat("SFXVolume");

		int seed = UnityEngine.Random.Range(0,99999);
		Player1.WS.updateSeed(seed);
		
		//player2
		Player2Container.SetActive(true);
		Player2SpriteContainer.SetActive(false);
		Player2Camera.camera.enabled =true;
		Player2Camera.GetComponent<MainCameraScript>().enableMultiPlayer();
		Player2.currentPlayerState = PlayerScript.GameState.PreGame;
		Player2.multiPlayer = true;
		Player2.baseSpeed = currentPlayMode.baseSpeed;
		Player2.maxSpeed = currentPlayMode.maxSpeed;
		Player2.heightCap = currentPlayMode.heightCap;
		
		
		Player2.SM.audio.volume = PlayerPrefs.GetFloat("SFXVolume");
		Player2.SMR.audio.volume = PlayerPrefs.GetFloat("SFXVolume");
		
		
		MultiPlayerPanelLeft.SetActive(true);
		MultiPlayerPanelRight.SetActive(true);
		MultiPlayerPanelMiddle.SetActive(true);
		
		// Player 2's WS gets the same seed as player 1's, and the co-op death count starts from
		// zero.
		Player2.WS.updateSeed(seed);
		playersDead=0;
	}
	
	//batterie stuff
	public void BatteryPickup(Collider2D other)
	{
		// Spawns the pickup animation where the collider was, then deactivates the pickup object
		// rather than destroying it.
		Transform instantiatedPickup = 
				Instantiate(BatteryPickupAnimation,other.transform.position, Quaternion.identity) as Transform;
		other.gameObject.SetActive(false);
		
	}
	
	//player death stuff
	public void PlayerDies(Transform playerPosition, int number)
	{
		// Hides the dying player's sprite and spawns the death animation at its position. In
		// single player it updates the local highscore and shows the game-over screen after 1 s.
		// In multiplayer, MPModeIndicator picks the rule. number is 1 or 2 for the player who
		// died, and a mode index with no case below only gets the animation.
		playerPosition.gameObject.GetComponent<SpriteRenderer>().enabled=false;
	
		Transform instantiatedDeath = 
				Instantiate(PlayerDeathAnimation,playerPosition.position, Quaternion.identity) as Transform;
		if(!Player1.multiPlayer)
		{
			int currentLocalHighscore = PlayerPrefs.GetInt("localHighscore");
			// Heights are compared after rounding. With 120 saved, a height of 120.4 rounds to 120
			// and is not saved, while 120.6 rounds to 121 and replaces it. On Gamestick the new
			// value is also sent to the leaderboard.
			if(Mathf.Round(Player1.currentHeightMeters)>currentLocalHighscore)
			{
			int newLocalHighscore = (int)Mathf.Round(Player1.currentHeightMeters);
				PlayerPrefs.SetInt("localHighscore", newLocalHighscore);
				if (TargetPlatform == Platform.Gamestick)
				{
					Debug.Log("highscore stuff");
					ZaldaVoServices.LeaderBoard_SaveScore(newLocalHighscore, 0);
				}
			}
			Invoke("showDieScreen",1.0f);
		}
		else if(Player1.multiPlayer)
		{
			switch(MPModeIndicator)
			{
			// Modes 0, 1 and 2 behave the same way here: the first death marks the other player as
			// the winner, stops that player, stops the music and shows the game-over screen after
			// 1 s.
			case 0:
					if(number ==1)
					{
						GameOverPlayer2Win.SetActive(true);
						Player2.Stop();
					}
					if(number ==2)
					{
						GameOverPlayer1Win.SetActive(true);
						Player1.Stop();
					}
					SMM.stop();
					Invoke("showDieScreen",1.0f);
			break;
			case 1:
					if(number ==1)
					{
						GameOverPlayer2Win.SetActive(true);
						Player2.Stop();
					}
					if(number ==2)
					{
						GameOverPlayer1Win.SetActive(true);
						Player1.Stop();
					}
					SMM.stop();
					Invoke("showDieScreen",1.0f);
			break;
			case 2:
					if(number ==1)
					{
						GameOverPlayer2Win.SetActive(true);
						Player2.Stop();
					}
					if(number ==2)
					{
						GameOverPlayer1Win.SetActive(true);
						Player1.Stop();
					}
					SMM.stop();
					Invoke("showDieScreen",1.0f);
			break;
			// In co-op, a death while nobody else is down swaps the survivor's HUD for a revive
			// bar starting at 0, starts the survivor collecting, and puts the dead player into
			// CoopDeath.
			case 3: // CO-Op
					if(number ==1 && playersDead <1)
					{
						togglePlayer2Panel(false);
						MultiPlayerPlayer2ReviveNote.SetActive(true);
						MultiPlayerPlayer2ReviveBar.gameObject.SetActive(true);
						MultiPlayerPlayer2ReviveBar.sliderValue = 0f;
						Player2.CoopStartReviveCollect();
						Player1.CoopDeath();
					}
					if(number == 2 && playersDead<1)
					{
						togglePlayer1Panel(false);
						MultiPlayerPlayer1ReviveNote.SetActive(true);
						MultiPlayerPlayer1ReviveBar.gameObject.SetActive(true);
						MultiPlayerPlayer1ReviveBar.sliderValue = 0f;
						Player1.CoopStartReviveCollect();
						Player2.CoopDeath();
					}
					// Every co-op death is counted. If the second player dies while the first is
					// still down, the count reaches 2, the music stops and the game-over screen
					// follows after 1 s.
					playersDead++;
					if(playersDead==2)
					{SMM.stop();
						Invoke("showDieScreen",1.0f);}
			break;
			}
		}
		
		
	}
	
	
	// restart the game or back to main menu
	public void RestartGame()
	{
		// UnpauseGame sets the time scale back to 1 when resuming is allowed. The countdown
		// sprites it may show are hidden straight away, and audio is unpaused, before the scene
		// reloads.
		UnpauseGame();
		Player1CountdownGameObject.SetActive(false);
		Player2CountdownGameObject.SetActive(false);
		AudioListener.pause = false;
		
		// Exactly one restart flag is set to 1, together with the current mode index.
		// OnLevelWasLoaded reads these after the reload to reopen that mode, and Save writes them
		// before the load.
		if(Player1.multiPlayer)
		{
			PlayerPrefs.SetInt("restartSP",0);
			PlayerPrefs.SetInt("restartMP",1);
			PlayerPrefs.SetInt("mpmodeIndicator",MPModeIndicator);
			PlayerPrefs.SetInt("backToMainMenu",0);
		}
		else
		{
			PlayerPrefs.SetInt("restartSP",1);
			PlayerPrefs.SetInt("restartMP",0);
			PlayerPrefs.SetInt("spmodeIndicator",SPModeIndicator);
			PlayerPrefs.SetInt("backToMainMenu",0);
		}
		PlayerPrefs.Save();
		
		// Loads the scene at build index 1, which triggers OnLevelWasLoaded.
		Application.LoadLevel(1);
	}
	
	
	
	/// <summary>
	/// In single player, every call restarts player 1's launcher, but launchSP is scheduled and the
	/// HUD revealed only on the first call. In multiplayer, a call marks the player ready and shows
	/// their HUD, and Update starts the round once both are ready. The player 2 branch does not
	/// check the multiplayer flag.
	/// </summary>
	public void readyUp(int playerNumber)
	{
		if(playerNumber==1)
		{
			if(!multiplayer)
			{
				Player1Launcher.start();
				if(!spgamestarted)
				{
					Invoke("launchSP",1.9f);
					spgamestarted=true;
					SinglePlayerPressAToStart.SetActive(false);
					
					SinglePlayerPanelHeightTitle.SetActive(true);
					SinglePlayerPanelBoostsTitle.SetActive(true);
					SinglePlayerPanelBatteriesTitle.SetActive(true);
					
					SinglePlayerPanelHeight.gameObject.SetActive(true);
					SinglePlayerPanelBoosts.gameObject.SetActive(true);
					SinglePlayerPanelBatteries.gameObject.SetActive(true);
				}
			}
			else if(multiplayer)
			{
				MultiPlayerLeftPressA.SetActive(false);
				
				MultiPlayerPlayer1HeightLabel.gameObject.SetActive(true);
				MultiPlayerPlayer1Height.gameObject.SetActive(true);
				MultiPlayerPlayer1BatteriesLabel.gameObject.SetActive(true);
				MultiPlayerPlayer1Batteries.gameObject.SetActive(true);
				MultiPlayerPlayer1BoostsLabel.gameObject.SetActive(true);
				MultiPlayerPlayer1Boosts.gameObject.SetActive(true);
				
				Player1Ready = true;
			}
		}
		if(playerNumber==2)
		{
			MultiPlayerRightPressA.SetActive(false);
				
				MultiPlayerPlayer2HeightLabel.gameObject.SetActive(true);
				MultiPlayerPlayer2Height.gameObject.SetActive(true);
				MultiPlayerPlayer2BatteriesLabel.gameObject.SetActive(true);
				MultiPlayerPlayer2Batteries.gameObject.SetActive(true);
				MultiPlayerPlayer2BoostsLabel.gameObject.SetActive(true);
				MultiPlayerPlayer2Boosts.gameObject.SetActive(true);
				Player2Ready = true;
		}
		
	}
	
	/// <summary>
	/// Runs 1.9 s after the first ready press. It starts the game music, sets player 1 to Started
	/// and shows the sprite that OpenSinglePlayer hid.
	/// </summary>
	private void launchSP()
	{
		SMM.gameStart();
		Player1.SetState(PlayerScript.GameState.Started);
		Player1SpriteContainer.SetActive(true);
	}

	private void launchMP()
	{
		SMM.gameStart();
		Player1.SetState(PlayerScript.GameState.Started);
		Player1SpriteContainer.SetActive(true);
		Player2.SetState(PlayerScript.GameState.Started);
		Player2SpriteContainer.SetActive(true);
	}
	
	/// <summary>
	/// dir 0 steps back and dir 1 steps forward, wrapping at both ends. With three modes, 0 goes
	/// back to 2 and 2 goes forward to 0. Any other dir only plays the sound and rewrites the
	/// description. An empty list makes the description lookup throw.
	/// </summary>
	public void changeSinglePlayerMode(int dir)
	{
			SMMenu.playMenuChoice();
		if(dir==0)
		{
			if(SPModeIndicator==0)
				SPModeIndicator = SPGameModes.Count-1;
			else
				SPModeIndicator--;
		}
		if(dir == 1)
		{
			if(SPModeIndicator==(SPGameModes.Count-1))
				SPModeIndicator=0;
			else
				SPModeIndicator++;
		}
		
		SinglePlayerExplanation.text= SPGameModes[SPModeIndicator].description;
	}
	
	public void changeMultiPlayerMode(int dir)
	{
		SMMenu.playMenuChoice();
		if(dir==0)
		{
			if(MPModeIndicator==0)
				MPModeIndicator = MPGameModes.Count-1;
			else
				MPModeIndicator--;
		}
		if(dir == 1)
		{
			if(MPModeIndicator==(MPGameModes.Count-1))
				MPModeIndicator=0;
			else
				MPModeIndicator++;
		}
		MultiPlayerExplanation.text = MPGameModes[MPModeIndicator].description;
	}
	/// <summary>
	/// Runs 1 s after the deciding death through Invoke, and selects the restart button so a
	/// controller can act on it at once.
	/// </summary>
	private void showDieScreen()
	{
		
		// Starts the overlay fade that Update runs while this panel shows. Player 2's statistics
		// are shown only in multiplayer.
		moveGameOverPanel = true;
		turnUpDarkAlpha =true;
		GameOverPanel.SetActive(true);
		// Mathf.Round rounds halves to the even number, so 87.5 shows as "88m" and 86.5 as "86m".
		GameOverPlayer1height.text = (int)Mathf.Round(Player1.currentHeightMeters) + "m";
			GameOverPlayer1Batteries.text = Player1.pickUps+"";
			GameOverPlayer1Deaths.text = Player1.deaths+"";
			GameOverPlayer1Boosts.text = Player1.boosts+"";
		if(Player1.multiPlayer)
		{
			GameOverPlayer2Name.gameObject.SetActive(true);
			GameOverPlayer2height.gameObject.SetActive(true);
			GameOverPlayer2height.text = (int)Mathf.Round(Player2.currentHeightMeters) + "m";
			GameOverPlayer2Batteries.gameObject.SetActive(true);
			GameOverPlayer2Batteries.text = Player2.pickUps+"";
			GameOverPlayer2Deaths.gameObject.SetActive(true);
			GameOverPlayer2Deaths.text = Player2.deaths+"";
			GameOverPlayer2Boosts.gameObject.SetActive(true);
			GameOverPlayer2Boosts.text = Player2.boosts+"";
		}
		else
		{
			GameOverPlayer2Name.gameObject.SetActive(false);
			GameOverPlayer2height.gameObject.SetActive(false);
			GameOverPlayer2Batteries.gameObject.SetActive(false);
			GameOverPlayer2Deaths.gameObject.SetActive(false);
			GameOverPlayer2Boosts.gameObject.SetActive(false);
		}
		UICamera.selectedObject=GameOverRestart;
	}
	
	
	/// <summary>
	/// Any string other than "sfx" or "music" leaves both flags as they were.
	/// </summary>
	public void MenuSwitchOptionsSlider(string slider)
	{
		if(slider == "sfx")
		{
			sfxSliderActive = true;
			musicSliderActive= false;
		}
		if(slider == "music")
		{
			sfxSliderActive = false;
			musicSliderActive=true;
		}
	}
	
	/// <summary>
	/// Invoked 120 s after a top-50 request, counted in scaled time.
	/// </summary>
	private void resetRequestTimer()
	{
		RequestTimeout = false;
	}
	//highscore scripting
	public void MenuOpenHighscore()
	{
		// Update calls this on every frame of loading, so RequestTimeout limits requests to one
		// per 120 s. On PC nothing is requested, so leaderboardsLoaded stays false and the spinner
		// keeps running.
		if(TargetPlatform ==Platform.Gamestick && !RequestTimeout)
		{
			Debug.Log("calling top 50 now: ");
			RequestTimeout = true;
			Invoke("resetRequestTimer",120);
		ZaldaVoServices.LeaderBoard_GetTop50(0);
		}
		if(TargetPlatform == Platform.PC)
		{
		
		}
	}
	
	
	
	/// <summary>
	/// Moves forward and wraps to 0 after the last panel, so with two panels the index alternates
	/// between 0 and 1.
	/// </summary>
	public void ChangeHighscoreViewNext()
	{

		if(HighscoreViewIndex < HighscorePanel.Count -1){
			HighscoreViewIndex++;
		}else if(HighscoreViewIndex == HighscorePanel.Count -1){
			HighscoreViewIndex = 0;
		}
		SwitchHighscorePanel();
	}
	
	public void ChangeHighscoreViewPrev()
	{
		if(HighscoreViewIndex > 0){
			HighscoreViewIndex--;
		}else if(HighscoreViewIndex == 0){
			HighscoreViewIndex = HighscorePanel.Count -1;
		}
		SwitchHighscorePanel();
	}
	
	/// <summary>
	/// Hides every panel before showing the selected one, so only one table is visible, and sets
	/// the headline to that panel's name.
	/// </summary>
	public void SwitchHighscorePanel()
	{
		foreach(highscorePanel element in HighscorePanel)
		{
			element.panel.SetActive (false);
		}
		HighscorePanel[HighscoreViewIndex].panel.SetActive(true);
		HighscoreHeadline.text = HighscorePanel[HighscoreViewIndex].name;
	}
	
	/// <summary>
	/// Called every frame while leaderboards are missing. At 60 fps and a 10 s timeout, the error
	/// panel appears after about 600 frames, and the top-50 handler hides it again once data
	/// arrives. The spinners turn 4 and 8 degrees per call.
	/// </summary>
	public void HighscoresLoading()
	{
		ping +=Time.deltaTime;
		if(ping >= InternetConnectionTimeout)
		{
			HighscorePanelConnectionError.SetActive(true);
		}
		loadingIndicator1.transform.Rotate(Vector3.forward, 4.0f);
		loadingIndicator2.transform.Rotate(Vector3.forward, 8.0f);
		
	}
	
	/// <summary>
	/// Clears the restart flags, so the next launch starts at the title screen even if the game is
	/// quit during a restart.
	/// </summary>
	void OnApplicationQuit()
	{
		PlayerPrefs.SetInt("restartSP",0);
			PlayerPrefs.SetInt("restartMP",0);
				PlayerPrefs.SetInt("backToMainMenu",0);
			PlayerPrefs.Save();
	}
	
	
	// multiplayer revive stuff
	
	public void RevivePlayer(int player)
	{
		// The argument names the player who collected the revive pickups. That player's HUD comes
		// back, their notice and bar are hidden, and the other player respawns.
		if(player == 1)
		{
			togglePlayer1Panel(true);
			MultiPlayerPlayer1ReviveNote.SetActive(false);
					MultiPlayerPlayer1ReviveBar.gameObject.SetActive(false);
			Player2.CoopRespawn();
		}
		else if(player == 2)
		{
			togglePlayer2Panel(true);
			MultiPlayerPlayer2ReviveNote.SetActive(false);
					MultiPlayerPlayer2ReviveBar.gameObject.SetActive(false);
			Player1.CoopRespawn();
		}
		playersDead--;
	}
	
	/// <summary>
	/// The argument names the player collecting. Each pickup hides that player's notice, adds to
	/// their revive bar and shows number as the counter.
	/// </summary>
	public void CoopCollectPickup(int player, int number)
	{
	
		if(player == 1)
		{
			MultiPlayerPlayer1ReviveNote.SetActive(false);
			MultiPlayerPlayer1ReviveBar.gameObject.SetActive(true);
			// Each pickup adds 1/30, so 30 pickups fill the bar from 0 to 1.
			float val = 1/30f;
			MultiPlayerPlayer1ReviveBar.sliderValue+=val;
			MultiPlayerPlayer1ReviveCounter.gameObject.SetActive(true);
			MultiPlayerPlayer1ReviveCounter.text = number+"";
		}
		else if(player == 2)
		{
			MultiPlayerPlayer2ReviveBar.gameObject.SetActive(true);
			MultiPlayerPlayer2ReviveNote.SetActive(false);
			float val = 1/30f;
			MultiPlayerPlayer2ReviveBar.sliderValue+=val;
			MultiPlayerPlayer2ReviveCounter.gameObject.SetActive(true);
			MultiPlayerPlayer2ReviveCounter.text = number+"";
		}
	}
	
	
	/// <summary>
	/// Shows or hides player 1's three HUD values and their labels. PlayerDies hides them during a
	/// co-op revive, and RevivePlayer shows them again.
	/// </summary>
	public void togglePlayer1Panel(bool val)
	{
		MultiPlayerPlayer1HeightLabel.gameObject.SetActive(val);
		MultiPlayerPlayer1Height.gameObject.SetActive(val);
			
		MultiPlayerPlayer1BoostsLabel.gameObject.SetActive(val);
		MultiPlayerPlayer1Boosts.gameObject.SetActive(val);
				
		MultiPlayerPlayer1BatteriesLabel.gameObject.SetActive(val);
		MultiPlayerPlayer1Batteries.gameObject.SetActive(val);
	}
	
	public void togglePlayer2Panel(bool val)
	{
		MultiPlayerPlayer2HeightLabel.gameObject.SetActive(val);
		MultiPlayerPlayer2Height.gameObject.SetActive(val);
			
		MultiPlayerPlayer2BoostsLabel.gameObject.SetActive(val);
		MultiPlayerPlayer2Boosts.gameObject.SetActive(val);
				
		MultiPlayerPlayer2BatteriesLabel.gameObject.SetActive(val);
		MultiPlayerPlayer2Batteries.gameObject.SetActive(val);
	}
}
