using UnityEngine;

/// <summary>
/// Makes a critter flee from nearby players, with hysteresis between the start and end radii so it
/// does not flicker in and out of fleeing.
/// </summary>
public class CritterAI : MonoBehaviour
{
    [SerializeField]
    float speed = 5.0f;

    [SerializeField]
    float startleStartRadius = 8.0f;
    [SerializeField]
    float startleEndRadius = 12.0f;

    /// <summary>
    /// The startled array holds four entries, so more than four objects tagged Player would
    /// overflow it.
    /// </summary>
    GameObject[] players;
    bool[] startled = new bool[4];

    Rigidbody bodyCritter;
    Vector3 lookDirection;

    void Start()
    {
        players = GameObject.FindGameObjectsWithTag("Player");
        bodyCritter = GetComponent<Rigidbody>();

        lookDirection = Vector3.forward;
        // The serialized values are overwritten with random ones, so each critter differs; the end
        // radius is always 4 to 7 beyond the start radius.
        speed = 0.1f + Random.value * 0.3f;
        startleStartRadius = 5f + Random.value * 3f;
        startleEndRadius = startleStartRadius + 4.0f + Random.value * 3f;
    }

    void Update()
    {
        // Check if we are startled by any player
        for (int i = 0; i < players.Length; i++)
        {
            float distance = Vector3.Distance(transform.position, players[i].transform.position);

            if (distance < startleStartRadius)
                startled[i] = true;
            if (distance > startleEndRadius)
                startled[i] = false;
        }

        // Find a direction relative to all entities that are startling this critter
        Vector3 direction = Vector3.zero;
        for (int i = 0; i < players.Length; i++)
        {
            if (startled[i])
            {
                direction += players[i].transform.position - transform.position;
                // Height is dropped so the critter only flees across the ground plane.
                direction = new Vector3(direction.x, 0, direction.z);
            }
        }

        // Some player is startling this critter
        if (direction != Vector3.zero)
            lookDirection = -direction;


        // Move the critter in the direction run from all corners of players startling it
        bodyCritter.MovePosition(bodyCritter.position - direction * speed * Time.deltaTime);

        // Look in desired direction
        bodyCritter.rotation = Quaternion.LookRotation(lookDirection, Vector3.up);
    }
}
