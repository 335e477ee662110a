/*
 * Runs login for this channel without waiting for SDK sign-in at start. OtherLoginEvent copies
 * NdCP.Instance.AccountId into the shared username and requests the server list. LoginFinishEvent,
 * subscribed in OnEnable, routes later sign-ins to that same method. On server selection,
 * startEnterWithServerOK shows a waiting view, and requestCertification posts username, server id,
 * session, login type and channel to /AuthServer/inner.do?.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class LoginLogicForMM: LoginLogic 
{
	/// <summary>
	/// Each += here has a matching -= in OnDisable. Keep them paired so handlers are not added
	/// twice across enable cycles.
	/// </summary>
	void OnEnable()
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForUCSDK OnEnable");
		NdCP.Instance.U3dNdSetScreenOrientation();
		NdCP.Instance.LoginFinishEvent += OtherLoginEvent;
		NdCP.Instance.InitFinishEvent += InitSDKFinish;
		NdCP.Instance.LogoutCallback += GameData.singleTon().backToLogin;
	}
		
	void OnDisable()
	{
		NdCP.Instance.LoginFinishEvent -= OtherLoginEvent;
		NdCP.Instance.InitFinishEvent -= InitSDKFinish;
		NdCP.Instance.LogoutCallback -= GameData.singleTon().backToLogin;
	}
	
	public override void startLogin (ServerUI pServerUI)
	{
		Debugger.print("Start login from TongBuTui");
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForUCSDK uI:enterGame:startLogin");
		base.startLogin (pServerUI);
		serverUI.httpHandler.initURLsFromFile ();
		serverUI.inputPart.SetActive (false);
		serverUI.serverPart.SetActive (true);
		// Sign-in is not awaited here. OtherLoginEvent runs at once with an empty table, which it
		// never reads, and requests the server list with whatever AccountId holds now.
		Hashtable message = new Hashtable();
		OtherLoginEvent(message);
		
	}

	
	public override void startEnterWithServerOK ()
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForUCSDK startEnterWithServerOK>>>>>>>>>>>>>");
		PopViewManager.showWaiting (true);
		requestCertification ();
	}
	
	public override void startEnterWithServerNotOK ()
	{
		// A failed server check retries SDK Login only when no session exists. When a session
		// exists, it shows the wait-for-server-list message instead.
		if( !NdCP.Instance.IsLogined())
		{
			Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForUCSDK startEnterWithServerNotOK>>>>>>>>>>>>>");
			NdCP.Instance.Login();
		}
		else
		{
			PopViewManager.showError (true, Localization.instance.Get("Login_WaitForServerList"), false, false);
		}
	}
	
	public override void requestCertification ()
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForUCSDK  requestCertification");
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters["action"] = "inner";
		parameters["method"] = "loginin";
		parameters["digitalId"] = GameData.singleTon().username;
		parameters["serverId"] = GameData.singleTon().serverID.ToString();
		parameters["sessionStr"] = NdCP.Instance.SessionID;
		parameters["logintype"] = GameData.singleTon()._logintype;
		// _logintype is passed as is, while gameChannel and serverID are converted with ToString.
		parameters["channel"]	= GameData.singleTon().gameChannel.ToString();

		// These lines log the values that the request below sends as its first two arguments.
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForAnySDK  username>>."+GameData.singleTon().username);
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForAnySDK  serverId>>."+GameData.singleTon().serverID.ToString());
		
		serverUI.httpHandler.requestCertification (GameData.singleTon().username
		                                           , GameData.singleTon().serverID
		                                           , "/AuthServer/inner.do?"
		                                           , parameters
		                                           );
	}
	
	private void InitSDKFinish( Hashtable message )
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForMMSDK  InitSDKFinish begin login>>>>");
		// A Login started here completes through LoginFinishEvent, which calls OtherLoginEvent and
		// requests the list again.
		NdCP.Instance.Login();
	}
	
	private void OtherLoginEvent(Hashtable message)
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>begin OtherLoginEvent  login success  ");
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>get OtherLoginEvent  login result ： success AccountId: "+NdCP.Instance.AccountId);
		GameData.singleTon().username = NdCP.Instance.AccountId;
				serverUI.httpHandler.requestList(GameData.singleTon().username);
	}

}
