/*
 * Every 5 seconds, spawns objectToSpawn at a random point in the rectangle spanned by the two
 * corner transforms, at height 0.5 and rotated 90 degrees about x. Each spawned object is added to
 * Coin_object_List.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnCoins : MonoBehaviour
{
    [SerializeField]
    private GameObject objectToSpawn;
    [SerializeField]
    private Transform positionCornorOne;
    [SerializeField]
    private Transform positionCornorTwo;
    private float timer;
    private float resettimer;
    List<GameObject> Coin_object_List;
    private Vector3 rotation = new Vector3(90,0,0);

    // Start is called before the first frame update
    void Start()
    {
        Coin_object_List = new List<GameObject>();
        timer = 5;
        resettimer = 5;
}

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;
        if(timer <= 0)
        {
            // Only x and z come from the corners; y is fixed at 0.5 whatever height the corners
            // have.
            Vector3 spawnPosition = new Vector3(Random.Range(positionCornorOne.position.x, positionCornorTwo.position.x),0.5f,Random.Range(positionCornorOne.position.z,positionCornorTwo.position.z));
            Coin_object_List.Add(Instantiate(objectToSpawn, spawnPosition, Quaternion.Euler(rotation)));
            // The timer is reset to resettimer rather than having 5 added, so frame time left over
            // below zero is dropped and each interval runs slightly past 5 seconds.
            timer = resettimer;
        }

    }
}
