/*
 * When the fireball's trigger touches a Player it is destroyed and takes 25 health through that
 * player's HealthBar; touching a Floor destroys it and deactivates that floor.
 */
using UnityEngine;
[RequireComponent(typeof(Rigidbody))]
public class FireballCollision : MonoBehaviour
{
    [SerializeField]
    private GameObject ball;
    HealthBar healthBar;
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            Destroy(ball);
             healthBar = other.GetComponent<HealthBar>();

            healthBar.ChangeHealth(-25);
        }
        if (other.tag == "Floor") {

            Destroy(ball);
            other.gameObject.SetActive(false);
        }


    }

}
