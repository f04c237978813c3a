// Level1's enemies, each a scene root tagged Enemy with EnemyStats, a LootTable, its
// type's script, animation clips and the children its scripts find, placed apart along the level
// before the boss arena: Spitter and a ceiling one, Sentry (EnemyAI, EnemyFire), Thrasher, Driller,
// Hopper, Screamer, Pincher and a ceiling one, and the Amoeba with its exposed root and crosshair.
// "Ground" is the level geometry (layer 8) beneath them; stop triggers either side of the
// Hopper and the Pincher turn them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// All the enemies are placed by the nested Enemies class.
    /// </summary>
    static partial void PlaceEnemies(Level l) { Enemies.Place(l); }

    // Kept in a class of their own, so that their names meet no other area's.
    static class Enemies
    {
        /// <summary>
        /// The tint every enemy and enemy script gets as its damageColor.
        /// </summary>
        static readonly Color Flash = new Color(1, 0.2f, 0.2f);

        /// <summary>
        /// Shared prefabs such as the puddle and the bullet are made before the enemies that
        /// reference them. The loot table is built once and copied into each enemy.
        /// </summary>
        public static void Place(Level l)
        {
            var floor = At(Obj("Ground"), 590, -0.5f);
            floor.layer = LevelGeometry;
            Box(floor, 1180, 1);
            // If no prefab qualifies, the table is empty and each enemy's drop chance is set to 0
            // in Enemy.
            var loot = Loot(l);

            // One puddle prefab, tagged SlowMovement, serves both spitter shots.
            var puddle = Prefab("Acid Puddle", l);
            puddle.tag = "SlowMovement";
            Box(Visible(puddle, new Color(0.4f, 0.9f, 0.2f)), 2, 0.2f, true);
            // The ground spitter stands at x 60, and the ceiling one hangs at x 120, y 11.5 with
            // its own falling shot.
            Spitter(l, "Spitter", 60, 0.5f, false, SpitterShot(l, "Spitter Shot", false, puddle), loot);
            Spitter(l, "Spitter Ceiling", 120, 11.5f, true, SpitterShot(l, "Spitter Drop", true, puddle), loot);

            // The projectile the Sentry's EnemyFire shoots.
            var bullet = Prefab("Enemy Bullet", l);
            Visible(bullet, new Color(1, 0.5f, 0));
            With<Rigidbody>(bullet);
            Box(bullet, 0.3f, 0.3f, true);
            With<EnemyBullet>(bullet);
            var sentry = Enemy(l, "Sentry", 30, loot);
            // Gravity is off so the Sentry stays at its height of 6.
            With<Rigidbody>(sentry).useGravity = false;
            Box(sentry, 1.5f, 1.5f, true);
            Visible(Obj("Mesh", sentry), new Color(0.5f, 0.5f, 0.6f));
            // A child with its own trigger box and hitbox script, apart from the root's box.
            var hitbox = Obj("Hitbox", sentry);
            Box(hitbox, 1, 1, true);
            With<_EnemyHitbox>(hitbox);
            With<EnemyAI>(sentry).persueRetreat = true;
            With<EnemyFire>(sentry).projectile = bullet;
            Clips(sentry, 1, "Fire");
            At(sentry, 150, 6);

            Thrasher(l, loot);
            Driller(l, loot);
            Hopper(l, loot);
            Screamer(l, loot);
            Pincher(l, "Pincher", 650, 0.75f, false, loot);
            Pincher(l, "Pincher Ceiling", 750, 11.25f, true, loot);
            // Each enemy gets stops 20 either side of it: Hopper at 450 gets stops at 430 and 470,
            // Pincher at 650 gets stops at 630 and 670. The stops are roots tagged
            // StopEnemyTrigger.
            foreach (var name in new[] { "Hopper", "Pincher" })
                for (int side = -1; side <= 1; side += 2)
                {
                    var stop = Obj(name + (side < 0 ? " Stop Left" : " Stop Right"), null, "StopEnemyTrigger");
                    Box(At(stop, (name == "Hopper" ? 450 : 650) + side * 20, 1), 1, 4, true);
                }
            Amoeba(l, loot);
        }

        // The Level1 pickups an enemy may drop (those with an Item), weapons rarest; none, no drop.
        static LootTableData[] Loot(Level l)
        {
            var table = new List<LootTableData>();
            // Only prefabs with an Item and tagged Weapon, Consumable or Ammo qualify. Weapons get
            // a drop chance of 10 and the rest 30.
            foreach (var p in l.prefabs)
                if (p.GetComponent<Item>() != null && (p.CompareTag("Weapon") || p.CompareTag("Consumable") || p.CompareTag("Ammo")))
                    table.Add(new LootTableData { loot = p, dropChance = p.CompareTag("Weapon") ? 10 : 30 });
            return table.ToArray();
        }

        // The acid a spitter lobs from the Projectiles pool (one on the ceiling lets it fall).
        static GameObject SpitterShot(Level l, string name, bool ceiling, GameObject puddle)
        {
            var shot = Prefab(name, l);
            Visible(shot, new Color(0.4f, 0.9f, 0.2f));
            With<Rigidbody>(shot);
            Box(shot, 0.4f, 0.4f, true);
            // The shot carries the puddle it leaves behind. On the ceiling it is marked upsideDown
            // so it falls.
            var acid = With<EnemyBullet>(shot);
            acid.spitter = true;
            acid.upsideDown = ceiling;
            acid.damage = 10;
            acid.puddle = puddle;
            Emitter("mask ball 13", shot);
            return shot;
        }

        // Built at the origin so that its children sit at its own; placed when whole.
        static GameObject Enemy(Level l, string name, int points, LootTableData[] loot)
        {
            // A root tagged Enemy, with its points on EnemyStats.
            var go = Obj(name, null, "Enemy");
            var stats = With<EnemyStats>(go);
            stats.points = points;
            stats.damageColor = Flash;
            var table = With<LootTable>(go);
            // Each component holds its own copy of the table, as Unity serializes one per component.
            table.lootTable = loot.Select(e => new LootTableData { loot = e.loot, dropChance = e.dropChance }).ToArray();
            // With nothing to drop, the drop chance is zeroed so the empty table is never rolled.
            if (loot.Length == 0) table.lootDropChance = 0;
            return go;
        }

        /// <summary>
        /// Each name becomes a clip of the same length, registered under that name. The Animation
        /// is returned so callers can adjust clips, as Thrasher does with Spin.
        /// </summary>
        static Animation Clips(GameObject go, float length, params string[] names)
        {
            var animation = With<Animation>(go);
            foreach (var name in names) animation.AddClip(new AnimationClip { name = name, length = length }, name);
            return animation;
        }

        // The mesh child that tints and that the camera sees, with the type's visibility script.
        static GameObject Mesh<T>(GameObject parent, string name, Color color) where T : Component
        {
            var mesh = Visible(Obj(name, parent), color);
            With<T>(mesh);
            return mesh;
        }

        static void Spitter(Level l, string name, float x, float y, bool ceiling, GameObject shot, LootTableData[] loot)
        {
            var go = Enemy(l, name, 10, loot);
            // EnemyStats carries a flag for each enemy type, and this sets the spitter's.
            go.GetComponent<EnemyStats>().spitter = true;
            Box(go, 1.5f, 1.5f, true);
            var spitter = With<Spitter>(go);
            spitter.fireDelay = 0.5f;
            spitter.attackDelay = 1;
            spitter.damageColor = Flash;
            Clips(go, 1.5f, "Shoot", "Death");
            Mesh<SpitterVisible>(go, "Mesh", new Color(0.3f, 0.6f, 0.3f));
            // The spawn sits one unit above the root in local space. For the ceiling spitter,
            // turned 180 about z at the end, that is one unit below it in the world.
            var spawn = With<SpitterShot>(Obj("enemyBulletSpawn", go));
            spawn.transform.localPosition = new Vector3(0, 1, 0);
            spawn.projectile = shot.transform;
            spawn.upsideDown = ceiling;
            var ai = With<EnemyAI>(go);
            // Both flags are set true for each spitter, ground or ceiling.
            ai.stationary = ai.plant = true;
            ai.upsideDown = ceiling;
            // Placing and turning come last, so the children built at the origin move with the
            // root.
            At(go, x, y).transform.eulerAngles = new Vector3(0, 0, ceiling ? 180 : 0);
        }

        static void Thrasher(Level l, LootTableData[] loot)
        {
            var go = Enemy(l, "Thrasher", 20, loot);
            // The root loses the Enemy tag and its box is disabled; the Hitbox child made below
            // carries the Enemy tag instead.
            go.tag = "Untagged";
            go.GetComponent<EnemyStats>().thrasher = true;
            Box(go, 4, 2, true).enabled = false;
            var damage = With<Damage>(go);
            damage.ignoreShield = false;
            With<Thrasher>(go);
            var animation = Clips(go, 1, "Spin", "Idle", "Death");
            // Spin loops, while the other clips keep their default wrap mode.
            animation["Spin"].wrapMode = WrapMode.Loop;
            Mesh<ThrasherVisible>(go, "NurbsPath_002", new Color(0.6f, 0.4f, 0.3f));
            var hitbox = Obj("Hitbox", go, "Enemy");
            Box(hitbox, 1.5f, 1.5f, true);
            With<ThrasherHitbox>(hitbox).damageColor = Flash;
            Box(Obj("ThrasherSpin", go), 2, 2);
            // Two trails sit at the ends of two bone chains that both hang from Bone_002 under
            // Armature.
            var bone = Obj("Bone_002", Obj("Bone_001", Obj("Bone", Obj("Armature", go))));
            Obj("Trail", Obj("Bone_006", Obj("Bone_012", Obj("Bone_013", Obj("Bone_005", bone)))));
            Obj("Trail", Obj("Bone_008", Obj("Bone_010", Obj("Bone_011", Obj("Bone_007", bone)))));
            At(go, 250, 1);
        }

        static void Driller(Level l, LootTableData[] loot)
        {
            var go = Enemy(l, "Driller", 15, loot);
            go.GetComponent<EnemyStats>().driller = true;
            // Gravity is off so the Driller stays at y 11 above the floor.
            With<Rigidbody>(go).useGravity = false;
            Box(go, 1, 2, true);
            var driller = With<Driller>(go);
            driller.damageColor = Flash;
            // Each effect prefab gets its own emitter.
            driller.deathEffect = Prefab("Driller Death Effect", l);
            Emitter("Debris", driller.deathEffect);
            driller.hitGroundEffect = Prefab("Driller Ground Effect", l);
            Emitter("Dust", driller.hitGroundEffect);
            Clips(go, 1, "Idle", "Attack");
            Mesh<DrillerVisible>(go, "Body", new Color(0.5f, 0.4f, 0.4f));
            // Horns, Ring and both Trails are made with Obj's last argument false, unlike Eyelids.
            Obj("Horns", go, null, false);
            Obj("Eyelids", go);
            Obj("Ring", go, null, false);
            var bone = Obj("Bone_002", Obj("Armature", go));
            Obj("Trail", bone, null, false);
            Obj("Trail2", bone, null, false);
            At(go, 350, 11);
        }

        static void Hopper(Level l, LootTableData[] loot)
        {
            var go = Enemy(l, "Hopper", 15, loot);
            go.GetComponent<EnemyStats>().hopper = true;
            With<Rigidbody>(go);
            Box(go, 2, 2);
            var hopper = With<Hopper>(go);
            hopper.damageColor = Flash;
            hopper.smashEffect = Prefab("Hopper Smash", l);
            // The smash effect is a trigger box that carries HopperSmash.
            Box(hopper.smashEffect, 3, 1, true);
            With<HopperSmash>(hopper.smashEffect);
            Emitter("Dust", hopper.smashEffect);
            Clips(go, 1, "AttackJump", "AttackLand", "DeathPose", "DeathFall");
            // The landing trigger starts with its box disabled.
            Box(Obj("LandTrigger", go), 1.5f, 0.3f, true).enabled = false;
            Mesh<HopperVisible>(go, "Mesh", new Color(0.4f, 0.5f, 0.2f));
            Box(Obj("EdgeCollider", go), 2.5f, 1);
            At(go, 450, 1).transform.eulerAngles = new Vector3(0, 270, 0);
        }

        static void Screamer(Level l, LootTableData[] loot)
        {
            var go = Enemy(l, "Screamer", 20, loot);
            go.GetComponent<EnemyStats>().screamer = true;
            Box(go, 2, 1.5f, true);
            var screamer = With<Screamer>(go);
            // The limits lie 20 either side of its x of 550.
            screamer.leftLimit = 530;
            screamer.rightLimit = 570;
            screamer.damageColor = Flash;
            screamer.deathEffect = Prefab("Screamer Death Effect", l);
            Emitter("Feathers", screamer.deathEffect);
            Clips(go, 1, "Flap", "Attack", "Attack2", "Idle_Tail", "Idle_Feet");
            Mesh<ScreamerVisible>(go, "Mesh", new Color(0.6f, 0.3f, 0.5f));
            At(go, 550, 10).transform.eulerAngles = new Vector3(0, 270, 0);
        }

        static void Pincher(Level l, string name, float x, float y, bool ceiling, LootTableData[] loot)
        {
            var go = Enemy(l, name, 15, loot);
            go.GetComponent<EnemyStats>().pincher = true;
            With<Rigidbody>(go);
            Box(go, 2, 1.5f);
            var pincher = With<Pincher>(go);
            pincher.upsideDown = ceiling;
            pincher.damageColor = Flash;
            var animations = Obj("Animations", go);
            Clips(animations, 1, "Idle", "Walk", "Alert", "Melee", "Death");
            Mesh<PincherVisible>(animations, "Mesh", new Color(0.7f, 0.3f, 0.2f));
            var claw = Obj("Claw", go);
            // The claw sits 1.5 ahead of the root in local x and turns with it.
            claw.transform.localPosition = new Vector3(1.5f, 0, 0);
            Box(claw, 1, 1, true);
            With<EnemyColliders>(claw);
            // Facing left: y 180 on the ground, y 0 turned over on the ceiling.
            At(go, x, y).transform.eulerAngles = new Vector3(0, ceiling ? 0 : 180, ceiling ? 180 : 0);
        }

        static void Amoeba(Level l, LootTableData[] loot)
        {
            // The Amoeba itself is not built by Enemy; the Exposed Root at 855 is the enemy, with
            // 50 points and the loot.
            var amoeba = Visible(At(Obj("Amoeba"), 850, 2), new Color(0.5f, 0.2f, 0.6f));
            With<Amoeba>(amoeba);
            var root = At(Enemy(l, "Exposed Root", 50, loot), 855, 0.5f);
            Visible(root, new Color(0.8f, 0.6f, 0.7f));
            Box(root, 1, 1, true);
            // The crosshair sits at the root's spot, and the trigger to its left at 840 covers the
            // approach.
            var crosshair = Visible(At(Obj("Target Crosshair", null, null, false), 855, 0.5f), Color.red);
            var trigger = At(Obj("Crosshair Trigger"), 840, 2);
            Box(trigger, 10, 6, true);
            // The trigger and the crosshair reference each other, so each can reach the other.
            With<TargetCrosshairTrigger>(trigger).targetCrosshair = crosshair;
            With<TargetCrosshair>(crosshair).trigger = trigger;
            var stats = root.GetComponent<EnemyStats>();
            // These stats tie the root to the Amoeba and to the crosshair's transform.
            stats.exposedRoot = stats.useTargetCrosshair = true;
            stats.amoeba = amoeba;
            stats.targetCrosshair = crosshair.transform;
        }
    }
}
