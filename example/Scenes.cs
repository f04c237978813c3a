// The game's scenes, built in code in build order: each holds just the objects, children, tags,
// layers, prefabs and pools that its scripts look up, reference or spawn.
using UnityEngine;
using UnityStandIn;

public static partial class Scenes
{
    public static void Register()
    {
        Host.RegisterScene("Startup", Startup);
    }

    static GameObject Obj(string name, GameObject parent = null, string tag = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        if (tag != null) go.tag = tag;
        return go;
    }

    // A full-screen black quad that TweenAlpha fades.
    static GameObject Curtain(GameObject parent)
    {
        var curtain = Obj("Curtain", parent);
        curtain.AddComponent<MeshRenderer>().material.color = Color.black;
        return curtain;
    }

    static void Startup()
    {
        var root = Obj("UI Root (2D)");
        var startup = Obj("Startup").AddComponent<Startup>();
        startup.curtain = Curtain(root);
        Obj("StartupManager").AddComponent<StartupManager>();
        Obj("GameManager").AddComponent<GameManager>();
    }
}
