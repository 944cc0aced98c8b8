using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine state is global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh game for each test: the engine cleared and the scripts' static state as at launch.</summary>
public static class Game
{
    public static void Fresh(string scene, params int[] joined)
    {
        Reset(scene);
        PlayersPlaying.SetFalse();
        PlayersPlaying.LookatOnetimeUsed = true;
        foreach (int p in joined) PlayersPlaying.SetActivePlayer(p);
        PlayersPlaying.ResetPlayersAlive();
    }

    /// <summary>No player joined yet: the first cursor's Update sets the players up.</summary>
    public static void Reset(string scene)
    {
        Host.Reset(scene);
        foreach (System.Type t in new[] { typeof(PlayersPlaying), typeof(TournamentMode), typeof(CheckpointCheckers), typeof(GameLogger) })
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            {
                object value = f.GetValue(null);
                if (value is IDictionary map) map.Clear();
                else if (value is IList list) { if (list is System.Array array) System.Array.Clear(array); else list.Clear(); }
                else if (!f.IsLiteral && f.FieldType.IsValueType) f.SetValue(null, System.Activator.CreateInstance(f.FieldType));
            }
        PlayersPlaying.SetMenuLoadingScreen = true;
    }

    public static Camera MainCamera()
    {
        GameObject go = new GameObject("Main Camera") { tag = "MainCamera" };
        return go.AddComponent<Camera>();
    }

    /// <summary>An empty object at a world position, as a marker or a figure.</summary>
    public static GameObject At(string name, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        return go;
    }

    public static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
    {
        Assert.True(Vector3.Distance(expected, actual) < tolerance, "expected " + expected + ", got " + actual);
    }

    /// <summary>Presses a button for one frame, then lets it go.</summary>
    public static void Tap(string button)
    {
        Host.Press(button);
        Host.Frame();
        Host.Release(button);
        Host.Frame();
    }
}
