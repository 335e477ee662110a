/*
 * Sends the ActivityCumulationLoginCheckData command with no fields; any reply arrives through
 * GameData.handleReplies.
 */
using UnityEngine;

public static class ActivityCumulationLoginCheckDataHandler
{
    public static void requestActivityCumulationLoginCheckData()
    {
        GameData.singleTon().sendRequest(CommandName.ActivityCumulationLoginCheckData, null);
    }
}
