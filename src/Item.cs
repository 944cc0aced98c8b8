/*
 * Serializable shop item data. The copy constructor copies each field into a new Item, which
 * shares the same sprite and object references.
 */
using UnityEngine;

[System.Serializable]
public class Item {

    public string itemName;
    public Sprite icon;
    public GameObject item;
    public int price =1;

    public Item(Item parent)
    {
        itemName = parent.itemName;
        icon = parent.icon;
        price = parent.price;
        item = parent.item;
    }
}
