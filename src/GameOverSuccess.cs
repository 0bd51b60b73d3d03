/*
 * Runs the level-complete screen. On enable it credits the run's gold plus the mode's NewResult
 * reward, boosted by the motorcycle's GoldNum percentage. A coroutine then opens one to three gold
 * boxes by ranking, each crediting its own amount. Update counts the three labels up from one
 * shared counter, fades in the background and watches Escape and the purchase award. Sharing pays
 * 3 emeralds once and then gold up to a daily limit, and finishing reports the result and advances
 * to the next mode or scene.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class GameOverSuccess : MonoBehaviour {
    public GameObject panBG;
    public GameObject btnFinish;
    public GameObject btnShare;
    public GameObject box1;
    public GameObject box2;
    public GameObject box3;
    public GameObject star;
    public GameObject panelShow;
    public UILabel lbCount;
    public UILabel lbSum;
    public UILabel lbAward;
    public UILabel lbShareCount;
    public UILabel lbSkill;
    public UISprite gameBg;
    public UISprite spriteG;


    private int shareDayTime;
    /// <summary>
    /// Static and set outside this class; 0, 1 and 2 choose the GoldBox row and box layout, while 3
    /// or more opens no boxes.
    /// </summary>
    public static int ranking;
    private Vector3[] starPosi = new Vector3[] { new Vector3(-152f, 260, 0f), new Vector3(-212f, 325, 0f), new Vector3(-145f, 398, 0f) };
    private int shareCount;
    private Hashtable itemRewardTable;
    /// <summary>
    /// Each flag stops its label once the shared goldSpeed counter passes that label's own target.
    /// </summary>
    private bool isGoldSumIncreasing;
    private bool isGoldCountIncreasing;
    private bool isGoldAwardIncreasing;
    private bool isFirst;
    private bool isShow = true;
    private int goldSum;
    private float goldSpeed;
    private int goldCount;
    private int[] goldBox;
    private int goldAward;
    private int boxIndex;

    void Awake() {
        lbSkill = transform.FindChild("hintBg/lbInfoShow/goldSkill").GetComponent<UILabel>();
        lbCount = transform.FindChild("hintBg/lbInfoShow/goldCount").GetComponent<UILabel>();
        lbAward = transform.FindChild("hintBg/lbInfoShow/goldAward").GetComponent<UILabel>();
        lbSum = transform.FindChild("hintBg/lbInfoShow/goldSum").GetComponent<UILabel>();
        box1 = transform.FindChild("hintInfo/boxAward/box1").gameObject;
        box2 = transform.FindChild("hintInfo/boxAward/box2").gameObject;
        box3 = transform.FindChild("hintInfo/boxAward/box3").gameObject;
        gameBg = transform.parent.FindChild("gameBg").GetComponent<UISprite>();
      
        btnShare = transform.FindChild("hintInfo/BtnShare").gameObject;
        UIEventListener.Get(btnShare).onClick = ShareWeChat;
        panelShow = transform.FindChild("hintInfo/ShareLiBao").gameObject;
        spriteG = transform.FindChild("hintInfo/ShareLiBao/lbPanel/Sprite").GetComponent<UISprite>();
        lbShareCount = transform.FindChild("hintInfo/ShareLiBao/lbPanel/lbCount").GetComponent<UILabel>();
    }


    void FixedUpdate()
    {
        // starShow clears isShow for three seconds, so only one runs at a time however often
        // FixedUpdate fires.
        if (isShow && ranking < 3)
        {
            StartCoroutine(starShow());
        }
    }

    void onClickFinish(GameObject button)
    {
        //有奖领取
        TalkingDataControl.TDReward(goldSum, RewardType.GamePlayReward, PropType.Gold);
        // Only the Pk competition type reports a completed mission.
        if (Config.competitionType == CompetitionType.Pk) {
            TalkingDataControl.TDMissionCompleted((GameConfig.Scenes.CurrentIndex + 1) + " - " + (GameConfig.Modes.CurrentIndex + 1));
        }
        // With ranking 1, showInfo pulls box1 and box3 in to ±150; they are put back to ±230 here
        // before hiding.
        if (ranking == 1) {
            box1.transform.localPosition = new Vector3(-230, -190, 0);
            box3.transform.localPosition = new Vector3(230, -190, 0);
        }
        gameObject.SetActive(false);
        box1.SetActive(false);
        box2.SetActive(false);
        box3.SetActive(false);
        GameControl.StopGame();
        
        // Finishing moves to the next mode, or to the next scene when the last mode is
        // done; on the final stage the index stays put.
        if (GameConfig.Modes.CurrentIndex < GameConfig.Modes.Count - 1) {    
            GameConfig.Modes.CurrentIndex++;
        } else if (GameConfig.Scenes.CurrentIndex < GameConfig.Scenes.Count - 1) {
            GameConfig.Scenes.CurrentIndex++;
            Config.isChangeScene = true;
        }
        if (!Page7GameOver.Achievement.activeSelf) {
            ComponentFactory.Get<SoundManager>().PlayBGSound(true);
            // If advancing reached a scene that is not unlocked, scene selection opens instead of
            // the mode page.
            if (!GameConfig.Scenes.Current.Unlocked) {
                UISwitcher.SwitchPage(UIPageName.Page4SelectScenes);
            }
            else {
                UISwitcher.SwitchPage(UIPageName.Page5ModePage);
            }
        }
    }

    void OnEnable() {
        if (GameConfig.Motos.Current.GoldNum > 0) {
            lbSkill.text = "+" + GameConfig.Motos.Current.GoldNum + "%";
        }
        else {
            lbSkill.text = string.Empty;
        }
        // The ranking decision must come first, as the ScoreRanking overlay reads its static
        // values when enabled.
        GameOverScoreRanking.SetScoreRanking();
        if (Config.isScoreRanking)
        {
            transform.parent.FindChild("ScoreRanking").gameObject.SetActive(true);
        }
        // A test drive scheduled by a failure is closed here: the tag returns to TagByPurchase and
        // the Best award shows.
        if (Config.TestDriveTag == Config.TagStatus.TagByTest) {
            Config.TestDriveTag = Config.TagStatus.TagByPurchase;
            Config.CurrentAwardType = AwardType.Best;
            transform.parent.parent.FindChild("PageAward").GetComponent<PageAward>().ShowAward();
        }
        //当关卡游戏结束统计奔跑距离
        float gameTotal = PlayerGameStatusSys.GetFloat(GameDataKey.GameTotalDistance.ToString()) + Config.currentPlayDistance;
        PlayerGameStatusSys.SetFloat(GameDataKey.GameTotalDistance.ToString(), gameTotal);
       
        lbCount.text = "0";
        lbAward.text = "0";
        lbSum.text = "0";
        boxIndex = 0;
        goldSpeed = 0f;
        isGoldCountIncreasing = true;
        isGoldAwardIncreasing = true;
        isGoldSumIncreasing = true;
        UIEventListener.Get(btnFinish).onClick = onClickFinish;
        // The coroutine waits 0.3 seconds before its first box, by which time goldBox below has
        // been assigned.
        StartCoroutine(showInfo());
        box1.GetComponent<Animator>().StartPlayback();
        box2.GetComponent<Animator>().StartPlayback();
        box3.GetComponent<Animator>().StartPlayback();       
        goldCount = Config.GoldByPlaying;
        //获取新手关卡金币奖励
        goldAward = GameConfig.Modes[GameConfig.Modes.CurrentIndex].NewResult;
        // Box gold is not boosted: 200 run gold plus a NewResult of 50 with GoldNum 20 gives 250 +
        // 50 = 300 credited now, and winGoldBox adds box amounts later.
        goldSum = goldCount + goldAward;
        goldSum += (int)(GameConfig.Motos.Current.GoldNum * goldSum / 100f);
        int currentGoldCount = PlayerGameStatusSys.GetInt(GameDataKey.Gold.ToString()) + goldSum;
        PlayerGameStatusSys.SetInt(GameDataKey.Gold.ToString(), currentGoldCount);
        //记录当前闯关获得金币
        int currentGoldByGameOver = PlayerGameStatusSys.GetInt(GameDataKey.GoldByGameOver.ToString(), 0) + goldSum;
        PlayerGameStatusSys.SetInt(GameDataKey.GoldByGameOver.ToString(), currentGoldByGameOver);
        PlayerGameStatusSys.Flush();
        if (ranking < 3) {
            goldBox = GameConfig.Modes[GameConfig.Modes.CurrentIndex].GoldBox[ranking];
            // Sorting ascending makes the first box opened show the smallest amount.
            Array.Sort(goldBox);
        }

        // The background starts almost transparent and Update lerps its alpha toward 1.
        gameBg.alpha = 0.001f;
        // Ticks divided by TicksPerDay gives a whole local day number, used both here and when a
        // share is saved.
        shareDayTime = PlayerGameStatusSys.GetInt(GameDataKey.ShareDayTime.ToString(), 0);
        isFirst = PlayerGameStatusSys.GetBool(GameDataKey.ShareIsFirst.ToString(),true);
        // The share count starts again on each new day after the last share's.
        if (shareDayTime != (int)(DateTime.Now.Ticks / TimeSpan.TicksPerDay))
        {
            PlayerGameStatusSys.SetInt(GameDataKey.ShareCount.ToString(), 0);
        }
        shareCount = PlayerGameStatusSys.GetInt(GameDataKey.ShareCount.ToString(), 0);
        // Before the first share the offer shows 3 diamonds; afterwards it shows 300 gold.
        if (isFirst)
        {
            spriteG.spriteName = "icon_diamond_y";
            lbShareCount.text = "×3";
        }
        else
        {
            spriteG.spriteName = "icon_money_y";
            lbShareCount.text = "×300";
        }
    }

    void ShareWeChat(GameObject btn)
    {
        // The first share pays 3 emeralds whatever the count; later shares pay gold only while
        // fewer than 3 were counted today, checked before this one is added.
        if (isFirst)
        {
            isFirst = false;
            PlayerGameStatusSys.SetBool(GameDataKey.ShareIsFirst.ToString(), false);
            int newEm = PlayerGameStatusSys.GetInt(GameDataKey.Emerald.ToString()) + 3;
            PlayerGameStatusSys.SetInt(GameDataKey.Emerald.ToString(), newEm);

        }
        else
        {           
            if (shareCount < 3)
            {
                //完成金币的变更
                int currentGoldCount = PlayerGameStatusSys.GetInt(GameDataKey.Gold.ToString()) + 300;
                PlayerGameStatusSys.SetInt(GameDataKey.Gold.ToString(), currentGoldCount);
            }
        }
        // Every share, paid or not, raises the count and stamps today's day number.
        shareCount += 1;
        PlayerGameStatusSys.SetInt(GameDataKey.ShareCount.ToString(), shareCount);
        PlayerGameStatusSys.SetInt(GameDataKey.ShareDayTime.ToString(), (int)(DateTime.Now.Ticks / TimeSpan.TicksPerDay));
        PlayerGameStatusSys.Flush();
        // The default picture is 14 or 15. The first reward entry with RewardStatus 1 replaces it
        // according to its ConditionType, and types not listed keep the default.
        int picId = UnityEngine.Random.Range(14, 16);
        itemRewardTable = AchievementRewardConfig.getInstance(true).rewardTable;
        for (int i = 0; i < itemRewardTable.Count; i++) {
            // Entries are read by the integer keys 0 to Count - 1.
            AchievementAttribute reward = (AchievementAttribute)itemRewardTable[i];
            if (reward.RewardStatus == 1) {
                switch (reward.ConditionType) {
                    case 0:
                    case 1:
                    case 6:
                    case 14:
                    case 19:
                        picId = UnityEngine.Random.Range(7, 10);
                        break;
                    case 2:
                    case 18:
                    case 16:
                        picId = UnityEngine.Random.Range(10, 13);
                        break;
                    case 3:
                    case 4:
                    case 5:
                    case 13:
                    case 15:
                    case 17:
                        picId = UnityEngine.Random.Range(1, 5);
                        break;
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                        picId = UnityEngine.Random.Range(5, 7);
                        break;
                    case 11:
                    case 12:
                    case 20:
                        picId = 13;
                        break;
                }
                break;
            }
        }
        // From the third share on the panel hides; otherwise it switches to the 300 gold offer, as
        // the first-share emeralds are spent.
        if (shareCount >= 3)
        {
            panelShow.SetActive(false);
        }
        else
        {
            spriteG.spriteName = "icon_money_y";
            lbShareCount.text = "×300";
        }
        ShaerToSNS.ShareWeChat(picId.ToString());
    }

    IEnumerator showInfo() {
        yield return new WaitForSeconds(0.3f);
        panBG.SetActive(true);
        // Ranking 0 opens all three boxes one second apart.
        if (ranking == 0) {
            yield return new WaitForSeconds(0.3f);
            box1.SetActive(true);
            winGoldBox(box1);
            yield return new WaitForSeconds(1);
            box2.SetActive(true);
            winGoldBox(box2);
            yield return new WaitForSeconds(1);
            box3.SetActive(true);
            winGoldBox(box3);
        }
        // Ranking 1 opens two boxes, moved closer to the centre.
        if (ranking == 1) {
            yield return new WaitForSeconds(0.3f);
            box1.transform.localPosition = new Vector3(-150, -190, 0);
            box1.SetActive(true);
            winGoldBox(box1);
            yield return new WaitForSeconds(1);
            box3.transform.localPosition = new Vector3(150, -190, 0);
            box3.SetActive(true);
            winGoldBox(box3);
        }

        // Ranking 2 opens only the middle box.
        if (ranking == 2)
        {
            yield return new WaitForSeconds(0.3f);
            box2.SetActive(true);
            winGoldBox(box2);
            yield return new WaitForSeconds(1);
        }
        // Once the boxes are done the finish button appears, and the share button and gift panel
        // end hidden.
        btnFinish.SetActive(true);
        btnShare.SetActive(false);
        if (shareDayTime != (int)(DateTime.Now.Ticks / TimeSpan.TicksPerDay) || shareCount < 3)
        {
            panelShow.SetActive(false);
        }
        else
        {
            panelShow.SetActive(false);
        }
    }

    IEnumerator starShow()
    {
        isShow = false;
        yield return new WaitForSeconds(3f);
        int starIndex = UnityEngine.Random.Range(0, 3);
        isShow = true;
    }

    void Start() { }
    void Update() {
        // While a purchase is flagged, the AcceptedSuccess award reopens whenever PageAward is not
        // showing.
        if (Config.successBuyMoto && Config.successBuyMotoIndex != -1) {
            if (!transform.parent.parent.FindChild("PageAward").gameObject.activeSelf) {
                Config.CurrentAwardType = AwardType.AcceptedSuccess;
                transform.parent.parent.FindChild("PageAward").GetComponent<PageAward>().ShowAward();
            }
        }

        // The count and award labels follow goldSpeed, but only the sum block advances it, at
        // goldSum / 3 per second. The sum therefore takes about three seconds: with 300, the count
        // of 200 is reached at 2 s and the award of 50 at 0.5 s.
        if (isGoldCountIncreasing == true) {
            if (goldSpeed >= goldCount) {
                lbCount.text = goldCount.ToString();
                isGoldCountIncreasing = false;
            }
            else {
                lbCount.text = ((int)goldSpeed).ToString();
            }
        }
        if (isGoldAwardIncreasing == true) {
            if (goldSpeed >= goldAward) {
                lbAward.text = goldAward.ToString();
                isGoldAwardIncreasing = false;
            }
            else {
                lbAward.text = ((int)goldSpeed).ToString();
            }
        }

        if (isGoldSumIncreasing == true) {
            // A box win raises goldSum and reopens this flag, so the counter goes on from its
            // current value at the new, faster rate.
            goldSpeed += goldSum * Time.deltaTime / 3f;
            if (goldSpeed >= goldSum) {
                lbSum.text = goldSum.ToString();
                isGoldSumIncreasing = false;
            }
            else {
                lbSum.text = ((int)goldSpeed).ToString();
            }
        }
        // At 60 frames per second each step closes about 3% of the remaining gap to full opacity.
        gameBg.alpha = Mathf.Lerp(gameBg.alpha, 1, Time.deltaTime * 2);
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape finishes only when no test drive is pending and the ranking overlay is
            // closed.
            if(Config.TestDriveTag == Config.TagStatus.TagByPurchase) {
                if (!Config.isScoreRanking) {
                    onClickFinish(null);
                }
            }
        }
    }

    private void WaitingTime() {
        transform.parent.FindChild("TestDrive").gameObject.SetActive(true);
    }
    void winGoldBox(GameObject box) {
        // boxIndex limits opening to the boxes in the table; each win credits and flushes its gold
        // at once.
        if (boxIndex < goldBox.Length) {
            goldSum += goldBox[boxIndex];
            isGoldSumIncreasing = true;
            int currentGoldCount = PlayerGameStatusSys.GetInt(GameDataKey.Gold.ToString()) + goldBox[boxIndex];
            PlayerGameStatusSys.SetInt(GameDataKey.Gold.ToString(), currentGoldCount);
            int currentGoldByGameOver = PlayerGameStatusSys.GetInt(GameDataKey.GoldByGameOver.ToString(), 0) + goldBox[boxIndex];
            PlayerGameStatusSys.SetInt(GameDataKey.GoldByGameOver.ToString(), currentGoldByGameOver);
            PlayerGameStatusSys.Flush();
            // OnEnable put the animators into playback mode; resetting and stopping playback lets
            // this box play its animation.
            box.GetComponent<Animator>().playbackTime = 0f;
            box.GetComponent<Animator>().StopPlayback();
            box.transform.FindChild("Label").GetComponent<UILabel>().text = goldBox[boxIndex].ToString();
            // boxIndex moves on so the next box gets the next, larger amount.
            boxIndex++;
            box.GetComponent<UIPlaySound>().Play();
        }
    }
}
