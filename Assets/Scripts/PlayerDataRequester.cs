/*
 * Requests the player's mail list; a reply keyed playerMailData fills GameData.playerMailData.
 */
using UnityEngine;

public static class PlayerDataRequester
{
    public static void requestPlayerMailData()
    {
        GameData.singleTon().sendRequest(CommandName.playerMailData, null);
    }
}
