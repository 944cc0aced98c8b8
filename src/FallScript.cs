using UnityEngine;
using UnityEngine.SceneManagement;

//This script handles players falling off the edge.
//Also checks for win conditions.
public class FallScript : MonoBehaviour
{
    private PlayerStatsHandler playerStatsHandler;

    private ScoreMotor scoreMotor;

    private bool lightningGod = false;
    /// <summary>
    /// BombDrop starts as true, so the scene check below can only confirm it.
    /// </summary>
    private bool BombDrop = true;

    // Get scenemanger
    void Start()
    {
        scoreMotor = FindObjectOfType<ScoreMotor>();
        Scene scene = SceneManager.GetActiveScene();
        if (scene.name == "LightningGod")
        {
            lightningGod = true;
        }
        if (scene.name == "BombDrop")
        {
            BombDrop = true;
        }
    }

    //If a player collides with the trigger
    private void OnTriggerEnter(Collider other)
    {
        //Kill the player and add points to all who are playing.
        if (other.tag == "Player")
        {
            playerStatsHandler = other.GetComponent<PlayerStatsHandler>();
            // A player whose IgnoreFall is set passes through this trigger without dying or
            // scoring.
            if (playerStatsHandler.IgnoreFall == false)
            {
                playerStatsHandler.KillPlayer();
                scoreMotor.KillEffect(playerStatsHandler.PlayerNumber);
                GameLogger.WriteStory("Player died from fall", "Player " + playerStatsHandler.PlayerNumber + " fell of the map.");

                Debug.Log("Player " + playerStatsHandler.PlayerNumber + " fell of the map.");

                //This didnt used to have a bool, but makes balancing stuff easier
                if (lightningGod == true)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        //If player is playing
                        if (PlayersPlaying.GetPlayerActive(i))
                        {
                            scoreMotor.ChangePoints(i, 1);
                        }
                    }
                }
                playerStatsHandler.MakeInvisible();
                //Each alive player gets a point for a kill.
                for (int i = 0; i < 5; i++)
                {
                    //If player is playing
                    if (PlayersPlaying.GetPlayerActive(i))
                    {
                        scoreMotor.ChangePoints(i, 1);
                    }
                }
            }
        }
    }

    private void Update()
    {
        // This check runs every frame, so CalculateWinner is called every frame once one player or
        // none is left.
        if (PlayersPlaying.PlayersAlive <= 1)
        {
            scoreMotor.CalculateWinner();
        }
    }

}
