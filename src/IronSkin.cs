/*
 * On start, disables the owning player's PlayerController and sets IgnoreFall on its stats. Reset,
 * registered through ItemScript, undoes both. While the effect is active, pressing that player's
 * ActionY button ends the power-up, but button presses in the first half second are ignored.
 */
using UnityEngine;

public class IronSkin : MonoBehaviour
{
	private ItemScript itemScript;
	private GameObject owningPlayer;
	private PlayerStatsHandler playerStatsHandler;

    private float itemTimer;
    private float minItemTime = .5f;

    // Use this for initialization
    void Start ()
	{
		itemScript = gameObject.GetComponent<ItemScript>();
		owningPlayer = itemScript.owningPlayer;
		itemScript.ResetAction = () => { Reset(); };

		playerStatsHandler = owningPlayer.GetComponent<PlayerStatsHandler>();
		owningPlayer.GetComponent<PlayerController>().enabled = false;
           
        playerStatsHandler.IgnoreFall = true;
    }
	
	private void Reset()
	{
		owningPlayer.GetComponent<PlayerController>().enabled = true;
		playerStatsHandler.IgnoreFall = false;
	}

    private void Update()
    {
        // Counts up from zero at creation. It is the only timer that minItemTime is measured
        // against.
        itemTimer += Time.deltaTime;

        // The button name is built from the player number; for example, player 2 reads
        // ActionY_Player2.
        if(Input.GetButtonDown("ActionY_Player" + playerStatsHandler.PlayerNumber) && itemTimer >= minItemTime)
        {
            itemScript.EndPowerUp();
        }
    }

}
