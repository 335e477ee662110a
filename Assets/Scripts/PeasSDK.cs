/*
 * Bridges an Android account and payment SDK. Request methods call methods on the current
 * activity, and every reply arrives through onWDJCallback. That callback splits an
 * "ACTION|RESULT|data" message and dispatches on the first two parts to one handler per
 * combination. Only a successful LOGIN reads its JSON third part to set UID and token, and only
 * that case reaches NdCP.Instance.LoginFinish. Every other handler only logs.
 */
using UnityEngine;
using LitJson;
using System;




public class PeasSDK : MonoBehaviour
{
	static PeasSDK _instance;
	/// <summary>
	/// Both stay empty until a LOGIN|SUCCESS message has been parsed.
	/// </summary>
	public static string token = string.Empty;
	public static string UID = string.Empty;
	public static PeasSDK Instance
	{
		get
		{
			if(_instance == null)
			{
				// Unity's == treats a destroyed component as null, so a destroyed instance is
				// rebuilt under a new GameObject named PeasSDK.
				_instance = new GameObject("PeasSDK").AddComponent<PeasSDK>();	
			}
			return _instance;
		}
	}
	
	public void Init(string appid,string appkey)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call ("init",appid,appkey);
			}
		}

	}

    public void Login()
	{
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("Login");
            }
        }
    }
    
    public void Logout()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("Logout");
            }
        }
	}

	public void Relogin()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				// The Java method name "ReLogin" differs in case from this method's name.
				jo.Call("ReLogin");
			}
		}
	}

    public void Pay(string orderDesc,int orderPriceInfen,string GameOrderMark)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The price is multiplied by 100 before sending, so 6 is sent as 600. The product
                // is an int, so inputs above 21474836 wrap around in the default unchecked
                // context.
                jo.Call("Pay", orderDesc, orderPriceInfen*100, GameOrderMark);
			}
		}
	}

	
	public void onWDJCallback(string msg)
	{
		// Only the first segment is logged, so the JSON payload carrying the token does not appear
		// in the log.
		Debug.Log ("onWDJCallback" + (msg == null ? null : msg.Split ('|')[0]));

		// For example, "LOGIN|SUCCESS|{...}" splits into the action, the result and the JSON text.
		// A message without '|' throws IndexOutOfRangeException when new_message[1] is read.
		string[] new_message = msg.Split ('|');
		
		if (new_message [0] == "LOGIN") {
			if (new_message [1] == "SUCCESS") {
				// uid is converted with ToString, so a JSON number or string both work. The cast
				// of token needs a JSON string, and LitJson throws InvalidCastException for other
				// types.
				JsonData js = JsonMapper.ToObject(new_message[2]);
				Debug.LogWarning("get wandoujia data");
				UID = js["uid"].ToString();
				token = (string)(js["token"]);
				// Passes the fixed text "SUCCESS". NdCP.LoginFinish reports "result=1" whatever
				// the text is.
				onUserLoginSuccess ("SUCCESS");
			} else if (new_message [1] == "CANCEL") {
				onUserLoginCancel ("CANCEL");
			}else if (new_message [1] == "FAIL"){
				onUserLoginFailed ("FAIL");
			}
		} else if (new_message [0] == "LOGOUT") {
			if (new_message [1] == "SUCCESS") {
				onUserLogoutSuccess ("SUCCESS");
			} else if (new_message [1] == "CANCEL") {
				onUserLogoutFailedCANCEL ("CANCEL");
			}else if (new_message [1] == "FAIL"){
				onUserLogoutFailed ("FAIL");
			}

		} else if (new_message [0] == "RELOGIN") {
			if (new_message [1] == "SUCCESS") {
				onUserRELOGINSuccess ("SUCCESS");
			} else if (new_message [1] == "CANCEL") {
				onUserRELOGINCancel ("CANCEL");
			} else if (new_message [1] == "FAIL") {
				onUserRELOGINFailed ("FAIL");
			}
		} else if (new_message [0] == "PAY") {
			if (new_message [1] == "SUCCESS") {
				onPaySuccess ("SUCCESS");
			} else if (new_message [1] == "CANCEL") {
				onPayCancel ("CANCEL");
			} else if (new_message [1] == "FAIL") {
				onPayFailed ("FAIL");
			}
		}
	}

	public void onUserLoginCancel(string msg)
	{
		Debug.Log("onUserLoginCancel=="+msg);
	}
	
	public void onUserLoginSuccess(string msg)
	{
		Debug.Log("onUserLoginSuccess=="+msg);
		NdCP.Instance.LoginFinish(msg);
	}
	
	public void onUserLoginFailed(string msg)
	{
		Debug.Log("onUserLoginFailed=="+msg);
	}

	public void onUserLogoutFailedCANCEL(string msg)
	{
		Debug.Log("onUserLogoutFailedCANCEL=="+msg);
	}
	
	public void onUserLogoutSuccess(string msg)
	{
		Debug.Log("onUserLogoutSuccess=="+msg);
	}
	
	public void onUserLogoutFailed(string msg)
	{
		Debug.Log("onUserLogoutFailed=="+msg);
	}

	public void onUserRELOGINCancel(string msg)
	{
		Debug.Log("onUserRELOGINCancel=="+msg);
	}
	
	public void onUserRELOGINSuccess(string msg)
	{
		Debug.Log("onUserRELOGINSuccess=="+msg);
	}
	
	public void onUserRELOGINFailed(string msg)
	{
		Debug.Log("onUserRELOGINFailed=="+msg);
	}


	public void onPayCancel(string msg)
	{
		Debug.Log("onPayCancel=="+msg);
	}
	
	/// <summary>
	/// Only logs. A successful payment does not reach NdCP.BuyFinish from this class.
	/// </summary>
	public void onPaySuccess(string msg)
	{
		Debug.Log("onPaySuccess=="+msg);		
	}
	
	public void onPayFailed(string msg)
	{		
		Debug.Log("onPayFailed=="+msg);
	}
    public static bool islogin;
}
