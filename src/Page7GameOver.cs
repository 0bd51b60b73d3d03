using UnityEngine;

// The game-over page, which holds the race's result pages.
public class Page7GameOver : MonoBehaviour {
    // Shown only when an achievement pops up.
    public static GameObject Achievement;

    void Awake() {
        Achievement = transform.FindChild("Achievement").gameObject;
    }

    // This race's figure for a mode type.
    public static int CurrentModeData(ModeType type) {
        switch (type) {
            case ModeType.Distance: return (int)Config.currentPlayDistance;
            case ModeType.OverCar: return Config.currentPlayOverCar;
            case ModeType.PerfectOverCar: return Config.currentPerfectOverCar;
            case ModeType.Score: return (int)Config.currentPlayScore;
            case ModeType.Gold: return Config.GoldByPlaying;
            default: return Config.currentBossDamage;
        }
    }

    // Keeps the current stage's best figure with its place; an improvement on it adds to the world ranking score.
    public static void SaveRanking(int data, int ranking, bool win) {
        int stage = GameConfig.Scenes.CurrentIndex * 5 + GameConfig.Modes.CurrentIndex;
        string bestKey = GameDataKey.StageBest.ToString() + stage;
        int improvement = data - PlayerGameStatusSys.GetInt(bestKey);
        if (improvement > 0) {
            PlayerGameStatusSys.SetInt(bestKey, data);
            PlayerGameStatusSys.SetInt(GameDataKey.StageRanking.ToString() + stage, ranking);
            string total = GameDataKey.TotalRankingScore.ToString();
            PlayerGameStatusSys.SetInt(total, PlayerGameStatusSys.GetInt(total) + improvement);
            PlayerGameStatusSys.Flush();
        }
    }
}
