// The start: registers the game's scenes in build order, loads build index 0, then plays frames
// as the commands on standard input say (shared/PLAY.md has the table).
using System;

public static class Program
{
    public static int Main()
    {
        Scenes.Register();
        var runner = new CommandRunner(Console.Out);
        runner.Execute("load 0");
        string line;
        while (!runner.Finished && (line = Console.ReadLine()) != null) runner.Execute(line);
        return 0;
    }
}
