using UnityEngine;
using System.Collections.Generic;

public class GiftGoodsData
{
    public List<Goods> giftGoods = new List<Goods>();

    /// <summary>True when a gift the player's level allows is not bought yet.</summary>
    public static bool hasNew()
    {
        int tLevel = GameData.singleTon().playerData.playerLevel;
        return GameData.singleTon().giftGoodsData.giftGoods.Exists(g => !g.alreadyBought && g.level <= tLevel);
    }
}
