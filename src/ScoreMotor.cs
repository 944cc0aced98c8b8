using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreMotor : MonoBehaviour

// Script that controlls the logic for score and points
{
    public Text winnerText; //text field for showing the winner in the end
    public GameObject scoreChangePrefab;
    public GameObject[] playerPanels = new GameObject[4]; //references to the playerpanels, which contains image and score text, fill these in editor

    private Text[] playerScoreText;
    private int[] playerScoreValue;
    private bool[] playerDead;
    private Image[] playerPortrait;

    string[] playerNames = { "WOODS", "BJORN", "IGGY", "ULVAR" }; //Minigame names
    Color[] playerColors = { Color.red, Color.blue, Color.yellow, Color.magenta };


    private LoadSceneScript loadSceneScript;

    private TransitionScene transitionScene;

    private bool[] hiddenScore;
    private int[] scoreToShow;

    /// <summary>
    /// Arrays are sized from playerPanels, so the editor must fill every panel with "ScoreText" and
    /// "Portrait" children or Find returns null and this throws.
    /// </summary>
    void Start()
    {
        loadSceneScript = FindObjectOfType<LoadSceneScript>();

        //quick loop to get the Text components and referencing them, also initialising scorevalue to 0
        playerScoreText = new Text[playerPanels.Length];
        playerScoreValue = new int[playerPanels.Length];
        playerDead = new bool[playerPanels.Length];
        playerPortrait = new Image[playerPanels.Length];
        hiddenScore = new bool[playerPanels.Length];
        scoreToShow = new int[playerPanels.Length];

        for (int i = 0; i < playerPanels.Length; i++)
        {
            playerScoreText[i] = playerPanels[i].transform.Find("ScoreText").GetComponent<Text>();
            playerScoreValue[i] = 0;
            playerPortrait[i] = playerPanels[i].transform.Find("Portrait").GetComponent<Image>();
        }
    }

    #region score

    /// <summary>
    /// All public methods take a 1-based player number (player 1 is index 0) and decrement it
    /// before indexing.
    /// </summary>
    public void HideScore(int playerNr)
    {
        playerNr--;
        playerScoreText[playerNr].gameObject.SetActive(false);
        hiddenScore[playerNr] = true;
    }

    /// <summary>
    /// Replays the last change held back while hidden; only the most recent amount is kept, not a
    /// sum.
    /// </summary>
    public void ShowScore(int playerNr)
    {
        playerNr--;
        playerScoreText[playerNr].gameObject.SetActive(true);
        hiddenScore[playerNr] = false;

        if (scoreToShow[playerNr] != 0)
        {
            GameObject tempScore = Instantiate(scoreChangePrefab, playerPanels[playerNr].transform);
            tempScore.GetComponent<ScoreChange>().Initialize((scoreToShow[playerNr] > 0), scoreToShow[playerNr].ToString());
            scoreToShow[playerNr] = 0;
        }
    }

    public int GetPoints(int playerNr)
    {
        playerNr--;
        return playerScoreValue[playerNr]; //get the amount of scorepoints
    }

    /// <summary>
    /// Dead players keep their score unchanged. Zero amounts still refresh the text but spawn no
    /// popup.
    /// </summary>
    public void ChangePoints(int playerNr, int amount)
    {
        playerNr--;

        if (playerDead[playerNr])
        {
            return;
        }

        playerScoreValue[playerNr] += amount;//add some points to playerscore
        playerScoreText[playerNr].text = playerScoreValue[playerNr].ToString(); //change the score text to show new points

        if (amount != 0)
        {
            if (!hiddenScore[playerNr])
            {
                GameObject tempScore = Instantiate(scoreChangePrefab, playerPanels[playerNr].transform);
                tempScore.GetComponent<ScoreChange>().Initialize((amount > 0), amount.ToString());
            }
            else
            {
                // Overwrites any earlier pending amount, so two changes while hidden show only the
                // second, e.g. +3 then -2 shows "-2".
                scoreToShow[playerNr] = amount;
            }
        }
    }

    public void RemoveAllPoints(int playerNr)
    {
        playerNr--;
        playerScoreValue[playerNr] = 0; //player looses all its points
        playerScoreText[playerNr].text = playerScoreValue[playerNr].ToString(); //update the score text
    }

    [System.Obsolete("RemoveHalf is deprecated, please use ChangePoints in combination with GetPoints instead.")]
    public void RemoveHalf(int playerNr) // "playerNr" is the number of the player, used as a reference at start, so playerNr 1 = playerScoreValue[0]
    {
        playerNr--;
        // GetPoints decrements again, hence the +1 to undo the earlier decrement. Integer division
        // rounds toward zero, so 7 becomes 3.
        int pointsHalf = GetPoints(playerNr+1) / 2; //half points from score
        playerScoreValue[playerNr] = pointsHalf; // the amount of points is now occupied by half as much
        playerScoreText[playerNr].text = playerScoreValue[playerNr].ToString(); //reflect the change on the score on screen
    }
    #endregion

    /// <summary>
    /// In tournament mode standings are awarded before the winner is found; the scene then changes
    /// in every branch.
    /// </summary>
    public void CalculateWinner()
    {
        if(TournamentMode.Activate == true)
        {
            // Fixed at 4 rows, so more than four panels would overflow this array and fewer would
            // leave zero-score rows for absent players.
            int[,] ScoreArray = new int[4, 2];

            for (int i = 0; i < playerScoreValue.Length; i++)
            {
                ScoreArray[i,0] = i;
                ScoreArray[i, 1] = playerScoreValue[i];

                Debug.Log("Player" + i + " has " + playerScoreValue[i] + " Score!");
               

            }

            int tempPlayer;
            int tempScore;


            // Bubble sort ascending by score, so the highest score ends in the last row.
            for (int i = 0; i < ScoreArray.GetLength(0) - 1; i++)
            {
                for (int j = 0; j < ScoreArray.GetLength(0) - 1 - i; j++)
                {
                    if (ScoreArray[j, 1] > ScoreArray[j + 1, 1])
                    {
                        tempPlayer = ScoreArray[j + 1, 0];
                        tempScore = ScoreArray[j + 1, 1];

                        ScoreArray[j + 1, 0] = ScoreArray[j, 0];
                        ScoreArray[j + 1, 1] = ScoreArray[j, 1];

                        ScoreArray[j, 0] = tempPlayer;
                        ScoreArray[j, 1] = tempScore;
                    }

                }
            }

            for (int i = 0; i < ScoreArray.GetLength(0); i++)
            {
                Debug.Log("player " + ScoreArray[i, 0] + "score" + ScoreArray[i, 1]);
            }

            
            // Starts at 20 for the top score; each step down to a lower distinct score subtracts
            // 5. Tied scores get the same award, e.g. scores 9,9,4,1 give 20,20,15,10.
            int TournamentScoreIndexer = 20;

            for (int i = ScoreArray.GetLength(0) - 1; i >= 0; i--)
            {


               
                if( (i < (ScoreArray.GetLength(0) - 1)) && ScoreArray[i,1] != ScoreArray[i+1,1] )
                {
                    TournamentScoreIndexer -= 5;
                }

                TournamentMode.ChangeScore( ScoreArray[i,0] , TournamentScoreIndexer);


            }


        }
        
        // Index 0 starts as the assumed leader; ties with the current leader are collected here.
        List<int> samePoints = new List<int> { 0 }; //the list with our refrence numbers of any identical points
        int maxPoints = 0; //the max amount occupied by any player so far

        for (int j = 1; j < playerScoreValue.Length; j++) //we start at 1 since we assume the winner is at refrence 0
        {
            if (playerScoreValue[j] > playerScoreValue[maxPoints])
            { //if the compared player has more points than the current highest
                samePoints.Clear(); //we clear the list since we now have a new highest
                samePoints.Add(j);
                maxPoints = j;
            }
            else if (playerScoreValue[j] == playerScoreValue[maxPoints])
            {
                samePoints.Add(j);

            }
        }
        if (samePoints.Count == 1)
        { //if the list is length of 1, there are no identical points
            // maxPoints is a 0-based index, SetWinner expects 1-based.
            SetWinner(maxPoints+1);

            if(TournamentMode.Activate == true)
            {
                Debug.Log("Player1: " + TournamentMode.GetScore(0) + " _ Player2: " + TournamentMode.GetScore(1) + " _ Player3: " + TournamentMode.GetScore(2) + " _ Player4: " + TournamentMode.GetScore(3));
            }
        }
        else
        {
            SetDraw();
            Debug.Log("Player1: " + TournamentMode.GetScore(0) + " _ Player2: " + TournamentMode.GetScore(1) + " _ Player3: " + TournamentMode.GetScore(2) + " _ Player4: " + TournamentMode.GetScore(3));
        }
        
        if (TournamentMode.Activate == true)
        {
            // Not finished: go to the standings screen and flag the next map and a fresh shop.
            if (TournamentMode.getTorunametStatus == false)
            {
                PlayersPlaying.ResetPlayersAlive();
                loadSceneScript.ChangeScene("TournamentScoreScene");
                TournamentMode.IncreaseMapNumberCall = true;
                TournamentMode.ShopDone = false;

            }

            if (TournamentMode.getTorunametStatus == true)
            {
                PlayersPlaying.ResetPlayersAlive();
                loadSceneScript.ChangeScene("TournamentModeEndScene");
            }
        }
        else
        {
            PlayersPlaying.ResetPlayersAlive();
            loadSceneScript.ChangeScene("MinigameHub");
        }

    }

    #region effects

    /// <summary>
    /// Players not in this minigame are never marked dead, so their score changes are not blocked.
    /// </summary>
    public void KillEffect(int playerNr)
    {
        playerNr--;
        if (PlayersPlaying.GetPlayerActive(playerNr + 1))
        {    // only kill player if player is playing this minigame
            playerDead[playerNr] = true;
            playerPortrait[playerNr].color = Color.red;
        }
    }

    public void ReadyEffect(int playerNr)
    {
        playerNr--;
        playerPortrait[playerNr].color = Color.green;
    }

    public void ResurrectEffect(int playerNr)
    {
        playerNr--;
        playerDead[playerNr] = false;
        playerPortrait[playerNr].color = Color.white;
    }
    #endregion

    #region result
    public void SetWinner(int playerNr)
    {
        playerNr--;
        winnerText.enabled = true;
        winnerText.color = playerColors[playerNr];
        winnerText.text = playerNames[playerNr] + " WINS!";
    }

    public void SetDraw()
    {
        winnerText.enabled = true;
        winnerText.color = Color.white;
        winnerText.text = "IT'S A DRAW!";
    }
    #endregion

}
