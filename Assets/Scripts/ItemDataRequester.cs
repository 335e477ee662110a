/*
 * Sends shop requests: the two goods lists take no fields, and a purchase sends a goods id and a
 * count.
 */
using UnityEngine;

public static class ItemDataRequester
{
    public static void requestItemGoodsData()
    {
        GameData.singleTon().sendRequest(CommandName.itemGoodsData, null);
    }

    public static void requestGiftGoodsData()
    {
        GameData.singleTon().sendRequest(CommandName.giftGoodsData, null);
    }

    /// <summary>
    /// Example: (12, 3) sends goodsID 12 and count 3; a reply keyed buyGoodsData then lands in
    /// GameData.buyGoodsData.
    /// </summary>
    public static void requestBuyGoodsData(int pGoodsID, int pCount)
    {
        JSONObject tJson = new JSONObject();
        tJson.AddField("goodsID", pGoodsID);
        tJson.AddField("count", pCount);
        GameData.singleTon().sendRequest(CommandName.buyGoodsData, tJson);
    }
}
