/*
 * Base addresses and action paths for the HTTP login server.
 */
using UnityEngine;

public class GameURLs
{
	public static string outside = "http://127.0.0.1:8087";
	public static string inside = "http://127.0.0.1:8087";

	public static string startAction = "/AuthServer/start.do";
	public static string loginAction = "/AuthServer/login.do";
	public static string registerAction = "/AuthServer/register.do";
	public static string serverAction = "/AuthServer/server.do";

	/// <summary>
	/// Both bases hold the same value and each test path equals its normal path, so the inside and
	/// test choices lead to the same values.
	/// </summary>
	public static string testStartAction = "/AuthServer/start.do";
	public static string testLoginAction = "/AuthServer/login.do";
	public static string testRegisterAction = "/AuthServer/register.do";
	public static string testServerAction = "/AuthServer/server.do";
}
