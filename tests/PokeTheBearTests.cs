/*
 * Exercises the bear minigame end to end through the Host, Arena and Game helpers. BuildDen builds
 * a popup text spawner, a bear with a trigger box and four poking players, then hides the players
 * that were not listed. Walk moves a player and advances a short time so the move registers. Each
 * test then taps action inputs and advances simulated time, checking points, popups, shots, the
 * bear's movement and the end text. BuildDen writes the static bear field that the tests read, so
 * it has to run before anything touches that field.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PokeTheBearTests
{
    /// <summary>
    /// Written by BuildDen and read afterwards by both tests.
    /// </summary>
    static BearHandler bear;

    /// <summary>The bear's den: a bear tagged Bear whose trigger is the poking range, and players that poke and fire.</summary>
    static void BuildDen(float hitPoints, params int[] players)
    {
        Arena.Build();
        GameObject popup = Host.Prefab("PopupText");
        FloatingText text = popup.AddComponent<FloatingText>();
        text.animator = popup.AddComponent<Animator>();
        // The one-second clip is what the first test's 1.1-second wait outlasts before it expects
        // the popup to be gone.
        text.animator.clip = new AnimationClip { length = 1 };
        popup.AddComponent<Text>();
        FloatingTextSpawner spawner = new GameObject("TextSpawner").AddComponent<FloatingTextSpawner>();
        spawner.popupText = text;

        GameObject den = new GameObject("Bear") { tag = "Bear" };
        den.AddComponent<Rigidbody>();
        den.AddComponent<Animator>();
        // The bear sits at the origin, so this 4-wide trigger spans x from -2 to 2: a player at
        // x=1 or -1 is in range, one at x=3 or farther is not.
        den.AddComponent<BoxCollider>().isTrigger = true;
        den.GetComponent<BoxCollider>().size = new Vector3(4, 2, 4);
        bear = den.AddComponent<BearHandler>();
        // Setting min and max to the same value fixes the bear's endurance. The first test passes
        // 3, so the fourth poke wakes it; the second passes 0, so the first poke does.
        bear.min = bear.max = hitPoints;
        bear.floatingTextSpawner = spawner;
        // The handler's bear field is set by name to its own GameObject.
        Host.Set(bear, "bear", den);
        GameObject[] all = new GameObject[4];
        GameObject projectile = Host.Prefab("Projectile");
        projectile.AddComponent<Rigidbody>();
        for (int p = 1; p <= 4; p++)
        {
            all[p - 1] = Arena.Player(p, new Vector3(p * 10, 0, 0));
            PokeScript poke = all[p - 1].AddComponent<PokeScript>();
            poke.playerNumber = p;
            poke.projectile = projectile;
            poke.floatingTextSpawner = spawner;
        }
        // All four players are registered with the bear. The unlisted ones are only deactivated
        // after one frame, so every player gets a first frame.
        Host.Set(bear, "players", all);
        Host.Frame();
        for (int p = 1; p <= 4; p++) if (System.Array.IndexOf(players, p) < 0) all[p - 1].SetActive(false);
    }

    static void Walk(int player, Vector3 to)
    {
        Arena.Find(player).transform.position = to;
        // The 0.05 s run lets the new position take effect before callers check InRange or poke.
        Host.Run(0.05f);
    }

    [Fact]
    public void PokesScoreShotsCostTheWornBearWakesHuntsStrikesAndEndsTheGame()
    {
        Game.Fresh("PokeTheBear", 1, 2);
        BuildDen(3, 1, 2);
        Walk(1, new Vector3(1, 0, 0));
        // Player 1 is now at x=1, inside the trigger.
        Assert.True(Arena.Find(1).GetComponent<PokeScript>().InRange);
        for (int i = 0; i < 3; i++) Game.Tap("ActionA_Player1");
        // Three pokes give three points.
        Assert.Equal(3, Arena.Score.GetPoints(1));
        GameObject popup = GameObject.Find("PopupText(Clone)");
        Assert.Equal("Poke!", popup.GetComponent<Text>().text);
        Assert.Same(GameObject.Find("Canvas").transform, popup.transform.parent);
        Host.Run(1.1f);
        Assert.Null(GameObject.Find("PopupText(Clone)"));

        // Out of range with points a press fires a shot for one point.
        Game.Tap("ActionA_Player2");
        Assert.Null(GameObject.Find("Projectile(Clone)"));
        // Player 2 reaches 4 points, fires, and drops to 3, so each shot costs one point.
        Arena.Score.ChangePoints(2, 4);
        Game.Tap("ActionA_Player2");
        GameObject shot = GameObject.Find("Projectile(Clone)");
        Assert.Equal(3, Arena.Score.GetPoints(2));
        // The shot leaves along the player's forward direction at speed 10 and is destroyed within
        // 3 s.
        Game.Near(Arena.Find(2).transform.forward * 10, shot.GetComponent<Rigidbody>().velocity);
        Host.Run(3);
        Assert.True(shot == null);

        // The worn-down bear wakes on the next poke and halves the points of those in range.
        Game.Tap("ActionA_Player1");
        // Player 1, in range, goes from 3 to 2. Player 2, at x=20, keeps 3.
        Assert.Equal(2, Arena.Score.GetPoints(1));
        Assert.Equal(3, Arena.Score.GetPoints(2));
        // Player 1 now has 2 + 8 = 10 points.
        Arena.Score.ChangePoints(1, 8);

        // It rests, then runs to the closest player and strikes, halving their points.
        Walk(1, new Vector3(3, 0, 0));
        Host.Run(5.5f);
        // After 5.5 s the bear turns toward +x, which is toward player 1.
        Game.Near(Vector3.right, bear.transform.forward);
        Host.Run(1);
        Game.Near(Arena.Find(1).transform.position, bear.transform.position, 0.5f);
        // The strike halves 10 to 5.
        Assert.Equal(5, Arena.Score.GetPoints(1));
        Assert.True(bear.GetComponent<Animator>().GetBool("isAttacking"));
        Assert.False(Arena.Score.winnerText.enabled);
        Arena.Score.ChangePoints(1, 100);
        // Player 1 has 105 points against 3, and after 25 s the end text shows the winner.
        Host.Run(25);
        Assert.Equal("WOODS WINS!", Arena.Score.winnerText.text);
    }

    [Fact]
    public void BirdImmunitySavesFromTheBearAndItHuntsWithoutPlayerOne()
    {
        Game.Fresh("PokeTheBear", 2, 3);
        BuildDen(0, 2, 3);
        // Only player 2 has bird immunity.
        Arena.Stats(2).UseBirdImunity = true;
        Walk(2, new Vector3(1, 0, 0));
        Walk(3, new Vector3(-1, 0, 0));
        Arena.Score.ChangePoints(2, 6);
        Arena.Score.ChangePoints(3, 6);
        Game.Tap("ActionA_Player3");
        // The poke wakes the zero-hitpoint bear at once. Immune player 2 keeps 6, while player 3
        // ends at 3.
        Assert.Equal(new[] { 6, 3 }, new[] { Arena.Score.GetPoints(2), Arena.Score.GetPoints(3) });

        // Player 3 moves to x=-20, so immune player 2 becomes the closest target.
        Walk(3, new Vector3(-20, 0, 0));
        Host.Run(6.5f);
        Game.Near(Arena.Find(2).transform.position, bear.transform.position, 0.5f);
        // The strike reaches player 2 but still leaves their 6 points.
        Assert.Equal(6, Arena.Score.GetPoints(2));
    }
}
