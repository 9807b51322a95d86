using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty player (no objects, scenes or saved data) and builds what the
/// scene under test would hold.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Host.Reset(dataPath);
    }

    public void Dispose()
    {
        Host.Reset();
        GameObjectActivateDeactivate.isShowing = false;   // a static of the game's, fresh at each start of the app
        if (Directory.Exists(dataPath))
        {
            Directory.Delete(dataPath, true);
        }
    }

    /// <summary>A new object holding one component, built as a scene holds it (Awake after the build).</summary>
    protected static T Make<T>(string name = null, Action<T> set = null) where T : Component
    {
        return Host.Build(() =>
        {
            T component = new GameObject(name ?? typeof(T).Name).AddComponent<T>();
            set?.Invoke(component);
            return component;
        });
    }
}
