// Level1's pickups: the Powerups pool's pickups (weapons, E-tank, ammo) with their
// prefabs, the destroyed ones (amplify damage, shield, trophy, three collectible kinds), the hint
// zones, the first-pickup pop-ups and the FPS counter, and two spitters of their own whose deaths
// drive Score and LootTable.
using UnityEngine;

public static partial class Scenes
{
    static partial void PlacePickups(Level l)
    {
        // The pooled pickups: prefabs that the loot tables name, spawned from the Powerups pool.
        var spreader = PooledPickup(l, "Spreader Pickup", "Weapon", 0);
        var chainGun = PooledPickup(l, "Chain Gun Pickup", "Weapon", 1);
        var explosives = PooledPickup(l, "High Explosives Pickup", "Weapon", 2);
        var etank = PooledPickup(l, "E-tank", "Consumable", 0);
        var ammo = PooledPickup(l, "Ammo Pickup", "Ammo", 0);
        float x = 10;
        foreach (var prefab in new[] { spreader, chainGun, explosives, etank, ammo, ammo })
        {
            var t = PoolManager.Pools["Powerups"].Spawn(prefab.transform, new Vector3(x, 2, 0), Quaternion.identity);
            t.name = prefab.name;
            x += 4;
        }

        // The pickups that destroy themselves.
        With<Item>(Pickup("Amplify Damage", null, "AmpDamage", 40)).amplifyDamage = true;
        With<Item>(Pickup("Shield Pickup", null, "Shield", 44));
        With<Item>(Pickup("Trophy", null, "Trophy", 48));
        var coin = Pickup("Coin", null, "Collectible Common", 52);
        Emitter("Collectible Sparkle", coin);
        foreach (var child in new[] { "YellowGlow", "Gem", "Gem2", "Gem3" }) Visible(Obj(child, coin), new Color(1, 0.9f, 0.3f));
        With<Item>(coin).rotateItem = true;
        var relic = Pickup("Relic", null, "Collectible Uncommon", 56);
        Emitter("Collectible Sparkle", relic);
        Visible(Obj("YellowGlow Full", relic), new Color(1, 0.9f, 0.3f));
        With<Item>(relic).rotateItem = true;
        var tablet = Pickup("Tablet", null, "Collectible Rare", 60);
        Visible(Obj("YellowGlow Full", tablet), new Color(1, 0.9f, 0.3f));
        With<Item>(tablet).rotateItem = true;

        // Hint zones, the first-pickup pop-ups the car raises, and the FPS counter.
        var hints = new[] { "Health Hint", "Spikes Hint", "Weapon Hint", "Amplify Damage Hint" };
        var hintX = new[] { 20f, 34f, 7f, 37f };
        for (int i = 0; i < hints.Length; i++)
        {
            var zone = At(Obj(hints[i]), hintX[i], 2);
            Box(zone, 4, 6, true);
            With<_Hints>(zone).hintTrigger = i + 1;
        }
        With<_FirstPickups>(l.player);
        With<ShowFps>(l.camera);

        // Two simple enemies whose deaths score and roll their loot tables.
        for (int i = 1; i <= 2; i++)
        {
            var enemy = At(Obj("Loot Spitter " + i, null, "Enemy"), 66 + 4 * i, 2);
            Box(enemy, 2, 2);
            With<Rigidbody>(enemy);
            With<Animation>(enemy);
            Visible(Obj("Mesh", enemy), new Color(0.3f, 0.6f, 0.2f));
            With<SpitterShot>(Obj("enemyBulletSpawn", enemy));
            With<Spitter>(enemy);
            With<EnemyStats>(enemy).spitter = true;
            With<LootTable>(enemy).lootTable = LootEntries(spreader, etank, ammo);
        }

        // The boss drops from the same pickups (under the spaceship beam, Scenes.Boss.cs).
        l.boss.GetComponent<LootTable>().lootTable = LootEntries(spreader, etank, ammo);
    }

    static LootTableData[] LootEntries(GameObject weapon, GameObject etank, GameObject ammo)
    {
        return new[]
        {
            new LootTableData { loot = weapon, dropChance = 10 },
            new LootTableData { loot = etank, dropChance = 30 },
            new LootTableData { loot = ammo, dropChance = 60 }
        };
    }

    // A pickup: tagged, visible, a trigger, with a rigidbody for its loot throw.
    static GameObject Pickup(string name, Level prefabOf, string tag, float x)
    {
        var go = prefabOf != null ? Prefab(name, prefabOf) : At(Obj(name), x, 2);
        go.tag = tag;
        Visible(go, new Color(0.9f, 0.9f, 0.2f));
        Box(go, 1, 1, true);
        With<Rigidbody>(go);
        return go;
    }

    static GameObject PooledPickup(Level l, string name, string tag, int weapon)
    {
        var go = Pickup(name, l, tag, 0);
        var item = With<Item>(go);
        item.weaponPickup = weapon;
        item.rotateItem = tag == "Weapon";
        return go;
    }
}
