/*
 * Logs in through NdCP.Instance and authenticates the chosen server over HTTP. startLogin swaps
 * the server panel in and calls Login with no preceding Init, and InitSDKFinish repeats Login if
 * InitFinishEvent fires. OtherLoginEvent, run on LoginFinishEvent, saves AccountId as the shared
 * username and fetches the server list. startEnterWithServerOK then sends the certification
 * request to /AuthServer/inner.do? behind a waiting view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoginLogicForMZW : LoginLogic
{
	void OnEnable ()
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForMZWSDK OnEnable");
		NdCP.Instance.U3dNdSetScreenOrientation();
		NdCP.Instance.LoginFinishEvent += OtherLoginEvent;
		NdCP.Instance.InitFinishEvent += InitSDKFinish;
		NdCP.Instance.LogoutCallback += GameData.singleTon().backToLogin;
		
	}
		
	/// <summary>
	/// Removes exactly the three handlers that OnEnable adds. An unmatched handler would keep
	/// firing on this object after it is disabled.
	/// </summary>
	private void OnDisable ()
	{
		NdCP.Instance.LoginFinishEvent -= OtherLoginEvent;
		NdCP.Instance.InitFinishEvent -= InitSDKFinish;
		NdCP.Instance.LogoutCallback -= GameData.singleTon().backToLogin;
	}
	
	public override void startLogin (ServerUI pServerUI)
	{
        Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForMZWSDK uI:enterGame:startLogin");
        base.startLogin(pServerUI);
		serverUI.httpHandler.initURLsFromFile ();
		serverUI.inputPart.SetActive (false);
		serverUI.serverPart.SetActive (true);
		NdCP.Instance.Login();
	}
	
	
	
	public override void startEnterWithServerOK ()
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForMZWSDK startEnterWithServerOK>>>>>>>>>>>>>");
		PopViewManager.showWaiting(true);
		requestCertification();
	}
	
	/// <summary>
	/// Called when entering while the server is not ready. Without an SDK session it starts a new
	/// Login; otherwise it only shows the Login_WaitForServerList error.
	/// </summary>
	public override void startEnterWithServerNotOK ()
	{
		if( !NdCP.Instance.IsLogined())
		{
			Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForMZWSDK startEnterWithServerNotOK>>>>>>>>>>>>>");
			NdCP.Instance.Login();
		}
		else
		{
			PopViewManager.showError(true, Localization.instance.Get("Login_WaitForServerList"), false, false);
		}
	}
	
	public override void requestCertification ()
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForMZWSDK  requestCertification");
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters["action"] = "inner";
		parameters["method"] = "loginin";
		// digitalId and the first request argument both come from username, which OtherLoginEvent
		// fills from AccountId.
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
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForMZWSDK  InitSDKFinish begin login>>>>");
		NdCP.Instance.Login();
	}
	
	private void OtherLoginEvent( Hashtable message )
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>begin OtherLoginEvent  login success  ");
		GameData.singleTon().username = NdCP.Instance.AccountId;
        // The list request uses the account id just stored, so a later requestCertification sends
        // the same user.
        serverUI.httpHandler.requestList(GameData.singleTon().username);
	}
}
