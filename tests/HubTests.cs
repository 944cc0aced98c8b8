/*
 * Tests the minigame hub. BuildHub lays out a camera, a LoadSceneScript, a TransitionScene named
 * Logic, and a canvas holding a CursorRaycasting, four cursors and one vote button per scene name;
 * clicking a button calls VoteChangeScene for its scene. Click moves a player's cursor onto a
 * button and taps that player's A button, and Checked reads that player's check under the button's
 * VotePanel. Because logic and cursors are static and set by BuildHub, it must run before Click or
 * Checked. The tests cover joining with Start, cursor movement, shop presses, vote toggling and
 * tallies, tie picks over varied resets, and where loading screens go.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class HubTests
{
    static TransitionScene logic;
    static Transform[] cursors;

    /// <summary>The hub as its scene holds it: camera, Logic, a canvas that raycasts for four cursors, and one vote button a scene.</summary>
    static void BuildHub(params string[] sceneNames)
    {
        Game.MainCamera();
        new GameObject("LoadSceneScript").AddComponent<LoadSceneScript>();
        logic = new GameObject("Logic").AddComponent<TransitionScene>();
        logic.sceneNames = sceneNames;

        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<EventSystem>();
        CursorRaycasting raycasting = canvas.AddComponent<CursorRaycasting>();
        // The private click sound is set by reflection; the shop test expects exactly one played
        // clip after one press.
        Host.Set(raycasting, "clickSoundFx", new AudioClip());
        cursors = new Transform[4];
        for (int p = 1; p <= 4; p++)
        {
            GameObject cursor = new GameObject("Cursor" + p);
            cursor.transform.SetParent(canvas.transform, false);
            CursorController controller = cursor.AddComponent<CursorController>();
            GameObject image = new GameObject("Image");
            image.transform.SetParent(cursor.transform, false);
            // The image starts inactive; the join test expects only joined players' cursor images
            // to be shown.
            image.SetActive(false);
            Host.Set(controller, "image", image);
            // playerNr 1 to 4 ties each cursor to that player's input.
            Host.Set(controller, "playerNr", p);
            cursors[p - 1] = cursor.transform;
        }
        raycasting.cursors = cursors;

        for (int i = 0; i < sceneNames.Length; i++)
        {
            string scene = sceneNames[i];
            // Buttons are on layer 9 and placed 200 apart on x from 500 at y 300, so the third is
            // at (900, 300).
            GameObject button = new GameObject("btn_" + scene) { layer = 9 };
            button.transform.SetParent(canvas.transform, false);
            button.transform.position = new Vector3(500 + 200 * i, 300, 0);
            button.AddComponent<Image>();
            // scene is a per-iteration local, so each listener votes for its own button's scene.
            button.AddComponent<Button>().onClick.AddListener(() => logic.VoteChangeScene(scene));
            GameObject panel = new GameObject("VotePanel");
            panel.transform.SetParent(button.transform, false);
            // One check per player, all starting inactive; Checked reads their activeSelf.
            for (int p = 1; p <= 4; p++)
            {
                GameObject check = new GameObject("Check" + p);
                check.transform.SetParent(panel.transform, false);
                check.SetActive(false);
            }
        }
    }

    static void Click(int player, string scene)
    {
        cursors[player - 1].position = GameObject.Find("btn_" + scene).transform.position;
        Game.Tap("ActionA_Player" + player);
    }

    static bool Checked(string scene, int player)
    {
        return GameObject.Find("btn_" + scene).transform.Find("VotePanel/Check" + player).gameObject.activeSelf;
    }

    [Fact]
    public void StartJoinsEachPlayerOnceAndOnlyJoinedCursorsShowAndMove()
    {
        // Reset rather than Fresh, so no player has joined yet.
        Game.Reset("MinigameHub");
        BuildHub();
        Host.Frame();
        // Player 1's second Start must not count again: players 1 and 3 give two alive.
        Game.Tap("ActionStart_Player1");
        Game.Tap("ActionStart_Player1");
        Game.Tap("ActionStart_Player3");
        // The alive count is recomputed before it is read.
        PlayersPlaying.ResetPlayersAlive();
        Assert.Equal(2, PlayersPlaying.PlayersAlive);

        // Every horizontal axis is +1 and player 3's vertical is -1 for 2 s; joined cursors 1 and
        // 3 move 5 right (cursor 3 also 5 down from the origin), while unjoined cursor 2 stays at
        // zero.
        for (int p = 1; p <= 4; p++) Host.SetAxis("Horizontal_Player" + p, 1);
        Host.SetAxis("Vertical_Player3", -1);
        Vector3 start = cursors[0].position;
        Host.Run(2);
        Game.Near(start + new Vector3(5, 0, 0), cursors[0].position);
        Game.Near(new Vector3(5, -5, 0), cursors[2].position);
        Game.Near(Vector3.zero, cursors[1].position);
        Assert.True(cursors[0].Find("Image").gameObject.activeSelf);
        Assert.False(cursors[1].Find("Image").gameObject.activeSelf);

        // Joining only works while the menu's loading screen is up.
        logic.ExitStartHub();
        Game.Tap("ActionStart_Player2");
        Assert.False(PlayersPlaying.GetPlayerActive(2));
        Assert.Equal(2, PlayersPlaying.PlayersAlive);
    }

    [Fact]
    public void CursorPressHitsLayerNineButtonsAndCreditsShopButtons()
    {
        // Only player 1 joins; an ItemHandler is added alongside the shop button.
        Game.Fresh("Shop", 1);
        BuildHub();
        new GameObject("ItemHandler").AddComponent<ItemHandler>();
        int clicks = 0;
        GameObject shopButton = new GameObject("ShopButton") { layer = 9, tag = "shop" };
        shopButton.transform.SetParent(GameObject.Find("Canvas").transform, false);
        shopButton.transform.position = new Vector3(900, 500, 0);
        shopButton.AddComponent<Image>();
        shopButton.AddComponent<Button>().onClick.AddListener(() => clicks++);
        SampleButton sample = shopButton.AddComponent<SampleButton>();
        GameObject label = new GameObject("Label");
        label.transform.SetParent(shopButton.transform, false);
        label.AddComponent<Text>();
        Host.Frame();

        // (940, 530) lies inside the button placed at (900, 500). One tap must give one click, set
        // the SampleButton's playerId to 1, queue one press in Logic's private presses, and play
        // one sound.
        cursors[0].position = new Vector3(940, 530, 0);
        Game.Tap("ActionA_Player1");
        Assert.Equal(1, clicks);
        Assert.Equal(1, Host.Get<int>(sample, "playerId"));
        Assert.Single(Host.Get<Queue<int>>(logic, "presses"));
        Assert.Single(Host.Played);

        // Outside the button's rectangle, or from a player who has not joined, nothing is pressed.
        cursors[0].position = new Vector3(960, 500, 0);
        Game.Tap("ActionA_Player1");
        // Player 2 aims at the button's centre, but has not joined.
        cursors[1].position = new Vector3(900, 500, 0);
        Game.Tap("ActionA_Player2");
        Assert.Equal(1, clicks);
    }

    [Fact]
    public void VotesToggleAndTheSceneWithMostVotesLoads()
    {
        Game.Fresh("MinigameHub", 1, 2, 3);
        BuildHub("BombDrop", "Dance", "RoadRace");
        Host.Frame();
        Click(1, "BombDrop");
        Click(2, "Dance");
        // Player 3's second click on Dance takes that vote back, while player 2's check stays.
        Click(3, "Dance");
        Click(3, "Dance");
        Assert.False(Checked("Dance", 3));
        Assert.True(Checked("Dance", 2));
        Click(3, "RoadRace");
        // Votes are not exclusive: player 1 keeps BombDrop and adds Dance, so Dance ends with
        // players 1 and 2, two votes.
        Click(1, "Dance");
        Assert.True(Checked("BombDrop", 1) && Checked("Dance", 1));
        Assert.Equal(2, Host.Get<Dictionary<string, int>>(logic, "votes")["Dance"]);

        // Finalizing loads the scene with the most votes; ChangeScene then loads its named scene
        // directly as the second load.
        logic.FinalizeVoteChangeScene();
        Host.Frame();
        Assert.Equal("Dance", Host.Loaded[0]);
        logic.ChangeScene("Shop");
        Host.Frame();
        Assert.Equal("Shop", Host.Loaded[1]);
    }

    [Fact]
    public void TiedVotesPickOneOfTheTied()
    {
        HashSet<string> picked = new HashSet<string>();
        for (int run = 0; run < 20; run++)
        {
            Game.Fresh("MinigameHub", 1, 2);
            // Each run resets with a different value, and both tied scenes must turn up across the
            // 20 runs, while the unvoted Dance never does.
            Host.Reset("MinigameHub", run);
            BuildHub("BombDrop", "Dance", "RoadRace");
            Host.Frame();
            Click(1, "BombDrop");
            Click(2, "RoadRace");
            logic.FinalizeVoteChangeScene();
            Host.Frame();
            picked.Add(Host.Loaded[0]);
        }
        Assert.Equal(new HashSet<string> { "BombDrop", "RoadRace" }, picked);
    }

    [Fact]
    public void LoadingScreensLoadTheirSceneAtOnceInATournamentElseTheHub()
    {
        Game.Fresh("LoadingScreenKSD", 1, 2);
        // Outside a tournament, nothing loads by 4.9 s and the hub loads by 8.1 s rather than the
        // screen's sceneToLoad.
        Host.BuildScenes = new List<string> { "MainMenu", "MinigameHub" };
        new GameObject("LoadSceneScript").AddComponent<LoadSceneScript>();
        LoadingScreen screen = new GameObject("LoadingScreen").AddComponent<LoadingScreen>();
        Host.Set(screen, "sceneToLoad", "KillStealDefend");
        Host.Run(4.9f);
        Assert.Empty(Host.Loaded);
        Host.Run(3.2f);
        Assert.Equal(new[] { "MinigameHub" }, Host.Loaded);

        Game.Fresh("LoadingScreenKSD", 1, 2);
        // In a tournament, the screen loads its own scene by 5.1 s.
        TournamentMode.Activate = true;
        new GameObject("LoadSceneScript").AddComponent<LoadSceneScript>();
        screen = new GameObject("LoadingScreen").AddComponent<LoadingScreen>();
        Host.Set(screen, "sceneToLoad", "KillStealDefend");
        Host.Run(5.1f);
        Assert.Equal(new[] { "KillStealDefend" }, Host.Loaded);

        Game.Fresh("Intro");
        // With LoadingScreen set, the intro's LoadSceneScript loads loadingScreenName after 5.1 s.
        LoadSceneScript intro = new GameObject("LoadSceneScript").AddComponent<LoadSceneScript>();
        Host.Set(intro, "LoadingScreen", true);
        Host.Set(intro, "loadingScreenName", "MainMenu");
        Host.Run(5.1f);
        Assert.Equal(new[] { "MainMenu" }, Host.Loaded);
    }
}
