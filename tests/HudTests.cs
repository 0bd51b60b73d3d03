/*
 * Checks the in-race HUD through GUI.drawn, the draw calls left by the last frame's OnGUI: their
 * order and texts, the needle rotation from speed, the gear sprite that grows and then shrinks on
 * a gear change, and that nothing is drawn after the game stops.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HudTests : GameTest {
    static GUI.DrawCall Gear() { return GUI.drawn.First(d => d.text.StartsWith("gears")); }

    [Fact]
    public void AFrameDrawsThePanelScoreUnitGearAndNeedleBySpeed() {
        Run("set Config.currentPlayScore 1234", "set MotorAI.speed 25", "wait 1");
        Assert.Equal(new[] { "bg_panel", "홖", "1234", "KM", "gears3", "finger" }, GUI.drawn.Select(d => d.text));
        // (25 m/s x 3.6 x 0.6213712 + 0.001) x 1.6 = 89, less 110
        Assert.Equal(-21f, GUI.drawn.Last().rotation);
        Run("set Config.competitionType WholePeople", "call PlayerGameStatusSys SetInt TotalRankingScore 777", "wait 0.02");
        // Slot 2 holds the score, which shows the saved TotalRankingScore instead of
        // currentPlayScore once competitionType is WholePeople.
        Assert.Equal("777", GUI.drawn[2].text);
    }

    [Fact]
    public void AGearChangeGrowsTheGearThenShrinksItBack() {
        Run("set MotorAI.speed 5", "wait 1");
        float width = Gear().rect.width;
        Run("set MotorAI.speed 15", "wait 0.2");
        Assert.Equal("gears2", Gear().text);
        Assert.True(Gear().rect.width > width);
        Run("wait 1");
        Assert.Equal(width, Gear().rect.width);
    }

    [Fact]
    public void NothingIsDrawnOutsideARace() {
        Run("wait 0.1");
        Assert.NotEmpty(GUI.drawn);
        Run("call GameControl StopGame", "wait 0.1");
        // Frame clears the list before it calls OnGUI, so an empty list means that no enabled
        // script drew during that frame.
        Assert.Empty(GUI.drawn);
    }
}
