/*
 * Handles account login and server certification for this channel through NdCP.Instance.
 * startLogin only prepares the UI and URLs: it issues no Init or Login, and InitSDKFinish just
 * logs. The one Login call in this class is in startEnterWithServerNotOK, made when no session
 * exists. A LoginFinishEvent then reaches OtherLoginEvent, which saves AccountId as the shared
 * username and requests the server list. startEnterWithServerOK shows a waiting view and sends
 * username, server id, session, login type and channel to /AuthServer/inner.do?.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoginLogicForMuMaYi : LoginLogic
{
	/// <summary>
	/// Handlers are attached here and detached in OnDisable. Keeping the pairs matched stops an
	/// event from running a handler twice.
	/// </summary>
	void OnEnable ()
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForSDKMMY OnEnable");
		NdCP.Instance.U3dNdSetScreenOrientation();
		NdCP.Instance.LoginFinishEvent += OtherLoginEvent;
		NdCP.Instance.InitFinishEvent += InitSDKFinish;
		NdCP.Instance.LogoutCallback += GameData.singleTon().backToLogin;
		
	}
		
	private void OnDisable ()
	{
		NdCP.Instance.LoginFinishEvent -= OtherLoginEvent;
		NdCP.Instance.InitFinishEvent -= InitSDKFinish;
		NdCP.Instance.LogoutCallback -= GameData.singleTon().backToLogin;
	}
	
	public override void startLogin (ServerUI pServerUI)
	{
		Debugger.print("Start login from TongBuTui");
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForSDKMMY uI:enterGame:startLogin");
		base.startLogin (pServerUI);
		serverUI.httpHandler.initURLsFromFile ();
		serverUI.inputPart.SetActive (false);
		serverUI.serverPart.SetActive (true);
	}
	
	
	public override void startEnterWithServerOK ()
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForSDKMMY startEnterWithServerOK>>>>>>>>>>>>>");
		PopViewManager.showWaiting (true);
		requestCertification ();
	}
	
	public override void startEnterWithServerNotOK ()
	{
		// Checking IsLogined first keeps a second Login from being issued when a session already
		// exists.
		if( !NdCP.Instance.IsLogined())
		{
			Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForSDKMMY startEnterWithServerNotOK>>>>>>>>>>>>>");
			NdCP.Instance.Login();
		}
		else
		{
			PopViewManager.showError (true, Localization.instance.Get("Login_WaitForServerList"), false, false);
		}
	}
	
	public override void requestCertification ()
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForSDKMMY  requestCertification");
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters["action"] = "inner";
		parameters["method"] = "loginin";
		parameters["digitalId"] = GameData.singleTon().username;
		parameters["serverId"] = GameData.singleTon().serverID.ToString();
		parameters["sessionStr"] = NdCP.Instance.SessionID;
		parameters["logintype"] = GameData.singleTon()._logintype;
		parameters["channel"]	= GameData.singleTon().gameChannel.ToString();
		
		serverUI.httpHandler.requestCertification (GameData.singleTon().username
		                                           , GameData.singleTon().serverID
		                                           , "/AuthServer/inner.do?"
		                                           , parameters
		                                           );
	}
	
	private void InitSDKFinish ( Hashtable message )
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForSDKMMY  InitSDKFinish begin login>>>>");
	}
	
	private void OtherLoginEvent( Hashtable message )
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>begin OtherLoginEvent  login success  ");
		// AccountId is copied before requestList, and requestCertification later reads the same
		// username.
		GameData.singleTon().username = NdCP.Instance.AccountId;
		serverUI.httpHandler.requestList(GameData.singleTon().username);
	}
	

}
