/*
 * Fills one shop cell from a Goods entry and the item data looked up by its itemID: icon, name,
 * prices, description, sale style and a "new" mark. choose and check raise chooseEvent and
 * checkEvent with the cell's mIndex, so the list can tell which goods was picked.
 */
using UnityEngine;

public class View_ShopCell : PageTableViewCell
{
    #region Attribute

    public UISprite spriteItemIcon;

    public UILabel labelName;

    public UILabel labelPrice;

    public UILabel labelOriginalPrice;

    public UILabel labelSpecialPrice;

    public UILabel labelOwnCount;

    public UILabel labelDescription;

    public GameObject normalPricePart;

    public GameObject specialPricePart;

    public GameObject chooseButton;

    public GameObject newSign;

    #endregion

    #region Public Events

    public event EventWithInt chooseEvent;

    public event EventWithInt checkEvent;

    #endregion

    #region Public Methods

    public void configView_ShopCell(Goods pGoods, bool pIsAvailable = false)
    {
		Debug.LogWarning("Itemss:" + pGoods.itemID);
        ItemData tData = ItemPrototype.getItemDataByID(pGoods.itemID);

        // Icon
        spriteItemIcon.atlas = ResourceLoader.loadAtlasByItemType(ItemType.consumeItem);
        spriteItemIcon.spriteName = tData.itemIcon;
        

        // Name
        labelName.text = pGoods.goodsName;
        

        // Price
        labelPrice.text = pGoods.currentPrice.ToString();
        // Both price layouts are filled; saleType 0 shows the normal block and 1 the special one,
        // and any other value hides both.
        labelOriginalPrice.text = pGoods.originalPrice.ToString();
        labelSpecialPrice.text = pGoods.currentPrice.ToString();

        // Description
        labelDescription.text = tData.itemDescription;

        // Style
        normalPricePart.SetActive(pGoods.saleType == 0);
        specialPricePart.SetActive(pGoods.saleType == 1);

        // NewSign
        newSign.SetActive(pIsAvailable);
    }


    /// <summary>
    /// Disabling the button also hides the new sign; enabling it again restores the button images
    /// but does not show the sign again.
    /// </summary>
    public void setChooseEnable(bool pEnabled)
    {
        chooseButton.GetComponent<UIButtonMessage>().enabled = pEnabled;
        if (pEnabled)
        {
            chooseButton.GetComponent<UIImageButton>().setImageName("button_1", "button_1_liang");
        }
        else
        {
            chooseButton.GetComponent<UIImageButton>().setImageName("button_1_off", "button_1_off");
            newSign.SetActive(false);

        }
    }

    #endregion

    #region Private Methods

    private void choose()
    {
        // Raised only when a listener is attached; the cell's mIndex identifies the goods.
        if (chooseEvent != null)
        {
            chooseEvent(mIndex);
        }
    }

    private void check()
    {
        if (checkEvent != null)
        {
            checkEvent(mIndex);
        }
    }

    #endregion
}
