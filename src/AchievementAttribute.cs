public class AchievementAttribute {
    public int ConditionType;
    // 1 while its reward waits to be taken.
    public int RewardStatus;
}
