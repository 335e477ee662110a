using UnityEngine;
using System.Collections.Generic;

public class ItemPrototype
{
    public List<ItemData> items = new List<ItemData>();

    /// <summary>The shared table entry; a blank one for an unknown id (an empty reward).</summary>
    public static ItemData getItemDataByID(int pItemID)
    {
        return GameData.singleTon().itemPrototype.items.Find(i => i.itemID == pItemID) ?? new ItemData();
    }
}
