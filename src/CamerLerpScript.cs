/*
 * Moves the object back and forth between startpos and endpos. Each frame it closes a small share
 * of the remaining distance toward its current target. It switches target when it arrives or, with
 * useTimer set, when that leg's interval has run out.
 */
using UnityEngine;

public class CamerLerpScript : MonoBehaviour
{

    public Vector3 startpos;
    public Vector3 endpos;

    public bool useTimer;
    public double firstInterVal; //From start to end
    public double secondInterval; //From end to start
    /// <summary>
    /// False heads toward endpos and true heads back toward startpos; arriving or the timer flips
    /// it and restarts timer.
    /// </summary>
    bool goBack;

    double timer;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        if (gameObject.transform.position != endpos && goBack == false)
        {
            // The Lerp fraction is 0.05 times the frame time; at 60 fps that is about 0.00083, so
            // each frame covers under a tenth of a percent of the gap, slowing as it nears the
            // target.
            gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, endpos, 0.05f*Time.deltaTime);
            if (gameObject.transform.position == endpos)
            {
                goBack = true;
                timer = 0;
            }

            if (useTimer)
            {
                if (timer > firstInterVal)
                {
                    goBack = true;
                    timer = 0;
                }
            }
        }
        else
        {
            gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, startpos, 0.05f * Time.deltaTime);
            if (gameObject.transform.position == startpos)
            {
                goBack = false;
                timer = 0;
            }
            if (useTimer)
            {
                if (timer > secondInterval)
                {
                    goBack = false;
                    timer = 0;
                }
            }
        }
    }
}
