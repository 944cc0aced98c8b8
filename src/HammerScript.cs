/*
 * Takes 25 health from any object tagged Player that enters this trigger, through its HealthBar.
 */
using UnityEngine;

public class HammerScript : MonoBehaviour
{
    private HealthBar healthBar;

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            healthBar = other.GetComponent<HealthBar>();
            healthBar.ChangeHealth(-25);
        }
    }
}
