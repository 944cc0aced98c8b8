/*
 * Powerup that moves the four note goals onto one another's default positions over three seconds.
 * Notes are parented to the goals, so the notes move with them. OnStart records each goal's
 * current position and gives it a shuffled default position. OnUpdate moves each goal along a
 * quarter sine, fast at first and slowing into the target. OnEnd leaves the goals where they
 * stopped.
 */
using UnityEngine;

public class NotePowerupScramble : NotePowerup {
    private GameObject[] noteGoals;
    private Vector3[] startLocations;
    private Vector3[] endLocations;

    public override void Initialize()
    {
        duration = 3f;
        base.Initialize();
        noteGoals = new GameObject[4];
        startLocations = new Vector3[noteGoals.Length];
        endLocations = new Vector3[noteGoals.Length];
    }

    protected override void OnStart() {
        // Filled in the same order as noteGoals; the shuffle below then pairs each goal with a
        // random default position, possibly its own.
        endLocations[0] = GameObject.Find("GoalLeft_defaultPos").transform.position;
        endLocations[1] = GameObject.Find("GoalRight_defaultPos").transform.position;
        endLocations[2] = GameObject.Find("GoalUp_defaultPos").transform.position;
        endLocations[3] = GameObject.Find("GoalDown_defaultPos").transform.position;

        noteGoals[0] = GameObject.Find("GoalLeft");
        noteGoals[1] = GameObject.Find("GoalRight");
        noteGoals[2] = GameObject.Find("GoalUp");
        noteGoals[3] = GameObject.Find("GoalDown");

        for (int i = 0; i < noteGoals.Length; i++) {
            startLocations[i] = noteGoals[i].transform.position;
        }

        WelvetixUtility.Shuffle(endLocations);
    }

    protected override void OnEnd() {}

    protected override void OnUpdate(float deltaTime) {
        // Example: 1.5 s left of 3 gives 0.5, and sin(π/4) ≈ 0.707, so each goal is about 71% of
        // the way.
        float normalizedDuration = 1 - (currentDuration / duration);

        for (int i = 0; i < noteGoals.Length; i++) {
            Vector3 diff = endLocations[i] - startLocations[i];
            noteGoals[i].transform.position = startLocations[i] + diff * Mathf.Abs(Mathf.Sin(normalizedDuration * Mathf.PI / 2));
        }
    }
}
