/*
 * Shows the save-me offer on a failed run. On enable it fills in the emerald price, plus a hint
 * telling how far the player was from the goal. Its buttons either pay to resume play or skip to
 * the failed panel. The price lives in Config.currentEmerald and rises after each paid save, and
 * DifferData also builds the failed screen's hint.
 */
using UnityEngine;

public class GameOverSaveMe : MonoBehaviour {
    public GameObject roraBg;
    public GameObject btnSaveMe;
    public GameObject btnSkip;
    public UILabel lbSaveMeHint;
    public UILabel lbDiamonds;
    public GameObject panel;

    private string goods;
    private int modeIndex;
    public static float rmb;

    /// <summary>
    /// Returns what remains of the mode's FinishCondition followed by the unit text. Subtraction
    /// runs before string concatenation, so Distance with FinishCondition 1000 and a run of 740.6
    /// gives "260" plus the unit. Boss mode shows the remaining share as a percentage: 300 damage
    /// of 1200 gives "75%". Other mode types return an empty string.
    /// </summary>
    public static string DifferData(int modeIndex, ModeType mType) {
        string showStr = string.Empty;
        string showUnit = GameModeSelect.GetShowUnit();
        int showScore = (int)Config.currentPlayScore;
        if (mType == ModeType.Distance) {
            return GameConfig.Modes[modeIndex].FinishCondition - (int)Config.currentPlayDistance + showUnit;
        }
        else if (mType == ModeType.OverCar) {
            return GameConfig.Modes[modeIndex].FinishCondition - Config.currentPlayOverCar + showUnit;
        }
        else if (mType == ModeType.PerfectOverCar) {
            return GameConfig.Modes[modeIndex].FinishCondition - Config.currentPerfectOverCar + showUnit;
        }
        else if (mType == ModeType.Score) {
            return GameConfig.Modes[modeIndex].FinishCondition - showScore + showUnit;
        }
        else if (mType == ModeType.Gold) {
            return GameConfig.Modes[modeIndex].FinishCondition - Config.GoldByPlaying + showUnit;
        }
        else if (mType == ModeType.Boss) {
            showStr = 100 - (int)(Config.currentBossDamage * 100 / GameConfig.Modes[modeIndex].FinishCondition) + "%" + showUnit;
        }
        return showStr;
    }

    void OnEnable() {
        lbSaveMeHint = transform.parent.FindChild("lbInfoShow/Label").GetComponent<UILabel>();
        lbDiamonds = transform.FindChild("lbzh").GetComponent<UILabel>();
        lbDiamonds.text = "×" + Config.currentEmerald;
        modeIndex = GameConfig.Modes.CurrentIndex;
        lbSaveMeHint.text = string.Format(Localization.Localize("FaildHint"), DifferData(modeIndex, GameConfig.Modes.CurrentType));
    }

    void Start() {
        UIEventListener.Get(btnSaveMe).onClick = SaveMe;
        UIEventListener.Get(btnSkip).onClick = Skip;
    }

    void Update() { }

    private void SaveMe(GameObject btnSave) {
        int tempEmerald = PlayerGameStatusSys.GetInt(GameDataKey.Emerald.ToString());
        // Without enough saved emeralds the store page opens instead.
        if(tempEmerald>=Config.currentEmerald) {
            tempEmerald -= Config.currentEmerald;
            PlayerGameStatusSys.SetInt(GameDataKey.Emerald.ToString(), tempEmerald);

            //计数失败救命次数
            int emeraldPaid = Config.currentEmerald;
            // Below 10 the price grows by 3 on the M360 channel and by 2 otherwise, then is
            // capped: 4 becomes 6, while 9 becomes 11 and is cut to 10.
            if (Config.currentEmerald < 10) {
                if (Config.channelId == ChannelID.M360)  //360渠道加三颗钻石
                    Config.currentEmerald += 3;
                else
                    Config.currentEmerald += 2;
            }
            if (Config.currentEmerald > 10)
                Config.currentEmerald = 10;
            int saveMeCount = PlayerGameStatusSys.GetInt(GameDataKey.SaveMeCount.ToString(), 0) + 1;
            PlayerGameStatusSys.SetInt(GameDataKey.SaveMeCount.ToString(), saveMeCount);

            PlayerGameStatusSys.Flush();
            // Hiding the grandparent closes the whole save-me page before play resumes.
            panel = transform.parent.parent.gameObject;
            panel.SetActive(false);
            GameControl.PlayBySaveMe();
            Config.currentSavemeCount++;
            TalkingDataControl.TDVirtualCurrencyPurchase(VirtualCurrencyType.SaveMePur.ToString(), Config.currentSavemeCount, emeraldPaid, PropType.Emerald);
        }else{
            UISwitcher.SwitchPage(UIPageName.Page18StorePage);
        }
    }

    private void Skip(GameObject button) {
        panel = transform.parent.parent.gameObject;
        panel.SetActive(false);
        // Skipping swaps the save-me page for its sibling failed panel.
        panel = transform.parent.parent.parent.FindChild("failed").gameObject;
        panel.SetActive(true);
    }
}
