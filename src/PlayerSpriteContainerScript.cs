/*
 * Shows the player's polarity visuals and follows the player object, reading PlayerScript's state
 * each frame. During normal play it sits on the player and fades the boost beams out. While
 * Boosting it rises ahead of the player, fades in the beam for the current side, then returns on a
 * timed schedule that boost starts. PlayerScript calls switchPolarity, boost, BoostReady and
 * BoostUnready to swap rings, sprites and trails.
 */
using UnityEngine;

public class PlayerSpriteContainerScript : MonoBehaviour 
{
	public PlayerScript Player;
	public float RotationSpeed;
	
	public bool UseTrails;
	public GameObject MagentaTrail;
	public GameObject CyanTrail;
	
	public Sprite blueBro;
	public Sprite redBro;

	public Transform blueFill;
	public Transform blueIndicator;
	public Transform redFill;
	public Transform redIndicator;

	public Transform redBeam;
	public Transform blueBeam;

	public Transform blueRing;
	public Transform redRing;

	private float distanceToPlayerObject;
	/// <summary>
	/// Lerp target for the offset above the player during a boost. boost sets 1.5 at rate 10, and
	/// resetDistanceToPlayer sets 0 at rate 2 after 0.5 s.
	/// </summary>
	private float targetDistanceToPlayerObject = 2.5f;
	private float time = 10;

	private float alpha;
	private bool turnDownAlpha = false;
	
	void Start()
	{
		redBeam.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
		blueBeam.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
	}
	
	void Update () 
	{
		if(Player.currentPlayerState==PlayerScript.GameState.Started || Player.currentPlayerState==PlayerScript.GameState.Win || Player.currentPlayerState==PlayerScript.GameState.Ghost)
		{
			transform.position = Player.transform.position;
			
			// Alpha changes per frame, not per second: it drops 0.25 each frame once
			// startAlphaFade has run, and rises 0.1 each frame while boosting before that.
			if(alpha>=0 && turnDownAlpha)
				alpha-=0.25f;
			
			blueBeam.GetComponent<SpriteRenderer>().color = new Color(1,1,1,alpha);
			redBeam.GetComponent<SpriteRenderer>().color = new Color(1,1,1,alpha);
		
		}else if(Player.currentPlayerState==PlayerScript.GameState.Boosting)
		{			
			// At rate 10 and 60 fps, each frame closes about a sixth of the gap to the target.
			distanceToPlayerObject = Mathf.Lerp(distanceToPlayerObject,targetDistanceToPlayerObject, time * Time.deltaTime);
			
			transform.localRotation = Quaternion.identity;
			transform.position = Player.transform.position + Vector3.up * distanceToPlayerObject;
			
			//boost beams
			if(alpha<=1 && !turnDownAlpha)
				alpha += 0.1f;

			if(alpha>=0 && turnDownAlpha)
				alpha -= 0.25f;

			if(Player.polarity)
			{
				redBeam.GetComponent<SpriteRenderer>().color = new Color(1,1,1,alpha);
			}

			if(!Player.polarity)
			{
				blueBeam.GetComponent<SpriteRenderer>().color = new Color(1,1,1,alpha);
			}
		}
	}
	
	/// <summary>
	/// Wall contact spins the sprite harder as the player speeds up. Plus and minus walls turn it
	/// opposite ways.
	/// </summary>
	void OnTriggerStay2D(Collider2D other)
	{

		//check collider tags
		if(other.tag=="plusWall")
		{
			rigidbody2D.AddTorque(Player.currentSpeed * RotationSpeed);
		}
		
		if(other.tag=="minusWall")
		{

			rigidbody2D.AddTorque(-Player.currentSpeed * RotationSpeed);
		}
	}
	
	/// <summary>
	/// Expects PlayerScript.polarity not yet flipped. true switches to the blue visuals and cyan
	/// trail, false to red and magenta.
	/// </summary>
	public void switchPolarity()
	{
		if(Player.polarity)		
		{
			redRing.gameObject.SetActive(false);
			redFill.gameObject.SetActive(false);
			redIndicator.gameObject.SetActive(false);

			blueRing.gameObject.SetActive(true);
			blueFill.gameObject.SetActive(true);
			blueIndicator.gameObject.SetActive(true);
			GetComponent<SpriteRenderer>().sprite = blueBro;
			if(UseTrails)
			{
				CyanTrail.SetActive(true);
				MagentaTrail.SetActive(false);
			}
		}else if(!Player.polarity)
		{
			redRing.gameObject.SetActive(true);
			redFill.gameObject.SetActive(true);
			redIndicator.gameObject.SetActive(true);
			
			blueRing.gameObject.SetActive(false);
			blueFill.gameObject.SetActive(false);
			blueIndicator.gameObject.SetActive(false);
			GetComponent<SpriteRenderer>().sprite = redBro;
			if(UseTrails)
			{
				CyanTrail.SetActive(false);
				MagentaTrail.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Timeline from the call: the offset heads back after 0.5 s, the beams fade from 1.75 s, and
	/// the rings and meters reappear at 2.25 s, a quarter second after PlayerScript's endBoost.
	/// </summary>
	public void boost()
	{
		time = 10;
		targetDistanceToPlayerObject = 1.5f;

		turnDownAlpha = false;
		Invoke ("resetDistanceToPlayer", 0.5f);
		Invoke ("endBoost", 2.25f);
		Invoke ("startAlphaFade", 1.75f);

		redRing.GetComponent<SpriteRenderer>().enabled = false;
		redFill.GetComponent<SpriteRenderer>().enabled = false;
		redIndicator.GetComponent<SpriteRenderer>().enabled = false;
		
		blueRing.GetComponent<SpriteRenderer>().enabled  = false;
		blueFill.GetComponent<SpriteRenderer>().enabled  = false;
		blueIndicator.GetComponent<SpriteRenderer>().enabled  = false;
	}
	
	
	void endBoost()
	{
		redRing.GetComponent<SpriteRenderer>().enabled  = true;
		redFill.GetComponent<SpriteRenderer>().enabled  = true;
		redIndicator.GetComponent<SpriteRenderer>().enabled  = true;
		
		blueRing.GetComponent<SpriteRenderer>().enabled  = true;
		blueFill.GetComponent<SpriteRenderer>().enabled  = true;
		blueIndicator.GetComponent<SpriteRenderer>().enabled  = true;
	}

	void resetDistanceToPlayer()
	{
		time = 2;
		targetDistanceToPlayerObject = 0;
	}

	void startAlphaFade()
	{
		turnDownAlpha = true;
	}
	
	/// <summary>
	/// Shows the trail for the current side (cyan for false, magenta for true), matching
	/// switchPolarity. Calls do nothing while trails are already on.
	/// </summary>
	public void BoostReady()
	{
		if(!UseTrails)
		{
			UseTrails = true;
			if(!Player.polarity)
			{
				CyanTrail.SetActive(true);
				MagentaTrail.SetActive(false);
			}else if(Player.polarity)
			{
				CyanTrail.SetActive(false);
				MagentaTrail.SetActive(true);
			}
		}
	}
	public void BoostUnready()
	{
		if(UseTrails)
		{
			CyanTrail.SetActive(false);
			MagentaTrail.SetActive(false);
			UseTrails = false;
		}
	}
}
