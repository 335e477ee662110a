/*
 * Bridges the game to Java methods on the current Android activity and takes that side's replies
 * back as string callbacks. Each request method fetches UnityPlayer.currentActivity and calls one
 * named method on it, passing values held in this class where needed. Pay sends the static sid and
 * whatever username userNameCallBack last stored, so username is empty until that reply has
 * arrived. Init, login and payment callbacks forward results to NdCP.Instance, and a login success
 * also sets isLogin. Instance lazily creates a GameObject named MGJSdk, so Unity messages
 * addressed to that object name reach these callback methods.
 */
using UnityEngine;

public class MGJSdk : MonoBehaviour
{
    /// <summary>
    /// Filled only by Instance on first read and then reused. Any component assigned here from
    /// outside is returned as is.
    /// </summary>
    public static MGJSdk _instance;

    public static MGJSdk Instance
    {
        get
        {
            // Unity's overloaded == treats a destroyed component as null, so a destroyed instance
            // is replaced by a new GameObject on the next read.
            if (_instance == null)
            {
                _instance = new GameObject("MGJSdk").AddComponent<MGJSdk>();
            }
            return _instance;

        }
    }
    /// <summary>
    /// Sent by SendCpSid and as the first argument of Pay.
    /// </summary>
    public string sid = "101";
    public void Initparameter()
    {
        // The using blocks dispose both Java handles after the single call. Every request method
        // in this class follows the same pattern.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("Initparameter", "YOUR_APP_ID", "YOUR_APP_KEY");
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

    /// <summary>
    /// Both values are filled only by userNameCallBack. Until then mid is empty and Pay sends an
    /// empty username.
    /// </summary>
    public static string mid = string.Empty;
    public static string username = "";
    public void userName()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("userName");
            }
        }
    }
    public void SendCpSid()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("SendCpSid", sid);
            }
        }
    }

    public void Pay(string eif,string fixedMoney,string payMoney)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Arguments go in the order sid, eif, username, fixedMoney, payMoney. Both amounts
                // stay strings, with no conversion here.
                jo.Call("Pay", sid,eif,username,fixedMoney,payMoney);
            }
        }
    }

    #region CALLBACK

    public void InitCallBackSuccess(string msg)
    {
        Debug.Log("Init Success");
        Debug.LogWarning("MOGGO get MESg >>>" + msg);
        // Success and failure both call InitFinish with the raw message, so InitFinishEvent
        // listeners can tell them apart only by its content.
        NdCP.Instance.InitFinish(msg);
    }

    public void InitCallBackFailed(string msg)
    {
        Debug.Log("Init Failed");

        NdCP.Instance.InitFinish(msg);
    }
    /// <summary>
    /// Set true only in onUserLoginSuccess. No logout callback here clears it.
    /// </summary>
    public static bool isLogin = false;
    public void onUserLoginSuccess(string msg)
    {
        Debug.Log("onUserLoginSuccess==" + msg);
        isLogin = true;
        // Forwards the fixed text "result=1" and not msg, so NdCP always receives the same login
        // result.
        NdCP.Instance.LoginFinish("result=1");
    }

    public void onUserLoginFailed(string msg)
    {
        Debug.Log("onUserLoginFailed==" + msg);
    }

    public void onUserLoginMogooError(string msg)
    {
        Debug.Log("onUserLoginMogooError==" + msg);
    }

    public void onUserLogoutSuccess(string msg)
    {
        Debug.Log("onUserLogoutSuccess==" + msg);
    }

    public void onUserLogoutFailed(string msg)
    {
        Debug.Log("onUserLogoutFailed==" + msg);
    }

    public void onUserLogoutMogooError(string msg)
    {
        Debug.Log("onUserLogoutMogooError==" + msg);
    }

    /// <summary>
    /// Only the exact strings "success", "back" and "fail" are dispatched. Any other text, such as
    /// "Success", matches no case and is dropped silently.
    /// </summary>
    private void PayCallBack(string msg)
    {
        switch (msg)
        {
            case "success":
                onPaySuccess(msg);
                break;
            case "back":
                onPayCancel(msg);
                break;
            case "fail":
                onPayFailed(msg);
                break;
        }
    }

    private void payonMogooError(string msg)
    {
        Debug.Log("payonMogooError==" + msg);
    }

    private void payonError(string msg)
    {
        Debug.Log("payonError==" + msg);
    }

    public void onPayCancel(string msg)
    {
        Debug.Log("onPayCancel==" + msg);
    }

    public void onPaySuccess(string msg)
    {
        // The only pay path that reaches NdCP. From PayCallBack, msg is "success", which contains
        // no '=', so BuyFinish parses it into an empty Hashtable.
        NdCP.Instance.BuyFinish(msg);
        Debug.Log("onPaySuccess==" + msg);
    }

    public void onPayFailed(string msg)
    {
        Debug.Log("onPayFailed==" + msg);
    }


    /// <summary>
    /// Expects "mid|username". For example, "42|player1" gives mid "42" and username "player1".
    /// Segments beyond the second are ignored. With no '|', reading strs[1] throws
    /// IndexOutOfRangeException after mid has already been set.
    /// </summary>
    private void userNameCallBack(string msg)
    {
        string[] strs = msg.Split('|');
        //strs[0] 代表 mid
        //strs [1]代表 username
        mid = strs[0];
        username = strs[1];
        Debug.Log("userNameCallBack===mid=" + strs[0] + "==username=" + strs[1]);

    }

    #endregion CALLBACK
}
