// The keys of the player's saved data.
public enum GameDataKey {
    Gold, Emerald, Nitrogen, Invincible, Missile, GoldByGameOver, GameTotalDistance, SaveMeCount, BestScore,
    ShareDayTime, ShareIsFirst, ShareCount, AwardValue, TestDrive, IsPrivilegePacks, IsFirstPurchase, IsFirstRefit,
    /// <summary>
    /// StageBest and StageRanking get the stage number appended, scene index times 5 plus mode
    /// index: scene 1, mode 2 gives StageBest7.
    /// </summary>
    IsNewPurchased, TotalRankingScore, StageBest, StageRanking, Unlocked, Level, AchievementReward
}
