/*
 * Drives one player's climber through a per-frame state machine: Update dispatches on
 * currentPlayerState, FixedUpdate pushes the body sideways toward the side named by polarity, and
 * the play handlers climb at a speed derived from height. Pickups arriving by trigger fill a boost
 * meter. Spending the meter puts the player in Boosting, makes the body kinematic with no
 * collider, and a timed endBoost restores it. Death, win, ghost and revive flows go through GM,
 * the sprite container PSC and the sound managers. Timed returns to Started go through SetState so
 * that a pause can hold them. The flags dead, polarity and pickUps are shared across these paths.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour 
{
	//player controls
	public const float altTimeDelta = 0.02f; // time invoke in
	public Transform blueFill;
	public Transform blueIndicator;
	public Transform redFill;
	public Transform redIndicator;
	public Transform BoostBg;
	public GameObject BoostReadyPressBPrefab;
	/// <summary>
	/// Created once, on the first pickup that reaches the boost threshold (guarded by
	/// BoostReadyShown). Update then slides it down, and disableBoostReadyShowB hides it.
	/// </summary>
	private GameObject BoostReadyPressB;
	private bool BoostReadyShown;
	private bool BoostReadyDeactivated;
	
	public WallSpawnScript WS;
	public GameManager GM;
	public SoundManagerScript SM;
	public SoundManagerRoll SMR;
	public PlayerSpriteContainerScript PSC;
	/// <summary>
	/// 10 for player 1, -10 for player 2 and 0 for any other number. boost uses it to place the
	/// background, and CoopRespawn uses it as the x the player returns to.
	/// </summary>
	private float localX;
	public int playerNumber;
	
	public enum GameState
	{
		Menu,
		PreGame,
		Started,
		Dead,
		Boosting,
		Ghost,
		Win,
		Pause
	};
	
	public GameState currentPlayerState; // current state
	
	public bool multiPlayer;
	
	//player state
	private bool dead; // player is dead if isDead==true
	/// <summary>
	/// While true, pickups count toward revivePickUps instead of the boost meter.
	/// CoopStartReviveCollect sets it, and reaching 30 revive pickups clears it.
	/// </summary>
	bool CollectToRevive = false;
	
	private bool startingSequencePlayed;
	
	//universe constants
	public float widthBetweenWalls;				//the distance between the walls
	public float centerBetweenWalls;			//the mid point between both walls
	public float maxMagneticPower;						//the magnetic power of the pole the player is heading towards
	private float magPower;						//the magnetic power of the pole the player is heading away from
	
	public float currentSpeed;					//current speed of player
	public float temporarySpeedBoost;			//speed boost applied every update loop
	public float baseSpeed;						//minimum speed of player
	public float maxSpeed;						//speedCap of player
	
	public float heightCap;						//height at which speedCap is reached
	public float currentHeight;					//current height BTU
	public float currentHeightMeters;			//current height meters
	
	//polarity of the player true = right, false = left
	public bool polarity = true;
	
	//input configuration
	public KeyCode oneTouchInput;				//keyboard testing
	public KeyCode boostInput;					//keyboard testing
	
	public int pickUps;
	public int boostAt;							//number of picks ups needed for a boost
	public int boosts;
	public int deaths;

	/// <summary>
	/// Number shown on the ghost label. EnterGhostMode sets it to 3 and countdownGhostMode lowers
	/// it.
	/// </summary>
	private int ghostmodeCountdown = 0;

	public int revivePickUps;
	
	/// <summary>
	/// Resets deaths, boosts and the boost-prompt and start-sound flags, and picks localX from
	/// playerNumber. pickUps and dead keep their values. OnLevelWasLoaded calls this again for a
	/// reloaded level.
	/// </summary>
	void Start()
	{
		startingSequencePlayed = false;
		BoostReadyShown = false;
		deaths = 0;
		if(playerNumber==1)
		{
			localX = 10;
		}
		if(playerNumber==2)
		{
			localX = -10;
		}
		boosts = 0;
	}
	
	void OnLevelWasLoaded() 
	{
		Start();
	}
	
	// fixedUpdate is called due to need of velocity
	void FixedUpdate()
	{
		// Sideways force is applied only while Started or Ghost. While Boosting the body is
		// kinematic and is moved by lerp instead.
		if(currentPlayerState==GameState.Started || currentPlayerState==GameState.Ghost) {
			horizontalMovement();
		}
	}
	
	void Update()
	{
		// Menu does nothing, and the Dead and Pause handlers are empty, so in those states the
		// player neither climbs nor reads input.
		switch(currentPlayerState)
		{
		case GameState.Menu: break;
		case GameState.PreGame:PreGameState();break;
		case GameState.Started:StartedGameState();break;
		case GameState.Dead:DeadGameState();break;
		case GameState.Boosting:BoostingGameState();break;
		case GameState.Win:WinGameState();break;
		case GameState.Ghost:GhostGameState();break;
		case GameState.Pause:PauseGameState();break;
		}
		
		//boostReady presser checker
		if(BoostReadyPressB!=null && BoostReadyPressB.activeInHierarchy)
		{
			//lerping of icons
			if(BoostReadyPressB.transform.localPosition.y>=2f)
			{
				BoostReadyPressB.transform.Translate(Vector3.down*30f*Time.deltaTime);
			}
			else if(BoostReadyPressB.transform.localPosition.y<=2f && !BoostReadyDeactivated)
			{
				BoostReadyDeactivated = true;
				Invoke("disableBoostReadyShowB",2.5f);
			}
		}

		//PAUSE!
		if(Input.GetKeyDown(KeyCode.Escape)  || Input.GetButtonDown("p1pause") || Input.GetButtonDown("p2pause"))
		{
			// Pause is requested only from Started, Boosting, Ghost or PreGame. Each player's
			// script reacts to Escape and to both players' pause buttons.
			if(currentPlayerState==GameState.Started
			   || currentPlayerState==GameState.Boosting
			   || currentPlayerState==GameState.Ghost
			   || currentPlayerState==GameState.PreGame)
			{
				GM.PauseGame();
			}
		}
	}
	
	void PauseGameState()
	{
		
	}
	
	/// <summary>
	/// Readies this player on oneTouchInput, this player's fire button, or any new first touch. In
	/// single player the first press also plays the starting sound, once, as guarded by
	/// startingSequencePlayed.
	/// </summary>
	void PreGameState()
	{
		//keyboard
		if(playerNumber==1)
		{
			if(Input.GetKeyDown(oneTouchInput) || Input.GetButtonDown("Fire1")) 
			{
				if(!multiPlayer && !startingSequencePlayed)
				{
					SM.playStartingsquence();
					startingSequencePlayed = true;
				}
				GM.readyUp(playerNumber);
			}
		}
		
		if(playerNumber==2)
		{
			if(Input.GetKeyDown(oneTouchInput) || Input.GetButtonDown("p2_Fire1"))
			{
				if(!multiPlayer && !startingSequencePlayed)
				{
					SM.playStartingsquence();
					startingSequencePlayed = true;
				}
				GM.readyUp(playerNumber);
			}
		}
		
		//mobile
		if(Input.touchCount>0)
		{
			if(Input.GetTouch(0).phase==TouchPhase.Began)
			{
				if(!multiPlayer && !startingSequencePlayed)
				{
					SM.playStartingsquence();
					startingSequencePlayed = true;
				}
				GM.readyUp(playerNumber);
			}
		}
	}
	
	/// <summary>
	/// Order matters: height first, then speed from that height, then input (which may start a
	/// boost), then the climb at the new speed.
	/// </summary>
	void StartedGameState()
	{
		calculateHeight();
		updateCurrentSpeed();
		inputCheck();
		verticalMovement();
		
		// Past 4.25 either side in local x, DieFunction runs 0.4 s later. Invokes scheduled again
		// on later frames are absorbed by its dead check.
		if(Mathf.Abs(transform.localPosition.x)>4.25f)
			Invoke("DieFunction", 0.4f);
	}
	
	private float ghostAlpha = 0.25f;
	private bool turnGhostAlphaUp = true;

	void GhostGameState()
	{
		calculateHeight();
		updateCurrentSpeed();
		inputCheck();
		verticalMovement();
		
		if(Mathf.Abs(transform.localPosition.x)>4.25f)
			Invoke("DieFunction", 0.4f);

		// ghostAlpha swings between 0.25 and 0.75 at 0.5 per second, so each half of the pulse
		// takes about one second. ExitGhostMode restores full opacity.
		if(turnGhostAlphaUp)
		{
			ghostAlpha += 0.5f * Time.deltaTime;
			if(ghostAlpha>=0.75f) 
			{
				turnGhostAlphaUp = false;
			}
			
		}
		else if(!turnGhostAlphaUp)
		{
			ghostAlpha -= 0.5f * Time.deltaTime;
			if(ghostAlpha<=0.25f) 
			{
				turnGhostAlphaUp = true;
			}			
		}
		
		//turn everything active to transparent
		PSC.renderer.material.color = new Color(1,1,1,ghostAlpha);
	}
	
	/// <summary>
	/// No input is read here, so polarity cannot change and another boost cannot start. The x
	/// position eases toward 0 by 5×deltaTime of the remaining gap; for example, from x 3 at 60 fps
	/// it moves about 0.25 in one frame.
	/// </summary>
	void BoostingGameState()
	{
		calculateHeight();
		updateCurrentSpeed();
		verticalMovement();
		
		//lerp towards middle
		transform.localPosition = Vector3.Lerp(transform.localPosition,new Vector3(0,transform.localPosition.y,0),5*Time.deltaTime);
		if(BoostBg != null)
			BoostBg.Translate(-Vector2.up * 250 * Time.deltaTime);
	}
	
	void DeadGameState()
	{
		
	}
	
	/// <summary>
	/// After Stop the player keeps climbing at the last computed currentSpeed, since height and
	/// speed are no longer updated here, and it gets no sideways force.
	/// </summary>
	void WinGameState()
	{	
		verticalMovement();
	}
	
	/// <summary>
	/// PSC.switchPolarity reads the old polarity, so it must run before the flag flips. From true
	/// it shows the blue visuals, and from false the red ones.
	/// </summary>
	void switchPolarity()
	{
		if(polarity==true)		
		{
			PSC.switchPolarity();
			polarity = false;
		}else if(polarity==false)
		{
			PSC.switchPolarity();
			polarity = true;
		}
		
		//play a sound
		SM.playTouchFeedback();
	}
	void verticalMovement()
	{
		// smoothDeltaTime evens out frame spikes; temporarySpeedBoost is already inside
		// currentSpeed.
		transform.Translate(Vector2.up * (currentSpeed * Time.smoothDeltaTime));
	}
	
	void horizontalMovement()
	{
		magPower = 1;
		
		// Grows with distance from centerBetweenWalls on either side. With width 8, centre 0 and
		// maxMagneticPower 10, x 2 gives 2/4+0.1 = 0.6, a power of 6, and ×1.5 = 9. x -2 gives
		// |-0.5-0.1| = 0.6 as well.
		float magPercentage = 0;
		
		if(transform.position.x>centerBetweenWalls) //if the player is right of the middle?
		{
			float magWidth = widthBetweenWalls/2;
			float distance = transform.position.x - centerBetweenWalls;
			magPercentage = (distance/magWidth) + 0.1f;
		}
		else if(transform.position.x<centerBetweenWalls) //is the playa left of da midello?
		{
			float magWidth = widthBetweenWalls/2;
			float distance = transform.position.x - centerBetweenWalls;
			magPercentage = Mathf.Abs(distance/magWidth - 0.1f);
		}
		
		magPower = magPercentage*maxMagneticPower;
		// The clamp keeps at least 1, even at the exact centre where magPercentage stays 0. Inside
		// ±0.5 of centre the power is then divided by 6; for example, x 0.3 gives 0.175×10 = 1.75,
		// then about 0.29.
		magPower = Mathf.Clamp (magPower, 1, maxMagneticPower);
		//if the player is near the center
		if(transform.position.x>centerBetweenWalls-.5f && transform.position.x<centerBetweenWalls+.5f)
		{
			magPower/=6;
		}
		else
		{
			magPower*=1.5f;
		}
		
		//set physics based on speed
		if(polarity)
		{
			// The force also scales with currentSpeed, so the sideways pull grows as the climb
			// speeds up.
			rigidbody2D.AddForce(Vector2.right*magPower*currentSpeed);
		}
		else if(!polarity)
		{
			rigidbody2D.AddForce(-Vector2.right*magPower*currentSpeed);
		}
		
	}
	
	/// <summary>
	/// Speed rises linearly from baseSpeed at height 0 to maxSpeed at heightCap, then stays at
	/// maxSpeed. For example, base 5, max 15, cap 100 and 50 m give 10, plus temporarySpeedBoost
	/// (25 during a boost).
	/// </summary>
	void updateCurrentSpeed()
	{
		currentSpeed = baseSpeed;
		float progressPer = currentHeightMeters / heightCap;
		if(currentHeightMeters<=heightCap)
			currentSpeed = baseSpeed+ ((maxSpeed-baseSpeed)*progressPer) + temporarySpeedBoost;
		else
			currentSpeed = maxSpeed + temporarySpeedBoost;
	}
	
	/// <summary>
	/// Height is measured from world y -12.7, which reads 0. For example, y 0 gives 12.7, and
	/// 12.7/0.361×2.5 is about 88 metres.
	/// </summary>
	void calculateHeight()
	{
		//add start of play field distance
		currentHeight = transform.position.y+12.7f;
		currentHeightMeters = ((float)(currentHeight/0.361))*2.5f;
	}
	
	void OnCollisionEnter2D(Collision2D other)
	{
		//check collider tags
		switch(other.gameObject.tag)
		{
		case "electro":
			// electro kills only in Started. In Ghost it switches off that obstacle's
			// BoxCollider2D so the player passes through. Boosting and Stop disable this collider,
			// so no contact arrives in those states.
			if(currentPlayerState==GameState.Started)
			{
				DieFunction();
			}
			if(currentPlayerState==GameState.Ghost)
			{
				other.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			}
			break;
		case "plusWall":
			// Touching either wall starts the rolling sound. Leaving a wall stops it and plays the
			// leave sound.
			SMR.startOnwall();
			break;
		case "minusWall":
			SMR.startOnwall();
			break;
		}
		
	}
	
	void OnCollisionExit2D(Collision2D other)
	{
		switch(other.gameObject.tag)
		{
		case "plusWall":
			SM.playFromWall();
			SMR.stopOnwall();
			break;
		case "minusWall":
			SM.playFromWall();
			SMR.stopOnwall();
			break;
		}
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		// Only Started collects, so pickups touched while in Ghost, Boosting or Win are not
		// counted.
		if(other.tag=="magnetPickup" && currentPlayerState==GameState.Started)
		{
			batteryPickup(other);
		}
	}	
	
	/// <summary>
	/// boostAt must be above zero, because it is an integer divisor in the meter maths below.
	/// </summary>
	void batteryPickup(Collider2D other)
	{
		SM.playCollect(other.transform.position.x - centerBetweenWalls);
		
		GM.BatteryPickup(other);
		
		if(!CollectToRevive)
		{
			pickUps++;
			if(pickUps<boostAt)
			{
				PSC.BoostUnready();
				
				redIndicator.transform.localScale = new Vector3(0,0,0);
				blueIndicator.transform.localScale = new Vector3(0,0,0);
				
				
				// Below the threshold the fill grows from 0.4 to just under 1. For example,
				// boostAt 10 and 4 pickups give 40 % and a scale of 0.4+0.24 = 0.64.
				float pickupPercent = (100f/boostAt)*pickUps;
				float scaleFactor = 0.4f + 0.6f*(pickupPercent/100);
				blueFill.transform.localScale = new Vector3(scaleFactor,scaleFactor,scaleFactor);
				redFill.transform.localScale = new Vector3(scaleFactor,scaleFactor,scaleFactor);
			}
			else if(pickUps>=boostAt)
			{
				PSC.BoostReady();
				if(!BoostReadyShown)
				{
					BoostReadyPressB = Instantiate(BoostReadyPressBPrefab,new Vector3(0,0,0),Quaternion.identity) as GameObject;
					BoostReadyPressB.transform.parent = GM.Player1Camera.transform;
					BoostReadyPressB.transform.localPosition = new Vector3(0,14,10);
					BoostReadyPressB.SetActive(true);
					BoostReadyShown = true;
				}
				
				blueFill.transform.localScale = new Vector3(1,1,1);
				redFill.transform.localScale = new Vector3(1,1,1);
				
				//work out how many pickups over current boost threshold = must not return one
				int temp = pickUps/boostAt;
				
				//percentage of scaleFactor
				float pickupPercent = (100f/boostAt)*(pickUps-(boostAt*temp));
				// The fill stays full and the indicator shows progress past the last multiple. For
				// example, boostAt 10 and 13 pickups give temp 1, remainder 3, 30 % and scale
				// 0.58. At 10 or 20 the remainder is 0, giving scale 0.4.
				float scaleFactor = 0.4f + 0.6f*(pickupPercent/100);
				
				//indicator scale before reaching the threshold
				blueIndicator.transform.localScale = new Vector3(scaleFactor,scaleFactor,scaleFactor);
				redIndicator.transform.localScale = new Vector3(scaleFactor,scaleFactor,scaleFactor);
			}
			
			// boosts rises each time pickUps lands on a multiple of boostAt. boost lowers it
			// again.
			if(pickUps%boostAt==0) 
			{
				boosts++;
			}
		}
		else
		{
			revivePickUps++;
			GM.CoopCollectPickup(playerNumber,revivePickUps);
			// Exactly 30 revive pickups trigger the revive. CoopStartReviveCollect restarts the
			// count at 0.
			if(revivePickUps==30)
			{
				GM.RevivePlayer(playerNumber);
				CollectToRevive = false;
			}
		}
	}

	/// <summary>
	/// Hides the prompt without destroying it. BoostReadyShown stays true, so the prompt is not
	/// created again.
	/// </summary>
	private void disableBoostReadyShowB() {
		BoostReadyPressB.SetActive(false);
	}
	
	/// <summary>
	/// oneTouchInput and a new first touch toggle polarity for either player number. The shoulder
	/// buttons only switch toward their own side: L1 acts while polarity is true, R1 while it is
	/// false. Boosting needs pickUps at or above boostAt.
	/// </summary>
	void inputCheck()
	{
		//keyboard
		if(Input.GetKeyDown(oneTouchInput))
		{
			switchPolarity();
		}
		
		
		//touchscreen
		if(Input.touchCount>0)
		{
			if(Input.GetTouch(0).phase==TouchPhase.Began) 
			{
				switchPolarity();
			}
		}
		
		
		
		//support for multiple controllers
		if(playerNumber==1)
		{
			if(polarity && Input.GetButtonDown("L1 Button"))
			{
				switchPolarity();
			}
			if(!polarity && Input.GetButtonDown("R1 Button"))
			{
				switchPolarity();
			}
			if(Input.GetButtonDown("Fire1"))
			{
				switchPolarity();
			}
			if(Input.GetButtonDown("Fire2") && pickUps>=boostAt)
			{
				currentPlayerState = GameState.Boosting;
				boost();
			}
		}
		
		if(playerNumber==2)
		{
			if(polarity && Input.GetButtonDown("p2L1 Button"))
			{
				switchPolarity();
			}
			if(!polarity && Input.GetButtonDown("p2R1 Button"))
			{
				switchPolarity();
			}
			if(Input.GetButtonDown("p2_Fire1"))
			{
				switchPolarity();
			}
			if(Input.GetButtonDown("p2_Fire2") && pickUps>=boostAt)
			{
				currentPlayerState = GameState.Boosting;
				boost();
			}
		}
		
		
		//boost
		if(Input.GetKeyDown(boostInput) && pickUps>=boostAt)
		{
			currentPlayerState = GameState.Boosting;
			boost();
		}
	}
	
	/// <summary>
	/// Spends boostAt pickups, turns both colliders off and makes both bodies kinematic so that
	/// nothing collides, and adds 25 speed. endBoost undoes each of these after 2 s.
	/// </summary>
	void boost()
	{
		GM.SMM.boost();
		boosts--;
		SM.playBoost();
		BoostBg.gameObject.SetActive(true);
		// The background starts 15 units above the player at this player's localX.
		// BoostingGameState then scrolls it down 250 units a second.
		BoostBg.position = new Vector3(localX,transform.localPosition.y+15,0.5f);
		//prevent collisions
		GetComponent<CircleCollider2D>().enabled = false;
		PSC.GetComponent<CircleCollider2D>().enabled = false;
		PSC.rigidbody2D.isKinematic = true;
		rigidbody2D.isKinematic = true;
		
		pickUps-=boostAt;
		
		PSC.boost();
		WS.boost();
		temporarySpeedBoost = 25;
		
		Invoke("endBoost", 2);
	}
	
	/// <summary>
	/// Returns to Started through SetState, so a boost that ends during a pause is stored as the
	/// state to resume.
	/// </summary>
	void endBoost()
	{
		GM.SMM.boostStop();
		BoostBg.gameObject.SetActive(false);
		temporarySpeedBoost = 0;
		//allow collisions
		GetComponent<CircleCollider2D>().enabled = true;
		PSC.GetComponent<CircleCollider2D>().enabled = true;
		PSC.rigidbody2D.isKinematic = false;
		rigidbody2D.isKinematic = false;
		// A player who has won during the boost stays stopped.
		if(currentPlayerState!=GameState.Win)
			SetState(GameState.Started);
		
		// Recomputes the meter with the same rules as batteryPickup, because leftover pickups can
		// still be at or over the threshold.
		if(pickUps<boostAt)
		{
			PSC.BoostUnready();
			
			redIndicator.transform.localScale = new Vector3(0,0,0);
			blueIndicator.transform.localScale = new Vector3(0,0,0);
			
			
			float pickupPercent = (100f/boostAt)*pickUps;
			float scaleFactor = 0.4f + 0.6f*(pickupPercent/100);
			blueFill.transform.localScale = new Vector3(scaleFactor,scaleFactor,scaleFactor);
			redFill.transform.localScale = new Vector3(scaleFactor,scaleFactor,scaleFactor);
		}
		else if(pickUps>=boostAt)
		{
			PSC.BoostReady();
			
			blueFill.transform.localScale = new Vector3(1,1,1);
			redFill.transform.localScale = new Vector3(1,1,1);
			
			//work out how many pickups over current boost threshold = must not return one
			int temp = pickUps/boostAt;
			
			//percentage of scaleFactor
			float pickupPercent = (100f/boostAt)*(pickUps-(boostAt*temp));
			float scaleFactor = 0.4f + 0.6f*(pickupPercent/100);
			
			//indicator scale before reaching the threshold
			blueIndicator.transform.localScale = new Vector3(scaleFactor,scaleFactor,scaleFactor);
			redIndicator.transform.localScale = new Vector3(scaleFactor,scaleFactor,scaleFactor);
		}
	}
	
	/// <summary>
	/// Makes the body kinematic, zeroes speed, hides the sprite container and tells GM, once per
	/// life. Music stops only in single player.
	/// </summary>
	void DieFunction()
	{
		
		
		if(!dead)
		{
			deaths++;
			
			if(!multiPlayer)
			{
				//stop music
				GM.SMM.stop();
			}
			
			
			
			//playSound
			SM.playDieSound(GM.Player1Camera.transform.position.x);
			
			//disable physics
			rigidbody2D.isKinematic = true;

			//stop movement
			currentSpeed = 0;
			
			//dead game state
			currentPlayerState = GameState.Dead;
			
			//disablePolaritySwitching
			PSC.gameObject.SetActive(false);
			
			//trigger a menu
			GM.PlayerDies(transform,playerNumber);
			
			dead = true;
		}		
	}
	
	//multiplayer implementation
	public void Stop()
	{
		// Once in Win, endBoost will not move the player back to Started.
		currentPlayerState = GameState.Win;
		GetComponent<CircleCollider2D>().enabled = false;
	}
	
	public void EnterGhostMode()
	{
		// Ghost lasts 3 s; the countdown label ticks once a second down to 1, and ExitGhostMode
		// hides it.
		ghostmodeCountdown = 3;
		if(playerNumber==1)
		{
			GM.togglePlayer1Panel(false);
			GM.MultiPlayerLeftPressA.gameObject.SetActive(true);
			GM.MultiPlayerLeftPressA.GetComponent<UILabel>().text = "Ghost Mode! \n"+ghostmodeCountdown;
		}
		else if (playerNumber==2)
		{
			GM.togglePlayer2Panel(false);
			GM.MultiPlayerRightPressA.gameObject.SetActive(true);
			GM.MultiPlayerRightPressA.GetComponent<UILabel>().text = "Ghost Mode! \n"+ghostmodeCountdown;
		}

		currentPlayerState = GameState.Ghost;
		// The collider grows to radius 0.6 for the ghost period, and ExitGhostMode sets it back to
		// 0.5.
		GetComponent<CircleCollider2D>().radius = 0.6f;
		Invoke("ExitGhostMode",3);
		Invoke("countdownGhostMode",1);
	}
	
	public void ExitGhostMode()
	{
		// Goes through SetState, so an exit during a pause becomes the state that is resumed.
		SetState(GameState.Started);
		GetComponent<CircleCollider2D>().radius = 0.5f;
		if(playerNumber==1)
		{
			GM.togglePlayer1Panel(true);	
			GM.MultiPlayerLeftPressA.gameObject.SetActive(false);
			GM.MultiPlayerLeftPressA.GetComponent<UILabel>().text = string.Empty;
		}
		else if (playerNumber==2)
		{
			GM.togglePlayer2Panel(true);
			GM.MultiPlayerRightPressA.gameObject.SetActive(false);
			GM.MultiPlayerRightPressA.GetComponent<UILabel>().text = string.Empty;
		}
		PSC.renderer.material.color = new Color(1,1,1,1);
	}
	
	/// <summary>
	/// Sets the state that a timed change brings; while the game is paused it becomes the state
	/// that the end of the countdown puts back.
	/// </summary>
	public void SetState(GameState state)
	{
		// Any playerNumber other than 1 writes Player2PrevState.
		if(currentPlayerState!=GameState.Pause)
			currentPlayerState = state;
		else if(playerNumber==1)
			GM.Player1PrevState = state;
		else
			GM.Player2PrevState = state;
	}
	
	public void CoopDeath()
	{
		
	}
	
	public void CoopRespawn()
	{
		// EnterGhostMode runs after the panels are toggled here, so the ghost label it shows
		// stands in place of the player's panel.
		dead = false;
		rigidbody2D.isKinematic = false;
		PSC.gameObject.SetActive(true);
		// Returns to this player's localX at the same height.
		transform.position = new Vector3(localX,transform.position.y,transform.position.z);
		if(playerNumber==1)
		{
			GM.togglePlayer1Panel(true);		
			GM.MultiPlayerLeftPressA.gameObject.SetActive(false);
		}
		else if (playerNumber==2)
		{
			GM.togglePlayer2Panel(true);
			GM.MultiPlayerRightPressA.gameObject.SetActive(false);
		}
		EnterGhostMode();
	}
	
	public void CoopStartReviveCollect()
	{
		CollectToRevive = true;
		revivePickUps = 0;
	}

	/// <summary>
	/// Runs 1 s after EnterGhostMode and is scheduled again while the count stays above 1. The
	/// label therefore reads 3, 2 and 1 at 0, 1 and 2 s, before ExitGhostMode runs at 3 s.
	/// </summary>
	void countdownGhostMode()
	{
		ghostmodeCountdown--;
		if(playerNumber==1)
		{
			GM.MultiPlayerLeftPressA.GetComponent<UILabel>().text = "Ghost Mode! \n"+ghostmodeCountdown;
		}
		else if (playerNumber==2)
		{
			GM.togglePlayer2Panel(false);
			GM.MultiPlayerRightPressA.gameObject.SetActive(true);
			GM.MultiPlayerRightPressA.GetComponent<UILabel>().text = "Ghost Mode! \n"+ghostmodeCountdown;
		}

		if(ghostmodeCountdown>1)
		{
			Invoke("countdownGhostMode",1);
		}
	}
}
