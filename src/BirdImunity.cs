/*
 * Item effect that, on start, sets UseBirdImunity on the owning player's PlayerStatsHandler. It
 * also registers Reset with ItemScript, which clears the flag again.
 */
using UnityEngine;

public class BirdImunity : MonoBehaviour
{
	private ItemScript itemScript;
	private GameObject owningPlayer;
    private PlayerStatsHandler playerStatsHandler;
    // Use this for initialization
    void Start ()
	{
		Debug.Log("Kommer in i BirdImmunity");
		
		itemScript = gameObject.GetComponent<ItemScript>();
		owningPlayer = itemScript.owningPlayer;
		// The lambda calls Reset later, when playerStatsHandler has already been filled in below.
		itemScript.ResetAction = () => { Reset(); };
        playerStatsHandler = owningPlayer.GetComponent<PlayerStatsHandler>();
        playerStatsHandler.UseBirdImunity = true;

	}
	private void Reset()
    {
        playerStatsHandler.UseBirdImunity = false;
    }
}
