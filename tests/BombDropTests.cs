/*
 * Tests the bomb-drop minigame and the player mechanics it shares: stick movement, power-up
 * spawning and effects, falls, fireballs and hammer hits. Each test calls Game.Fresh and
 * Arena.Build and then runs a first Host.Frame so the scripts can set themselves up. After that it
 * moves players or advances time and checks stats, scores and visibility. PowerUpPrefab and Fall
 * are builders the tests share. The fall and pickup checks work by placing a player inside a
 * trigger.
 */
using UnityEngine;
using Xunit;

public class BombDropTests
{
    [Fact]
    public void TheStickMovesThePlayerAtItsSpeedFacingItsWay()
    {
        Game.Fresh("BombDrop", 1, 2);
        Arena.Build(1, 2);
        Host.Frame();
        Vector3 start = Arena.Find(1).transform.position;
        Host.SetAxis("Horizontal_Player1", 1);
        Host.SetAxis("Vertical_Player1", 1);
        Host.Run(1);
        // Full diagonal input moves the player 3 units per second in total, split across two axes:
        // 3 / 1 / √2 ≈ 2.12 on each of x and z after 1 s.
        float step = 3 / Mathf.Sin(Mathf.PI / 2) / 1.41421356f;
        Game.Near(start + new Vector3(step, 0, step), Arena.Find(1).transform.position, 0.1f);
        // Forward points along the diagonal of the input, (0.7071, 0, 0.7071).
        Game.Near(new Vector3(0.7071f, 0, 0.7071f), Arena.Find(1).transform.forward);
        Assert.True(Arena.Find(1).GetComponent<Animator>().GetBool("MovementTrigger"));
        Assert.True(Arena.Find(2).GetComponent<Animator>().GetBool("IdleTrigger"));

        // With its controller off the player keeps its position even while the stick is still
        // held.
        Arena.Find(1).GetComponent<PlayerController>().enabled = false;
        Vector3 stopped = Arena.Find(1).transform.position;
        Host.Run(1);
        Assert.Equal(stopped, Arena.Find(1).transform.position);
    }

    /// <summary>
    /// The trigger collider lets a player pick the power-up up by overlapping it. The test later
    /// checks that the renderer and the projector shadow child are turned off on pickup.
    /// </summary>
    static GameObject PowerUpPrefab(int type)
    {
        GameObject prefab = new GameObject("PowerUp" + type);
        prefab.AddComponent<SphereCollider>().isTrigger = true;
        prefab.AddComponent<MeshRenderer>();
        Host.Set(prefab.AddComponent<PowerUp>(), "typeOfPowerUp", type);
        GameObject shadow = new GameObject("Shadow");
        shadow.transform.SetParent(prefab.transform, false);
        shadow.AddComponent<Projector>();
        return prefab;
    }

    [Fact]
    public void PowerUpsSpawnUpToTheMaximumAndAPickupRunsFiveSeconds()
    {
        Game.Fresh("BombDrop", 1, 2);
        Arena.Build(1, 2);
        PowerUpSpawner spawner = GameObject.Find("PowerUpManager").GetComponent<PowerUpSpawner>();
        GameObject list = Host.Get<GameObject>(spawner, "PowerUpList");
        PowerUpPrefab(1).transform.SetParent(list.transform, false);
        // The "Y" bounds are checked against the spawned z position, so minY and maxY bound z, not
        // height.
        Host.Set(spawner, "maxNumOfPowerups", 2);
        Host.Set(spawner, "minX", -4f);
        Host.Set(spawner, "maxX", 4f);
        Host.Set(spawner, "minY", 20f);
        Host.Set(spawner, "maxY", 24f);
        // Even after 5 s only two power-ups exist, because maxNumOfPowerups caps them at 2.
        Host.Run(5);
        PowerUp[] spawned = System.Array.ConvertAll(GameObject.FindGameObjectsWithTag("Untagged"), go => go.GetComponent<PowerUp>());
        spawned = System.Array.FindAll(spawned, p => p != null);
        Assert.Equal(2, spawned.Length);
        foreach (PowerUp p in spawned)
        {
            Vector3 at = p.transform.position;
            Assert.True(at.x >= -4 && at.x <= 4 && at.z >= 20 && at.z <= 24 && at.y == 0.15f, at.ToString());
        }

        Arena.Find(1).transform.position = spawned[0].transform.position;
        Host.Run(0.05f);
        // A type 1 pickup doubles the base speed from 3 to 6.
        Assert.Equal(6, Arena.Stats(1).Speed);
        Assert.False(spawned[0].GetComponent<MeshRenderer>().enabled);
        Assert.False(spawned[0].GetComponentInChildren<Projector>().enabled);
        // The power-up is only hidden, not removed, yet the spawner's count already drops to 1.
        Assert.Equal(1, spawner.NumOfSpawnedPowerUps);
        Arena.Find(1).transform.position = new Vector3(30, 0, 0);
        Host.Run(4.9f);
        Assert.Equal(6, Arena.Stats(1).Speed);
        Host.Run(0.2f);
        // The effect ends between 4.9 and 5.1 s, which matches the five seconds in the test name.
        // The object is then destroyed and a new power-up brings the count back to 2.
        Assert.Equal(3, Arena.Stats(1).Speed);
        Assert.True(spawned[0] == null);
        Assert.Equal(2, spawner.NumOfSpawnedPowerUps);
    }

    [Fact]
    public void ARandomPowerUpTakesTheTypeOfAnAllowedOne()
    {
        Game.Fresh("BombDrop", 1);
        Arena.Build(1);
        GameObject list = Host.Get<GameObject>(GameObject.Find("PowerUpManager").GetComponent<PowerUpSpawner>(), "PowerUpList");
        foreach (int type in new[] { 0, 1, 4, 6 }) PowerUpPrefab(type).transform.SetParent(list.transform, false);
        Host.Frame();
        System.Collections.Generic.SortedSet<int> types = new System.Collections.Generic.SortedSet<int>();
        for (int i = 0; i < 10; i++)
        {
            // Clones the first child, which is type 0. The frame after each clone lets the clone
            // take its type.
            PowerUp random = Object.Instantiate(list.transform.GetChild(0).gameObject).GetComponent<PowerUp>();
            Host.Frame();
            types.Add(random.TypeOfPowerUp);
        }
        // Any child but the first, the last one too.
        Assert.Equal(new[] { 1, 4, 6 }, types);
    }

    [Fact]
    public void EachPowerUpTypeStartsAndUndoesItsEffect()
    {
        Game.Fresh("BombDrop", 1);
        Arena.Build(1);
        Host.Frame();
        PowerUpHandler handler = GameObject.Find("PowerUpManager").GetComponent<PowerUpHandler>();
        PlayerStatsHandler stats = Arena.Stats(1);
        Rigidbody body = stats.GetComponent<Rigidbody>();

        handler.StartPowerUp(2, stats);
        Assert.Equal(new Vector3(2, 2, 2), stats.transform.localScale);
        Assert.Equal(2, body.mass);
        // Type 2 doubles scale and mass and swaps in material[2]; ending it puts back scale 1,
        // mass 1 and material[0].
        Assert.Same(stats.material[2], stats.GetComponent<Renderer>().sharedMaterial);
        handler.EndPowerUp(2, stats);
        Assert.Equal(Vector3.one, stats.transform.localScale);
        Assert.Equal(1, body.mass);
        Assert.Same(stats.material[0], stats.GetComponent<Renderer>().sharedMaterial);

        handler.StartPowerUp(3, stats);
        Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), stats.transform.localScale);
        handler.EndPowerUp(3, stats);
        Assert.Equal(Vector3.one, stats.transform.localScale);
        Assert.Equal(1, body.mass);

        handler.StartPowerUp(4, stats);
        // Type 4 halves speed, 3 → 1.5, and ending it restores 3.
        Assert.Equal(1.5f, stats.Speed);
        handler.EndPowerUp(4, stats);
        Assert.Equal(3, stats.Speed);

        stats.GetComponent<HealthBar>().ChangeHealth(-50);
        handler.StartPowerUp(5, stats);
        // Type 5 heals 25, from 50 to 75. Two more heals stop at the 100 cap instead of reaching
        // 125.
        Assert.Equal(75, stats.Health);
        handler.StartPowerUp(5, stats);
        handler.StartPowerUp(5, stats);
        Assert.Equal(100, stats.Health);

        MeshRenderer[] renderers = stats.GetComponentsInChildren<MeshRenderer>();
        handler.StartPowerUp(6, stats);
        // Type 6 hides every MeshRenderer in the player's children, including the nested part that
        // Arena adds.
        Assert.True(System.Array.TrueForAll(renderers, r => !r.enabled));
        handler.EndPowerUp(6, stats);
        Assert.True(System.Array.TrueForAll(renderers, r => r.enabled));
    }

    static GameObject Fall()
    {
        GameObject fall = new GameObject("Fall");
        fall.transform.position = new Vector3(0, -10, 0);
        BoxCollider box = fall.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // The trigger spans y from -11 to -9 and 100 units on each side, so moving a player to y =
        // -10 puts it inside.
        box.size = new Vector3(100, 2, 100);
        fall.AddComponent<FallScript>();
        return fall;
    }

    [Fact]
    public void AFallKillsScoresTheOthersAndTheLastOneStandingWins()
    {
        Game.Fresh("BombDrop", 1, 2, 3);
        Arena.Build(1, 2, 3);
        Fall();
        Host.Frame();
        // With IgnoreFall set, entering the fall zone does not kill the player, and 3 players stay
        // alive.
        Arena.Stats(3).IgnoreFall = true;
        Arena.Find(3).transform.position = new Vector3(0, -10, 0);
        Host.Run(0.05f);
        Assert.Equal(3, PlayersPlaying.PlayersAlive);

        Arena.Find(2).transform.position = new Vector3(0, -10, 0);
        Host.Run(0.05f);
        Assert.Equal(2, PlayersPlaying.PlayersAlive);
        Assert.False(Arena.Find(2).GetComponent<PlayerController>().enabled);
        Assert.False(Arena.Find(2).GetComponent<MeshRenderer>().enabled);
        Assert.Equal(Color.red, GameObject.Find("PlayerPanel2").transform.Find("Portrait").GetComponent<UnityEngine.UI.Image>().color);
        // Player 2's fall gives 1 point to each survivor, players 1 and 3.
        Assert.Equal(new[] { 1, 0, 1 }, new[] { Arena.Score.GetPoints(1), Arena.Score.GetPoints(2), Arena.Score.GetPoints(3) });

        Arena.Stats(3).IgnoreFall = false;
        // Player 3 leaves the trigger first, so the next move to -10 counts as a new entry now
        // that IgnoreFall is off.
        Arena.Find(3).transform.position = new Vector3(0, 0, 0);
        Host.Run(0.05f);
        Arena.Find(3).transform.position = new Vector3(0, -10, 0);
        Host.Run(0.05f);
        Assert.Equal("WOODS WINS!", Arena.Score.winnerText.text);
        // Player 3's fall leaves player 1 as the last one standing. Player 1 gains a second point
        // and is named winner, while player 3 keeps 1.
        Assert.Equal(new[] { 2, 0, 1 }, new[] { Arena.Score.GetPoints(1), Arena.Score.GetPoints(2), Arena.Score.GetPoints(3) });
    }

    [Fact]
    public void InLightningGodAFallScoresOneMore()
    {
        Game.Fresh("LightningGod", 1, 2);
        Arena.Build(1, 2);
        Fall();
        Host.Frame();
        Arena.Find(2).transform.position = new Vector3(0, -10, 0);
        Host.Run(0.05f);
        // In the lightning scene the survivor gets 2 points for a fall instead of 1.
        Assert.Equal(2, Arena.Score.GetPoints(1));
    }

    [Fact]
    public void FireballsFallInTheAreaThenOntoPlayersAndHurt()
    {
        Game.Fresh("BombDrop", 1, 2, 3);
        Arena.Build(1, 2, 3);
        // The flag is set on all three joined players, through Host.Set.
        foreach (int p in new[] { 1, 2, 3 }) Host.Set(Arena.Stats(p), "PlayingBombDrop", true);
        GameObject ball = Host.Prefab("Fireball");
        ball.AddComponent<Rigidbody>().velocity = new Vector3(0, -20, 0);
        ball.AddComponent<SphereCollider>().isTrigger = true;
        Host.Set(ball.AddComponent<FireballCollision>(), "ball", ball);
        GameObject tile = new GameObject("Tile") { tag = "Floor" };
        tile.transform.position = new Vector3(-20, -1, 0);
        tile.AddComponent<BoxCollider>().size = new Vector3(10, 1, 10);

        RainScript rain = new GameObject("Rain").AddComponent<RainScript>();
        Host.Set(rain, "rainobject", ball);
        Host.Set(rain, "positionCornorOne", new GameObject("CornerOne").transform);
        Host.Set(rain, "positionCornorTwo", new GameObject("CornerTwo").transform);
        Host.Get<Transform>(rain, "positionCornorOne").position = new Vector3(-20, 0, 0);
        // Both corners are the same point, so every ball before tracking starts spawns at x = -20,
        // z = 0, above the tile.
        Host.Get<Transform>(rain, "positionCornorTwo").position = new Vector3(-20, 0, 0);
        Host.Set(rain, "spawnYPos", 10f);
        Host.Set(rain, "startTimer", 1f);
        Host.Set(rain, "timeBeforeTracking", 1.5f);
        // A fourth player is built far away at (40, 0, 0) so that all four player fields are set.
        for (int p = 1; p <= 4; p++) Host.Set(rain, "player" + p, p <= 3 ? Arena.Find(p) : Arena.Player(4, new Vector3(40, 0, 0)));
        Host.Frame();
        // Players 3 and 4 are deactivated after the first frame, which leaves players 1 and 2 as
        // the only targets.
        Arena.Find(3).SetActive(false);
        Arena.Find(4).SetActive(false);

        // The first ball lands on the floor tile between the corners and hides it.
        Host.Run(1.1f);
        Assert.NotNull(GameObject.Find("Fireball(Clone)"));
        Host.Run(0.6f);
        // Falling from y = 10 at 20 units per second, the first ball reaches the tile within the
        // next 0.6 s and deactivates it.
        Assert.False(tile.activeSelf);

        // Then every ball falls onto a joined, active player: players 1 and 2 share them.
        Host.Run(2);
        float lost = 200 - Arena.Stats(1).Health - Arena.Stats(2).Health;
        // Two hits of 25 were taken in total, shared between players 1 and 2.
        Assert.Equal(50, lost);
        // Takes player 1 if it was hurt at all, otherwise player 2. Its health bar fill must be
        // health / 100, for example 75 → 0.75.
        int hit = Arena.Stats(1).Health < 100 ? 1 : 2;
        Assert.Equal(Arena.Stats(hit).Health / 100, Arena.Find(hit).GetComponent<HealthBar>().healthFill.value);

        // A hammer hits for 25 too; at 0 health the player dies once and the others score.
        GameObject hammer = new GameObject("Hammer");
        hammer.AddComponent<BoxCollider>().isTrigger = true;
        hammer.AddComponent<HammerScript>();
        // Sets player 1 to exactly 25 health: at 75 the change is -75 + 25 = -50.
        Arena.Stats(1).GetComponent<HealthBar>().ChangeHealth(-(int)Arena.Stats(1).Health + 25);
        hammer.transform.position = Arena.Find(1).transform.position;
        // Turning off the rain stops new balls, so only the hammer hits player 1.
        rain.enabled = false;
        Host.Run(0.05f);
        Assert.Equal(0, Arena.Stats(1).Health);
        Assert.False(Arena.Find(1).GetComponent<PlayerMotor>().enabled);
        // Three joined players minus player 1 leaves 2 alive, even though player 3 is deactivated.
        Assert.Equal(2, PlayersPlaying.PlayersAlive);
        Assert.Equal(1, Arena.Score.GetPoints(2));
        // A hit on the dead player pays nothing more.
        Arena.Stats(1).GetComponent<HealthBar>().ChangeHealth(-25);
        Assert.Equal(2, PlayersPlaying.PlayersAlive);
        Assert.Equal(1, Arena.Score.GetPoints(2));
        Assert.Equal(0, Arena.Score.GetPoints(1));
    }
}
