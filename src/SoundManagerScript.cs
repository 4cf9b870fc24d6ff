/*
 * Plays the game's sound effects as one-shots on one shared AudioSource, whose volume Awake syncs
 * with the SFXVolume preference. Pickup sounds are throttled to one per pickup_interval, panned by
 * a horizontal position and picked at random or in rotation from five clips; every other sound
 * plays centred.
 */
using UnityEngine;

public class SoundManagerScript : MonoBehaviour {
	public AudioClip startingSequence;
	// Pickup
	public AudioClip collect_1;
	public AudioClip collect_2;
	public AudioClip collect_3;
	public AudioClip collect_4;
	public AudioClip collect_5;
	/// <summary>
	/// Earliest timeSinceLevelLoad at which the next pickup sound may play; any playCollect call
	/// before then is dropped.
	/// </summary>
	private float newtime;
	public int max_pickup_sounds = 5;
	public float pickup_interval = 0.1f;
	/// <summary>
	/// Index of the last pickup clip played; only 0 to 4 map to clips.
	/// </summary>
	private int x;	
	public float pickup_vol = 1.0f;
	public bool pickup_random;
	// Misc
	public AudioClip TouchFeedback;
	public AudioClip electricObstacle;
	public AudioClip menuChoice;
	public AudioClip menuBack;
	//roll
	public AudioClip toWall;
	public AudioClip fromWall;
	public AudioClip onWall;
	//plop
	public AudioClip dieSound;
	//scoreboard
	public AudioClip scoreboard;
	public AudioClip dieAndScoreboard;
	public AudioClip scoreboardRetry;
	//boost
	public AudioClip boost;
	public float touchFeedbackVolume;



	/// <summary>
	/// Saves the AudioSource's current volume when no preference exists, so SFXVolume is always set
	/// after Awake.
	/// </summary>
	void Awake()
	{
		if(PlayerPrefs.HasKey("SFXVolume"))
		{
			audio.volume	=	PlayerPrefs.GetFloat("SFXVolume");
		}
		else
		{
			PlayerPrefs.SetFloat("SFXVolume", audio.volume);
		}
	}

	void Start(){
		
	}
	/// <summary>
	/// Each non-pickup sound resets pan to 0 because playCollect leaves the shared AudioSource
	/// panned.
	/// </summary>
	public void playDieSound(float _pos){
		audio.pan = 0f;
		audio.PlayOneShot(dieSound);
	}
	public void playStartingsquence(){
		audio.pan = 0f;
		
		audio.PlayOneShot (startingSequence);
	}
	public void playCollect(float _pos){
		
		if(Time.timeSinceLevelLoad > newtime){	
			newtime	= Time.timeSinceLevelLoad + pickup_interval;

			// Maps a position from -4..4 to a pan of -1..1; for example, _pos 2 gives d 0.75, then
			// pan 0.5, and _pos 10 is clamped to 1.
			float d = (_pos + 4) / 8;
			d = 2 * d - 1;
			d = Mathf.Clamp(d,-1,1);
			audio.pan = d;
		
			if(pickup_random)
			{
				x = Random.Range(0,max_pickup_sounds);
			}
			else
			{
				// In rotation, x starts at 0, so the first pickup plays collect_2; with max 5 the
				// order is 1, 2, 3, 4, 0.
				x = x + 1;
				if(x == max_pickup_sounds)
				{
					x = 0;
				}
			}
			
			// An index of 5 or more, possible when max_pickup_sounds exceeds 5, matches no branch
			// and plays nothing.
			if(x == 0){
				audio.PlayOneShot (collect_1, pickup_vol);
			}
			if (x == 1){
				audio.PlayOneShot (collect_2, pickup_vol);
			}
			if (x == 2){
				audio.PlayOneShot (collect_3, pickup_vol);
			}
			if (x == 3){
				audio.PlayOneShot (collect_4, pickup_vol);
			}
			if (x == 4){
				audio.PlayOneShot (collect_5, pickup_vol);
			}
		}
	}

	public void playTouchFeedback(){
		audio.pan = 0f;
		audio.PlayOneShot (TouchFeedback,touchFeedbackVolume);
	}

	public void playElectricObstacle(){
		audio.pan = 0f;
		audio.PlayOneShot (electricObstacle);
	}
	public void playMenuChoice(){
		audio.pan = 0f;
		audio.PlayOneShot (menuChoice);
	}
	public void playMenuBack(){
		audio.pan = 0f;
		audio.PlayOneShot (menuBack);
	}
	public void playToWall(){
		audio.pan = 0f;
		audio.PlayOneShot (toWall);
	}
	public void playFromWall(){
		audio.pan = 0f;
		audio.PlayOneShot (fromWall);
	}
	public void playOnWall(){
		audio.pan = 0f;
		audio.PlayOneShot (onWall);
	}
	
	public void playScoreboard()
	{
		audio.pan = 0f;
		audio.PlayOneShot (scoreboard);
	}
	public void playDieAndScoreboard()
	{
		audio.pan = 0f;
		audio.PlayOneShot (dieAndScoreboard);
	}
	public void playScoreboardRetry()
	{
		audio.pan = 0f;
		audio.PlayOneShot (scoreboardRetry);
	}
	public void playBoost()
	{
		audio.pan = 0f;
		audio.PlayOneShot (boost);
	}
}
