/*
 * Runs this channel's login through the NdCP SDK singleton: enabling the component subscribes to
 * the SDK's init, login and logout events, and disabling removes the same handlers. startLogin
 * loads server URLs, shows the server panel, initialises the SDK and starts a login, and a
 * completed init also triggers a login. A finished SDK login stores the account id as the username
 * and requests the server list for it. Entering a server shows the waiting popup and posts the
 * stored username, server id, SDK session and channel to that server's auth path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/**
 * 新蛙斗嘉渠道者登录逻辑类
 * 在该类中的三个方法:startEnterWithServerOK、startEnterWithServerNotOK、requestCertification
 * 本渠道享有定制权 可根据自身的项目特性进行重写
 * */
public class LoginLogicForWANGDOUJIA : LoginLogic {
	public LoginLogicForWANGDOUJIA()
	{
		
	}
	void OnEnable()
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForUCSDK OnEnable");
		
		NdCP.Instance.U3dNdSetScreenOrientation();
		
		NdCP.Instance.LoginFinishEvent += OtherLoginEvent;
		
		NdCP.Instance.InitFinishEvent += InitSDKFinish;
		
		// Subscribed as a method group on the singleton, so the matching removal in OnDisable
		// finds the same target and method as long as singleTon returns the same instance.
		NdCP.Instance.LogoutCallback += GameData.singleTon().backToLogin;
		
	}
	void OnDisable()
	{
		NdCP.Instance.LoginFinishEvent -= OtherLoginEvent;
		NdCP.Instance.InitFinishEvent -= InitSDKFinish;
		NdCP.Instance.LogoutCallback -= GameData.singleTon().backToLogin;
	}
	public override void startLogin(ServerUI pServerUI)
	{
		Debugger.print("Start login from TongBuTui");
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForUCSDK uI:enterGame:startLogin");
		base.startLogin(pServerUI);		
		serverUI.httpHandler.initURLsFromFile();
		
		serverUI.inputPart.SetActive(false);
		serverUI.serverPart.SetActive(true);
		NdCP.Instance.Init("YOUR_APP_ID", "YOUR_APP_KEY");
		NdCP.Instance.Login();
		
	}
	public override void startEnterWithServerOK()
	{
		
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForUCSDK startEnterWithServerOK>>>>>>>>>>>>>");
		PopViewManager.showWaiting(true);
		requestCertification();
	}
	public override void startEnterWithServerNotOK()
	{
		// Not logged in to the SDK: retry the login; already logged in: the list is still pending,
		// so a wait message is shown.
		if(!NdCP.Instance.IsLogined())
		{
			Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForUCSDK startEnterWithServerNotOK>>>>>>>>>>>>>");
			NdCP.Instance.Login();
		}
		else
		{
			PopViewManager.showError(true, Localization.instance.Get("Login_WaitForServerList"), false, false);
		}
		
	}
	public override void requestCertification()
	{
		
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForUCSDK  requestCertification");
		
		Dictionary<string,string> tDataDic = new Dictionary<string, string>();
		tDataDic["action"] = "inner";
		tDataDic["method"] = "loginin";
		tDataDic["digitalId"] = GameData.singleTon().username;
		tDataDic["serverId"] = GameData.singleTon().serverID.ToString();
		tDataDic["sessionStr"] = NdCP.Instance.SessionID;
		tDataDic["logintype"] = GameData.singleTon()._logintype;//LOGIN TYPE
		tDataDic["channel"] = GameData.singleTon().gameChannel.ToString();
		// Only the stored server id selects the target host; the dictionary becomes the posted
		// form fields.
		serverUI.httpHandler.requestCertification(GameData.singleTon().username,GameData.singleTon().serverID,"/AuthServer/inner.do?",tDataDic);
	}
	private void InitSDKFinish(Hashtable message)
	{
		
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>LoginLogicForUCSDK  InitSDKFinish begin login>>>>");
		
		NdCP.Instance.Login();
	}
	private void OtherLoginEvent(Hashtable message)
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>begin OtherLoginEvent  login success  ");
		
		// requestCertification later sends this value as digitalId, so it must be set before a
		// server is entered.
		GameData.singleTon().username = NdCP.Instance.AccountId;
		
		serverUI.httpHandler.requestList(GameData.singleTon().username);
	}
}
