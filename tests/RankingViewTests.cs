/*
 * Tests the ranking page by running scripted commands that set values, open pages, wait, click and
 * press keys, then checking what the page shows. The default tab is checked first: a progress
 * sprite shows until loading finishes at about two seconds. It then lists the top five, a "......"
 * gap row, and the player placed among neighbouring scores. Further tests cover the world tab
 * numbering fifty rows, a timeout tip when the ranking source is missing, a tip for an empty
 * ranking, and the tip window closing itself. Row maps a visual row index to its grid item, so
 * Row(0) is Item49 and Row(49) is Item0.
 */
using System.IO;
using System.Linq;
using Xunit;

public class RankingViewTests : GameTest {
    const string View = "UIRoot/PageRankingView";
    const string Grid = View + "/Body/ScrollView/UIGrid/";

    // The rows run bottom up: row i is Item(49 - i).
    static string Row(int i) { return Grid + "Item" + (49 - i) + "/"; }

    [Fact]
    public void AfterLoadingTheViewShowsTheTopFiveThenThePlayerAtItsPlaceAmongNeighbours() {
        // The 1.9 s wait and the later 0.2 s wait bracket the end of loading: the progress sprite
        // is still up at 1.9 s and gone by 2.1 s, while the list stays hidden until then.
        Run("call PlayerGameStatusSys SetInt TotalRankingScore 15000", "open " + View, "wait 1.9");
        Assert.True(Shown(View + "/ProgressSprite"));
        Assert.False(Shown(View + "/Body/ScrollView"));
        Run("wait 0.2");
        Assert.False(Shown(View + "/ProgressSprite"));
        // Expected names and scores come from the same world ranking data the page reads, so no
        // entries are hard-coded.
        var world = RankingAttributeConfig.GetInstance().GetWorldRankingData();
        Assert.Equal(world[0].Name, Text(Row(0) + "NameLabel"));
        Assert.Equal("1", Text(Row(0) + "Number/Label"));
        // The third place carries the copper cup sprite, while the fourth row has no cup shown.
        Assert.Equal("mode_cup_copper", Host.Find(Row(2) + "CupSprite").GetComponent<UISprite>().spriteName);
        Assert.False(Shown(Row(3) + "CupSprite"));
        Assert.Equal("......", Text(Row(5) + "NameLabel"));
        // Only strictly higher scores push the player down, so ties rank level. If 30 entries
        // score above 15000, place is 31.
        int place = 1 + world.Count(p => p.Score > 15000);
        // The player sits in visual row 25 with the computed place, the "You" name, the
        // Background3 highlight and a label whose red channel is 0.
        Assert.Equal(place.ToString(), Text(Row(25) + "NumberLabel"));
        Assert.Equal("You", Text(Row(25) + "NameLabel"));
        Assert.True(Shown(Row(25) + "Background3"));
        Assert.Equal(0f, Host.Find(Row(25) + "NameLabel").GetComponent<UILabel>().color.r);
        Assert.Equal((place - 1).ToString(), Text(Row(24) + "NumberLabel"));
        Assert.Equal((place + 1).ToString(), Text(Row(26) + "NumberLabel"));
        // The neighbour above scores higher than the player and the one below scores lower.
        Assert.True(int.Parse(Text(Row(24) + "ScoreLabel")) > 15000 && int.Parse(Text(Row(26) + "ScoreLabel")) < 15000);
        Run("key Escape");
        Assert.False(Shown(View));
    }

    [Fact]
    public void TheWorldTabNumbersTheTopFiftyAndTheMyRankingTabSwitchesBack() {
        // Tab1 is clicked only after loading ends at 2.1 s, and it lists ranks 1 to 50 in order.
        Run("open " + View, "wait 2.1", "click " + View + "/Body/Tab1");
        for (int i = 0; i < 50; i++) {
            Assert.Equal((i + 1).ToString(), Text(Row(i) + "Number/Label"));
            Assert.True(Shown(Row(i) + "Number/Label") && Shown(Row(i) + "ScoreLabel"));
            // Backgrounds alternate by row: even rows use Background1 and odd rows use
            // Background2.
            Assert.True(Shown(Row(i) + (i % 2 == 0 ? "Background1" : "Background2")));
        }
        // Tab2 brings back the player-centred layout, recognised by its "......" gap row.
        Run("click " + View + "/Body/Tab2");
        Assert.Equal("......", Text(Row(5) + "NameLabel"));
        Run("click " + View + "/Header/CloseButton");
        Assert.False(Shown(View));
    }

    [Fact]
    public void WithNoRankingTheTimeoutTipShowsAfterEightSeconds() {
        // With an unreadable ranking source, nothing appears at 7.9 s; by 8.1 s the progress
        // sprite is gone and the timeout message is set.
        Run("set GameConfig.RankingUrl no-such-ranking.xml", "open " + View, "wait 7.9");
        Assert.False(Shown("UIRoot/PageWindowsHint"));
        Run("wait 0.2");
        Assert.False(Shown(View + "/ProgressSprite"));
        Assert.Equal("The ranking server did not answer in time.", Text("UIRoot/PageWindowsHint/Label"));
    }

    [Fact]
    public void AnEmptyRankingShowsTheNoRankingDataTip() {
        string empty = Path.Combine(Path.GetTempPath(), "empty-ranking.xml");
        // A root element with no entries loads quickly but yields the no-data tip, not the timeout
        // one.
        File.WriteAllText(empty, "<Ranking/>");
        Run("set GameConfig.RankingUrl " + empty, "open " + View, "wait 2.1");
        Assert.True(Shown("UIRoot/PageWindowsHint"));
        Assert.Equal("No ranking data yet.", Text("UIRoot/PageWindowsHint/Label"));
    }

    [Fact]
    public void TheTipWindowClosesItselfAfterTwoAndAHalfSeconds() {
        // The tip is still up at 2.4 s and gone at 2.52 s, which brackets its 2.5 s lifetime.
        Run("call Page3ShowPage ShowTip hello", "wait 2.4");
        Assert.Equal("hello", Text("UIRoot/PageWindowsHint/Label"));
        Assert.True(Shown("UIRoot/PageWindowsHint"));
        Run("wait 0.12");
        Assert.False(Shown("UIRoot/PageWindowsHint"));
    }
}
