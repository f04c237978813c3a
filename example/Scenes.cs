// The game's scenes, built in code in build order: each holds just the objects, children, tags,
// layers, prefabs and pools that its scripts look up, reference or spawn. Level1 is built in
// Scenes.Level1.cs and the files beside it.
using UnityEngine;
using UnityStandIn;

public static partial class Scenes
{
    /// <summary>
    /// Layer index that PlaceWeapons gives the firing range wall; Unity layers run from 0 to 31, so
    /// any new value must stay in that range.
    /// </summary>
    public const int LevelGeometry = 8;

    /// <summary>
    /// Maps each scene name to the code that builds it. Five entries use builder methods (Level1 is
    /// built in its own partial file); the other four each make one object with one component.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("Startup", Startup);
        Host.RegisterScene("Main Menu", MainMenuScene);
        Host.RegisterScene("Loading", () => Obj("LoadingScreen").AddComponent<LoadingScreen>());
        Host.RegisterScene("Level1", Level1);
        Host.RegisterScene("EndDemo", EndDemoScene);
        Host.RegisterScene("Options Menu", OptionsMenu);
        Host.RegisterScene("_MainMenu", () => Obj("Menu").AddComponent<_MainMenu>());
        Host.RegisterScene("LevelSelect", () => Obj("LevelSelect").AddComponent<LevelSelect>());
        Host.RegisterScene("Controls", () => Obj("Controls").AddComponent<Controls>());
    }

    /// <summary>
    /// The local position is zeroed after parenting, so a child starts at its parent's origin until
    /// At moves it. SetActive(false) runs last, so an inactive object is still parented and tagged,
    /// and a child under it is also hidden.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, string tag = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) { go.transform.parent = parent.transform; go.transform.localPosition = Vector3.zero; }
        if (tag != null) go.tag = tag;
        if (!active) go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Sets the world position, not the local one, so a child gets absolute coordinates. For
    /// example, Boss1's arena trigger At(…, 1200, 106) lands at x 1200 whatever its parent's
    /// position. Call it after Obj, whose parenting zeroes the local position.
    /// </summary>
    static GameObject At(GameObject go, float x, float y, float z = 0)
    {
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Each call adds a new component even if one of that type is already there, and returns it so
    /// the caller can set its fields.
    /// </summary>
    static T With<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    /// <summary>
    /// The color's alpha carries the translucency of the shield and beams, and the clear start of a
    /// hidden curtain.
    /// </summary>
    static GameObject Visible(GameObject go, Color color)
    {
        go.AddComponent<MeshRenderer>().material.color = color;
        return go;
    }

    /// <summary>
    /// Width and height go on x and y, and depth is always 2. For example, Box(killzone, 1400, 10,
    /// true) makes a 1400 × 10 × 2 trigger. It returns the collider, so callers that need the
    /// object use .gameObject.
    /// </summary>
    static BoxCollider Box(GameObject go, float w, float h, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(w, h, 2);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// An emitter emits from the start unless the caller sets particleEmitter.emit to false, as the
    /// teleport beam, paw dust and jump dust do.
    /// </summary>
    static GameObject Emitter(string name, GameObject parent, bool active = true)
    {
        var go = Obj(name, parent, null, active);
        go.AddComponent<ParticleEmitter>();
        go.AddComponent<ParticleAnimator>();
        return go;
    }

    // A full-screen black quad that TweenAlpha fades.
    static GameObject Curtain(GameObject parent, bool active = true)
    {
        // One that is faded in later starts clear.
        return Visible(Obj("Curtain", parent, null, active), active ? Color.black : new Color(0, 0, 0, 0));
    }

    /// <summary>
    /// The curtain uses Curtain's default active = true, so the startup screen begins fully black.
    /// </summary>
    static void Startup()
    {
        var root = Obj("UI Root (2D)");
        var startup = Obj("Startup").AddComponent<Startup>();
        startup.curtain = Curtain(root);
        Obj("StartupManager").AddComponent<StartupManager>();
        Obj("GameManager").AddComponent<GameManager>();
    }

    // The panels that MainMenu and PauseMenu switch between, with the audio and video options.
    sealed class MenuPanels
    {
        public GameObject main, logbook, options, audio, video;
        public AudioOptions audioOptions;
        public VideoOptions videoOptions;
    }

    /// <summary>
    /// Only "Main Menu" starts active, and the other four panels start hidden. Each slider, popup
    /// and checkbox names a method for the panel that holds the matching options component to
    /// receive.
    /// </summary>
    static MenuPanels Panels(GameObject parent)
    {
        var p = new MenuPanels
        {
            main = Obj("Main Menu", parent),
            logbook = Obj("Logbook", parent, null, false),
            options = Obj("Options", parent, null, false),
            audio = Obj("Audio Options", parent, null, false),
            video = Obj("Video Options", parent, null, false)
        };
        p.audioOptions = With<AudioOptions>(p.audio);
        p.audioOptions.sfxSlider = Slider("SFX Slider", p.audio, "OnSfxSliderChange");
        p.audioOptions.musicSlider = Slider("Music Slider", p.audio, "OnMusicSliderChange");
        p.audioOptions.ambienceSlider = Slider("Ambience Slider", p.audio, "OnAmbienceSliderChange");
        p.videoOptions = With<VideoOptions>(p.video);
        // This popup gets no items here, unlike the aspect ratio and antialiasing popups.
        p.videoOptions.resolutionsMenu = Popup("Resolutions", p.video, "OnResolutionSelectionChange");
        p.videoOptions.aspectRatioMenu = Popup("Aspect Ratio", p.video, "OnAspectRatioSelectionChange", "16:9", "16:10", "5:4", "4:3");
        p.videoOptions.antialiasingMenu = Popup("Antialiasing", p.video, "OnAntiAliasingSelectionChange", "Off", "2x", "4x", "8x");
        p.videoOptions.fullscreenCheckbox = Checkbox("Fullscreen", p.video, "OnFullscreenToggle");
        p.videoOptions.vsyncCheckbox = Checkbox("Vsync", p.video, "OnVsyncToggle");
        return p;
    }

    // A popup and a checkbox that report to their parent's VideoOptions.
    static UIPopupList Popup(string name, GameObject panel, string function, params string[] items)
    {
        var popup = With<UIPopupList>(Obj(name, panel));
        // Items keep the order given, and with none the list stays as the new UIPopupList left it.
        popup.items.AddRange(items);
        popup.eventReceiver = panel;
        popup.functionName = function;
        return popup;
    }

    static UICheckbox Checkbox(string name, GameObject panel, string function)
    {
        var checkbox = With<UICheckbox>(Obj(name, panel));
        checkbox.eventReceiver = panel;
        checkbox.functionName = function;
        return checkbox;
    }

    // A slider that reports its value to its parent's AudioOptions.
    static UISlider Slider(string name, GameObject panel, string function)
    {
        var slider = With<UISlider>(Obj(name, panel));
        slider.eventReceiver = panel;
        slider.functionName = function;
        return slider;
    }

    /// <summary>
    /// The whole panel starts inactive and the curtain starts clear, unlike the one Startup makes.
    /// </summary>
    static void MainMenuScene()
    {
        var root = Obj("UI Root (2D)");
        With<UICamera>(Obj("Camera", root));
        var menu = With<MainMenu>(root);
        menu.panel = Obj("Panel", root, null, false);
        var p = Panels(menu.panel);
        menu.mainMenu = p.main; menu.logbook = p.logbook; menu.optionsMenu = p.options;
        menu.audioMenu = p.audio; menu.videoMenu = p.video;
        menu.audioOptions = p.audioOptions; menu.videoOptions = p.videoOptions;
        menu.topAnchorGroup = SlideOut("Top Anchor", menu.panel, "_MainMenuTop");
        menu.centerAnchorGroup = SlideOut("Center Anchor", menu.panel, "_MainMenuCenter");
        menu.bottomAnchorGroup = SlideOut("Bottom Anchor", menu.panel, "_MainMenuBottom");
        menu.bottomLeftAnchorGroup = SlideOut("Bottom Left Anchor", menu.panel, "_MainMenuBottomLeft");
        menu.spaceship = Obj("Spaceship");
        // The camera takes the MainCamera tag from Obj, and only its GameObject is handed to the
        // menu.
        menu.mainCamera = With<Camera>(Obj("Main Camera", null, "MainCamera")).gameObject;
        menu.curtain = Curtain(root, false);
        menu.cursorTexture = new Texture2D { name = "Cursor" };
    }

    /// <summary>
    /// Each anchor group gets one one-second clip, stored under the same name as its key so the
    /// menu can play it by name.
    /// </summary>
    static GameObject SlideOut(string name, GameObject parent, string clip)
    {
        var go = Obj(name, parent);
        With<Animation>(go).AddClip(new AnimationClip { name = clip, length = 1f }, clip);
        return go;
    }

    static void EndDemoScene()
    {
        var root = Obj("UI Root (2D)");
        With<UICamera>(Obj("Camera", root));
        var end = With<EndDemo>(root);
        // Like the main menu's panel, it starts hidden.
        end.panel = Obj("Panel", root, null, false);
        end.cursorTexture = new Texture2D { name = "Cursor" };
    }

    static void OptionsMenu()
    {
        // The scene holds only this one object and its component.
        Obj("Volume Menu").AddComponent<_VolumeMenu>();
    }
}
