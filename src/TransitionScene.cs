    /*
     * Runs the hub scene: map voting, starting a tournament, and entering or leaving the start
     * hub. Players register a button press into a queue. Each vote click takes the oldest press to
     * toggle that player's check mark and vote for one scene. FinalizeVoteChangeScene then loads a
     * scene with the most votes. StartTournament instead picks four distinct scenes at random,
     * stores them in TournamentMode and loads the first.
     */
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.SceneManagement;



    public class TransitionScene : MonoBehaviour {
             private Dictionary<string, int> votes;
             public string[] sceneNames;
             Queue<int> presses;
             public LoadSceneScript loadSceneScript;
             private List<string> votedGames;

    // Use this for initialization
    void Start () {
            votes = new Dictionary<string, int>();
            loadSceneScript = FindObjectOfType<LoadSceneScript>();
            for (int i = 0; i < sceneNames.Length; ++i) {
                // Each scene name becomes a vote key starting at 0, and a repeated name in
                // sceneNames makes Dictionary.Add throw.
                votes.Add(sceneNames[i], 0);
            }

            presses = new Queue<int>();
        }

    private string[] GetRandomTournamentMaps(int amount)
    {
        List<int> sceneIndexList = new List<int>();

        List<string> returnList = new List<string>();
        for (int i = 0; i < amount; i++)
        {
            int newSceneIndex = UnityEngine.Random.Range(0, sceneNames.Length);
            // Redraws until an unused index comes up, which keeps the scenes distinct. amount must
            // not exceed sceneNames.Length, or this loop never ends.
            while (sceneIndexList.Contains(newSceneIndex))
            {
                newSceneIndex = UnityEngine.Random.Range(0, sceneNames.Length);
            }
            sceneIndexList.Add(newSceneIndex);
            returnList.Add(sceneNames[newSceneIndex]);
        }
        return returnList.ToArray();
    }

    public void StartTournament()
    {
        TournamentMode.ResetTournamentisDone();
        TournamentMode.ResetAllScore();
        string[] maps = GetRandomTournamentMaps(4);
        TournamentMode.AddMap(maps);
        for(int i = 0; i < maps.Length; i++) {
            Debug.Log("Map" + i + ": " + maps[i]);
        }

        TournamentMode.Activate = true;
        TournamentMode.ShopDone = false;
        loadSceneScript.ChangeScene(maps[0]);
        // The map index is additive and was reset to 0 above, so this leaves it at 1, which makes
        // maps[1] the next map for the shop timer.
        TournamentMode.SetMapNumberBeingPlayed = 1;
    }
    #region VOTEING
    public void FinalizeVoteChangeScene() {
        List<KeyValuePair<string, int>> voteList = votes.ToList();

        // Sorts ascending by vote count, so the highest counts end up at the end of the list.
        voteList.Sort((pair1, pair2) => { return pair1.Value.CompareTo(pair2.Value); });

        string storyString = string.Empty;
        for (int i = 0; i < voteList.Count; ++i)
        {
            storyString += voteList[i].Key + ": " + voteList[i].Value + ", ";
        }

        GameLogger.StartNewEpoch();
        GameLogger.WriteStory("Final votes", storyString);

        int numOfWinners = 1;
        int highestWinnings = voteList[voteList.Count-1].Value;
        // Walks back from the end to count how many entries share the top count; for example, A:0,
        // B:2, C:2 gives 2 winners.
        for (int i = voteList.Count-2; i >= 0; --i)
        {
            if (voteList[i].Value != highestWinnings)
                break;
            ++numOfWinners;
        }

        if (numOfWinners == 0)
        {
            GameLogger.StartNewEpoch();
            SceneManager.LoadScene(voteList[voteList.Count - 1].Key);
        }
        else
        {
            // Random.Range with ints excludes the upper bound, so k runs from 1 to numOfWinners
            // and Count - k picks one of the tied last entries. With 2 winners, that is the last
            // or second-to-last entry.
            int sceneToLoad = UnityEngine.Random.Range(1, numOfWinners + 1);
            SceneManager.LoadScene(voteList[voteList.Count - sceneToLoad].Key);
        }
    }

    public void ChangeScene(string sceneName)
    {
        GameLogger.StartNewEpoch();
        SceneManager.LoadScene(sceneName);
    }
    public void RegisterPlayerPress(int playerNr) {

        presses.Enqueue(playerNr);
    }
    /**
   *    public void that stops players from spawning inside the hub when they dont activate their buttons. 
   */ 
    public void ExitStartHub() {
        PlayersPlaying.SetMenuLoadingScreen = false;
        // Both hub methods reset the alive count to the number of players registered through
        // SetActivePlayer.
        PlayersPlaying.ResetPlayersAlive();
        Debug.Log(PlayersPlaying.PlayersAlive);
    }
      public void EnterStartHub() {
        PlayersPlaying.SetMenuLoadingScreen = true;

        PlayersPlaying.ResetPlayersAlive();
    }

         public void ConsumePlayerPress() {
             if (presses.Count == 0) return;
             // Drops the oldest press without voting, so a later vote click is not credited to
             // that player.
             presses.Dequeue();
         }

             public void VoteChangeScene(string sceneName) {
                 if (presses.Count == 0) return;

                 GameObject voteButton = GameObject.Find("btn_" + sceneName);

                 Transform votePanel = voteButton.transform.Find("VotePanel");

                 Transform[] checkLabel = new Transform[4];
                 for (int i = 0; i < 4; ++i) {
                     checkLabel[i] = votePanel.Find("Check" + (i + 1));
                 }

                 int playerNr = presses.Dequeue();
                 // playerNr must be 1 to 4 to index the four Check labels. The check mark's
                 // visibility records whether this player's vote for this scene is counted, so a
                 // second click removes the vote.
                 if (checkLabel[playerNr - 1].gameObject.activeSelf) {
                     checkLabel[playerNr - 1].gameObject.SetActive(false);
                     votes[sceneName]--;
                 }
                 else {
                     checkLabel[playerNr - 1].gameObject.SetActive(true);
                     votes[sceneName]++;
                 }
             }
        #endregion
 }
