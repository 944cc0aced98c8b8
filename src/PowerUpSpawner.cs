using UnityEngine;


//This script spawns a number of power ups every x seconds.
public class PowerUpSpawner : MonoBehaviour
{
    //An empty object that holds all power ups as children
    [SerializeField] private GameObject PowerUpList;


    //Spawner attributes
    [SerializeField] private int maxNumOfPowerups;

    //The area around the spawner where the next power up can spawn
    [SerializeField] private float maxX;
    [SerializeField] private float minX;
    [SerializeField] private float maxY;
    [SerializeField] private float minY;

    public GameObject hammerItem;

    //Get all allowed power ups from the children of PowerUpList
    public GameObject[] allowedPowerUps;
    public int numberOfAllowedPowerUps;

    int numOfSpawnedPowerUps;
    public int NumOfSpawnedPowerUps { get => numOfSpawnedPowerUps; set => numOfSpawnedPowerUps = value; }
    double timer;

    // Use this for initialization
    void Start()
    {
        NumOfSpawnedPowerUps = 0;

        //Give numberOfAllowedPowerUps the number of child objects
        numberOfAllowedPowerUps = PowerUpList.transform.childCount;

        // Power-ups are stored by child order, and PowerUp.RandomPowerUp reads this array by the
        // same index.
        allowedPowerUps = new GameObject[numberOfAllowedPowerUps];

        //Adds all child objects to allowedPowerUps list
        int i = 0;
        foreach (Transform child in PowerUpList.transform)
        {
            allowedPowerUps[i++] = child.gameObject;
        }
    }

    // Update is called once per frame
    void Update()
    {
        //If the number of power ups on screen is less than the number allowed
        if (NumOfSpawnedPowerUps < maxNumOfPowerups)
        {
            //Use a timer
            timer -= Time.deltaTime;

            //When the timer reaches 0, generate a random power up
            if (timer <= 0)
            {
                RandomPowerUp();
                //Increment the amount of power ups generated
                NumOfSpawnedPowerUps++;
                //Reset the timer
                timer = Random.Range(1f, 2f);
            }
        }
    }

    //Generate a random power up from the list of allowed power up types and spawn it at a random location on the map
    void RandomPowerUp()
    {
        // The int Range excludes the top, so every child, index 0 included, can be spawned here.
        int index = Random.Range(0, numberOfAllowedPowerUps);
        Instantiate(allowedPowerUps[index], RandPos(), Quaternion.identity);
    }

    //Get a random valid position
    Vector3 RandPos()
    {
        Vector3 pos = gameObject.GetComponent<Transform>().position;

        pos.x += Random.Range(minX, maxX);
        // minY and maxY offset z, the ground plane, while y is fixed just above the floor.
        pos.z += Random.Range(minY, maxY);

        pos.y = 0.15f;

        return pos;
    }


}
