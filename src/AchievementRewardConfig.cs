/*
 * Loads the achievements once, or anew when reload is true, reading each Achievement element's
 * conditionType. Entries are keyed 0, 1, 2 in file order, and the same index is appended to the
 * saved reward key.
 */
using System.Collections;
using System.Xml.Linq;
using UnityEngine;

// The achievements from the game's Achievement data file, with their reward status from the player's data.
public class AchievementRewardConfig {
    private static AchievementRewardConfig instance = null;
    // Index to AchievementAttribute.
    public Hashtable rewardTable = new Hashtable();

    public static AchievementRewardConfig getInstance(bool reload) {
        if (instance == null || reload) {
            // A reload makes a new instance, so tables taken from the old one are not updated.
            instance = new AchievementRewardConfig();
            XElement root = XElement.Parse(((TextAsset)Resources.Load("Achievement")).text);
            foreach (XElement e in root.Elements("Achievement")) {
                AchievementAttribute item = new AchievementAttribute();
                item.ConditionType = (int)e.Attribute("conditionType");
                // The key is, for example, AchievementReward0. A missing key gives status 0.
                item.RewardStatus = PlayerGameStatusSys.GetInt(GameDataKey.AchievementReward.ToString() + instance.rewardTable.Count);
                instance.rewardTable[instance.rewardTable.Count] = item;
            }
        }
        return instance;
    }
}
