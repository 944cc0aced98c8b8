/*
 * Checks the score panels, the session story log and several scene-dressing components. Portrait
 * and Changes find a player's panel by the name "PlayerPanel" plus the number. They return its
 * portrait image or its spawned change texts. Each test starts a scene with Game.Fresh, builds
 * only what it needs, and advances frames or simulated seconds to check timed behaviour.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScoreAndSceneTests
{
    static Image Portrait(int player) { return GameObject.Find("PlayerPanel" + player).transform.Find("Portrait").GetComponent<Image>(); }
    static Text[] Changes(int player)
    {
        // Filtering by the clone name keeps only spawned change popups and leaves out the panel's
        // own ScoreText.
        return GameObject.Find("PlayerPanel" + player).GetComponentsInChildren<Text>().Where(t => t.name == "ScoreChange(Clone)").ToArray();
    }

    [Fact]
    public void PointsShowFloatingChangesHeldWhileHiddenAndTheResultReturnsToTheHub()
    {
        Game.Fresh("BombDrop", 1, 2, 3);
        // With the hub in the build list, the result can load it; the last assertion expects that
        // to be the only scene loaded.
        Host.BuildScenes = new List<string> { "MainMenu", "MinigameHub" };
        Arena.Build();
        Host.Frame();
        ScoreMotor score = Arena.Score;
        score.ChangePoints(1, 3);
        Assert.Equal("3", GameObject.Find("PlayerPanel1").transform.Find("ScoreText").GetComponent<Text>().text);
        Text change = Changes(1).Single();
        Assert.Equal("+3", change.text);
        Host.Frame();
        score.ChangePoints(2, -2);
        Assert.Equal("-2", Changes(2).Single().text);
        // Only the red channel is compared.
        Assert.Equal(Color.red.r, Changes(2).Single().color.r);
        Vector3 start = change.transform.position;
        Host.Run(0.4f);
        // After 0.4 s the popup has moved down and started to fade.
        Assert.True(change.transform.position.y < start.y && change.color.a < 1);
        Host.Run(0.5f);
        // By 0.9 s in all, the ScoreChange component is gone.
        Assert.Null(change.GetComponent<ScoreChange>());

        score.HideScore(3);
        score.ChangePoints(3, 5);
        score.ChangePoints(3, 2);
        // While player 3's score is hidden, neither change spawns a popup.
        Assert.Empty(Changes(3));
        score.ShowScore(3);
        // Showing the score again spawns a popup only for the latest change, +2, while the total
        // holds both changes, 5 + 2 = 7.
        Assert.Equal("+2", Changes(3).Single().text);
        Assert.Equal(7, score.GetPoints(3));

        score.ReadyEffect(1);
        Assert.Equal(Color.green, Portrait(1).color);
        score.KillEffect(4);
        // Player 4 did not join this game, so the kill effect leaves the portrait white.
        Assert.Equal(Color.white, Portrait(4).color);
        score.KillEffect(1);
        Assert.Equal(Color.red, Portrait(1).color);
        score.ChangePoints(1, 10);
        // While player 1 is killed, the +10 is not added and the score stays at 3.
        Assert.Equal(3, score.GetPoints(1));
        score.ResurrectEffect(1);
        Assert.Equal(Color.white, Portrait(1).color);
        score.RemoveAllPoints(1);
        Assert.Equal(0, score.GetPoints(1));

        score.ChangePoints(1, 7);
        score.CalculateWinner();
        // Player 1 at 7 ties player 3 at 7, so the result is a draw.
        Assert.Equal("IT'S A DRAW!", score.winnerText.text);
        score.ChangePoints(1, 1);
        score.CalculateWinner();
        // One more point gives player 1 a lead of 8 against 7, and the winner text turns red.
        Assert.Equal("WOODS WINS!", score.winnerText.text);
        Assert.Equal(Color.red, score.winnerText.color);
        Host.Run(3.1f);
        // About 3 s after the result the hub is loaded, and it is the only scene loaded.
        Assert.Equal(new[] { "MinigameHub" }, Host.Loaded);
    }

    [Fact]
    public void TheStoryLogGetsANewSessionFolderLinesEpochsAndTheSessionEnd()
    {
        Game.Fresh("MainMenu");
        // The logger does not exist yet. The log is expected to hold exactly four lines, none of
        // them this one.
        GameLogger.WriteStory("Too early", "nothing is written");
        // Existing session folders are recorded first, so the folder the new logger creates is the
        // single new entry.
        string[] before = Directory.Exists("Logs") ? Directory.GetDirectories("Logs") : new string[0];
        new GameObject("GameLogger").AddComponent<GameLogger>();
        Host.Frame();
        string session = Directory.GetDirectories("Logs").Except(before).Single();
        PlayersPlaying.SetActivePlayer(2);
        Host.Run(1);
        GameLogger.StartNewEpoch();
        UnityEngine.SceneManagement.SceneManager.LoadScene("MinigameHub");
        Host.Frame();
        // The 1 s run earlier plus these 3599 s make 3600 s, which is the one hour reported in the
        // closing line.
        Host.Run(3599, 1);
        Host.Quit();

        string[] lines = File.ReadAllLines(Path.Combine(session, "Story.txt"));
        Assert.StartsWith("Session started.;The session was created at [", lines[0]);
        // Fields are separated by semicolons: the event, its description, two zeros and a decimal
        // time.
        Assert.Matches(@"^Player 2 connected;Signed in and is able to play\.;0;0;[0-9.]+$", lines[1]);
        Assert.StartsWith("Epoch; ;0;0;1", lines[2]);
        Assert.StartsWith("Session ended.;The session ended and the total game session was 1 hours, 0 minutes and 0", lines[3]);
        Assert.Equal(4, lines.Length);
    }

    [Fact]
    public void SceneDressingMovesSpinsFacesCleansUpClicksAndHidesTheUnjoined()
    {
        Game.Fresh("MinigameHub", 1, 3);
        Camera camera = Game.MainCamera();
        camera.transform.rotation = Quaternion.Euler(30, 45, 0);
        CamerLerpScript glide = camera.gameObject.AddComponent<CamerLerpScript>();
        glide.endpos = new Vector3(0, 0, 100);
        glide.useTimer = true;
        glide.firstInterVal = 2;
        glide.secondInterval = 2;
        Rotate spin = new GameObject("Spinner").AddComponent<Rotate>();
        spin.rotationAxis = Rotate.Axis.Yaw;
        LookAtScript sign = new GameObject("Sign").AddComponent<LookAtScript>();
        ParticleSystem burst = new GameObject("Burst").AddComponent<ParticleSystem>();
        burst.gameObject.AddComponent<DeleteParticlePrefabAfterPlay>();
        buttonFX click = new GameObject("Button").AddComponent<buttonFX>();
        click.myFx = click.gameObject.AddComponent<AudioSource>();
        click.clickFx = new AudioClip();
        DisablePlayerCharacter hide = new GameObject("Hide").AddComponent<DisablePlayerCharacter>();
        GameObject[] cars = Enumerable.Range(1, 4).Select(p => new GameObject("Car" + p)).ToArray();
        GameObject[] icons = Enumerable.Range(1, 4).Select(p => new GameObject("Icon" + p)).ToArray();
        Host.Set(hide, "DisablePlayer", cars);
        Host.Set(hide, "DisableIcon", icons);

        Host.Run(1.1f);
        Assert.InRange(camera.transform.position.z, 1, 10);
        // A yaw of 66 degrees after 1.1 s works out to 60 degrees per second.
        Game.Near(new Vector3(0, 66, 0), spin.transform.eulerAngles, 0.5f);
        // The sign ends up facing opposite to the tilted camera's forward direction.
        Game.Near(camera.transform.forward * -1, sign.transform.forward);
        Assert.True(burst == null);
        // Only players 1 and 3 joined, so the cars and icons for players 2 and 4 are hidden.
        Assert.Equal(new[] { true, false, true, false }, cars.Select(c => c.activeSelf));
        Assert.Equal(new[] { true, false, true, false }, icons.Select(c => c.activeSelf));
        click.ClickSound();
        Assert.Equal(new[] { click.clickFx }, Host.Played);

        Host.Run(1f);
        // At 2.1 s the first 2-second interval is over, so this is the camera's farthest point;
        // during the second interval it moves back.
        float farthest = camera.transform.position.z;
        Host.Run(1);
        Assert.True(camera.transform.position.z < farthest);
    }
}
