/*
 * Builds fights with Stage.Fight, drives them with scripted commands and checks the static health
 * values against the bar's scale, the life of stage.Remover and which result panel turns on. Going
 * by the asserts, "hit cau" drains HealthPla.Mau and "strike cau" is repeated until HealthEne.Mau
 * reaches zero.
 */
using UnityEngine;
using Xunit;

// H1 to H3: the offline health bars, HuyDk and the result panels.
public class HealthTests : StageTest
{
    [Fact]
    public void H1_bars_drain_through_their_rpc_and_scale_to_health()
    {
        Stage stage = Stage.Fight("Acee", null);
        GameObject bar = Object.FindObjectOfType<HealthPla>().gameObject;
        stage.Run("hit cau");
        Assert.True(HealthPla.Mau < 100);
        // The bar's x scale is Mau divided by 100, so 80 health gives 0.8, compared to three
        // decimals.
        Assert.Equal(HealthPla.Mau / 100, bar.transform.localScale.x, 3);
        float before = HealthEne.Mau;
        HealthEne.TruNhiuMau();
        // TruNhiuMau takes 2.5 per second scaled by this frame's deltaTime, so at 0.02 s it takes
        // 0.05.
        Assert.Equal(before - 2.5f * Time.deltaTime, HealthEne.Mau, 4);
        // Health below zero must leave the bar at zero scale rather than negative; the wait lets
        // the bar update.
        HealthPla.Mau = -5;
        stage.Run("wait 0.1");
        Assert.Equal(0, bar.transform.localScale.x);
    }

    [Fact]
    public void H2_HuyDk_goes_once_either_health_is_gone()
    {
        Stage stage = Stage.Fight("Acee", null);
        // The cap of 400 strikes stops a fight that never ends from hanging, and Remover must
        // exist as long as enemy health remains.
        for (int i = 0; i < 400 && HealthEne.Mau > 0; i++)
        {
            Assert.True(stage.Remover != null);
            stage.Run("strike cau");
        }
        Assert.True(HealthEne.Mau <= 0);
        Assert.True(stage.Remover == null);
    }

    [Fact]
    public void H3_result_shows_the_winner()
    {
        Stage stage = Stage.Fight("Acee", null);
        // Before anyone wins, neither result panel nor thoat is showing.
        Assert.False(stage.Result.Hwin.activeSelf || stage.Result.Jwin.activeSelf || stage.Result.thoat.activeSelf);
        // Enemy health running out shows Hwin together with thoat, and hits on cau later bring up
        // Jwin.
        RunUntil(stage, "strike cau", () => stage.Result.Hwin.activeSelf);
        Assert.True(stage.Result.Hwin.activeSelf);
        Assert.True(stage.Result.thoat.activeSelf);
        Assert.False(stage.Result.Jwin.activeSelf);
        RunUntil(stage, "hit cau", () => stage.Result.Jwin.activeSelf);
        Assert.True(stage.Result.Jwin.activeSelf);
    }

    // The host's fighter waits alone for the second player: ResMulti throws nothing meanwhile.
    [Fact]
    public void H3_the_result_waits_for_both_fighters()
    {
        Stage stage = Stage.Fight("AceOn", null);
        Object.Destroy(stage.Opponent);
        // With the opponent destroyed, nothing may be written to the console while the lone
        // fighter waits.
        Assert.Equal("", Errors(stage, "wait 0.1"));
        Assert.False(stage.Result.Hwin.activeSelf || stage.Result.Jwin.activeSelf);
    }

    [Fact]
    public void H3_online_fights_show_the_result_too()
    {
        Stage stage = Stage.Fight("AceOn", null);
        RunUntil(stage, "hit cau", () => stage.Result.Jwin.activeSelf);
        Assert.True(stage.Result.Jwin.activeSelf);
        Assert.False(stage.Result.Hwin.activeSelf);
    }
}
