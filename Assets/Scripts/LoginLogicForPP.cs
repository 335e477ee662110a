/*
 * Performs sign-in through NdCP.Instance and certifies the user at /AuthServer/pp.do?. startLogin
 * calls Init with appID and appKey, then Login, and InitSDKFinish calls Login again when
 * InitFinishEvent fires. OtherLoginEvent proceeds only on a result of 1, saving AccountId as the
 * shared username and requesting the server list. requestCertification later sends that username,
 * the server id and the SDK session as token.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// PP
/// </summary>
public class LoginLogicForPP : LoginLogic
{
	private int appID = 0;
	private string appKey = "YOUR_APP_KEY";
	
	private void OnEnable ()
	{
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
		Debugger.print("Start login from PP");
		base.startLogin (pServerUI);
		serverUI.httpHandler.initURLsFromFile ();
		serverUI.inputPart.SetActive (false);
		serverUI.serverPart.SetActive (true);
		// appID 0 is passed as the string "0".
		NdCP.Instance.Init(appID.ToString(), appKey);
		NdCP.Instance.Login();
	}
	
	
	public override void startEnterWithServerOK ()
	{
		PopViewManager.showWaiting (true);
		requestCertification ();
	}
	
	public override void startEnterWithServerNotOK ()
	{
		if( !NdCP.Instance.IsLogined())
		{
			// Login is retried only when there is no SDK session.
			NdCP.Instance.Login();
		}
		else
		{
			PopViewManager.showError (true, Localization.instance.Get("Login_WaitForServerList"), false, false);
		}
	}
	
	public override void requestCertification ()
	{
        Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters["action"] = "pp";
		parameters["method"] = "login";
		parameters["digitalId"] = GameData.singleTon().username;
		parameters["serverId"] = GameData.singleTon().serverID.ToString();
		parameters["token"] = NdCP.Instance.SessionID;
		
		serverUI.httpHandler.requestCertification (GameData.singleTon().username
		                                           , GameData.singleTon().serverID
		                                           , "/AuthServer/pp.do?"
		                                           , parameters
		                                           );
	}
		
	private void InitSDKFinish ( Hashtable message )
	{
		NdCP.Instance.Login();
	}

	private void OtherLoginEvent( Hashtable message )
	{
		// Parsing expects a string result. A missing key or non-numeric text throws, a non-string
		// value fails the cast, and results such as 0 or 2 are dropped silently.
		if (int.Parse((string)message["result"]) == 1)
		{
			GameData.singleTon().username = NdCP.Instance.AccountId;
			serverUI.httpHandler.requestList(GameData.singleTon().username);
		}
	}

}
