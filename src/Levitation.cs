/*
 * On start, turns off gravity on the owning player's Rigidbody. Reset is registered as
 * ItemScript's ResetAction and turns gravity back on.
 */
using UnityEngine;

public class Levitation : MonoBehaviour
{
    private ItemScript itemScript;
    private GameObject owningPlayer;
    private PlayerStatsHandler playerStatsHandler;

	void Start ()
	{
		itemScript = gameObject.GetComponent<ItemScript>();
		owningPlayer = itemScript.owningPlayer;
		itemScript.ResetAction = () => { Reset(); };
		playerStatsHandler = owningPlayer.GetComponent<PlayerStatsHandler>();
		// Needs a Rigidbody on the owning player; Reset works on the same component.
		owningPlayer.GetComponent<Rigidbody>().useGravity = false;
    }

	private void Reset()
	{
		owningPlayer.GetComponent<Rigidbody>().useGravity = true;
	}
}
