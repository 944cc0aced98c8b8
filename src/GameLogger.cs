/*
 * Logger that survives scene loads, measures elapsed play time itself and appends
 * semicolon-separated lines to Story.txt in a fresh numbered session folder under Logs/. Start
 * resets the clock and creates the folder, and only then sets the static useable flag. WriteStory
 * and StartNewEpoch calls made before that are dropped without error. Because the session path,
 * clock and flag are static, any code can log through the static methods without holding a
 * reference. Each write opens the file in append mode and closes it again.
 */
using System;
using System.IO;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public class GameLogger : MonoBehaviour
{
    private static float sessionTimeSeconds;
    private static int sessionTimeHours;
    private static int sessionTimeMinutes;
    private string outputPath;
    private int sessionId;
    private static string sessionPath;
    private static bool useable;

    private void Awake()
    {
        // Kept across scene changes, so one clock and one session folder last for the whole run.
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        sessionTimeSeconds = 0;
        sessionTimeHours = 0;
        sessionTimeMinutes = 0;

        outputPath = "Logs/";

        sessionId = 0;

        CreateLogs();

        useable = true;

        WriteStory("Session started.", "The session was created at " + GetTimestamp() + ".");
    }

    private void CreateLogs()
    {
        if (!Directory.Exists(outputPath))
        {
            Directory.CreateDirectory(outputPath);
        }

        sessionPath = outputPath + sessionId + '/';

        // Probes 0, 1, 2 and so on until a free folder name is found. For example, if Logs/0/ and
        // Logs/1/ exist, this session uses Logs/2/.
        while (Directory.Exists(sessionPath))
        {
            sessionId++;
            sessionPath = outputPath + sessionId + '/';
        }

        Directory.CreateDirectory(sessionPath);
    }

    // Update is called once per frame
    void Update()
    {
        TimeTick();
    }

    private void TimeTick()
    {
        sessionTimeSeconds += Time.deltaTime;

        // Carries one minute per frame and keeps the remainder. For example, 60.3 seconds becomes
        // one more minute and 0.3 seconds.
        if (sessionTimeSeconds >= 60f)
        {
            sessionTimeMinutes++;
            sessionTimeSeconds %= 60;
        }

        if (sessionTimeMinutes >= 60)
        {
            sessionTimeHours++;
            sessionTimeMinutes %= 60;
        }
    }

    private static string GetTimestamp()
    {
        return "[" + DateTime.Now + "]";
    }

    private static string GetGameTickTimestamp()
    {
        // Hours, minutes and seconds are joined by semicolons, the same separator that splits the
        // title and text in each Story line.
        return sessionTimeHours + ";" + sessionTimeMinutes + ";" + sessionTimeSeconds;
    }
    

    private void OnApplicationQuit()
    {
        WriteStory("Session ended.", "The session ended and the total game session was " + sessionTimeHours + " hours, " + sessionTimeMinutes + " minutes and " + sessionTimeSeconds + " seconds.");
    }

    public static void WriteStory(string title, string text)
    {
        if (useable)
        {
            using (StreamWriter writer = new StreamWriter(sessionPath + "Story.txt", true))
            {
                writer.WriteLine(title + ";" + text + ";" + GetGameTickTimestamp());
            }
        }
    }

    public static void StartNewEpoch()
    {
        if (useable)
        {
            using (StreamWriter writer = new StreamWriter(sessionPath + "Story.txt", true))
            {
                writer.WriteLine("Epoch; " + ";" + GetGameTickTimestamp());
            }
        }
    }
}
