// Level1's hazards and level pieces: damage zones, checkpoints, falling rocks,
// bounce pads, the elevator, spike platforms, the cameras' settings, sounds and effects. Each
// stands apart along the level, left of the boss arena (x 1190-1245).
using UnityEngine;

public static partial class Scenes
{
    static partial void PlaceHazards(Level l)
    {
        var root = Obj("Hazards");
        Cameras(l);

        // Damage zones: fire ignores the shield, the acid pit is absorbed by it first.
        Box(At(Obj("Fire Pit", root), 60, 0), 6, 2, true).gameObject.AddComponent<Damage>();
        var acid = At(Obj("Acid Pit", root), 90, 0);
        Box(acid, 8, 2, true);
        With<Damage>(acid).ignoreShield = false;
        With<PlayLevelSound>(acid).acidPit = true;

        // Checkpoints: the first lit from the start, where the player spawns.
        Checkpoint(root, "Start Checkpoint", 0, 0).flameOn = true;
        Checkpoint(root, "Checkpoint", 150, 0);
        Checkpoint(root, "Cave Checkpoint", 340, 0).faceLeft = true;

        // The cave: ambience in and out, a blinking light, falling rocks over level geometry.
        Box(At(Obj("Cave Entrance", root), 180, 2), 2, 6, true).gameObject.AddComponent<Ambience>().entrance = true;
        Box(At(Obj("Cave Exit", root), 330, 2), 2, 6, true).gameObject.AddComponent<Ambience>().exit = true;
        var lamp = At(Obj("Cave Light", root), 250, 8);
        With<Light>(lamp);
        With<BlinkingLight>(lamp).timer = 0.5f;
        var floor = At(Obj("Cave Floor", root), 210, -1);
        floor.layer = LevelGeometry;
        Box(floor, 40, 2);
        var rocks = At(Obj("Falling Rocks"), 210, 12); // a root: a rock that lands takes its root away
        Box(At(Obj("Falling Rocks Trigger", root), 200, 2), 2, 6, true).gameObject.AddComponent<FallingRocksTrigger>().rocks = rocks;
        for (int i = 1; i <= 3; i++)
        {
            var rock = At(Visible(Obj("Rock " + i, rocks), new Color(0.4f, 0.35f, 0.3f)), 204 + 4 * i, 12);
            var body = With<Rigidbody>(rock);
            body.useGravity = false;
            body.isKinematic = true;
            Box(rock, 1.5f, 1.5f);
            With<FallingRock>(rock);
        }

        // Bounce pads: one straight up, one that throws the car forward.
        BouncePad("Bounce Pad", 270);
        BouncePad("Side Bounce Pad", 300).propelHorizontal = true;

        // The elevator (a root: the car is parented to it) rides 20 up; the reset trigger at the top
        // sends it down again.
        var lift = At(Visible(Obj("Elevator", null, "MovingPlatform"), new Color(0.5f, 0.5f, 0.5f)), 400, 0);
        Box(lift, 6, 1, true);
        var elevator = l.car.elevator = With<Elevator>(lift);
        elevator.time = 3;
        elevator.endPositionX = 400;
        elevator.endPositionY = 20;
        elevator.wheel1 = Wheel(lift, "Wheel 1", -2.5f);
        elevator.wheel2 = Wheel(lift, "Wheel 2", 2.5f);
        Box(At(Obj("Elevator Reset Trigger", root), 408, 22), 2, 4, true).gameObject.AddComponent<ElevatorResetTrigger>().elevator = elevator;

        // Spike platforms started and stopped by triggers either side.
        var spikes = new[] { Spikes(root, "Spike Platform 1", 480, 1), Spikes(root, "Spike Platform 2", 486, 1) };
        spikes[1].startBottom = true;
        SpikesTrigger(root, "Spikes Entrance", 472, true).spikes = spikes;
        SpikesTrigger(root, "Spikes Exit", 494, false).spikes = spikes;

        // A timed sequence that restarts itself while the player is between its triggers.
        var seq = With<PlatformSpikeSequence>(Obj("Spike Sequence", root));
        seq.spikes = new[] { Spikes(root, "Sequence Spike 1", 540, 3).gameObject, Spikes(root, "Sequence Spike 2", 546, 3).gameObject };
        foreach (var s in seq.spikes) s.GetComponent<PlatformSpikes>().sequence = true;
        seq.firstDelay = new[] { 1f, 2f };
        seq.secondDelay = new[] { 1f, 1f };
        seq.startBottom = new[] { true, true };
        seq.sequenceRestartDelay = 4;
        var seqIn = SpikesTrigger(root, "Sequence Entrance", 532, true);
        var seqOut = SpikesTrigger(root, "Sequence Exit", 554, false);
        seqIn.sequence = seqOut.sequence = true;
        seqIn.spikeSequence = seqOut.spikeSequence = seq;

        // Stopping both groups before the old-style sequence that runs from the level's start.
        var stop = With<PlatformSpikeStopTrigger>(Box(At(Obj("Spikes Stop Trigger", root), 600, 2), 2, 6, true).gameObject);
        stop.spikes = spikes;
        stop.spikeSequence = new[] { seq };
        var old = With<_PlatformSpikeSequence>(Obj("Old Spike Sequence", root));
        old.spikes = new[] { Spikes(root, "Old Spike 1", 640, 0).gameObject, Spikes(root, "Old Spike 2", 646, 0).gameObject };
        old.firstDelay = new[] { 1f, 2f };
        old.secondDelay = new[] { 1f, 1f };
        old.startBottom = new[] { false, true };

        // Slime that slows the car (a root: the car reads its root's tag), and level dressing.
        var slime = At(Visible(Obj("Slime", null, "SlowMovement"), new Color(0.3f, 0.8f, 0.2f)), 720, 0);
        Box(slime, 6, 1, true);
        With<SlowPlayerMovement>(slime);
        With<Billboard>(At(Visible(Obj("Billboard", root), Color.white), 800, 6));
        var waterfall = At(Visible(Obj("Waterfall", root), new Color(0.3f, 0.5f, 0.9f)), 850, 8);
        With<ScrollingTexture>(waterfall).scrollY = -0.5f;
        With<Fade>(At(Visible(Obj("Fading Sign", root), Color.white), 900, 6)).fadeTimer = 1;
        var casing = At(Visible(Obj("Spent Casing", root), new Color(0.8f, 0.7f, 0.2f)), 950, 0.2f);
        With<Rigidbody>(casing);
        With<BulletCasing>(casing);
        var shield = l.stats.shield.GetComponent<ShieldScroll>();
        shield.scrollX = 0.2f;
        shield.scrollY = 0.1f;
    }

    // The follow camera's bounds and heights, the underwater fog, and a second camera at an offset.
    static void Cameras(Level l)
    {
        var main = l.camera.GetComponent<MainCamera>();
        main.baseHeight = 5;
        main.raiseCameraMinHeight = 8;
        main.lowerCameraMinHeight = -2;
        main.cameraClampEnd = 1260;
        main.clampBossArenaStart = 1206;
        main.clampBossArenaEnd = 1232;
        var water = With<UnderwaterCamera>(l.camera);
        water.underwaterLevel = -10;
        water.noSkybox = new Material { name = "No Skybox" };
        var cam2 = Obj("Camera 2");
        With<Camera>(cam2);
        var second = With<_Camera2>(cam2);
        second.target = l.player.transform;
        second.distance = 25;
        second.height = 8;
        second.offset = 4;
    }

    static Checkpoint Checkpoint(GameObject root, string name, float x, float y)
    {
        var go = At(Obj(name, root), x, y);
        Box(go, 2, 4, true);
        At(Obj("Flame", go, null, false), x, y + 1.5f);
        return With<Checkpoint>(go);
    }

    static BouncePad BouncePad(string name, float x)
    {
        var go = At(Visible(Obj(name), new Color(0.9f, 0.5f, 0.1f)), x, 0);
        Box(go, 3, 0.5f);
        With<Animation>(go);
        return With<BouncePad>(go);
    }

    static GameObject Wheel(GameObject lift, string name, float x)
    {
        var wheel = At(Obj(name, lift), lift.transform.position.x + x, 0);
        With<Animation>(wheel).AddClip(new AnimationClip { name = "elevatorWheel", length = 1f, wrapMode = WrapMode.Loop }, "elevatorWheel");
        return wheel;
    }

    static PlatformSpikes Spikes(GameObject root, string name, float x, float y)
    {
        var go = At(Visible(Obj(name, root), new Color(0.6f, 0.6f, 0.65f)), x, y);
        Box(go, 4, 1, true);
        With<Animation>(go);
        return With<PlatformSpikes>(go);
    }

    static PlatformSpikesTrigger SpikesTrigger(GameObject root, string name, float x, bool entrance)
    {
        var t = With<PlatformSpikesTrigger>(Box(At(Obj(name, root), x, 2), 2, 6, true).gameObject);
        t.entrance = entrance;
        t.exit = !entrance;
        return t;
    }
}
