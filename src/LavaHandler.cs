using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every lavaTime seconds, flashes random floor tiles as a warning, sinks them, then raises them
/// again.
/// </summary>
public class LavaHandler : MonoBehaviour
{
    public GameObject floor;
    public float lavaTime; //Time between each lava event
    public float resetTime; //Time during and after each event to reset the floor
    float lavaTimer;
    float resetTimer;
    public float speed = 0.5f;
    int AmoutOfLava;
    List<GameObject> submergedList; //List of stuff that gets sucked down

    float startTime;// start time for lerp fall
    float startTimeCol; //Start time for lerp color
    float journeyLength; //How far away the tiles go
    public Color warningCol; //warning color before tiles fall
    Color startCol; //start color of tiles
	// Use this for initialization
	void Start ()
    {
        // First event sinks 15 tiles, and each event adds 2 more.
        AmoutOfLava = 15;
        submergedList = new List<GameObject>();
        journeyLength = 1.5f;
        warningCol = Color.red;
        startCol = floor.transform.GetChild(0).GetComponent<Renderer>().material.color;

    }
	
	// Update is called once per frame
	void Update ()
    {
        //All the lava timer logics. Basically triggers sinking and rising.
	    lavaTimer += Time.deltaTime; 
        // Event phases are keyed on resetTimer: 0 selects tiles, under 1 second warns, from 1
        // second sinks, and resetTime ends the event.
        if(lavaTimer >= lavaTime)
        {
            //The lava submerge
            if(resetTimer >= 1) //Waits one second to initiate falling
            {
                // Checked before the selection so sinking never starts on the frame tiles are
                // chosen.
                Submerge();
            }
            //Picks the tiles to submerge
            if(resetTimer == 0)
            {
                ClearList();
                startTimeCol = Time.time;
                SelectTiles();
            }
            //The lava warning
            resetTimer += Time.deltaTime;
            if(resetTimer < 1) //Triggers the warning for X amount of time. In this case 1 second.
            {
                Warning();
                // Keeps the sink start time moving until the warning ends, so the sink lerp starts
                // at 0.
                startTime = Time.time;
            }
            //Resets the events
            if (resetTimer >= resetTime)
            {
                startTime = Time.time;
                startTimeCol = Time.time;
                lavaTimer = 0;
                resetTimer = 0;
            }
        }
        else if(submergedList.Count > 0)
        {
            ReMerge();
            ResetWarning();
        }
    }
    void SelectTiles()
    {
        //Picks random children of the floor
        for (int i = 0; i < AmoutOfLava; i++)
        {
            int randInt = Random.Range(0, floor.transform.childCount);
            if (submergedList.Contains(floor.transform.GetChild(randInt).gameObject))
            {
                // Retries on a duplicate; this relies on AmoutOfLava staying below the child count
                // or it never ends.
                i--;
            }
            else
            {
                submergedList.Add(floor.transform.GetChild(randInt).gameObject);
            }
        }
        AmoutOfLava += 2;
        // Caps at two below the tile count so some tiles always remain.
        if (AmoutOfLava >= floor.transform.childCount)
        {
            AmoutOfLava = floor.transform.childCount-2;
        }
    }
    void Submerge()
    {
        // Lerps from the current position each frame, so motion eases in and fraction values above
        // 1 just snap to the target.
        float distance = (Time.time - startTime) * speed;
        float fracJourney = distance / journeyLength;
        foreach (GameObject g in submergedList)
        {
            g.transform.position = Vector3.Lerp(g.transform.position, new Vector3(g.transform.position.x, -journeyLength, g.transform.position.z), fracJourney);
        }
    }
    void ReMerge()
    {
        float distance = (Time.time - startTime) * speed;
        float fracJourney = distance / journeyLength;
        foreach (GameObject g in submergedList)
        {
            g.transform.position = Vector3.Lerp(g.transform.position, new Vector3(g.transform.position.x, 0, g.transform.position.z), fracJourney);
        }
    }
    void ClearList()
    {
        submergedList.Clear();
    }
    void Warning()
    {
        // Time times speed is used as the lerp fraction; at speed 0.5 the full colour shift takes
        // 2 seconds.
        float distance = (Time.time - startTimeCol) * speed;
        foreach (GameObject g in submergedList)
        {
            g.GetComponent<Renderer>().material.color = Color.Lerp(startCol, warningCol, distance);
        }
    }
    void ResetWarning()
    {
        float distance = (Time.time - startTimeCol) * speed;
        foreach (GameObject g in submergedList)
        {
            g.GetComponent<Renderer>().material.color = Color.Lerp(warningCol, startCol, distance);
        }
    }
}
