// Level1: the player's car with its weapons and effects, "Player Spawn", "Main Camera", the two
// UI roots (HUD and tips, pause menu), the boss arena with Boss1, and the pools. The enemies,
// pickups and hazards of the jobs are placed by the partial methods in the files beside this one.
using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;

public static partial class Scenes
{
    // What the parts of Level1 hand each other.
    public sealed class Level
    {
        public GameObject player, spawn, camera, ui3D, ui2D, arenaRoot, boss;
        public CarController car;
        public PlayerStats stats;
        public BossArena arena;
        public Transform bullet, casing, platform;
        public GameObject curtain;
        public readonly List<GameObject> prefabs = new List<GameObject>();
    }

    static partial void PlacePlayerJobs(Level l);
    static partial void PlaceWeapons(Level l);
    static partial void PlacePickups(Level l);
    static partial void PlaceEnemies(Level l);
    static partial void PlaceBoss(Level l);
    static partial void PlaceHazards(Level l);
    static partial void PlaceFrontEnd(Level l);

    // An object kept out of the scene, for Instantiate and the pools to copy.
    static GameObject Prefab(string name, Level l)
    {
        var go = Host.Prefab(new GameObject(name));
        l.prefabs.Add(go);
        return go;
    }

    static void Level1()
    {
        var l = new Level();
        l.spawn = At(Obj("Player Spawn"), 0, 2);
        Player(l);
        l.camera = At(Obj("Main Camera", null, "MainCamera"), 0, 5, -20);
        With<Camera>(l.camera);
        With<MainCamera>(l.camera);
        Ui3D(l);
        Ui2D(l);
        Arena(l);
        PlacePlayerJobs(l);
        PlaceWeapons(l);
        PlacePickups(l);
        PlaceEnemies(l);
        PlaceBoss(l);
        PlaceHazards(l);
        PlaceFrontEnd(l);
    }

    static void Player(Level l)
    {
        var p = l.player = At(Obj("Player", null, "Player"), 0, 2);
        var body = With<Rigidbody>(p);
        body.drag = 4;
        Box(p, 3, 1.5f);
        l.car = With<CarController>(p);
        l.stats = With<PlayerStats>(p);
        With<ItemSystem>(p);
        With<Score>(p);
        l.stats.damageColor = new Color(1, 0, 0);
        l.car.slimedColor = new Color(0.3f, 0.8f, 0.2f);

        var model = Obj("Player Car", p);
        Visible(Obj("Car_Body", model), new Color(0.2f, 0.4f, 0.9f));
        var wheels = Obj("Wheels", model);
        var colliders = Obj("Wheel Colliders", p);
        foreach (var side in new[] { "FrontLeft", "FrontRight", "RearLeft", "RearRight" })
        {
            var wheel = Visible(At(Obj(side + "Wheel", wheels), side.Contains("Front") ? 1.1f : -1.1f, 1.4f), Color.black);
            var clips = With<Animation>(wheel);
            foreach (var jump in new[] { "SingleJump", "DoubleJump" })
            {
                var clip = char.ToLower(side[0]) + side.Substring(1) + jump;
                clips.AddClip(new AnimationClip { name = clip, length = 0.5f }, clip);
            }
            var collider = With<WheelCollider>(Obj(side + "Wheel", colliders));
            With<WheelAlignment>(wheel).CorrespondingCollider = collider;
            if (side == "FrontLeft") l.car.FrontLeftWheel = collider;
            else if (side == "FrontRight") l.car.FrontRightWheel = collider;
            else if (side == "RearLeft") l.car.RearLeftWheel = collider;
            else l.car.RearRightWheel = collider;
        }

        l.stats.shield = Visible(Obj("Shield", p, "PlayerShield", false), new Color(0.5f, 0.8f, 1f, 0.5f));
        Box(l.stats.shield, 4, 3, true);
        With<ShieldScroll>(l.stats.shield);
        l.stats.headlights = Obj("Headlights", p);
        With<Light>(l.stats.headlights);
        l.car.healthPickupEffect = Emitter("Health Pickup Effect", p, false);
        l.car.ammoPickupEffect = Emitter("Ammo Pickup Effect", p, false);
        l.car.deathEffect = Prefab("Player Death Effect", l);
        Emitter("Explosion", l.car.deathEffect);
        l.car.doubleJumpEffect = Prefab("Double Jump Effect", l);
        Emitter("Sparks", l.car.doubleJumpEffect);

        // The bullet and casing that the guns take from the Projectiles pool.
        var bullet = Prefab("Bullet", l);
        bullet.tag = "Bullet";
        Visible(bullet, Color.white);
        With<Rigidbody>(bullet).useGravity = false;
        Box(bullet, 0.3f, 0.3f, true);
        With<Bullet>(bullet);
        l.bullet = bullet.transform;
        var casing = Prefab("Bullet Casing", l);
        Visible(casing, new Color(0.8f, 0.7f, 0.2f));
        With<Rigidbody>(casing);
        With<BulletCasing>(casing);
        l.casing = casing.transform;

        Gun(l, "Regular Gun", true, 1).regularGun = true;
    }

    // A gun the car carries: tagged PrimaryWeapon, its Ammo, and bulletSpawn children with Firearm.
    static Firearm Gun(Level l, string name, bool active, int spawns)
    {
        var gun = Obj(name, l.player, "PrimaryWeapon", active);
        var ammo = With<Ammo>(gun);
        ammo.infiniteAmmo = name == "Regular Gun";
        Firearm first = null;
        for (int i = 1; i <= spawns; i++)
        {
            var spawn = Obj(i == 1 ? "bulletSpawn" : "bulletSpawn" + i, gun);
            var fire = With<Firearm>(spawn);
            fire.projectile = l.bullet;
            fire.casing = l.casing;
            fire.casingSpawn = Obj("casingSpawn", spawn).transform;
            fire.bulletSpawn = new[] { spawn.transform };
            fire.muzzleFlash = Visible(Obj("Muzzle Flash", spawn, null, false), new Color(1, 0.8f, 0.2f));
            if (first == null) first = fire;
        }
        return first;
    }

    static void Ui3D(Level l)
    {
        var root = l.ui3D = Obj("UI Root (3D)");
        var panel = Obj("Panel", Obj("Camera", root));
        var left = Obj("TopLeftAnchor", panel);
        With<UILabel>(Obj("Ammo Text", left)).text = "><";
        l.stats.healthBar = With<UISlider>(Obj("Health Bar", left)).gameObject;
        With<UILabel>(Obj("Score Text", Obj("TopRightAnchor", panel))).text = "0";
        var hud = With<HUD>(root);
        var icons = Obj("Weapon Icons", left);
        hud.regularGunHUD = Obj("Regular Gun Icon", icons);
        hud.strongGunHUD = Obj("Strong Gun Icon", icons, null, false);
        hud.laserGunHUD = Obj("Laser Gun Icon", icons, null, false);
        hud.chainGunHUD = Obj("Chain Gun Icon", icons, null, false);
        hud.spreaderGunHUD = Obj("Spreader Icon", icons, null, false);
        hud.highExplosiveGunHUD = Obj("High Explosives Gun Icon", icons, null, false);
    }

    static void Ui2D(Level l)
    {
        var root = l.ui2D = Obj("UI Root (2D)");
        var tips = With<Tips>(root);
        tips.tipsHUD = Obj("Tips", root, null, false);
        tips.coinsHUD = Obj("Coins Tip", tips.tipsHUD, null, false);
        tips.relicsHUD = Obj("Relics Tip", tips.tipsHUD, null, false);
        tips.tabletsHUD = Obj("Tablets Tip", tips.tipsHUD, null, false);
        l.curtain = Curtain(root, false);

        var pauseRoot = Obj("Pause Menu", root);
        With<UICamera>(Obj("Camera", pauseRoot));
        var pause = With<PauseMenu>(pauseRoot);
        pause.pauseMenu = Obj("Panel", pauseRoot, null, false);
        var p = Panels(pause.pauseMenu);
        pause.mainMenu = p.main; pause.logbook = p.logbook; pause.optionsMenu = p.options;
        pause.audioMenu = p.audio; pause.videoMenu = p.video;
        pause.audioOptions = p.audioOptions; pause.videoOptions = p.videoOptions;
        pause.tipsHUD = tips.tipsHUD;
        pause.cursorTexture = new Texture2D { name = "Cursor" };
    }

    // The boss arena at the end of the level: its trigger, the walls either side, gates, beams,
    // messages, the boss health bar, and Boss1 with its model, platforms and effects.
    static void Arena(Level l)
    {
        var root = l.arenaRoot = Obj("Boss Arena");
        var controller = At(Obj("BossArenaController", root), 1195, 112);
        Box(controller, 2, 10, true);
        var arena = l.arena = With<BossArena>(controller);
        foreach (var wall in new[] { "LeftCollider", "RightCollider" })
        {
            var go = At(Obj(wall, root, "StopEnemyTrigger"), wall == "LeftCollider" ? 1200 : 1238, 110);
            Box(go, 1, 10, true);
        }
        arena.frontGate = At(Visible(Obj("Front Gate", root), new Color(0.5f, 0.5f, 0.5f)), 1197, 122.3f);
        arena.backGate = At(Visible(Obj("Back Gate", root), new Color(0.5f, 0.5f, 0.5f)), 1240, 107);
        arena.spaceshipBeam = At(Obj("Spaceship Beam", root, null, false), 1218, 132);
        arena.teleportBeam = At(Emitter("Teleport Beam", root), 1218, 108);
        arena.teleportBeam.particleEmitter.emit = false;
        var messages = Obj("Messages", l.ui3D);
        arena.defeatedMessage = Obj("Defeated Message", messages, null, false);
        arena.paymentMessage = Obj("Payment Message", messages, null, false);
        arena.upgradesMessage = With<UILabel>(Obj("Upgrades Message", messages));
        arena.bossHealthBar = Obj("Boss Health Bar", messages, null, false);
        var bossBar = With<UISlider>(Obj("Bar", arena.bossHealthBar));

        var platform = Prefab("Boss Platform", l);
        platform.tag = "Platform";
        Box(Visible(Obj("Top", platform), new Color(0.5f, 0.5f, 0.5f)), 4, 0.5f);
        l.platform = platform.transform;
        arena.platform = l.platform;

        var boss = l.boss = At(Obj("Boss1", null, "Enemy"), 1236, 108);
        With<Rigidbody>(boss).useGravity = false;
        Box(boss, 6, 4);
        var stats = With<EnemyStats>(boss);
        stats.boss1 = true;
        stats.maxEnemyHealth = stats.curEnemyHealth = 1000;
        stats.points = 1000;
        stats.healthBar = bossBar.gameObject;
        stats.damageColor = new Color(1, 0, 0);
        var loot = With<LootTable>(boss);
        loot.boss = true;
        loot.lootTable = new LootTableData[0];
        var boss1 = With<Boss1>(boss);
        var model = Obj("Boss1Model", boss);
        With<Animation>(model);
        Visible(Obj("Cube_010", model), new Color(0.5f, 0.3f, 0.2f));
        boss1.enrageColor = new Color(0.9f, 0.1f, 0.1f);
        boss1.platform = l.platform;
        boss1.damageCollider = Obj("Damage Collider", boss, null, false);
        Box(boss1.damageCollider, 6, 4, true);
        boss1.leftSteam = Emitter("Left Steam", boss);
        boss1.rightSteam = Emitter("Right Steam", boss);
        boss1.leftPawDust = Emitter("Left Paw Dust", boss);
        boss1.rightPawDust = Emitter("Right Paw Dust", boss);
        boss1.dazedEffect = Obj("Dazed Effect", boss, null, false);
        boss1.platformEffect = Prefab("Platform Smash Effect", l);
        var platforms = Obj("Platforms", root);
        var positions = new[] { 1204f, 1210f, 1216f, 1222f, 1228f, 1234f };
        boss1.platforms = new Transform[positions.Length];
        for (int i = 0; i < positions.Length; i++)
            boss1.platforms[i] = At(Obj("Platform Position " + (i + 1), platforms), positions[i], i % 2 == 0 ? 113 : 117).transform;
    }
}
