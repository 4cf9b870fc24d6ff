using UnityEngine;

public class launcherScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void start()
	{
		// Sets the Animator bool "start"; the controller decides what plays.
		GetComponent<Animator>().SetBool("start",true);
	}
}
