/*
 * Moves one spawned midground object sideways in world space at its speed, left for direction 1
 * and right for 0. It destroys itself ten seconds after it starts.
 */
using UnityEngine;

public class ParallaxMgObjectScript : MonoBehaviour
{
    public float speed;
    public int direction;

    void Start()
    {
        Invoke("killMe", 10);
    }

    // Update is called once per frame
    void Update()
    {
        if (direction == 1)
        {
            transform.Translate(Vector3.left * speed * Time.smoothDeltaTime, Space.World);
        }
        else if (direction == 0)
        {
            transform.Translate(Vector3.right * speed * Time.smoothDeltaTime, Space.World);
        }
    }

    void killMe()
    {
        Destroy(this.gameObject);
    }
}
