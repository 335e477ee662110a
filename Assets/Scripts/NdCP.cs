/*
 * Offers the game one fixed set of login, payment and session calls, routes them to SDK49, and
 * receives results from the SDK bridge classes through its Finish methods. Instance always goes
 * through CreateNew, which builds a single persistent GameObject named NDCP holding this component
 * and an SDK49 component. InitFinish, BuyFinish and the private LoadHost parse their message with
 * StringToHashtable and raise the matching event only if a listener is attached. LoginFinish
 * parses the fixed "result=1" instead, and LogoutFinish calls LogoutCallback. Login state, account
 * id and session are read from SDK49's static islogin, UID and TOKEN. Several private U3dNd
 * methods only return a fixed value.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class NdCP : MonoBehaviour
{
	/// <summary>
	/// Listeners receive the Hashtable built from the callback message by StringToHashtable.
	/// </summary>
	public  delegate void NotificationEvent(Hashtable message);
	public  delegate void Callback();
	
	public event NotificationEvent InitFinishEvent;
	public event NotificationEvent LoginFinishEvent;
	public event NotificationEvent BuyFinishEvent;
	public event NotificationEvent LoadHostFinishEvent;
	public event Callback          LogoutCallback;
	
	public NdCP()
	{
	}
	
	/// <summary>
	/// Set only by CreateNew and cleared only by CleanUp.
	/// </summary>
	static NdCP _instance = null;

	//同步函数定义
	static void U3dNdInit(string appId, string appKey)
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>NDCP U3dNdInit------------->");
		SDK49.Instance.Init();
		
		Debug.LogWarning(">>>>>>>>>>>>>>>>>NDCP end ------------->");
	}

	static void U3dNdPause()
	{

	}
	
	/// <summary>
	/// Returns 1 right after starting the SDK49 login. The outcome reaches the game later through
	/// LoginFinish.
	/// </summary>
	static int U3dNdLogin(int nFlag)
	{
        Debug.LogWarning(">>>>>>>>>>>>>>>>>begin NDCP U3dNdLogin call AnySDKUser.login------------->");
        SDK49.Instance.Login();
		return 1;
	}

	static int U3dNdSetDebugMode(int nFlag)
	{
		return 0;
	}
	
	static int U3dNdSearchPayResult(string cooOrderSerial)
	{
		return 0;
	}
	
	static int U3dNdUniPay(string cooOrderSerial, string productId, 
	                       string productName, double productPrice, 
	                       double productOriginalPrice, int productCount, 
	                       string payDescription)
	{
		return 0;
		
	}
	
	static int U3dNdUniPayAsyn(string cooOrderSerial, string productId, 
	                           string productName, double productPrice, 
	                           double productOriginalPrice, int productCount, 
	                           string payDescription,string mTouChuan)
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>begin U3dNdUniPayAsyn nProduct ID ------------->"+productId);

        // The double price is narrowed to float before formatting. For example, 6.0 becomes "6"
        // and 0.1 becomes "0.1". productId, productName and the other arguments are not forwarded;
        // fixed values go in their place.
        SDK49.Instance.PayTopUp(string.Empty, ((float)productPrice).ToString(), "game", cooOrderSerial, string.Empty, "0", "元宝", 10);
		return 1;
		
	}
	
	static int U3dNdUniPayForCoin(string cooOrderSerial, int needPayCoins, string payDescription)
	{
		return 0;
	}
	
	static int U3dNdSetScreenOrientation(int orientation)
	{
		return 0;
	}
	
	static int U3dNdLogout(int nFlag)
	{
		return 0;
	}
	
	
	static bool U3dNdIsLogined()
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>NDCP U3dNdIsLogined------------->");
		// Reflects SDK49's static flag, not state kept in NdCP.
		return SDK49.islogin;
	}

	static void U3dNdSubmitdata(string dataType, string dataStr)
	{

	}

	public static void ExitGame()
	{
		
	}
	public void ApplicationQuit()
	{
		Application.Quit();
	}

	static bool U3dNdEnterPlatform(int nFlag)
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>NDCP U3dNdEnterPlatform------------->");
		return true;
	}
	
	static bool U3dNdUserFeedBack()
	{
		return true;
	}
	
	static bool U3dNdEnterRecharge(int nFlag, string content)
	{
		return false;
	}
	
	
	
	static string U3dNdGetUin()
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>NDCP U3dNdGetUin------------->");
		return SDK49.UID;
	}
	
	static string U3dNdGetSession()
	{
		return SDK49.TOKEN;
	}
	public void SubmitData(string dataType, string dataStr)
	{
		U3dNdSubmitdata(dataType, dataStr);
	}
	
	public static NdCP Instance
	{
		get
		{
			Debug.LogWarning(">>>>>>>>>>>>>>>>>NDCP Instance------------->");
			// Every read logs a warning before returning the shared instance.
			return CreateNew();
		}
	}
	
	static NdCP CreateNew()
	{
		// Unity's == treats a destroyed component as null, so a destroyed instance is rebuilt
		// here.
		if(_instance != null)
		{
			return _instance;
		}
		GameObject go = new GameObject();
		
		// Keeps the object, with both components, alive across scene loads.
		DontDestroyOnLoad(go);
		go.name = "NDCP";
		_instance = go.AddComponent<NdCP>();
        // Adds the SDK49 component to the same object as this component.
        go.AddComponent<SDK49>();
		return _instance;
	}
	
	public void CleanUp()
	{
		U3dNdLogout(0);
		// Destroy removes the object at the end of the frame. The next Instance read builds a
		// fresh one, so handlers attached to the old instance's events are lost.
		Destroy(_instance.gameObject);
		_instance = null;
		Debug.LogWarning("NDCP CleanUp------------->");
	}
	
	/// <summary>
	/// Splits on '&amp;', then on '='. For example, "result=1&amp;user=id=7" gives result "1".
	/// "user=id=7" has three parts, so the text after "user=" is parsed recursively into a nested
	/// table holding id "7". Pieces without '=' are dropped, a repeated key keeps its last value,
	/// and an empty message yields an empty table.
	/// </summary>
	public static Hashtable StringToHashtable(string message)
	{
		Hashtable table = new Hashtable();
		
		string[] pairs = message.Split('&');
		foreach(string kv in pairs)
		{
			string[] p = kv.Split('=');
			if (p.Length == 2)
			{
				table[p[0]] = p[1];
			}
			else if (p.Length > 2)
			{
				table[p[0]] = StringToHashtable(kv.Substring(p[0].Length + 1));
			}
		}
		return table;
	}
	
	
	public void Init(string appId, string appKey)
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>> NDCP Init ------------->");
		U3dNdInit(appId, appKey);
	}
	
	public void InitFinish(string message)
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>> finsish init sdk call back  wait for LoginLogicForAnySDK  InitSDKFinish------------->");
		if(InitFinishEvent != null)
		{
			InitFinishEvent(StringToHashtable(message));
		}
	}
	
	public void LoadHost()
	{
	}
	
	private void LoadHost(string message)
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>> LoadHostFinish sdk call back ------------->");
		if(LoadHostFinishEvent != null)
		{
			LoadHostFinishEvent(StringToHashtable(message));
		}
	}
	
	public void Login()
	{
	Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>NSCP  Login  call U3dNdLogin------------->");
		U3dNdLogin(0);
	}
	
	public void Pause()
	{
		U3dNdPause();
	}
	
	public void LoginFinish(string message)
	{
		Debug.LogWarning(">>>>>>>>>> end  user login success  call back LoginLogicForAnySDK  OtherLoginEvent -------->"+message);
		if(LoginFinishEvent == null)
		{
			Debug.LogWarning("LoginFinishEvent is null");
			return;
		}
		// Parses the fixed "result=1" instead of message, so listeners always see result "1".
		// message only appears in the log.
		LoginFinishEvent(StringToHashtable("result=1"));
	}
	
	public void LogoutFinish(string message)
	{
		if(LogoutCallback == null)
		{
			return;
		}
		// message is ignored, and the delegate runs only if something has subscribed.
		LogoutCallback();
	}
	
	public bool IsLogined()
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>> IsLogined ------------->");
		return U3dNdIsLogined();
	}
	
	
	public string AccountId
	{
		get
		{
			return U3dNdGetUin();
		}
	}
	
	public string SessionID
	{
		get
		{
			return U3dNdGetSession();
		}
	}
	
	public void BuyAsyn(string cooOrderSerial, string productId, 
	                    string productName, float productPrice, 
	                    double productOriginalPrice, int productCount, 
	                    string payDescription, string mTouChuan)
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>NSCP  BuyAsyn ------------->cooOrderSerial:"+cooOrderSerial);
		U3dNdUniPayAsyn(cooOrderSerial,  productId, productName, productPrice,  
		                productOriginalPrice,  productCount,  payDescription, mTouChuan);
	}
	
	public void BuyFinish(string message)
	{
		Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>NSCP  BuyFinish ------------->message:"+message);
		if(BuyFinishEvent == null)
		{
			return;
		}
		BuyFinishEvent(StringToHashtable(message));
	}
	
	public void SetDebugMode()
	{
	}
	
	public void openAccount()
	{
	}
    #region set  ori

    /**
      *  Force game ori
      */
    public void U3dNdSetScreenOrientation()
    {
        if (Screen.orientation == ScreenOrientation.LandscapeLeft)
        {
            U3dNdSetScreenOrientation(3);
        }
        else
        {
            U3dNdSetScreenOrientation(1);
        }
    }

    #endregion set  ori
}
