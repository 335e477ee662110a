/*
 * Turns server JSON into data objects. The server list goes through LitJson mapping of the JSON
 * text. The certification reply is read field by field.
 */
using UnityEngine;
using LitJson;

public class ServerDataParser
{
	public static ServerListData parseServerListData(JSONObject pJson)
	{
		return JsonMapper.ToObject<ServerListData>(pJson.ToString());
	}

	public static ServerCertificationData parseServerCertificationData(JSONObject pJson, int pCodeState)
	{
		ServerCertificationData tData = new ServerCertificationData();
		tData.serverID = pJson.getInt("serverID");
		// Code state 1 reads only the address and port; any other state reads the queue fields.
		// serverID is read in both cases, and the fields not read keep their defaults.
		if (pCodeState == 1)
		{
			tData.ipAdress = pJson.getStr("ipAdress");
			tData.port = pJson.getInt("port");
		}
		else
		{
			tData.position = pJson.getInt("position");
			tData.waitSeconds = pJson.getInt("waitSeconds");
			tData.nextRequestSeconds = pJson.getInt("nextRequestSeconds");
		}
		return tData;
	}
}
