/*
 * Holds the game servers and finds one by ID in GameData's list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ServerListData
{
	public List<GameServer> gameServers = new List<GameServer>();

	public static GameServer getGameServerByID(int pServerID)
	{
		ServerListData tData = GameData.singleTon().serverListData;
		if (tData != null)
		{
			foreach (GameServer tServer in tData.gameServers)
			{
				if (tServer.serverID == pServerID)
					return tServer;
			}
		}
		// If there is no list or no server matches, a fresh GameServer with serverID -1 is
		// returned.
		GameServer tUnknown = new GameServer();
		tUnknown.serverID = -1;
		return tUnknown;
	}
}
