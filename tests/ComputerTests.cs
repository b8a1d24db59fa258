/*
 * Builds fight stages with Stage.Fight, drives them with Stage.Run commands such as "wait 0.1" or
 * "strike cau", and checks ChopEne's public flags, its position and HealthEne.Mau. Together they
 * check that ChopEne moves, uses skills, attacks a player in its sight line, is hurt by strikes,
 * and keeps updating after the player is destroyed.
 */
using UnityEngine;
using Xunit;

// F3: ChopEne, the computer player, acts on its own.
public class ComputerTests : StageTest
{
    [Fact]
    public void ChopEne_moves_and_uses_its_skills_by_itself()
    {
        Stage stage = Stage.Fight("Acee", null);
        ChopEne computer = stage.Opponent.GetComponent<ChopEne>();
        float x = computer.transform.position.x;
        bool acted = false;
        // A hundred steps of 0.1 give ten seconds, and the flags are ORed so that a skill flag
        // that clears again still counts.
        for (int i = 0; i < 100; i++)
        {
            stage.Run("wait 0.1");
            acted |= computer.sk1 || computer.sk2 || computer.sk3 || computer.hoi || computer.tele;
        }
        // The positions are compared rounded to one decimal place, so a drift below about 0.05
        // counts as not moving.
        Assert.NotEqual(x, computer.transform.position.x, 1);
        Assert.True(acted);
    }

    [Fact]
    public void ChopEne_attacks_a_player_in_its_sight_line()
    {
        Stage stage = Stage.Fight("Acee", null);
        ChopEne computer = stage.Opponent.GetComponent<ChopEne>();
        stage.Run("wait 0.5");
        Assert.False(computer.att);
        stage.Run("Right");
        stage.Run("wait 0.3");
        stage.Run("Thooi");
        Assert.True(computer.sightAtt);
        Assert.True(computer.att);
    }

    [Fact]
    public void A_strike_hurts_ChopEne_and_drains_HealthEne()
    {
        Stage stage = Stage.Fight("Gaarp", null);
        ChopEne computer = stage.Opponent.GetComponent<ChopEne>();
        stage.Run("strike cau");
        Assert.True(computer.hurt && computer.hurt2);
        Assert.True(HealthEne.Mau < 100);
        Assert.Contains("| ChopEne pos", stage.State());
    }

    [Fact]
    public void ChopEne_goes_on_updating_once_the_player_is_gone()
    {
        Stage stage = Stage.Fight("Gaarp", null);
        ChopEne computer = stage.Opponent.GetComponent<ChopEne>();
        Object.Destroy(stage.Fighter.gameObject);
        stage.Run("strike cau");
        float mau = HealthEne.Mau;
        stage.Run("wait 1.5");
        Assert.True(HealthEne.Mau < mau);
        Assert.False(computer.hurt || computer.hurt2);
    }
}
