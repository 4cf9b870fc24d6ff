/*
 * A midground layer that works like the background layer but slower, at 60% of the player's speed.
 * It stacks randomly chosen pieces 30 units above the last one.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParallaxMgScript : MonoBehaviour
{
    //Spawnable Objects
    public List<Transform> Midgrounds;

    //last spawned midground
    public Transform lastSpawned;

    //Spawned midgrounds
    public List<Transform> LiveMidgrounds;

    //Player reference
    public PlayerScript Player;

    Transform temp;

    int index;

    // Use this for initialization
    void Start()
    {
        // Two pieces are spawned at start, stacked above lastSpawned, which must already be
        // assigned.
        SpawnNext();
        SpawnNext();
    }

    // Update is called once per frame
    void Update()
    {
        if (Player.currentPlayerState == PlayerScript.GameState.Started || Player.currentPlayerState == PlayerScript.GameState.Win || Player.currentPlayerState == PlayerScript.GameState.Ghost)
        {
            transform.Translate(Vector2.up * ((Player.currentSpeed + Player.temporarySpeedBoost) * 0.6f) * Time.smoothDeltaTime);
        }
    }

    public void SpawnNext()
    {
        // Integer Random.Range excludes the upper bound, so any Midgrounds entry can be picked,
        // including repeats.
        index = Random.Range(0, Midgrounds.Count);
        temp = Instantiate(Midgrounds[index], (lastSpawned.position + Vector3.up * 30), Quaternion.identity) as Transform;
        temp.parent = this.transform;
        lastSpawned = temp;
        LiveMidgrounds.Add(temp);

    }



    public void deleteLast()
    {
        // The first list entry is the oldest piece, because new pieces are added at the end.
        Transform killMe = LiveMidgrounds[0];
        LiveMidgrounds.Remove(killMe);
        Destroy(killMe.gameObject);
    }
}
