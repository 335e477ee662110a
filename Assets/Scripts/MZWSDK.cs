/*
 * Drives an Android login and payment SDK through the current activity and then confirms the login
 * with a web request. onLoginResult receives a token from the Java side, stores it in Token and
 * passes it to requestCertification. That method posts the token as a form field to the fixed url.
 * The coroutine waitForCertificationRequest waits for the reply, stores the trimmed body in UID
 * and only then calls NdCP.Instance.LoginFinish. Only the latest WWW is held in request.
 */
using UnityEngine;
using System.Collections;

public class MZWSDK:MonoBehaviour
{
	private const string url = "http://auth.example/PaymentServer/AuthForMZ.jsp";
    public static string Token;
	private static MZWSDK _instance;
	/// <summary>
	/// Becomes true as soon as a token other than "Failed" arrives, before the web check has
	/// answered. Nothing here sets it back.
	/// </summary>
	public static bool islogin = false;
    public static MZWSDK Instance
	{
		get
		{
			if(_instance == null)
			{
                _instance = new GameObject("MZWSDK").AddComponent<MZWSDK>();
			}
			return _instance;

		}
	}
    /// <summary>
    /// Null until the first check finishes. It is set to the trimmed reply body on success and to
    /// an empty string on failure.
    /// </summary>
    public static string UID;
    /// <summary>
    /// Holds the most recent certification request so that the next call can dispose it before
    /// replacing it.
    /// </summary>
    private WWW request;
    #region   init

    /**
     *  init
     */
    public void init()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("init");
            }
        }
    }

    #endregion init



    #region Login

    /**
     *  sdk Login
     */
    public void Login()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("doLogin");
            }
        }
    }

    #endregion Login

    #region pay

    /**
     *  normal pay  method
     *  Extern	String	商户自定义参数，支付完成后原样返回 32位字母数字组合	必填
     *  money	Integer	充值金额，以分为单位，整数	必填
     *  Productdesc	String	商品替换词，会在支付界面显示	必填
     *  Productid	String	商品ID，程序中使用	必填
     *  Productname	String	商品名称，AppStore且审核时使用	必填
     */
    public void pay(string Extern, int money, string Productdesc, string Productid, string Productname)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("pay", Extern, money, Productdesc, Productid, Productname);
            }
        }
    }
    #endregion pay
    #region web functions
    public void requestCertification(string Token)
    {
        Debug.LogWarning("request uid with sid");
        WWWForm form = new WWWForm();
        form.AddField("Token", Token);
        // Disposes the previous request before a new one is created, so the field refers only to
        // the latest certification.
        if (null != request)
        {
            request.Dispose();
        }
        request = new WWW(url, form);
        StartCoroutine(waitForCertificationRequest(request));
    }

    IEnumerator waitForCertificationRequest(WWW pRequest)
    {
        // Yielding a WWW suspends the coroutine until the download has finished or failed.
        yield return pRequest;
        Debug.LogWarning("get uc back user>>>>>" + pRequest.text);
        // Success needs no transport error and a body that is not exactly "fail". For example, the
        // body " 123\n" stores UID "123".
        if (string.IsNullOrEmpty(pRequest.error) && !pRequest.text.Equals("fail"))
        {
            UID = pRequest.text.Trim();
            NdCP.Instance.LoginFinish("success");
        }
        else
        {
            // The failure path only clears UID. LoginFinish is not called, so listeners receive no
            // notice.
            UID = string.Empty;
        }
    }
    #endregion
    #region callback

    //==============callback===MZMGR======
    /**
      *   login callback
      */
    public void onLoginResult(string data)
    {
        Debug.LogWarning("登陆成功获取的用户token");
        // Any text other than exactly "Failed", including an empty string, is treated as a token
        // and sent for certification.
        if (data != "Failed")
        {//登录成功
            islogin = true;
            Token = data;
            requestCertification(Token);
        }
    }
    #endregion callback
}
