/*
 * Keeps one music player alive across scene loads. It plays a start clip, then loops bridge and
 * full clips, each queued by Invoke after the previous clip's length. Volume comes from the saved
 * MusicVolume preference, and boost and boostStop fade it down and back up in 0.025 s steps.
 */
using UnityEngine;

public class SoundManagerMusicScript : MonoBehaviour
{
	public bool playBackgroundMusic;
	
	public AudioClip start;
	public AudioClip bridge;
	public AudioClip full;
	public float maxVol;
	
	private static SoundManagerMusicScript instance = null;
    public static SoundManagerMusicScript Instance 
    {
        get { return instance; }
    }
	
	void Start()
    {
        // A second copy destroys its own object and returns before touching the saved volume.
        if (instance != null && instance != this) 
		{
            Destroy(this.gameObject);
            return;
        }
        else
		{
            instance = this;
        }
        DontDestroyOnLoad(this.gameObject);	
		
		if(PlayerPrefs.HasKey("MusicVolume"))
		{
			audio.volume = PlayerPrefs.GetFloat("MusicVolume");
			maxVol = audio.volume;
		}else
		{
			PlayerPrefs.SetFloat("MusicVolume",audio.volume);
		}
    }
	
	public void gameStart()
	{
		playBackgroundMusic = true;
		audio.PlayOneShot(start);
		// Plays start, then bridge, then full, looping back to bridge; stop() clears the flag and
		// cancels the queued invokes.
		Invoke("playBridge",start.length);
	}
	
	void playBridge()
	{
		if(playBackgroundMusic)
		{
			audio.PlayOneShot(bridge);
			Invoke ("playFinal", bridge.length);
		}
	}
	
	void playFinal()
	{
		if(playBackgroundMusic)
		{
			audio.PlayOneShot(full);
			Invoke ("playBridge",full.length);
		}
	}
	
	public void stop()
	{
		playBackgroundMusic = false;
		CancelInvoke("playBridge");
		CancelInvoke("playFinal");
		audio.Stop();
	}
	
	public void boost()
	{
		Invoke ("turnDown",0.025f);
	}
	
	public void boostStop()
	{
		// Comes back to the volume chosen in the options, which may have changed since Start.
		maxVol = PlayerPrefs.GetFloat("MusicVolume");
		CancelInvoke("turnDown");
		Invoke ("turnUp",0.025f);
	}
	
	/// <summary>
	/// Steps of 0.05 every 0.025 s, so going from 1.0 to silence takes 20 steps, about 0.5 s.
	/// </summary>
	void turnDown()
	{
		audio.volume -= 0.05f;
		if(audio.volume>0)
		{
		Invoke ("turnDown",0.025f);
		}
	}
	
	/// <summary>
	/// Rises 0.1 per step and snaps to maxVol on overshoot. For example, with maxVol 0.75 from 0,
	/// the eighth step reaches 0.8 and is set back to 0.75.
	/// </summary>
	void turnUp()
	{
		audio.volume += 0.1f;
		if(audio.volume<maxVol)
		{
		Invoke ("turnUp",0.025f);
		}else if(audio.volume>maxVol)
		{
			audio.volume = maxVol;
		}
	}
}
