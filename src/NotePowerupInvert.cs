/*
 * Powerup that flips the controls of every player except the owner for three seconds by setting
 * their PlayerInvertMultiplyer entries to -1, with a confusion effect on each active opponent.
 */
using UnityEngine;

public class NotePowerupInvert : NotePowerup {
    public GameObject confuseFxPrefab;
    GameObject[] confuseFx = new GameObject[4];
    NoteSpawner noteSpawner;

    public override void Initialize() {
        duration = 3f;
        base.Initialize();
    }

    protected override void OnStart() {
        noteSpawner = GameObject.Find("Spawner").GetComponent<NoteSpawner>();
        for (int i = 0; i < 4; i++) {
            // Inactive players and the owner get no effect object, so their slots stay null.
            if (PlayersPlaying.GetPlayerActive(i + 1) == false)
                continue;
            if (ownerNr == i)
                continue;
            Transform playerTransform = GameObject.Find("Player" + (i + 1)).transform;
            confuseFx[i] = Instantiate(confuseFxPrefab, playerTransform);
        }
    }

    protected override void OnEnd() {
        for (int i = 0; i < 4; i++) {
            if (ownerNr == i)
                continue;
            noteSpawner.PlayerInvertMultiplyer[i] = 1;
            Destroy(confuseFx[i]);
        }
    }

    protected override void OnUpdate(float deltaTime) {
        for (int i = 0; i < 4; i++) {
            if (ownerNr == i)
                continue;
            // Rewritten every frame while the powerup runs; OnEnd puts each entry back to 1.
            noteSpawner.PlayerInvertMultiplyer[i] = -1;
        }
    }
}
