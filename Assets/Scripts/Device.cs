/*
 * Exposes the device identifier that the self login uses as the username when no name was saved.
 */
using UnityEngine;

public class Device
{
	public static string UUID
	{
		get { return SystemInfo.deviceUniqueIdentifier; }
	}
}
