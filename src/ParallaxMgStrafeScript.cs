/*
 * Spawns decorative midground objects that drift across the screen while the run is started and
 * the player is at most 3500 metres up. A spawn roll happens every frame, and each spawn starts a
 * 3.5 second cooldown. Each object gets a random size, speed, side, tilt and prefab, and then
 * ParallaxMgObjectScript moves it and later destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParallaxMgStrafeScript : MonoBehaviour
{
    public List<float> SpawnSizes;
    public List<GameObject> MidgroundObjects;
    public List<GameObject> LiveObjects;
    public PlayerScript Player;

    bool spawnable = true;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (spawnable && Player.currentPlayerState == PlayerScript.GameState.Started && Player.currentHeightMeters <= 3500)
        {
            int r = Random.Range(0, 100);
            // r ranges from 0 to 99, so values 86 to 99 trigger a spawn: a 14% chance per frame.
            if (r > 85)
            {
                spawnNext();
            }
        }
    }

    void spawnNext()
    {
        float selectedSize = SpawnSizes[Random.Range(0, SpawnSizes.Count)];
        float selectedSpeed = Random.Range(1.5f, 4.0f);
        int direction = Random.Range(0, 2);
        int xPos = -10;
        float xSpin = 0;
        if (direction == 1)
        {
            // Objects that start on the right move left, and objects that start on the left move
            // right. The tilt is three times the speed, so speed 2 gives 6 degrees.
            xSpin = (3 * selectedSpeed);
            xPos = 10;
        }
        else if (direction == 0)
        {
            xSpin = (3 * selectedSpeed * -1);
            xPos = -10;
        }
        int index = Random.Range(0, MidgroundObjects.Count);

        GameObject clone = Instantiate(MidgroundObjects[index], Player.transform.position + Vector3.right * xPos, Quaternion.identity) as GameObject;
        // This is set before parenting, so it acts as a world position 25 units above the player
        // at depth 12, which the parenting keeps.
        clone.transform.localPosition = new Vector3(clone.transform.position.x, Player.transform.position.y + 25, 12);
        clone.transform.parent = transform;
        clone.transform.localScale = new Vector3(selectedSize, selectedSize, 1);
        clone.transform.Rotate(Vector3.forward, xSpin);
        clone.AddComponent<ParallaxMgObjectScript>().speed = selectedSpeed;
        clone.GetComponent<ParallaxMgObjectScript>().direction = direction;

        spawnable = false;
        Invoke("resetSpawnable", 3.5f);

    }

    void resetSpawnable()
    {
        spawnable = true;
    }
}
