/*
 * Sends mail requests: one to take a mail's items by its long id, and one with no fields to clear
 * mail.
 */
using UnityEngine;

public static class MailDataRequester
{
    public static void requestMailGetItemData(long pMailID)
    {
        JSONObject tJson = new JSONObject();
        // The long overload keeps large mail ids as long values.
        tJson.AddField("mailID", pMailID);
        GameData.singleTon().sendRequest(CommandName.mailGetItemData, tJson);
    }

    public static void requestMailClearData()
    {
        GameData.singleTon().sendRequest(CommandName.mailClearData, null);
    }
}
