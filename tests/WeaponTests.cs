// Guns, bullets, rockets and missiles, mines and torpedoes, explosions, in Level1.
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class WeaponTests : GameTest
{
    /// <summary>
    /// Quoted because the path has spaces; used with "show", whose output holds a text = "..." line
    /// for the label.
    /// </summary>
    const string AmmoText = "\"UI Root (3D)/Camera/Panel/TopLeftAnchor/Ammo Text\"";

    /// <summary>
    /// Counts only active root objects with the name, so pooled objects that are deactivated rather
    /// than destroyed are not counted.
    /// </summary>
    static int Active(string name) { return Host.Roots().Count(t => t.name == name && t.gameObject.activeSelf); }
    /// <summary>
    /// The tests read a null result as the object being switched off or gone, as with the Spreader
    /// after it falls back.
    /// </summary>
    static GameObject Find(string path) { return GameObject.Find(path); }
    /// <summary>
    /// Target starts at 100, so damage is read as 100 minus this value.
    /// </summary>
    static float Health() { return Find("Target").GetComponent<EnemyStats>().curEnemyHealth; }

    [Fact]
    public void Spreader_fires_three_at_its_rate_counts_ammo_and_falls_back_to_the_regular_gun()
    {
        // One press fires three bullets and three casings at once, with the RevolverFire sound and
        // the third muzzle flash; the first bullet faces 90° and moves toward +x.
        var output = Do("load Level1", "active \"Player/Regular Gun\" off", "active Player/Spreader on", "step",
            "press Fire1", "step", "show " + AmmoText);
        Assert.Equal(3, Active("Bullet(Clone)"));
        Assert.Equal(3, Active("Bullet Casing(Clone)"));
        Assert.Contains("sound: play RevolverFire", output);
        Assert.Contains("text = \"19\"", output);
        Assert.True(Find("Player/Spreader/bulletSpawn3/Muzzle Flash").activeSelf);
        var bullet = Host.Roots().First(t => t.name == "Bullet(Clone)");
        Assert.Equal(90f, bullet.eulerAngles.y, 1);
        Assert.True(bullet.rigidbody.velocity.x > 0);

        // A second press 0.2 s later fires nothing and the muzzle flash is off, so the spreader's
        // delay between shots is over 0.2 s.
        output = Do("run 0.2", "press Fire1", "step");
        Assert.DoesNotContain("RevolverFire", output);
        Assert.Null(Find("Player/Spreader/bulletSpawn3/Muzzle Flash"));
        // At 1.5 s the casings are still moving and partly faded, with alpha between 0.1 and 0.9;
        // by 2.1 s all are inactive.
        Do("run 1.3");
        var casing = Find("Bullet Casing(Clone)");
        Assert.NotEqual(Vector3.zero, casing.rigidbody.velocity);
        Assert.InRange(casing.renderer.material.color.a, 0.1f, 0.9f);

        Do("run 0.6");
        Assert.Equal(0, Active("Bullet Casing(Clone)"));

        // Firing the last round sets the ammo text to "><" and swaps the Spreader for the Regular
        // Gun and its icon.
        output = Do("set Player/Spreader Ammo.curAmmo 1", "press Fire1", "step 2", "show " + AmmoText);
        Assert.Contains("text = \"><\"", output);
        Assert.Equal(1f, Find("Bullet Casing(Clone)").renderer.material.color.a); // reused, shown again
        Assert.NotNull(Find("Player/Regular Gun"));
        Assert.Null(Find("Player/Spreader"));
        Assert.NotNull(Find("UI Root (3D)/Camera/Panel/TopLeftAnchor/Weapon Icons/Regular Gun Icon"));
    }

    [Fact]
    public void Chain_gun_fires_from_a_random_barrel_while_held_and_spins_its_barrel()
    {
        // Holding Fire1 for 0.5 s plus 5 steps gives six MachineGunFire lines; Split yields one
        // more piece than there are matches, hence the -1.
        var output = Do("load Level1", "active \"Player/Regular Gun\" off", "active \"Player/Chain Gun\" on", "step",
            "hold Fire1", "run 0.5", "step 5");
        Assert.Equal(6, output.Split("MachineGunFire").Length - 1);
        Assert.NotEqual(0f, Find("Player/Chain Gun/Barrel").transform.eulerAngles.y);
        var barrels = Find("Player/Chain Gun/bulletSpawn").GetComponent<Firearm>().bulletSpawn.Select(b => b.position.y).ToList();
        var shots = Host.Roots().Where(t => t.name == "Bullet(Clone)").Select(b => b.position.y).ToList();
        // Every bullet's y matches some barrel's spawn point within 0.01, and more than one
        // distinct y shows that shots come from different barrels.
        Assert.All(shots, y => Assert.Contains(barrels, b => Mathf.Abs(y - b) < 0.01f));
        Assert.True(shots.Distinct().Count() > 1);
        Assert.Equal(54, Find("Player/Chain Gun").GetComponent<Ammo>().curAmmo);

        // Once the game is paused, no more shots are fired even though Fire1 is still held.
        output = Do("set \"UI Root (2D)/Pause Menu\" PauseMenu.paused true", "run 0.5");
        Assert.DoesNotContain("MachineGunFire", output);
    }

    [Fact]
    public void Bullets_damage_enemies_and_despawn_on_level_bullet_stops_and_off_screen()
    {
        // A bullet that hits Target in the frame it is fired still deals its damage: 100 - 25 =
        // 75.
        var output = Do("load Level1", "press Fire1", "step", "touch \"Bullet(Clone)\" Target", "step"); // in the frame it is fired
        Assert.Contains("log: 75", output);
        Assert.Equal(0, Active("Bullet(Clone)"));

        foreach (var stop in new[] { "Wall", "\"Bullet Stop\"" })
        {
            // A wall and a bullet stop each end the bullet; each pass waits 0.5 s before firing
            // again.
            Do("run 0.5", "press Fire1", "step 2", "touch \"Bullet(Clone)\" " + stop);
            Assert.Equal(0, Active("Bullet(Clone)"));
        }
        // A bullet whose mesh leaves the view is deactivated.
        Do("run 0.5", "press Fire1", "step 2", "unseen \"Bullet(Clone)/Tracer/Model/Mesh\"");
        Assert.Equal(0, Active("Bullet(Clone)"));
    }

    [Fact]
    public void A_deflected_bullet_turns_back_and_hits_nothing_more()
    {
        // With rotatedLeft set, bullets face 270° and move toward -x.
        Do("load Level1", "set Player CarController.rotatedLeft true", "press Fire1", "step 2");
        Assert.Equal(270f, Find("Bullet(Clone)").transform.eulerAngles.y, 1);
        Assert.True(Find("Bullet(Clone)").rigidbody.velocity.x < 0);
        // Deflecting and then touching Target in the same frame plays Ricochet and logs no damage:
        // the deflected bullet's collider is off, and it keeps a speed of 60.
        var output = Do("touch \"Bullet(Clone)\" Deflector",
            "touch \"Bullet(Clone)\" Target", "step");
        Assert.Contains("sound: play Ricochet", output);
        Assert.DoesNotContain("log:", output);
        var bullet = Find("Bullet(Clone)");
        Assert.False(bullet.collider.enabled);
        Assert.Equal(60f, bullet.rigidbody.velocity.magnitude, 1);
    }

    [Fact]
    public void Explosive_rounds_explode_on_an_enemy_and_on_level_geometry()
    {
        // The round explodes on Target, and its explosion takes 40 (100 to 60).
        var output = Do("load Level1", "active \"Player/Regular Gun\" off", "active \"Player/High Explosives Gun\" on",
            "step", "press Fire1", "step 2", "touch \"Explosive Round(Clone)\" Target", "step",
            "touch \"Grenade Explosion(Clone)\" Target", "step");
        Assert.Contains("sound: play GrenadeFire", output);
        Assert.Contains("sound: play GrenadeExplosion", output);
        Assert.Equal(60f, Health());
        Assert.Equal(0, Active("Explosive Round(Clone)"));
        // A round that hits a wall also explodes, leaving two explosions active; ammo is shown
        // with two digits, as "08".
        Do("run 0.6", "press Fire1", "step 2", "touch \"Explosive Round(Clone)\" Wall", "step");
        Assert.Equal(2, Active("Grenade Explosion(Clone)"));
        Assert.Equal("08", Find("UI Root (3D)/Camera/Panel/TopLeftAnchor/Ammo Text").GetComponent<UILabel>().text);
    }

    [Fact]
    public void Rockets_fly_up_with_a_wobble_explode_on_an_enemy_and_leave_their_trail()
    {
        // After half a second the rocket is above y 9 and still at z 0, with x off the centre line
        // by more than 0.05 because of the wobble.
        Do("load Level1", "active \"Player/Rocket Launcher\" on", "press Fire1", "step 2", "run 0.5");
        var rocket = Find("Rocket(Clone)");
        Assert.True(rocket.transform.position.y > 9);
        Assert.Equal(0f, rocket.transform.position.z, 1);
        Assert.True(Mathf.Abs(rocket.transform.position.x) > 0.05f);
        // The rocket explosion deals 50, from 100 to 50.
        var output = Do("touch \"Rocket(Clone)\" Target", "step", "touch \"Rocket Explosion(Clone)\" Target", "step");
        Assert.Contains("sound: play RocketExplosion", output);
        Assert.Contains("log: 50", output);
        Assert.Null(Find("Rocket(Clone)"));
        Assert.Equal(1, Active("Trail")); // detached, until its last particles die
        Do("run 1");
        Assert.Equal(0, Active("Trail"));

        // With mag rims, holding fire for a second launches three rockets, each rolled 180° about
        // z; one that leaves the view is removed, leaving two.
        Do("set Player CarController.magRims true", "hold Fire1", "run 1");
        var rockets = Host.Roots().Where(t => t.name == "Rocket(Clone)").ToList();
        Assert.Equal(3, rockets.Count);
        Assert.All(rockets, r => Assert.Equal(180f, r.eulerAngles.z, 1));
        Do("unseen \"Rocket(Clone)/Model\"", "step");
        Assert.Equal(2, Host.Roots().Count(t => t.name == "Rocket(Clone)"));
    }

    [Fact]
    public void Homing_missiles_turn_to_the_nearest_enemy_in_range_and_burn_out()
    {
        // With the player at x 0 the missile launches at a 270° pitch, and within a second it has
        // passed x 5 heading toward +x.
        Do("load Level1", "active \"Player/Missile Launcher\" on", "press Fire1", "step");
        Assert.Equal(270f, Find("Homing Missile(Clone)").transform.eulerAngles.x, 0);
        Do("run 1");
        var missile = Find("Homing Missile(Clone)").transform;
        Assert.True(missile.position.x > 5 && missile.forward.x > 0.9f);
        var output = Do("touch \"Homing Missile(Clone)\" Wall", "step");
        Assert.Contains("sound: play RocketExplosion", output);

        // With mag rims at x 100 it launches at a 90° pitch and drops below y 0; by 10.1 s it has
        // burned out and is gone.
        Do("move Player 100 2", "set Player CarController.magRims true", "press Fire1", "step");
        Assert.Equal(90f, Find("Homing Missile(Clone)").transform.eulerAngles.x, 0);
        Do("run 1");
        Assert.True(Find("Homing Missile(Clone)").transform.position.y < 0);
        Do("run 9.1");
        Assert.Null(Find("Homing Missile(Clone)"));
    }

    [Fact]
    public void Mines_drop_spin_and_explode_by_fuse_or_on_an_enemy()
    {
        // The mine falls pitched at about 270° while the depth charge is pitched well away from
        // that; the mine's rotation keeps changing, and its fuse fires by 3.1 s.
        var output = Do("load Level1", "active \"Player/Mine Launcher\" on", "active \"Player/Depth Charge Launcher\" on",
            "press Fire2", "step 2");
        var mine = Find("Mine(Clone)");
        Assert.True(mine.rigidbody.velocity.y < 0);
        Assert.InRange(mine.transform.eulerAngles.x, 268f, 272f);
        Assert.True(Mathf.Abs(Find("Depth Charge(Clone)").transform.eulerAngles.x - 270f) > 10f);
        var turn = mine.transform.rotation;
        Do("run 1");
        Assert.NotEqual(turn, mine.transform.rotation);
        output = Do("run 2.1");
        Assert.Contains("sound: play MineExplosion", output);
        Assert.Null(Find("Mine(Clone)"));

        // With mag rims the depth charge rises instead, and a mine touching Target explodes for
        // 50.
        output = Do("set Player CarController.magRims true", "press Fire2", "step 2",
            "touch \"Mine(Clone)\" Target", "step", "touch \"Mine Explosion(Clone)\" Target", "step");
        Assert.True(Find("Depth Charge(Clone)").rigidbody.velocity.y > 0);
        Assert.Contains("sound: play MineExplosion", output);
        Assert.Equal(50f, Health());
    }

    [Fact]
    public void Torpedoes_run_to_sea_level_then_sink_tumble_and_go_and_hit_an_enemy_above_it()
    {
        // Launched from y 30 with mag rims, after a second the torpedo is between y 16 and 25.
        Do("load Level1", "move Player 0 30", "set Player CarController.magRims true", "active \"Player/Torpedo Launcher\" on",
            "press Fire1", "step 2", "run 1");
        var torpedo = Find("Torpedo(Clone)");
        Assert.True(torpedo.transform.position.y > 16 && torpedo.transform.position.y < 25);
        // Once below y 16 it sinks at exactly -1, with its trail detached; by 4.6 s the torpedo
        // and trail are gone.
        Do("run 0.6");
        Assert.True(torpedo.transform.position.y < 16);
        Assert.Equal(-1f, torpedo.rigidbody.velocity.y);
        Assert.Equal(1, Active("Trail")); // detached
        Do("run 3");
        Assert.Null(Find("Torpedo(Clone)"));
        Assert.Equal(0, Active("Trail"));

        // Hitting Target deals 50 and leaves a detonator explosion.
        var output = Do("press Fire1", "step 2", "touch \"Torpedo(Clone)\" Target", "step");
        Assert.Contains("log: 50", output);
        Assert.Null(Find("Torpedo(Clone)"));
        Assert.NotNull(Find("Detonator Explosion(Clone)"));
    }

    [Fact]
    public void An_explosion_damages_the_first_enemy_once_times_the_modifier_and_closes_after_0_2_s()
    {
        // The same explosion touches Target twice, and health ends at 0.
        Do("load Level1", "set Player PlayerStats.damagePowerup true", "active \"Player/Rocket Launcher\" on",
            "press Fire1", "step 2", "touch \"Rocket(Clone)\" Wall", "step",
            "touch \"Rocket Explosion(Clone)\" Target", "touch \"Rocket Explosion(Clone)\" Target");
        Assert.Equal(0f, Health());
        // This explosion is touched 0.3 s after the rocket hit the wall, past its 0.2 s window.
        Do("press Fire1", "run 0.5", "touch \"Rocket(Clone)\" Wall", "run 0.3", "touch \"Rocket Explosion(Clone)\" Target");
        Assert.Equal(0f, Health());
        // Two unseen reports remove the explosion.
        Do("unseen \"Rocket Explosion(Clone)\"", "unseen \"Rocket Explosion(Clone)\"", "step");
        Assert.Null(Find("Rocket Explosion(Clone)"));
    }

    [Fact]
    public void The_explosive_barrel_spawns_a_detonator_where_it_is_hit()
    {
        // A mine hitting the barrel logs "explosion", destroys the barrel and spawns a detonator;
        // the mine is gone within a second.
        var output = Do("load Level1", "active \"Player/Mine Launcher\" on", "press Fire2", "step 2",
            "touch \"Mine(Clone)\" \"Explosive Barrel\"", "step");
        Assert.Contains("log: explosion", output);
        Assert.Null(Find("Explosive Barrel"));
        Assert.NotNull(Find("Detonator Explosion(Clone)"));
        Do("run 1");
        Assert.Null(Find("Mine(Clone)"));
    }
}
