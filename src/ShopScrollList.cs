/*
 * Shop panel that picks which items to offer from the next tournament map, shows them as pooled
 * buttons and moves gold to and from a paired shop. On start it sets cursor speeds from tournament
 * scores, records the map, fills ItemsToAdd with copies from itemList and draws the display. A
 * purchase, made from a button, adds the price to this shop's gold, takes it from otherShop,
 * removes that item from this shop's list and redraws. Every redraw first returns all current
 * buttons to the pool and then takes a new one for each listed item.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopScrollList : MonoBehaviour {

    public List<Item> itemList;
    /// <summary>
    /// Items actually on offer. The entries are new Item copies, so removal by reference only
    /// matches the exact object a button was set up with.
    /// </summary>
    private List<Item> ItemsToAdd;
    public Transform contentPanel;
    public ShopScrollList otherShop;
    public Text myGoldDisplay;
    public SimpleObjectPool buttonObjectPool;
    public int gold = 20;
    private string NextMap;
    

    // Use this for initialization
    void Start () {
        ItemsToAdd = new List<Item>();
        // SetShop must run before PopulateShop, because PopulateShop switches on NextMap.
        SetPlayerSpeed();
	    SetShop(TournamentMode.NextMap);
        PopulateShop();
        Debug.Log(ItemsToAdd.Count);
        RefreshDisplay();
    }
	
	/// <summary>
	/// The old buttons must be removed before AddButtons runs, or contentPanel would show each item
	/// twice.
	/// </summary>
	public void RefreshDisplay () {
        myGoldDisplay.text = "Gold: " + gold.ToString();
        RemoveButtons();
        AddButtons();
    }

    private void AddButtons()
    {
        for(int i =0; i< ItemsToAdd.Count; i++)
        {
            Item item = ItemsToAdd[i];
            GameObject newButton = buttonObjectPool.GetObject();
            // Passing false keeps the button's local layout values instead of preserving its world
            // position.
            newButton.transform.SetParent(contentPanel, false);

            SampleButton sampleButton = newButton.GetComponent<SampleButton>();
            sampleButton.Setup(item, this);

            
        }
    }
    private void RemoveButtons()
    {
        // ReturnObject reparents each pooled button under the pool, which takes it out of
        // contentPanel, so childCount falls on each pass.
        while (contentPanel.childCount > 0)
        {
            GameObject toRemove = contentPanel.GetChild(0).gameObject;
            buttonObjectPool.ReturnObject(toRemove);
        }
     
            
    }
    
    public void TryTransferItemToOtherShop(Item item)
    {
        // Nothing changes when the paired shop cannot cover the price.
        if (otherShop.gold >= item.price)
        {
            // Gold flows from otherShop into this shop. For example, a price of 5 with 20 here and
            // 12 there leaves 25 and 7.
            gold += item.price;
            otherShop.gold -= item.price;
            RemoveItem(item, this);

            RefreshDisplay();
        }
    }

    private void AddItem(Item itemToAdd, ShopScrollList shopList)
    {
        shopList.ItemsToAdd.Add(itemToAdd);
    }

    private void RemoveItem(Item itemToRemove, ShopScrollList shopList)
    {
        // Walks backwards so that removals skip no entries. Every entry that is this same object
        // is removed.
        for(int i = shopList.ItemsToAdd.Count -1; i>= 0 ; i--)
        {
            if(shopList.ItemsToAdd[i] == itemToRemove)
            {
                shopList.ItemsToAdd.RemoveAt(i);
            }
        }
    }

    public void SetShop(string map)
    {
        NextMap = map;
        Debug.Log(NextMap);
    }

 
    void SetPlayerSpeed()
    {
        GameObject[] player = new GameObject[4];

        float totalPoint = 0;

        for (int i = 0; i < 4; i++)
        {
            totalPoint += TournamentMode.GetScore(i);
        }

        for (int i = 0; i < 4; i++)
        {
            player[i] = GameObject.Find("Cursor" + (i + 1));
            Debug.Log(player[i].name);

            // totalPoint is a float, so each share is not truncated. Scores of 30, 10, 0 and 0
            // give speeds of 900, 300, 0 and 0. With no points yet, the speeds stay unchanged.
            if (totalPoint > 0)
            {
                Debug.Log(1200f * (TournamentMode.GetScore(i) / totalPoint));
                player[i].GetComponent<CursorController>().Speed = 1200f * (TournamentMode.GetScore(i) / totalPoint);
            }
                      
        }

    }


    void PopulateShop()
    {
        // Indexes into itemList directly, so the PokeTheBear case needs at least nine entries.
        // Maps that are not listed, and listed cases that add nothing, leave the shop empty.
        switch (NextMap)
        {
            case "LoadingScreenBombDrop":
                Debug.Log(itemList[0].itemName);
                ItemsToAdd.Add(new Item(itemList[1]));
                ItemsToAdd.Add(new Item(itemList[4]));
                ItemsToAdd.Add(new Item(itemList[6]));
                Debug.Log("br");
                break;

            case "LoadingSceneDance":
                Debug.Log("dd");
                break;

            case "LoadingScreenKSD":
                ItemsToAdd.Add(new Item(itemList[0]));
                ItemsToAdd.Add(new Item(itemList[2]));
                ItemsToAdd.Add(new Item(itemList[3]));
                Debug.Log("ksd");
                break;

            case "LoadingScreenRoadKill":
                break;

            case "LoadingScreenLavaMap":
                ItemsToAdd.Add(new Item(itemList[1]));
                ItemsToAdd.Add(new Item(itemList[4]));
                ItemsToAdd.Add(new Item(itemList[5]));
                ItemsToAdd.Add(new Item(itemList[6]));
                Debug.Log("wf");
                break;

            case "LoadingScreenLG":
                ItemsToAdd.Add(new Item(itemList[1]));
                ItemsToAdd.Add(new Item(itemList[4]));
                ItemsToAdd.Add(new Item(itemList[6]));
                Debug.Log("lg");
                break;

            case "LoadingScreenRoadRace":
                Debug.Log("RT");
                break;

            case "LoadingScenePokeTheBear":
                ItemsToAdd.Add(new Item(itemList[1]));
                ItemsToAdd.Add(new Item(itemList[4]));
                ItemsToAdd.Add(new Item(itemList[7]));
                ItemsToAdd.Add(new Item(itemList[8]));
                Debug.Log("PB");
                break;

        }

        
        
        
    }
}
