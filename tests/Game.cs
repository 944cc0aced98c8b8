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
        Host.Reset(scene);
        foreach (System.Type t in new[] { typeof(PlayersPlaying), typeof(TournamentMode), typeof(CheckpointCheckers) })
            t.TypeInitializer.Invoke(null, null);
        PlayersPlaying.SetFalse();
        PlayersPlaying.LookatOnetimeUsed = true;
        foreach (int p in joined) PlayersPlaying.SetActivePlayer(p);
        PlayersPlaying.ResetPlayersAlive();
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
