/*
 * Item effect that, as soon as it starts, finds the object tagged TurnHandler and calls Kill for
 * the owning player, passing true. It registers no ResetAction.
 */
using UnityEngine;

public class ExtraKill : MonoBehaviour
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
        turnHandler.Kill(owningPlayer, true);
        Debug.Log("Player:  has chosen to kill");
    }
}
