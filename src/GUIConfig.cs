using UnityEngine;

public class GUIConfig {
    // The screen height that the HUD was designed for.
    private const float designHeight = 720f;

    public static float scalingY {
        get { return Screen.height / designHeight; }
    }
}
