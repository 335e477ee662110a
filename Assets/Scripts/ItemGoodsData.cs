/*
 * Shop item goods, replaced as a whole in GameData.itemGoodsData by replies.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemGoodsData
{
    public List<Goods> itemGoods = new List<Goods>();
}
