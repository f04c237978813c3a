// Level1's boss fight beyond the arena itself (Scenes.Level1.cs): how Boss1's loot table drops
// down the spaceship beam. The camera's bounds in the arena are set in Scenes.Hazards.cs.
using UnityEngine;

public static partial class Scenes
{
    static partial void PlaceBoss(Level l)
    {
        // Each of his four drops comes down the spaceship beam, from the pickups that
        // Scenes.Pickups.cs puts in his loot table.
        var loot = l.boss.GetComponent<LootTable>();
        loot.lootDropChance = 100;
        loot.beam = l.arena.spaceshipBeam;
    }
}
