// Pickups and ItemSystem, HUD and tips, score and killstreak, loot.
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>
/// Every test starts with Level, which loads Level1 and steps once. Most pickups are then collected
/// with a touch followed by a step.
/// </summary>
public class PickupTests : GameTest
{
    /// <summary>
    /// Host.Find is used here rather than GameObject.Find; the Null checks rely on it giving null
    /// for objects that are not there.
    /// </summary>
    static GameObject O(string path) { return Host.Find(path); }
    /// <summary>
    /// Items is looked up on every use, so it always reads the current component on the player.
    /// </summary>
    static ItemSystem Items { get { return O("Player").GetComponent<ItemSystem>(); } }
    static string AmmoText { get { return O("UI Root (3D)/Camera/Panel/TopLeftAnchor/Ammo Text").GetComponent<UILabel>().text; } }
    /// <summary>
    /// Drops lists active root items lying between x 65 and x 80, the span around the loot spitter
    /// at x 70 where loot lands.
    /// </summary>
    static string[] Drops() { return Host.Roots().Where(t => t.gameObject.activeSelf && t.GetComponent<Item>() != null && t.position.x > 65 && t.position.x < 80).Select(t => t.name).ToArray(); }

    string Level() { return Do("load Level1", "step"); }

    [Fact]
    public void Weapon_pickup_switches_guns_hides_the_flashes_fills_ammo_shows_its_icon_and_goes_back_to_the_pool()
    {
        Level();
        var pickup = O("Spreader Pickup");
        // Firing once before the pickup makes the Regular Gun's muzzle flash appear, so the switch
        // is seen to hide it.
        Do("press Fire1", "step");
        Assert.NotNull(O("Player/Regular Gun/bulletSpawn/Muzzle Flash"));
        var output = Do("touch Player \"Spreader Pickup\"", "step");
        Assert.Contains("sound: play PickupWeapon", output);
        Assert.False(O("Player").transform.Find("Regular Gun").gameObject.activeSelf);
        Assert.False(O("Player").transform.Find("Regular Gun/bulletSpawn/Muzzle Flash").gameObject.activeSelf);
        var gun = GameObject.FindWithTag("PrimaryWeapon").GetComponent<Ammo>();
        Assert.Equal("Spreader", gun.name);
        // The ammo label shows two digits, so a maximum of 8 would read "08".
        Assert.Equal(gun.maxAmmo.ToString("D2"), AmmoText);
        Assert.NotNull(O("Spreader Icon"));
        Assert.Null(O("Regular Gun Icon"));
        Assert.False(pickup.activeSelf);
        // The collected pickup is both inactive and no longer counted as spawned in the Powerups
        // pool.
        Assert.False(PoolManager.Pools["Powerups"].IsSpawned(pickup.transform));

        // From the Spreader its three flashes go off; the chain gun comes on with its icon.
        Do("press Fire1", "step");
        Assert.NotNull(O("Player/Spreader/bulletSpawn3/Muzzle Flash"));
        Do("touch Player \"Chain Gun Pickup\"", "step");
        Assert.False(O("Player").transform.Find("Spreader/bulletSpawn3/Muzzle Flash").gameObject.activeSelf);
        Assert.False(O("Player").transform.Find("Spreader").gameObject.activeSelf);
        Assert.Equal("Chain Gun", GameObject.FindWithTag("PrimaryWeapon").name);
        Assert.NotNull(O("Chain Gun Icon"));
        Assert.Null(O("Spreader Icon"));
        // Each weapon pickup counts once, so two weapons give 2 for both the weapon count and the
        // total.
        Assert.Equal(2, Items.weapon);
        Assert.Equal(2, Items.itemTotal);
    }

    [Fact]
    public void E_tank_is_left_at_full_health_and_below_it_heals_25_and_is_counted_and_despawned()
    {
        Level();
        var etank = O("E-tank");
        // At full health the E-tank is left in place and not counted.
        Do("touch Player E-tank", "step");
        Assert.True(etank.activeSelf);
        Assert.Equal(0, Items.consumable);

        // Setting health to 10 and stepping starts the low-health sound. The pickup then stops it
        // and heals 25, giving 35, which the bar shows as 35 / 100 = 0.35.
        var output = Do("set Player PlayerStats.curHealth 10", "step", "touch Player E-tank", "step");
        Assert.Contains("sound: play LowHealth", output);
        Assert.Contains("sound: stop LowHealth", output);
        Assert.Contains("sound: play PickupHealth", output);
        Assert.Equal(35f, PlayerStats.curHealth);
        Assert.Equal(0.35f, O("Health Bar").GetComponent<UISlider>().sliderValue, 3);
        Assert.False(O("Player").GetComponent<PlayerStats>().isLowHealth);
        Assert.True(O("Player").transform.Find("Health Pickup Effect").gameObject.activeSelf);
        Assert.False(etank.activeSelf);
        Assert.Equal(1, Items.consumable);
        Assert.Equal(1, Items.itemTotal);
        // Near full it heals up to the max, never past it.
        Do("set Player PlayerStats.curHealth 90", "active E-tank on", "touch Player E-tank");
        Assert.Equal(100f, PlayerStats.curHealth);
    }

    [Fact]
    public void Ammo_pickup_refills_a_gun_but_not_the_Regular_Gun_and_is_used_up_either_way()
    {
        Level();
        var first = O("Ammo Pickup");
        // With the Regular Gun nothing changes: every gun's ammo and the text keep values set here,
        // which a refill or a new text would overwrite.
        var guns = new[] { "Regular Gun", "Spreader", "Chain Gun", "High Explosives Gun" };
        // All four guns and the label are set to 7 and "12" in one command list, so a refill or a
        // relabel would show as a change.
        Do(guns.Select(g => "set \"Player/" + g + "\" Ammo.curAmmo 7").Append("set \"UI Root (3D)/Camera/Panel/TopLeftAnchor/Ammo Text\" UILabel.text 12").ToArray());
        var output = Do("touch Player \"Ammo Pickup\"", "step");
        Assert.Contains("sound: play PickupAmmo", output);
        Assert.All(guns, g => Assert.Equal(7, O("Player").transform.Find(g).GetComponent<Ammo>().curAmmo));
        Assert.Equal("12", AmmoText);
        Assert.False(O("Player").transform.Find("Ammo Pickup Effect").gameObject.activeSelf);
        Assert.False(first.activeSelf);
        Assert.False(PoolManager.Pools["Powerups"].IsSpawned(first.transform));

        // After the chain gun pickup its ammo is set to 7, below the maximum, so the second ammo
        // pickup visibly refills it.
        Do("touch Player \"Chain Gun Pickup\"", "step", "set \"Player/Chain Gun\" Ammo.curAmmo 7", "touch Player \"Ammo Pickup\"", "step");
        var gun = O("Player/Chain Gun").GetComponent<Ammo>();
        Assert.Equal(gun.maxAmmo, gun.curAmmo);
        Assert.Equal(gun.maxAmmo.ToString("D2"), AmmoText);
        Assert.True(O("Player").transform.Find("Ammo Pickup Effect").gameObject.activeSelf);
        // Only the chain gun pickup counts toward the total; neither ammo pickup does.
        Assert.Equal(1, Items.itemTotal);
    }

    [Fact]
    public void Amplify_damage_shield_and_trophy_are_counted_and_destroyed()
    {
        Level();
        var pickups = new[] { O("Amplify Damage"), O("Shield Pickup"), O("Trophy") };
        // The shield starts at 20, so reaching 100 shows the shield pickup filling it.
        var output = Do("set Player PlayerStats.curShield 20", "touch Player \"Amplify Damage\"", "touch Player \"Shield Pickup\"", "touch Player Trophy", "step");
        Assert.Contains("sound: play PickupAmplifyDamage", output);
        Assert.True(PlayerStats.damagePowerup);
        Assert.True(PlayerStats.activeShield);
        Assert.Equal(100f, PlayerStats.curShield);
        Assert.NotNull(O("Player/Shield"));
        Assert.Equal(2, Items.powerup);
        Assert.Equal(1, Items.trophy);
        Assert.Equal(3, Items.itemTotal);
        // Unity's == reports the destroyed pickups as null; Assert.Null would not see that.
        Assert.All(pickups, p => Assert.True(p == null));
    }

    [Fact]
    public void Collectibles_are_counted_once_show_their_tip_once_hide_and_go_3_s_later()
    {
        Level();
        var coin = O("Coin");
        // The coin is touched twice before the step. "audio" lists the music state, showing it
        // paused while the tip is open.
        var output = Do("touch Player Coin", "touch Player Coin", "step", "audio");
        Assert.Contains("sound: play Coins", output);
        Assert.Contains("music LevelMusic1 (paused)", output);
        Assert.Equal(1, Items.collectibleCommon);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(PauseMenu.paused);
        Assert.NotNull(O("UI Root (2D)/Tips/Coins Tip"));
        Assert.False(coin.renderer.enabled);
        Assert.False(coin.collider.enabled);
        Assert.False(coin.transform.Find("Gem2").gameObject.activeSelf);
        Assert.False(coin.transform.Find("Collectible Sparkle").particleEmitter.emit);

        // CloseWindow resumes the game, and 2.9 s later the coin still exists. The extra 0.2 s
        // brings it past 3 s, when it is destroyed.
        Do("send \"UI Root (2D)\" CloseWindow", "run 2.9");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(PauseMenu.paused);
        Assert.Null(O("UI Root (2D)/Tips"));
        Assert.True(coin != null);
        Do("run 0.2");
        Assert.True(coin == null);

        // A tip already seen is not shown again; the rare kind has no sparkle.
        output = Do("set \"UI Root (2D)\" Tips.uncommonFlag true", "touch Player Relic", "touch Player Tablet", "step");
        Assert.Contains("sound: play Chant", output);
        Assert.DoesNotContain("exception", output);
        Assert.Null(O("Relics Tip"));
        Assert.NotNull(O("Tablets Tip"));
        Assert.Equal(1, Items.collectibleUncommon);
        Assert.Equal(1, Items.collectibleRare);
        Assert.Equal(3, Items.itemTotal);
    }

    [Fact]
    public void Hints_show_while_the_car_is_inside_and_fps_shows_each_second()
    {
        Level();
        Do("run 1.1");
        // The pattern accepts 16.x or 17.x ms and 60.xx or 61.xx FPS after the first full second.
        Assert.Matches(@"^1[67]\.\dms 6[01]\.\d\dFPS$", O("FPS Display").guiText.text);

        Assert.Contains("Label \"Health pickups will heal you.\"", Do("touch Player \"Health Hint\"", "step", "gui"));
        Assert.DoesNotContain("Hint!", Do("leave Player \"Health Hint\"", "step", "gui"));
        // A non-player object entering a hint trigger shows nothing.
        Assert.DoesNotContain("Hint!", Do("touch \"Loot Spitter 1\" \"Weapon Hint\"", "step", "gui"));
    }

    [Fact]
    public void First_pickup_popup_shows_once_per_rarity_until_its_time_runs_out()
    {
        Level();
        // The countdown is set to 1 after the window closes, so the popup is timed from then.
        Do("touch Player Coin", "step", "send \"UI Root (2D)\" CloseWindow", "set Player _FirstPickups.countDown 1");
        Assert.Contains("Box \"Common Collectible Found!\"", Do("run 0.9", "gui"));
        // At 1.1 s the one-second countdown has run out, so the popup is gone.
        Assert.DoesNotContain("Found!", Do("run 0.2", "gui"));
        // A second common collectible does not bring the popup back; a new rarity does.
        Assert.DoesNotContain("Found!", Do("touch Player Coin", "step", "gui"));
        Assert.Contains("Box \"Uncommon Collectible Found!\"", Do("touch Player Relic", "step", "send \"UI Root (2D)\" CloseWindow", "step", "gui"));
    }

    [Fact]
    public void Kills_add_points_doubled_in_a_killstreak_that_each_kill_refills()
    {
        Level();
        // The first kill scores 10 and starts a one-second streak.
        Do("set Player Score.killstreakDuration 1", "send \"Loot Spitter 1\" TakeDamage 100", "step");
        var score = O("Player").GetComponent<Score>();
        Assert.Equal(10, score.score);
        Assert.True(score.killstreakActive);
        Do("run 0.7", "send \"Loot Spitter 2\" TakeDamage 100", "step");
        // The second kill, 0.7 s later, is worth double: 10 + 20 = 30.
        Assert.Equal(30, score.score);
        Assert.Equal("30", O("Score Text").GetComponent<UILabel>().text);
        Do("run 0.7");
        // At 1.4 s after the first kill the streak is still on, because the second kill restarted
        // it.
        Assert.True(score.killstreakActive);
        Do("run 0.4");
        // 1.1 s after the second kill the streak has run out.
        Assert.False(score.killstreakActive);
    }

    [Fact]
    public void Loot_for_the_Regular_Gun_at_full_health_is_the_boosted_weapon_thrown_from_the_pool_above_the_enemy()
    {
        Level();
        var pooled = O("Spreader Pickup");
        // With the Spreader emptied to 0 and a step run, the player is back on the Regular Gun.
        Do("touch Player \"Spreader Pickup\"", "step", "set Player/Spreader Ammo.curAmmo 0", "step");
        Assert.Equal("Regular Gun", GameObject.FindWithTag("PrimaryWeapon").name);

        Do("set \"Loot Spitter 1\" LootTable.lootDropChance 100", "send \"Loot Spitter 1\" TakeDamage 100", "step");
        // The drop is the same pooled pickup object collected earlier, made active again rather
        // than copied.
        Assert.True(pooled.activeSelf);
        Assert.Equal(new Vector3(70, 3, 0), pooled.transform.position);
        Assert.Equal(new Vector3(5, 5, 0), pooled.rigidbody.velocity);
        // A drop chance of 100 forces a drop. With the Regular Gun in hand and health full, the
        // weapon entry's weight is raised from 10 to 15.
        Assert.Equal(15, O("Loot Spitter 1").GetComponent<LootTable>().lootTable[0].dropChance);
        Assert.Equal(new[] { "Spreader Pickup" }, Drops());

        // Each enemy rolls a table of its own: one's boost leaves another's odds alone, and a
        // second roll boosts from the table's own weights again.
        Do("set Spitter LootTable.lootDropChance 100", "send Spitter CalculateLoot", "send Spitter CalculateLoot");
        // Two rolls on the Spitter still leave its weapon entry at 15, not 20; the Sentry keeps
        // its own 10.
        Assert.Equal(new[] { 15, 10 }, new[] { "Spitter", "Sentry" }.Select(n => O(n).GetComponent<LootTable>().lootTable.First(e => e.loot.CompareTag("Weapon")).dropChance));
    }

    [Fact]
    public void Loot_boosts_E_tanks_at_low_health_keeps_out_ammo_and_drops_nothing_on_a_miss()
    {
        Level();
        // A drop chance of 0 leaves nothing in the drop area.
        Do("set \"Loot Spitter 2\" LootTable.lootDropChance 0", "send \"Loot Spitter 2\" TakeDamage 100", "step");
        Assert.Empty(Drops());

        Do("set Player PlayerStats.curHealth 10", "set \"Loot Spitter 1\" LootTable.lootDropChance 100", "send \"Loot Spitter 1\" TakeDamage 100", "step");
        var table = O("Loot Spitter 1").GetComponent<LootTable>().lootTable;
        // At 10 health the second entry is raised from its own 30 to 36, while the first stays at
        // 10.
        Assert.Equal(new[] { 10, 36, 60 }, table.Select(e => e.dropChance));
        var drop = Assert.Single(Drops());
        // Only these two pickups can come out of this roll.
        Assert.Contains(drop, new[] { "Spreader Pickup(Clone)", "E-tank(Clone)" });
        // Picked up in the frame it dropped in: its Start runs first, as before a physics step.
        Assert.DoesNotContain("exception:", Do("touch Player \"" + drop + "\""));
        Assert.Empty(Drops());

        // Healed, the next roll gives E-tanks their own weight back.
        Do("set Player PlayerStats.curHealth 50", "send \"Loot Spitter 1\" CalculateLoot");
        Assert.Equal(30, table[1].dropChance);
    }

    [Fact]
    public void Boss_loot_drops_under_the_beam_and_may_be_ammo_once_the_Regular_Gun_is_gone()
    {
        Level();
        Do("set Boss1 LootTable.lootDropChance 100", "send Boss1 CalculateLoot");
        var first = Host.Roots().Single(t => t.name == "Spreader Pickup(Clone)");
        // The boss's loot appears at the given point under the beam and is thrown with the same
        // (5, 5, 0) as enemy loot.
        Assert.Equal(new Vector3(1218, 128.4f, 0), first.position);
        Assert.Equal(new Vector3(5, 5, 0), first.rigidbody.velocity);

        Do("touch Player \"Spreader Pickup\"", "step");
        // With the Spreader picked up, the Regular Gun is no longer in hand; six rolls are
        // expected to include an ammo pickup.
        for (int i = 0; i < 6; i++) Do("send Boss1 CalculateLoot");
        Assert.Contains(Host.Roots(), t => t.name == "Ammo Pickup(Clone)");
    }
}
