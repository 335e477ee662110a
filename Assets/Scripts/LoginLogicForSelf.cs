/*
 * The game's own login flow: shows the server part, takes a saved account or the device id as the
 * username, and requests the server list. Entering a ready server shows the waiting pop-up and
 * sends a certification request for the chosen server; entering one that is not ready shows an
 * error tip.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginLogicForSelf : LoginLogic
{
	public override void startLogin(ServerUI pServerUI)
	{
		Debugger.print("Start login from self");
		base.startLogin(pServerUI);
		// URLs are chosen from the inside and test flags before any request is made.
		serverUI.httpHandler.initURLsFromSelf(serverUI.isInside, serverUI.isTest);
		serverUI.inputPart.SetActive(false);
		serverUI.serverPart.SetActive(true);

		string tSavedName = PlayerPrefs.GetString(SavedUsernameKey, string.Empty);
		// A saved name also restores the saved password and sets the login type; otherwise the
		// device id becomes the username and the password fields keep whatever they held.
		if (!string.IsNullOrEmpty(tSavedName))
		{
			GameData.singleTon().username = tSavedName;
			GameData.singleTon()._inputusername = tSavedName;
			GameData.singleTon()._inputpassword = PlayerPrefs.GetString(SavedPasswordKey, string.Empty);
			GameData.singleTon()._logintype = "2";
		}
		else
		{
			GameData.singleTon().username = Device.UUID;
		}
		// The list request uses whichever username was just chosen.
		serverUI.httpHandler.requestList(GameData.singleTon().username);
	}

	public override void startEnterWithServerOK()
	{
		PopViewManager.showWaiting(true);
		requestCertification();
	}

	public override void startEnterWithServerNotOK()
	{
		PopViewManager.showError(true, Localization.instance.Get("Login_WaitForServerList"), false, false);
	}

	public override void requestCertification()
	{
		Dictionary<string, string> tDataDic = new Dictionary<string, string>();
		tDataDic["action"] = "inner";
		tDataDic["method"] = "loginin";
		tDataDic["digitalId"] = GameData.singleTon().username;
		tDataDic["serverId"] = GameData.singleTon().serverID.ToString();
		tDataDic["password"] = GameData.singleTon()._inputpassword;
		tDataDic["logintype"] = GameData.singleTon()._logintype;
		tDataDic["channel"] = GameData.singleTon().gameChannel.ToString();
		serverUI.httpHandler.requestCertification(GameData.singleTon().username, GameData.singleTon().serverID, "/AuthServer/inner.do?", tDataDic);
	}
}
