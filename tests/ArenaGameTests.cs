/*
 * Tests the arena minigames: the lightning strike, sinking lava tiles, coin spawns, abilities that
 * spend points, and the countdown and timer scripts. Each test starts with Game.Fresh, which takes
 * a scene name and the joined players. It then builds its objects by hand and sets private fields
 * through Host.Set. Host.Frame and Host.Run advance simulated time, and the test checks the state
 * at set moments. Tile and Summon are builders that several tests share.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ArenaGameTests
{
    /// <summary>
    /// The white material is the baseline that the lava test uses to spot warned tiles, since any
    /// colour other than white counts as warned.
    /// </summary>
    static GameObject Tile(string name, Vector3 position, Transform parent = null)
    {
        GameObject tile = new GameObject(name) { tag = "Floor" };
        tile.transform.SetParent(parent, false);
        tile.transform.position = position;
        tile.AddComponent<BoxCollider>().size = new Vector3(1, 0.2f, 1);
        tile.AddComponent<MeshRenderer>().sharedMaterial = new Material { color = Color.white };
        return tile;
    }

    /// <summary>
    /// All four players are always built so that every player field on the god can be set. The
    /// joined list and the seed decide which of them may be chosen. The closing Host.Frame runs one
    /// frame so the scripts set themselves up before the test reads isGod.
    /// </summary>
    static LightningScript Summon(int seed, params int[] joined)
    {
        Game.Fresh("LightningGod", joined);
        // The test for which players can be chosen calls this once for each of seeds 0 to 7, so
        // the seed is the only thing that changes between those calls.
        Host.Reset("LightningGod", seed);
        Arena.Build(1, 2, 3, 4);
        GameObject strike = Host.Prefab("Lightning");
        strike.AddComponent<Rigidbody>();
        strike.AddComponent<BoxCollider>().isTrigger = true;
        // The collision script holds the very object it sits on as its lightning reference.
        Host.Set(strike.AddComponent<LightningCollision>(), "lightning", strike);
        LightningScript god = new GameObject("LightningGod").AddComponent<LightningScript>();
        Host.Set(god, "lightningObject", strike);
        // startTimer of 3 s and spawnPosY of 5 are the values the first test expects: the bolt
        // appears at about 3 s at height 5.
        Host.Set(god, "startTimer", 3f);
        Host.Set(god, "spawnPosY", 5f);
        for (int p = 1; p <= 4; p++) Host.Set(god, "player" + p, Arena.Find(p));
        god.lightningStrikeSound = new AudioClip();
        god.backgroundMusic = new AudioClip();
        // Only the controllers of players 1 and 2 are listed, so the test can see them disabled
        // and then enabled again.
        god.disabledObjects = new MonoBehaviour[] { Arena.Find(1).GetComponent<PlayerController>(), Arena.Find(2).GetComponent<PlayerController>() };
        Host.Frame();
        return god;
    }

    [Fact]
    public void TheLightningGodFloatsThenStrikesWhereItStands()
    {
        LightningScript god = Summon(1, 1, 2);
        Assert.Contains(god.isGod, new[] { 1, 2 });
        GameObject chosen = Arena.Find(god.isGod);
        Vector3 start = chosen.transform.position;
        // After 1 s the chosen player has its controller off, no gravity and a frozen Y position.
        // It is also closer to (-3.5, 1.5, -2) than where it started.
        Host.Run(1);
        Assert.False(god.disabledObjects[0].enabled);
        Assert.False(chosen.GetComponent<Rigidbody>().useGravity);
        Assert.Equal(RigidbodyConstraints.FreezePositionY, chosen.GetComponent<Rigidbody>().constraints);
        Assert.True(Vector3.Distance(chosen.transform.position, new Vector3(-3.5f, 1.5f, -2)) < Vector3.Distance(start, new Vector3(-3.5f, 1.5f, -2)));

        // By 2.1 s the controllers are back on. The player is then moved so that the strike
        // position can be traced to it.
        Host.Run(1.1f);
        Assert.True(god.disabledObjects[0].enabled && god.disabledObjects[1].enabled);
        chosen.transform.position = new Vector3(7, 0, 7);
        Host.Run(0.9f);
        GameObject bolt = GameObject.Find("Lightning(Clone)");
        // The bolt takes x and z from where the chosen player stands, (7, 0, 7), and y from
        // spawnPosY, 5.
        Assert.Equal(new Vector3(7, 5, 7), bolt.transform.position);
        Assert.Contains(god.lightningStrikeSound, Host.Played);
        // At about 3.6 s the bolt is gone.
        Host.Run(0.6f);
        Assert.True(bolt == null);

        // A strike that touches a floor tile hides it.
        GameObject tile = Tile("Tile", new Vector3(7, 5, 7));
        // The tile is placed where the last bolt appeared, and the test expects a strike within
        // the next 3 s to reach it and deactivate it.
        Host.Run(3);
        Assert.False(tile.activeSelf);
    }

    [Fact]
    public void TheLightningGodIsAlwaysAJoinedPlayer()
    {
        // Seeds 0 to 7 with players 2 and 4 joined must pick both of them at least once and never
        // pick players 1 or 3, even though all four exist.
        int[] gods = Enumerable.Range(0, 8).Select(seed => Summon(seed, 2, 4).isGod).ToArray();
        Assert.Equal(new[] { 2, 4 }, gods.Distinct().OrderBy(g => g));
    }

    [Fact]
    public void LavaSinksWarnedTilesAndRaisesThemAgainMoreEachTime()
    {
        Game.Fresh("LavaMap", 1);
        GameObject floor = new GameObject("Floor");
        // Twenty tiles in a row along x, all children of one floor object that LavaHandler
        // receives.
        for (int i = 0; i < 20; i++) Tile("Tile" + i, new Vector3(i, 0, 0), floor.transform);
        LavaHandler lava = new GameObject("Lava").AddComponent<LavaHandler>();
        lava.floor = floor;
        lava.lavaTime = 3;
        lava.resetTime = 3;
        Host.Frame();

        // Reads the children again on each call, so every check sees the current tile objects in
        // child order.
        GameObject[] Tiles() => Enumerable.Range(0, 20).Select(i => floor.transform.GetChild(i).gameObject).ToArray();
        Host.Run(3.5f);
        // At 3.5 s, 15 of the 20 tiles have a tint whose green is below 1; these are the warned
        // ones.
        GameObject[] warned = Tiles().Where(t => t.GetComponent<Renderer>().material.color != Color.white).ToArray();
        Assert.Equal(15, warned.Length);
        Assert.All(warned, t => Assert.True(t.GetComponent<Renderer>().material.color.g < 1));
        // At 5.9 s the warned tiles have sunk below -1.4, and the unwarned ones have stayed at y =
        // 0.
        Host.Run(2.4f);
        Assert.All(warned, t => Assert.True(t.transform.position.y < -1.4f));
        Assert.All(Tiles().Except(warned), t => Assert.Equal(0, t.transform.position.y));
        // At 8.5 s the warned tiles are back up near 0 and white again.
        Host.Run(2.6f);
        Assert.All(warned, t => Assert.True(t.transform.position.y > -0.01f));
        Assert.All(warned, t => Assert.Equal(Color.white, t.GetComponent<Renderer>().material.color));
        Host.Run(1);
        // By 9.5 s the second round has submerged 17 tiles, two more than the first round's 15.
        Assert.Equal(17, Host.Get<System.Collections.Generic.List<GameObject>>(lava, "submergedList").Count);
    }

    [Fact]
    public void CoinsSpawnEveryFiveSecondsAndGiveFivePoints()
    {
        Game.Fresh("CoinMap", 1, 2);
        Arena.Build(1, 2);
        GameObject coin = Host.Prefab("Coin");
        coin.AddComponent<Rigidbody>();
        coin.AddComponent<SphereCollider>().isTrigger = true;
        GameObject model = new GameObject("CoinModel");
        model.transform.SetParent(coin.transform, false);
        Host.Set(coin.AddComponent<Coin>(), "CoinModel", model);
        SpawnCoins spawner = new GameObject("Coins").AddComponent<SpawnCoins>();
        Host.Set(spawner, "objectToSpawn", coin);
        // The fields hold transforms, so the corners are created first and then placed through
        // Host.Get.
        Host.Set(spawner, "positionCornorOne", new GameObject("C1").transform);
        Host.Set(spawner, "positionCornorTwo", new GameObject("C2").transform);
        Host.Get<Transform>(spawner, "positionCornorOne").position = new Vector3(20, 0, 20);
        Host.Get<Transform>(spawner, "positionCornorTwo").position = new Vector3(30, 0, 30);
        // Nothing at 4.9 s and one coin by 5.1 s pins the first spawn to 5 s.
        Host.Run(4.9f);
        Assert.Null(GameObject.Find("Coin(Clone)"));
        Host.Run(0.2f);
        GameObject spawned = GameObject.Find("Coin(Clone)");
        Vector3 at = spawned.transform.position;
        // x and z fall between the two corners, (20, 20) and (30, 30), and y is fixed at 0.5.
        Assert.True(at.x >= 20 && at.x <= 30 && at.z >= 20 && at.z <= 30 && at.y == 0.5f);
        Game.Near(new Vector3(90, 0, 0), spawned.transform.eulerAngles);

        Arena.Find(2).transform.position = at;
        // Stepping onto the coin gives player 2 five points and destroys the coin.
        Host.Run(0.05f);
        Assert.Equal(5, Arena.Score.GetPoints(2));
        Assert.True(spawned == null);
        // Walking onto the spot again pays nothing more.
        Arena.Find(2).transform.position = Vector3.zero;
        Host.Run(0.05f);
        Arena.Find(2).transform.position = at;
        Host.Run(0.05f);
        Assert.Equal(5, Arena.Score.GetPoints(2));
    }

    [Fact]
    public void AbilitiesSpendPointsOnABoostOrASlowThatEnd()
    {
        Game.Fresh("SpeedMap", 1, 2);
        Arena.Build(1, 2);
        // Three slots so that a player's number is its index; slot 0 stays empty.
        OnUseAbilites[] abilities = new OnUseAbilites[3];
        for (int p = 1; p <= 2; p++)
        {
            abilities[p] = Arena.Find(p).AddComponent<OnUseAbilites>();
            Host.Set(abilities[p], "PlayerNumber", p);
            Host.Set(abilities[p], "player", Arena.Find(p));
            Host.Set(abilities[p], "speedIcon", new GameObject("SpeedIcon" + p));
            Host.Set(abilities[p], "slowIcon", new GameObject("SlowIcon" + p));
        }
        // Only player 1 has an enemy list, so player 1's slow hits player 2 and no one else.
        Host.Set(abilities[1], "Enemyplayers", new[] { Arena.Find(2) });
        Host.Frame();
        Game.Tap("ActionB_Player1");
        // With 0 points a boost does nothing and speed stays at the base 3.
        Assert.Equal(3, Arena.Stats(1).Speed);
        Arena.Score.ChangePoints(1, 14);
        // A boost costs 5: the points go 14 → 9 and the speed goes 3 → 4.
        Game.Tap("ActionB_Player1");
        Assert.Equal(9, Arena.Score.GetPoints(1));
        Assert.Equal(4, Arena.Stats(1).Speed);
        Assert.True(GameObject.Find("SpeedIcon1") != null);

        // 9 points are not enough for a slow, so nothing is spent; one more point makes 10.
        Game.Tap("ActionX_Player1");
        Assert.Equal(9, Arena.Score.GetPoints(1));
        Arena.Score.ChangePoints(1, 1);
        // Y uses the held item and leaves the points and the others alone.
        Arena.Give(1, Arena.ItemPrefab<BirdImunity>());
        Game.Tap("ActionY_Player1");
        Assert.True(Arena.Stats(1).UseBirdImunity);
        Assert.Equal(10, Arena.Score.GetPoints(1));
        Assert.Equal(3, Arena.Stats(2).Speed);
        Game.Tap("ActionX_Player1");
        // A slow costs 10: the points go 10 → 0 and player 2's speed goes 3 → 1.
        Assert.Equal(0, Arena.Score.GetPoints(1));
        Assert.Equal(1, Arena.Stats(2).Speed);

        // The icon blinks in the last two seconds, then hides, and the speeds go back.
        bool hidden = false;
        // Polls every 0.05 s up to 4.5 s and records whether the slow icon is ever missing after 3
        // s.
        while (Time.time < 4.5f)
        {
            Host.Run(0.05f);
            if (Time.time > 3) hidden |= GameObject.Find("SlowIcon2") == null;
        }
        Assert.True(hidden);
        Host.Run(1);
        Assert.Null(GameObject.Find("SpeedIcon1"));
        Assert.Equal(3, Arena.Stats(1).Speed);
        Assert.Equal(3, Arena.Stats(2).Speed);

        // While the fast item is on, a boost keeps the fast speed and a slow ends back at it.
        Arena.Stats(1).FastasFuckBoy();
        Arena.Stats(2).FastasFuckBoy();
        // 15 points pay for exactly one boost (5) and one slow (10).
        Arena.Score.ChangePoints(1, 15);
        Game.Tap("ActionB_Player1");
        Game.Tap("ActionX_Player1");
        Host.Run(1);
        // With the fast item on, player 1's boost leaves it at the fast 8 instead of raising it.
        // Player 2 is slowed to 1 and, once the slow ends, goes back to 8 rather than 3.
        Assert.Equal(8, Arena.Stats(1).Speed);
        Assert.Equal(1, Arena.Stats(2).Speed);
        Host.Run(4.1f);
        Assert.Equal(8, Arena.Stats(1).Speed);
        Assert.Equal(8, Arena.Stats(2).Speed);
    }

    [Fact]
    public void ClocksCountDownEnableScriptsAndCallTheWinner()
    {
        Game.Fresh("Clocks", 1, 2);
        // The countdown starts before the players: their controllers are turned off before their Start.
        GameObject countdownObject = new GameObject("Countdown");
        Arena.Build(1, 2);
        Countdown countdown = countdownObject.AddComponent<Countdown>();
        Host.Set(countdown, "time", 3f);
        Host.Set(countdown, "textObject", KillStealDefendScene.NewText("CountText"));
        // One clip for each of the three seconds of the countdown.
        countdown.countDownSound = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
        countdown.disabledObjects = new MonoBehaviour[] { Arena.Find(1).GetComponent<PlayerController>() };
        CountdownToEnd toEnd = new GameObject("ToEnd").AddComponent<CountdownToEnd>();
        Host.Set(toEnd, "timeLeft", 5);
        Host.Set(toEnd, "scoreMotor", Arena.Score);
        toEnd.countdown = KillStealDefendScene.NewText("EndText");
        Timer up = new GameObject("Timer").AddComponent<Timer>();
        up.timer = KillStealDefendScene.NewText("UpText");
        Stopwatch watch = new GameObject("Stopwatch").AddComponent<Stopwatch>();
        Host.Set(watch, "time", 4f);
        Host.Set(watch, "timeStick", new GameObject("Hand").transform);
        Host.Set(watch, "finishSound", new AudioClip());
        RepeatSoundInterval repeat = new GameObject("Repeat").AddComponent<RepeatSoundInterval>();
        AudioClip beat = new AudioClip();
        Host.Set(repeat, "sound", beat);
        Host.Set(repeat, "intervalSeconds", 1.5f);

        Host.Frame();
        // Player 2 leads with 3 points, so player 2 is the one named when the end timer runs out.
        Arena.Score.ChangePoints(2, 3);
        Assert.False(countdown.disabledObjects[0].enabled);
        Host.Run(1.1f);
        // At 1.1 s the 3 s countdown shows "2", the 5 s end timer shows "4" and the up-counting
        // timer shows "1".
        Assert.Equal("2", Host.Get<Text>(countdown, "textObject").text);
        Assert.Equal("4", toEnd.countdown.text);
        Assert.Equal("1", up.timer.text);
        float left = Host.Get<float>(watch, "currentTime");
        Assert.InRange(left, 2.85f, 2.95f);
        // The hand's angle is 90 plus the remaining fraction of a full turn: 2.9 s left of 4 gives
        // 90 + 261 = 351 degrees.
        Game.Near(new Vector3(0, 0, (90 + left / 4 * 360) % 360), Host.Get<Transform>(watch, "timeStick").eulerAngles, 0.1f);
        Host.Run(2);
        // At 3.1 s the countdown text is cleared, the listed controller is enabled again and all
        // three countdown clips have played.
        Assert.Equal("", Host.Get<Text>(countdown, "textObject").text);
        Assert.True(countdown.disabledObjects[0].enabled);
        Assert.Equal(3, Host.Played.Count(c => countdown.countDownSound.Contains(c)));
        Host.Run(1);
        // The stopwatch's 4 s ends here, and its finish clip plays exactly once. The winner text
        // is still hidden.
        Assert.Single(Host.Played, c => c == Host.Get<AudioClip>(watch, "finishSound"));
        Assert.False(Arena.Score.winnerText.enabled);
        Host.Run(1);
        // At 5.1 s the end timer's 5 s are up and the leading player is named.
        Assert.Equal("BJORN WINS!", Arena.Score.winnerText.text);
        // Four beats play within the first 5.1 s at a 1.5 s interval.
        Assert.Equal(4, Host.Played.Count(c => c == beat));

        // The round score script ends the round after 120 s.
        Game.Fresh("Clocks", 1, 2);
        Arena.Build(1, 2);
        new GameObject("Round").AddComponent<ScoreScript>();
        Host.Frame();
        Arena.Score.ChangePoints(1, 1);
        // Nothing at 119.5 s and a winner at 120.5 s puts the end of the round at 120 s. Player
        // 1's single point decides it.
        Host.Run(119.5f, 0.1f);
        Assert.False(Arena.Score.winnerText.enabled);
        Host.Run(1, 0.1f);
        Assert.Equal("WOODS WINS!", Arena.Score.winnerText.text);
    }
}
