/*
 * Builds a bare arena scene for the minigame tests, then offers shortcuts that the tests use to
 * find players and their stats, make item prefabs and put an item in a player's slot. Build
 * creates the camera, score system, scene loader, item handler, canvas, power-up manager and the
 * numbered players. The score system goes into the static Score field, which the tests later read
 * for points and winner text. Find and Stats look players up by the name "Player" plus their
 * number, so they only reach objects named that way.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>An arena scene as the minigames' scenes hold it: camera, score system, item handler, power-up manager and players.</summary>
public static class Arena
{
    /// <summary>
    /// Each Build call replaces this, so it always refers to the score system of the most recently
    /// built arena.
    /// </summary>
    public static ScoreMotor Score;

    public static void Build(params int[] players)
    {
        Camera camera = Game.MainCamera();
        camera.transform.position = new Vector3(0, 10, -10);
        camera.gameObject.AddComponent<EZCameraShake.CameraShaker>();
        Score = KillStealDefendScene.BuildScoreSystem();
        new GameObject("LoadSceneScript").AddComponent<LoadSceneScript>();
        new GameObject("ItemHandler").AddComponent<ItemHandler>();
        new GameObject("Canvas");

        GameObject manager = new GameObject("PowerUpManager") { tag = "PowerUpManager" };
        PowerUpSpawner spawner = manager.AddComponent<PowerUpSpawner>();
        manager.AddComponent<PowerUpHandler>();
        // The spawner gets an empty list prefab; the bomb-drop tests then add power-up prefabs to
        // it as children.
        Host.Set(spawner, "PowerUpList", Host.Prefab("PowerUpList"));

        // Players are spaced along x by their number: players 1 and 2 stand at x = 3 and x = 6.
        foreach (int p in players) Player(p, new Vector3(p * 3, 0, 0));
    }

    /// <summary>A player that moves, takes damage and can be hidden: its model child holds a part of its own.</summary>
    public static GameObject Player(int number, Vector3 position)
    {
        GameObject player = KillStealDefendScene.NewPlayer(number);
        player.transform.position = position;
        player.AddComponent<Rigidbody>();
        player.AddComponent<CapsuleCollider>();
        player.AddComponent<Animator>();
        player.AddComponent<PlayerController>();
        HealthBar health = player.AddComponent<HealthBar>();
        health.healthFill = new GameObject("HealthFill").AddComponent<Slider>();
        // Takes the player's first child as its model, so the player must already have a child
        // here.
        GameObject model = player.transform.GetChild(0).gameObject;
        model.AddComponent<MeshRenderer>();
        // A renderer one level below the model lets the hide power-up test check that nested
        // renderers are switched off too.
        GameObject part = new GameObject("Part");
        part.transform.SetParent(model.transform, false);
        part.AddComponent<MeshRenderer>();
        return player;
    }

    /// <summary>
    /// Returns null when no object has that name, and Stats then throws on the null.
    /// </summary>
    public static GameObject Find(int player) { return GameObject.Find("Player" + player); }
    public static PlayerStatsHandler Stats(int player) { return Find(player).GetComponent<PlayerStatsHandler>(); }

    /// <summary>A prefab for an item: its effect script beside ItemScript.</summary>
    public static GameObject ItemPrefab<T>(float duration = 7) where T : MonoBehaviour
    {
        // The prefab is named after the effect type, so ItemPrefab<BirdImunity> asks for
        // "BirdImunity".
        GameObject item = Host.Prefab(typeof(T).Name);
        item.AddComponent<ItemScript>().itemDuration = duration;
        item.AddComponent<T>();
        return item;
    }

    public static void Give(int player, GameObject itemPrefab)
    {
        // Slots are zero-based, so player 1's item goes in slot 0.
        ItemHandler.Instance.playerItem[player - 1] = itemPrefab;
    }
}
