// Jobs J1-J8: splash, menus, options, pause, end of demo, IMGUI screens, level change.
using UnityEngine;
using Xunit;

public class FrontEndTests : GameTest
{
    [Fact]
    public void Startup_writes_the_current_screen_and_default_volumes_on_a_first_start()
    {
        var output = Do("load Startup", "step", "prefs");
        Assert.Contains("ScreenWidth = 1920", output);
        Assert.Contains("ScreenHeight = 1080", output);
        Assert.Contains("Fullscreen = 1", output);
        Assert.Contains("MusicVolume = 75", output);
        Assert.False(Screen.showCursor);
    }
}
