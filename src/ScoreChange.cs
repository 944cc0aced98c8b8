using UnityEngine;

public class ScoreChange : MonoBehaviour
{
    public UnityEngine.UI.Text textObject;
    private float currentTime;
    private float endTime; //How long it should show
    private Vector3 originalPosition;
    private Vector3 headingDirection;
    private float speed; // movement speed of the floating text
    private float opacity; //how visible the fading text is


    //This method needs to be public because an instance of this script needs to call it to spawn floating text
    //If the parameter is false the text turns red, else it gets a + in front
    public void Initialize(bool isPositive, string text)
    {
        if (!isPositive)
        {
            textObject.color = Color.red;
            textObject.text = text;
        }
        else
        {
            textObject.text = "+" + text;
        }
    }

    // Use this for initialization
    void Start()
    {
        originalPosition = transform.position;
        // The heading is a random direction in the upper half: x ranges from -1 to 1, y is 1, and
        // the vector is normalized.
        headingDirection = new Vector3(Random.value * 2 - 1, 1).normalized;
        speed = 30;
        opacity = 1;

        //Start at time 0
        currentTime = 0;
        //This is the ending value
        endTime = 0.75f;
    }

    // Update is called once per frame
    void Update()
    {
        //Counting time
        currentTime += Time.deltaTime;
        //If ending time is reached, self destruct
        if (currentTime > endTime)
        {
            Destroy(gameObject);
        }

        //This is the code that moves the object
        transform.position = originalPosition + headingDirection * speed * (1 - DurationPercent() * DurationPercent() * DurationPercent());

        //Standard code for fading
        opacity = 1 - (DurationPercent() * DurationPercent());
        //Applying the fading
        textObject.color = new Color(textObject.color.r, textObject.color.g, textObject.color.b, opacity);

    }

    /// <summary>
    /// Runs from 0 to just over 1 across the 0.75 s lifetime.
    /// </summary>
    float DurationPercent()
    {
        //The code for how long the spawning will last and how fast the box will fly and fade
        return currentTime / endTime;
    }
}
