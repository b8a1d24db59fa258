using System;
using System.Linq;
using UnityEngine;
using Xunit;

// P1 to P3: each panel shows b1 once t1 reaches max1 and hides Chan while paused; the online and
// LAN ones also with no "ene" object (un-suffixed panels), at zero health and with no fighter.
public class PanelTests : StageTest
{
    public static TheoryData<string> AllPanels()
    {
        return new TheoryData<string>(Stage.Fighters.Select(Stage.PanelType).Where(p => p != null).Select(p => p.Name));
    }

    public static TheoryData<string> NetworkPanels()
    {
        return new TheoryData<string>(Stage.Fighters.Select(Stage.PanelType).Where(p => p != null && !p.Name.StartsWith("Control")).Select(p => p.Name));
    }

    [Theory]
    [MemberData(nameof(AllPanels))]
    public void Panel_shows_ready_skills_and_hides_its_controls(string name)
    {
        Type fighter = typeof(PlayerNetwork).Assembly.GetType(name).GetField("player").FieldType;
        Stage stage = Stage.Fight(fighter.Name, null);
        MonoBehaviour panel = stage.Panel;
        GameObject chan = (GameObject)Stage.Field(panel, "Chan"), b1 = (GameObject)Stage.Field(panel, "b1");
        Assert.Same(stage.Fighter, Stage.Field(panel, "player"));
        Assert.True(chan.activeSelf);
        Assert.False(b1.activeSelf);
        stage.Run("wait 2");
        Assert.True(b1.activeSelf);

        Time.timeScale = 0;
        stage.Run("wait 0.1");
        Assert.False(chan.activeSelf);
        Time.timeScale = 1;
        stage.Run("wait 0.1");
        Assert.True(chan.activeSelf);
        if (name.StartsWith("Control"))
        {
            return;
        }
        stage.Fighter.GetType().GetField("mau").SetValue(stage.Fighter, 0f);
        stage.Run("wait 0.1");
        Assert.False(chan.activeSelf);
        stage.Fighter.GetType().GetField("mau").SetValue(stage.Fighter, 100f);
        stage.Run("wait 0.1");
        Assert.True(chan.activeSelf);
        if (!name.Contains('_'))
        {
            UnityEngine.Object.Destroy(stage.Opponent);
            stage.Run("wait 0.1");
            Assert.False(chan.activeSelf);
        }
    }

    // With its fighter gone, an online or LAN panel hides its controls instead of throwing.
    [Theory]
    [MemberData(nameof(NetworkPanels))]
    public void Panel_hides_its_controls_without_its_fighter(string name)
    {
        Type fighter = typeof(PlayerNetwork).Assembly.GetType(name).GetField("player").FieldType;
        Stage stage = Stage.Fight(fighter.Name, null);
        GameObject chan = (GameObject)Stage.Field(stage.Panel, "Chan");
        Assert.True(chan.activeSelf);
        UnityEngine.Object.Destroy(stage.Fighter.gameObject);
        stage.Run("wait 0.1");
        Assert.False(chan.activeSelf);
    }
}
