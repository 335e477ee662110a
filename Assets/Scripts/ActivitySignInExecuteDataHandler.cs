/*
 * Sends activitySignInExecuteData with no fields; the enum name goes out exactly as spelled, case
 * included.
 */
using UnityEngine;

public static class ActivitySignInExecuteDataHandler
{
    public static void requestActivitySignInExecuteData()
    {
        GameData.singleTon().sendRequest(CommandName.activitySignInExecuteData, null);
    }
}
