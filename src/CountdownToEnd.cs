/*
 * Counts a timer down once per second in a coroutine, shows it in a text field each frame and,
 * once it reaches zero, asks the ScoreMotor to pick a winner one time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CountdownToEnd : MonoBehaviour
{
    [SerializeField] private int timeLeft = 45;
    [SerializeField] ScoreMotor scoreMotor;
    public Text countdown;
    bool hasWinner;
    // Use this for initialization
    void Start()
    {
        hasWinner = false;
        StartCoroutine("LoseTime");
        // With a time scale of 1, the scaled WaitForSeconds waits in LoseTime advance.
        Time.timeScale = 1;

    }
    // Update is called once per frame
    void Update()
    {
        if(!hasWinner)
        {
            countdown.text = ("" + timeLeft);
            if (timeLeft <= 0)
            {
                scoreMotor.CalculateWinner();
                // Stops later frames, text update included, from running again; the coroutine
                // keeps decrementing timeLeft.
                hasWinner = true;
            }
        }
    }
    IEnumerator LoseTime()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            timeLeft--;
        }
    }
}
