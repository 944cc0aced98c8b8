using UnityEngine;


//This script is for individual power ups.
//A power up can give points to a player or whatever else.
public class PowerUp : MonoBehaviour
{
    private PowerUpSpawner powerUpSpawner;
    private PowerUpHandler powerUpHandler;
    [SerializeField] private int typeOfPowerUp;

    public int TypeOfPowerUp
    {
        get
        {
            return typeOfPowerUp;
        }

        set
        {
            typeOfPowerUp = value;
        }
    }

    private PlayerStatsHandler playerStatsHandler;
    private double timer;
    private bool active;

    private int powerUpTime;

    // Use this for initialization
    void Start()
    {
        powerUpSpawner = GameObject.FindGameObjectWithTag("PowerUpManager").GetComponent<PowerUpSpawner>();
        powerUpHandler = GameObject.FindGameObjectWithTag("PowerUpManager").GetComponent<PowerUpHandler>();

        powerUpTime = 5;

        // Type 0 stands for "random"; it maps to the null slot in PowerUpHandler's action lists,
        // so it must be replaced before pickup.
        if (TypeOfPowerUp == 0)
        {
            RandomPowerUp();
        }
    }

    void RandomPowerUp()
    {
        // Random.Range with ints excludes the upper bound: any child but 0.
        int index = Random.Range(1, powerUpSpawner.numberOfAllowedPowerUps);
        TypeOfPowerUp = powerUpSpawner.allowedPowerUps[index].GetComponent<PowerUp>().typeOfPowerUp;
    }


    // Update is called once per frame
    void Update()
    {
        
            //If the power up has been picked up, count its time
        if (active)
        {
            timer += Time.deltaTime;
        }

        // Timer only advances after pickup, so an uncollected power-up never ends.
        if (timer > powerUpTime)
        {
            // EndPowerUp runs on the same player the power-up started on, so start and end effects
            // stay paired.
            powerUpHandler.EndPowerUp(TypeOfPowerUp, playerStatsHandler);
            Destroy(this.gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            playerStatsHandler = other.GetComponent<PlayerStatsHandler>();
            // Frees a spawn slot at pickup rather than when the effect ends, so a new power-up can
            // appear while this one is still running.
            powerUpSpawner.NumOfSpawnedPowerUps--;

            powerUpHandler.StartPowerUp(TypeOfPowerUp, playerStatsHandler);

            // The object stays alive, but hidden and not collidable, until its timer runs out and
            // ends the effect.
            this.gameObject.GetComponent<SphereCollider>().enabled = false;
            this.gameObject.GetComponent<MeshRenderer>().enabled = false;
            this.gameObject.GetComponentInChildren<Projector>().enabled = false;
            active = true;
        }
    }
}
