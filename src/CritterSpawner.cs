using UnityEngine;

/// <summary>
/// Spawns critters as children at a random point within spawnRadius on a fixed interval.
/// </summary>
public class CritterSpawner : MonoBehaviour
{
    [SerializeField]
    GameObject critterPrefab;

    float currentTime = 0.0f;

    [SerializeField]
    float spawnRadius = 25.0f;

    [SerializeField]
    float spawnIntervalSeconds = 3.0f;

    void Update()
    {
        currentTime += Time.deltaTime;

        if (currentTime > spawnIntervalSeconds)
        {
            // Modulo the currenttime so that the critters spawn on a set cool-down time instead of:
            // Spawn, reset currentTime = 0, Spawn 0-ish Time etc.
            currentTime %= spawnIntervalSeconds;

            Quaternion spawnDirection = Quaternion.Euler(0, Random.value * 360.0f, 0);

            Quaternion randomSpawnRotation = Quaternion.Euler(0, Random.value * 360.0f, 0);
            // Distance is scaled linearly by Random.value, so spawns cluster toward the centre
            // rather than spreading evenly over the disc.
            Vector3 randomSpawnPosition = transform.position + randomSpawnRotation * Vector3.forward * (spawnRadius * Random.value);

            Instantiate(critterPrefab, randomSpawnPosition, spawnDirection, transform);
        }
    }
}
