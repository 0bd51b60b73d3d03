using System;
using System.Collections.Generic;
using System.Xml.Linq;

// The world ranking: an XML list of players loaded from the address in GameConfig.RankingUrl.
public class RankingAttributeConfig {
    // True once the list has loaded; false while it can't be.
    public static bool isGetXmlOver = false;
    private List<PlayerInfo> players = new List<PlayerInfo>();

    public static RankingAttributeConfig GetInstance() {
        RankingAttributeConfig config = new RankingAttributeConfig();
        isGetXmlOver = false;
        try {
            Uri address = new Uri(new Uri(AppContext.BaseDirectory), GameConfig.RankingUrl);
            foreach (XElement e in XDocument.Load(address.AbsoluteUri).Root.Elements("Player")) {
                PlayerInfo player = new PlayerInfo();
                player.Name = (string)e.Attribute("name");
                player.Score = (float)e.Attribute("score");
                config.players.Add(player);
            }
            config.players.Sort((a, b) => b.Score.CompareTo(a.Score));
            isGetXmlOver = true;
        }
        catch (Exception e) {
            UnityEngine.Debug.Log("ranking: " + e.Message);
        }
        return config;
    }

    // The players by score, best first.
    public List<PlayerInfo> GetWorldRankingData() {
        return players;
    }
}
