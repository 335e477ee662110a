/*
 * One obtained item id and count, listed by ObtainItemMessage.
 */
using UnityEngine;

public class ObtainItem
{
    public int itemID;
    public int itemCount;
}
