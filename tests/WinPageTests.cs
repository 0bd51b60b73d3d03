/*
 * Tests the win page. Win takes a finishing place and sets up an offline win with 200 gold earned.
 * It then opens the success page, which credits the boosted gold at once. Boxes open a second
 * apart after about 0.6 s, each adding its label's gold to the saved total, and the finish button
 * appears after the last box. Other tests cover how many boxes each place opens, the daily share
 * rewards and their reset on a new day, and where Finish and Escape lead, including after the last
 * mode.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

public class WinPageTests : GameTest {
    const string Success = "UIRoot/Page7GameOver/success";
    const string Boxes = Success + "/hintInfo/boxAward/";

    void Win(int place) {
        Run("set Application.internetReachability NotReachable", "set Config.GoldByPlaying 200", "set GameConfig.Motos.CurrentIndex 1",
            "set GameOverSuccess.ranking " + place, "open UIRoot/Page7GameOver", "open " + Success);
    }

    [Fact]
    public void WinningCreditsTheGoldThenFirstPlaceOpensThreeBoxesASecondApart() {
        Win(0);
        // (200 + 100) + 10%
        Assert.Equal(330, Saved(GameDataKey.Gold));
        // No box is shown before 0.62 s. Each box then adds its label's gold: 330 + 20 = 350 after
        // the first, and 350 + 40 + 60 = 450 after the third.
        Assert.False(Shown(Boxes + "box1"));
        Run("wait 0.62");
        Assert.Equal("20", Text(Boxes + "box1/Label"));
        Assert.Equal(350, Saved(GameDataKey.Gold));
        Assert.False(Shown(Boxes + "box2"));
        Run("wait 1");
        Assert.Equal("40", Text(Boxes + "box2/Label"));
        Assert.False(Shown(Success + "/btnFinish"));
        Run("wait 1");
        Assert.Equal("60", Text(Boxes + "box3/Label"));
        Assert.Equal(450, Saved(GameDataKey.Gold));
        Assert.True(Shown(Success + "/btnFinish"));
        Run("wait 2");
        // The gold sum label catches up to the saved 450 only after about two more seconds.
        Assert.Equal("450", Text(Success + "/hintBg/lbInfoShow/goldSum"));
    }

    [Theory]
    [InlineData(1, "box1 box3", 330 + 30 + 50)]
    [InlineData(2, "box2", 330 + 40)]
    public void LowerPlacesOpenFewerBoxes(int place, string opened, int gold) {
        Win(place);
        Run("wait 3");
        foreach (string box in new[] { "box1", "box2", "box3" }) Assert.Equal(opened.Contains(box), Shown(Boxes + box));
        Assert.Equal(gold, Saved(GameDataKey.Gold));
        Assert.True(Shown(Success + "/btnFinish"));
    }

    [Fact]
    public void TheFirstShareGivesEmeraldsThenGoldWhileUnderThreeADay() {
        Win(0);
        // The first click pays emeralds, bringing the saved count to 3. The next two clicks pay
        // 300 gold each, and the fourth pays nothing once three shares are counted for the day.
        string log = Run("click " + Success + "/hintInfo/BtnShare", "click " + Success + "/hintInfo/BtnShare");
        Assert.Equal(3, Saved(GameDataKey.Emerald));
        Assert.Equal(330 + 300, Saved(GameDataKey.Gold));
        Assert.True(Shown(Success + "/hintInfo/ShareLiBao"));
        log += Run("click " + Success + "/hintInfo/BtnShare", "click " + Success + "/hintInfo/BtnShare");
        Assert.Equal(330 + 600, Saved(GameDataKey.Gold));
        Assert.False(Shown(Success + "/hintInfo/ShareLiBao"));
        // Every click is logged as a picture share, including the unrewarded fourth one.
        Assert.Equal(4, Regex.Matches(log, @"share: WeChat picture \d+").Count);
    }

    [Fact]
    public void ANewDayStartsTheShareCountAgain() {
        // The stored share day is one less than today's day count since the DateTime epoch. This
        // makes three earlier shares count as yesterday's, so a single click pays 300 gold again.
        Run("call PlayerGameStatusSys SetInt ShareCount 3", "call PlayerGameStatusSys SetBool ShareIsFirst false",
            "call PlayerGameStatusSys SetInt ShareDayTime " + (DateTime.Now.Ticks / TimeSpan.TicksPerDay - 1));
        Win(0);
        Run("click " + Success + "/hintInfo/BtnShare");
        Assert.Equal(330 + 300, Saved(GameDataKey.Gold));
    }

    [Fact]
    public void FinishStopsTheRaceAndMovesToTheNextMode() {
        Win(2);
        // Finish advances the mode index to 1, opens the mode page and returns the game to the
        // menu mode.
        Run("wait 3", "click " + Success + "/btnFinish");
        Assert.Equal(1, GameConfig.Modes.CurrentIndex);
        Assert.True(Shown("UIRoot/Page5ModePage"));
        Assert.False(Shown(Success));
        Assert.Equal(GameMode.MenuMode, Config.CurrentMode);
    }

    [Fact]
    public void AfterTheLastModeEscapeMovesToTheNextSceneOrItsSelectionWhileLocked() {
        // Mode index 4 is used as the last mode here. Escape after a win moves on to scene 1 and
        // marks a scene change. The scene selection opens while that scene is locked, and the mode
        // page opens once it is unlocked.
        Run("set GameConfig.Modes.CurrentIndex 4");
        Win(2);
        Run("wait 3", "key Escape");
        Assert.Equal(1, GameConfig.Scenes.CurrentIndex);
        Assert.True(Config.isChangeScene);
        Assert.True(Shown("UIRoot/Page4SelectScenes"));
        Run("call PlayerGameStatusSys SetBool Scene1Unlocked true", "set GameConfig.Scenes.CurrentIndex 0", "open " + Success, "wait 3", "key Escape");
        Assert.Equal(1, GameConfig.Scenes.CurrentIndex);
        Assert.True(Shown("UIRoot/Page5ModePage"));
        Assert.False(Shown("UIRoot/Page4SelectScenes"));
    }
}
