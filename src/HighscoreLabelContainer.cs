/*
 * Holds the three labels that display one highscore entry's position, name and score.
 */
using UnityEngine;

public class HighscoreLabelContainer : MonoBehaviour
{
	public UILabel position;
	public UILabel name;
	public UILabel score;
}
