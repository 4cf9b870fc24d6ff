/*
 * Stores an integer ID and a name on a scene component.
 */
using UnityEngine;

public class acmIdContainer : MonoBehaviour {
	public int ID;
	public string name;
}
