/*
 * Cycles a UISprite through the names array, with switchFrame rescheduling itself through Invoke.
 */
using UnityEngine;

public class TitleScreenAnimationScript : MonoBehaviour {
    public int fps = 6;
    public string[] names;
    public float step;
    int i;
    UISprite animation;
    
    void Start() {
        i = 0;
        animation = GetComponent<UISprite>();
        switchFrame();
    }

    void Update() {
        // Start's first switchFrame runs before any Update, so that first delay uses step's
        // serialized value, not 1/fps.
        step = 1.0f / fps;
    }

    void switchFrame() {
        animation.spriteName = names[i];
        i++;
        if (i >= names.Length) {
            i = 0;
        }
        Invoke("switchFrame", step);
    }
    
}
