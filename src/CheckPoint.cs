/*
 * Sets the checkpoint flag in CheckpointCheckers for a car's player when an object tagged Player
 * enters this trigger.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour
{

    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player"))
        {
            CheckpointCheckers.GiveCheckPoint(other.GetComponent<Car>().playerNumber);
        }

    }
}
