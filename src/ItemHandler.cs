/*
 * Holds one item prefab slot per player in a single instance that survives scene loads; any later
 * copy destroys its own GameObject in Awake. SetItem fills a slot, SpawnPlayerItem instantiates it
 * and sets its owner, and Car clears the slot after use.
 */
using UnityEngine;

public class ItemHandler : MonoBehaviour
{
    public static ItemHandler Instance { get; private set; }
    /// <summary>
    /// The slot index is player ID minus one, so IDs 1 to 4 are valid.
    /// </summary>
    public GameObject[] playerItem = new GameObject[4];

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void SetItem(Item i, int ID)
    {
        Debug.Log("Player: " + ID + " Got: " + i.itemName);
        playerItem[ID - 1] = i.item;

        GameLogger.WriteStory("Player received item", "Player: " + ID + " received item [" + i.itemName + "]");
    }

    public void SpawnPlayerItem(int ID, GameObject player)
    {
        GameObject usedItem = Instantiate(playerItem[ID - 1]);

        usedItem.GetComponent<ItemScript>().owningPlayer = player;
        GameLogger.WriteStory("Player activated item", "Player: " + ID + " activated item [" + usedItem.transform.name + "]"); 
    }
}
