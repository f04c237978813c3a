// Level1's front-end objects: the trigger past the boss arena that ends the demo, the
// trigger that changes level keeping the car, and _Startup holding the player.
using UnityEngine;

public static partial class Scenes
{
    static partial void PlaceFrontEnd(Level l)
    {
        var end = At(Obj("End Level"), 1250, 108);
        Box(end, 2, 10, true);
        With<EndLevel>(end).curtain = l.curtain;

        // level counts scenes from 1: 4 is Level1 (build index 3), the demo's one level.
        var next = At(Obj("Next Level"), 1265, 108);
        Box(next, 2, 10, true);
        With<_LoadNextLevel>(next).level = 4;

        With<_Startup>(Obj("_Startup")).player = l.player;
    }
}
