/*
 * Moves one rhythm note toward its goal and judges the directional input of up to four players
 * against the note's hit time. Start pushes the note down by speed times its remaining time. It
 * then rises at the same speed, so it is back at the goal's position when elapsedTime reaches
 * zero. Update counts elapsedTime down and scores presses that fall inside the timing windows
 * through one of the Hit methods. Those methods change points through ScoreMotor, show popup text
 * and may fire an attached powerup. The note removes itself from NoteSpawner.ActiveNotes one
 * second after its hit time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArrowNote : MonoBehaviour {
    private ScoreMotor scoreMotor;
    private NoteSpawner noteSpawner;

    /// <summary>
    /// Seconds past the hit time before the note is destroyed; the three windows below are
    /// half-widths in seconds, nested so perfect lies inside good, which lies inside ok.
    /// </summary>
    private float despawnTime = 1;
    private float perfectTime = 0.02f;
    private float goodTime = 0.05f;
    private float okTime = 0.08f;
    /// <summary>
    /// Cleared once the owner has hit or missed, so the owner is scored at most once per note.
    /// </summary>
    private bool alive = true;
    public float speed = 10; // speed in units/second
    private float elapsedTime;

    public float ElapsedTime { get { return elapsedTime; } private set { elapsedTime = value; } }

    public enum NoteDirection { Left, Down, Up, Right }
    public NoteDirection noteDirection;
    public float timeUntilHit;

    public int ownerNr;

    public GameObject noteTextsPrefab;
    public GameObject hitFxPrefab;
    public GameObject powerup;

    /// <summary>
    /// Last frame's axis values per player, so only the frame an axis moves into a direction
    /// counts, not holding it.
    /// </summary>
    float[] prev_xMov;
    float[] prev_zMov;

    void Start() {
        scoreMotor = FindObjectOfType<ScoreMotor>();
        noteSpawner = FindObjectOfType<NoteSpawner>();
        transform.position += Vector3.down * speed * timeUntilHit;
        elapsedTime = timeUntilHit;
        prev_xMov = new float[4];
        prev_zMov = new float[4];
    }

    void Update() {
        elapsedTime -= Time.deltaTime;

        if (elapsedTime < -despawnTime) {
            noteSpawner.ActiveNotes.Remove(this);
            Destroy(gameObject);
        }

        // The owner never pressed inside the ok window, so they are charged a miss; HitMiss clears
        // alive, so this runs once.
        if (alive && elapsedTime < -okTime) {
            HitMiss(ownerNr);
        }

        transform.position += Vector3.up * speed * Time.deltaTime;
        bool[] actionCompleted = new bool[4];

        float[] xMov = new float[4];
        float[] zMov = new float[4];

        for (int i = 0; i < 4; i++) {
            // Step 1: get input
            xMov[i] = Input.GetAxisRaw("Horizontal_Player" + (i + 1)) * noteSpawner.PlayerInvertMultiplyer[i];
            zMov[i] = Input.GetAxisRaw("Vertical_Player" + (i + 1)) * noteSpawner.PlayerInvertMultiplyer[i];

            // Step 2: check if it matches with NoteDirection
            if (noteDirection == NoteDirection.Left && xMov[i] < 0 && prev_xMov[i] >= 0)
                actionCompleted[i] = true;
            if (noteDirection == NoteDirection.Right && xMov[i] > 0 && prev_xMov[i] <= 0)
                actionCompleted[i] = true;
            if (noteDirection == NoteDirection.Down && zMov[i] < 0 && prev_zMov[i] >= 0)
                actionCompleted[i] = true;
            if (noteDirection == NoteDirection.Up && zMov[i] > 0 && prev_zMov[i] <= 0)
                actionCompleted[i] = true;

            // Step 3: check hit accuracy (or miss) - note that "scoreMotor.ChangePoints(id,n)" uses playerID, not playerNr
            if (actionCompleted[i] && alive && elapsedTime <= okTime && elapsedTime >= -okTime) {
                if (i == ownerNr) {
                    if (elapsedTime <= goodTime && elapsedTime >= -goodTime) {
                        if (elapsedTime <= perfectTime && elapsedTime >= -perfectTime) {
                            HitPerfect(i);
                        } else {
                            HitGood(i);
                        }
                    } else {
                        HitOk(i);
                    }
                }
                else {
                    // A press on another player's note costs that player a point but leaves alive
                    // set, so they can be charged again.
                    HitMiss(i);
                }
            }

            prev_xMov[i] = xMov[i];
            prev_zMov[i] = zMov[i];
        }
    }

    /// <summary>
    /// ChangePoints takes the 1-based player id, hence playerNr + 1; a perfect is worth 4, good 2,
    /// ok 1 and a miss -1.
    /// </summary>
    public void HitPerfect(int playerNr) {
        ActivatePowerup();
        scoreMotor.ChangePoints(playerNr + 1, 4);
        alive = false;

        // Popup text goes under a per-player parent object whose name uses the same 1-based id.
        GameObject parent = GameObject.Find("PopupTextParent_" + (playerNr + 1));
        GameObject hitText = Instantiate(noteTextsPrefab, parent.transform);
        Text hitTextText = hitText.GetComponent<Text>();
        hitTextText.text = "Perfect!";
        hitTextText.color = WelvetixUtility.playerColors[playerNr];

        SpawnHitFx(playerNr);
    }

    public void HitGood(int playerNr) {
        ActivatePowerup();
        scoreMotor.ChangePoints(playerNr + 1, 2);
        alive = false;

        GameObject parent = GameObject.Find("PopupTextParent_" + (playerNr + 1));
        GameObject hitText = Instantiate(noteTextsPrefab, parent.transform);
        Text hitTextText = hitText.GetComponent<Text>();
        hitTextText.text = "Good!";
        hitTextText.color = WelvetixUtility.playerColors[playerNr];

        SpawnHitFx(playerNr);
    }

    public void HitOk(int playerNr) {
        ActivatePowerup();
        scoreMotor.ChangePoints(playerNr + 1, 1);
        alive = false;

        GameObject parent = GameObject.Find("PopupTextParent_" + (playerNr + 1));
        GameObject hitText = Instantiate(noteTextsPrefab, parent.transform);
        Text hitTextText = hitText.GetComponent<Text>();
        hitTextText.text = "Ok!";
        hitTextText.color = WelvetixUtility.playerColors[playerNr];

        SpawnHitFx(playerNr);
    }

    public void HitMiss(int playerNr) {
        scoreMotor.ChangePoints(playerNr + 1, -1);
        // Another player's miss leaves the note to its owner.
        if (playerNr == ownerNr) { alive = false; }

        GameObject parent = GameObject.Find("PopupTextParent_" + (playerNr + 1));
        GameObject hitText = Instantiate(noteTextsPrefab, parent.transform);
        Text hitTextText = hitText.GetComponent<Text>();
        hitTextText.text = "Miss!";
        hitTextText.color = WelvetixUtility.playerColors[playerNr];
    }

    private void SpawnHitFx(int playerNr) {
        // Parented to the note's parent, the goal, so the effect stays at the goal while the note
        // keeps moving up.
        GameObject hitFx = Instantiate(hitFxPrefab, transform.parent);
        hitFx.GetComponent<HitResponseFx>().SetColor(WelvetixUtility.playerColors[playerNr]);
    }

    private void ActivatePowerup() {
        if (powerup == null) { return; }
        // The powerup is credited to the note's owner; only the owner's hits reach this call.
        powerup.GetComponent<NotePowerup>().Activate(ownerNr);
    }

    /// <summary>
    /// NoteSpawner calls this right after setting ownerNr, before this note's Start has run.
    /// </summary>
    public void UpdateNoteBorder() {
        Image border = transform.Find("Border").GetComponent<Image>();
        border.color = WelvetixUtility.playerColors[ownerNr];
    }
}
