/*
 * Routes log text to Unity's Debug.Log; GameData logs every request and reply through it.
 */
using UnityEngine;

public class Debugger
{
	public static void print(string pMessage)
	{
		Debug.Log(pMessage);
	}
}
