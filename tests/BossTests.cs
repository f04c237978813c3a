// The boss fight in Level1's arena (BossArena, Boss1, EnemyStats, LootTable).
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Each test drives the game through text commands: Do runs them in order and returns the output
/// they wrote, and the asserts search that text for sounds, logs, positions and field values.
/// </summary>
public class BossTests : GameTest
{
    /// <summary>
    /// Quoted because the object path holds a space; every spaced name below is quoted the same
    /// way.
    /// </summary>
    const string Trigger = "\"Boss Arena/BossArenaController\"";

    // Level1 with the car driven into the arena: it runs the intro, and 6.2 s later the boss
    // (back at the right wall after it) charges left.
    string Enter() { return Do("load Level1", "step", "move Player 1195 106", "touch Player " + Trigger); }

    [Fact]
    public void The_car_enters_the_arena_the_boss_is_dazed_at_both_walls_hurt_and_beamed_up_and_the_back_gate_opens()
    {
        // The trigger ignores anything but the player: with Boss1 touching it, the front gate is
        // still up at y 122.3 after 0.2 s and the boss music never starts.
        var wrongVisitor = Do("load Level1", "step", "touch Boss1 " + Trigger, "run 0.2", "show \"Boss Arena/Front Gate\"");
        Assert.Contains("position (1196.0, 122.3, 0.0)", wrongVisitor);
        Assert.DoesNotContain("Boss1Music", wrongVisitor);

        // The real entry: 1.1 s later the gate has dropped to y 107.0, the camera sits at x 1206
        // and z -23, and the car is frozen for the intro.
        var entry = Do("move Player 1195 106", "touch Player " + Trigger, "run 1.1", "show \"Boss Arena/Front Gate\"", "show \"Main Camera\"", "show Player");
        Assert.Contains("sound: play Boss1Music", entry);
        Assert.Contains("sound: play GateStop", entry);
        Assert.Contains("position (1196.0, 107.0, 0.0)", entry);
        Assert.Matches(@"position \(1206\.0, [-0-9.]+, -23\.0\)", entry);
        Assert.Contains("bossArena = True", entry);
        Assert.Contains("static canMove = False", entry);
        Assert.Contains("sound: play BeastRoar", entry);
        // By 3.3 s after entry the boss health bar is listed and the car may move again; carriage
        // returns are stripped so the newline check holds on any platform.
        var intro = Do("run 2.2", "list", "show Player");
        Assert.Contains("  Boss Health Bar\n", intro.Replace("\r", ""));
        Assert.Contains("static canMove = True", intro);

        // Charging left into the left wall: dazed, and only now do bullets hurt him.
        var daze = Do("run 3", "move Boss1 1201 106", "touch Boss1 \"Boss Arena/LeftCollider\"", "press Fire1", "step 2", "touch \"Bullet(Clone)\" \"Boss1/Damage Collider\"",
            "step", "show \"UI Root (3D)/Camera/Panel/Messages/Boss Health Bar/Bar\"");
        // A bullet is worth 25, so the log reads 975 and the bar shows 975 / 1000 = 0.975.
        Assert.Contains("sound: play BossHitWall", daze);
        Assert.Contains("log: 975", daze);
        Assert.Contains("sliderValue = 0.975", daze);
        // Recovered, he turns and charges right, into the right wall that he left on the way in.
        var back = Do("run 8.8", "show Boss1", "move Boss1 1237 106", "touch Boss1 \"Boss Arena/RightCollider\"", "step", "list");
        // After 8.8 s he faces the other way (yaw 180) and runs right at 15, and the right wall
        // hit leaves his Damage Collider listed as active.
        Assert.Contains("euler (0.0, 180.0, 0.0)", back);
        Assert.Contains("velocity = (15.0,", back);
        Assert.Contains("  Damage Collider\n", back.Replace("\r", ""));

        // 975 more damage empties the 975 left, and 3.1 s later the music has stopped, the left
        // wall collider is off and the defeated message is up.
        var death = Do("send Boss1 TakeDamage 975", "step", "run 3.1", "list");
        Assert.Contains("sound: play BeastDeath", death);
        Assert.Contains("sound: stop Boss1Music", death);
        Assert.Contains("LeftCollider (inactive)", death);
        Assert.Contains("  Defeated Message\n", death.Replace("\r", ""));
        // 2.5 s on, the two beams stand over x 1237 at y 106.0 and 127.4; 6 s later his model is
        // gone, the payment message is listed and the score reads 1000.
        var warp = Do("run 2.5", "show \"Boss Arena/Teleport Beam\"", "show \"Boss Arena/Spaceship Beam\"", "run 6", "list", "show \"UI Root (3D)/Camera/Panel/TopRightAnchor/Score Text\"");
        Assert.Contains("sound: play WarpToShip", warp);
        Assert.Contains("position (1237.0, 106.0, 0.0)", warp);
        Assert.Contains("position (1237.0, 127.4, 0.0)", warp);
        Assert.DoesNotContain("Boss1Model", warp);
        Assert.Contains("Payment Message\n", warp.Replace("\r", ""));
        Assert.Contains("text = \"1000\"", warp);
        // 5.6 s later the back gate is up at y 122.3, the camera may now follow to x 1260 and the
        // gate's moving sound has stopped.
        var end = Do("run 5.6", "show \"Boss Arena/Back Gate\"", "show \"Main Camera\"");
        Assert.Contains("position (1242.0, 122.3, 0.0)", end);
        Assert.Contains("clampBossArenaEnd = 1260", end);
        Assert.Contains("sound: stop GateMove", end);
        // Every stage's output is joined so that one check covers all of them for exceptions.
        Assert.DoesNotContain("exception:", wrongVisitor + entry + intro + daze + back + death + warp + end);
    }

    [Fact]
    public void A_charge_smashes_platforms_hits_the_car_once_and_throws_it_then_he_walks_back_and_they_respawn()
    {
        Enter();
        // At 4 s the charge, due at 6.2 s, has not begun: the wall still sounds, but with no daze
        // the Damage Collider stays off.
        var pawing = Do("run 4", "touch Boss1 \"Boss Arena/LeftCollider\"", "step", "list");
        Assert.Contains("sound: play BossHitWall", pawing);
        Assert.Contains("Damage Collider (inactive)", pawing);

        // At 6.2 s he charges: the platform is smashed and switched off, and of the two touches on
        // the car only one costs health, 100 down to 80, while the car is thrown at (-50, 10) and
        // loses control.
        var charge = Do("run 2.2", "touch Boss1 \"Boss Arena/Platforms/Platform 1/Top\"", "touch Boss1 Player", "touch Boss1 Player",
            "touch Boss1 \"Boss Arena/LeftCollider\"", "step", "show Player", "list");
        Assert.Contains("sound: play BossHitPlatform", charge);
        Assert.Contains("Platform Smash Effect(Clone)", charge);
        Assert.Contains("static curHealth = 80", charge);
        Assert.Contains("velocity = (-50.0, 10.0, 0.0)", charge);
        Assert.Contains("static canMove = False", charge);
        Assert.Contains("Platform 1 (inactive)", charge);
        Assert.Contains("Damage Collider (inactive)", charge);

        // Short of the wall he walks back, and the pool puts the smashed platform back in its slot.
        var walk = Do("move Boss1 1201.5 106", "step 2", "show Boss1", "run 2.1", "show \"Boss Arena/Platforms/Platform 1\"", "show Player");
        // With no wall hit he walks back right at 8, and 2.1 s later Platform 1 is back at (1204,
        // 109) and the car can move again.
        Assert.Contains("velocity = (8.0, 0.0, 0.0)", walk);
        Assert.Contains("position (1204.0, 109.0, 0.0)", walk);
        Assert.Contains("static canMove = True", walk);
    }

    [Fact]
    public void Falling_health_drops_four_loots_down_the_beam_and_enrages_him_at_half()
    {
        Enter();
        // Entry plus 3.3 s: the first 210 damage brings the spaceship beam into the list.
        Assert.Contains("  Spaceship Beam\n", Do("run 3.3", "send Boss1 TakeDamage 210", "step 2", "list").Replace("\r", ""));
        // Six hits total 210 + 200 + 100 + 100 + 200 + 50 = 860, leaving 140 of 1000; health
        // passes half on the third hit, at 490.
        var output = Do("send Boss1 TakeDamage 200", "step 2", "send Boss1 TakeDamage 100", "step 2", "send Boss1 TakeDamage 100", "step 2",
            "send Boss1 TakeDamage 200", "step 2", "send Boss1 TakeDamage 50", "step 2", "list");
        // Only whole lines naming a cloned pickup count, an optional carriage return allowed, so
        // exactly four loot objects must be listed.
        var drops = Regex.Matches(output, @"^(E-tank|Ammo Pickup|Spreader Pickup)\(Clone\)\r?$", RegexOptions.Multiline);
        Assert.Equal(4, drops.Count);

        // 3.1 s later the rage has set in: scaled to 1.2, phase 2, a faster charge and a harder
        // blade, and the beam is switched off.
        var enraged = Do("run 3.1", "show Boss1", "list");
        Assert.Contains("scale (1.2, 1.2, 1.2)", enraged);
        Assert.Contains("sound: play BeastEnrage", enraged);
        Assert.Contains("phase = 2", enraged);
        Assert.Contains("chargeSpeed = 17", enraged);
        Assert.Contains("frontBladeDamage = 30", enraged);
        Assert.Contains("Spaceship Beam (inactive)", enraged);
    }

    [Fact]
    public void The_car_dying_in_the_arena_resets_it_and_the_boss_and_a_new_entry_fights_again()
    {
        Enter();
        // At 6.2 s the charge smashes Platform 2, the boss is brought down to 400 and, 3.1 s on,
        // the car takes 200 damage, more than its 100.
        Do("run 6.2", "touch Boss1 \"Boss Arena/Platforms/Platform 2/Top\"", "send Boss1 TakeDamage 600", "run 3.1", "send Player TakeDamage 200");
        // 3.1 s after the car's death the fight is undone: boss home at 1236 in his starting pose
        // with 1000 health and phase 1, gate up, flags cleared, bar hidden and the smashed
        // platform active again.
        var reset = Do("run 3.1", "show Boss1", "show \"Boss Arena/Front Gate\"", "show \"Boss Arena/BossArenaController\"",
            "show \"Main Camera\"", "show \"Boss Arena/Platforms/Platform 2\"", "list");
        Assert.Contains("sound: stop Boss1Music", reset);
        Assert.Contains("position (1236.0, 106.0, 0.0), euler (0.0, 0.0, 0.0), scale (1.0, 1.0, 1.0)", reset);
        Assert.Contains("curEnemyHealth = 1000", reset);
        Assert.Contains("phase = 1", reset);
        Assert.Contains("canMove = False", reset);
        Assert.Contains("material = Material RGBA(0.500, 0.300, 0.200, 1.000)", Do("show Boss1/Boss1Model/Cube_010"));
        Assert.Contains("position (1196.0, 122.3, 0.0)", reset);
        Assert.Contains("enteredArena = False", reset);
        Assert.Contains("Boss Health Bar (inactive)", reset);
        Assert.Contains("bossArena = False", reset);
        Assert.Contains("Platform 2: active yes", reset);

        // A second entry starts the fight anew: music again and, after the same 6.2 s, a wall hit
        // with the Damage Collider back on.
        var again = Do("move Player 1195 106", "touch Player " + Trigger, "run 6.2", "touch Boss1 \"Boss Arena/LeftCollider\"", "step", "list");
        Assert.Contains("sound: play Boss1Music", again);
        Assert.Contains("sound: play BossHitWall", again);
        Assert.Contains("  Damage Collider\n", again.Replace("\r", ""));
    }
}
