/*
 * Picks one joined player at random as the god and, for the first two seconds, floats that player
 * toward a fixed point in the air while the listed scripts stay disabled. After that it re-enables
 * those scripts and repeatedly drops a lightning object from height spawnPosY above the god's
 * position, restarting timer from startTimer after each strike. Start chooses the god and caches
 * the four player rigidbodies by name; Update drives lerpTimer and timer, which gate levitation
 * and strikes.
 */
using System.Collections.Generic;
using UnityEngine;

public class LightningScript : MonoBehaviour
{
    [SerializeField]
    GameObject lightningObject;
    [SerializeField]
    float startTimer;
    [SerializeField]
    float spawnPosY;
    [SerializeField]
    GameObject player1;
    [SerializeField]
    Rigidbody rigidbodyPlayer1;
    [SerializeField]
    GameObject player2;
    [SerializeField]
    Rigidbody rigidbodyPlayer2;
    [SerializeField]
    GameObject player3;
    [SerializeField]
    Rigidbody rigidbodyPlayer3;
    [SerializeField]
    GameObject player4;
    [SerializeField]
    Rigidbody rigidbodyPlayer4;

    float timer;
    float lerpTimer;

    List<GameObject> lightningObjectList;

    Vector3 rotation = Vector3.zero;

    /// <summary>
    /// Starts at 1 because it is the exclusive upper bound of Random.Range below, so after counting
    /// it is one more than the number of active player numbers 0 through 4.
    /// </summary>
    int amountOfPlayers = 1;
    /// <summary>
    /// Player number of the chosen player; Update matches it against slots 1 to 4.
    /// </summary>
    public int isGod;
    public AudioClip lightningStrikeSound;
    public AudioClip backgroundMusic;
    public MonoBehaviour[] disabledObjects;
    private bool firstLightning = false;


	// Use this for initialization
	void Start ()
    {
        timer = startTimer;
        lerpTimer = 0f;

        lightningObjectList = new List<GameObject>();

        for (int i = 0; i < 5; i++)
        {
            if (PlayersPlaying.GetPlayerActive(i))
            {
                amountOfPlayers++;
            }
        }
        // Picks the pick-th joined player: with players 2 and 3 joined, pick 1 is player 2 and
        // pick 2 is player 3.
        int pick = Random.Range(1, amountOfPlayers);
        // Inactive numbers are skipped without spending pick, and the loop stops on an active
        // number once pick has reached 1.
        for (isGod = 1; pick > 1 || !PlayersPlaying.GetPlayerActive(isGod); isGod++)
        {
            if (PlayersPlaying.GetPlayerActive(isGod))
            {
                pick--;
            }
        }
        AudioSource.PlayClipAtPoint(backgroundMusic, Camera.main.transform.position);

        foreach(var script in disabledObjects)
        {
            script.enabled = false;
        }

        // These lookups replace any rigidbodies set in the inspector; objects named Player1 to
        // Player4 must exist, since Find returns null otherwise and GetComponent then throws.
        rigidbodyPlayer1 = GameObject.Find("Player1").GetComponent<Rigidbody>();
        rigidbodyPlayer2 = GameObject.Find("Player2").GetComponent<Rigidbody>();
        rigidbodyPlayer3 = GameObject.Find("Player3").GetComponent<Rigidbody>();
        rigidbodyPlayer4 = GameObject.Find("Player4").GetComponent<Rigidbody>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        lerpTimer += Time.deltaTime;

        // After two seconds the strike timer runs. With startTimer 5, the first strike comes at a
        // lerpTimer of about 5, because 2 is taken off once, and later strikes come every 5
        // seconds.
        if (lerpTimer > 2f)
        {
            timer -= Time.deltaTime;
            if (!firstLightning)
            {
                timer -= 2f;
                firstLightning = true;
            }
            

            //scripts for disabling and enabling everything
            foreach(var script in disabledObjects)
            {
                // This runs on every frame after two seconds, not just once.
                script.enabled = true;
            }
        }

        // Only the god's rigidbody loses gravity; assigning FreezePositionY replaces any other
        // constraint flags it had.
        if (isGod == 1 && lerpTimer < 2f)
        {
            rigidbodyPlayer1.useGravity = false;
            rigidbodyPlayer1.constraints = RigidbodyConstraints.FreezePositionY;

            Levitation(player1);
        }
        if (isGod == 2 && lerpTimer < 2f)
        {
            rigidbodyPlayer2.useGravity = false;
            rigidbodyPlayer2.constraints = RigidbodyConstraints.FreezePositionY;

            Levitation(player2);
        }
        if (isGod == 3 && lerpTimer < 2f)
        {
            rigidbodyPlayer3.useGravity = false;
            rigidbodyPlayer3.constraints = RigidbodyConstraints.FreezePositionY;

            Levitation(player3);
        }
        if (isGod == 4 && lerpTimer < 2f)
        {
            rigidbodyPlayer4.useGravity = false;
            rigidbodyPlayer4.constraints = RigidbodyConstraints.FreezePositionY;

            Levitation(player4);
        }

        // The lightning spawns at the god's x and z at height spawnPosY with zero rotation, is
        // kept in lightningObjectList, and the timer restarts.
        if (timer <= 0)
        {
            if (isGod == 1)
            {
                Vector3 spawnPos = new Vector3(player1.transform.position.x, spawnPosY,
                                               player1.transform.position.z);

                lightningObjectList.Add(Instantiate(lightningObject, spawnPos, Quaternion.Euler(rotation)));
                AudioSource.PlayClipAtPoint(lightningStrikeSound, Camera.main.transform.position);
                timer = startTimer;
            }
            if (isGod == 2)
            {
                Vector3 spawnPos = new Vector3(player2.transform.position.x, spawnPosY,
                                               player2.transform.position.z);

                lightningObjectList.Add(Instantiate(lightningObject, spawnPos, Quaternion.Euler(rotation)));
                AudioSource.PlayClipAtPoint(lightningStrikeSound, Camera.main.transform.position);
                timer = startTimer;
            }
            if (isGod == 3)
            {
                Vector3 spawnPos = new Vector3(player3.transform.position.x, spawnPosY,
                                               player3.transform.position.z);

                lightningObjectList.Add(Instantiate(lightningObject, spawnPos, Quaternion.Euler(rotation)));
                AudioSource.PlayClipAtPoint(lightningStrikeSound, Camera.main.transform.position);
                timer = startTimer;
            }
            if (isGod == 4)
            {
                Vector3 spawnPos = new Vector3(player4.transform.position.x, spawnPosY,
                                               player4.transform.position.z);

                lightningObjectList.Add(Instantiate(lightningObject, spawnPos, Quaternion.Euler(rotation)));
                AudioSource.PlayClipAtPoint(lightningStrikeSound, Camera.main.transform.position);
                timer = startTimer;
            }
        }
    }

    /// <summary>
    /// Moves 1% of the remaining distance toward a fixed point each frame, so the approach slows
    /// near the end and its speed depends on frame rate.
    /// </summary>
    private void Levitation(GameObject player)
    {
        player.transform.position = Vector3.Lerp(player.transform.position,
            new Vector3(-3.5f, 1.5f, -2.0f), 0.01f);
    }
}
