using UnityEngine;
using System.Collections.Generic;

/// <summary>The icon atlas of each item type; missing art is a blank atlas.</summary>
public static class ResourceLoader
{
    private static Dictionary<ItemType, UIAtlas> atlases = new Dictionary<ItemType, UIAtlas>();

    public static UIAtlas loadAtlasByItemType(ItemType pType)
    {
        UIAtlas tAtlas;
        if (!atlases.TryGetValue(pType, out tAtlas) || tAtlas == null)
        {
            tAtlas = new GameObject("Atlas_" + pType).AddComponent<UIAtlas>();
            atlases[pType] = tAtlas;
        }
        return tAtlas;
    }
}
