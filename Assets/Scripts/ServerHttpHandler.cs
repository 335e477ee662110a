/*
 * Handles the login HTTP traffic in a fixed order: server addresses are set from GameURLs or a
 * JSON file in StreamingAssets, after which a start request reports the device; the server list is
 * fetched for a digital id, and certification is posted straight to the chosen game server. Each
 * response arrives in a coroutine that waits on a WWW object, parses the JSON codeState, stores
 * parsed data in GameData and raises listFinishEvent, enterEvent or waitQueueEvent. The list and
 * certification calls share one request field, so starting either one disposes whichever of the
 * two is still held.
 */
using UnityEngine;
using System.Collections;
using System;

using System.IO;
using ICSharpCode.SharpZipLib.GZip;
using System.Collections.Generic;


public class ServerHttpHandler : MonoBehaviour {

	public ServerUI serverui;

	private WWW startRequest;
	private WWW request;

	private string startAddress;
	private string loginAddress;
	private string registerAddress;
	private string listAddress;

	private bool getToken;
	private string hexToken = string.Empty;
	
	public event EventWithNoArgs listFinishEvent;
	public event EventWithNoArgs enterEvent;
	public event EventWithNoArgs waitQueueEvent;

	void OnEnable()
	{
		serverui = GetComponent<ServerUI>();
		Debug.LogWarning("OnEnable server http:----->");
	}
	void Update()
	{

	}

	/// <summary>
	/// Sets the token to a fixed value and immediately sends the start request, so it must only run
	/// after the addresses are assigned.
	/// </summary>
	private void loadToken()
	{

		hexToken = "123456";
		getToken = true;
		requestStart(Device.UUID);
		
	}
	public void initURLsFromSelf(bool pIsInside, bool pIsTest)
	{
		// The inside host always uses the normal action paths; pIsTest only chooses between test
		// and normal paths on the outside host.
		if(!pIsInside)
		{
			if(pIsTest)
			{
				startAddress = GameURLs.outside + GameURLs.testStartAction;
				loginAddress = GameURLs.outside + GameURLs.testLoginAction;
				registerAddress = GameURLs.outside + GameURLs.testRegisterAction;
				listAddress = GameURLs.outside + GameURLs.testServerAction;
				
			}else
			{
				startAddress = GameURLs.outside + GameURLs.startAction;
				loginAddress = GameURLs.outside + GameURLs.loginAction;
				registerAddress = GameURLs.outside + GameURLs.registerAction;
				listAddress = GameURLs.outside + GameURLs.serverAction;
			}
		}else
		{
			startAddress = GameURLs.inside + GameURLs.startAction;
			loginAddress = GameURLs.inside + GameURLs.loginAction;
			registerAddress = GameURLs.inside + GameURLs.registerAction;
			listAddress = GameURLs.inside + GameURLs.serverAction;
		}

		loadToken();
	}
	public void initURLsFromFile()
	{
		StartCoroutine(loadHostForRawFile());
	}
	IEnumerator loadHostForRawFile()
	{
		string filePath = Path.Combine (Application.streamingAssetsPath, "serverHost.txt");
		string result = string.Empty;
		Debug.Log (filePath);
		// A path with a scheme, as StreamingAssets has on Android, cannot be read with File and is
		// fetched through WWW instead.
		if(filePath.Contains ("://")){
			WWW www = new WWW(filePath);
			yield return www;
			result = www.text;			
		}else{
			result =  File.ReadAllText(filePath);	
		}
		JSONObject tJson = new JSONObject();//Json系统解析器
		tJson.ParseJson(result);
		
		Debug.Log (result);
		// Each key holds a full address; loadToken runs only after all four are set, since
		// requestStart posts to startAddress.
		startAddress = tJson.getStr("StartupAction");
		loginAddress = tJson.getStr("LoginAction");
		registerAddress = tJson.getStr("RegisterAction");
		listAddress = tJson.getStr("ServerAction");
		loadToken();
	}
	private void loadHostFinish(Hashtable pHash)
	{
		
		// Keys must be present: a missing key yields null from the Hashtable and ToString then
		// throws.
		startAddress = pHash["StartupAction"].ToString();
		loginAddress = pHash["LoginAction"].ToString();
		registerAddress = pHash["RegisterAction"].ToString();
		listAddress = pHash["ServerAction"].ToString();
		
		Debug.LogWarning("startAddress:>>>>"+startAddress);
	}
	public void requestStart(string pUUID)
	{
		Debug.LogWarning("request start with token :: "+hexToken);
		
		WWWForm tForm = new WWWForm();
		tForm.AddField("UDID", Device.UUID);
		tForm.AddField("TOKEN", hexToken);
		tForm.AddField("imei", Device.UUID);
		tForm.AddField("deviceInfo", GameData.singleTon().sysInformation);

		tForm.AddField("platform", GameData.singleTon().gamePlatform.ToString());
		// The AndroidUC channel is reported as Inner; every other channel is sent under its own
		// name.
		tForm.AddField("channel", GameData.singleTon().gameChannel == GameChannel.AndroidUC?GameChannel.Inner.ToString():GameData.singleTon().gameChannel.ToString());

		// Releases any earlier start call before the field is replaced.
		if(startRequest != null)
		{
			startRequest.Dispose();
		}
		startRequest = new WWW(startAddress,tForm);

		Debug.LogWarning("start url : "+startRequest.url);

		StartCoroutine(waitForStartRequest(startRequest));
	}
	IEnumerator waitForStartRequest(WWW pRequest)	
	{
		yield return pRequest;
		
		// The start response is only logged; nothing is parsed and no event is raised.
		if(string.IsNullOrEmpty(pRequest.error))
		{
			Debug.LogWarning("Server Start Succeed: "+pRequest.text);
			
		}else
		{
			Debug.LogWarning("Server Start Error: "+pRequest.error);
		}
		
		pRequest.Dispose();
		
	}
	
	public void requestList(string pDigitalID)
	{
		Debug.LogWarning("request List with digitalID :: "+pDigitalID+" list address:"+listAddress);
		
		WWWForm tForm = new WWWForm();
		tForm.AddField("UDID", Device.UUID);
		tForm.AddField("digitalId", pDigitalID);
		tForm.AddField("password", "666666");
		tForm.AddField("channel",GameData.singleTon().gameChannel.ToString());
		
		if(request != null)
		{
			request.Dispose();
		}
		request = new WWW(listAddress, tForm);
		
		Debug.LogWarning("list url : "+request.url);
		
		StartCoroutine(waitForListRequest(request));
	}
	IEnumerator waitForListRequest(WWW pRequest)	
	{
		yield return pRequest;

		if(string.IsNullOrEmpty(pRequest.error))
		{
			Debug.LogWarning("Server List Ok!: "+pRequest.text);
			
			JSONObject tJson = new JSONObject();
			tJson.ParseJson(pRequest.text);
			
			int codeState = tJson.getInt("codeState");
			Debug.LogWarning("codeState:"+codeState);
			// codeState 1 is success; any other code hides the waiting popup and shows the
			// server's errorMsg or, if that is empty, the localized error prefix followed by the
			// code, e.g. code 3 gives that prefix plus "3".
			if(codeState != 1)
			{
				PopViewManager.showWaiting(false);
				
				string tErrorMsg = tJson.getStr("errorMsg");
				if(string.IsNullOrEmpty(tErrorMsg))
				{
					tErrorMsg = Localization.instance.Get("Error_ErrorCode")+codeState;
				}
				PopViewManager.showError(true, tErrorMsg, false, false);
			}else
			{
				GameData.singleTon().serverListData = ServerDataParser.parseServerListData(tJson);
				
				if(listFinishEvent != null)
					listFinishEvent();
			}
		}else
		{
			Debug.LogWarning("Server List Error: "+pRequest.error);
			
			Debug.LogWarning("Request list again!");
			
			// On a network error the list is requested again every 5 seconds for as long as errors
			// continue, using the username in GameData rather than the original argument.
			yield return new WaitForSeconds(5);
			
			requestList(GameData.singleTon().username);
			
		}
	}
	
	public void requestCertification(string pDigitalID, int pServerID, string pAddress,Dictionary<string,string> pDataDic)
	{
		Debug.LogWarning("request Certification with accountID :: "+pDigitalID);
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>ServerHttpHandler  requestCertification>>pDigitalID."+pDigitalID+"    pAddress."+pAddress);		
		WWWForm tForm = new WWWForm();
		foreach(string tStr in pDataDic.Keys)
		{
			tForm.AddField(tStr, pDataDic[tStr]);
		}
		
		if(request != null)
		{
			request.Dispose();
		}
		GameServer tGameServer = ServerListData.getGameServerByID(pServerID);
		request = new WWW("http://"+tGameServer.ipAddress+":"+tGameServer.port+pAddress, tForm);
		
		Debug.LogWarning("certification url is :: "+request.url);
		
		StartCoroutine(waitForCertificationRequest(request));
	}
	IEnumerator waitForCertificationRequest(WWW pRequest)	
	{
		yield return pRequest;
		
		if(string.IsNullOrEmpty(pRequest.error))
		{
			Debug.LogWarning("ServerHttpHandler  >>>>>>>>  Server Certification Ok!: >>>>>>>>>>>>>>>>>>>"+pRequest.text);
			
			JSONObject tJson = new JSONObject();
			
			tJson.ParseJson(pRequest.text);
			
			int codeState = tJson.getInt("codeState");
			Debug.LogWarning("ServerHttpHandler      Server:>>>>>>>"+codeState+":::"+tJson.print());
			// 1 admits the player and raises enterEvent, 2 means a wait in the queue and raises
			// waitQueueEvent; both store the parsed data first so handlers find it in GameData.
			if(codeState == 1)
			{
				GameData.singleTon().serverCertificationData = ServerDataParser.parseServerCertificationData(tJson,codeState);

				if(enterEvent != null)
					enterEvent();
				
			}else if(codeState == 2)//pengding wait、
			{
				GameData.singleTon().serverCertificationData = ServerDataParser.parseServerCertificationData(tJson,codeState);
				
				if(waitQueueEvent != null)
					waitQueueEvent();
			}
			else
			{

				// Any other code hides the queue panel and the waiting popup before showing the
				// error.
				serverui.queueDetail.gameObject.SetActive(false);

				PopViewManager.showWaiting(false);
				
				string tErrorMsg = tJson.getStr("errorMsg");
				if(string.IsNullOrEmpty(tErrorMsg))
				{
					tErrorMsg = Localization.instance.Get("Error_ErrorCode")+codeState;
				}
				PopViewManager.showError(true, tErrorMsg, false, false);
			}
		}else
		{
			// Unlike the list request, a failed certification is not retried; the player gets a
			// localized failure message.
			PopViewManager.showWaiting(false);
			
			PopViewManager.showError(true, Localization.instance.Get("Login_ServerCertificationFailed"), false, false);
			
			Debug.LogWarning("Server Certification Error: "+pRequest.error);
		}
	}
}
