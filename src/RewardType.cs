/// <summary>
/// Reward kinds; GamePlayReward is the only one.
/// </summary>
public enum RewardType { GamePlayReward }
