/*
 * One scene read from a Scene element, with its modes in file order. Its unlocked state is kept
 * under a key such as Scene0Unlocked, falling back to the element's unlocked attribute.
 */
using System.Xml.Linq;

public class SceneAttribute {
    public ModeList Modes = new ModeList();
    private int index;
    private bool unlockedAtStart;

    public SceneAttribute(int index, XElement e) {
        this.index = index;
        unlockedAtStart = (bool)e.Attribute("unlocked");
        foreach (XElement mode in e.Elements("Mode")) Modes.Add(new ModeAttribute(mode));
    }

    // Kept in the player's data.
    public bool Unlocked {
        get { return PlayerGameStatusSys.GetBool("Scene" + index + GameDataKey.Unlocked, unlockedAtStart); }
        set { PlayerGameStatusSys.SetBool("Scene" + index + GameDataKey.Unlocked, value); }
    }
}
