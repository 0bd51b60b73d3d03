/*
 * Drives the failure page under Page7GameOver after a 640 m run: the gold it credits and saves,
 * the shortfall and hint it shows, its count-up, its buttons and Escape, the delayed test-drive
 * and gift offers, and DifferData's text for each mode type. Fail opens the parent page before the
 * failed child, because Shown tests activeInHierarchy.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FailedPageTests : GameTest {
    const string Failed = "UIRoot/Page7GameOver/failed";

    void Fail(int gold = 120) {
        Run("set Config.currentPlayDistance 640", "set Config.GoldByPlaying " + gold, "open UIRoot/Page7GameOver", "open " + Failed);
    }

    [Fact]
    public void FailingCreditsAndSavesTheGoldShowsWhatWasShortAndCountsUp() {
        Fail();
        // The asserted values fit a 15% bonus that is truncated: 120 + 18 = 138 here, and 125 + 18
        // (18.75) = 143 in the test that calls Fail(125).
        Assert.Equal(138, Saved(GameDataKey.Gold));
        Assert.Equal(138, Saved(GameDataKey.GoldByGameOver));
        Assert.Equal(640f, PlayerGameStatusSys.GetFloat(GameDataKey.GameTotalDistance.ToString()));
        Assert.Contains("Gold=138", File.ReadAllText(Path.Combine(dataPath, "PlayerData.txt")));
        // This is the same 360m that DifferData gives for a 640 m run at mode index 0 in the last
        // test.
        Assert.Equal("Only 360m short of the goal!", Text(Failed + "/lbHint"));
        // Any of the eight localized strings PayGuideHint0 to PayGuideHint7 passes, so the check
        // does not depend on which one is picked.
        Assert.Contains(Text(Failed + "/hintInfo/lbInfoShow/hint"), Enumerable.Range(0, 8).Select(i => Localization.Localize("PayGuideHint" + i)));
        // The distance mode has no time limit, so the run is a ranking entry.
        Assert.Equal(640, Saved(GameDataKey.TotalRankingScore));
        Run("wait 0.5");
        // Half a second in, the count has not yet reached the total, and by 1.1 s it shows the
        // credited 138.
        Assert.InRange(int.Parse(Text(Failed + "/lbCount")), 1, 137);
        Run("wait 0.6");
        Assert.Equal("138", Text(Failed + "/lbCount"));
    }

    [Fact]
    public void AgainStopsTheRacePlaysTheMusicAndOpensTheBeginGamePage() {
        Fail();
        Run("click " + Failed + "/btnAgain");
        Assert.False(Shown(Failed));
        Assert.True(Shown("UIRoot/Page6BeginGame"));
        Assert.Equal(GameMode.MenuMode, Config.CurrentMode);
        Assert.True(ComponentFactory.Get<SoundManager>().GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void EscapeAfterAGoldModeMovesToTheNextModeAndTheModePage() {
        // Index 2 is the gold-goal mode, as the "380 gold" case of the last test shows.
        Run("set GameConfig.Modes.CurrentIndex 2");
        Fail();
        Run("key Escape");
        Assert.Equal(3, GameConfig.Modes.CurrentIndex);
        Assert.True(Shown("UIRoot/Page5ModePage"));
        Assert.False(Shown(Failed));
    }

    [Fact]
    public void UpgradeMotoOpensTheRefitPage() {
        Fail();
        Run("click " + Failed + "/hintInfo/UpgradeMoto");
        Assert.True(Shown("UIRoot/Page11RefitPage"));
        Assert.Equal(GameMode.MenuMode, Config.CurrentMode);
    }

    [Fact]
    public void EverySecondFailureOffersTheLockedTestDriveMotoHalfASecondLater() {
        const string testDrive = "UIRoot/Page7GameOver/TestDrive";
        Fail();
        // The page is closed and reopened to make a second failure, and the offer stays hidden at
        // 0.4 s but shows by 0.52 s.
        Run("wait 0.6", "close " + Failed, "open " + Failed);
        Assert.False(Shown(testDrive));
        Run("wait 0.4");
        Assert.False(Shown(testDrive));
        Run("wait 0.12");
        Assert.True(Shown(testDrive));
        Assert.Equal(Config.TagStatus.TagByTest, Config.TestDriveTag);
    }

    [Fact]
    public void FromTheThirdStageTheSuperGiftOpensOnceItsTimeHasCome() {
        Run("set GameConfig.Modes.CurrentIndex 3", "set Config.gift_last_time 1");
        Fail();
        Assert.False(Shown("UIRoot/PageAward"));
        Run("wait 1.1", "close " + Failed, "open " + Failed);
        Assert.True(Shown("UIRoot/PageAward/Award"));
        Assert.Equal("Super value gift", Text("UIRoot/PageAward/Award/Title"));
    }

    [Fact]
    public void TheMotoBonusIsAPercentOfTheGoldTruncated() {
        Fail(125);
        Assert.Equal(143, Saved(GameDataKey.Gold));
        Run("close " + Failed, "set Config.GoldByPlaying 205", "set GameOverSuccess.ranking 3",
            "set Application.internetReachability NotReachable", "open UIRoot/Page7GameOver/success");
        // (205 + 100) * 15% = 45.75
        Assert.Equal(143 + 350, Saved(GameDataKey.Gold));
    }

    [Fact]
    public void DifferDataGivesWhatWasShortOfEachModeTypesGoal() {
        Config.currentPlayDistance = 640;
        Config.currentPlayOverCar = 12;
        Config.GoldByPlaying = 120;
        Config.currentPerfectOverCar = 4;
        Config.currentBossDamage = 300;
        Config.currentPlayScore = 4000;
        // The expected texts imply goals of 1000 m, 30 cars, 500 gold and 10 perfect overtakes,
        // for example 30 − 12 = 18 cars, and the boss entry is a percentage.
        string[] expected = { "360m", "18 cars", "380 gold", "6 perfect overtakes", "75%" };
        for (int i = 0; i < expected.Length; i++) {
            GameConfig.Modes.CurrentIndex = i;
            Assert.Equal(expected[i], GameOverSaveMe.DifferData(i, GameConfig.Modes.CurrentType));
        }
        GameConfig.Scenes.CurrentIndex = 1;
        // The Score type's text follows the scene index: scene 1 with 4000 points expects 1000
        // points short.
        Assert.Equal("1000 points", GameOverSaveMe.DifferData(0, ModeType.Score));
    }
}
