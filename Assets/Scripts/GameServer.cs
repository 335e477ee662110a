/*
 * One game server's id, name, type, access flag, address and port.
 */
using UnityEngine;

public class GameServer
{
	public int serverID;
	public string servername;
	public int type;
	public bool accessible;
	public string ipAddress;
	public int port;
}
