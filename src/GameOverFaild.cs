/*
 * Runs the failed-level screen. On enable it adds the run's distance to the saved total and
 * credits gold with the motorcycle's bonus. It then either shows a Super gift award or may
 * schedule the test-drive panel, fills the hint labels, and passes the mode's data to
 * Page7GameOver.SaveRanking when the mode has no time limit. Update counts the gold labels up and
 * watches Escape and the purchase award. The again and upgrade buttons report the result before
 * leaving for the mode, begin or refit page. Config.TestDriveTag is shared: a failure can set
 * TagByTest, and the next enable of this or the success screen turns it back and shows the Best
 * award.
 */
using UnityEngine;

public class GameOverFaild : MonoBehaviour {
    public GameObject backGround;
    public GameObject title;
    public GameObject btnAgain;
    public GameObject btnUpgradeMoto;
    public UILabel lbHint;
    public UILabel lbCount;
    public UILabel lbSum;
    public UILabel lbAward;
    public UILabel lbPayHint;
    public GameObject panel;

    private int goldcount = 0;
    private float goldSpeed = 0f;
    private int goldSum;
    private bool isAward = false;
    private int modeIndex;

    void OnEnable() {
        //当关卡游戏结束统计奔跑距离
        float gameTotal = PlayerGameStatusSys.GetFloat(GameDataKey.GameTotalDistance.ToString()) + Config.currentPlayDistance;
        PlayerGameStatusSys.SetFloat(GameDataKey.GameTotalDistance.ToString(), gameTotal);

        if (Config.TestDriveTag == Config.TagStatus.TagByTest) {
            Config.TestDriveTag = Config.TagStatus.TagByPurchase;
            Config.CurrentAwardType = AwardType.Best;
            transform.parent.parent.FindChild("PageAward").GetComponent<PageAward>().ShowAward();
        }
        else if (Config.TestDriveTag == Config.TagStatus.TagByPurchase) {
            // giftReset selects the Super award; the sum is scene index times five plus mode
            // index, so scene 0 mode 1 gives 1 and never qualifies, while scene 0 mode 2 gives 2
            // and then passes whenever gift_last_time is earlier than Time.time.
            bool giftReset = false;
            if ((GameConfig.Scenes.CurrentIndex * 5 + GameConfig.Modes.CurrentIndex) > 1) {
                if (Time.time - Config.gift_last_time > 0) {
                    //可领取新礼包
                    giftReset = true;
                }
            }
            if (!giftReset) {
                // The test-drive offer is only weighed while the saved TestDrive flag is false,
                // and only for the motorcycle whose NameKey equals Config.TestDriveMoto.
                if (!PlayerGameStatusSys.GetBool(GameDataKey.TestDrive.ToString(), false)) {
                    for (int i = 0; i < GameConfig.Motos.Count; i++) {
                        if (GameConfig.Motos[i].NameKey.Equals(Config.TestDriveMoto)) {
                            // The play count rises on each failure when that motorcycle is found;
                            // if it is still locked, every even count (2, 4, ...) sets TagByTest
                            // and opens the TestDrive panel half a second later through
                            // WaitingTime.
                            Config.currentLevelPlayCount++;
                            if (!GameConfig.Motos[i].Unlocked && Config.currentLevelPlayCount % 2 == 0) {
                                Config.TestDriveTag = Config.TagStatus.TagByTest;
                                Invoke("WaitingTime", 0.5f);
                            }
                            break;
                        }
                    }
                }
            }
            else {
                // isAward lets Update show the AcceptedSuccess award later, once PageAward has
                // closed after a purchase.
                isAward = true;
                Config.CurrentAwardType = AwardType.Super;
                transform.parent.parent.FindChild("PageAward").GetComponent<PageAward>().ShowAward();
            }
        }
		
		lbAward.text = "0";
		lbCount.text = "0";
		lbSum.text = "0";
		
		goldSum = 0;
		goldSpeed = 0f;
        UIEventListener.Get(btnAgain).onClick = AgainGame;
        //游戏结束完成金币的变更
        goldcount = Config.GoldByPlaying;
        // GoldNum is a percentage bonus truncated to int: 200 gold with GoldNum 15 adds 30, so 230
        // is added to both the Gold and GoldByGameOver totals and flushed.
        goldcount += (int)(GameConfig.Motos.Current.GoldNum * goldcount / 100f);
        int currentGoldCount = PlayerGameStatusSys.GetInt(GameDataKey.Gold.ToString()) + goldcount;
        PlayerGameStatusSys.SetInt(GameDataKey.Gold.ToString(), currentGoldCount);
        //记录失败获得金币
        int currentGoldByGameOver = PlayerGameStatusSys.GetInt(GameDataKey.GoldByGameOver.ToString(), 0) + goldcount;
        PlayerGameStatusSys.SetInt(GameDataKey.GoldByGameOver.ToString(), currentGoldByGameOver);
        PlayerGameStatusSys.Flush();
        modeIndex = GameConfig.Modes.CurrentIndex;
        lbHint.text = string.Format(Localization.Localize("FaildHint"), GameOverSaveMe.DifferData(modeIndex, GameConfig.Modes.CurrentType));
        // One of the keys PayGuideHint0 to PayGuideHint7 is picked, as Random.Range with ints
        // excludes the upper bound.
        lbPayHint = transform.FindChild("hintInfo/lbInfoShow/hint").GetComponent<UILabel>();
        lbPayHint.text = Localization.Localize("PayGuideHint" + Random.Range(0, 8));

        int modeData = Page7GameOver.CurrentModeData(GameConfig.Modes.CurrentType);
          if (GameConfig.Modes[modeIndex].TimeLimit == 0) {
              Page7GameOver.SaveRanking(modeData, 4, false);
          }
        
    }

    private void Awake() {
        // Found by path here, replacing any inspector value, so the click handler is wired once
        // for the object's lifetime.
        btnUpgradeMoto = transform.FindChild("hintInfo/UpgradeMoto").gameObject;
        UIEventListener.Get(btnUpgradeMoto).onClick = UpgradeMoto;
    }

    void Update() {
        //金币逐步累加显示
        if (goldSum < goldcount) {
            // Adding goldcount per second fills the counter in about one second whatever the
            // total; 230 gold at 60 frames per second adds about 3.8 a frame and is clamped to
            // goldcount on the last step.
            goldSpeed += goldcount * Time.deltaTime;
            lbCount.text = goldSum.ToString();
            goldSum = goldSpeed > goldcount ? goldcount : (int)goldSpeed;
            lbCount.text = goldSum.ToString();
            lbSum.text = goldSum.ToString();
        }
        Transform pageAward = transform.parent.parent.FindChild("PageAward");
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // Escape acts like the again button only with no test drive pending and the score
            // ranking overlay closed, and it also hides PageAward.
            if (Config.TestDriveTag == Config.TagStatus.TagByPurchase && !Config.isScoreRanking) {
                pageAward.gameObject.SetActive(false);
                AgainGame(null);
            }
        }
        if (isAward && !pageAward.gameObject.activeSelf) {
            // While isAward stays set, this repeats on every frame that PageAward is hidden and a
            // purchase is flagged.
            if (Config.successBuyMoto && Config.successBuyMotoIndex != -1) {
                Config.CurrentAwardType = AwardType.AcceptedSuccess;
                pageAward.GetComponent<PageAward>().ShowAward();
            }
        }
    }

    private void AgainGame(GameObject btnAgainGame) {
        //有奖领取
        TalkingDataControl.TDReward(goldcount, RewardType.GamePlayReward, PropType.Gold);
        // The mission label uses 1-based scene and mode, so indexes 0 and 2 give "1 - 3".
        TalkingDataControl.TDMissionFailed((GameConfig.Scenes.CurrentIndex + 1) + " - " + (GameConfig.Modes.CurrentIndex + 1));
        bool toModePage = false;
        // In Gold mode a failure still moves to the next mode and returns to the mode page; other
        // modes go back to the begin page to retry, unless the Achievement panel is showing.
        if (GameConfig.Modes.CurrentType == ModeType.Gold) {
            GameConfig.Modes.CurrentIndex++;
            toModePage = true;
        }
        gameObject.SetActive(false);
        GameControl.StopGame();
        if (!Page7GameOver.Achievement.activeSelf) {
            if (toModePage)
                UISwitcher.SwitchPage(UIPageName.Page5ModePage);
            else
                UISwitcher.SwitchPage(UIPageName.Page6BeginGame);
            ComponentFactory.Get<SoundManager>().PlayBGSound(true);
        }
    }

    private void UpgradeMoto(GameObject btn) {
        //有奖领取
        TalkingDataControl.TDReward(goldcount, RewardType.GamePlayReward, PropType.Gold);
        TalkingDataControl.TDMissionFailed((GameConfig.Scenes.CurrentIndex + 1) + " - " + (GameConfig.Modes.CurrentIndex + 1));

        // Same reporting and Gold-mode advance as AgainGame, but it always opens the refit page
        // without checking the Achievement panel.
        if (GameConfig.Modes.CurrentType == ModeType.Gold) {
            GameConfig.Modes.CurrentIndex++;
        }
        gameObject.SetActive(false);
        GameControl.StopGame();
        UISwitcher.SwitchPage(UIPageName.Page11RefitPage, false);
        ComponentFactory.Get<SoundManager>().PlayBGSound(true);
    }

    private void WaitingTime() {
        // Opens the sibling TestDrive panel and hands it this run's credited gold.
        transform.parent.FindChild("TestDrive").gameObject.SetActive(true);
        GameOverTestDrive.setGoldSum(goldcount);
    }
}
