// Jobs J25-J34: enemy health, EnemyAI, enemy shots and each enemy of Level1, driven by commands.
using System.Reflection;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class EnemyTests : GameTest
{
    static GameObject O(string path) { return Host.Find(path); }
    static T C<T>(string path) where T : Component { return O(path).GetComponent<T>(); }
    static object F(Component c, string field)
    {
        return c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(c);
    }
    static Color Tint(string path) { return O(path).renderer.material.color; }
    static Vector3 At(string path) { return O(path).transform.position; }
    static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual); }
    static readonly Color Flash = new Color(1, 0.2f, 0.2f), Dead = new Color(0.54509807f, 0.41568628f, 0.3529412f);

    // Level1 with the player moved to x on the ground line.
    string Level(float x) { return Do("load Level1", "step", "move Player " + x + " 2"); }

    // A Regular Gun bullet fired and, once it has started, touching the target.
    string Shoot(string target) { return Do("run 0.35", "press Fire1", "step 2", "touch Bullet(Clone) \"" + target + "\""); }

    [Fact]
    public void A_bullet_wounds_an_enemy_and_its_death_scores_once()
    {
        Level(50);
        Assert.Contains("log: 75", Shoot("Spitter"));
        Do("set Spitter EnemyStats.curEnemyHealth 10");
        var output = Shoot("Spitter") + Do("step", "send Spitter TakeDamage 5", "run 1.2");
        Assert.Contains("log: -15", output);
        Assert.Contains("sound: play SpitterDeath", output);
        Assert.Equal("10", C<UILabel>("UI Root (3D)/Camera/Panel/TopRightAnchor/Score Text").text);
        Assert.Equal(10, C<Score>("Player").score);
        Assert.False(O("Spitter").collider.enabled);
    }

    [Fact]
    public void A_hitbox_turns_a_bullet_into_damage_on_its_root_and_destroys_it()
    {
        Level(140);
        Assert.Contains("log: 75", Shoot("Sentry/Hitbox"));
        Do("step");
        Assert.Null(O("Bullet(Clone)"));
        Assert.DoesNotContain("Bullet(Clone)", Do("list"));
    }

    [Fact]
    public void Healing_is_capped_at_the_maximum()
    {
        Level(0);
        Do("set Sentry EnemyStats.curEnemyHealth 150", "step");
        Assert.Equal(100, C<EnemyStats>("Sentry").curEnemyHealth);
    }

    [Fact]
    public void An_exposed_root_flashes_back_to_the_colour_ChangeColor_gives()
    {
        Level(845);
        Shoot("Exposed Root");
        Assert.Equal(Flash, Tint("Exposed Root"));
        C<EnemyStats>("Exposed Root").ChangeColor(Color.black);
        Do("run 0.15");
        Assert.Equal(Color.black, Tint("Exposed Root"));
    }

    [Fact]
    public void A_sentry_persues_the_player_halts_at_range_and_retreats_home()
    {
        Level(135);
        Do("run 2");
        var sentry = O("Sentry").transform;
        Assert.Equal("ATTACK", F(sentry.GetComponent<EnemyAI>(), "state"));
        Assert.InRange(Vector3.Distance(sentry.position, At("Player")), 9.9f, 10.1f);
        Assert.Equal(6, sentry.position.y, 1);
        Do("move Player 100 2", "run 1.5");
        Assert.Equal("IDLE", F(sentry.GetComponent<EnemyAI>(), "state"));
        Assert.Equal(150, sentry.position.x, 0);
        Do("run 0.5");
        Assert.Equal(150, sentry.position.x, 0);
    }

    [Fact]
    public void A_persuing_sentry_never_retreats()
    {
        Level(135);
        Do("set Sentry EnemyAI.persueRetreat false", "set Sentry EnemyAI.persue true", "run 0.5", "move Player 100 2");
        var x = At("Sentry").x;
        Do("run 1");
        Assert.True(At("Sentry").x < x - 5);
        Assert.Equal("ATTACK", F(C<EnemyAI>("Sentry"), "state"));
    }

    [Fact]
    public void Stationary_enemies_face_the_player_plants_at_once_others_slowly()
    {
        Do("load Level1", "set Sentry EnemyAI.stationary true", "move Player 100 2", "step 5");
        Assert.Equal(90, O("Spitter").transform.eulerAngles.y, 0);
        Assert.Equal(new Vector3(0, 0, 180), O("Spitter Ceiling").transform.eulerAngles);
        var yaw = O("Sentry").transform.eulerAngles.y;
        Assert.InRange(yaw, 271, 359);
        Assert.Equal(new Vector3(150, 6, 0), At("Sentry"));
    }

    [Fact]
    public void EnemyFire_lobs_at_the_player_and_its_bullet_hits_the_shield_once()
    {
        Level(140);
        Do("set Sentry EnemyAI.enabled false", "set Player PlayerStats.curShield 100");
        C<PlayerStats>("Player").shield.SetActive(true);
        Do("send Sentry Fire", "step");
        var bullet = O("Enemy Bullet(Clone)");
        Near(new Vector3(-5.425f, 5.425f, 0), bullet.rigidbody.velocity);
        var output = Do("touch \"Enemy Bullet(Clone)\" Player", "touch \"Enemy Bullet(Clone)\" Player");
        Assert.Equal(75, PlayerStats.curShield);
        Assert.Equal(100, PlayerStats.curHealth);
        Assert.False(bullet.activeSelf);
        Assert.Contains("error: no object Enemy Bullet(Clone)", output);
    }

    [Fact]
    public void EnemyFire_lobs_at_45_degrees_far_below_and_drops_when_upside_down()
    {
        Level(140);
        Do("set Sentry EnemyAI.enabled false", "move Player 140 -9", "send Sentry Fire");
        Near(new Vector3(-4.95f, 4.95f, 0), O("Enemy Bullet(Clone)").rigidbody.velocity);
        Do("active \"Enemy Bullet(Clone)\" off", "set Sentry EnemyFire.upsideDown true", "send Sentry Fire");
        Assert.Equal(Vector3.zero, O("Enemy Bullet(Clone)").rigidbody.velocity);
    }

    [Fact]
    public void A_spitter_shot_leaves_a_raised_puddle_on_level_geometry_and_goes_back_to_the_pool()
    {
        Level(52);
        var output = Do("seen Spitter/Mesh", "run 0.6", "touch \"Spitter Shot(Clone)\" \"Cave Floor\"", "step");
        Assert.Contains("sound: play AcidBurn", output);
        Assert.Equal(new Vector3(60, 1.7f, 0), At("Acid Puddle(Clone)"));
        Assert.False(PoolManager.Pools["Projectiles"].IsSpawned(O("Spitter/enemyBulletSpawn").GetComponent<SpitterShot>().projectile));
        Assert.Null(O("Spitter Shot(Clone)"));
    }

    [Fact]
    public void Only_upside_down_spitter_shots_have_their_fall_capped()
    {
        Level(95);
        Do("seen \"Spitter Ceiling/Mesh\"", "seen Spitter/Mesh", "run 0.6");
        Assert.Equal(Vector3.zero, O("Spitter Drop(Clone)").rigidbody.velocity);
        Do("set \"Spitter Drop(Clone)\" Rigidbody.velocity 0,-20", "set \"Spitter Shot(Clone)\" Rigidbody.velocity 0,-20", "step 2");
        Assert.Equal(-13, O("Spitter Drop(Clone)").rigidbody.velocity.y);
        Assert.Equal(-20, O("Spitter Shot(Clone)").rigidbody.velocity.y);
    }

    static int Count(string text, string part) { return text.Split(part).Length - 1; }

    [Fact]
    public void A_seen_spitter_lobs_pooled_acid_after_its_delays_until_unseen()
    {
        Level(52);
        var output = Do("seen Spitter/Mesh", "run 0.6");
        Assert.Equal(1, Count(output, "sound: play SpitterShoot"));
        Near(new Vector3(-10.667f, 4.443f, 0), O("Spitter Shot(Clone)").rigidbody.velocity);
        Assert.Equal(0, Count(Do("run 1.5"), "SpitterShoot"));
        Assert.Equal(1, Count(Do("run 0.5"), "SpitterShoot"));
        Assert.Equal(0, Count(Do("unseen Spitter/Mesh", "run 3"), "SpitterShoot"));
    }

    [Fact]
    public void The_spitter_lobs_higher_when_the_player_is_close_or_below()
    {
        Level(57);
        foreach (var spot in new[] { "57 2 -2.5", "45 2 -15", "57 -1 -1.5" })
        {
            var p = spot.Split(' ');
            Do("move Player " + p[0] + " " + p[1], "send Spitter/enemyBulletSpawn Fire");
            Assert.Equal(float.Parse(p[2]), O("Spitter Shot(Clone)").rigidbody.velocity.x, 2);
            Do("active \"Spitter Shot(Clone)\" off");
        }
    }

    [Fact]
    public void A_spitter_flashes_when_hit_fades_when_dead_and_goes_once_off_screen()
    {
        Level(50);
        Shoot("Spitter");
        Assert.Equal(Flash, Tint("Spitter/Mesh"));
        Do("run 0.15", "unseen Spitter/Mesh", "step");
        Assert.Equal(new Color(0.3f, 0.6f, 0.3f), Tint("Spitter/Mesh"));
        Do("set Spitter EnemyStats.curEnemyHealth 0", "run 1.1");
        Assert.Equal(Dead, Tint("Spitter/Mesh"));
        Do("unseen Spitter/Mesh", "step");
        Assert.Null(O("Spitter"));
    }

    [Fact]
    public void A_seen_thrasher_spins_deflects_bullets_and_its_spin_hurts_until_it_stops()
    {
        Level(240);
        Do("seen Thrasher/NurbsPath_002", "run 0.3");
        Assert.True(O("Thrasher").collider.enabled);
        Assert.False(O("Thrasher/Hitbox").collider.enabled);
        Assert.Contains("sound: play Ricochet", Shoot("Thrasher"));
        var bullet = O("Bullet(Clone)");
        Assert.False(bullet.collider.enabled);
        Assert.Equal(60, bullet.rigidbody.velocity.magnitude, 2);
        Assert.NotEqual(new Vector3(60, 0, 0), bullet.rigidbody.velocity);
        Assert.Equal(100, C<EnemyStats>("Thrasher").curEnemyHealth);
        Do("touch Player Thrasher", "run 2.5");
        Assert.Equal(70, PlayerStats.curHealth);
        Do("run 2");
        Assert.Equal(70, PlayerStats.curHealth);
        Assert.False(O("Thrasher").collider.enabled);
        Assert.True(O("Thrasher/Hitbox").collider.enabled);
        Assert.Equal(-1, O("Thrasher").animation["Spin"].speed);
    }

    [Fact]
    public void A_thrasher_hitbox_flashes_and_its_death_turns_every_collider_off()
    {
        Level(240);
        Shoot("Thrasher/Hitbox");
        Assert.Equal(Flash, Tint("Thrasher/NurbsPath_002"));
        Assert.Equal(75, C<EnemyStats>("Thrasher").curEnemyHealth);
        Do("set Thrasher EnemyStats.curEnemyHealth 0", "run 1.1");
        Assert.Equal(Dead, Tint("Thrasher/NurbsPath_002"));
        foreach (var part in new[] { "Thrasher", "Thrasher/Hitbox", "Thrasher/ThrasherSpin" })
            Assert.False(O(part).collider.enabled);
        Assert.DoesNotContain("Trail\n", Do("list"));
        Do("unseen Thrasher/NurbsPath_002", "step");
        Assert.Null(O("Thrasher"));
    }

    [Fact]
    public void A_driller_drops_on_the_player_damages_once_and_hits_the_ground()
    {
        Level(345);
        var output = Do("seen Driller/Body", "run 0.5");
        Assert.Contains("sound: play DrillerAttack", output);
        Assert.Equal(-12, O("Driller").rigidbody.velocity.y);
        foreach (var part in new[] { "Horns", "Ring", "Armature/Bone_002/Trail", "Armature/Bone_002/Trail2" })
            Assert.True(O("Driller").transform.Find(part).gameObject.activeSelf);
        Do("touch Driller Player", "touch Driller Player");
        Assert.Equal(90, PlayerStats.curHealth);
        Assert.Contains("sound: play DrillerImpact", Do("touch Driller \"Cave Floor\""));
        Near(new Vector3(350, 11.2f, 0), At("Driller Ground Effect(Clone)"));
        Do("unseen Driller/Body", "step");
        Assert.Null(O("Driller"));
    }

    [Fact]
    public void A_driller_opens_its_eyes_while_the_player_is_near_and_below()
    {
        Level(330);
        var eyelids = O("Driller/Eyelids");
        Do("seen Driller/Body", "step");
        Assert.True(eyelids.activeSelf);
        Do("move Player 341 12", "step");
        Assert.True(eyelids.activeSelf);
        Do("move Player 341 2", "step");
        Assert.False(eyelids.activeSelf);
        Do("move Player 339 2", "step");
        Assert.True(eyelids.activeSelf);
        Assert.False(O("Driller/Horns") != null);
    }

    [Fact]
    public void A_driller_flashes_when_hit_and_leaves_its_death_effect()
    {
        Level(330);
        Shoot("Driller");
        Assert.Equal(Flash, Tint("Driller/Body"));
        Do("set Driller EnemyStats.curEnemyHealth 0", "step 2");
        Assert.NotNull(O("Driller Death Effect(Clone)"));
        Assert.Null(O("Driller"));
        Assert.Equal(15, C<Score>("Player").score);
    }
}
