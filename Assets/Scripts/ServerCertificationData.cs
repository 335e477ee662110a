/*
 * Holds one server entry reply: an address and port, or queue figures.
 */
using UnityEngine;

public class ServerCertificationData
{
	public string ipAdress;
	public int port;
	public int serverID;
	public int position;
	public int waitSeconds;
	public int nextRequestSeconds;
}
