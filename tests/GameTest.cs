// Each test starts the start's scenes afresh: the engine's statics and the game's statics reset,
// PlayerPrefs in a file of its own, and the output of the command runner captured.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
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

    // The game's static fields as a new player run has them, taken before any test runs (invoking
    // a type initializer that has run already leaves the fields as they are).
    static readonly List<KeyValuePair<FieldInfo, object>> InitialStatics = Snapshot();

    static List<KeyValuePair<FieldInfo, object>> Snapshot()
    {
        var list = new List<KeyValuePair<FieldInfo, object>>();
        foreach (var type in typeof(CarController).Assembly.GetTypes())
        {
            if (type.ContainsGenericParameters) continue;
            RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly) list.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
        }
        return list;
    }

    // Static fields of the game's scripts back to their initial values.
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
