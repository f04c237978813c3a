// Driving, jumping, mag rims, health/shield/death, amplify damage, platforms and slime,
// the platformer character.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class PlayerTests : GameTest
{
    /// <summary>
    /// Path prefix of the HUD anchor; tests append a child name such as "Health Bar", "Ammo Text"
    /// or "Weapon Icons/Regular Gun Icon" to it.
    /// </summary>
    const string Hud = "UI Root (3D)/Camera/Panel/TopLeftAnchor/";
    /// <summary>
    /// Each of these properties looks its object up again on every read, so an assertion sees the
    /// scene as it stands after the latest Do call, including after a load or a respawn.
    /// </summary>
    static GameObject Car { get { return Host.Find("Player"); } }
    static Vector3 Velocity { get { return Car.rigidbody.velocity; } }
    static CarController Controller { get { return Car.GetComponent<CarController>(); } }
    /// <summary>
    /// Only the front-left wheel's flag is read, and the tests take it as the car's suspension
    /// state: false while airborne or carried, true once grounded again.
    /// </summary>
    static bool Springs { get { return Car.transform.Find("Player Car/Wheels/FrontLeftWheel").GetComponent<WheelAlignment>().springs; } }
    /// <summary>
    /// The line is escaped so parentheses in names like "Double Jump Effect(Clone)" match literally
    /// instead of forming a regex group; the result is the count of non-overlapping occurrences, 0
    /// when absent.
    /// </summary>
    static int Count(string output, string line) { return Regex.Matches(output, Regex.Escape(line)).Count; }

    [Fact]
    public void Driving_sets_the_velocity_turns_the_car_and_falls_with_drag_off()
    {
        // Full left input gives x velocity -6 and a 270° heading; boosting with devSpeedBoost
        // makes it -24, four times as fast, and half joystick input gives 0.5 × 6 = 3 facing 90°,
        // so speed scales with the axis value.
        Do("load Level1", "run 0.2", "axis Horizontal -1", "run 0.5");
        Assert.Equal(-6f, Velocity.x, 3);
        Assert.Equal(270f, Car.transform.eulerAngles.y, 1);
        Do("set Player CarController.devSpeedBoost true", "hold Boost", "run 0.1");
        Assert.Equal(-24f, Velocity.x, 3);
        Do("release Boost", "axis Horizontal 0", "axis HorizontalJoystick 0.5", "run 0.5");
        Assert.Equal(3f, Velocity.x, 3);
        Assert.Equal(90f, Car.transform.eulerAngles.y, 1);
        // Off the ground the car falls at -25 after a second with drag 0, and the z of 5 in the
        // move is pulled back to 0, keeping the car on the z = 0 plane; grounding restores drag 4
        // within two steps.
        Do("ground Player off", "move Player 3 4 5", "run 1");
        Assert.Equal(-25f, Velocity.y, 3);
        Assert.Equal(0f, Car.rigidbody.drag);
        Assert.Equal(0f, Car.transform.position.z);
        Do("ground Player on", "step 2");
        Assert.Equal(4f, Car.rigidbody.drag);
    }

    [Fact]
    public void Jump_from_the_ground_then_one_double_jump_and_springs_back_on_landing()
    {
        // A grounded press gives vertical speed 15, the SingleJump sound and the rear-right
        // wheel's jump animation, and the wheel springs switch off while airborne.
        var output = Do("load Level1", "run 0.2", "press Jump", "step 2");
        Assert.Equal(15f, Velocity.y, 3);
        Assert.Contains("sound: play SingleJump", output);
        Assert.True(Host.Find("Player/Player Car/Wheels/RearRightWheel").animation.IsPlaying("rearRightSingleJump"));
        Assert.False(Springs);
        // Without canDoubleJump an airborne press produces no DoubleJump output at all.
        output = Do("ground Player off", "run 0.2", "press Jump", "step 2");
        Assert.DoesNotContain("DoubleJump", output);
        // Two airborne presses yield exactly one DoubleJump sound, so only one double jump is
        // allowed per airtime; the vertical speed is checked as a range because it keeps changing
        // while airborne.
        output = Do("set Player CarController.canDoubleJump true", "press Jump", "step 2", "press Jump", "step 2", "list");
        Assert.Equal(1, Count(output, "sound: play DoubleJump"));
        Assert.Equal(4, Count(output, "Double Jump Effect(Clone)"));
        Assert.InRange(Velocity.y, 8f, 10f);
        Do("ground Player on", "step 2");
        Assert.True(Springs);
    }

    [Fact]
    public void Mag_rims_work_only_inside_the_magnetic_zone_and_end_on_leaving_it()
    {
        // Fire3 outside the zone leaves magRims off.
        Do("load Level1", "run 0.2", "press Fire3", "step 2");
        Assert.False(CarController.magRims);
        // The zone is entered twice, so one leave below keeps useMagRims on and only the second
        // clears it; entries and exits are counted rather than kept as a single flag.
        Do("touch \"Magnetic Zone\" Player", "touch \"Magnetic Zone\" Player", "press Fire3", "run 0.5");
        Assert.True(CarController.magRims);
        // With mag rims on, gravity is off and the car is rolled 180° about z, so a jump pushes it
        // down, giving y velocity -18.
        Assert.False(Car.rigidbody.useGravity);
        Assert.Equal(180f, Car.transform.eulerAngles.z, 1);
        Do("press Jump", "step");
        Assert.Equal(-18f, Velocity.y, 3);
        Do("leave \"Magnetic Zone\" Player");
        Assert.True(Controller.useMagRims);
        // After the last leave and half a second, rims, gravity and the 0° roll are all restored.
        Do("leave \"Magnetic Zone\" Player", "run 0.5");
        Assert.False(Controller.useMagRims);
        Assert.False(CarController.magRims);
        Assert.True(Car.rigidbody.useGravity);
        Assert.Equal(0f, Car.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void Damage_flashes_and_fills_the_bar_the_shield_absorbs_first_and_zero_health_kills()
    {
        // 30 damage from 100 leaves 70, and the bar shows 70 / 100 = 0.7; the body flashes pure
        // red, then returns to its normal colour within 0.2 s.
        Do("load Level1", "run 0.2", "send Player TakeDamage 30", "step");
        Assert.Equal(70f, PlayerStats.curHealth);
        Assert.Equal(0.7f, Host.Find(Hud + "Health Bar").GetComponent<UISlider>().sliderValue, 3);
        Assert.Equal(new Color(1, 0, 0), Host.Find("Player/Player Car/Car_Body").renderer.material.color);
        Do("run 0.2");
        Assert.Equal(new Color(0.2f, 0.4f, 0.9f), Host.Find("Player/Player Car/Car_Body").renderer.material.color);
        // 70 - 56 = 14, then 14 - 1 = 13; LowHealth plays once over both hits, not on each hit.
        var output = Do("send Player TakeDamage 56", "step", "send Player TakeDamage 1", "step");
        Assert.Equal(1, Count(output, "sound: play LowHealth"));
        // A 30 shield absorbs 20 in full, leaving shield 10 and health 13; the next 15 uses up the
        // last 10 and passes 5 on, giving 13 - 5 = 8 and deactivating the shield; the 3 after that
        // goes straight to health, 8 - 3 = 5.
        Do("active Player/Shield on", "set Player PlayerStats.curShield 30", "send Player TakeShieldDamage 20");
        Assert.Equal(13f, PlayerStats.curHealth);
        Assert.Equal(10f, PlayerStats.curShield);
        Do("send Player TakeShieldDamage 15");
        Assert.Equal(8f, PlayerStats.curHealth);
        Assert.False(Host.Find("Player").transform.Find("Shield").gameObject.activeSelf);
        Do("send Player TakeShieldDamage 3");
        Assert.Equal(5f, PlayerStats.curHealth);
        // Health set above the maximum is clamped back to 100 within a step.
        Do("set Player PlayerStats.curHealth 150", "step");
        Assert.Equal(100f, PlayerStats.curHealth);
        // 5 - 10 is clamped to 0 rather than -5, and the second hit while dead does not replay the
        // death sound.
        output = Do("set Player PlayerStats.curHealth 5", "send Player TakeDamage 10", "step", "send Player TakeDamage 10");
        Assert.True(CarController.playerDead);
        Assert.Equal(0f, PlayerStats.curHealth);
        Assert.Equal(1, Count(output, "sound: play PlayerDeath"));
    }

    [Fact]
    public void The_killzone_kills_once_and_the_car_respawns_whole_at_the_spawn_three_seconds_later()
    {
        // Entering the boss arena, changing the ammo text, taking damage and hiding the gun icon
        // set up state that the respawn must undo; the killzone is touched twice yet gives one
        // death sound and one death effect.
        var output = Do("load Level1", "run 0.2", "move Player 1196 112", "touch Player BossArenaController", "run 0.5",
            "set \"" + Hud + "Ammo Text\" UILabel.text 12", "send Player TakeDamage 40",
            "active \"" + Hud + "Weapon Icons/Regular Gun Icon\" off",
            "move Player 500 -28", "touch Killzone Player", "touch Killzone Player", "run 0.1", "list");
        Assert.Equal(1, Count(output, "sound: play PlayerDeath"));
        Assert.Equal(1, Count(output, "Player Death Effect(Clone)"));
        // During death the "list" output shows the car model and the gun inactive.
        Assert.Contains("  Player Car (inactive)", output);
        Assert.Contains("  Regular Gun (inactive)", output);
        // At 2.6 s after the kill the player is still dead, and by 3.1 s they are alive again.
        Do("run 2.5");
        Assert.True(CarController.playerDead);
        Do("run 0.5");
        Assert.False(CarController.playerDead);
        // Everything changed before the death is reset: spawn position (0, 2, 0), full health and
        // bar, gun, car and icon back, the ammo text reset, the camera back at x 0 and the arena
        // entry flag cleared.
        Assert.Equal(new Vector3(0, 2, 0), Car.transform.position);
        Assert.Equal(100f, PlayerStats.curHealth);
        Assert.Equal(1f, Host.Find(Hud + "Health Bar").GetComponent<UISlider>().sliderValue);
        Assert.NotNull(Host.Find("Player/Regular Gun"));
        Assert.NotNull(Host.Find("Player/Player Car"));
        Assert.NotNull(Host.Find(Hud + "Weapon Icons/Regular Gun Icon"));
        Assert.Equal("><", Host.Find(Hud + "Ammo Text").GetComponent<UILabel>().text);
        Assert.Equal(0f, Host.Find("Main Camera").transform.position.x, 1);
        Assert.False(Host.Find("BossArenaController").GetComponent<BossArena>().enteredArena);
    }

    // A Regular Gun bullet into Target under the damage powerup, then after it.
    [Fact]
    public void Amplify_damage_multiplies_bullet_damage_until_its_time_runs_out()
    {
        var output = Do("load Level1", "run 0.2", "set Player PlayerStats.damagePowerup true", "set Player PlayerStats.damageModifier 1.5",
            "press Fire1", "step 2", "touch \"Bullet(Clone)\" Target", "step");
        // 25 x 1.5 floored takes 37 of Target's 100; the bullet goes back to the pool.
        Assert.Contains("log: 63", output);
        Assert.Null(Host.Find("Bullet(Clone)"));
        // The powerup ends with its sound when its time runs out, and a bullet deals 25 again.
        Do("set Player PlayerStats.countDown 0.5", "run 0.4");
        Assert.True(PlayerStats.damagePowerup);
        // A further 0.2 s brings the total to 0.6 s, past 0.5, so the powerup has ended; the next
        // bullet takes 63 - 25 = 38.
        output = Do("run 0.2", "press Fire1", "step 2", "touch \"Bullet(Clone)\" Target");
        Assert.Contains("sound: play AmplifyDamageEnd", output);
        Assert.False(PlayerStats.damagePowerup);
        Assert.Contains("log: 38", output);
        // Both shots were the one pooled bullet.
        Assert.Single(Host.Roots(), t => t.name == "Bullet(Clone)");
    }

    [Fact]
    public void A_moving_platform_carries_the_car_and_slime_halves_its_speed_for_a_second()
    {
        // Touching the elevator parents the car to it, which carries the car to y 7.7 within a
        // second; the springs are off while it rides.
        var output = Do("load Level1", "run 0.2", "move Player 400 1", "touch Elevator Player", "run 1");
        Assert.Contains("log: Parented", output);
        Assert.Equal("Elevator", Car.transform.parent.name);
        Assert.Equal(7.7f, Car.transform.position.y, 1);
        Assert.False(Springs);
        // After leaving, the car is unparented and its springs are back, and within 4.3 s the
        // elevator plays its stop sound and is back at y 0.
        output = Do("leave Elevator Player", "run 4.3");
        Assert.Contains("log: Unparented", output);
        Assert.Null(Car.transform.parent);
        Assert.True(Springs);
        Assert.Contains("sound: play ElevatorStop", output);
        Assert.Equal(0f, Host.Find("Elevator").transform.position.y, 3);

        // Slime halves full input speed from 6 to 3 and tints the wheels with slimedColor; by 1.1
        // s the speed is 6 again and the body colour is normal.
        Do("touch Player Slime", "axis Horizontal 1", "run 0.5");
        Assert.Equal(3f, Velocity.x, 3);
        Assert.Equal(Controller.slimedColor, Host.Find("Player/Player Car/Wheels/FrontLeftWheel").renderer.material.color);
        Do("run 0.6");
        Assert.Equal(6f, Velocity.x, 3);
        Assert.Equal(new Color(0.2f, 0.4f, 0.9f), Host.Find("Player/Player Car/Car_Body").renderer.material.color);
    }

    static PlatformerController Walker { get { return Host.Find("Platformer").GetComponent<PlatformerController>(); } }
    /// <summary>
    /// Height above 1.75, the y that OnDeath restores to the walker.
    /// </summary>
    static float Height { get { return Walker.transform.position.y - 1.75f; } }

    [Fact]
    public void The_platformer_walks_runs_jumps_to_its_apex_lands_and_respawns_on_death()
    {
        // Speeds and positions are ranges because the walker accelerates: after one second of
        // walking, speed is close to 4 and x has moved from 20 to 23–24, facing 90°; sprinting
        // doubles speed to about 8.
        Do("load Level1", "run 0.2", "set Platformer PlatformerController.enabled true", "axis Horizontal 1", "run 1");
        Assert.InRange(Walker.movement.speed, 3.9f, 4f);
        Assert.InRange(Walker.transform.position.x, 23f, 24f);
        Assert.Equal(90f, Walker.transform.eulerAngles.y, 0);
        Do("hold Sprint", "run 1");
        Assert.InRange(Walker.movement.speed, 7.9f, 8f);
        // A jump sets jumping and starts the dust emitter; half a second airborne reaches the apex
        // and stops the dust, and landing clears jumping.
        Do("release Sprint", "axis Horizontal 0", "press Jump", "step 2");
        Assert.True(Walker.jump.jumping);
        Assert.True(Host.Find("Platformer/Jump Dust").particleEmitter.emit);
        Do("ground Platformer off", "run 0.5");
        Assert.True(Walker.jump.reachedApex);
        Assert.False(Host.Find("Platformer/Jump Dust").particleEmitter.emit);
        Do("ground Platformer on", "step");
        Assert.False(Walker.jump.jumping);
        // OnDeath puts the walker back at (20, 1.75, 0) with zero speed.
        Do("send Platformer OnDeath", "step");
        Assert.Equal(new Vector3(20, 1.75f, 0), Walker.transform.position);
        Assert.Equal(0f, Walker.movement.speed);
    }

    [Fact]
    public void The_platformer_double_jumps_once_buffers_a_late_press_and_rises_higher_while_jump_is_held()
    {
        // A second press four steps after the first double jumps, giving vertical speed 5.9–6.4;
        // the third press finds the double jump spent.
        Do("load Level1", "run 0.2", "set Platformer PlatformerController.enabled true", "press Jump", "step 4", "press Jump", "step 2");
        Assert.InRange(Walker.movement.verticalSpeed, 5.9f, 6.4f);
        Do("step 10", "press Jump", "step 1");
        Assert.InRange(Walker.movement.verticalSpeed, 2f, 3f);
        Do("step 10");
        Assert.InRange(Walker.jump.lastStartHeight - 1.75f, 1.3f, 1.6f);
        Assert.True(Walker.jump.jumping);
        // After a respawn a tapped jump peaks about 1 above spawn over a second, while a held jump
        // reaches about 2.
        Do("run 1", "send Platformer OnDeath", "press Jump", "run 1");
        Assert.InRange(Height, 0.9f, 1.1f);
        Do("send Platformer OnDeath", "hold Jump", "run 1");
        Assert.InRange(Height, 1.9f, 2.1f);
    }

    [Fact]
    public void The_platformer_out_of_control_ignores_input_but_falls_at_its_capped_speed()
    {
        // With control off, axis input and a jump press leave the walker at the spawn point.
        Do("load Level1", "run 0.2", "set Platformer PlatformerController.enabled true", "send Platformer SetControllable false",
            "axis Horizontal 1", "press Jump", "run 0.5");
        Assert.Equal(new Vector3(20, 1.75f, 0), Walker.transform.position);
        // Falling for a second ends at exactly -10 vertical speed, the cap, with no horizontal
        // drift.
        Do("ground Platformer off", "run 1");
        Assert.Equal(-10f, Walker.movement.verticalSpeed);
        Assert.Equal(20f, Walker.transform.position.x);
    }

    [Fact]
    public void The_platformer_is_carried_by_the_platform_it_stands_on()
    {
        // While grounded on the platform, moving the platform to (22, 1.5) moves the walker with
        // it to (22, 2.25).
        Do("load Level1", "run 0.2", "set Platformer PlatformerController.enabled true", "ground Platformer on \"Platformer Platform\"",
            "step 2", "move \"Platformer Platform\" 22 1.5", "step");
        Assert.Equal(new Vector3(22, 2.25f, 0), Walker.transform.position);
        // Once it is grounded on plain ground again, moving the platform back leaves the walker at
        // x 22.
        Do("ground Platformer on", "step 2", "move \"Platformer Platform\" 20 1", "step");
        Assert.Equal(22f, Walker.transform.position.x);
    }
}
