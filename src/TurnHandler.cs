/*
 * Runs rounds in which all players choose first and actions resolve together. During a timed ready
 * phase players queue Kill, Steal or Defend through the public methods, each adding an action
 * delegate and a cost delegate. The reveal phase then replays those lists in fixed stages. Update
 * switches phases through newTurn, HandleTurn steps through stages with nextEvent and revealTimer,
 * and after each round EndConditions ends the game when ScorePot is spent or a score reaches
 * scoreToWin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TurnHandler : MonoBehaviour
{
    /// <summary>
    /// Indexed like playerList, in FindGameObjectsWithTag order, not by player number.
    /// </summary>
    PlayerStatsHandler [] playerStatsHandlers;
    double roundTimer;
    double revealTimer;
    [SerializeField]
    double turnTime;
    [SerializeField]
    double revealTime;

    public Sprite killActionSprite;
    public Sprite defendActionSprite;
    public Sprite stealActionSprite;
    public Sprite noActionSprite;

    List<Action> killActions;
    List<Action> defendActions;
    List<Action> stealActions;
    List<Action> costActions;

    GameObject[] tempPlayerList;
    List<GameObject> defendList;
    List<GameObject> playerList;

    ScoreMotor scoreMotor;

    public Text timerText;
    public Text roundText;
    public Text roundsLeft;

    /// <summary>
    /// Points left to hand out; steals take from it and action costs add back to it (see SetScore).
    /// </summary>
    int ScorePot;
    /// <summary>
    /// Points one steal grants; totalStolenPoints and elapsedTurnes feed the average used for the
    /// rounds-left estimate.
    /// </summary>
    int stealValue;
    int totalStolenPoints;
    int elapsedTurnes;

    bool scoreChanged;
    int amountofRoundsLeft;

    public int stealCost;
    public int defendCost;
    public int killCost;
    /// <summary>
    /// Counts only non-extra moves; reaching numberOfPlayers ends the ready phase early.
    /// </summary>
    int numberOfPlayersReady;
    int numberOfPlayers;
    int scoreToWin;
    /// <summary>
    /// Reveal stage, 0 to 4; each stage runs once per round.
    /// </summary>
    int nextEvent;
    bool newTurn;

    // Use this for initialization
    void Start ()
    {
        killActions = new List<Action>();
        defendActions = new List<Action>();
        stealActions = new List<Action>();
        costActions = new List<Action>();
        defendList = new List<GameObject>();

        tempPlayerList = new GameObject[4];
        playerList = new List<GameObject>();

        // The four-slot handler array holds at most four players, so a fifth Player-tagged object
        // would overflow it.
        tempPlayerList = GameObject.FindGameObjectsWithTag("Player");
        numberOfPlayers = tempPlayerList.Length;

        this.playerStatsHandlers = new PlayerStatsHandler[4];

        for (int i = 0; i < tempPlayerList.Length; i++)
        {
            playerList.Add(tempPlayerList[i]);
            playerStatsHandlers[i] = playerList[i].GetComponent<PlayerStatsHandler>();
        }
      
        // Needs numberOfPlayers set first; it hides icons Action_1 through Action_n.
        ResetSprite();

        scoreMotor = GameObject.FindGameObjectWithTag("ScoreSystem").GetComponent<ScoreMotor>();
        ScorePot = 300;
        stealValue = 5;
        scoreToWin = 30;

        stealCost = 0;
        defendCost = 2;
        killCost = 10;
        numberOfPlayersReady = 0;

        nextEvent = 0;

        // Overrides the serialized value, so stages are one second apart.
        revealTime = 1;
        newTurn = true;
        roundText.text = "Choose an Action!";
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (newTurn)         // Ready phase.
        {
            roundTimer += Time.deltaTime;
            // Shows whole seconds left, truncated: turnTime 10 and roundTimer 3.7 show 6.
            timerText.text = ((int)(turnTime-roundTimer)).ToString();

            if (numberOfPlayersReady == numberOfPlayers)    // Skips Round if all players are ready.
            {
                // Pushes the timer past turnTime so the check below starts the reveal in this same
                // frame.
                roundTimer += turnTime;
            }
            if (roundTimer >= turnTime)                     //  Round timer.
            {
                Debug.Log("Round in motion!");
                roundText.text = "Revealing Actions!";
                newTurn = false;
                roundTimer = 0;
                Debug.Log("New Round!");
            }       
        }
        else                // Turn Reveal phase.
        {
            HandleTurn();
            // HandleTurn sets newTurn only in its post stage, so end conditions run once per
            // round.
            if(newTurn)     // Calculates end conditions.
            {
                EndConditions();
            }
        }      
    }
    void CalculateTurnesleft()
    {
        if(scoreChanged)    // If points where added a new estimation is calculated.
        {
            // Integer average of points stolen per steal round: pot 290 with 10 stolen over 2
            // rounds gives 290 / 5 = 58. elapsedTurnes is nonzero here, because scoreChanged is
            // only set in a stage that also keeps the increment.
            amountofRoundsLeft = ScorePot / (totalStolenPoints / elapsedTurnes);
            scoreChanged = false;
        }
        // A zero estimate leaves the previous text in place.
        if (amountofRoundsLeft > 0)
        {
            roundsLeft.text = "Estimated Rounds Left: " + amountofRoundsLeft.ToString();
        }  
    }
    void EndConditions()
    {
        CalculateTurnesleft();
        if (ScorePot <= 0)      // Ends game if point pot is less than or negative.
        {
            EndGame();    
            return;
        }

        // Starting at 0 means scores of zero or less never count as highest.
        int highestScore = 0;

        for (int i = 0; i<playerList.Count; i++)
        {
            if (highestScore < scoreMotor.GetPoints(playerStatsHandlers[i].PlayerNumber))   // Stores the highest score.
            {
                highestScore = scoreMotor.GetPoints(playerStatsHandlers[i].PlayerNumber);
            }
        }
        if(highestScore >= scoreToWin)    // Ends game if any of the players has the required amount of points.
        {
            EndGame();
        }
    }
    void EndGame()
    {
        scoreMotor.CalculateWinner();
        // Deactivating stops Update, so no further rounds start.
        gameObject.SetActive(false); 
    }
    void HandleTurn()
    {
        revealTimer += Time.deltaTime;
        // Stage 0 fires on the first reveal frame: it hides scores for players 1 to
        // numberOfPlayers and charges every queued cost before any steal.
        if (revealTimer > 0 && nextEvent == 0)              // Reveals Scores.
        {
            for(int i = 1; i<=numberOfPlayers; i++)
            {
                scoreMotor.HideScore(i);        
            }

            foreach (Action action in costActions)          // Invokes Cost action.
            {
                action();
            }
            nextEvent = 1;
        }
        if (revealTimer > revealTime && nextEvent == 1)     // Steal.
        {
            // Counted provisionally; scoreChanged is false here because CalculateTurnesleft clears
            // it each round, so it only becomes true if a steal runs.
            elapsedTurnes++;
            foreach (Action action in stealActions)
            {
                action();
                // Adds the full stealValue even when SetScore grants less from a nearly empty pot.
                totalStolenPoints += stealValue;
                scoreChanged = true;
            }
            if (!scoreChanged)  // Removes none Steal actions from total round counter.
            {
                elapsedTurnes--;
            }
            nextEvent = 2;
        }
        // Defends run before kills so defendList is filled when KillAction checks it; with
        // revealTime 1 the stages fall after 1, 2, 3 and 4 seconds.
        if (revealTimer > revealTime * 2 && nextEvent == 2)  // Defend
        {
            foreach (Action action in defendActions)    
            {
                action();
            }
            nextEvent = 3;
        }
        if (revealTimer > revealTime * 3 && nextEvent == 3)     // Kill
        {
            foreach (Action action in killActions)
            {
                action();
            }
            nextEvent = 4;
        }    
        if (revealTimer > revealTime * 4 && nextEvent == 4)     // Post Phase
        {
            // Calling Clear for each player gives the same result as once; each player's
            // ActionBool is reset and ResurrectEffect is called for them.
            foreach (GameObject player in playerList)
            {
                defendActions.Clear();
                defendList.Clear();
                stealActions.Clear();
                killActions.Clear();
                costActions.Clear();
                numberOfPlayersReady = 0;

                PlayerStatsHandler data = player.GetComponent<PlayerStatsHandler>();
                data.ActionBool = false;

                scoreMotor.ResurrectEffect(data.PlayerNumber);
            }
            ResetSprite();
            newTurn = true;
            nextEvent = 0;
            revealTimer = 0;
            roundText.text = "Choose an Action!";
            for (int i = 1; i <= numberOfPlayers; i++)
            {
                scoreMotor.ShowScore(i);
            }
        }
    }
    void KillAction(GameObject player)  // Kill action.
    {
        PlayerStatsHandler data = player.GetComponent<PlayerStatsHandler>();
        SetSprite(killActionSprite, data.PlayerNumber);

        foreach (GameObject tempPlayer in playerList)       // Loops through all the players.
        {
           // Every kill hits all other undefended players with positive points, so two killers
           // wipe each other. With P1 kill, P2 defend and P3 steal, P2 is untouched and P3 gains
           // 5, then drops to zero.
           if( tempPlayer != player && !defendList.Contains(tempPlayer))    // Avoids if the player is defending or if the player initating the action.
            {
                data = tempPlayer.GetComponent<PlayerStatsHandler>();
                if(scoreMotor.GetPoints(data.PlayerNumber) > 0)    // If player has more than 0 points, the player will have all its points removed.
                {
                    Debug.Log("Player: " + data.PlayerNumber + " has been killed by Player: " + player.GetComponent<PlayerStatsHandler>().PlayerNumber);
                    scoreMotor.RemoveAllPoints(data.PlayerNumber);
                }
                
            }
        }
        data = player.GetComponent<PlayerStatsHandler>();
    }
    void StealAction(GameObject player) // Steal action.
    {
        PlayerStatsHandler data = player.GetComponent<PlayerStatsHandler>();
        // The gain comes from the pot, limited by what remains.
        SetScore(data.PlayerNumber, stealValue);
        SetSprite(stealActionSprite, data.PlayerNumber);
        Debug.Log(numberOfPlayersReady);
    }
    void DefendAction(GameObject player)
    {
        // Filled only during the defend stage and cleared in the post stage, so a defense protects
        // only against this round's kills.
        defendList.Add(player);
        PlayerStatsHandler data = player.GetComponent<PlayerStatsHandler>();
        SetSprite(defendActionSprite, data.PlayerNumber);
    }
    void SetScore(int player, int value)    // Sets score from ScorePot.
    {
        // Nothing changes when the pot is already 0 or below, costs included.
        if(ScorePot > 0)  // Making sure ScorePot is above zero.
        {
            // Subtracts first, then checks: pot 3 and value 5 leave -2 and grant 3, which is
            // ScorePot + value. A negative value is a cost that raises the pot and lowers the
            // player's points.
            if((ScorePot -= value) >= 0 )   // Gives player the points.
            {
                scoreMotor.ChangePoints(player, value);
                
            }
            else
            {
                scoreMotor.ChangePoints(player, ScorePot + value);  // If the point pot will be negative after the transaction then give the player as many points as possible.
            }
        }
        Debug.Log(ScorePot);
    }
    public void Kill(GameObject player, bool extraMove)    // Defines action delegate and adds it to list.
    {
        // The delegates capture player and read killCost when invoked in the reveal stage, not
        // now.
        killActions.Add(delegate { KillAction(player); });
        costActions.Add(delegate { SetScore(player.GetComponent<PlayerStatsHandler>().PlayerNumber, -killCost); });
        scoreMotor.ReadyEffect(player.GetComponent<PlayerStatsHandler>().PlayerNumber);
        // Extra moves queue actions without counting toward readiness.
        if(!extraMove)
        {
            numberOfPlayersReady++; 
        }          
    }
    public void Steal(GameObject player, bool extraMove)
    {
        stealActions.Add(delegate { StealAction(player); });
        costActions.Add(delegate { SetScore(player.GetComponent<PlayerStatsHandler>().PlayerNumber, -stealCost); });
        scoreMotor.ReadyEffect(player.GetComponent<PlayerStatsHandler>().PlayerNumber);
        if (!extraMove)
        {
            numberOfPlayersReady++;
        }           
    }
    public void Defend(GameObject player, bool extraMove)
    {
        defendActions.Add(delegate { DefendAction(player); });
        costActions.Add(delegate { SetScore(player.GetComponent<PlayerStatsHandler>().PlayerNumber, -defendCost); });
        scoreMotor.ReadyEffect(player.GetComponent<PlayerStatsHandler>().PlayerNumber);
        if (!extraMove)
        {
            numberOfPlayersReady++;
        }            
    }
    void SetSprite(Sprite sprite, int playerId) // Sets sprite of action.
    {
        // Requires a GameObject named Action_ plus the player number with an Image; Find returns
        // null otherwise and the next line throws.
        GameObject iconObject = GameObject.Find("Action_" + playerId);
        iconObject.GetComponent<Image>().enabled = true;
        iconObject.GetComponent<Image>().sprite = sprite;
    }
    void ResetSprite()  // Resets all images
    {
        for (int i = 1; i <= numberOfPlayers; i++)
        {
            GameObject iconObject = GameObject.Find("Action_" + i);
            iconObject.GetComponent<Image>().sprite = noActionSprite;
            iconObject.GetComponent<Image>().enabled = false;
        }
    }
}
