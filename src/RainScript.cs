/*
 * Spawns copies of rainobject at height spawnYPos, one each time timer runs down to zero. While
 * timeBeforeTracking is still positive, each copy lands at a random x and z inside the rectangle
 * spanned by the two corner transforms. After that, copies are dropped above a randomly chosen
 * player instead. Start must run before Update so that timer and rain_object_list are set up.
 * Every spawned instance is also kept in rain_object_list.
 */
using System.Collections.Generic;
using UnityEngine;

public class RainScript : MonoBehaviour
{

    [SerializeField]
    private GameObject rainobject;
    Vector3 rotation = Vector3.zero;
    [SerializeField]
    private Transform positionCornorOne;
    [SerializeField]
    private Transform positionCornorTwo;

    [SerializeField]
    private float spawnYPos;
    [SerializeField]
    private float startTimer;

    [SerializeField]
    private float timeBeforeTracking;

    [SerializeField]
    GameObject player1;
    [SerializeField]
    GameObject player2;
    [SerializeField]
    GameObject player3;
    [SerializeField]
    GameObject player4;

    private float timer;

    private List<GameObject> rain_object_list;

    private void Start()
    {
        timer = startTimer;

        rain_object_list = new List<GameObject>();
    }

    void Update()
    {
        timer -= Time.deltaTime;
        // This is never reset, so once it passes zero the spawner stays in player-tracking mode.
        timeBeforeTracking -= Time.deltaTime;

        if (timeBeforeTracking > 0 && timer <= 0)
        {

            // x and z are each drawn between the two corners' coordinates, while y is always
            // spawnYPos, so only the horizontal position varies.
            Vector3 start_pos = new Vector3(Random.Range(positionCornorOne.position.x, positionCornorTwo.position.x),
                    spawnYPos, Random.Range(positionCornorOne.position.z, positionCornorTwo.position.z));

            rain_object_list.Add(Instantiate(rainobject, start_pos, Quaternion.Euler(rotation)));
            // The reset sets the spawn interval, e.g. startTimer 0.5 gives about two spawns per
            // second.
            timer = startTimer;

        }

        // Because the check above uses > 0 and this one uses < 0, a frame where timeBeforeTracking
        // is exactly 0 spawns nothing.
        if(timeBeforeTracking < 0 && timer <= 0)
        {

            int RandomPlayer = 0;

            if(RandomPlayer == 0)
            {
                // Integer Random.Range excludes its upper bound, so this picks a player from 1 to
                // 4.
                RandomPlayer = Random.Range(1, 5);
            }


            // If the chosen player fails any check, nothing spawns and timer stays at or below
            // zero, so a new player is rolled on the next frame.
            if(RandomPlayer == 1 && PlayersPlaying.GetPlayerActive(1) && player1.GetComponent<PlayerStatsHandler>().CanBetargeted && player1.activeInHierarchy)
            {

                // Only the player's x and z are used, so the drop starts at spawnYPos directly
                // above them.
                Vector3 start_pos = new Vector3(player1.transform.position.x, spawnYPos, player1.transform.position.z);
                rain_object_list.Add(Instantiate(rainobject, start_pos, Quaternion.Euler(rotation)));
                timer = startTimer;
                RandomPlayer = 0;
            }

            if (RandomPlayer == 2 && PlayersPlaying.GetPlayerActive(2) && player2.GetComponent<PlayerStatsHandler>().CanBetargeted && player2.activeInHierarchy)
            {
                Vector3 start_pos = new Vector3(player2.transform.position.x, spawnYPos, player2.transform.position.z);
                rain_object_list.Add(Instantiate(rainobject, start_pos, Quaternion.Euler(rotation)));
                timer = startTimer;
                RandomPlayer = 0;
            }

            if (RandomPlayer == 3 && PlayersPlaying.GetPlayerActive(3) && player3.GetComponent<PlayerStatsHandler>().CanBetargeted && player3.activeInHierarchy)
            {
                Vector3 start_pos = new Vector3(player3.transform.position.x, spawnYPos, player3.transform.position.z);
                rain_object_list.Add(Instantiate(rainobject,start_pos , Quaternion.Euler(rotation)));
                timer = startTimer;
                RandomPlayer = 0;
            }

            if (RandomPlayer == 4 && PlayersPlaying.GetPlayerActive(4) && player4.GetComponent<PlayerStatsHandler>().CanBetargeted && player4.activeInHierarchy)
            {
                Vector3 start_pos = new Vector3(player4.transform.position.x, spawnYPos, player4.transform.position.z);
                rain_object_list.Add(Instantiate(rainobject, start_pos, Quaternion.Euler(rotation)));
                timer = startTimer;
                RandomPlayer = 0;
            }
            
            
        }


    }


}
