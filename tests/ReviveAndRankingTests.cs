/*
 * Tests the game-over page: the revive offer and the score ranking shown after a win. Offer puts a
 * lost run at 640 m with a given emerald balance, stops the game, and opens the game-over page and
 * its revive panel. The revive tests follow the price through spending, saving, raising and the
 * channel-specific cap, and cover running short of emeralds and skipping. The ranking tests check
 * the win ranking's delayed button, its roughly 70% online roll, and how far the "up" score sits
 * below the "down" score for each cup type and best score.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ReviveOfferTests : GameTest {
    const string Panel = "UIRoot/Page7GameOver/saveMe";
    const string SaveMe = Panel + "/info/SaveMe";

    void Offer(int emeralds) {
        Run("set Config.currentPlayDistance 640", "call PlayerGameStatusSys SetInt Emerald " + emeralds, "call GameControl StopGame",
            "open UIRoot/Page7GameOver", "open " + Panel, "wait 0.1");
    }

    [Fact]
    public void ReviveSpendsThePriceRaisesItSavesAndResumesTheRace() {
        Offer(5);
        Assert.Equal("×2", Text(SaveMe + "/lbzh"));
        // With 640 m run, the panel reports the remaining 360 m.
        Assert.Equal("Only 360m short of the goal!", Text(Panel + "/info/lbInfoShow/Label"));
        Run("click " + SaveMe + "/btnSaveMe");
        // At a price of 2, a balance of 5 drops to 3. The price for the next revive becomes 4 and
        // the revive count becomes 1.
        Assert.Equal(3, Saved(GameDataKey.Emerald));
        Assert.Equal(4, Config.currentEmerald);
        Assert.Equal(1, Saved(GameDataKey.SaveMeCount));
        // The spent balance is also written to PlayerData.txt, not just held in memory.
        Assert.Contains("Emerald=3", File.ReadAllText(Path.Combine(dataPath, "PlayerData.txt")));
        Assert.False(Shown(Panel));
        // Reviving hides the panel and puts the game back in the main play mode.
        Assert.Equal(GameMode.MainPlayMode, Config.CurrentMode);
    }

    [Theory]
    [InlineData(ChannelID.MM, new[] { 4, 6, 8, 10, 10 })]
    [InlineData(ChannelID.M360, new[] { 5, 8, 10, 10 })]
    public void ThePriceRisesByTwoOrThreeOnM360UpToTen(ChannelID channel, int[] prices) {
        // Both channels start at a price of 2. MM adds 2 per revive (4, 6, 8, 10) and M360 adds 3
        // (5, 8), and both stop at 10.
        Config.channelId = channel;
        // A balance of 100 covers every revive in the sequence, so the price never blocks a click.
        Offer(100);
        foreach (int price in prices) {
            // Each step revives and then reopens the panel before reading the raised price.
            Run("click " + SaveMe + "/btnSaveMe", "open " + Panel);
            Assert.Equal(price, Config.currentEmerald);
        }
    }

    [Fact]
    public void ShortOfEmeraldsTheStoreOpensAndNothingIsSpent() {
        // A balance of 1 is below the price of 2, so the click opens the store. The balance, the
        // price and the open panel all stay as they were.
        Offer(1);
        Run("click " + SaveMe + "/btnSaveMe");
        Assert.True(Shown("UIRoot/Page18StorePage"));
        Assert.Equal(1, Saved(GameDataKey.Emerald));
        Assert.Equal(2, Config.currentEmerald);
        Assert.True(Shown(Panel));
    }

    [Fact]
    public void SkipShowsTheFailedPageWhichCreditsTheGold() {
        Offer(5);
        // With 120 gold earned in the run, skipping hides the panel, shows the failed page and
        // saves a gold total of 138.
        Run("set Config.GoldByPlaying 120", "click " + SaveMe + "/btnSkip");
        Assert.False(Shown(Panel));
        Assert.True(Shown("UIRoot/Page7GameOver/failed"));
        Assert.Equal(138, Saved(GameDataKey.Gold));
    }
}

public class ScoreRankingTests : GameTest {
    const string Page = "UIRoot/Page7GameOver/ScoreRanking";
    const string Show = Page + "/ScoreRankingBg/RankingShow/";

    [Fact]
    public void AWinShowsTheRankingWhoseButtonComesAfterASecondAndClosesIt() {
        // A fixed random seed makes the win ranking's roll repeatable, and cup type 1 with a best
        // score of 500 sets up the offset range checked below.
        Run("call PlayerGameStatusSys SetInt BestScore 500", "set Config.currentCupType 1", "set Random.seed 1",
            "open UIRoot/Page7GameOver", "open UIRoot/Page7GameOver/success");
        Assert.True(Shown(Page));
        int up = int.Parse(Text(Show + "RankingUp/ScoreLabel"));
        Assert.Equal("500", Text(Show + "RankingDown/ScoreLabel"));
        // The up score sits 1 to 4 below the best score, and that lower value is saved as the new
        // best score.
        Assert.InRange(500 - up, 1, 4);
        Assert.Equal(up, Saved(GameDataKey.BestScore));
        // Escape doesn't leave the win page while the ranking shows.
        Run("key Escape", "wait 0.9");
        Assert.True(Shown("UIRoot/Page7GameOver/success"));
        Assert.False(Shown(Page + "/ScoreRankingBg/RankingButton"));
        Run("wait 0.12", "click " + Page + "/ScoreRankingBg/RankingButton");
        Assert.False(Shown(Page));
        Assert.False(Config.isScoreRanking);
    }

    [Fact]
    public void SeventyInAHundredWinsRollTheRankingOnlineAndNoneOffline() {
        int shown = 0;
        for (int i = 0; i < 100; i++) {
            GameOverScoreRanking.SetScoreRanking();
            if (Config.isScoreRanking) shown++;
        }
        // Each call rolls the ranking on its own, so 100 calls only need to land in a 60 to 80
        // band. Once the network is marked unreachable, no call shows it.
        Assert.InRange(shown, 60, 80);
        Application.internetReachability = NetworkReachability.NotReachable;
        for (int i = 0; i < 20; i++) {
            GameOverScoreRanking.SetScoreRanking();
            Assert.False(Config.isScoreRanking);
        }
    }

    [Theory]
    [InlineData(0, 0, 5, 9)]
    [InlineData(1, 100, 1, 2)]
    [InlineData(1, 101, 1, 4)]
    public void TheOffsetFollowsTheCupTypeAndTheScore(int cupType, int best, int min, int max) {
        Config.currentCupType = cupType;
        Run("open UIRoot/Page7GameOver");
        for (int i = 0; i < 20; i++) {
            PlayerGameStatusSys.SetInt(GameDataKey.BestScore.ToString(), best);
            // The roll is repeated until it succeeds, and the page is closed and reopened so its
            // labels pick up the new scores.
            do GameOverScoreRanking.SetScoreRanking(); while (!Config.isScoreRanking);
            Run("close " + Page, "open " + Page);
            int down = int.Parse(Text(Show + "RankingDown/ScoreLabel"));
            // With no best score, the down score is drawn from 2450 to 2649. Otherwise the down
            // score is the best score. Cup type 0 puts the up score 5 to 9 below it, while cup
            // type 1 gives 1 to 2 at a best score of 100 and 1 to 4 at 101.
            if (best == 0) Assert.InRange(down, 2450, 2649);
            else Assert.Equal(best, down);
            Assert.InRange(down - int.Parse(Text(Show + "RankingUp/ScoreLabel")), min, max);
        }
    }
}
