/*
 * On start, calls FastasFuckBoy on the owning player's PlayerStatsHandler. It registers Reset with
 * ItemScript, and Reset calls NotFastAsFuckBoy on that same component to undo the effect.
 */
using UnityEngine;

public class FastasFuckBoy : MonoBehaviour
{
    private ItemScript itemScript;
    private GameObject owningPlayer;
    private PlayerStatsHandler playerStatsHandler;

    // Use this for initialization
    void Start ()
    {
        Debug.Log("Kommer in i fastasfuckboyscript");
        itemScript = gameObject.GetComponent<ItemScript>();
        owningPlayer = itemScript.owningPlayer;
        // Reset relies on owningPlayer, which is read on the line above.
        itemScript.ResetAction = () => { Reset(); };

        playerStatsHandler = owningPlayer.GetComponent<PlayerStatsHandler>();

        owningPlayer.GetComponent<PlayerStatsHandler>().FastasFuckBoy();

	}
    private void Reset()
    {
        owningPlayer.GetComponent<PlayerStatsHandler>().NotFastAsFuckBoy();
    }
    
}
