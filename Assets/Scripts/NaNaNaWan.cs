/*
 * Passes init, login, logout, role info and payment requests to same-named methods on the current
 * Android activity, and takes login results back as string callbacks. InitRegister and
 * LoginRegister both store the message as UID, set isLogin and report the fixed text "result=1" to
 * NdCP.Instance.LoginFinish. InitRegister also starts loading the ChooseServer scene first.
 * SwitchAccount only logs.
 */
using UnityEngine;

public class NaNaNaWan : MonoBehaviour
{
	
	/// <summary>
	/// Set true only by the two callbacks below. Nothing in this class clears it.
	/// </summary>
	public static bool isLogin;
	private static NaNaNaWan _instance;
	
	
	
	
	public static NaNaNaWan Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new NaNaNaWan();
			}
			return _instance;
		}
	}
	#region Init
	public void Init()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call ("Init");
			}
		}
	}	
	#endregion
	#region Login
	public void login()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call ("login");
			}
		}
	}
	#endregion
	#region Logout
	public void logout()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call ("logout");
			}
		}
	}
	#endregion
	#region submitInfo
	public void submitInfo(string serverId,string ServerName,string roleId,string roleName,string roleLevel)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				// All five values are passed as strings in this order, with no checks.
				jo.Call ("submitInfo",serverId,ServerName,roleId,roleName,roleLevel);
			}
		}
	}
	#endregion
	#region pay
	public void pay(string productName,int money,string objectinfo,string sid)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				// Argument order is productName, money, objectinfo, sid. money is passed as an int
				// without scaling.
				jo.Call ("pay",productName, money,objectinfo,sid);
			}
		}
	}
	#endregion
	#region callback
	//初始化成功
    public static string UID;
    public void InitRegister(string msg)
    {
        Debug.Log("777777777初始化成功777777777" + msg);
        // Application.LoadLevel takes effect after the current frame, so UID, isLogin and
        // LoginFinish below are still set and called before the scene changes.
        Application.LoadLevel("ChooseServer");
        UID = msg;
        isLogin = true;
		NdCP.Instance.LoginFinish ("result=1");
    }
    //登陆成功


    public void LoginRegister(string msg)
    {
        Debug.Log("77777777登陆成功77777777777");
        UID = msg;
        isLogin = true;
		NdCP.Instance.LoginFinish ("result=1");
    }
    /// <summary>
    /// Only logs. UID and isLogin keep their values from the previous account.
    /// </summary>
    public void SwitchAccount(string msg)
    {
        Debug.Log("77777777切换账号成功77777777777");
    }
	#endregion
}
