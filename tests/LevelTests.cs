// Damage zones, checkpoints, falling rocks, bounce pads, the elevator, spikes,
// cameras, level sounds and effects, the Triangles mesh builder.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test here goes through Level or a bare "load Level1", so the level's start-up work has run
/// before any touch, run or send command.
/// </summary>
public class LevelTests : GameTest
{
    /// <summary>
    /// GameObject.Find takes the slash path from the root; the Assert.Null checks rely on it giving
    /// null once the object is destroyed.
    /// </summary>
    static GameObject Go(string path) { return GameObject.Find(path); }
    static float Y(string path) { return Go(path).transform.position.y; }
    /// <summary>
    /// Alpha reads the alpha channel of the material colour, which is 0 to 1, so the fade checks
    /// use that range.
    /// </summary>
    static float Alpha(string path) { return Go(path).renderer.material.color.a; }
    /// <summary>
    /// Positions come out of float arithmetic, so Near accepts any vector within 0.01 and prints
    /// both vectors on failure.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual); }
    /// <summary>
    /// The load and its first step run in a separate Do, so sounds played at level start are left
    /// out of the returned text.
    /// </summary>
    string Level(params string[] commands) { Do("load Level1", "step"); return Do(commands); }

    [Fact]
    public void A_damage_zone_hits_on_entry_and_each_second_until_the_last_body_collider_leaves()
    {
        // Two colliders of the car enter: the tagged body and a wheel. Health goes 100 to 90 with
        // a single hit, while the zone logs a count of 2.
        var output = Level("touch tag:Player \"Hazards/Fire Pit\"", "touch \"Player/Wheel Colliders/FrontLeftWheel\" \"Hazards/Fire Pit\"");
        Assert.Equal(90, PlayerStats.curHealth);
        Assert.Contains("log: Enter: 2", output);
        // The extra 0.05 s carries the run past the second tick, so two timed hits follow: 90 to
        // 80 to 70.
        Do("run 2.05");
        Assert.Equal(70, PlayerStats.curHealth);
        Do("leave tag:Player \"Hazards/Fire Pit\"", "run 1");
        // The wheel is still inside during the earlier 1 s run, which costs one more hit (70 to
        // 60). Once it leaves, a rock entering is not the car, and 1.05 s brings no further
        // damage.
        Do("leave \"Player/Wheel Colliders/FrontLeftWheel\" \"Hazards/Fire Pit\"", "touch \"Falling Rocks/Rock 1\" \"Hazards/Fire Pit\"", "run 1.05");
        Assert.Equal(60, PlayerStats.curHealth);
    }

    [Fact]
    public void The_acid_pit_hits_the_shield_first_and_StopDamage_ends_it()
    {
        // The shield touch and the body touch leave colliderCount at 1. The entry hit takes 10
        // from the shield's 30 and leaves health at 100.
        Level("active Player/Shield on", "set tag:Player PlayerStats.curShield 30",
            "touch Player/Shield \"Hazards/Acid Pit\"", "touch tag:Player \"Hazards/Acid Pit\"");
        Assert.Equal(20, PlayerStats.curShield);
        Assert.Equal(100, PlayerStats.curHealth);
        Assert.Equal(1, Go("Hazards/Acid Pit").GetComponent<Damage>().colliderCount);
        // The three ticks take the shield 20 to 10 to 0, and only the third reaches health (100 to
        // 90). The emptied shield object is then gone, which the Unity bool check reads as false.
        Do("run 3.05");
        Assert.Equal(0, PlayerStats.curShield);
        Assert.Equal(90, PlayerStats.curHealth);
        Assert.False(Go("Player/Shield"));
        // After StopDamage, a further 1.05 s inside the pit costs nothing.
        Do("send \"Hazards/Acid Pit\" StopDamage", "run 1.05");
        Assert.Equal(90, PlayerStats.curHealth);
        // Stopped while inside: leaving, coming back and leaving again still ends the hits.
        Do("leave tag:Player \"Hazards/Acid Pit\"", "touch tag:Player \"Hazards/Acid Pit\"", "leave tag:Player \"Hazards/Acid Pit\"", "run 2.05");
        // The 10 lost is the entry hit on coming back; the 2.05 s after the last leave add no
        // timed hits.
        Assert.Equal(80, PlayerStats.curHealth);
    }

    [Fact]
    public void A_checkpoint_moves_the_spawn_lights_its_flame_and_the_car_respawns_there_facing_its_way()
    {
        // The second touch comes 1.05 s after the first, yet the ignite effect appears only once,
        // so a lit checkpoint is not lit again.
        var output = Level("touch tag:Player \"Hazards/Cave Checkpoint\"", "run 1.05", "touch tag:Player \"Hazards/Cave Checkpoint\"");
        Near(new Vector3(340, 2, 0), Go("Player Spawn").transform.position);
        Assert.True(Go("Hazards/Cave Checkpoint/Flame"));
        // Splitting on the marker gives one more piece than there are matches, so Length - 1
        // counts the occurrences.
        Assert.Equal(1, output.Split("FireIgnite").Length - 1);
        Assert.Contains("sound: play Flames1", output);
        // 100 damage empties full health; the 3.1 s run covers the death and the respawn at the
        // moved spawn point.
        Do("send tag:Player TakeDamage 100", "run 3.1");
        Near(new Vector3(340, 2, 0), Go("Player").transform.position);
        Assert.Equal(270, Go("Player").transform.eulerAngles.y, 1);
        // The start checkpoint was lit when the level began.
        Assert.True(Go("Hazards/Start Checkpoint/Flame"));
        // Once lit, the start checkpoint's collider is off, so the car passing it again cannot
        // trigger it.
        Assert.False(Go("Hazards/Start Checkpoint").collider.enabled);
    }

    [Fact]
    public void Falling_rocks_are_released_once_and_only_the_first_hit_hurts()
    {
        // A rock touching the release trigger leaves every rock kinematic; the car's touch is what
        // releases them.
        Level("touch \"Falling Rocks/Rock 1\" \"Hazards/Falling Rocks Trigger\"");
        Assert.True(Go("Falling Rocks/Rock 1").rigidbody.isKinematic);
        // The step lets the trigger's destruction take effect before Find runs.
        Do("touch tag:Player \"Hazards/Falling Rocks Trigger\"", "step");
        Assert.Null(Go("Hazards/Falling Rocks Trigger"));
        Assert.False(Go("Falling Rocks/Rock 3").rigidbody.isKinematic);
        Assert.True(Go("Falling Rocks/Rock 3").GetComponent<FallingRock>().canDamage);
        // Rock 1 lands on the floor before touching anything else. Rocks 2 and 3 then hit the car,
        // and health ends 25 lower.
        Do("touch \"Falling Rocks/Rock 1\" \"Hazards/Cave Floor\"", "touch \"Falling Rocks/Rock 2\" tag:Player", "touch \"Falling Rocks/Rock 3\" tag:Player");
        Assert.Equal(75, PlayerStats.curHealth);
        Assert.False(Go("Falling Rocks/Rock 1").GetComponent<FallingRock>().canDamage);
        Do("run 1.05");
        // The layer change on a landed rock happens after a delay, which the 1.05 s run covers.
        Assert.Equal(9, Go("Falling Rocks/Rock 1").layer);
    }

    [Fact]
    public void Bounce_pads_launch_the_car_up_and_the_side_pad_forward_with_control_locked_a_second()
    {
        // The horizontal axis is held before the pad, so the checks show the launch winning over
        // steering input.
        var output = Level("axis Horizontal 1", "touch tag:Player \"Bounce Pad\"");
        var body = Go("Player").rigidbody;
        Assert.Contains("sound: play BouncePad", output);
        Assert.Equal(40, body.velocity.y);
        Assert.Equal(0, body.drag);
        Assert.False(CarController.canJump);
        Assert.True(Go("Bounce Pad").animation.IsPlaying("Bounce"));
        Do("touch tag:Player \"Side Bounce Pad\"", "run 0.5");
        // After 0.5 s the sideways speed is still exactly the pad's 10, and steering stays locked.
        Assert.Equal(10, body.velocity.x);
        Assert.False(CarController.canMove);
        Do("run 0.6");
        // At 1.1 s control is back and the held axis has already changed the sideways speed.
        Assert.True(CarController.canMove);
        Assert.True(body.velocity.x < 10);
    }

    [Fact]
    public void The_elevator_rides_up_with_the_car_and_the_reset_trigger_sends_it_down()
    {
        // The ride time is set to 1 s and the car is placed at (400, 1) before riding. The reset
        // trigger is touched while the elevator is still at the bottom.
        var output = Level("set Elevator Elevator.time 1", "move tag:Player 400 1", "touch \"Hazards/Elevator Reset Trigger\" tag:Player",
            "touch Elevator tag:Player", "run 1.05");
        Assert.Equal(20, Y("Elevator"));
        // The car is now a child of the elevator, which is why its path starts "Elevator/". It
        // keeps the 1-unit gap it started with: 0 + 1 rising to 20 + 1.
        Assert.Equal(21, Y("Elevator/Player"));
        Assert.True(Go("Elevator").GetComponent<Elevator>().finished);
        Assert.True(Go("Elevator/Player/Player Car/Wheels/RearLeftWheel").GetComponent<WheelAlignment>().springs);
        // output holds the ride's text before the second Do runs, so the stop sound passes whether
        // it played at the top or on leaving.
        Assert.Contains("sound: play ElevatorStop", output + Do("leave Elevator/Player Elevator", "run 0.5"));
        // Leaving at the top does not send the elevator down.
        Assert.Equal(20, Y("Elevator"));
        Do("touch tag:Player \"Hazards/Elevator Reset Trigger\"", "run 4.05");
        Assert.Equal(0, Y("Elevator"));
        Assert.False(Go("Elevator").GetComponent<Elevator>().finished);
    }

    [Fact]
    public void Leaving_the_elevator_before_the_top_sends_it_down()
    {
        // The ride time is not set here. The car leaves after 1 s, and a further second later the
        // elevator is still above 5.
        Level("move tag:Player 400 1", "touch Elevator tag:Player", "run 1", "leave tag:Player Elevator", "run 1");
        Assert.True(Y("Elevator") > 5);
        Do("run 3.05");
        Assert.Equal(0, Y("Elevator"));
        // Once back at the bottom the car is unparented again.
        Assert.Null(Go("Player").transform.parent);
    }

    [Fact]
    public void Spike_platforms_cycle_between_their_triggers_and_hurt_once_per_visit()
    {
        // The entrance trigger starts the cycle; 1.5 s later the two platforms sit at opposite
        // ends.
        Level("touch tag:Player \"Hazards/Spikes Entrance\"", "run 1.5");
        Assert.InRange(Y("Hazards/Spike Platform 1"), 0, 0.5f);
        Assert.InRange(Y("Hazards/Spike Platform 2"), 1.5f, 2);
        // The wheel stays in while the body leaves and re-enters, so the visit never ends and only
        // one hit lands (100 to 90).
        Do("touch tag:Player \"Hazards/Spike Platform 1\"", "touch \"Player/Wheel Colliders/FrontLeftWheel\" \"Hazards/Spike Platform 1\"",
            "leave tag:Player \"Hazards/Spike Platform 1\"", "touch tag:Player \"Hazards/Spike Platform 1\"");
        Assert.Equal(90, PlayerStats.curHealth);
        // With both colliders out, the next entry is a new visit and hits again (90 to 80).
        Do("leave tag:Player \"Hazards/Spike Platform 1\"", "leave \"Player/Wheel Colliders/FrontLeftWheel\" \"Hazards/Spike Platform 1\"",
            "touch tag:Player \"Hazards/Spike Platform 1\"", "run 0.6");
        Assert.Equal(80, PlayerStats.curHealth);
        Assert.Equal(-0.5f, Y("Hazards/Spike Platform 1"), 3);
        Assert.Equal(2.5f, Y("Hazards/Spike Platform 2"), 3);
        // After the exit trigger, touching the entrance again does not restart the cycle. Platform
        // 1 rests at y 1 with no animation playing.
        Do("touch tag:Player \"Hazards/Spikes Exit\"", "touch tag:Player \"Hazards/Spikes Entrance\"", "run 3");
        Assert.Equal(1, Y("Hazards/Spike Platform 1"), 3);
        Assert.False(Go("Hazards/Spike Platform 1").animation.isPlaying);
    }

    [Fact]
    public void A_spike_sequence_runs_by_its_delays_restarts_and_the_stop_trigger_ends_everything()
    {
        // Each spike moves by its own delay from the entrances; the checks at 1.2, 2.4, 4.0 and
        // 5.2 s show them alternating between y 3 and y 4.5.
        Level("touch tag:Player \"Hazards/Sequence Entrance\"", "touch tag:Player \"Hazards/Spikes Entrance\"", "run 1.2");
        Assert.Equal(4.5f, Y("Hazards/Sequence Spike 1"), 1);
        Assert.Equal(3, Y("Hazards/Sequence Spike 2"), 1);
        Do("run 1.2");
        Assert.Equal(3, Y("Hazards/Sequence Spike 1"), 1);
        Assert.Equal(4.5f, Y("Hazards/Sequence Spike 2"), 1);
        Do("run 1.6");
        Assert.Equal(3, Y("Hazards/Sequence Spike 2"), 1);
        Do("run 1.2");
        Assert.Equal(4.5f, Y("Hazards/Sequence Spike 1"), 1);
        // The step lets the destroyed objects go before Find. The platform spikes of the other
        // trigger pair are stopped as well.
        Do("touch tag:Player \"Hazards/Spikes Stop Trigger\"", "step");
        Assert.Null(Go("Hazards/Spike Sequence"));
        Assert.Null(Go("Hazards/Sequence Spike 1"));
        Assert.Null(Go("Hazards/Spikes Stop Trigger"));
        Assert.False(Go("Hazards/Spike Platform 1").GetComponent<PlatformSpikes>().canMove);
    }

    [Fact]
    public void The_old_spike_sequence_moves_each_spike_once_from_the_level_start()
    {
        // This sequence starts at level load, so the test times it from the load with no extra
        // step.
        Do("load Level1", "run 1.2");
        Assert.Equal(-1.5f, Y("Hazards/Old Spike 1"), 1);
        Assert.Equal(0, Y("Hazards/Old Spike 2"), 1);
        Do("run 1");
        Assert.Equal(1.5f, Y("Hazards/Old Spike 2"), 1);
        Do("run 2");
        Assert.Equal(0, Y("Hazards/Old Spike 1"), 1);
        Assert.Equal(0, Y("Hazards/Old Spike 2"), 1);
    }

    [Fact]
    public void The_cameras_follow_the_car_by_their_rules_and_the_main_camera_keeps_its_bounds()
    {
        Level("move tag:Player 50 2", "run 0.3");
        var cam = Go("Main Camera").transform;
        Assert.InRange(cam.position.x, 10, 45);
        // Camera 2 sits at the car plus (4, 6, -25) after 0.3 s, while the main camera is still
        // catching up between x 10 and 45.
        Near(new Vector3(54, 8, -25), Go("Camera 2").transform.position);
        var billboard = Go("Hazards/Billboard").transform;
        // A dot product above 0.9999 between the billboard's forward and the direction to the
        // camera means the billboard faces the main camera.
        Assert.True(Vector3.Dot(billboard.forward, (cam.position - billboard.position).normalized) > 0.9999f);
        Do("move tag:Player 50 20", "run 2");
        // Once settled, the main camera sits 4 above and 20 in front of the car: (50, 20) gives
        // (50, 24, -20).
        Near(new Vector3(50, 24, -20), cam.position);
        Assert.False(RenderSettings.fog);
        Do("move tag:Player 50 -40", "run 2");
        // Far below the level the camera is at -37, not -36 as the offset would give, and fog
        // comes on with an empty skybox.
        Assert.Equal(-37, cam.position.y, 1);
        Assert.True(RenderSettings.fog);
        Assert.Equal("No Skybox", RenderSettings.skybox.name);
        Do("move tag:Player 2000 2", "run 2");
        // The car at x 2000 leaves the camera at x 1260, its right bound, and fog goes off again.
        Assert.Equal(1260, cam.position.x);
        Assert.False(RenderSettings.fog);
        Do("set \"Main Camera\" MainCamera.bossArena true", "set \"Main Camera\" MainCamera.cameraFixed false", "run 2");
        // Once the boss arena is on and the camera unfixed, it settles at (1232, 5.3) even with
        // the car still at x 2000.
        Assert.Equal(1232, cam.position.x);
        Assert.Equal(5.3f, cam.position.y, 1);
        Do("move tag:Player 100 2", "send \"Main Camera\" ResetCamera");
        // ResetCamera moves the camera to the car at once, with no run in between, keeping the
        // arena's y of 5.3.
        Near(new Vector3(100, 5.3f, -20), cam.position);
    }

    [Fact]
    public void Level_sounds_and_effects_play_blink_scroll_fade_and_slow()
    {
        // Do is used instead of Level so the output includes the sounds played when the level
        // starts.
        var output = Do("load Level1", "step");
        Assert.Contains("sound: play River", output);
        // Entering twice and exiting twice plays and stops the cave ambience once each.
        output = Do("touch tag:Player \"Hazards/Cave Entrance\"", "touch tag:Player \"Hazards/Cave Entrance\"",
            "touch tag:Player \"Hazards/Cave Exit\"", "touch tag:Player \"Hazards/Cave Exit\"");
        Assert.Equal(1, output.Split("play CaveAmbience").Length - 1);
        Assert.Equal(1, output.Split("stop CaveAmbience").Length - 1);
        Do("active Player/Shield on", "run 0.5");
        Assert.False(Go("Hazards/Cave Light").light.enabled);
        // The offsets equal a fixed rate times Time.time exactly, so they are set from elapsed
        // time rather than added up frame by frame.
        Assert.Equal(-0.5f * Time.time, Go("Hazards/Waterfall").renderer.material.GetTextureOffset("_MainTex").y);
        Assert.Equal(new Vector2(0.4f, 0.2f) * Time.time, Go("Player/Shield").renderer.material.GetTextureOffset("_ShieldTex2"));
        // The sign's alpha swings: about 0.5 at 0.5 s, near 0 at 1.05 s, and near 1 at 2.05 s.
        Assert.Equal(0.5f, Alpha("Hazards/Fading Sign"), 1);
        // The casing is opaque at 0.5 s and fully faded by 2.05 s.
        Assert.Equal(1, Alpha("Hazards/Spent Casing"));
        Do("run 0.55");
        Assert.True(Go("Hazards/Cave Light").light.enabled);
        Assert.InRange(Alpha("Hazards/Fading Sign"), 0, 0.15f);
        Do("run 1");
        Assert.InRange(Alpha("Hazards/Fading Sign"), 0.85f, 1);
        Assert.Equal(0, Alpha("Hazards/Spent Casing"), 1);
        Do("touch tag:Player Slime");
        Assert.True(Go("Slime").GetComponent<SlowPlayerMovement>().enabled);
        // "show" prints the object's fields; the slow component reports its slowed state there.
        Assert.Contains("slowed = True", Do("show Slime"));
    }

    [Fact]
    public void Triangles_builds_grid_meshes_split_under_65000_vertices_and_caches_them_until_cleanup()
    {
        // A 200 by 150 grid gives 30000 triangles of 3 unshared vertices each. At most 21666
        // triangles (64998 vertices) fit in one mesh under the 65000 limit, and the other 8334 go
        // into a second mesh.
        var meshes = Triangles.GetMeshes(200, 150);
        Assert.Equal(new[] { 21666 * 3, 8334 * 3 }, System.Array.ConvertAll(meshes, m => m.vertices.Length));
        Assert.Equal(new Vector3(-1, -1, 1), meshes[0].vertices[0]);
        Assert.Equal(new Vector3(0, 0, 1), Triangles.GetMesh(1, 6, 4, 2).vertices[2]);
        Assert.Equal(new Vector2(0.5f, 0.5f), Triangles.GetMesh(1, 6, 4, 2).uv2[0]);
        var last = meshes[1];
        Assert.Equal(new Vector2(0, 1), last.uv[last.uv.Length - 1]);
        // The last index equals the last vertex, so indices run in order with no vertex shared
        // between triangles.
        Assert.Equal(last.vertices.Length - 1, last.triangles[last.triangles.Length - 1]);
        // Swapping the dimensions returns the very same cached array.
        Assert.Same(meshes, Triangles.GetMeshes(150, 200));
        var small = Triangles.GetMeshes(10, 10);
        // A different size gives a new array.
        Assert.NotSame(meshes, small);
        Triangles.Cleanup();
        // Cleanup destroys the cached meshes, which Unity's == then reports as null; the next
        // request builds new ones.
        Assert.True(small[0] == null);
        Assert.False(Triangles.HasMeshes());
        Assert.NotSame(small, Triangles.GetMeshes(10, 10));
    }
}
