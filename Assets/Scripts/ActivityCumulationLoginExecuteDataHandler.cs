/*
 * Sends the ActivityCumulationLoginExecuteData command with no extra fields, so the request line
 * carries only its command.
 */
using UnityEngine;

public static class ActivityCumulationLoginExecuteDataHandler
{
    public static void requestActivityCumulationLoginExecuteData()
    {
        GameData.singleTon().sendRequest(CommandName.ActivityCumulationLoginExecuteData, null);
    }
}
