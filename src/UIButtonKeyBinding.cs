/*
 * Lets a key act like a click on this object: pressing it sends OnPress(true), releasing it sends
 * OnPress(false) and then OnClick, and nothing is sent while a UI input has focus or keyCode is
 * None.
 */
using UnityEngine;

[AddComponentMenu("Game/UI/Button Key Binding")]
public class UIButtonKeyBinding : MonoBehaviour
{
    public KeyCode keyCode;

    void Update()
    {
        if (!UICamera.inputHasFocus)
        {
            if (keyCode == KeyCode.None) return;

            if (Input.GetKeyDown(keyCode))
            {
                SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            }
            if (Input.GetKeyUp(keyCode))
            {
                SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
