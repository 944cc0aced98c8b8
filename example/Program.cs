// Starts the kill/steal/defend minigame with players 1 to 3 and plays it through the stand-in's
// controllers until TurnHandler ends the game.
using System;
using UnityEngine;

public static class Program
{
    // Each round's picks for players 1 to 3; the last round repeats until the game ends.
    static readonly string[][] Rounds =
    {
        new[] { "X", "X", "X" },
        new[] { "X", "X", "X" },
        new[] { "A", "B", "X" },
        new[] { "X", "X", "X" },
    };

    public static void Main()
    {
        Host.Reset("KillStealDefend");
        PlayersPlaying.SetFalse();
        PlayersPlaying.LookatOnetimeUsed = true;
        for (int i = 1; i <= 3; i++) PlayersPlaying.SetActivePlayer(i);
        KillStealDefendScene.Build(3);
        Host.Frame();

        TurnHandler turn = KillStealDefendScene.TurnHandler;
        ScoreMotor score = KillStealDefendScene.ScoreMotor;
        for (int round = 0; turn.gameObject.activeSelf; round++)
        {
            string[] picks = Rounds[Math.Min(round, Rounds.Length - 1)];
            Console.WriteLine("Round " + (round + 1) + ": " + Describe(picks));
            for (int p = 1; p <= 3; p++) Host.Press("Action" + picks[p - 1] + "_Player" + p);
            Host.Frame();
            for (int p = 1; p <= 3; p++) Host.Release("Action" + picks[p - 1] + "_Player" + p);
            // The reveal runs until the next round asks for actions, or the game is over.
            do Host.Frame(); while (turn.gameObject.activeSelf && turn.roundText.text != "Choose an Action!");
            Console.WriteLine("  scores: " + score.GetPoints(1) + ", " + score.GetPoints(2) + ", " + score.GetPoints(3));
        }
        Console.WriteLine(score.winnerText.text);
    }

    static string Describe(string[] picks)
    {
        string[] names = new string[picks.Length];
        for (int i = 0; i < picks.Length; i++)
            names[i] = "Player " + (i + 1) + " " + (picks[i] == "X" ? "steals" : picks[i] == "A" ? "kills" : "defends");
        return string.Join(", ", names);
    }
}
