/*
 * Runs two paid abilities for one player and applies their effects each frame to the Speed of this
 * object's PlayerStatsHandler. B with at least 5 points costs 5 and starts a 5-second boost on the
 * player object's component. X with at least 10 points costs 10 and starts a 5-second slow on
 * every Enemyplayers entry. While a timer is positive, its icon shows and blinks during the last 2
 * seconds.
 */
using UnityEngine;

public class OnUseAbilites : MonoBehaviour
{
    private ScoreMotor scoreMotor;
    private PlayerStatsHandler PSH;
    [SerializeField]
    private GameObject[] Enemyplayers;
    [SerializeField]
    private int PlayerNumber;
    [SerializeField]
    private GameObject player;
    [SerializeField]
    private GameObject speedIcon;
    [SerializeField]
    private GameObject slowIcon;
    /// <summary>
    /// These keep counting below zero after an effect ends; the icon checks treat only a negative
    /// value as finished, so at the starting 0 neither icon is touched.
    /// </summary>
    private float speedtime;
    private float slowtime;
    /// <summary>
    /// Both icons share these blink timers, which give about 0.25 seconds shown and 0.25 hidden;
    /// with both effects in their last 2 seconds, the shared timers run down twice per frame.
    /// </summary>
    private float blinkTime;
    private float resetIcon;
    private bool increaseSpeed;
    private bool decreseSpeed;

    void Start()
    {
        scoreMotor = FindObjectOfType<ScoreMotor>();
        PSH = GetComponent<PlayerStatsHandler>();
        blinkTime = 0.25f;
        resetIcon = 0.25f;
    }

    void Update()
    {
        // Input is read before the timers are applied, so a press takes effect on the same frame.
        CallIncreaseMovmentSpeed();
        CallOnDecreseMovmentSpeed();
        if (speedtime > 0)
        {
            // This is added every frame, not once, and CheckSpeed pins the result: Speed 3 becomes
            // 4.5 and is clamped to 4. A slow likewise holds Speed at 1, and with both active the
            // two 1.5 changes cancel.
            PSH.Speed += 1.5f;
            Blink(speedtime, speedIcon);
        }
        if (speedtime < 0) 
        {
            speedIcon.SetActive(false);
        }
        if (slowtime > 0)
        {
            PSH.Speed -= 1.5f;
            Blink(slowtime,slowIcon);
        }
        if ( slowtime < 0)
        {
            slowIcon.SetActive(false);
        }

        // Speed is only reset once both effects have run out, so an active boost or slow is never
        // undone early; while fast speed is on it goes back to the fast speed.
        if (slowtime <= 0 && speedtime <= 0 && !PSH.GetFastSpeed)
        {
            PSH.ResetSpeed();
        }
        else if (slowtime <= 0 && speedtime <= 0)
        {
            PSH.FastasFuckBoy();
        }

        // Clamping runs after both adjustments so Speed ends each frame between 1 and 4 (8, the
        // fast speed, while fast speed is on).
        CheckSpeed();

        // Decremented after use, so a fresh timer is still seen as 5 on the frame it is set.
        speedtime -= Time.deltaTime;
        slowtime -= Time.deltaTime;
    }

    private void CallIncreaseMovmentSpeed()
    {
        if (Input.GetButtonDown("ActionB_Player" + PlayerNumber) && scoreMotor.GetPoints(PlayerNumber) >= 5)
        {
            Debug.Log("kommer in i IncreaseMovmentSpeed");
            // The boost timer is set on the OnUseAbilites of the assigned player object, which
            // need not be this component.
            OnUseAbilites OUA = player.GetComponent<OnUseAbilites>();
            OUA.IncreaseMovmentSpeed();
            int points = -5;
            scoreMotor.ChangePoints(PlayerNumber, points);
            GameLogger.WriteStory("Speed boost","Player "+ PlayerNumber + " used speed boost.");
        }
    }
    private void IncreaseMovmentSpeed()
    {
        speedtime = 5;
    }
    private void DecreeseMovmentSpeed()
    {
        slowtime = 5;
    }
    private void CallOnDecreseMovmentSpeed()
    {
        // Each enemy gets its own 5-second slow timer; pressing again restarts it rather than
        // stacking.
        // X, since Y uses the player's item.
        if (Input.GetButtonDown("ActionX_Player" + PlayerNumber) && scoreMotor.GetPoints(PlayerNumber) >= 10) {
            for (int i = 0; i < Enemyplayers.Length; i++) {
                // Each enemy is slowed through its own component; the caster is not slowed unless
                // it appears in Enemyplayers.
                OnUseAbilites OUA = Enemyplayers[i].GetComponent<OnUseAbilites>();
                OUA.DecreeseMovmentSpeed();
            }

            int points = -10;
            scoreMotor.ChangePoints(PlayerNumber, points);
            GameLogger.WriteStory("Speed decrese","Player " +PlayerNumber  + " used speed decrese to slow the other players.");
        }
           
    }
    /// <summary>
    /// The checks run in order, so with fast speed on, a Speed of 9 becomes 8 while 6 is left as
    /// is; with it off, 6 becomes 4.
    /// </summary>
    private void CheckSpeed()
    {
        if(PSH.Speed < 1)
        {
            PSH.Speed = 1;
        }
        if(PSH.Speed > 4 && !PSH.GetFastSpeed)
        {
            PSH.Speed = 4;
        }
        if(PSH.Speed > 8)
        {
            PSH.Speed = 8;
        }
    }
    /// <summary>
    /// Shows Icon while more than 2 seconds remain and flashes it through the shared blink timers
    /// for the last 2; at 0 or below it does nothing, since Update hides the icon.
    /// </summary>
    private void Blink(float waitTime, GameObject Icon)
    {

        if (waitTime > 2)
        {
            Icon.SetActive(true);
        }
        if (waitTime <= 2 && waitTime > 0)
        {
            Debug.Log("BLinkTime: " + blinkTime);
            Icon.SetActive(true);
            blinkTime -= Time.deltaTime;
            if(blinkTime < 0)
            {
                Icon.SetActive(false);
                if(resetIcon > 0)
                {
                    resetIcon -= Time.deltaTime;
                }
                if(resetIcon <= 0)
                {
                    blinkTime = 0.25f;
                    resetIcon = 0.25f;
                }
            }


        }
    }
}
