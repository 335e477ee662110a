/*
 * Sets the icon from the consume-item atlas and stores the price and max, starting the count at 1.
 * The add and reduce steps go through setCount.
 */
using UnityEngine;

/// <summary>Picks how many to buy, 1 to max, showing the cost; sure raises sureEvent with the count.</summary>
public class TipShopCountView : BaseView
{
    public UISprite spriteIcon;
    public UILabel labelCount;
    public UILabel labelCost;

    public event EventWithInt sureEvent;

    private int price;
    private int max;
    private int count;

    public void initTipShopCountView(string pIcon, int pPrice, int pMax)
    {
        base.initView();
        spriteIcon.atlas = ResourceLoader.loadAtlasByItemType(ItemType.consumeItem);
        spriteIcon.spriteName = pIcon;
        price = pPrice;
        max = pMax;
        setCount(1);
    }

    private void setCount(int pCount)
    {
        // With max 5, add at 5 stays at 5 and reduce at 1 stays at 1. The cost is count times
        // price, so 3 at 20 shows 60.
        count = Mathf.Clamp(pCount, 1, max);
        labelCount.text = count.ToString();
        labelCost.text = (count * price).ToString();
    }

    private void add()
    {
        setCount(count + 1);
    }

    private void reduce()
    {
        setCount(count - 1);
    }

    private void sure()
    {
        if (sureEvent != null)
        {
            sureEvent(count);
        }
        closeView();
    }
}
