using UnityEngine;

public class DeleteParticlePrefabAfterPlay : MonoBehaviour
{
    new ParticleSystem particleSystem;
    // Start is called before the first frame update
    void Start()
    {
        particleSystem = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        // IsAlive is false once every particle has died and nothing more is emitting, so the
        // prefab cleans itself up after playing.
        if (!particleSystem.IsAlive())
        {
            Destroy(gameObject);
        }
    }
}
