/*
 * When an object tagged Player enters, copies this trigger's x centre and box collider width, both
 * cached in Start, into that player's widthBetweenWalls and centerBetweenWalls.
 */
using UnityEngine;

public class ModuleWidthTrigger : MonoBehaviour
{
    public float trigger_width;
    public float trigger_center;
    public PlayerScript PS;

    // Use this for initialization
    void Start()
    {
        trigger_center = transform.position.x;
        // The size is in the collider's local units, so any scale on this object is not included.
        trigger_width = GetComponent<BoxCollider2D>().size.x;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            PS = other.GetComponent<PlayerScript>();
            PS.widthBetweenWalls = trigger_width;
            PS.centerBetweenWalls = trigger_center;
        }
    }
}
