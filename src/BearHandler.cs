using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hibernating bear that wakes when damage has worn its hit points down, then chases the nearest
/// player for TimeLeft seconds before ending the game.
/// </summary>
public class BearHandler : MonoBehaviour
{
    float hitPoints;
    public float min;
    public float max;
    float Cooldown = 5f;
    bool awake;
    public FloatingTextSpawner floatingTextSpawner;
    ScoreMotor scoreMotor;
    bool win;
    bool rdytoHunt;
    float TimeLeft = 30f;
    Animator anim;
    Rigidbody rigidbody;

    [SerializeField]
    private GameObject[] players;
    [SerializeField]
    private GameObject bear;

    // Hunt
    float speed = 3.0f;



    // Use this for initialization
    void Start ()
    {
        // Float Random.Range includes both min and max.
        hitPoints = UnityEngine.Random.Range(min, max);
        scoreMotor = FindObjectOfType<ScoreMotor>();
        rigidbody = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
        win = false;
        anim.SetBool("isIdle", true);
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Order matters: Win reads the flag GameEnding set last frame, so the winner is picked one
        // frame after time runs out.
        Win();
        Hunt();
        GameEnding();
    }
    // Calculates the distance between the bear and the player.
    private float CalculateDistance(int player)
    {
        Debug.Log("Player:" + player);
        // Takes a zero-based index into players, not a player number.
        float distance = (bear.transform.position - players[player].transform.position).magnitude;

        return distance;
    }
    // Moves towards the closest player
    void MoveTowardsClosestPlayer()
    {
        int closestPlayer = GetClosestPlayer();
        float step = speed * Time.deltaTime;
        float rotate = 100 * Time.deltaTime;

        // GetClosestPlayer returns a one-based number, so subtract 1 for the array.
        bear.transform.position = Vector3.MoveTowards(bear.transform.position, players[closestPlayer - 1].transform.position, step);

        // Faces along the bear-to-player direction.
        rigidbody.rotation = Quaternion.LookRotation(Vector3.MoveTowards(bear.transform.position, players[closestPlayer - 1].transform.position, rotate) - bear.transform.position, Vector3.up);

        
    }
    // Returns the closest player based on coordinates
    int GetClosestPlayer()
    {
        Dictionary<int, float> playerList = new Dictionary<int, float>();


        for (int i = 0; i < 4; i++)
        {
            // Checks PlayersPlaying with the one-based number, while distances use the zero-based
            // index.
            if (PlayersPlaying.GetPlayerActive(i + 1))  // Makes sure there is an avatar connected to the spawn position
            {
                playerList.Add(i + 1, CalculateDistance(i));
            }
        }



        int closestPlayer = 1;   // Represents a player, for example player 1, 2 etc.
        float shortestDistance = float.MaxValue;    // Represents the last shortest distance; any joined player's distance is shorter.

        for (int i = 1; i <= 4; i++)
        {
            if (playerList.ContainsKey(i))  // Checks if player is played or not.
            {
                if (shortestDistance > playerList[i])  // Checks if the current player has a smaller distance, in that case this player will then be the closest.
                {
                    closestPlayer = i;
                    shortestDistance = playerList[i];
                    Debug.Log("Closest Player: " + closestPlayer);

                }
            }

        }
        return closestPlayer;
    }
    // Checks if the player is close enough to get hit
    bool CanStrike()
    {
        float size = 0.5f;
        int closestPlayer = GetClosestPlayer();
        // Converts the one-based number back to an array index.
        float closestDistance = CalculateDistance(closestPlayer - 1);

        if (closestDistance < size)
        {
            return true; // In range
        }
        else
        {
            return false;
        }
    }
    void GameEnding()
    {
        if(awake)
        {
            if (TimeLeft > 0)
            {
                TimeLeft -= Time.deltaTime;
            }
            // Once time runs out, win stays true and Win calls CalculateWinner every frame.
            if (TimeLeft <= 0)
            {
                win = true;

            }
        }       
    }
    void Hunt()
    {
        if (awake)       // If the bear is awake, the bear is able to initiate
        {
            if (rdytoHunt)      // if the bear is able to attack
            {
                // Range is checked before moving, so a hit uses last frame's distance.
                bool Strike = CanStrike();
                MoveTowardsClosestPlayer();
                if (Strike)      // if the bear is in a valid distance, the bear will perform an attack
                {
                    int closestPlayer = GetClosestPlayer();
                    KnockBack(closestPlayer);
                    Debug.Log("Björnen slog spelare " + closestPlayer);
                    rdytoHunt = false;
                    // After a strike: the first second of cooldown holds the attack animation, the
                    // next four stay idle, and then the hunt resumes.
                    Cooldown = 5f;
                }
            }
            else
            {
                if (Cooldown < 4f && Cooldown > 0f)       // If cooldown has passed, it will go idle instead
                {
                    anim.SetBool("isIdle", true);
                    anim.SetBool("isAttacking", false);
                    anim.SetBool("isRunning", false);
                    Cooldown -= Time.deltaTime;
                }
                else if (Cooldown > 0f)                 // Counts down
                {

                    Cooldown -= Time.deltaTime;

                }
                else
                {
                   
                        anim.SetBool("isRunning", true);
                        anim.SetBool("isIdle", false);
                        anim.SetBool("isAttacking", false);

                        rdytoHunt = true;
                }
            }
        }
    }
    // Kills all players in AoE, "kill" being the player's points
    private void KillAllPlayers()
    {
        floatingTextSpawner.CreateFloatingText("RAWR!", transform);

        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

        for (int i = 0; i < players.Length; i++)
        {
            bool isInRange = players[i].GetComponent<PokeScript>().InRange; // checks if player is in range

            if (isInRange)
            {
                players[i].GetComponent<PlayerStatsHandler>().Health = 0;
                scoreMotor.RemoveAllPoints(players[i].GetComponent<PlayerStatsHandler>().PlayerNumber);
            }
            Debug.Log(players[i].name + " " + isInRange); // to check which players that are hit
        }
    }
    // Knockback on a single player without multiplier
    private void KnockBack(int playerNumber)
    {
        anim.SetBool("isRunning", false);
        anim.SetBool("isIdle", false);
        anim.SetBool("isAttacking", true);
        GameObject tempPlayer = GameObject.Find("Player" + playerNumber);
        
        if (!tempPlayer.GetComponent<PlayerStatsHandler>().UseBirdImunity) // checks if the player is immune or not
        {
            int player = tempPlayer.GetComponent<PlayerStatsHandler>().PlayerNumber;
            GameLogger.WriteStory("Bird single attack", "Player " + player +
                                  "got hit by the bird and lost " +
                                 (scoreMotor.GetPoints(player)/2) + " points.");
            // Integer division: a player with 7 points loses 3.
            scoreMotor.ChangePoints(player, -(scoreMotor.GetPoints(player)/2)); // Removes half of a player's points
        }
    }
    // Knockback with AoE and multiplier
    private void AoEKnockBack()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        anim.SetBool("isIdle", false);
        anim.SetBool("isAttacking", true);

        for (int i = 0; i < players.Length; i++)
        {
            bool isInRange = players[i].GetComponent<PokeScript>().InRange; // checks if player is in range

            if (isInRange && !players[i].GetComponent<PlayerStatsHandler>().UseBirdImunity) // checks if the player is immune or not
            {
                int playerNumber = players[i].GetComponent<PlayerStatsHandler>().PlayerNumber;

                GameLogger.WriteStory("Bird multi attack", "Player " + playerNumber +
                                      "got hit by the bird and lost " + 
                                     (scoreMotor.GetPoints(playerNumber)/2) + " points.");

                scoreMotor.ChangePoints(playerNumber,-(scoreMotor.GetPoints(playerNumber)/2)); // Removes half of a player's points
            }
        }
    }
    // Deals damage to the bear, disturbing it from hibernation if points are below an unknown value
    public bool Damage(float dmg)
    {
        // Damage only counts while hit points remain; the next hit after that wakes the bear and
        // reports false.
        if (hitPoints > 0)
        {
            hitPoints -= dmg;
            return true;
        }
        else
        {
            if (!awake)
            {
                Debug.Log("Björnen har vaknat");
                // Knockback comes before the awake flag is set, and runs only on the first
                // wake-up.
                AoEKnockBack();
                awake = true;
            }
            return false;
        }
    }
    // Checks to see if the game is over
    public void Win()
    {
        if(win)
        {
            scoreMotor.CalculateWinner();
        }
    }
}
