// Unity's part for one scene, the kill/steal/defend minigame: its objects as the scene file holds them.
using UnityEngine;
using UnityEngine.UI;

public static class KillStealDefendScene
{
    public static TurnHandler TurnHandler;
    public static ScoreMotor ScoreMotor;

    public static void Build(int players)
    {
        GameObject turn = new GameObject("TurnHandler") { tag = "TurnHandler" };
        TurnHandler = turn.AddComponent<TurnHandler>();
        TurnHandler.timerText = NewText("TimerText");
        TurnHandler.roundText = NewText("RoundText");
        TurnHandler.roundsLeft = NewText("RoundsLeft");
        Host.Set(TurnHandler, "turnTime", 10.0);
        for (int i = 1; i <= players; i++) new GameObject("Action_" + i).AddComponent<Image>();

        ScoreMotor = BuildScoreSystem();
        new GameObject("LoadSceneScript").AddComponent<LoadSceneScript>();
        new GameObject("ItemHandler").AddComponent<ItemHandler>();

        for (int i = 1; i <= players; i++)
        {
            GameObject player = NewPlayer(i);
            player.AddComponent<KillStealDefendController>();
            new GameObject("X_Button_" + i).AddComponent<Image>();
            new GameObject("A_Button_" + i).AddComponent<Image>();
            new GameObject("B_Button_" + i).AddComponent<Image>();
        }
    }

    public static Text NewText(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.AddComponent<Text>();
    }

    /// <summary>The object tagged ScoreSystem: ScoreMotor, its winner text, four player panels and the score-change prefab.</summary>
    public static ScoreMotor BuildScoreSystem()
    {
        GameObject score = new GameObject("scorePanels") { tag = "ScoreSystem" };
        ScoreMotor motor = score.AddComponent<ScoreMotor>();
        motor.winnerText = NewText("WinnerText");
        motor.winnerText.enabled = false;

        GameObject change = Host.Prefab("ScoreChange");
        ScoreChange scoreChange = change.AddComponent<ScoreChange>();
        scoreChange.textObject = change.AddComponent<Text>();
        motor.scoreChangePrefab = change;

        for (int i = 0; i < 4; i++)
        {
            GameObject panel = new GameObject("PlayerPanel" + (i + 1));
            panel.transform.SetParent(score.transform, false);
            NewText("ScoreText", panel.transform);
            GameObject portrait = new GameObject("Portrait");
            portrait.transform.SetParent(panel.transform, false);
            portrait.AddComponent<Image>();
            motor.playerPanels[i] = panel;
        }
        return motor;
    }

    /// <summary>An object named and tagged as a player, with its stats.</summary>
    public static GameObject NewPlayer(int number)
    {
        GameObject player = new GameObject("Player" + number) { tag = "Player" };
        player.AddComponent<MeshRenderer>();
        PlayerStatsHandler stats = player.AddComponent<PlayerStatsHandler>();
        stats.material = new[] { new Material(), new Material(), new Material() };
        stats.initialHealth = 100;
        Host.Set(stats, "initialSpeed", 3f);
        Host.Set(stats, "initialDamage", 1f);
        Host.Set(stats, "playerNumber", number);
        Host.Set(stats, "disableGameObjects", new MonoBehaviour[0]);
        GameObject model = new GameObject("Model" + number);
        model.transform.SetParent(player.transform, false);
        Host.Set(stats, "Deathdicable", model);
        return player;
    }
}
