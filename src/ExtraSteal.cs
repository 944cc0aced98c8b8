/*
 * Item effect that, as soon as it starts, finds the object tagged TurnHandler and calls Steal for
 * the owning player, passing true. It registers no ResetAction.
 */
using UnityEngine;

public class ExtraSteal : MonoBehaviour
{
    private ItemScript itemScript;
    private GameObject owningPlayer;
    private TurnHandler turnHandler;

    // Use this for initialization
    void Start ()
	{
		itemScript = gameObject.GetComponent<ItemScript>();
		owningPlayer = itemScript.owningPlayer;
		turnHandler = GameObject.FindGameObjectWithTag("TurnHandler").GetComponent<TurnHandler>();
		turnHandler.Steal(owningPlayer, true);
		Debug.Log("Player:  has chosen to steal");
	}
}
