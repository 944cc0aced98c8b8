/*
 * Removes the assigned lightning object once half a second has counted up, or as soon as this
 * trigger meets a Floor-tagged collider, which it also deactivates.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class LightningCollision : MonoBehaviour
{
    Rigidbody rb;
    Collision collision;

    [SerializeField]
    GameObject lightning;

    float lifeTime;

    // Use this for initialization
    void Start ()
    {
        lifeTime = 0;

    }
	
	// Update is called once per frame
	void Update ()
    {
        lifeTime += Time.deltaTime;

        // Unity's null check turns false once the object is destroyed, so this fires only once.
        if(lifeTime > 0.5f && lightning != null)
        {
            Destroy(lightning);
            lifeTime = 0;
        }


    }
    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Floor")
        {
            Destroy(lightning);
            other.gameObject.SetActive(false);
        }
    }
}
