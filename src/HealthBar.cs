/*
 * Applies health changes to the PlayerStatsHandler on the same object, keeps health within 0 and
 * initialHealth, and shows the ratio on a slider.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{

    public Transform healthBar;
    public UnityEngine.UI.Slider healthFill;
    public float healthBarYOffset = 0.65f;

    private PlayerStatsHandler playerStatsHandler;

    // Use this for initialization
    void Start()
    {
        playerStatsHandler = gameObject.GetComponent<PlayerStatsHandler>();
    }

    public void ChangeHealth(int amount)
    {
        //Keep the health between 0 and the initial health
        playerStatsHandler.Health = (playerStatsHandler.Health + amount);
        playerStatsHandler.Health = Mathf.Clamp(playerStatsHandler.Health, 0f, playerStatsHandler.initialHealth);
        // With initialHealth 100 and health 90, adding 25 gives 115, clamped to 100, so the slider
        // reads 1; subtracting 25 instead gives 65 and 0.65.
        healthFill.value = playerStatsHandler.Health / playerStatsHandler.initialHealth;
    }
}
