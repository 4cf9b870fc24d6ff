/*
 * Destroys its own game object one second after it starts.
 */
using UnityEngine;

public class PickupScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        Invoke("killMe", 1.0f);
    }

    void killMe()
    {
        Destroy(this.gameObject);
    }

}
