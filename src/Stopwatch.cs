/*
 * Counts down from time seconds, turning timeStick one full circle over the countdown. When it
 * reaches zero it stops ticking and plays finishSound once, if a clip is set.
 */
using UnityEngine;

public class Stopwatch : MonoBehaviour
{
    [SerializeField]
    private float time = 60;
    private float currentTime;
    private bool ticking;
    [SerializeField]
    private Transform timeStick;
    [SerializeField]
    private AudioClip finishSound;

    // Start is called before the first frame update
    void Start()
    {
        // Holding time at 1 or more keeps the division in the angle formula away from zero.
        if (time < 1) time = 1;
        currentTime = time;
        ticking = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (ticking == true)
        {
            currentTime -= Time.deltaTime;
            float angle;
            // With time 60 and 45 seconds left the angle is 90 + 270 = 360; at zero it is 90, the
            // same heading as the start at 450.
            angle = 90 + currentTime / time * 360;
            timeStick.rotation = Quaternion.Euler(0, 0, angle);

            if (currentTime <= 0)
            {
                ticking = false;
                currentTime = 0;
                if (finishSound != null)
                {
                    AudioSource.PlayClipAtPoint(finishSound, Camera.main.transform.position);
                }
            }
        }
    }

}
