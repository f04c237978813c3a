// Enemy health, EnemyAI, enemy shots and each enemy of Level1, driven by commands.
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class EnemyTests : GameTest
{
    /// <summary>
    /// Host.Find gives null for an object no longer in the scene, which the removal checks below
    /// rely on.
    /// </summary>
    static GameObject O(string path) { return Host.Find(path); }
    static T C<T>(string path) where T : Component { return O(path).GetComponent<T>(); }
    /// <summary>
    /// Colour of the object's renderer material, the value a hit flash and a death change.
    /// </summary>
    static Color Tint(string path) { return O(path).renderer.material.color; }
    static Vector3 At(string path) { return O(path).transform.position; }
    static Vector3 V(string path) { return O(path).rigidbody.velocity; }
    /// <summary>
    /// Within 0.01 in distance, for vectors from float maths; the actual vector becomes the failure
    /// message.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.01f, actual.ToString()); }
    /// <summary>
    /// Reads the Sentry's private EnemyAI state by reflection and returns it as an object, compared
    /// below with the names ATTACK and IDLE.
    /// </summary>
    static object State() { return typeof(EnemyAI).GetField("state", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(C<EnemyAI>("Sentry")); }
    /// <summary>
    /// Splitting on part gives one piece more than it has matches: "a x b x" split on "x" gives
    /// three pieces and a count of 2.
    /// </summary>
    static int Count(string text, string part) { return text.Split(part).Length - 1; }
    /// <summary>
    /// Flash is the tint a fresh hit gives; Dead is the tint a dead enemy is left with.
    /// </summary>
    static readonly Color Flash = new Color(1, 0.2f, 0.2f), Dead = new Color(0.54509807f, 0.41568628f, 0.3529412f);

    // Level1 with the player moved to x on the ground line.
    void Level(float x) { Do("load Level1", "step", "move Player " + x + " 2"); }

    // A Regular Gun bullet fired and, once it has started, touching the target.
    string Shoot(string target) { return Do("run 0.35", "press Fire1", "step 2", "touch Bullet(Clone) \"" + target + "\""); }

    [Fact]
    public void A_bullet_wounds_an_enemy_and_its_death_scores_once()
    {
        Level(50);
        // The Spitter starts at 100, so one 25-point bullet logs 75.
        Assert.Contains("log: 75", Shoot("Spitter"));
        Do("set Spitter EnemyStats.curEnemyHealth 10");
        // From 10 the next bullet logs -15; the TakeDamage 5 sent after death must not score
        // again, so the score stays at one kill's 10.
        var output = Shoot("Spitter") + Do("step", "send Spitter TakeDamage 5", "run 1.2");
        Assert.Contains("log: -15", output);
        Assert.Contains("sound: play SpitterDeath", output);
        Assert.Equal("10", C<UILabel>("UI Root (3D)/Camera/Panel/TopRightAnchor/Score Text").text);
        Assert.False(O("Spitter").collider.enabled);
    }

    [Fact]
    public void A_hitbox_turns_a_bullet_into_damage_and_destroys_it_and_healing_is_capped()
    {
        Level(140);
        // The bullet touches only the Hitbox child, yet the Sentry's own health logs 75, and by
        // the next step the bullet is gone.
        Assert.Contains("log: 75", Shoot("Sentry/Hitbox"));
        Assert.DoesNotContain("Bullet(Clone)", Do("step", "list"));
        // 150 is above the 100 maximum and is cut back to 100 within one step.
        Do("set Sentry EnemyStats.curEnemyHealth 150", "step");
        Assert.Equal(100, C<EnemyStats>("Sentry").curEnemyHealth);
    }

    [Fact]
    public void An_exposed_root_flashes_back_to_the_colour_ChangeColor_gives()
    {
        Level(845);
        Shoot("Exposed Root");
        Assert.Equal(Flash, Tint("Exposed Root"));
        // While the flash shows, ChangeColor sets black; 0.15 s later the flash ends on black
        // rather than on the colour from before the hit.
        C<EnemyStats>("Exposed Root").ChangeColor(Color.black);
        Do("run 0.15");
        Assert.Equal(Color.black, Tint("Exposed Root"));
    }

    [Fact]
    public void A_sentry_persues_the_player_halts_at_range_and_retreats_home()
    {
        // The Sentry's home is x 150, so the player stands 15 away.
        Level(135);
        Do("run 2");
        // After 2 s it attacks from about 10 away at height 6.
        Assert.Equal("ATTACK", State());
        Assert.InRange(Vector3.Distance(At("Sentry"), At("Player")), 9.9f, 10.1f);
        Assert.Equal(6, At("Sentry").y, 1);
        // With the player 50 away at x 100, 1.5 s is enough for it to go idle and be home at x
        // 150.
        Do("move Player 100 2", "run 1.5");
        Assert.Equal("IDLE", State());
        Assert.Equal(150, At("Sentry").x, 0);
    }

    [Fact]
    public void A_persuing_sentry_never_retreats()
    {
        Level(135);
        // With persue on and persueRetreat off, the Sentry keeps closing once the player has moved
        // to 100, more than 5 to the left in 1 s.
        Do("set Sentry EnemyAI.persueRetreat false", "set Sentry EnemyAI.persue true", "run 0.5", "move Player 100 2");
        var x = At("Sentry").x;
        Do("run 1");
        Assert.True(At("Sentry").x < x - 5);
    }

    [Fact]
    public void Stationary_enemies_face_the_player_plants_at_once_others_slowly()
    {
        Do("load Level1", "set Sentry EnemyAI.stationary true", "move Player 100 2", "step 5");
        // After five steps with the player at x 100 the plants already face him, the Spitter at
        // yaw 90 and the ceiling one turned on z, while the stationary Sentry is still part way
        // round at yaw 271 to 359 and has not left (150, 6, 0).
        Assert.Equal(90, O("Spitter").transform.eulerAngles.y, 0);
        Assert.Equal(new Vector3(0, 0, 180), O("Spitter Ceiling").transform.eulerAngles);
        Assert.InRange(O("Sentry").transform.eulerAngles.y, 271, 359);
        Assert.Equal(new Vector3(150, 6, 0), At("Sentry"));
    }

    [Fact]
    public void EnemyFire_lobs_at_the_player_and_its_bullet_hits_the_shield_once()
    {
        Level(140);
        // EnemyAI off so that only the Fire messages sent here shoot; the shield is given 100 and
        // switched on.
        Do("set Sentry EnemyAI.enabled false", "set Player PlayerStats.curShield 100");
        C<PlayerStats>("Player").shield.SetActive(true);
        Do("send Sentry Fire");
        var bullet = O("Enemy Bullet(Clone)");
        // The lob goes up and to the left at 45 degrees, with equal x and y parts.
        Near(new Vector3(-5.425f, 5.425f, 0), bullet.rigidbody.velocity);
        // Two touches by the same bullet take 25 from the shield once, leave health at 100 and
        // switch the bullet off.
        Do("touch \"Enemy Bullet(Clone)\" Player", "touch \"Enemy Bullet(Clone)\" Player");
        Assert.Equal(75, PlayerStats.curShield);
        Assert.Equal(100, PlayerStats.curHealth);
        Assert.False(bullet.activeSelf);
        // With the player 11 lower at y -9 the lob is still at 45 degrees but slower, 4.95 per
        // axis.
        Do("move Player 140 -9", "send Sentry Fire");
        Near(new Vector3(-4.95f, 4.95f, 0), V("Enemy Bullet(Clone)"));
        // Set upside down, the Sentry's new bullet comes out with zero velocity.
        Do("active \"Enemy Bullet(Clone)\" off", "set Sentry EnemyFire.upsideDown true", "send Sentry Fire");
        Assert.Equal(Vector3.zero, V("Enemy Bullet(Clone)"));
    }


    [Fact]
    public void Only_upside_down_spitter_shots_have_their_fall_capped()
    {
        Level(115);
        // Both spitters are seen; within 0.6 s each has fired, the ceiling one's drop starting
        // still.
        Do("seen \"Spitter Ceiling/Mesh\"", "seen Spitter/Mesh", "run 0.6");
        Assert.Equal(Vector3.zero, V("Spitter Drop(Clone)"));
        // Both shots are pushed down at 20; two steps later the drop is held at -13 while the
        // plain shot keeps -20.
        Do("set \"Spitter Drop(Clone)\" Rigidbody.velocity 0,-20", "set \"Spitter Shot(Clone)\" Rigidbody.velocity 0,-20", "step 2");
        Assert.Equal(-13, V("Spitter Drop(Clone)").y);
        Assert.Equal(-20, V("Spitter Shot(Clone)").y);
    }

    [Fact]
    public void A_seen_spitter_lobs_pooled_acid_that_puddles_on_the_ground_after_its_delays_until_unseen()
    {
        Level(52);
        // Seen, the Spitter fires once in the first 0.6 s, lobbing at (-8, 5.5).
        Assert.Equal(1, Count(Do("seen Spitter/Mesh", "run 0.6"), "sound: play SpitterShoot"));
        Near(new Vector3(-8, 5.5f, 0), V("Spitter Shot(Clone)"));
        // The shot landing on Ground burns: a puddle appears at (60, 1.7) and the shot itself is
        // no longer found.
        Assert.Contains("sound: play AcidBurn", Do("touch \"Spitter Shot(Clone)\" Ground", "step"));
        Assert.Equal(new Vector3(60, 1.7f, 0), At("Acid Puddle(Clone)"));
        Assert.Null(O("Spitter Shot(Clone)"));
        // The next shot does not come in the following 1.5 s but does in the 0.5 s after; once the
        // mesh is unseen, 3 s bring none.
        Assert.Equal(0, Count(Do("run 1.5"), "SpitterShoot"));
        Assert.Equal(1, Count(Do("run 0.5"), "SpitterShoot"));
        Assert.Equal(0, Count(Do("unseen Spitter/Mesh", "run 3"), "SpitterShoot"));
    }

    [Theory]
    [InlineData(57, 2, -2.5f)]
    [InlineData(45, 2, -15)]
    [InlineData(57, -1, -1.5f)]
    [InlineData(54, -1, -4)]
    public void The_spitter_lobs_higher_when_the_player_is_close_or_below(float x, float y, float speed)
    {
        Level(50);
        // Fired twice: each shot's lob comes from the distance alone.
        Do("move Player " + x + " " + y, "send Spitter/enemyBulletSpawn Fire", "send Spitter/enemyBulletSpawn Fire");
        // Both shot clones among the root objects must carry the same rounded speed.
        Assert.Equal(new[] { speed, speed }, Host.Roots().Where(t => t.name == "Spitter Shot(Clone)").Select(t => Mathf.Round(t.rigidbody.velocity.x * 100) / 100));
    }

    [Fact]
    public void A_seen_thrasher_spins_deflects_bullets_and_its_spin_hurts_until_it_stops()
    {
        Level(240);
        // Seen, the Thrasher spins within 0.3 s and its Hitbox collider goes off.
        Do("seen Thrasher/NurbsPath_002", "run 0.3");
        Assert.False(O("Thrasher/Hitbox").collider.enabled);
        // A bullet on the spinning body ricochets: its collider goes off, its speed stays 60 but
        // it no longer flies straight along x, and the Thrasher keeps 100 health.
        Assert.Contains("sound: play Ricochet", Shoot("Thrasher"));
        Assert.False(O("Bullet(Clone)").collider.enabled);
        Assert.Equal(60, V("Bullet(Clone)").magnitude, 2);
        Assert.NotEqual(new Vector3(60, 0, 0), V("Bullet(Clone)"));
        Assert.Equal(100, C<EnemyStats>("Thrasher").curEnemyHealth);
        // Touching the spin drops the player to 70 over 2.5 s and no lower in the next 2 s, by
        // when the body collider is off, the Hitbox on again and the Spin clip set to speed -1.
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
        // A bullet on the Hitbox flashes the NurbsPath_002 mesh and takes 25.
        Shoot("Thrasher/Hitbox");
        Assert.Equal(Flash, Tint("Thrasher/NurbsPath_002"));
        Assert.Equal(75, C<EnemyStats>("Thrasher").curEnemyHealth);
        // At zero health, 1.1 s later the mesh has the Dead tint, all three colliders are off and
        // no trail is listed; once unseen, the next step removes it.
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
        // Seen, the Driller attacks within 0.5 s and falls at 12, with its horns, ring and two
        // trails present.
        Assert.Contains("sound: play DrillerAttack", Do("seen Driller/Body", "run 0.5"));
        Assert.Equal(-12, V("Driller").y);
        foreach (var part in new[] { "Horns", "Ring", "Armature/Bone_002/Trail", "Armature/Bone_002/Trail2" })
            Assert.NotNull(O("Driller/" + part));
        // Two touches on the way down cost the player 10 once.
        Do("touch Driller Player", "touch Driller Player");
        Assert.Equal(90, PlayerStats.curHealth);
        // Reaching Ground it sounds its impact and leaves an effect near (350, 11.2); unseen, it
        // is removed on the next step.
        Assert.Contains("sound: play DrillerImpact", Do("touch Driller Ground"));
        Near(new Vector3(350, 11.2f, 0), At("Driller Ground Effect(Clone)"));
        Do("unseen Driller/Body", "step");
        Assert.Null(O("Driller"));
    }

    [Fact]
    public void A_driller_opens_its_eyes_while_the_player_is_near_and_below()
    {
        Level(330);
        var eyelids = O("Driller/Eyelids");
        // Each entry is player x, player y and 1 if the Eyelids object must be active after one
        // seen step, 0 if not: "341 2 0" puts the player at (341, 2) and expects it inactive.
        foreach (var step in new[] { "330 2 1", "341 12 1", "341 2 0", "339 2 1" })
        {
            var p = step.Split(' ');
            Do("move Player " + p[0] + " " + p[1], "seen Driller/Body", "step");
            Assert.Equal(p[2] == "1", eyelids.activeSelf);
        }
    }

    [Fact]
    public void A_seen_hopper_jumps_slams_and_its_smash_hurts_once()
    {
        Level(440);
        // Seen, the Hopper leaps within 0.7 s at (-5, 8), toward the player on its left.
        Assert.Contains("sound: play HopperAttack", Do("seen Hopper/Mesh", "run 0.7"));
        Assert.Equal(new Vector3(-5, 8, 0), V("Hopper"));
        // Once it is falling, even at 1, the next step turns the fall into a slam at 20.
        Do("run 0.7", "set Hopper Rigidbody.velocity 0,-1", "step");
        Assert.Equal(new Vector3(0, -20, 0), V("Hopper"));
        // Landing spawns a smash 0.35 s later near (447.5, 1.1); two touches then and one more 0.2
        // s later cost the player 10 only once.
        Do("touch Hopper/LandTrigger Ground", "run 0.35", "touch \"Hopper Smash(Clone)\" Player", "touch \"Hopper Smash(Clone)\" Player");
        Near(new Vector3(447.5f, 1.1f, 0), At("Hopper Smash(Clone)"));
        Do("run 0.2", "touch \"Hopper Smash(Clone)\" Player");
        Assert.Equal(90, PlayerStats.curHealth);
    }

    [Fact]
    public void A_hopper_turns_to_the_player_and_away_at_a_stop_trigger()
    {
        Level(460);
        // With the player at 460, to its right, it turns to yaw 90 and hops right at 5; a stop
        // trigger and a landing turn it back to yaw 270 within 3.5 s.
        Do("seen Hopper/Mesh", "run 1.4");
        Assert.Equal(90, O("Hopper").transform.eulerAngles.y, 1);
        Assert.Equal(5, V("Hopper").x);
        Do("touch Hopper \"Hopper Stop Right\"", "touch Hopper/LandTrigger Ground", "run 3.5");
        Assert.Equal(270, O("Hopper").transform.eulerAngles.y, 1);
    }

    [Fact]
    public void A_seen_screamer_dives_strafes_and_damages_once_per_dive()
    {
        Level(545);
        // Seen, it screams and has dived to y 0.5 by 1.1 s.
        Assert.Contains("sound: play ScreamerAggro", Do("seen Screamer/Mesh", "run 1.1"));
        Assert.Equal(0.5f, At("Screamer").y, 2);
        // Two touches in one dive cost 10 once; 1.5 s later it is back up at y 10.
        Do("run 0.5", "touch Screamer Player", "touch Screamer Player");
        Assert.Equal(90, PlayerStats.curHealth);
        Do("run 1.5");
        Assert.Equal(10, At("Screamer").y, 1);
    }

    [Fact]
    public void A_screamer_out_of_reach_turns_at_its_limits_and_a_no_dive_one_charges()
    {
        Level(600);
        // With the player at 600, out of reach, after 6.5 s it faces yaw 90 somewhere between x
        // 530 and 540.
        Do("seen Screamer/Mesh", "run 6.5");
        Assert.Equal(90, O("Screamer").transform.eulerAngles.y, 1);
        Assert.InRange(At("Screamer").x, 530, 540);
        // A fresh level with noDive set and the player at (545, 9): 1.1 s after being seen it has
        // charged to x 535 instead of diving.
        Do("load Level1", "set Screamer Screamer.noDive true", "move Player 545 9", "step", "seen Screamer/Mesh", "run 1.1");
        Assert.Equal(535, At("Screamer").x, 0);
    }

    [Fact]
    public void A_seen_pincher_walks_up_and_claws_on_a_cooldown_while_the_claw_holds()
    {
        Level(640);
        // Seen, the Pincher walks at -7 within 0.6 s.
        Do("seen Pincher/Animations/Mesh", "run 0.6");
        Assert.Equal(-7, V("Pincher").x);
        // Entering the claw and staying hurts once (90) and stops it; more staying within 1.3 s
        // does nothing, and a stay after that hurts again (80).
        Do("touch Player Pincher/Claw", "stay Player Pincher/Claw", "run 0.3", "stay Player Pincher/Claw", "run 1");
        Assert.Equal(90, PlayerStats.curHealth);
        Assert.Equal(0, V("Pincher").x);
        Do("stay Player Pincher/Claw", "run 0.3");
        Assert.Equal(80, PlayerStats.curHealth);
        // After leaving, a stay on its own hurts no more and it walks on at -7.
        Do("leave Player Pincher/Claw", "stay Player Pincher/Claw", "run 1.5");
        Assert.Equal(80, PlayerStats.curHealth);
        Assert.Equal(-7, V("Pincher").x);
    }

    [Fact]
    public void A_ceiling_pincher_drops_lands_and_walks_and_turns_at_a_stop_trigger()
    {
        Level(745);
        // The ceiling Pincher falls at 7, turns to yaw 180 on landing and walks at -7; the left
        // stop trigger sends it right at 7.
        Do("seen \"Pincher Ceiling/Animations/Mesh\"", "run 0.5");
        Assert.Equal(-7, V("Pincher Ceiling").y);
        Do("touch \"Pincher Ceiling\" Ground", "run 1");
        Assert.Equal(new Vector3(0, 180, 0), O("Pincher Ceiling").transform.eulerAngles);
        Assert.Equal(-7, V("Pincher Ceiling").x);
        Do("touch \"Pincher Ceiling\" \"Pincher Stop Left\"", "run 1");
        Assert.Equal(7, V("Pincher Ceiling").x);
    }

    [Fact]
    public void An_amoebas_exposed_root_shows_a_crosshair_nearby_and_its_death_takes_both()
    {
        Level(845);
        // After 2 s the Amoeba has grown to 1.2.
        Do("run 2");
        Assert.Equal(Vector3.one * 1.2f, O("Amoeba").transform.localScale);
        // Touching the trigger shows the crosshair, shrunk to 0.2 after 0.5 s; leaving hides it
        // and puts its scale back to 1.
        Assert.Contains("sound: play CrosshairAppear", Do("touch Player \"Crosshair Trigger\"", "run 0.5"));
        var crosshair = O("Target Crosshair");
        Assert.Equal(Vector3.one * 0.2f, crosshair.transform.localScale);
        Do("leave Player \"Crosshair Trigger\"");
        Assert.False(crosshair.activeSelf);
        Assert.Equal(Vector3.one, crosshair.transform.localScale);
        // Killing the Exposed Root removes the Amoeba and the trigger within 1.1 s, keeps the
        // crosshair hidden and leaves the root with the Dead tint.
        Do("touch Player \"Crosshair Trigger\"", "set \"Exposed Root\" EnemyStats.curEnemyHealth 0", "run 1.1");
        Assert.Null(O("Amoeba"));
        Assert.Null(O("Crosshair Trigger"));
        Assert.False(crosshair.activeSelf);
        Assert.Equal(Dead, Tint("Exposed Root"));
    }

    [Theory]
    [InlineData("Spitter", "Spitter/Mesh", 50)]
    [InlineData("Driller", "Driller/Body", 330)]
    [InlineData("Hopper", "Hopper/Mesh", 440)]
    [InlineData("Screamer", "Screamer/Mesh", 540)]
    [InlineData("Pincher", "Pincher/Animations/Mesh", 640)]
    public void Enemies_flash_when_hit_and_once_dead_fade_or_burst_and_go_off_screen(string enemy, string mesh, float x)
    {
        Level(x);
        var color = Tint(mesh);
        Shoot(enemy);
        Assert.Equal(Flash, Tint(mesh));
        // After 0.15 s and an unseen step the flash has given way to the starting tint.
        Do("run 0.15", "unseen " + mesh, "step");
        Assert.Equal(color, Tint(mesh));
        Do("set " + enemy + " EnemyStats.curEnemyHealth 0", "run 1.1");
        // Death either replaces the enemy with its death effect or leaves it in place with its
        // collider off and a changed tint; in both cases the next unseen step removes it.
        if (O(enemy) == null) Assert.NotNull(O(enemy + " Death Effect(Clone)"));
        else Assert.True(!O(enemy).collider.enabled && Tint(mesh) != color);
        Do("unseen " + mesh, "step");
        Assert.Null(O(enemy));
    }
}
