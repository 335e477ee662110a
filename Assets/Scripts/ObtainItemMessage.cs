/*
 * Turns a list of obtained items into one tip pop-up with one line per item; an empty list gives
 * an empty tip.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObtainItemMessage
{
    public List<ObtainItem> obtainItems = new List<ObtainItem>();

    /// <summary>Lists what was obtained in a tip; pCallback runs when the tip closes.</summary>
    public static void showObtainItem(ObtainItemMessage pMessage, EventWithNoArgs pCallback)
    {
        List<string> tLines = new List<string>();
        foreach (ObtainItem tItem in pMessage.obtainItems)
        {
            // An unknown id gets a blank item, so its line starts with an empty name; 150000 of a
            // known item shows as its name, X, 150K.
            tLines.Add(ItemPrototype.getItemDataByID(tItem.itemID).itemName + " X " + NounMapper.getShortNumber(tItem.itemCount));
        }
        TipErrorView tView = PopViewManager.showError(true, string.Join("\n", tLines.ToArray()));
        if (pCallback != null)
        {
            // The callback rides on the tip's closeEvent, which BaseView.closeView raises before
            // destroying the tip.
            tView.closeEvent += pCallback;
        }
    }
}
