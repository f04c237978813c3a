// The player: what the car meets in Level1 (a magnetic zone for the mag rims, a kill
// zone below the level; the MovingPlatform lift and the slime are in Scenes.Hazards.cs) and a
// platformer character of its own, its PlatformerController unchecked so that it does not take the
// car's input (`set Platformer PlatformerController.enabled true` turns it on).
using UnityEngine;

public static partial class Scenes
{
    static partial void PlacePlayerJobs(Level l)
    {
        var magnetic = At(Obj("Magnetic Zone"), 40, 6);
        Box(magnetic, 20, 12, true);
        With<MagneticTrigger>(magnetic);

        var killzone = At(Obj("Killzone"), 600, -30);
        Box(killzone, 1400, 10, true);
        With<Killzone>(killzone);

        var spawn = At(Obj("Platformer Spawn"), 20, 1.75f);
        Box(Visible(At(Obj("Platformer Platform"), 20, 1), new Color(0.5f, 0.5f, 0.5f)), 4, 0.5f);
        var character = Obj("Platformer");
        With<CharacterController>(character);
        Visible(character, new Color(0.9f, 0.6f, 0.2f));
        var platformer = With<PlatformerController>(character);
        platformer.enabled = false;
        platformer.spawnPoint = spawn.transform;
        platformer.movement = new PlatformerControllerMovement();
        platformer.jump = new PlatformerControllerJumping();
        Emitter("Jump Dust", character).particleEmitter.emit = false;
    }
}
