/*
 * Keeps one shared checkpoint flag per player number. CheckPoint sets it, Laps reads it and clears
 * it when it scores a lap, and Car clears it on respawn.
 */
using System.Collections.Generic;
using UnityEngine;

public static class CheckpointCheckers 
{
    static Dictionary<int, bool> CheckPointSystem = new Dictionary<int, bool>();

    public static void SetPlayers()
    {
        for(int i = 1; i < 5; i++)
        {
            if (PlayersPlaying.GetPlayerActive(i))
            {
                CheckPointSystem[i] = false;
            }
            
        }
    }

    /// <summary>
    /// Reads with the dictionary indexer, so a player number that SetPlayers never added throws
    /// KeyNotFoundException; the setters below add missing keys instead.
    /// </summary>
    public static bool getIfCharacterhavePassed(int PlayerNumber)
    {
        return CheckPointSystem[PlayerNumber];
    }

    public static void resetCheckPoint(int PlayerNumber)
    {
        CheckPointSystem[PlayerNumber] = false;
    }

    public static void GiveCheckPoint(int PlayerNumber)
    {
        CheckPointSystem[PlayerNumber] = true;
    }
}
