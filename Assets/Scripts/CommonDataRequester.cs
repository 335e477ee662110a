/*
 * Builds small JSON requests and hands them to GameData.sendRequest, which adds the command name
 * and writes the line.
 */
using UnityEngine;

public static class CommonDataRequester
{
	public static void requestLoginData()
	{
		// The username and serverID are read from GameData at call time, so they must be filled
		// before this call.
		JSONObject tJson = new JSONObject();
		tJson.AddField("username", GameData.singleTon().username);
		tJson.AddField("serverID", GameData.singleTon().serverID);
		GameData.singleTon().sendRequest(CommandName.loginData, tJson);
	}

	public static void requestFeedBackData(string pContent)
	{
		JSONObject tJson = new JSONObject();
		tJson.AddField("content", pContent);
		GameData.singleTon().sendRequest(CommandName.feedBackData, tJson);
	}

	/// <summary>
	/// Example: requestCDKeyData("AB") sends one line holding cdKey AB and command cdKeyData.
	/// </summary>
	public static void requestCDKeyData(string pCDKey)
	{
		JSONObject tJson = new JSONObject();
		tJson.AddField("cdKey", pCDKey);
		GameData.singleTon().sendRequest(CommandName.cdKeyData, tJson);
	}
}
