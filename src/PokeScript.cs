using UnityEngine;

//This script controls the Poke action.
//It pokes and fires, since they are kind of the same thing in this game.
public class PokeScript : MonoBehaviour
{
    public int playerNumber;
    private bool inRange;

    //Properties
    public bool InRange { get => inRange; set => inRange = value; }

    //The action object
    public GameObject projectile;

    GameObject bear;
    BearHandler bearHandler;
    PlayerStatsHandler playerStatsHandler;
    public ScoreMotor scoreMotor;
    public FloatingTextSpawner floatingTextSpawner;

    // Use this for initialization
    void Start()
    {
        //Get needed references
        scoreMotor = FindObjectOfType<ScoreMotor>();
        // Start needs exactly one object tagged "Bear" in the scene, or the GetComponent call
        // below has nothing to read.
        bear = GameObject.FindGameObjectWithTag("Bear");
        bearHandler = bear.GetComponent<BearHandler>();
        playerStatsHandler = GetComponent<PlayerStatsHandler>();
    }

    // Update is called once per frame
    void Update()
    {
        //If the player can poke and the button is pressed, then poke
        if (Input.GetButtonDown("ActionA_Player" + playerNumber) && InRange)
        {
            floatingTextSpawner.CreateFloatingText("Poke!", transform);
            //Damage the bear.
            //If the bear takes damage, add some points.
            if (bearHandler.Damage(playerStatsHandler.Damage))
            {
                // Points equal the damage dealt, truncated to an int, so a damage of 2.5 scores 2.
                scoreMotor.ChangePoints(playerNumber, (int) playerStatsHandler.Damage);
            }

            //If the player's health drops below zero, die.
            if (playerStatsHandler.Health < 0)
            {
                // Only a health strictly below zero triggers this; a health of exactly zero does
                // not.
                scoreMotor.KillEffect(playerNumber);
            }
        }
        else if (Input.GetButtonDown("ActionA_Player" + playerNumber) && !InRange && scoreMotor.GetPoints(playerStatsHandler.PlayerNumber) > 0)
        {
            Fire();
        }
        
    }

    //Player can poke the bear if the trigger is entered
    private void OnTriggerEnter(Collider other)
    {
        // InRange only tracks contact with the object tagged "Bear"; overlapping any other collider
        // leaves it unchanged.
        if (other.tag == "Bear")
        {
            InRange = true;
        }
    }

    //Player can't poke the bear if the trigger is exited
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Bear")
        {
            InRange = false;
        }
    }

    //Fires the fired object in the direction of the player
    private void Fire()
    {
        //Get player position and add a small offset

        Vector3 pos = gameObject.GetComponent<Transform>().position;
        // Spawn point is half a unit ahead of the player and 0.3 up, so the projectile does not
        // start inside the player's own collider.
        pos += 0.5f*gameObject.GetComponent<Transform>().forward;
        pos.y += 0.3f;

        //Create new instance of the projectile
        GameObject firedProjectile = Instantiate(projectile, pos, gameObject.GetComponent<Transform>().rotation);

        //Give the projectile some speed
        firedProjectile.GetComponent<Rigidbody>().velocity = firedProjectile.transform.forward * 10;

        //Sub some points for the cost of ammo
        scoreMotor.ChangePoints(playerNumber, -1);

        //Destroy the projectile after 3 seconds
        Destroy(firedProjectile, 3);
    }
}
