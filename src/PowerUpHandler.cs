/*
 * Maps power-up type numbers to pairs of start and end actions that change a player's stats.
 * PowerUp calls StartPowerUp on pickup and EndPowerUp when its time ends, each time passing the
 * picking player. That player is stored in the shared playerStatsHandler field before the action
 * runs, so every action works on whoever was passed last. The registered pairs are 1 fast, 2
 * large, 3 small, 4 slow, 5 health and 6 invisible.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PowerUpHandler : MonoBehaviour
{

    private List<Action> StartAction = new List<Action>();
    private List<Action> EndAction = new List<Action>();

    private PlayerStatsHandler playerStatsHandler;
    private ScoreMotor scoreMotor;
    private HealthBar healthBar;
    private double timer;
    private double powerUpTime;

    // Start is called before the first frame update
    void Start()
    { 
        scoreMotor = FindObjectOfType<ScoreMotor>();
        // These lookups only give starting references; StartPowerUp and EndPowerUp overwrite
        // playerStatsHandler with the player passed in.
        playerStatsHandler = FindObjectOfType<PlayerStatsHandler>();
        healthBar = FindObjectOfType<HealthBar>();
        powerUpTime = 5;

        // Slot 0 holds null so type numbers match list positions; PowerUp replaces type 0 with a
        // random type, and calling with 0 here would throw a NullReferenceException.
        StartAction.Add(null);
        EndAction.Add(null);
        StartAction.Add(StartGetFast);
        EndAction.Add(EndGetFast);
        StartAction.Add(StartGetLarge);
        EndAction.Add(EndGetLarge);
        StartAction.Add(StartGetSmall);
        EndAction.Add(EndGetSmall);
        StartAction.Add(StartGetSlow);
        EndAction.Add(EndGetSlow);
        StartAction.Add(StartGetHealth);
        EndAction.Add(EndGetHealth);
        StartAction.Add(StartGetInvisible);
        EndAction.Add(EndGetInvisible);
    }

    /// <summary>
    /// An index beyond the registered pairs makes the List indexer throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    public void StartPowerUp(int index, PlayerStatsHandler playerStatsHandler)
    {
        this.playerStatsHandler = playerStatsHandler;
        StartAction[index]();
    }

    public void EndPowerUp(int index, PlayerStatsHandler playerStatsHandler)
    {
        this.playerStatsHandler = playerStatsHandler;
        EndAction[index]();
    }

    #region Endless Powerups

    void StartGetHealth()
    {
        // Only heals below 100; ChangeHealth also clamps the result to initialHealth.
        if (playerStatsHandler.health < 100)
        {
            healthBar = playerStatsHandler.gameObject.GetComponent<HealthBar>();
            healthBar.ChangeHealth(25);
        }
    }

    void EndGetHealth()
    {

    }

    void StartGetHurt()
    {
        if (playerStatsHandler.health > 0)
        {
            healthBar = playerStatsHandler.gameObject.GetComponent<HealthBar>();
            healthBar.ChangeHealth(-25);
        }
    }

    void EndGetHurt()
    {

    }

    void StartGetPointsBig()
    {
        scoreMotor.ChangePoints(playerStatsHandler.PlayerNumber, 3);
        playerStatsHandler.SwapMaterial1(playerStatsHandler.PlayerNumber);
    }

    void EndGetPointsBig()
    {
        playerStatsHandler.SwapMaterial0(playerStatsHandler.PlayerNumber);
    }

    void StartGetPointsSmall()
    {
        scoreMotor.ChangePoints(playerStatsHandler.PlayerNumber, 1);
    }

    void EndGetPointsSmall()
    {

    }

    #endregion

    #region BombDrop Powerups

    void StartGetFast()
    {
        // Start doubles the speed, but the end calls ResetSpeed rather than halving, so the player
        // returns to whatever ResetSpeed restores.
        playerStatsHandler.Speed = playerStatsHandler.Speed * 2;
    }

    void EndGetFast()
    {
        playerStatsHandler.ResetSpeed();
    }

    void StartGetDamage()
    {
        playerStatsHandler.Damage = playerStatsHandler.Damage * 2;
    }

    void EndGetDamage()
    {
        playerStatsHandler.ResetDamage();
    }

    void StartGetLarge()
    {
        // Doubles scale and mass; EndGetLarge undoes this with ResetTrans(2.0f) and halving, so a
        // mass of 1 goes to 2 and back to 1.
        playerStatsHandler.ScaleTrans(2.0f);
        playerStatsHandler.SwapMaterial2(playerStatsHandler.PlayerNumber);
        playerStatsHandler.gameObject.GetComponent<Rigidbody>().mass = playerStatsHandler.gameObject.GetComponent<Rigidbody>().mass * 2;
    }

    void EndGetLarge()
    {
        playerStatsHandler.ResetTrans(2.0f);
        playerStatsHandler.SwapMaterial0(playerStatsHandler.PlayerNumber);
        playerStatsHandler.gameObject.GetComponent<Rigidbody>().mass = playerStatsHandler.gameObject.GetComponent<Rigidbody>().mass * 0.5f;
    }

    void StartGetSmall()
    {
        playerStatsHandler.ScaleTrans(0.5f);
        // Halving mass here and doubling it in EndGetSmall returns a mass of 1 to 0.5 and back to
        // 1.
        playerStatsHandler.gameObject.GetComponent<Rigidbody>().mass = playerStatsHandler.gameObject.GetComponent<Rigidbody>().mass * 0.5f;
    }

    void EndGetSmall()
    {
        playerStatsHandler.ResetTrans(0.5f);
        playerStatsHandler.gameObject.GetComponent<Rigidbody>().mass = playerStatsHandler.gameObject.GetComponent<Rigidbody>().mass * 2f;
    }

    void StartGetSlow()
    {
        playerStatsHandler.Speed = playerStatsHandler.Speed * 0.5f;
    }

    void EndGetSlow()
    {
        playerStatsHandler.ResetSpeed();
    }

    void StartGetInvisible()
    {
        // Hides the renderers of the player, its first child and that child's first child; each
        // must exist and carry a MeshRenderer or this throws.
        playerStatsHandler.gameObject.GetComponent<MeshRenderer>().enabled = false;
        playerStatsHandler.gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = false;
        playerStatsHandler.gameObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = false;
    }

    void EndGetInvisible()
    {
        playerStatsHandler.gameObject.GetComponent<MeshRenderer>().enabled = true;
        playerStatsHandler.gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = true;
        playerStatsHandler.gameObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = true;
    }

    #endregion
}
