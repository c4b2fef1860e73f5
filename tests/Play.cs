using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The Unity stand-in holds one world per process, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the example host in a scene and types commands at it, as a player at the example would.
static class Play
{
    public static Host In(string scene, params string[] commands)
    {
        var host = new Host(Array.IndexOf(Host.SceneNames, scene));
        foreach (var command in commands)
        {
            host.Do(command);
        }
        return host;
    }

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    public static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();

    public static void Near(Vector3 expected, Vector3 actual) => Assert.InRange((actual - expected).magnitude, 0f, 0.01f);

    public static string Scene => SceneManager.GetActiveScene().name;
}
