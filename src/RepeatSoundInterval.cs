using UnityEngine;

//Keeps playing a sound at intervals of a certain length of time.
public class RepeatSoundInterval : MonoBehaviour
{
    //Save the sound in here
    [SerializeField] private AudioClip sound;
    [SerializeField] private float intervalSeconds = 1;
    private float time;
    //Also volume control
    [SerializeField] private float volume = 1;

    // Use this for initialization
    void Start()
    {
        //Careful here. Sound will instantly play.
        time = intervalSeconds;
    }

    // Update is called once per frame
    void Update()
    {
        //Count time
        time += Time.deltaTime;

        //If reached the interval, play sound and reset timer
        if (time >= intervalSeconds)
        {
            //Reset timer
            //Its the more safe method btw
            time %= intervalSeconds;
            //Play sound
            AudioSource.PlayClipAtPoint(sound, Camera.main.transform.position, volume);
        }
    }
}
