/*
 * Base for timed powerups carried by notes. ArrowNote calls Activate with the owner's index;
 * Activate resets state and moves the powerup under the PowerUpManager object before calling
 * OnStart. Update then counts the duration down, calling OnUpdate every frame and OnEnd once when
 * it reaches zero.
 */
using UnityEngine;

public abstract class NotePowerup : MonoBehaviour {
    /// <summary>
    /// Stays -1 until Activate stores the owner's 0-based index.
    /// </summary>
    protected int ownerNr = -1;
    private bool active = false;
    private bool hasEnded = false;

    protected float duration = 5;
    protected float currentDuration;

    /// <summary>
    /// Subclasses set duration before calling this, because this copies it into currentDuration.
    /// </summary>
    public virtual void Initialize() {
        currentDuration = duration;
        active = false;
        hasEnded = false;
    }

    public void Activate(int ownerNr) {
        this.ownerNr = ownerNr;
        Initialize();
        active = true;
        currentDuration = duration;
        transform.SetParent(GameObject.FindGameObjectWithTag("PowerUpManager").transform);
        OnStart();
    }

    void Update() {
        if (!active || hasEnded) { return; }
        currentDuration -= Time.deltaTime;
        OnUpdate(Time.deltaTime);

        if (currentDuration <= 0) {
            hasEnded = true;
            OnEnd();
        }
    }

    protected abstract void OnStart();
    protected abstract void OnEnd();
    protected abstract void OnUpdate(float deltaTime);
}
