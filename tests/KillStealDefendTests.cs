/*
 * Drives a three-player Kill-Steal-Defend match. Pick presses each listed player's Action button
 * for one frame, with null skipping that player. Reveal steps frames until the round text is back
 * to "Choose an Action!" or the TurnHandler is deactivated. The test covers unaffordable picks,
 * round results and the final winner.
 */
using UnityEngine;
using Xunit;

public class KillStealDefendTests
{
    static void Pick(params string[] picks)
    {
        for (int p = 1; p <= picks.Length; p++) if (picks[p - 1] != null) Host.Press("Action" + picks[p - 1] + "_Player" + p);
        Host.Frame();
        for (int p = 1; p <= picks.Length; p++) if (picks[p - 1] != null) Host.Release("Action" + picks[p - 1] + "_Player" + p);
    }

    static void Reveal()
    {
        TurnHandler turn = KillStealDefendScene.TurnHandler;
        // The do-while runs at least one frame, because the text may still read "Choose an
        // Action!" right after picking.
        do Host.Frame(); while (turn.gameObject.activeSelf && turn.roundText.text != "Choose an Action!");
    }

    [Fact]
    public void PicksCostsStealKillDefendAndWinner()
    {
        Game.Fresh("KillStealDefend", 1, 2, 3);
        KillStealDefendScene.Build(3);
        Host.Frame();
        ScoreMotor score = KillStealDefendScene.ScoreMotor;

        // Kill and defend can't be afforded at 0 points: those presses leave the player unready.
        Pick("A", "B", "X");
        Assert.False(GameObject.Find("Player1").GetComponent<PlayerStatsHandler>().ActionBool);
        Assert.True(GameObject.Find("Player3").GetComponent<PlayerStatsHandler>().ActionBool);
        Assert.Equal(Color.grey, GameObject.Find("A_Button_1").GetComponent<UnityEngine.UI.Image>().color);
        // Player 3 is already ready, so only players 1 and 2 pick again.
        Pick("X", "X", null);
        Reveal();
        Assert.Equal(new[] { 5, 5, 5 }, new[] { score.GetPoints(1), score.GetPoints(2), score.GetPoints(3) });

        Pick("X", "X", "X");
        Reveal();
        // Player 1 pays 10 to kill, player 2 pays 2 to defend and is spared, player 3 steals and is killed.
        Pick("A", "B", "X");
        Reveal();
        Assert.Equal(new[] { 0, 8, 0 }, new[] { score.GetPoints(1), score.GetPoints(2), score.GetPoints(3) });

        // All-steal rounds repeat until the turn handler deactivates; by then player 2 has 33
        // points and wins.
        while (KillStealDefendScene.TurnHandler.gameObject.activeSelf)
        {
            Pick("X", "X", "X");
            Reveal();
        }
        Assert.Equal(33, score.GetPoints(2));
        Assert.Equal("BJORN WINS!", score.winnerText.text);
        Assert.Equal(Color.blue, score.winnerText.color);
    }
}
