/*
 * Describes one moto from a Moto element. Its fixed values are read once, while Unlocked and Level
 * live in the player's data under keys built from DataKey.
 */
using System.Xml.Linq;

public class MotoAttribute {
    public string NameKey;
    public string DataKey;
    // The gold bonus in percent.
    public int GoldNum;
    // Emeralds to reach level 5.
    public int TopLevelCost;
    /// <summary>
    /// Used only while the player's data holds no unlocked value.
    /// </summary>
    private bool unlockedAtStart;

    public MotoAttribute(XElement e) {
        NameKey = (string)e.Attribute("nameKey");
        DataKey = (string)e.Attribute("dataKey");
        GoldNum = (int)e.Attribute("goldNum");
        TopLevelCost = (int)e.Attribute("topLevelCost");
        unlockedAtStart = (bool)e.Attribute("unlocked");
    }

    // Unlocked and Level are kept in the player's data.
    public bool Unlocked {
        // The key joins DataKey with the enum's name, such as "Moto1Unlocked". Setters don't
        // flush, so a change is saved only by a later Flush.
        get { return PlayerGameStatusSys.GetBool(DataKey + GameDataKey.Unlocked, unlockedAtStart); }
        set { PlayerGameStatusSys.SetBool(DataKey + GameDataKey.Unlocked, value); }
    }

    public int Level {
        // Level 1 until a level is saved.
        get { return PlayerGameStatusSys.GetInt(DataKey + GameDataKey.Level, 1); }
        set { PlayerGameStatusSys.SetInt(DataKey + GameDataKey.Level, value); }
    }
}
