using UnityEngine;

public class Goods
{
    public int goodsID;
    public string goodsName;
    public int itemID;
    /// <summary>0 item, 1 gift.</summary>
    public int goodsType;
    /// <summary>0 normal, 1 special offer.</summary>
    public int saleType;
    public int currentPrice;
    public int originalPrice;
    /// <summary>The player level a gift needs.</summary>
    public int level;
    public bool alreadyBought;
    public string goodsContent;
}
