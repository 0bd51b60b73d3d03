// Stand-in for the TalkingData analytics SDK, which can't be had here: each call logs its event.
using UnityEngine;

public class TalkingDataControl {
    public static void TDReward(int amount, RewardType reason, PropType prop) {
        Debug.Log("analytics: reward " + amount + " " + prop + " for " + reason);
    }

    public static void TDMissionFailed(string mission) {
        Debug.Log("analytics: mission failed " + mission);
    }

    public static void TDMissionCompleted(string mission) {
        Debug.Log("analytics: mission completed " + mission);
    }

    public static void TDVirtualCurrencyPurchase(string item, int count, int price, PropType currency) {
        Debug.Log("analytics: " + item + " #" + count + " bought for " + price + " " + currency);
    }
}
