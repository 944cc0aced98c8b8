/*
 * Runs a level. It reads the song length and timed notes from a text file and assigns each note to
 * an active player in rotation, then plays the song. Each frame it creates the notes whose hit
 * time is within spawnTimeBuffer seconds. Each note is parented to the goal for its direction and
 * gets its owner, its time until hit and sometimes a random powerup. ActiveNotes, which ArrowNote
 * leaves and the Ninja powerup reads, and PlayerInvertMultiplyer, applied by ArrowNote and changed
 * by the Invert powerup, live here.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Globalization;

public class NoteSpawner : MonoBehaviour {
    private ScoreMotor scoreMotor;
    public AudioClip song;

    public GameObject notePrefabLeft;
    public GameObject notePrefabRight;
    public GameObject notePrefabUp;
    public GameObject notePrefabDown;

    GameObject goalLeft;
    GameObject goalRight;
    GameObject goalUp;
    GameObject goalDown;

    private float elapsedTime = 0;
    private float songLength;
    public float volume = 0.3f;
    public string levelName = "default";
    public float spawnTimeBuffer = 7;

    List<TempNote> notesToSpawn;
    private List<ArrowNote> activeNotes;
    public List<ArrowNote> ActiveNotes { get { return activeNotes; } private set { activeNotes = value; } }

    // Array of different spawnable powerups
    public GameObject[] spawnablePowerups;
    public float powerupChance = 0.2f;

    private struct TempNote {
        public char type;
        public float timeToHit;
        public TempNote(char type, float timeToHit) {
            this.type = type;
            this.timeToHit = timeToHit;
        }
    }

    /// <summary>
    /// One 0-based player index per note, in file order and then shuffled; turnIndex counts notes
    /// spawned so far.
    /// </summary>
    List<int> playerTurns;
    int turnIndex;

    // For various powerups
    private float[] playerInvertMultiplyer = new float[4];
    public float[] PlayerInvertMultiplyer { get { return playerInvertMultiplyer; } set { playerInvertMultiplyer = value; } }

    void Start() {
        scoreMotor = FindObjectOfType<ScoreMotor>();
        goalLeft = GameObject.Find("GoalLeft");
        goalRight = GameObject.Find("GoalRight");
        goalUp = GameObject.Find("GoalUp");
        goalDown = GameObject.Find("GoalDown");
        for (int i = 0; i < 4; i++) {
            playerInvertMultiplyer[i] = 1;
        }
        notesToSpawn = new List<TempNote>();
        activeNotes = new List<ArrowNote>();
        playerTurns = new List<int>();
        LoadLevel();


        // Assignment is round-robin, so players' note counts differ by at most one; shuffling
        // keeps those counts but randomizes which notes they own.
        WelvetixUtility.Shuffle(playerTurns);
        AudioSource.PlayClipAtPoint(song, Camera.main.transform.position, volume);
    }

    void Update() {
        elapsedTime += Time.deltaTime;

        // Nothing stops this check, so CalculateWinner is called on every frame after the song
        // ends.
        if (elapsedTime >= songLength) {
            scoreMotor.CalculateWinner();
        }


        // Iterates backwards so RemoveAt does not skip entries. Example: with a buffer of 7, a
        // note due at 10 s spawns once elapsed time passes 3 s.
        for (int i = notesToSpawn.Count - 1; i >= 0; i--) {
            if (notesToSpawn[i].timeToHit < elapsedTime + spawnTimeBuffer) {
                // Owners are taken in spawn order through turnIndex, not by list position;
                // CreateNote reads the same entry itself.
                ArrowNote note = CreateNote(notesToSpawn[i].type, notesToSpawn[i].timeToHit, playerTurns[turnIndex]);
                turnIndex++;
                notesToSpawn.RemoveAt(i);
                activeNotes.Add(note);
            }
        }
    }

    private void LoadLevel() {
        // The first line is the song length in seconds; each later line is a direction letter
        // followed by the hit time in seconds. The invariant culture makes '.' the decimal
        // separator.
        string path = "Assets/Scripts/GameSpecific/DanceDance/Levels/" + levelName + ".txt";
        using StreamReader reader = new StreamReader(path);
        songLength = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);

        int playerTurn = 0;

        bool aPlayerIsPlaying = false;
        for (int i = 1; i <= 4; i++) {
            aPlayerIsPlaying = PlayersPlaying.GetPlayerActive(i);
            if (aPlayerIsPlaying == true)
                break;
        }
        // With no active player the assignment loop below could never find one, so loading stops
        // here.
        if (aPlayerIsPlaying == false) {
            throw new System.Exception("No players found. Can't load level.");
        }

        while (!reader.EndOfStream) {
            string line = reader.ReadLine();
            char type = line[0];
            float time = float.Parse(line.Substring(1), CultureInfo.InvariantCulture);
            notesToSpawn.Add(new TempNote(type, time));

            // Skips inactive players. Example: if only players 1 and 3 are active, turns run 0, 2,
            // 0, 2, and so on.
            while (PlayersPlaying.GetPlayerActive(playerTurn+1) == false) {
                playerTurn++;
                playerTurn %= 4;
            }
            playerTurns.Add(playerTurn);
            playerTurn++;
            playerTurn %= 4;
        }
    }

    private ArrowNote CreateNote(char type, float timeToHit, int player) {
        // Letters other than L, R, U or D fall back to a left note.
        GameObject prefab = notePrefabLeft;
        GameObject goal = goalLeft;

        switch (type) {
            case 'L':
                prefab = notePrefabLeft;
                goal = goalLeft;
                break;
            case 'R':
                prefab = notePrefabRight;
                goal = goalRight;
                break;
            case 'U':
                prefab = notePrefabUp;
                goal = goalUp;
                break;
            case 'D':
                prefab = notePrefabDown;
                goal = goalDown;
                break;
        }

        GameObject noteObj = Instantiate(prefab, goal.transform);
        ArrowNote note = noteObj.GetComponent<ArrowNote>();
        // Time until hit is measured from now; ArrowNote's Start uses it to offset the note below
        // its goal.
        note.timeUntilHit = timeToHit - elapsedTime;
        note.ownerNr = playerTurns[turnIndex];
        note.UpdateNoteBorder();

        // Random.value lies in [0, 1], so about powerupChance of notes get a powerup, created as a
        // child of the note until it is activated.
        if (Random.value <= powerupChance) {
            note.powerup = Instantiate(spawnablePowerups[Random.Range(0, spawnablePowerups.Length)], note.transform);
        }

        return note;
    }
}
