using UnityEngine;

/// <summary>
/// Extremely simple script that lets you activate the specified target.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	/// <summary>
	/// Game object that will be activated or deactivated on click.
	/// </summary>

	public GameObject target;

	/// <summary>
	/// Whether the game objects will be set to active or inactive on click.
	/// </summary>

	public bool state = true;

	/// <summary>
	/// Set the specified game object to the chosen state.
	/// </summary>

	void OnClick ()
	{
		// With no target assigned, a click does nothing.
		if (target != null)
		{
			NGUITools.SetActive(target, state);
		}
	}
}
