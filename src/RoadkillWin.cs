/*
 * Counts playingTime down from its serialized value (60 seconds by default) and calls
 * CalculateWinner once the countdown reaches zero, after which hasWinner stops both the countdown
 * and any further call.
 */
using UnityEngine;

public class RoadkillWin : MonoBehaviour
{
    [SerializeField]
    private ScoreMotor scoreMotor;

    private float currentTime = 0.0f;

    private bool hasWinner = false;

    [SerializeField]
    private float playingTime = 60.0f;

    private void Start()
    {
        hasWinner = false;
        currentTime = playingTime;
    }

    private void Update()
    {
        if (!hasWinner)
        {
            currentTime -= Time.deltaTime;

            if (currentTime <= 0.0f)
            {
                scoreMotor.CalculateWinner();

                hasWinner = true;
            }
        }
    }

}
