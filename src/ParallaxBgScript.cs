/*
 * Scrolls a background layer upward with the player and stacks each new background piece 30 units
 * above the last one. Pieces are taken from Backgrounds in order, and deleteLast removes the
 * oldest live piece.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParallaxBgScript : MonoBehaviour
{
    //Spawnable Objects
    public List<Transform> Backgrounds;

    //last spawned background
    public Transform lastSpawned;

    //Spawned backgrounds
    public List<Transform> LiveBackgrounds;

    //Player reference
    public PlayerScript Player;

    Transform temp;

    int index;

    // Use this for initialization
    void Start()
    {
        // Spawning starts at Backgrounds[4], so SpawnNext never uses the first four entries.
        index = 4;
    }

    // Update is called once per frame
    void Update()
    {
        if (Player.currentPlayerState == PlayerScript.GameState.Started || Player.currentPlayerState == PlayerScript.GameState.Win || Player.currentPlayerState == PlayerScript.GameState.Ghost)
        {
            // The layer moves at 90% of the player's speed plus boost, and only in the Started,
            // Win and Ghost states.
            transform.Translate(Vector2.up * ((Player.currentSpeed + Player.temporarySpeedBoost) * 0.9f) * Time.smoothDeltaTime);
        }
    }

    public void SpawnNext()
    {
        temp = Instantiate(Backgrounds[index], (lastSpawned.position + Vector3.up * 30), Quaternion.identity) as Transform;
        temp.parent = this.transform;
        lastSpawned = temp;
        LiveBackgrounds.Add(temp);

        // The index stops at the last entry, which then repeats: with seven backgrounds the spawns
        // use 4, 5, 6, 6, 6 and so on.
        if (index < (Backgrounds.Count - 1))
        {
            index++;
        }

    }



    public void deleteLast()
    {
        // The oldest piece is first in the list; an empty list would throw
        // ArgumentOutOfRangeException here.
        Transform killMe = LiveBackgrounds[0];
        LiveBackgrounds.Remove(killMe);
        Destroy(killMe.gameObject);
    }
}
