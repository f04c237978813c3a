// Level1's weapons: the guns and launchers the car carries (off until a pickup, the scene or
// `active` turns them on), their projectile and explosion prefabs, and a firing range with a
// target tagged Enemy, level geometry, a deflector, a bullet stop and an explosive barrel.
using UnityEngine;
using UnityStandIn;

public static partial class Scenes
{
    static partial void PlaceWeapons(Level l)
    {
        var regular = l.player.transform.Find("Regular Gun").gameObject;
        var rocketBlast = Blast(l, "Rocket Explosion", true, false);
        var grenadeBlast = Blast(l, "Grenade Explosion", false, true);
        var mineBlast = Blast(l, "Mine Explosion", false, false);
        var detonator = Prefab("Detonator Explosion", l);
        Visible(detonator, new Color(1, 0.6f, 0.1f));
        With<Detonator>(detonator);
        With<DestroyOnInvisible>(detonator);

        // The Spreader's three barrels fan out; one sounds, one counts the ammo.
        var spreader = Gun(l, "Spreader", false, 3);
        l.stats.spread = Carried(spreader, regular, 20);
        l.stats.spread.GetComponent<Ammo>().spreader = spreader.spreader = true;
        for (int i = 0; i < 3; i++)
        {
            var fire = (Firearm)l.stats.spread.transform.GetChild(i).GetComponent(typeof(Firearm));
            fire.transform.rotation = Quaternion.Euler(-15 + 15 * i, 0, 0);
            fire.useAmmo = i == 0;
            fire.fireRate = 0.5f; fire.holdDownFireRate = 0.6f;
        }

        // The Chain Gun fires from a random barrel of its spinning barrel group.
        var chain = Gun(l, "Chain Gun", false, 1);
        l.stats.chainGun = Carried(chain, regular, 60);
        chain.chainGun = true;
        chain.fireRate = chain.holdDownFireRate = 0.1f;
        var barrel = At(Obj("Barrel", l.stats.chainGun), 1, 2);
        With<RotateGunBarrel>(barrel);
        chain.bulletSpawn = new Transform[4];
        for (int i = 0; i < 4; i++)
            chain.bulletSpawn[i] = At(Obj("Barrel " + (i + 1), barrel), 1, 2 + (i % 2 == 0 ? 0.1f : -0.1f), i < 2 ? 0.1f : -0.1f).transform;

        var he = Gun(l, "High Explosives Gun", false, 1);
        l.stats.highExplosiveRounds = Carried(he, regular, 10);
        he.highExplosiveGun = true;
        he.fireRate = 0.6f; he.holdDownFireRate = 0.8f;
        he.projectile = Shot(l, "Explosive Round", new Color(1, 0.4f, 0.1f)).transform;
        var round = he.projectile.GetComponent<Bullet>();
        round.explosives = true;
        round.damage = 40;
        round.explosion = grenadeBlast;

        // Rockets and torpedoes fly along their up axis, missiles home in on the nearest enemy.
        var rocket = Flyer<Rocket, DestroyRocketOnInvisible>(l, "Rocket", new Color(0.8f, 0.2f, 0.2f));
        rocket.speed = 15; rocket.amplitude = 0.3f; rocket.omega = 20; rocket.damage = 50;
        rocket.explosion = rocketBlast;
        rocket.emit = rocket.transform.Find("Trail").GetComponent<ParticleEmitter>();
        l.stats.rocketLauncher = At(Obj("Rocket Launcher", l.player, null, false), 0, 2.5f);
        With<RocketLauncher>(l.stats.rocketLauncher).projectile = rocket.transform;

        var missile = Flyer<HomingMissile, DestroyMissileOnInvisible>(l, "Homing Missile", new Color(0.9f, 0.9f, 0.9f));
        missile.speed = 12; missile.turnSpeed = 4; missile.damage = 50;
        missile.explosion = rocketBlast;
        missile.emit = missile.transform.Find("Trail").GetComponent<ParticleEmitter>();
        l.stats.missileLauncher = At(Obj("Missile Launcher", l.player, null, false), 0, 2.5f);
        With<MissileLauncher>(l.stats.missileLauncher).projectile = missile.transform;

        var torpedo = Flyer<Torpedo, DestroyTorpedoOnInvisible>(l, "Torpedo", new Color(0.3f, 0.3f, 0.35f));
        torpedo.damage = 50;
        torpedo.explosion = detonator;
        torpedo.emit = torpedo.transform.Find("Trail").GetComponent<ParticleEmitter>();
        l.stats.torpedoLauncher = At(Obj("Torpedo Launcher", l.player, null, false), 0, 2.5f);
        With<RocketLauncher>(l.stats.torpedoLauncher).projectile = torpedo.transform;

        l.stats.mineLauncher = At(Obj("Mine Launcher", l.player, null, false), 0, 1.5f);
        With<MineLauncher>(l.stats.mineLauncher).projectile = Dropped(l, "Mine", mineBlast, false);
        l.stats.depthChargeLauncher = At(Obj("Depth Charge Launcher", l.player, null, false), 0, 1.5f);
        With<MineLauncher>(l.stats.depthChargeLauncher).projectile = Dropped(l, "Depth Charge", mineBlast, true);

        var target = At(Obj("Target", null, "Enemy"), 15, 2);
        Visible(target, new Color(0.6f, 0.2f, 0.6f));
        Box(target, 2, 3, true);
        With<EnemyStats>(target).damageColor = new Color(1, 0, 0);
        Box(Visible(At(Obj("Wall"), 25, 5), new Color(0.4f, 0.3f, 0.2f)), 1, 10).gameObject.layer = LevelGeometry;
        Box(At(Obj("Deflector", null, "DeflectBullets"), 20, 2), 1, 3, true);
        Box(At(Obj("Bullet Stop", null, "DespawnBullets"), -25, 5), 1, 10, true);
        var barrel2 = Visible(At(Obj("Explosive Barrel"), 10, 1), new Color(0.8f, 0.1f, 0.1f));
        With<Rigidbody>(barrel2);
        Box(barrel2, 1, 1.5f);
        With<Explosion>(barrel2).explosion = detonator;
    }

    // A carried gun: off, falling back to the Regular Gun when its ammo runs out.
    static GameObject Carried(Firearm fire, GameObject regular, int ammo)
    {
        var gun = fire.transform.parent.gameObject;
        var a = gun.GetComponent<Ammo>();
        a.maxAmmo = a.curAmmo = ammo;
        a.defaultWeapon = regular;
        return gun;
    }

    // A bullet for the Projectiles pool; its renderer, three levels down, despawns it off screen.
    static GameObject Shot(Level l, string name, Color color)
    {
        var go = Prefab(name, l);
        go.tag = "Bullet";
        With<Rigidbody>(go).useGravity = false;
        Box(go, 0.3f, 0.3f, true);
        With<Bullet>(go);
        var look = Visible(Obj("Mesh", Obj("Model", Obj("Tracer", go))), color);
        With<DestroyOnInvisible>(look).bullet = true;
        return go;
    }

    // An explosion: its trigger damages an enemy; it goes after 5 s or off screen.
    static GameObject Blast(Level l, string name, bool rocket, bool grenade)
    {
        var go = Prefab(name, l);
        Visible(go, new Color(1, 0.5f, 0.1f));
        var body = With<Rigidbody>(go);
        body.useGravity = false; body.isKinematic = true;
        Box(go, 4, 4, true);
        var e = With<PlayerWeaponExplosion>(go);
        e.rocketExplosion = rocket; e.grenadeExplosion = grenade;
        With<DestroyOnInvisible>(go);
        return go;
    }

    // A self-propelled projectile: trigger body, a trail, a model that removes it off screen.
    static T Flyer<T, TOff>(Level l, string name, Color color) where T : Component where TOff : Component
    {
        var go = Prefab(name, l);
        var body = With<Rigidbody>(go);
        body.useGravity = false; body.isKinematic = true;
        Box(go, 0.4f, 1.2f, true);
        Emitter("Trail", go);
        With<TOff>(Visible(Obj("Model", go), color));
        return With<T>(go);
    }

    // A mine or depth charge: falls as a solid body, explodes by fuse or on an enemy.
    static Transform Dropped(Level l, string name, GameObject blast, bool depthCharge)
    {
        var go = Prefab(name, l);
        Visible(go, new Color(0.2f, 0.25f, 0.2f));
        With<Rigidbody>(go);
        Box(go, 0.8f, 0.8f);
        var mine = With<Mine>(go);
        mine.explosives = mine.rotate = true;
        mine.depthCharge = depthCharge;
        mine.damage = 50;
        mine.explosion = blast;
        return go.transform;
    }
}
