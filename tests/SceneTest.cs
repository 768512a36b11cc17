using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene and empty PlayerPrefs, as a new install does.
/// </summary>
public abstract class SceneTest
{
    static SceneTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "hypercasual-tests-playerprefs.json"));
    }

    protected SceneTest()
    {
        EngineHost.Unload();
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Adds a component as a scene holds it: the fields are set before Awake runs.
    /// </summary>
    protected static T Add<T>(string name, params (string field, object value)[] fields) where T : Component
    {
        var gameObject = new GameObject(name);
        gameObject.SetActive(false);
        T component = gameObject.AddComponent<T>();
        foreach ((string field, object value) in fields)
            EngineHost.SetField(component, field, value);
        gameObject.SetActive(true);
        return component;
    }
}
