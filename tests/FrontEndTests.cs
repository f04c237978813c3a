// Splash, menus, options, pause, end of demo, IMGUI screens, level change.
using UnityEngine;
using UnityStandIn;
using Xunit;

public class FrontEndTests : GameTest
{
    const string Menu = "\"UI Root (2D)\"", Pause = "\"UI Root (2D)/Pause Menu\"";
    const string Audio = "\"UI Root (2D)/Panel/Audio Options\"", Video = "\"UI Root (2D)/Panel/Video Options\"";

    // A new run of the start on the same PlayerPrefs file.
    void Restart()
    {
        Host.Reset();
        // Scene registration follows the reset, before any scene is loaded again.
        Scenes.Register();
    }

    // Objects under UI Root (2D), inactive ones too.
    static GameObject Ui(string path) { return Host.Find("UI Root (2D)").transform.Find(path).gameObject; }
    static string Widget(string name) { return "\"UI Root (2D)/Panel/Video Options/" + name + "\""; }
    /// <summary>
    /// Curtain alpha: 0 once faded out, 1 when it fully covers.
    /// </summary>
    static float Alpha() { return Ui("Curtain").renderer.material.color.a; }

    [Fact]
    public void Splash_fades_the_curtain_out_and_in_and_loads_the_main_menu_at_4_5_seconds()
    {
        // By 1.2 s the curtain is fully out, and by 4.4 s fully back in.
        Do("load Startup", "run 1.2");
        Assert.Equal(0f, Alpha());
        Do("run 3.2");
        Assert.Equal(1f, Alpha());
        // Nothing loads by 4.45 s but the menu has by 4.55 s, which pins the load to about 4.5 s.
        Assert.DoesNotContain("loaded: Main Menu", Do("run 0.05"));
        Assert.Contains("loaded: Main Menu", Do("run 0.1"));
        // Half a second in the menu, then the whole output so far must hold no exception or error
        // line.
        Do("run 0.5");
        Assert.DoesNotContain("exception:", Output.ToString());
        Assert.DoesNotContain("error:", Output.ToString());
    }

    [Fact]
    public void Startup_writes_the_current_screen_and_default_volumes_on_a_first_start()
    {
        // On a first start the stub's current screen, 1920 x 1080 full screen, and a music volume
        // of 75 are written to the prefs, and the cursor is hidden.
        var output = Do("load Startup", "step", "prefs");
        Assert.Contains("ScreenWidth = 1920", output);
        Assert.Contains("ScreenHeight = 1080", output);
        Assert.Contains("Fullscreen = 1", output);
        Assert.Contains("MusicVolume = 75", output);
        Assert.False(Screen.showCursor);
    }

    [Fact]
    public void Startup_applies_saved_settings()
    {
        // Settings saved before the first load; Startup applies size, window mode, vsync,
        // antialiasing and the SFX volume from them.
        PlayerPrefs.SetInt("ScreenWidth", 1280); PlayerPrefs.SetInt("ScreenHeight", 720);
        PlayerPrefs.SetInt("Fullscreen", 0); PlayerPrefs.SetInt("Vsync", 0); PlayerPrefs.SetInt("Antialiasing", 8);
        PlayerPrefs.SetFloat("SfxVolume", 0.3f);
        var output = Do("load Startup", "screen", "audio");
        Assert.Contains("screen 1280 x 720, fullscreen False", output);
        Assert.Contains("antialiasing 8, vsync 0", output);
        Assert.Contains("category SFX 0.3", output);
        Assert.Contains("category Music 75", Do("load Startup", "audio")); // the default written before
    }

    // With a controller the menus go through the UICamera's controller input.
    [Fact]
    public void A_controller_enables_joystick_input_and_hides_the_cursor()
    {
        // With a pad attached before Startup, both managers' static joystick flags go on and each
        // UI scene's camera takes controller input instead of the mouse.
        Do("joystick Pad", "load Startup", "step");
        Assert.True(StartupManager.joystickEnabled);
        Assert.True(GameManager.joystickEnabled);
        foreach (var scene in new[] { "\"Main Menu\"", "EndDemo" })
        {
            Do("load " + scene, "step");
            var camera = Ui("Camera").GetComponent<UICamera>();
            Assert.True(camera.useController);
            Assert.False(camera.useMouse);
            Assert.False(Screen.showCursor);
        }
    }

    [Fact]
    public void New_game_slides_the_menu_out_fades_in_and_loads_level1_through_loading()
    {
        // NewGame starts the slide-out clip of each of the four anchors; the Bottom Left anchor's
        // object name has a space that its clip name lacks.
        var output = Do("load \"Main Menu\"", "step", "send " + Menu + " NewGame", "step");
        Assert.Contains("sound: play MainMenuMusic", output);
        Assert.True(Screen.showCursor);
        foreach (var anchor in new[] { "Top", "Center", "Bottom", "BottomLeft" })
            Assert.True(Ui("Panel/" + anchor.Replace("BottomLeft", "Bottom Left") + " Anchor")
                .animation.IsPlaying("_MainMenu" + anchor));
        // 1.5 s in the curtain is part way, by 2 s fully in, and 0.55 s later the Loading scene is
        // up with the cursor hidden.
        Do("run 1.5");
        Assert.InRange(Alpha(), 0.01f, 0.99f); // fading in from clear
        Do("run 0.5");
        Assert.Equal(1f, Alpha(), 0.0001f);
        output = Do("run 0.55");
        Assert.Contains("loaded: Loading", output);
        Assert.False(Screen.showCursor);
        // Level1 loads between 0.9 and 1.05 s after Loading.
        Assert.DoesNotContain("loaded: Level1", Do("run 0.9"));
        Assert.Contains("loaded: Level1", Do("run 0.15"));
    }

    [Fact]
    public void Main_menu_buttons_switch_panels_and_exit_quits()
    {
        Do("load \"Main Menu\"", "step");
        // Each pair is the message sent and the one panel that must then be active; the other four
        // panels must be off.
        string[][] steps =
        {
            new[] { "Logbook", "Logbook" }, new[] { "BackFromLogbook", "Main Menu" },
            new[] { "GameOptions", "Options" }, new[] { "AudioOptions", "Audio Options" },
            new[] { "BackFromAudioOptions", "Options" }, new[] { "VideoOptions", "Video Options" },
            new[] { "BackFromVideoOptions", "Options" }, new[] { "BackFromOptions", "Main Menu" },
        };
        foreach (var s in steps)
        {
            Do("send " + Menu + " " + s[0]);
            foreach (var panel in new[] { "Main Menu", "Logbook", "Options", "Audio Options", "Video Options" })
                Assert.Equal(panel == s[1], Ui("Panel/" + panel).activeSelf);
        }
        // ExitGame quits the game.
        Assert.Contains("quit", Do("send " + Menu + " ExitGame"));
    }

    [Fact]
    public void Audio_options_set_the_categories_and_the_saved_volumes_come_back_after_a_restart()
    {
        Do("load \"Main Menu\"", "step", "send " + Menu + " GameOptions", "send " + Menu + " AudioOptions", "step");
        // With no saved volume the music slider starts at 1.
        Assert.Equal(1f, Ui("Panel/Audio Options/Music Slider").GetComponent<UISlider>().sliderValue);
        // Music is set by a direct message; SFX is set on the slider itself, and that change
        // reaches the category volume, 0.6.
        Do("send " + Audio + " OnMusicSliderChange 0.4", "set \"UI Root (2D)/Panel/Audio Options/SFX Slider\" UISlider.sliderValue 0.6");
        Assert.Equal(0.6f, AudioController.GetCategoryVolume("SFX"));
        // Leaving the panel saves all three volumes, ambience untouched at 1.
        var output = Do("send " + Menu + " BackFromAudioOptions", "prefs");
        Assert.Contains("SfxVolume = 0.6", output);
        Assert.Contains("MusicVolume = 0.4", output);
        Assert.Contains("AmbienceVolume = 1", output);
        // After each restart the saved 0.4 music comes back whichever of these scenes is loaded
        // first.
        foreach (var scene in new[] { "\"Main Menu\"", "Level1", "EndDemo" })
        {
            Restart();
            Assert.Contains("category Music 0.4", Do("load " + scene, "audio"));
        }
    }

    [Fact]
    public void Video_options_pick_a_ratio_and_size_and_the_next_start_applies_them()
    {
        Do("load Startup", "load \"Main Menu\"", "send " + Menu + " GameOptions", "send " + Menu + " VideoOptions", "step");
        var sizes = Ui("Panel/Video Options/Resolutions").GetComponent<UIPopupList>();
        // The panel opens on the current 1920 x 1080 and 16:9.
        Assert.Equal("1920 x 1080", sizes.selection);
        Assert.Equal("16:9", Ui("Panel/Video Options/Aspect Ratio").GetComponent<UIPopupList>().selection);
        Assert.Contains("screen 1920 x 1080, fullscreen True", Do("screen")); // its own settings change nothing
        // The user's picks: the widgets send their messages to VideoOptions.
        Do("set " + Widget("Fullscreen") + " UICheckbox.isChecked false", "set " + Widget("Aspect Ratio") + " UIPopupList.selection 4:3");
        // Choosing 4:3 keeps only the stub sizes whose width is 4/3 of their height, so 1152 / 864
        // = 4/3 stays while 1280 x 1024, 5:4, drops out; the first is selected and applied at
        // once, windowed.
        Assert.Equal(new[] { "800 x 600", "1024 x 768", "1152 x 864" }, sizes.items);
        Assert.Equal("800 x 600", sizes.selection);
        Assert.Contains("screen 800 x 600, fullscreen False", Do("screen"));
        Do("set " + Widget("Resolutions") + " UIPopupList.selection \"1024 x 768\"", "set " + Widget("Vsync") + " UICheckbox.isChecked false",
            "set " + Widget("Antialiasing") + " UIPopupList.selection 4x", "set " + Widget("Antialiasing") + " UIPopupList.selection 16x");
        // The screen line reports size, window mode, cursor, antialiasing and vsync as picked
        // here; the cursor shows while in the menu.
        Assert.Contains("screen 1024 x 768, fullscreen False, cursor shown\nantialiasing 4, vsync 0", Do("screen").Replace("\r", ""));
        Do("send " + Menu + " BackFromVideoOptions");
        Restart();
        // After a restart Startup applies the saved 1024 x 768 windowed with vsync off and hides
        // the cursor, and reopening the panel shows the saved 4:3 and the unchecked vsync.
        Assert.Contains("screen 1024 x 768, fullscreen False, cursor hidden\nantialiasing 4, vsync 0", Do("load Startup", "screen").Replace("\r", ""));
        Do("load \"Main Menu\"", "send " + Menu + " GameOptions", "send " + Menu + " VideoOptions");
        Assert.Equal("4:3", Ui("Panel/Video Options/Aspect Ratio").GetComponent<UIPopupList>().selection);
        Assert.False(Ui("Panel/Video Options/Vsync").GetComponent<UICheckbox>().isChecked);
    }

    [Fact]
    public void Pause_freezes_and_mutes_resumes_from_the_main_panel_and_quits_to_the_menu()
    {
        // Escape in Level1 pauses: time stops, the global volume goes to 0, and the pause panel
        // and the cursor show.
        Do("load Level1", "step", "press escape", "step");
        Assert.True(PauseMenu.paused);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, AudioController.GetGlobalVolume());
        Assert.True(Ui("Pause Menu/Panel").activeSelf);
        Assert.True(Screen.showCursor);
        // Pause does nothing while the options panel is open; once back on the main panel it
        // resumes, restoring time scale, volume and the hidden cursor.
        Do("send " + Pause + " GameOptions", "press Pause", "step");
        Assert.True(PauseMenu.paused); // not from the options panel
        Do("send " + Pause + " BackFromOptions", "press Pause", "step");
        Assert.False(PauseMenu.paused);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, AudioController.GetGlobalVolume());
        Assert.False(Screen.showCursor);
        // Paused again, the ResumeGame button also restores time and hides the panel.
        Do("press Pause", "step", "send " + Pause + " ResumeGame");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Ui("Pause Menu/Panel").activeSelf);
        Do("press Pause", "step");
        // Quitting from a pause loads the menu with time, volume and the paused flag all restored.
        Assert.Contains("loaded: Main Menu", Do("send " + Pause + " QuitToMainMenu", "step"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, AudioController.GetGlobalVolume());
        Assert.False(PauseMenu.paused);
    }

    [Fact]
    public void Pause_does_nothing_while_a_tip_is_up_and_its_options_save_as_the_main_menu()
    {
        // While a tip window is open, escape brings up no pause panel.
        Do("load Level1", "step", "send " + Menu + " ShowTip 1", "press escape", "step");
        Assert.False(Ui("Pause Menu/Panel").activeSelf);
        // Once the tip is closed, changes made in the pause menu's audio and video options are
        // saved to PlayerPrefs as from the main menu, and going back leaves the Options panel
        // showing.
        Do("send " + Menu + " CloseWindow", "press escape", "step", "send " + Pause + " GameOptions",
            "send " + Pause + " AudioOptions", "step", "send \"UI Root (2D)/Pause Menu/Panel/Audio Options\" OnAmbienceSliderChange 0.2",
            "send " + Pause + " BackFromAudioOptions", "send " + Pause + " VideoOptions",
            "send \"UI Root (2D)/Pause Menu/Panel/Video Options\" OnFullscreenToggle false", "send " + Pause + " BackFromVideoOptions");
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("AmbienceVolume"));
        Assert.Equal(0, PlayerPrefs.GetInt("Fullscreen"));
        Assert.True(Ui("Pause Menu/Panel/Options").activeSelf);
    }

    [Fact]
    public void End_level_fades_in_once_and_the_end_of_the_demo_plays_its_music_and_links()
    {
        // Boss1 touching End Level starts nothing: the curtain stays inactive.
        Do("load Level1", "step", "touch \"End Level\" \"Boss1\"");
        Assert.False(Ui("Curtain").activeSelf); // not the player
        // The player touching it fades the curtain in over about 1 s, and the second touch at full
        // cover does not make EndDemo load twice.
        var output = Do("touch \"End Level\" Player", "run 0.5");
        Assert.InRange(Alpha(), 0.01f, 0.99f); // fading in from clear
        output += Do("run 0.5", "touch \"End Level\" Player");
        Assert.Equal(1f, Alpha(), 0.0001f);
        output += Do("run 0.6", "run 1.5");
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "loaded: EndDemo"));
        // The end scene plays its music with its panel and the cursor shown; GoToWebsite opens a
        // web address and QuitToMainMenu loads the menu.
        Assert.Contains("sound: play EndDemo", output);
        Assert.True(Ui("Panel").activeSelf);
        Assert.True(Screen.showCursor);
        Assert.Contains("open: http", Do("send " + Menu + " GoToWebsite"));
        Assert.Contains("loaded: Main Menu", Do("send " + Menu + " QuitToMainMenu", "step"));
    }

    [Fact]
    public void Imgui_main_menu_buttons_load_their_scenes_and_quit()
    {
        // Each IMGUI button is clicked by its label on a fresh load of _MainMenu.
        Assert.Contains("loaded: Level1", Do("load _MainMenu", "step", "click Continue", "step"));
        Assert.Contains("loaded: Level1", Do("load _MainMenu", "step", "click \"New Game\"", "step"));
        Assert.Contains("loaded: Options Menu", Do("load _MainMenu", "step", "click Options", "step"));
        Assert.Contains("quit", Do("load _MainMenu", "step", "click Quit", "step"));
    }

    [Fact]
    public void Volume_menu_slider_sets_the_listener_and_a_saved_value_comes_back()
    {
        // A slider value of 7 gives a listener volume of 0.7, a tenth of it.
        Do("load \"Options Menu\"", "step", "slider 7", "step", "step");
        Assert.Equal(0.7f, AudioListener.volume, 4);
        // Save stores both the raw 7 and the 0.7 volume; after a restart, opening the menu applies
        // the saved volume again.
        Do("click Save", "step");
        Assert.Equal(7f, PlayerPrefs.GetFloat("SliderValue"));
        Assert.Equal(0.7f, PlayerPrefs.GetFloat("MasterVolume"), 4);
        Restart();
        Do("load \"Options Menu\"", "step", "step");
        Assert.Equal(0.7f, AudioListener.volume, 4);
        Assert.Contains("loaded: Main Menu", Do("click Back", "step"));
    }

    [Fact]
    public void Controls_lists_actions_with_their_keys_and_back_loads_the_options_menu()
    {
        // The gui command lists the IMGUI controls drawn, each action's label with its key
        // buttons.
        var output = Do("load Controls", "step", "gui");
        Assert.Contains("Label \"Jump: \"", output);
        Assert.Contains("Button \"Spacebar\"", output);
        Assert.Contains("Button \"Middle Click\"", output);
        Assert.Contains("loaded: Options Menu", Do("click Back", "step"));
    }

    [Fact]
    public void Level_select_loads_a_level_only_once_the_one_before_is_unlocked()
    {
        Do("load LevelSelect", "step");
        // Level Two stays shut until levelOne is set; once unlocked, the output names level2 in
        // quotes.
        Assert.DoesNotContain("level2", Do("click \"Level Two\"", "step"));
        Assert.Contains("'level2'", Do("set LevelSelect LevelSelect.levelOne true", "click \"Level Two\"", "step"));
        Assert.Contains("loaded: Level1", Do("click \"Level One\"", "step"));
    }

    [Fact]
    public void Next_level_trigger_keeps_the_player_and_the_car_resets_its_flags_and_music()
    {
        // The car is left dead, frozen, paused and with mag rims, and its Player object is held
        // before the next level loads.
        Do("load Level1", "step", "move Player 50 3", "set Player CarController.playerDead true",
            "set Player CarController.canMove false", "set " + Pause + " PauseMenu.paused true", "set Player CarController.magRims true");
        var kept = GameObject.FindWithTag("Player");
        // Touching Next Level reloads Level1 with its music; the same player object survives at x
        // 50 and every flag set above is cleared.
        var output = Do("touch \"Next Level\" Player", "step");
        Assert.Contains("loaded: Level1", output);
        Assert.Contains("sound: play LevelMusic1", output);
        Assert.False(kept == null);
        Assert.Equal(50f, kept.transform.position.x);
        Assert.False(CarController.playerDead);
        Assert.True(CarController.canMove);
        Assert.False(PauseMenu.paused);
        Assert.False(CarController.magRims);
    }

    [Fact]
    public void Startup_object_reactivates_its_player_after_a_load_unless_it_is_kept()
    {
        // The _Startup object's OnLevelWasLoaded reactivates a switched-off Player.
        Do("load Level1", "step", "active Player off", "send _Startup OnLevelWasLoaded 3");
        var player = Host.Find("Player");
        Assert.True(player.activeSelf);
        Do("active Player off");
        // With dontDestroy set it leaves the player inactive.
        PlayerStats.dontDestroy = true;
        Do("send _Startup OnLevelWasLoaded 3");
        Assert.False(player.activeSelf);
    }
}
