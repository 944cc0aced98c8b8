using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One shop entry button; playerId must be set through SetPlayerId before a click, as it is used
/// 1-based.
/// </summary>
public class SampleButton : MonoBehaviour {

    public Button button;
    public Text nameLabel, priceLabel;
    public Image iconImage;

    private Item item;

    private ShopScrollList shopScrollList;
    private ItemHandler itemHandler;
    private ScoreMotor scoreMotor;

    private int playerId;

    // Use this for initialization
    void Start () {
        itemHandler = ItemHandler.Instance;
	}

    public void Setup(Item currentItem, ShopScrollList currentShopScrollList)
    {
        item = currentItem;
        nameLabel.text = item.itemName;
        priceLabel.text = item.price.ToString();
        iconImage.sprite = item.icon;

        shopScrollList = currentShopScrollList;
    }

    public void HandleClick()
    {
        // A player can hold only one item, and only one the other shop can pay for; other clicks
        // are ignored.
        if(itemHandler.playerItem[playerId-1] == null && shopScrollList.otherShop.gold >= item.price)
        {
            itemHandler.SetItem(item, playerId);
            shopScrollList.TryTransferItemToOtherShop(item);
        }
        
    }

    public void SetPlayerId(int playerNr)
    {
        playerId = playerNr;
    }

}
