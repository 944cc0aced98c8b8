/*
 * Spins a coin model and, when a collider tagged Player enters its trigger, destroys the coin and
 * gives that player 5 points through the ScoreMotor on the object named scorePanels.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Coin : MonoBehaviour
{
    [SerializeField]
    GameObject CoinModel;
    ScoreMotor SM;
    GameObject SP;
    float RotationSpeed = 2.0f;
    
    public void Start()
    {
        SP = GameObject.Find("scorePanels");
        SM = SP.GetComponent<ScoreMotor>();
        if (SM == null)
        {
            Debug.Log("NULL");
        }
    }
    // Update is called once per frame
    void Update ()
    {
        CoinModel.transform.Rotate(Vector3.forward * 100.0f * Time.deltaTime);
    }
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            // Reads the player number after the first six characters of the name, so Player3 gives
            // 3; Destroy is deferred to the end of the frame, so ChangePoints still runs.
            int PlayerNumber = Int32.Parse(other.name.Substring(6));
            
            Destroy(gameObject);
            SM.ChangePoints(PlayerNumber, 5);
        }
    }
}
