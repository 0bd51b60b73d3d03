using System.Collections.Generic;
using UnityEngine;

public class RankingControl {
    // The player's own entry, scored by the saved world ranking score.
    public static PlayerInfo Myself {
        get {
            PlayerInfo me = new PlayerInfo();
            me.Name = Localization.Localize("MyName");
            me.Score = PlayerGameStatusSys.GetInt(GameDataKey.TotalRankingScore.ToString());
            me.IsMyself = true;
            return me;
        }
    }

    // The player's place in the world list; 0 when the list is empty.
    public static int GetMyWorldRankingNum(List<PlayerInfo> world) {
        if (world.Count == 0) return 0;
        float score = Myself.Score;
        int place = 1;
        foreach (PlayerInfo player in world) {
            if (player.Score > score) place++;
        }
        return place;
    }

    // count entries best first, the player at PageRankingView.myWorldRankingIndex with neighbours made from the
    // score around it: higher above, lower below.
    public static List<PlayerInfo> GetMyWorldRanking(int count, int score) {
        List<PlayerInfo> list = new List<PlayerInfo>();
        for (int i = 0; i < count; i++) {
            if (i == PageRankingView.myWorldRankingIndex) {
                list.Add(Myself);
                continue;
            }
            PlayerInfo neighbour = new PlayerInfo();
            neighbour.Name = "Rider" + Random.Range(1000, 10000);
            neighbour.Score = System.Math.Max(0, score + (PageRankingView.myWorldRankingIndex - i) * 10);
            list.Add(neighbour);
        }
        return list;
    }
}
