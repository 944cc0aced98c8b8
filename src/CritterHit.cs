/*
 * When a Player-tagged object enters this trigger, the critter gives that car's player one point
 * and plays a hit sound. It then leaves bodyFlat at height 0.45 with the critter's yaw and
 * destroys itself.
 */
using UnityEngine;

public class CritterHit : MonoBehaviour
{
    ScoreMotor scoreMotor;

    [SerializeField]
    GameObject bodyFlat;

    [SerializeField]
    AudioClip audioHitSound;

    void Start()
    {
        scoreMotor = FindObjectOfType<ScoreMotor>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player"))
        {
            // Give score to the player
            scoreMotor.ChangePoints(other.GetComponent<Car>().playerNumber, 1);

            // Play hit sound
            Vector3 differenceToCamera = transform.position - Camera.main.transform.position;
            // Dividing the offset by 10 places the clip a tenth of the way from the camera toward
            // the critter, so the sound stays near the listener but keeps its direction.
            AudioSource.PlayClipAtPoint(audioHitSound, Camera.main.transform.position + (differenceToCamera / 10.0f));

            // Spawn the bone pile
            Instantiate(bodyFlat, new Vector3(transform.position.x, 0.45f, transform.position.z), Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0));
                

            // Destroy this critter
            Destroy(gameObject);
        }
    }
}
