/*
 * Draws a smoothed frame time and frame rate in the top-left corner at 2% of screen height, and
 * removes itself outside debug builds when CheckDebugBuild is set.
 */
using UnityEngine;

public class FPS : MonoBehaviour {

    public Color Color;

    public bool CheckDebugBuild = true;
    float deltaTime = 0.0f;
    void Awake ()
    {
        if (CheckDebugBuild && !Debug.isDebugBuild) {
            Destroy(this);
        }
    }
    void Update()
    {
        // Moves the average 10% toward each new frame time, so a 0.033 s frame after a 0.016 s
        // average only raises it to about 0.0177.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;
        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = Color;
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }

}
