// Level1's boss fight beyond the arena itself (Scenes.Level1.cs): the camera's bounds in the arena
// and past it, and what Boss1's loot table drops down the spaceship beam.
using UnityEngine;

public static partial class Scenes
{
    static partial void PlaceBoss(Level l)
    {
        var camera = l.camera.GetComponent<MainCamera>();
        camera.clampBossArenaStart = 1206;
        camera.clampBossArenaEnd = 1232;
        camera.cameraClampEnd = 1300;

        // Each of his four drops comes down the spaceship beam.
        var loot = l.boss.GetComponent<LootTable>();
        loot.lootDropChance = 100;
        loot.beam = l.arena.spaceshipBeam;
        loot.lootTable = new[]
        {
            new LootTableData { loot = Pickup(l, "E-tank", "Consumable", new Color(0.2f, 0.9f, 0.3f)), dropChance = 40 },
            new LootTableData { loot = Pickup(l, "Ammo Pack", "Ammo", new Color(0.9f, 0.8f, 0.2f)), dropChance = 30 },
            new LootTableData { loot = Pickup(l, "Shield Pickup", "Shield", new Color(0.5f, 0.8f, 1f)), dropChance = 20 },
            new LootTableData { loot = Pickup(l, "Spreader Pickup", "Weapon", new Color(0.9f, 0.3f, 0.9f)), dropChance = 10 },
        };
    }

    // A pickup that the Powerups pool spawns and LootTable throws.
    static GameObject Pickup(Level l, string name, string tag, Color color)
    {
        var go = Visible(Prefab(name, l), color);
        go.tag = tag;
        With<Rigidbody>(go);
        Box(go, 1, 1, true);
        return go;
    }
}
