using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// F1 to F3: every fighter answers its buttons through the start, as its panel forwards them.
public class FighterTests : StageTest
{
    public static TheoryData<string> AllFighters()
    {
        return new TheoryData<string>(Stage.Fighters.Select(t => t.Name));
    }

    [Theory]
    [MemberData(nameof(AllFighters))]
    public void Buttons_move_jump_attack_charge_and_fire_skills_and_hits_drain_health(string name)
    {
        Stage stage = Stage.Fight(name, null);
        dynamic f = stage.Fighter;
        float x = stage.Fighter.transform.position.x;
        stage.Run(Button(stage, "Right", "Right"));
        stage.Run("wait 0.3");
        Assert.True(stage.Fighter.transform.position.x > x + 1, "moves right");
        stage.Run(Button(stage, "Thoi", "Thooi"));
        stage.Run(Button(stage, "Jumpp", "JuMp"));
        Assert.False((bool)f.ground, "leaves the ground");
        stage.Run("wait 3");
        Assert.True((bool)f.ground, "lands");
        stage.Run(Button(stage, "Attackkkk", "ATTACKK"));
        Assert.True((bool)f.att, "attacks");
        stage.Run("wait 1");
        if (stage.Fighter.GetType().GetMethod("HoiSkil") != null)
        {
            stage.Run(Button(stage, "Hoi", "HoiSkil"));
            Assert.True((bool)f.hoi, "charges");
            stage.Run(Button(stage, "ThoiHoi", "ThoiHoi"));
        }
        for (int i = 1; i <= 3; i++)
        {
            stage.Run("wait 8");
            stage.Run(Button(stage, "Skill" + i, "Skill" + i));
            Assert.True((float)Stage.Field(stage.Fighter, "t" + i) < 0.5f, "Skill" + i + " resets t" + i);
        }
        stage.Run("wait 8");
        float health = Health(stage);
        stage.Run("hit danh");
        stage.Run("wait 0.5");
        Assert.True(Health(stage) < health, "a hit drains health");
        Assert.True(Bar(stage).transform.localScale.x < 1, "the bar shrinks");
    }

    // A hit is seen by every copy of the fighter, but only the owner's copy sends the hit sound:
    // the copy of the other player's fighter here sends none (its owner's reaches it over the net).
    [Theory]
    [InlineData("KumaOnE", "KumaOn")]
    [InlineData("LawOn", "LawOnE")]
    public void Only_the_owners_copy_sends_the_hit_sound(string name, string opponent)
    {
        Stage stage = Stage.Fight(name, opponent);
        stage.Run("hit danh");
        stage.Run("strike danh");
        Assert.Equal(1, Plays(stage.Fighter));
        Assert.Equal(0, Plays(stage.Rival));
    }

    static int Plays(Component fighter)
    {
        return (int)typeof(AudioSource).GetField("plays", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(fighter.GetComponent<AudioSource>());
    }

    // The panel's button (cRight, dJumpp, fSkill1 or hSkill1...), else the fighter's method.
    static string Button(Stage stage, string button, string method)
    {
        return stage.Panel?.GetType().GetMethods().Select(m => m.Name)
            .FirstOrDefault(n => n.Length == button.Length + 1 && n.EndsWith(button)) ?? method;
    }

    // MarcoOn's skill 3 turns toward the fighter tagged "ene"; with none in the scene (the other
    // player gone) the skill still ends and gives the fighter its speed back.
    [Fact]
    public void MarcoOn_skill3_ends_with_no_opponent()
    {
        Stage stage = Stage.Fight("MarcoOn", null);
        UnityEngine.Object.Destroy(stage.Opponent);
        stage.Run("Skill3");
        stage.Run("wait 8");
        Assert.False((bool)Stage.Field(stage.Fighter, "sk3"), "skill 3 ends");
        Assert.Equal(10f, (float)Stage.Field(stage.Fighter, "speed"));
    }

    // Two presses in one frame after a first one count three; the double tap still dashes after.
    [Fact]
    public void ZoroOnE_dashes_after_three_quick_presses()
    {
        Stage stage = Stage.Fight("ZoroOnE", null);
        ZoroOnE f = (ZoroOnE)stage.Fighter;
        stage.Run("Left");
        f.Left();
        f.Left();
        stage.Run("Thooi");
        stage.Run("wait 1");
        stage.Run("Right");
        float walked = f.transform.position.x;
        stage.Run("Right");
        Assert.True(f.transform.position.x - walked > 2, "a dash at 15x speed");
    }
}

// Slips in single fighters.
public class FighterSlipTests : StageTest
{
    // A hit from a trigger on the "stone" sorting layer sets stone; the hurt it comes with clears
    // it, as in SanjiH and LufyHost.
    [Theory]
    [InlineData("SanjiJ")]
    [InlineData("LuffyJoin")]
    public void Stone_ends_with_the_hurt_it_came_with(string name)
    {
        Stage stage = Stage.Fight(name, null);
        stage.Run("hit danh stone");
        stage.Run("wait 1.5");
        Assert.False((bool)Stage.Field(stage.Fighter, "hurt1"));
        Assert.False((bool)Stage.Field(stage.Fighter, "stone"));
    }

    // A trigger with no SpriteRenderer (an attack's hit box) hurts AlongJ and throws nothing.
    [Fact]
    public void AlongJ_takes_a_hit_from_a_trigger_without_a_sprite()
    {
        Stage stage = Stage.Fight("AlongJ", null);
        GameObject box = new GameObject("hit");
        box.tag = "danh";
        box.transform.position = stage.Fighter.transform.position;
        box.AddComponent<Collider2D>().isTrigger = true;
        Assert.Equal("", Errors(stage, "wait 0.1"));
        Assert.True((bool)Stage.Field(stage.Fighter, "hurt"));
    }

    // UsopJoin and UsopHost at zero health: skill 3 neither launches nor fires.
    [Theory]
    [InlineData("UsopJoin")]
    [InlineData("UsopHost")]
    public void Usop_uses_no_skill_3_once_defeated(string name)
    {
        Stage stage = Stage.Fight(name, null);
        stage.Fighter.GetType().GetField("mau").SetValue(stage.Fighter, 0f);
        stage.Run("wait 0.1");
        Assert.True((bool)Stage.Field(stage.Fighter, "chet"));
        Assert.False((bool)Stage.Field(stage.Fighter, "hurt"));
        int shots = UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Length;
        stage.Run("Skill3");
        stage.Run("wait 1");
        Assert.True(stage.Fighter.transform.position.y < -3.5f, "no launch");
        Assert.Equal(shots, UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Length);
    }

    // MarcoOnE plays the second player ("ene"): its skill-3 dash turns toward the first ("pla").
    [Fact]
    public void MarcoOnE_dashes_toward_its_opponent()
    {
        Stage stage = Stage.Fight("MarcoOnE", null);
        Assert.True(stage.Opponent.transform.position.x < stage.Fighter.transform.position.x);
        stage.Run("kSkill3");
        stage.Run("wait 1.5");
        Assert.True(stage.Fighter.transform.localScale.x < 0);
        Assert.True(stage.Fighter.GetComponent<Rigidbody2D>().velocity.x < 0);
    }
}

// The rules every fighter shares, on one of them through its panel.
public class FighterRuleTests : StageTest
{
    [Fact]
    public void A_second_press_within_half_a_second_dashes()
    {
        Stage stage = Stage.Fight("MihawkOn", null);
        stage.Run("cRight");
        float walked = stage.Fighter.transform.position.x;
        stage.Run("cRight");
        Assert.True(stage.Fighter.transform.position.x - walked > 2, "a dash at 15x speed");
        stage.Run("wait 1");
        walked = stage.Fighter.transform.position.x;
        stage.Run("cRight");
        Assert.True(stage.Fighter.transform.position.x - walked < 1.1f, "a late press only walks");
    }

    [Fact]
    public void Charging_runs_the_skill_timers_three_times_as_fast()
    {
        Stage stage = Stage.Fight("MihawkOn", null);
        float t1 = (float)Stage.Field(stage.Fighter, "t1");
        stage.Run("fHoi");
        stage.Run("wait 1");
        Assert.Equal(t1 + 3 * 1.1f, (float)Stage.Field(stage.Fighter, "t1"), 2);
        stage.Run("hSkill1");
        Assert.False((bool)Stage.Field(stage.Fighter, "sk1"), "no skill while charging");
    }

    [Fact]
    public void A_wall_holds_a_fighter_in_the_air_and_lets_go_on_landing()
    {
        Stage stage = Stage.Fight("MihawkOn", null);
        stage.Run("dJumpp");
        stage.Run("cRight");
        stage.Run("wait 1.4");
        Assert.False((bool)Stage.Field(stage.Fighter, "ground"));
        Assert.True((bool)Stage.Field(stage.Fighter, "dinh"));
        stage.Run("wait 2");
        Assert.True((bool)Stage.Field(stage.Fighter, "ground"));
        Assert.False((bool)Stage.Field(stage.Fighter, "dinh"));
    }
}
