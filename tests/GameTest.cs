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

    // Static fields of the game's scripts back to their initial values, as a new player run has them
    // (taken before the first test runs: invoking a type initializer again does not rerun it).
    static readonly KeyValuePair<FieldInfo, object>[] InitialStatics = (
        from type in typeof(CarController).Assembly.GetTypes() where !type.ContainsGenericParameters
        from f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
        where !f.IsLiteral && !f.IsInitOnly
        select new KeyValuePair<FieldInfo, object>(f, f.GetValue(null))).ToArray();

    static void ResetGameStatics()
    {
        foreach (var pair in InitialStatics) pair.Key.SetValue(null, pair.Value);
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
