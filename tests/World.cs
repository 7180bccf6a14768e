using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a fresh world with its own empty PlayerPrefs file.</summary>
public abstract class World : IDisposable
{
    readonly string m_prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    protected World()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", m_prefs);
        PlayerLoop.Reset();
    }

    public void Dispose() { File.Delete(m_prefs); }

    /// <summary>Plays the player's commands and gives every printout they made.</summary>
    protected static string Play(params string[] commands)
    {
        return string.Concat(commands.Select(Program.Run));
    }

    /// <summary>Starts the player through the splash to the given scene, with its scene table.</summary>
    protected static string Launch(string splashNextScene = "InitializeScene")
    {
        SceneTable.Register(splashNextScene);
        return Program.Start() + Play("wait 2.5");
    }

    protected static string Text(string name) { return GameObject.Find(name).GetComponent<GUIText>().text; }
}
