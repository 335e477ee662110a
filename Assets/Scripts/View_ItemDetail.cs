/*
 * Fills an item detail view with the name, an icon from the consume-item atlas, the description
 * and the count.
 */
using UnityEngine;

public class View_ItemDetail : BaseView
{
    public UILabel labelName;
    public UISprite spriteIcon;
    public UILabel labelDescription;
    public UILabel labelCount;

    public void initView_ItemDetail(string pName, string pIcon, string pDescription, int pCount)
    {
        base.initView();
        labelName.text = pName;
        spriteIcon.atlas = ResourceLoader.loadAtlasByItemType(ItemType.consumeItem);
        spriteIcon.spriteName = pIcon;
        labelDescription.text = pDescription;
        // A count of zero or below shows an empty label.
        labelCount.text = pCount > 0 ? pCount.ToString() : string.Empty;
    }
}
