using UnityEngine;

public class Countdown : MonoBehaviour
{
    //A countdown before the game starts
    [SerializeField]
    private float time = 6;

    private float currentTime;
    [SerializeField]
    private UnityEngine.UI.Text textObject;

    public MonoBehaviour[] disabledObjects;

    public AudioClip[] countDownSound;
    private bool[] isSoundPlayed;

    bool onlyOnce;

    // Start is called before the first frame update
    void Start()
    {
        currentTime = time;
        // One flag per clip keeps each clip to a single play per countdown.
        isSoundPlayed = new bool[countDownSound.Length];
        onlyOnce = false;

        //Disable all disableObjects
        foreach (MonoBehaviour obj in disabledObjects)
        {
            // The listed scripts stay disabled until the countdown reaches zero.
            obj.enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        currentTime -= Time.deltaTime;

        //If the current time is <= 0, enable all disabledObjects
        if (currentTime <= 0 && onlyOnce == false)
        {
            foreach (MonoBehaviour obj in disabledObjects)
            {
                obj.enabled = true;
            }
            // onlyOnce makes sure the listed scripts are enabled a single time, so the countdown
            // does not keep forcing them back on.
            onlyOnce = true;
        }

        //Play sounds and print text
        if (currentTime < countDownSound.Length)
        {
            for (int i = 0; i < countDownSound.Length; i++)
            {
                if (currentTime <= i && !isSoundPlayed[i])
                {
                    if (i != 0)
                    {
                        textObject.text = i.ToString();
                    }
                    else
                    {
                        textObject.text = string.Empty;
                    }

                    AudioSource.PlayClipAtPoint(countDownSound[i], Camera.main.transform.position);
                    isSoundPlayed[i] = true;
                }
            }
        }
    }
}
