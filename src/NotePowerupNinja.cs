/*
 * Powerup that, for the default five seconds, fades out other players' notes as they near their
 * hit time. Each frame, OnUpdate lowers the alpha of every child Image on non-owner notes within
 * half a second of their hit time. OnEnd sets alpha back to 1 on every note within that range.
 */
using UnityEngine;

public class NotePowerupNinja : NotePowerup {
    NoteSpawner noteSpawner;
    /// <summary>
    /// Compared with ArrowNote.ElapsedTime, which counts down to zero at the hit time and goes
    /// negative after it.
    /// </summary>
    float hideBeforeHitSeconds = 0.5f;

    public override void Initialize()
    {
        base.Initialize();
        noteSpawner = FindObjectOfType<NoteSpawner>();
    }

    protected override void OnStart() {
    }

    protected override void OnEnd() {
        for (int i = 0; i < noteSpawner.ActiveNotes.Count; i++) {
            // No owner check here; the owner's notes were never faded, so setting them to 1
            // changes nothing.
            if (noteSpawner.ActiveNotes[i].ElapsedTime <= hideBeforeHitSeconds) {
                for (int j = 0; j < noteSpawner.ActiveNotes[i].transform.childCount; j++) {
                    Transform child = noteSpawner.ActiveNotes[i].transform.GetChild(j);
                    // Every child of a note must carry an Image for these loops.
                    Color c = child.GetComponent<UnityEngine.UI.Image>().color;
                    c = new Color(c.r, c.g, c.b, 1);
                    child.GetComponent<UnityEngine.UI.Image>().color = c;
                }
            }
        }
    }

    protected override void OnUpdate(float deltaTime) {
        for (int i = 0; i < noteSpawner.ActiveNotes.Count; i++) {
            if (noteSpawner.ActiveNotes[i].ownerNr == ownerNr)
                continue;
            if (noteSpawner.ActiveNotes[i].ElapsedTime <= hideBeforeHitSeconds) {
                for (int j = 0; j < noteSpawner.ActiveNotes[i].transform.childCount; j++) {
                    Transform child = noteSpawner.ActiveNotes[i].transform.GetChild(j);
                    Color c = child.GetComponent<UnityEngine.UI.Image>().color;
                    // The step is per frame, not per second: at 60 fps an opaque child reaches
                    // zero in 50 frames, about 0.83 s.
                    float newAlpha = Mathf.Clamp(c.a - 0.02f, 0, 1);
                    c = new Color(c.r, c.g, c.b, newAlpha);
                    child.GetComponent<UnityEngine.UI.Image>().color = c;
                }
            }
        }
    }
}
