/*
 * Counts timeToDespawn down, then sinks the object 0.1 units per second and destroys it once a
 * further two seconds have passed, about 0.2 units lower.
 */
using UnityEngine;

public class CritterDespawn : MonoBehaviour
{
    float timeDespawned = 2.0f;
    [SerializeField]
    float timeToDespawn;

    float sinkDistance = -0.1f;

    void Update()
    {
        timeToDespawn -= Time.deltaTime;

        if (timeToDespawn < 0.0f)
        {
            transform.position += new Vector3(0, sinkDistance, 0) * Time.deltaTime;

            if(timeToDespawn < -timeDespawned)        
                Destroy(transform.gameObject);            
        }
    }
}
