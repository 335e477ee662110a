/*
 * Connects SDK login, the game's server list and certification, and reports the signed-in role
 * back to the SDK. startLogin shows the server panel, calls Init with appKey and appSecret, then
 * calls Login; InitSDKFinish also calls Login. OtherLoginEvent stores AccountId as the shared
 * username, requests the server list and submits role data as JSON. startEnterWithServerOK calls
 * MGJSdk.Instance.SendCpSid before sending the certification request to /AuthServer/inner.do?.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoginLogicForMoGoo : LoginLogic
{		
	private string appKey = string.Empty;
	private string appSecret = string.Empty;

	/// <summary>
	/// No U3dNdSetScreenOrientation call is made here. Only the three event handlers are attached,
	/// and OnDisable detaches the same three.
	/// </summary>
	private void OnEnable ()
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForMoGoo OnEnable");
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
		Debugger.print("Start login from MoGoo");
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForMoGoo uI:enterGame:startLogin");
		base.startLogin (pServerUI);
		serverUI.httpHandler.initURLsFromFile ();
		serverUI.inputPart.SetActive (false);
		serverUI.serverPart.SetActive (true);
		NdCP.Instance.Init(appKey, appSecret);
		NdCP.Instance.Login();
	}
	
	
	public override void startEnterWithServerOK ()
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForMoGoo startEnterWithServerOK>>>>>>>>>>>>>");
		PopViewManager.showWaiting (true);
		// SendCpSid runs with the waiting view already shown, before the certification request is
		// built.
		MGJSdk.Instance.SendCpSid();
		requestCertification ();
        
    }
	
	public override void startEnterWithServerNotOK ()
	{
		// Login is retried only when there is no SDK session. With a session, the
		// Login_WaitForServerList error is shown instead.
		if( !NdCP.Instance.IsLogined())
		{
			Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForMoGoo startEnterWithServerNotOK>>>>>>>>>>>>>");
			NdCP.Instance.Login();
		}
		else
		{
			PopViewManager.showError (true, Localization.instance.Get("Login_WaitForServerList"), false, false);
		}
	}
	
	public override void requestCertification ()
	{
        Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForMoGoo  requestCertification");
        Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters["action"] = "inner";
		parameters["method"] = "loginin";
		parameters["digitalId"] = GameData.singleTon().username;
		parameters["serverId"] = GameData.singleTon().serverID.ToString();
		parameters["sessionStr"] = NdCP.Instance.SessionID;
		parameters["logintype"] = GameData.singleTon()._logintype;
		parameters["channel"]	= GameData.singleTon().gameChannel.ToString();

		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForAnySDK  username>>."+GameData.singleTon().username);
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForAnySDK  serverId>>."+GameData.singleTon().serverID.ToString());
		
		serverUI.httpHandler.requestCertification (GameData.singleTon().username
		                                           , GameData.singleTon().serverID
		                                           , "/AuthServer/inner.do?"
		                                           , parameters
		                                           );       
    }
		
	private void InitSDKFinish ( Hashtable message )
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForMoGoo  InitSDKFinish begin login>>>>");
		NdCP.Instance.Login();
	}

	private void OtherLoginEvent( Hashtable message )
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>begin OtherLoginEvent  login success  ");
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>get OtherLoginEvent  login result ： success AccountId: "+NdCP.Instance.AccountId);
		GameData.singleTon().username = NdCP.Instance.AccountId;
		serverUI.httpHandler.requestList(GameData.singleTon().username);
		
		// The role fields come from GameData.singleTon().playerData as it stands when the login
		// event fires, which in this class is before any server certification. zoneId is the
		// current serverID and zoneName is always empty.
		JSONObject jsonObj = new JSONObject();
		jsonObj.AddField("roleId", GameData.singleTon().playerData.playerID);
		jsonObj.AddField("roleName", GameData.singleTon().playerData.playerName);
		jsonObj.AddField("roleLevel", GameData.singleTon().playerData.playerLevel);
		jsonObj.AddField("zoneId", GameData.singleTon().serverID);
		jsonObj.AddField("zoneName", string.Empty);
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>begin Submit Data>>>"+jsonObj.ToString());
		// The role data is submitted on every login event, right after the server list is
		// requested.
		NdCP.Instance.SubmitData("loginGameRole", jsonObj.ToString());
	}

}
