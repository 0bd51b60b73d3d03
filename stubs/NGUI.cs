// Stand-in for the NGUI kit (outside code that no registry serves): the widgets and calls that the game's
// scripts use, holding their state for the engine stand-in; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : Component {
    public string text = "";
    public Color color = Color.white;
}

public class UISprite : Component {
    public string spriteName = "";
    public float alpha = 1f;
}

public class UIButton : Component {
    public bool isEnabled = true;
}

public class UIGrid : Component {
    public float cellHeight = 41f;
}

public class UIPanel : Component {
    public Vector2 clipOffset;
}

// Plays the widget's sound on the sound device, which isn't rebuilt.
public class UIPlaySound : Component {
    public void Play() { }
}

public class UIEventListener : Component {
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go) {
        return go.GetComponent<UIEventListener>();
    }
}

// The game's strings, from its key = value file Localization in Resources; a key it lacks is shown as is.
public static class Localization {
    static Dictionary<string, string> table;

    public static string Localize(string key) {
        if (table == null) {
            table = new Dictionary<string, string>();
            foreach (string line in ((TextAsset)Resources.Load("Localization")).text.Split('\n')) {
                int at = line.IndexOf('=');
                if (at < 1) continue;
                string text = line.Substring(at + 1).TrimEnd('\r');
                table[line.Substring(0, at).Trim()] = text.StartsWith(" ") ? text.Substring(1) : text;
            }
        }
        string value;
        return table.TryGetValue(key, out value) ? value : key;
    }
}
