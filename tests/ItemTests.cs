/*
 * Tests held items. Use gives a prefab to a player through Arena, taps that player's Y button and
 * returns the spawned clone, found by name. The tests check what each item does to its owner or to
 * the others, that it ends after its time, through EndPowerUp or on a later press, and that its
 * effects are undone. Covered are bird immunity, speed, levitation, iron skin, the EMP stun and
 * camera shake, the hammer's swing and its one stun per touch, and the extra Kill-Steal-Defend
 * actions.
 */
using UnityEngine;
using Xunit;

public class ItemTests
{
    static GameObject Use(int player, GameObject prefab)
    {
        Arena.Give(player, prefab);
        Game.Tap("ActionY_Player" + player);
        return GameObject.Find(prefab.name + "(Clone)");
    }

    [Fact]
    public void AHeldItemSpawnsOnceForItsOwnerAndEndsAfterItsTime()
    {
        Game.Fresh("BombDrop", 1, 2);
        Arena.Build(1, 2);
        Host.Frame();
        GameObject item = Use(1, Arena.ItemPrefab<BirdImunity>(2));
        Assert.Same(Arena.Find(1), item.GetComponent<ItemScript>().owningPlayer);
        Assert.True(Arena.Stats(1).UseBirdImunity);
        Assert.False(Arena.Stats(2).UseBirdImunity);
        // Using the item clears player 1's slot (index 0).
        Assert.Null(ItemHandler.Instance.playerItem[0]);

        // With the slot empty, a second press must not spawn another clone.
        Game.Tap("ActionY_Player1");
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), go => go.name == "BirdImunity(Clone)");
        // Two seconds later, the immunity is off and the item deactivated.
        Host.Run(2);
        Assert.False(Arena.Stats(1).UseBirdImunity);
        Assert.False(item.activeSelf);
    }

    [Fact]
    public void OwnerEffectsAreUndoneAtTheEnd()
    {
        Game.Fresh("BombDrop", 1, 2);
        Arena.Build(1, 2);
        Host.Frame();
        GameObject fast = Use(1, Arena.ItemPrefab<FastasFuckBoy>());
        // Speed is 8 while the item runs and 3 once EndPowerUp undoes it.
        Assert.Equal(8, Arena.Stats(1).Speed);
        fast.GetComponent<ItemScript>().EndPowerUp();
        Assert.Equal(3, Arena.Stats(1).Speed);

        Use(2, Arena.ItemPrefab<Levitation>());
        Assert.False(Arena.Find(2).GetComponent<Rigidbody>().useGravity);
        // Seven seconds on, gravity is back for player 2.
        Host.Run(7);
        Assert.True(Arena.Find(2).GetComponent<Rigidbody>().useGravity);

        // Iron skin freezes its owner; the press that used it can't end it, a later one does.
        GameObject iron = Use(1, Arena.ItemPrefab<IronSkin>());
        Assert.False(Arena.Find(1).GetComponent<PlayerController>().enabled);
        Assert.True(Arena.Stats(1).IgnoreFall);
        Game.Tap("ActionY_Player1");
        Assert.True(iron.activeSelf);
        // Half a second later, a new press ends the iron skin and undoes both of its effects.
        Host.Run(0.5f);
        Game.Tap("ActionY_Player1");
        Assert.False(iron.activeSelf);
        Assert.True(Arena.Find(1).GetComponent<PlayerController>().enabled);
        Assert.False(Arena.Stats(1).IgnoreFall);
    }

    [Fact]
    public void EmpStunsEveryOtherPlayerAndCarAndShakesTheCamera()
    {
        Game.Fresh("BombDrop", 1, 2);
        Arena.Build(1, 2);
        // A Car tagged Player with playerNumber 3 checks that the stun reaches cars as well as
        // players.
        GameObject car = new GameObject("Player3") { tag = "Player" };
        car.AddComponent<Rigidbody>();
        car.AddComponent<Car>().playerNumber = 3;
        GameObject stun = Host.Prefab("StunFx");
        GameObject emp = Arena.ItemPrefab<EMP>(3);
        emp.GetComponent<EMP>().stunFxPrefab = stun;
        Transform camera = Camera.main.transform;
        // The resting position is taken before use; one frame after use the camera has moved, and
        // after 3 s it is back exactly.
        Vector3 rest = camera.position;
        Host.Frame();

        Use(1, emp);
        Assert.True(Arena.Find(1).GetComponent<PlayerController>().enabled);
        Assert.False(Arena.Find(2).GetComponent<PlayerController>().enabled);
        Assert.False(car.GetComponent<Car>().enabled);
        Assert.NotNull(Arena.Find(2).transform.Find("StunFx(Clone)"));
        Assert.NotNull(car.transform.Find("StunFx(Clone)"));
        Host.Frame();
        Assert.NotEqual(rest, camera.position);

        Host.Run(3);
        Assert.True(Arena.Find(2).GetComponent<PlayerController>().enabled);
        Assert.True(car.GetComponent<Car>().enabled);
        Assert.Null(Arena.Find(2).transform.Find("StunFx(Clone)"));
        Assert.Equal(rest, camera.position);
    }

    [Fact]
    public void TheEvilHammerSwingsWithItsOwnerAndStunsOthersItTouchesOnce()
    {
        Game.Fresh("BombDrop", 1, 2);
        Arena.Build(1, 2);
        GameObject hammer = Arena.ItemPrefab<EvilHammerScript>(5);
        hammer.AddComponent<BoxCollider>().isTrigger = true;
        hammer.GetComponent<EvilHammerScript>().stunFxPrefab = Host.Prefab("StunFx");
        Host.Frame();

        GameObject used = Use(1, hammer);
        Host.Frame();
        Game.Near(Arena.Find(1).transform.position + new Vector3(0, 0.5f, 0), used.transform.position);
        // (b - a + 360) % 360 > 180 tells whether the angle went down or up. The assertion
        // requires the two intervals to differ: for example, with first 0, later 20 and final 350,
        // the values are 20 and 330, so the swing reversed.
        float first = used.transform.eulerAngles.z;
        Host.Run(0.1f);
        float later = used.transform.eulerAngles.z;
        Host.Run(0.5f);
        Assert.True((later - first + 360) % 360 > 180 != ((used.transform.eulerAngles.z - later + 360) % 360 > 180), "the swing turns back");

        // Player 2 is placed 0.6 to player 1's right to be touched, then moved to (50, 0, 0) and
        // back; a single StunFx clone shows the second touch adds no second stun.
        Arena.Find(2).transform.position = Arena.Find(1).transform.position + new Vector3(0.6f, 0, 0);
        Host.Run(0.05f);
        Assert.False(Arena.Find(2).GetComponent<PlayerController>().enabled);
        Assert.True(Arena.Find(1).GetComponent<PlayerController>().enabled);
        Arena.Find(2).transform.position = new Vector3(50, 0, 0);
        Host.Run(0.05f);
        Arena.Find(2).transform.position = Arena.Find(1).transform.position + new Vector3(0.6f, 0, 0);
        Host.Run(0.05f);
        Assert.Single(Arena.Find(2).GetComponentsInChildren<Transform>(), t => t.name == "StunFx(Clone)");

        // After 5 s, the stun has ended and its effect is removed.
        Host.Run(5);
        Assert.True(Arena.Find(2).GetComponent<PlayerController>().enabled);
        Assert.Null(Arena.Find(2).transform.Find("StunFx(Clone)"));
    }

    [Fact]
    public void ExtraActionsQueueOneMoreActionWithoutCountingAsReady()
    {
        Game.Fresh("KillStealDefend", 1, 2);
        KillStealDefendScene.Build(2);
        Host.Frame();
        ScoreMotor score = KillStealDefendScene.ScoreMotor;
        // One all-steal round gives 5 points each, as in the Kill-Steal-Defend test, so player 1's
        // 10 means the extra steal added a second one.
        Arena.Give(1, Arena.ItemPrefab<ExtraSteal>());
        Game.Tap("ActionY_Player1");
        // Player 1 is not ready yet: the turn waits for both picks.
        Host.Run(1);
        Assert.Equal("Choose an Action!", KillStealDefendScene.TurnHandler.roundText.text);
        Game.Tap("ActionX_Player1");
        Game.Tap("ActionX_Player2");
        Host.Run(5);
        Assert.Equal(new[] { 10, 5 }, new[] { score.GetPoints(1), score.GetPoints(2) });

        Arena.Give(2, Arena.ItemPrefab<ExtraDefend>());
        Game.Tap("ActionY_Player2");
        Arena.Give(1, Arena.ItemPrefab<ExtraKill>());
        Game.Tap("ActionY_Player1");
        Game.Tap("ActionX_Player1");
        Game.Tap("ActionX_Player2");
        Host.Run(5);
        // Player 1 paid 10 for the kill and stole 5; player 2's defend (2) kept its points.
        Assert.Equal(new[] { 5, 8 }, new[] { score.GetPoints(1), score.GetPoints(2) });
    }
}
