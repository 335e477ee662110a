/*
 * One item table row: id, name, type number, prototype id, icon and description.
 */
using UnityEngine;

public class ItemData
{
    public int itemID;
    public string itemName;
    /// <summary>An ItemType value.</summary>
    public int type;
    public int prototypeID;
    public string itemIcon;
    public string itemDescription;
}
