/*
 * Signs in through NdCP.Instance and then certifies the account at /AuthServer/kuaiyong.do?.
 * startLogin only calls Init with appID and appKey, and Login follows from InitSDKFinish once
 * InitFinishEvent fires. OtherLoginEvent acts only on a result of 1, storing AccountId as the
 * shared username and requesting the server list. After a server is chosen, requestCertification
 * sends that user, the server id, the SDK session as tokenKey and the signStr field as sign.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 快用平台
/// </summary>
public class LoginLogicForKuaiYong : LoginLogic
{
	private int appID = 0;
	private string appKey = "YOUR_APP_KEY";
	private string signStr = "YOUR_SIGN_SECRET";
	
	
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
		Debugger.print("Start login from KuaiYong");
		base.startLogin (pServerUI);
		serverUI.httpHandler.initURLsFromFile ();
		serverUI.inputPart.SetActive (false);
		serverUI.serverPart.SetActive (true);
		// appID is sent as text, so the default 0 becomes "0".
		NdCP.Instance.Init(appID.ToString(), appKey);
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
		parameters["action"] = "kuaiyong";
		parameters["method"] = "login";
		parameters["digitalId"] = GameData.singleTon().username;
		parameters["serverId"] = GameData.singleTon().serverID.ToString();
		parameters["tokenKey"] = NdCP.Instance.SessionID;
		parameters["sign"] = signStr;
		
		serverUI.httpHandler.requestCertification (GameData.singleTon().username
		                                           , GameData.singleTon().serverID
		                                           , "/AuthServer/kuaiyong.do?"
		                                           , parameters
		                                           );
	}
		
	private void InitSDKFinish ( Hashtable message )
	{
		NdCP.Instance.Login();
	}

	private void OtherLoginEvent( Hashtable message )
	{
		// message["result"] must be a string holding an integer. A missing key makes int.Parse
		// receive null and throw, a non-string value fails the cast, and any number other than 1
		// is ignored with no message.
		if (int.Parse((string)message["result"]) == 1)
		{
			GameData.singleTon().username = NdCP.Instance.AccountId;
			serverUI.httpHandler.requestList(GameData.singleTon().username);
		}
	}
}
