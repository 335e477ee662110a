/*
 * Holds leftGold; handleReplies replaces GameData.buyGoodsData with it when a reply has that key.
 */
using UnityEngine;

public class BuyGoodsData
{
    public int leftGold;
}
