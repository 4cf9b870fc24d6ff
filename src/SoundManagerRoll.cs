/*
 * Loops this object's AudioSource between startOnwall and stopOnwall, at the saved SFXVolume
 * preference if one exists; the isPlaying checks make repeated start or stop calls do nothing.
 */
using UnityEngine;

public class SoundManagerRoll : MonoBehaviour {

    void Start()
    {
        if (PlayerPrefs.HasKey("SFXVolume"))
        {
            audio.volume = PlayerPrefs.GetFloat("SFXVolume");
        }
    }

    public void startOnwall()
    {
        if (!audio.isPlaying)
        {
            audio.loop = true;
            audio.Play();
        }
    }
    public void stopOnwall()
    {
        if (audio.isPlaying)
        {
            audio.loop = false;
            audio.Stop();
        }
    }
    void timedStop()
    {
        audio.Stop();
    }
}
