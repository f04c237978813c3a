// The start: Startup reaches the main menu by itself, and Level1 plays with no script failing.
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void The_start_reaches_the_main_menu_and_level1_plays_without_exceptions()
    {
        var output = Do("load 0", "run 5", "load Level1", "run 2", "list", "show tag:Player");
        Assert.Contains("loaded: Main Menu", output);
        Assert.Contains("loaded: Level1", output);
        Assert.DoesNotContain("exception:", output);
        Assert.DoesNotContain("error:", output);
    }
}
