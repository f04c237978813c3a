// Each test starts the start's scenes afresh: the engine's statics and the game's statics reset,
// PlayerPrefs in a file of its own, and the output of the command runner captured.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Output = new StringWriter();
    protected readonly CommandRunner Runner;
    readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefsFile);
        Host.Reset();
        ResetGameStatics();
        Scenes.Register();
        Runner = new CommandRunner(Output);
    }

    // Static fields of the game's scripts back to their initial values, as a new player run has them:
    // the values read before any test ran (a type initializer does not run again when invoked).
    static readonly Dictionary<FieldInfo, object> Initial = typeof(CarController).Assembly.GetTypes()
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral && !f.IsInitOnly && !f.DeclaringType.ContainsGenericParameters).ToDictionary(f => f, f => f.GetValue(null));

    static void ResetGameStatics()
    {
        foreach (var pair in Initial) pair.Key.SetValue(null, pair.Value);
    }

    // Runs the commands and gives what they printed.
    protected string Do(params string[] commands)
    {
        int start = Output.GetStringBuilder().Length;
        foreach (var command in commands) Runner.Execute(command);
        return Output.ToString().Substring(start);
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", null);
        if (File.Exists(prefsFile)) File.Delete(prefsFile);
    }
}
