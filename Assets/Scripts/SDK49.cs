/*
 * Bridges the game and a channel SDK on Android. Init, Login and PayTopUp call the method of that
 * name on Unity's current activity, passing their arguments through. The SDK's replies arrive at
 * the on… callbacks, which update the static login fields and then pass the message on to
 * NdCP.Instance. Instance is only set once Awake has run.
 */
using UnityEngine;

public class SDK49 : MonoBehaviour
{
	private static SDK49 _instance;
	public static bool islogin = false;
	public static string UID = string.Empty;
	public static string TOKEN = string.Empty;

	public static SDK49 Instance
	{
		get { return _instance; }
	}

	void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// Gets UnityPlayer's static currentActivity and calls pMethod on it with pArgs; the using
	/// blocks release both Java handles.
	/// </summary>
	private void callActivity(string pMethod, params object[] pArgs)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call(pMethod, pArgs);
			}
		}
	}

	#region Call out

	public void Init()
	{
		callActivity("Init");
	}

	public void Login()
	{
		callActivity("Login");
	}

	public void PayTopUp(string pRoleName, string pMoney, string pServerName, string pOrderID, string pExt, string pServerID, string pCoinName, int pRate)
	{
		callActivity("PayTopUp", pRoleName, pMoney, pServerName, pOrderID, pExt, pServerID, pCoinName, pRate);
	}

	#endregion

	#region CALLBACK

	public void onInitFinish(string pMsg)
	{
		NdCP.Instance.InitFinish(pMsg);
	}

	public void onLoginSuccess(string pMsg)
	{
		// The message splits on '|' into UID and TOKEN: "abc|xyz" gives UID abc and TOKEN xyz,
		// while "abc" alone gives UID abc and an empty TOKEN.
		string[] tParts = pMsg.Split('|');
		islogin = true;
		UID = tParts[0];
		TOKEN = tParts.Length > 1 ? tParts[1] : string.Empty;
		NdCP.Instance.LoginFinish(pMsg);
	}

	public void onPayResult(string pMsg)
	{
		// Only the exact text "success" is passed on; any other result is dropped here.
		if (pMsg == "success")
			NdCP.Instance.BuyFinish(pMsg);
	}

	public void onLogout(string pMsg)
	{
		islogin = false;
		UID = string.Empty;
		TOKEN = string.Empty;
		NdCP.Instance.LogoutFinish(pMsg);
	}

	#endregion
}
