/*
 * Sends the skill upgrade data request for one skill index through GameData.
 */
using UnityEngine;

public static class SkillDataRequester
{
    public static void requestSkillUpgradeData(long pSkillIndex)
    {
        JSONObject tJson = new JSONObject();
        tJson.AddField("skillIndex", pSkillIndex);
        GameData.singleTon().sendRequest(CommandName.skillUpgradeData, tJson);
    }
}
