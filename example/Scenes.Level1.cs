// Level1: the player's car with its weapons and effects, "Player Spawn", "Main Camera", the two
// UI roots (HUD and tips, pause menu), the boss arena with Boss1, and the pools. The enemies,
// pickups and hazards are placed by the partial methods in the files beside this one.
using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;

public static partial class Scenes
{
    // What the parts of Level1 hand each other.
    public sealed class Level
    {
        public GameObject player, camera, ui3D, boss;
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
        At(Obj("Player Spawn"), 0, 2);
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
        foreach (var p in l.prefabs) Host.Prefab(p); // children added since stay out of the scene too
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
        l.bullet = Shot(l, "Bullet", Color.white).transform;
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
        var root = Obj("UI Root (2D)");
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

    // The boss arena at the end of the level (x 1196 to 1242, floor at y 104): its trigger past the
    // front gate, the StopEnemyTrigger walls either side, the gates (shut at y 107, open at
    // 122.3), the beams, messages, the boss health bar, the six platforms of the Platforms pool,
    // and Boss1 with its model, colliders and effects. Its loot and camera bounds: Scenes.Boss.cs.
    static void Arena(Level l)
    {
        var root = Obj("Boss Arena");
        var controller = At(Obj("BossArenaController", root), 1200, 106);
        Box(controller, 2, 10, true);
        var arena = l.arena = With<BossArena>(controller);
        Box(At(Obj("LeftCollider", root, "StopEnemyTrigger"), 1198, 106), 1, 10, true);
        Box(At(Obj("RightCollider", root, "StopEnemyTrigger"), 1240, 106), 1, 10, true);
        arena.frontGate = At(Visible(Obj("Front Gate", root), new Color(0.5f, 0.5f, 0.5f)), 1196, 122.3f);
        Box(arena.frontGate, 2, 15);
        arena.backGate = At(Visible(Obj("Back Gate", root), new Color(0.5f, 0.5f, 0.5f)), 1242, 107);
        Box(arena.backGate, 2, 15);
        arena.spaceshipBeam = At(Visible(Obj("Spaceship Beam", root, null, false), new Color(0.6f, 0.9f, 1f, 0.5f)), 1218, 127.4f);
        arena.teleportBeam = At(Emitter("Teleport Beam", root), 1236, 106);
        arena.teleportBeam.particleEmitter.emit = false;
        var messages = Obj("Messages", l.ui3D.transform.Find("Camera/Panel").gameObject);
        arena.defeatedMessage = Obj("Defeated Message", messages, null, false);
        With<UILabel>(arena.defeatedMessage).text = "Boss defeated!";
        arena.paymentMessage = Obj("Payment Message", messages, null, false);
        With<UILabel>(arena.paymentMessage).text = "Payment received! Continue.";
        arena.upgradesMessage = With<UILabel>(Obj("Upgrades Message", messages, null, false));
        arena.bossHealthBar = Obj("Boss Health Bar", messages, null, false);
        var bossBar = With<UISlider>(Obj("Bar", arena.bossHealthBar));

        // A platform: its top, tagged Platform, is what the boss's blade meets and smashes.
        var platform = Prefab("Boss Platform", l);
        var top = Visible(Obj("Top", platform, "Platform"), new Color(0.5f, 0.5f, 0.5f));
        Box(top, 4, 0.5f);
        l.platform = arena.platform = platform.transform;

        var boss = l.boss = At(Obj("Boss1"), 1236, 106);
        With<Rigidbody>(boss);
        Box(boss, 6, 5, true);
        var stats = With<EnemyStats>(boss);
        stats.boss1 = true;
        stats.maxEnemyHealth = stats.curEnemyHealth = 1000;
        stats.points = 1000;
        stats.healthBar = bossBar.gameObject;
        stats.damageColor = new Color(1, 0, 0);
        With<LootTable>(boss).boss = true;
        var boss1 = With<Boss1>(boss);
        var model = Obj("Boss1Model", boss);
        // The clip the intro and the enrage wait for; his other clips are timed by the script.
        With<Animation>(model).AddClip(new AnimationClip { name = "Transition", length = 2f }, "Transition");
        Visible(Obj("Cube_010", model), new Color(0.5f, 0.3f, 0.2f));
        boss1.enrageColor = new Color(0.9f, 0.1f, 0.1f);
        boss1.platform = l.platform;
        // Where bullets hurt him, on only while he is dazed.
        boss1.damageCollider = Obj("Damage Collider", boss, "Enemy", false);
        Box(boss1.damageCollider, 6, 5, true);
        With<_BossHitCollider>(boss1.damageCollider);
        boss1.leftSteam = Emitter("Left Steam", boss);
        boss1.rightSteam = Emitter("Right Steam", boss);
        boss1.leftPawDust = Emitter("Left Paw Dust", boss);
        boss1.rightPawDust = Emitter("Right Paw Dust", boss);
        boss1.leftPawDust.particleEmitter.emit = boss1.rightPawDust.particleEmitter.emit = false;
        boss1.dazedEffect = Emitter("Dazed Effect", boss, false);
        boss1.platformEffect = Prefab("Platform Smash Effect", l);
        Emitter("Debris", boss1.platformEffect);

        // The six platforms, left to right, are the Platforms pool's first instances.
        var platforms = Obj("Platforms", root);
        var xs = new[] { 1204f, 1209f, 1214f, 1222f, 1227f, 1232f };
        boss1.platforms = new Transform[xs.Length];
        for (int i = 0; i < xs.Length; i++)
        {
            var t = boss1.platforms[i] = PoolManager.Pools["Platforms"].Spawn(l.platform, new Vector3(xs[i], 109, 0), Quaternion.identity);
            t.name = "Platform " + (i + 1);
            t.parent = platforms.transform;
        }
    }
}
