/*
 * Tests the dance minigame by building a stage of goals, popup parents and players, and giving a
 * NoteSpawner one note prefab per direction. Frames of 0.01 s are then run while a per-note plan
 * decides when, and by which player, a note's direction is pressed. BuildStage must run before
 * Dance or HitFirstNoteWith, because both read the static spawner it sets. Dance asks the plan
 * once per note, sets the press in the one frame whose elapsed time matches, and zeroes all axes
 * after each frame. The tests check scores, popup texts, and what the invert, ninja and scramble
 * powerups do to controls, note alpha and goal positions.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DanceTests
{
    /// <summary>
    /// Set by BuildStage and read by Dance, HitFirstNoteWith and the tests; because it is static,
    /// each test must build its stage before using it.
    /// </summary>
    static NoteSpawner spawner;

    /// <summary>
    /// A prefab carrying an Image, the form taken here by the hit effect and by each powerup
    /// prefab.
    /// </summary>
    static GameObject ImagePrefab(string name)
    {
        GameObject go = Host.Prefab(name);
        go.AddComponent<Image>();
        return go;
    }

    /// <summary>
    /// One direction's note prefab, with Border and Arrow children that each hold an Image; the
    /// ninja test reads the Border child's alpha.
    /// </summary>
    static GameObject NotePrefab(ArrowNote.NoteDirection direction, GameObject text, GameObject hitFx)
    {
        GameObject note = Host.Prefab("Note" + direction);
        ArrowNote arrow = note.AddComponent<ArrowNote>();
        arrow.noteDirection = direction;
        arrow.noteTextsPrefab = text;
        arrow.hitFxPrefab = hitFx;
        foreach (string part in new[] { "Border", "Arrow" })
        {
            GameObject child = new GameObject(part);
            child.transform.SetParent(note.transform, false);
            child.AddComponent<Image>();
        }
        return note;
    }

    /// <summary>The dance scene: goals and their default spots, popup parents, players, and the spawner named Spawner.</summary>
    static void BuildStage(params GameObject[] powerups)
    {
        Arena.Build();
        string[] goals = { "GoalLeft", "GoalRight", "GoalUp", "GoalDown" };
        // Lanes sit 100 apart on x: the goal and its default spot at (i*100, 0), the popup parent
        // 50 above and the player 50 below, so GoalUp (i = 2) is at x 200; the scramble test
        // relies on the default spots being at 0, 100, 200 and 300.
        for (int i = 0; i < 4; i++)
        {
            Game.At(goals[i], new Vector3(i * 100, 0, 0));
            Game.At(goals[i] + "_defaultPos", new Vector3(i * 100, 0, 0));
            Game.At("PopupTextParent_" + (i + 1), new Vector3(i * 100, 50, 0));
            Game.At("Player" + (i + 1), new Vector3(i * 100, -50, 0));
        }
        GameObject text = Host.Prefab("NoteText");
        text.AddComponent<Text>();
        text.AddComponent<FloatingTextNote>();
        GameObject hitFx = ImagePrefab("HitFx");
        // The hit effect's HitResponseFx is given the same Image the prefab already carries.
        hitFx.AddComponent<HitResponseFx>().image = hitFx.GetComponent<Image>();

        spawner = new GameObject("Spawner").AddComponent<NoteSpawner>();
        spawner.song = new AudioClip();
        spawner.spawnTimeBuffer = 1;
        spawner.notePrefabLeft = NotePrefab(ArrowNote.NoteDirection.Left, text, hitFx);
        spawner.notePrefabRight = NotePrefab(ArrowNote.NoteDirection.Right, text, hitFx);
        spawner.notePrefabUp = NotePrefab(ArrowNote.NoteDirection.Up, text, hitFx);
        spawner.notePrefabDown = NotePrefab(ArrowNote.NoteDirection.Down, text, hitFx);
        spawner.spawnablePowerups = powerups;
        // The chance is 1 exactly when powerups were passed and 0 for the plain stage.
        spawner.powerupChance = powerups.Length > 0 ? 1 : 0;
        // One 0.01 s frame after building, so the new components have run once before a test uses
        // them.
        Host.Frame(0.01f);
    }

    /// <summary>
    /// Left and Right drive Horizontal_PlayerN, Up and Down drive Vertical_PlayerN; Left and Down
    /// set -1, Right and Up +1. For example, Press(2, Down) sets Vertical_Player2 to -1.
    /// </summary>
    static void Press(int player, ArrowNote.NoteDirection direction)
    {
        bool horizontal = direction == ArrowNote.NoteDirection.Left || direction == ArrowNote.NoteDirection.Right;
        bool negative = direction == ArrowNote.NoteDirection.Left || direction == ArrowNote.NoteDirection.Down;
        Host.SetAxis((horizontal ? "Horizontal_Player" : "Vertical_Player") + player, negative ? -1 : 1);
    }

    /// <summary>
    /// Zeroes both axes for players 1 to 4; Dance calls it after every frame, so a press lasts a
    /// single frame.
    /// </summary>
    static void LetGo()
    {
        for (int p = 1; p <= 4; p++)
        {
            Host.SetAxis("Horizontal_Player" + p, 0);
            Host.SetAxis("Vertical_Player" + p, 0);
        }
    }

    /// <summary>
    /// Runs frames of 0.01 s; press(note) gives how far before its hit a note is pressed and by whom,
    /// or null to let it pass.
    /// </summary>
    static void Dance(float until, System.Func<ArrowNote, (float before, int player)?> press)
    {
        // handled holds notes already pressed or let pass, so each note is pressed at most once;
        // plans caches press(note), so the callback runs once per note even though the note is
        // seen on every frame.
        HashSet<ArrowNote> handled = new HashSet<ArrowNote>();
        Dictionary<ArrowNote, (float before, int player)?> plans = new Dictionary<ArrowNote, (float, int)?>();
        while (Time.time < until)
        {
            foreach (ArrowNote note in spawner.ActiveNotes.ToArray())
            {
                // Notes whose elapsed time has passed 1 are neither planned nor pressed.
                if (handled.Contains(note) || note.ElapsedTime > 1) continue;
                if (!plans.ContainsKey(note)) plans[note] = press(note);
                var p = plans[note];
                if (p == null) { handled.Add(note); continue; }
                // The press is set when ElapsedTime - 0.01 lies within 0.005 of before; this
                // window is as wide as one frame step, so one frame matches. For before = 0.04,
                // that is the frame where ElapsedTime is about 0.05.
                float next = note.ElapsedTime - 0.01f;
                if (next <= p.Value.before + 0.005f && next > p.Value.before - 0.005f)
                {
                    Press(p.Value.player, note.noteDirection);
                    handled.Add(note);
                }
            }
            Host.Frame(0.01f);
            LetGo();
        }
    }

    /// <summary>
    /// Texts of every Text component under the given player's popup parent.
    /// </summary>
    static string[] Popups(int player)
    {
        return GameObject.Find("PopupTextParent_" + player).GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
    }

    [Fact]
    public void NotesGoToEachJoinedPlayerAndPressesScoreByTiming()
    {
        // Players 1, 2 and 3 join; ownerNr is zero-based, so the owning player is ownerNr + 1.
        Game.Fresh("Dance", 1, 2, 3);
        // The level reads the same where a comma is the decimal separator.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        BuildStage();
        // Restored before dancing, so only the stage building runs under the comma culture.
        CultureInfo.CurrentCulture = culture;
        // Indexed by player number 1 to 3; slot 0 stays unused and is dropped by Skip(1).
        int[] expected = new int[4];
        HashSet<int> owners = new HashSet<int>();
        int index = 0;
        Dance(9, note =>
        {
            owners.Add(note.ownerNr);
            Assert.StartsWith("Goal", note.transform.parent.name);
            int owner = note.ownerNr + 1;
            // Notes cycle through five plans in spawn order: pressed exactly at the hit (+4), 0.04
            // s early (+2), 0.07 s late (+1), pressed by the next player, and let pass (-1). owner
            // % 3 + 1 maps 1 to 2, 2 to 3 and 3 to 1, so the wrong presser is always another
            // joined player.
            switch (index++ % 5)
            {
                case 0: expected[owner] += 4; return (0f, owner);
                case 1: expected[owner] += 2; return (0.04f, owner);
                case 2: expected[owner] += 1; return (-0.07f, owner);
                // Another player's press is their miss, and the note stays the owner's to miss.
                case 3: expected[owner % 3 + 1] -= 1; expected[owner] -= 1; return (0f, owner % 3 + 1);
                default: expected[owner] -= 1; return null;
            }
        });

        Assert.Equal(new HashSet<int> { 0, 1, 2 }, owners);
        // Eight notes arrive before time 9, so the plans run as cases 0 to 4 and then 0 to 2
        // again.
        Assert.Equal(8, index);
        Assert.Equal(expected.Skip(1).Take(3), new[] { 1, 2, 3 }.Select(p => Arena.Score.GetPoints(p)));
        string[] all = new[] { 1, 2, 3 }.SelectMany(Popups).ToArray();
        // Distinct and OrderBy compare only which texts appeared, not how often.
        Assert.Equal(new[] { "Good!", "Miss!", "Ok!", "Perfect!" }, all.Distinct().OrderBy(t => t));
        Assert.Contains(GameObject.FindGameObjectsWithTag("Untagged"), go => go.name == "HitFx(Clone)");
        Assert.True(Arena.Score.winnerText.enabled);
        // By time 9, the winner text is shown and no note is left active.
        Assert.Empty(spawner.ActiveNotes);
    }

    /// <summary>
    /// Builds a stage holding one powerup, presses only the first note seen (exactly at its hit, by
    /// its owner) and lets every later note pass, then returns the NotePowerup found under
    /// PowerUpManager. The `first ?? note` expression keeps the first note once set.
    /// </summary>
    static NotePowerup HitFirstNoteWith(GameObject powerup)
    {
        BuildStage(powerup);
        ArrowNote first = null;
        Dance(2.05f, note => { first = first ?? note; return note == first ? (0f, note.ownerNr + 1) : ((float, int)?)null; });
        return GameObject.Find("PowerUpManager").GetComponentInChildren<NotePowerup>();
    }

    [Fact]
    public void InvertTurnsTheOtherPlayersControlsAroundForItsTime()
    {
        Game.Fresh("Dance", 2, 3);
        GameObject invert = ImagePrefab("Invert");
        invert.AddComponent<NotePowerupInvert>().confuseFxPrefab = Host.Prefab("Confuse");
        NotePowerup running = HitFirstNoteWith(invert);
        // The private playerTurns, read by reflection, holds only the values 1 and 2 for the two
        // joined players.
        Assert.Equal(new[] { 1, 2 }, Host.Get<List<int>>(spawner, "playerTurns").Distinct().OrderBy(p => p));
        // The owner is the index still at multiplier 1; every one of the other three entries must
        // be -1.
        int owner = System.Array.IndexOf(spawner.PlayerInvertMultiplyer, 1f);
        Assert.Equal(new[] { -1f, -1f, -1f }, spawner.PlayerInvertMultiplyer.Where((m, i) => i != owner));
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), go => go.name == "Confuse(Clone)");
        // Three more seconds end the effect: every multiplier returns to 1 and the Confuse clone
        // is gone.
        Host.Run(3, 0.01f);
        Assert.All(spawner.PlayerInvertMultiplyer, m => Assert.Equal(1, m));
        Assert.Null(GameObject.Find("Confuse(Clone)"));
        Assert.NotNull(running);
    }

    [Fact]
    public void NinjaFadesTheOtherPlayersNotesNearTheirHitAndRestoresThem()
    {
        Game.Fresh("Dance", 1, 2);
        GameObject ninja = ImagePrefab("Ninja");
        ninja.AddComponent<NotePowerupNinja>();
        NotePowerup running = HitFirstNoteWith(ninja);
        // The powerup's private ownerNr, read by reflection, is compared with each note's ownerNr.
        int owner = Host.Get<int>(running, "ownerNr");
        float lowest = 1;
        int theirs = 0;
        // 150 frames of 0.01 s cover 1.5 s. Only notes with elapsed time between 0 and 0.5 are
        // checked: the owner's Border alpha must stay 1, while the other notes are counted and
        // their lowest alpha is kept (Clamp to [0, lowest] acts as a minimum).
        for (int i = 0; i < 150; i++)
        {
            Host.Frame(0.01f);
            foreach (ArrowNote note in spawner.ActiveNotes.Where(n => n.ElapsedTime > 0 && n.ElapsedTime < 0.5f))
            {
                float alpha = note.transform.Find("Border").GetComponent<Image>().color.a;
                if (note.ownerNr == owner) Assert.Equal(1, alpha);
                else { lowest = Mathf.Clamp(alpha, 0, lowest); theirs++; }
            }
        }
        Assert.True(theirs > 0 && lowest < 0.5f, "other players' notes fade");
        // After five more seconds, every active note's Border alpha is back to 1.
        Host.Run(5, 0.01f);
        Assert.All(spawner.ActiveNotes, n => Assert.Equal(1, n.transform.Find("Border").GetComponent<Image>().color.a));
    }

    [Fact]
    public void ScrambleMovesTheGoalsToShuffledDefaultSpots()
    {
        Game.Fresh("Dance", 1, 2);
        GameObject scramble = ImagePrefab("Scramble");
        scramble.AddComponent<NotePowerupScramble>();
        HitFirstNoteWith(scramble);
        // After 3.1 s, the goals' rounded x positions, once sorted, must still be exactly the four
        // default spots, so each goal ends on one of them.
        Host.Run(3.1f, 0.01f);
        string[] goals = { "GoalLeft", "GoalRight", "GoalUp", "GoalDown" };
        float[] xs = goals.Select(g => GameObject.Find(g).transform.position.x).ToArray();
        Assert.Equal(new[] { 0f, 100f, 200f, 300f }, xs.Select(x => (float)System.Math.Round(x)).OrderBy(x => x));
    }
}
