/*
 * Plays a two-logo intro and then loads scene 1. OnGUI draws the current logo full screen with the
 * shared alpha. Update fades the logo in, holds it, fades it out, and then swaps to the second
 * logo or loads the game. The flag wait means the logo is fading in or holding, and second marks
 * that the second logo is showing. Any key press clears wait, which skips ahead to the fade-out.
 */
using UnityEngine;
using System.Collections;

public class IntroScript : MonoBehaviour
{
    public Texture2D garnebexLogo;
    public Texture2D magnetoidLogo;
    Texture2D current;

    public float fadeOutTimer = 0.0f;

    float alpha = 0.0f;
    bool second = false;

    bool wait = true;

    void Start()
    {
        current = garnebexLogo;

        wait = true;

        second = false;
    }

    void OnGUI()
    {
        GUI.color = new Color(1.0f, 1.0f, 1.0f, alpha);
        GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), current, ScaleMode.ScaleToFit);
    }

    void Update()
    {
        if (Input.anyKeyDown)
        {
            wait = false;
        }
        if (alpha <= 1.0f && wait)
        {
            // Alpha rises by one unit per second, so a logo takes about a second to reach full
            // opacity.
            alpha += 1.0f * Time.deltaTime;
        }

        if (alpha > 1.0f && wait)
        {
            // This schedules resetWait on every frame at full opacity, so the first of those calls
            // ends the hold about a second later.
            Invoke("resetWait", 1.0f);
        }
        else if (alpha >= 0.0f && !wait)
        {
            alpha -= 1.0f * Time.deltaTime;
        }

        // When the first logo has faded out, next restarts the fade-in for the second logo; when
        // the second has faded out, the game loads.
        if (alpha <= 0.0f && !wait)
        {
            if (!second)
            {
                next();
            }
            else if (second)
            {
                loadGame();
            }
        }
    }

    void loadGame()
    {
        StartCoroutine(Load());
        Application.LoadLevel(1);
    }

    void next()
    {
        current = magnetoidLogo;
        wait = true;
        second = true;
    }

    void resetWait()
    {
        wait = false;
    }

    IEnumerator Load()
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
        Handheld.StartActivityIndicator();

        yield return new WaitForSeconds(0.0f);
    }
}
