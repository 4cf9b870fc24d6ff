/*
 * Keeps a single instance alive across scene loads, recording when the game started so elapsed
 * play time can be read.
 */
using UnityEngine;
using System;

public class TimeHelperScript : MonoBehaviour 
{
    private static TimeHelperScript instance = null;
    public static TimeHelperScript Instance { get { return instance; } }

	public DateTime gamestartedStamp;

	// Use this for initialization
	void Start ()     
    {
        // A duplicate from a later scene destroys itself before changing the stamp, so the first
        // instance's start time survives.
        if (instance != null && instance != this) 
        {
            Destroy(gameObject);
            return;
        } 
        else 
        {
            instance = this;
        }

        DontDestroyOnLoad(gameObject);

		gamestartedStamp = DateTime.Now;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Returns the whole elapsed span since the first instance's Start, measured on the local
	/// clock.
	/// </summary>
	public TimeSpan getMinutesPlayed()
	{
		DateTime currenttime = DateTime.Now;
		return currenttime-gamestartedStamp;
	}
}
