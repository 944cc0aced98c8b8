/*
 * Scores laps on a finish-line trigger. A car entering it earns one point only if it has passed
 * the checkpoint, which is then cleared so the next lap needs it again. Each frame until a winner
 * exists, the first player from 1 to 4 with at least winScore points triggers CalculateWinner.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Laps : MonoBehaviour
{

    [SerializeField]
    private ScoreMotor scoreMotor;
    private bool hasWinner = false;
    [SerializeField]
    private int winScore = 3;


    private void Start()
    {
        hasWinner = false;
        // Registers checkpoint flags for active players. This must happen before any car crosses
        // the line, because the lap check reads the flag through the dictionary indexer.
        CheckpointCheckers.SetPlayers();
    }

    private void Update()
    {

        if (!hasWinner)
        {
            for (int i = 1; i <= 4; i++)
            {

                if (scoreMotor.GetPoints(i) >= winScore)
                {
                    GameLogger.WriteStory("Won race.", "Player " + i + " won the race!");
                    scoreMotor.CalculateWinner();
                    hasWinner = true;
                    // Stops at the lowest player number that reaches the score, and hasWinner
                    // keeps CalculateWinner from running again on later frames.
                    break;
                }
            }
        }


    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player"))
        {
            if (CheckpointCheckers.getIfCharacterhavePassed(other.GetComponent<Car>().playerNumber))
            {
                int playerNumber = other.GetComponent<Car>().playerNumber;
                CheckpointCheckers.resetCheckPoint(playerNumber);
                scoreMotor.ChangePoints(playerNumber, 1);
                GameLogger.WriteStory("Finished a lap.", "Player " + playerNumber + " completed a lap and now has " + scoreMotor.GetPoints(playerNumber) + " points.");
            }
            
            else
            {
                Debug.Log("Player" + other.GetComponent<Car>().playerNumber + " Has not passed the checkpoint!");
            }

        }
        
    }
}
