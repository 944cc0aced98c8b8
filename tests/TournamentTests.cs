/*
 * Runs a whole tournament through scene builders registered in Host.Scenes. TournamentScenes
 * registers a builder for each scene: loading screens that point at their maps, maps with a score
 * system and a one-second RoadkillWin, and the standings, shop and end scenes. The first test
 * starts a tournament from the hub and frames until the main menu appears. It scores each map a
 * frame after that map's scripts have started, and checks placements, TournamentMode totals and
 * the exact load order. The other tests build the end scene and the shop directly, after setting
 * TournamentMode's static state through its static members.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TournamentTests
{
    /// <summary>
    /// There are five loading screens; a tournament plays four distinct ones of them.
    /// </summary>
    static readonly string[] LoadingScreens = { "LoadingScreenKSD", "LoadingScreenBombDrop", "LoadingScreenLG", "LoadingScreenLavaMap", "LoadingScenePokeTheBear" };

    /// <summary>The scenes a tournament passes through, each with the scripts that move it on.</summary>
    static void TournamentScenes()
    {
        foreach (string screen in LoadingScreens)
            Host.Scenes[screen] = () =>
            {
                new GameObject("LoadSceneScript").AddComponent<LoadSceneScript>();
                // Each loading screen names the map registered under "Map" plus its own name, so
                // the two stay paired.
                Host.Set(new GameObject("LoadingScreen").AddComponent<LoadingScreen>(), "sceneToLoad", "Map" + screen);
                new GameObject("Canvas");
            };
        foreach (string screen in LoadingScreens)
            Host.Scenes["Map" + screen] = () =>
            {
                KillStealDefendScene.BuildScoreSystem();
                new GameObject("LoadSceneScript").AddComponent<LoadSceneScript>();
                RoadkillWin win = new GameObject("RoadkillWin").AddComponent<RoadkillWin>();
                Host.Set(win, "scoreMotor", Object.FindObjectOfType<ScoreMotor>());
                // A one-second playing time makes each map end soon after scoring.
                Host.Set(win, "playingTime", 1f);
            };
        Host.Scenes["TournamentScoreScene"] = () =>
        {
            new GameObject("LoadSceneScript").AddComponent<LoadSceneScript>();
            GameObject canvas = new GameObject("Canvas");
            TournamentModePlacment placement = canvas.AddComponent<TournamentModePlacment>();
            string[] places = { "FirstPlace", "SecondPlace", "ThirdPlace", "ForthPlace" };
            for (int i = 0; i < 4; i++)
            {
                // The place slots are at x = 0, 10, 20 and 30. Every player starts at z=-5, so a
                // player moved onto a slot shows where they placed.
                Host.Set(placement, places[i], Game.At(places[i], new Vector3(i * 10, 0, 0)));
                Host.Set(placement, "Player" + (i + 1), Game.At("Player" + (i + 1), new Vector3(0, 0, -5)));
            }
            // Only three place labels exist, Place1 to Place3.
            Host.Set(placement, "textValuePlacement", new[] { 1, 2, 3 }.Select(i => KillStealDefendScene.NewText("Place" + i, canvas.transform)).ToArray());
        };
        Host.Scenes["Shop"] = () =>
        {
            new GameObject("LoadSceneScript").AddComponent<LoadSceneScript>();
            new GameObject("ShopTimer").AddComponent<TournamentShopTimerScript>();
        };
        Host.Scenes["TournamentModeEndScene"] = () =>
        {
            new GameObject("LoadSceneScript").AddComponent<LoadSceneScript>();
            GameObject canvas = new GameObject("Canvas");
            KillStealDefendScene.NewText("WinnerLabel", canvas.transform);
            TournamentModeEndScene end = new GameObject("EndScene").AddComponent<TournamentModeEndScene>();
            Host.Set(end, "FirstPlace", Game.At("FirstPlace", new Vector3(0, 2, 0)));
            for (int i = 1; i <= 4; i++) Host.Set(end, "Player" + i, Game.At("Player" + i, new Vector3(i, 0, -5)));
        };
    }

    [Fact]
    public void FourMapsPassThroughStandingsAndShopToTheWinner()
    {
        Game.Fresh("MinigameHub", 1, 2, 3, 4);
        TournamentScenes();
        new GameObject("LoadSceneScript").AddComponent<LoadSceneScript>();
        TransitionScene logic = new GameObject("Logic").AddComponent<TransitionScene>();
        logic.sceneNames = LoadingScreens;
        Host.Frame();
        logic.StartTournament();

        int mapsPlayed = 0;
        int mapLoadedAt = -1;
        string placedFirst = null;
        // The 200-second limit stops the loop if the main menu never loads.
        while (SceneManager.GetActiveScene().name != "MainMenu" && Time.time < 200)
        {
            Host.Frame();
            string scene = SceneManager.GetActiveScene().name;
            // A frame after the map loads, its scripts have started.
            if (scene.StartsWith("Map") && Host.Loaded.Count(s => s.StartsWith("Map")) > mapsPlayed && mapLoadedAt < 0) mapLoadedAt = Time.frameCount;
            else if (mapLoadedAt >= 0 && Time.frameCount > mapLoadedAt)
            {
                mapLoadedAt = -1;
                // Each map: player 1 scores its map number, players 2 and 3 score 2, player 4 nothing.
                mapsPlayed++;
                ScoreMotor score = Object.FindObjectOfType<ScoreMotor>();
                // For map n, player 1 scores n and players 2 and 3 score 2 each, so player 1
                // trails on map 1, ties on map 2 and leads on maps 3 and 4.
                score.ChangePoints(1, mapsPlayed);
                score.ChangePoints(2, 2);
                score.ChangePoints(3, 2);
            }
            if (scene == "TournamentScoreScene" && placedFirst == null && GameObject.Find("Place1").GetComponent<Text>().text != "")
            {
                placedFirst = GameObject.Find("Place1").GetComponent<Text>().text;
                Assert.Equal(new Vector3(0, 0, 0), GameObject.Find("Player2").transform.position);
                Assert.Equal(new Vector3(10, 0, 0), GameObject.Find("Player3").transform.position);
                Assert.Equal(new Vector3(20, 0, 0), GameObject.Find("Player1").transform.position);
                // After map 1, players 2 and 3 share the top score and occupy the first two slots,
                // and player 1 is third. The totals fit 20, 15 and 10 points for the first, second
                // and third distinct scores: 15, 20, 20, 10.
                Assert.Equal(new[] { 15, 20, 20, 10 }, Enumerable.Range(0, 4).Select(TournamentMode.GetScore));
            }
            if (scene == "TournamentModeEndScene")
                Assert.Equal(new[] { 75, 70, 70, 45 }, Enumerable.Range(0, 4).Select(TournamentMode.GetScore));
        }

        Assert.Equal("Blue Player", placedFirst);
        string[] maps = Host.Loaded.Where(s => s.StartsWith("Loading")).ToArray();
        Assert.Equal(4, maps.Distinct().Count());
        List<string> expected = new List<string>();
        for (int i = 0; i < 4; i++)
        {
            // Each map follows its loading screen. The standings and shop come between maps but
            // not after the fourth, which goes straight to the end scene and then the main menu.
            expected.AddRange(new[] { maps[i], "Map" + maps[i] });
            if (i < 3) expected.AddRange(new[] { "TournamentScoreScene", "Shop" });
        }
        expected.AddRange(new[] { "TournamentModeEndScene", "MainMenu" });
        Assert.Equal(expected, Host.Loaded);

        // The tournament is over: a single game after it goes back to the hub and awards nothing.
        Assert.False(TournamentMode.Activate);
        Host.BuildScenes = new List<string> { "MainMenu", "MinigameHub" };
        // With the tournament no longer active, a map played alone returns to the hub within 5 s
        // and leaves the totals unchanged.
        SceneManager.LoadScene("Map" + maps[0]);
        Host.Run(5);
        Assert.Equal("MinigameHub", SceneManager.GetActiveScene().name);
        Assert.Equal(new[] { 75, 70, 70, 45 }, Enumerable.Range(0, 4).Select(TournamentMode.GetScore));
    }

    [Fact]
    public void TheEndSceneNamesTheLeader()
    {
        Game.Fresh("TournamentModeEndScene", 1, 2, 3);
        TournamentMode.Activate = true;
        TournamentMode.ChangeScore(2, 40);
        // Index 2 (player 3) has 40 and index 0 (player 1) has 35, so player 3 leads.
        TournamentMode.ChangeScore(0, 35);
        TournamentScenes();
        Host.Scenes["TournamentModeEndScene"]();
        Host.Frame();
        Assert.Equal("Yellow Player has won", GameObject.Find("WinnerLabel").GetComponent<Text>().text);
        // The leader is moved onto the FirstPlace spot at (0,2,0).
        Assert.Equal(new Vector3(0, 2, 0), GameObject.Find("Player3").transform.position);
        Host.Run(15.1f);
        // After 15.1 s the end scene loads the main menu and nothing else.
        Assert.Equal(new[] { "MainMenu" }, Host.Loaded);
    }

    static Item NewItem(string name, int price)
    {
        // The Item is created without running any constructor; its fields are then filled in by
        // hand.
        Item item = (Item)RuntimeHelpers.GetUninitializedObject(typeof(Item));
        item.itemName = name;
        item.price = price;
        item.icon = new Sprite();
        item.item = Host.Prefab(name);
        return item;
    }

    [Fact]
    public void TheShopListsTheNextMapsItemsAndAClickGivesOneItem()
    {
        Game.Fresh("Shop", 1, 2, 3, 4);
        TournamentMode.Activate = true;
        TournamentMode.AddMap(new[] { "LoadingScreenKSD", "LoadingScreenBombDrop" });
        // The map being played is index 1 of the two maps just added.
        TournamentMode.SetMapNumberBeingPlayed = 1;
        TournamentMode.ChangeScore(0, 30);
        TournamentMode.ChangeScore(1, 10);
        for (int p = 1; p <= 4; p++)
            Host.Set(new GameObject("Cursor" + p).AddComponent<CursorController>(), "image", new GameObject("CursorImage"));
        ItemHandler items = new GameObject("ItemHandler").AddComponent<ItemHandler>();

        GameObject buttonPrefab = Host.Prefab("ShopButton");
        buttonPrefab.tag = "shop";
        SampleButton sample = buttonPrefab.AddComponent<SampleButton>();
        sample.button = buttonPrefab.AddComponent<Button>();
        sample.button.onClick.AddListener(sample.HandleClick);
        sample.nameLabel = KillStealDefendScene.NewText("Name", buttonPrefab.transform);
        sample.priceLabel = KillStealDefendScene.NewText("Price", buttonPrefab.transform);
        GameObject icon = new GameObject("Icon");
        icon.transform.SetParent(buttonPrefab.transform, false);
        sample.iconImage = icon.AddComponent<Image>();

        ShopScrollList wallet = new GameObject("Wallet").AddComponent<ShopScrollList>();
        wallet.enabled = false;
        ShopScrollList shop = new GameObject("Shop").AddComponent<ShopScrollList>();
        shop.itemList = Enumerable.Range(0, 9).Select(i => NewItem("Item" + i, i + 1)).ToList();
        shop.contentPanel = new GameObject("Content").transform;
        shop.otherShop = wallet;
        shop.myGoldDisplay = KillStealDefendScene.NewText("Gold");
        shop.buttonObjectPool = new GameObject("Pool").AddComponent<SimpleObjectPool>();
        shop.buttonObjectPool.buttonPrefab = buttonPrefab;
        Host.Frame();

        // Tournament scores of 30, 10, 0 and 0 give cursor speeds of 900, 300, 0 and 0, which fits
        // 30 per point.
        Assert.Equal(new[] { 900f, 300f, 0f, 0f }, Enumerable.Range(1, 4).Select(p => GameObject.Find("Cursor" + p).GetComponent<CursorController>().Speed));
        Assert.Equal("Gold: 20", shop.myGoldDisplay.text);
        string[] Listed() => shop.contentPanel.GetComponentsInChildren<SampleButton>().Select(b => b.nameLabel.text + " " + b.priceLabel.text).ToArray();
        // Of the nine items, only three are listed: Item1, Item4 and Item6.
        Assert.Equal(new[] { "Item1 2", "Item4 5", "Item6 7" }, Listed());

        SampleButton second = shop.contentPanel.GetChild(1).GetComponent<SampleButton>();
        second.SetPlayerId(2);
        second.button.onClick.Invoke();
        // Player 2's purchase lands at index 1 of the item handler's list.
        Assert.Equal("Item4", items.playerItem[1].name);
        // The 5-gold price moves from the wallet to the shop, 20 to 25 on one side and 15 left in
        // the wallet, and the bought item leaves the list.
        Assert.Equal(new[] { 25, 15 }, new[] { shop.gold, wallet.gold });
        Assert.Equal("Gold: 25", shop.myGoldDisplay.text);
        Assert.Equal(new[] { "Item1 2", "Item6 7" }, Listed());
        // The old buttons went back to the pool and were reused: three made in all.
        Assert.Equal(3, shop.buttonObjectPool.transform.childCount + shop.contentPanel.childCount);

        // One item at a time: player 2's next click is ignored.
        shop.contentPanel.GetChild(0).GetComponent<SampleButton>().SetPlayerId(2);
        shop.contentPanel.GetChild(0).GetComponent<SampleButton>().button.onClick.Invoke();
        Assert.Equal(2, shop.contentPanel.childCount);

        // A click the wallet can't pay for gives nothing and moves no gold.
        wallet.gold = 2;
        shop.contentPanel.GetChild(1).GetComponent<SampleButton>().SetPlayerId(3);
        shop.contentPanel.GetChild(1).GetComponent<SampleButton>().button.onClick.Invoke();
        Assert.Null(items.playerItem[2]);
        // Item6 costs 7, which is more than the wallet's 2, so player 3 gets nothing and neither
        // gold value changes.
        Assert.Equal(new[] { 25, 2 }, new[] { shop.gold, wallet.gold });

        // The item handler goes with the players into the next map; that map's own copy goes.
        Host.Scenes["LoadingScreenBombDrop"] = () => new GameObject("ItemHandler").AddComponent<ItemHandler>();
        SceneManager.LoadScene("LoadingScreenBombDrop");
        Host.Frame();
        Host.Frame();
        Assert.Same(items, ItemHandler.Instance);
        Assert.Equal("Item4", items.playerItem[1].name);
        // After two frames the shop's handler is still the Instance and still holds Item4, and
        // only one ItemHandler object is left.
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), go => go.name == "ItemHandler");
    }
}
