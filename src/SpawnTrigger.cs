/*
 * Stays 65 units below the player and, when a wall, background or midground piece enters its
 * trigger, has the matching spawner delete one piece and spawn the next.
 */
using UnityEngine;


public class SpawnTrigger : MonoBehaviour 
{

	public WallSpawnScript WS;
	public ParallaxBgScript PBGS;
	public ParallaxMgScript PMGS;
	public PlayerScript Player;





	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Only y tracks the player; x keeps its scene value and z is forced to 0.
		transform.position =	
			new Vector3(
				transform.position.x,
				( Player.transform.position.y - 65.0f),
				0
			);
	}

	void OnTriggerEnter2D(Collider2D other) 
	{
			
			if (other.tag == "plusWall" || other.tag == "minusWall") 
			{
				WS.deleteLast ();
				WS.spawnNext();
			}
		if (other.tag == "background") 
		{
			PBGS.deleteLast ();
			PBGS.SpawnNext();
		}
		if (other.tag == "midground") 
		{
			PMGS.deleteLast ();
			PMGS.SpawnNext();
		}


	}
	
}
