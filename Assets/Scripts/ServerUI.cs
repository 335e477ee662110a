/*
 * Runs the server-select and login screen. Start adds a login-logic component chosen by GameData's
 * game channel and starts it with this screen; OnEnable subscribes to the connection-finished
 * event and to httpHandler's list, enter and queue events. When the list arrives, the table is fed
 * through the OWTableViewDelegate methods, and the server saved for this username, or else the
 * first one, is preselected and written into GameData. Enter, login and register actions go to the
 * login logic; a successful entry stores address, port and server ID and connects, while a queue
 * reply shows the queue view and retries later.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ServerUI : MonoBehaviour, OWTableViewDelegate {
    public bool enableInput = false;
    public bool isInside = false;
    public bool isTest = false;

    public ServerHttpHandler httpHandler;
    public UIInput inputUser;
    public UILabel labelName;
    public UILabel labelVersion;
    public OWTableView serverTable;
    /// <summary>
    /// Shows the preselected server from loadList, separate from the cells in serverTable.
    /// </summary>
    public ServerCell lastServer;
    /// <summary>
    /// Shown by openQueueDetail while the server makes this client wait, hidden again once entry
    /// succeeds.
    /// </summary>
    public QueueDetail queueDetail;

    public GameObject inputPart;
    public GameObject serverPart;

    public GameObject serverBack;

    /// <summary>
    /// All four start inactive in Start; only the Inner and AppStore channels and the default
    /// branch turn Regbnt and Changbnt back on.
    /// </summary>
    public UnityEngine.GameObject Regbnt;
    public UnityEngine.GameObject RegWind;
    public UnityEngine.GameObject Changbnt;
    public UnityEngine.GameObject EnterWind;

    /// <summary>
    /// _usernameinput and _passwordinput feed EnterGame (login type "2"); _username and _password
    /// feed EnterReg (login type "1").
    /// </summary>
    public UIInput _usernameinput;
    public UIInput _passwordinput;
    public UIInput _username;
    public UIInput _password;

    /// <summary>
    /// Added in Start according to the channel; every later enter, register and queue retry goes
    /// through it.
    /// </summary>
    private LoginLogic loginLogic;
    /// <summary>
    /// Null until loadList runs, so the table delegate methods below rely on the list having loaded
    /// first.
    /// </summary>
    private List<GameServer> serverList;
    private int currentIndex;
    /// <summary>
    /// Set once a server is preselected or picked; enterGame, RegGame and openServerList check it
    /// before acting.
    /// </summary>
    private bool hasChoosedServer;

    //匹配输入的
    private int error_count;
    /// <summary>
    /// Each subscription here is removed in OnDisable, so the handlers fire only while this object
    /// is active.
    /// </summary>
    void OnEnable() {
        Debug.LogWarning(">>>>>>>server ui >>>>OnEnable------------->" + error_count);
        GameData.singleTon().finishConnectionEvent += finishConnection;
        httpHandler.listFinishEvent += loadList;
        httpHandler.enterEvent += enterSucceed;
        httpHandler.waitQueueEvent += waitInQueue;
    }

    void OnDisable() {
        GameData.singleTon().finishConnectionEvent -= finishConnection;
        httpHandler.listFinishEvent -= loadList;
        httpHandler.enterEvent -= enterSucceed;
        httpHandler.waitQueueEvent -= waitInQueue;
    }
    // Use this for initialization
    void Start () {
        Debug.LogWarning(">>>>>>>server ui>>>>>.Start------------->");

        Input.multiTouchEnabled = false;
        labelVersion.text = GameData.singleTon().gameVersion;
        labelName.text = Localization.instance.Get("Login_LoadServerList");
        labelName.color = Color.red;

        RegWind.SetActive(false);
        Regbnt.SetActive(false);
        EnterWind.SetActive(false);
        Changbnt.SetActive(false);

       // Each channel gets its own LoginLogic subclass added to this GameObject; Ios91 and
       // Android91 share LoginLogicFor91, and the default branch uses LoginLogicForSelf like
       // Inner.
       switch(GameData.singleTon().gameChannel) {
        case GameChannel.Inner:
                loginLogic = gameObject.AddComponent<LoginLogicForSelf>();
                Regbnt.SetActive(true);
                Changbnt.SetActive(true);
            break;
            
        case GameChannel.Ios91:
            loginLogic = gameObject.AddComponent<LoginLogicFor91>();
            break;
        
        case GameChannel.Tongbutui:
            loginLogic = gameObject.AddComponent<LoginLogicForTB>();
            break;
        
        case GameChannel.PP:
            loginLogic = gameObject.AddComponent<LoginLogicForPP>();
            break;
        
        case GameChannel.Kuaiyong:
            loginLogic = gameObject.AddComponent<LoginLogicForKuaiYong>();
            break;
        
        case GameChannel.AppStore:
            loginLogic = gameObject.AddComponent<LoginLogicForAppStore>();
                Regbnt.SetActive(true);
                Changbnt.SetActive(true);
            break;
        
        case GameChannel.Android91:
            loginLogic = gameObject.AddComponent<LoginLogicFor91>();
            break;
        
        case GameChannel.AndroidUC:
            loginLogic = gameObject.AddComponent<LoginLogicForUC>();
            break;
        
        case GameChannel.AndroidMM:
            loginLogic = gameObject.AddComponent<LoginLogicForMM>();
            break;
        
        case GameChannel.Android360:
            loginLogic = gameObject.AddComponent<LoginLogicFor360>();
            break;
        
        case GameChannel.WDJ:
            loginLogic = gameObject.AddComponent<LoginLogicForWANGDOUJIA>();
            break;

        case GameChannel.AndroidXIAOMI:
            loginLogic = gameObject.AddComponent<LoginLogicForXiaoMi>();
            break;

        case GameChannel.AndroidANZHI:
            loginLogic = gameObject.AddComponent<LoginLogicForANZHI>();
            break;
        
        case GameChannel.AndroidDANGLE:
            loginLogic = gameObject.AddComponent<LoginLogicForDANGLE>();
            break;

        case GameChannel.AndroidDUOKU:
            loginLogic = gameObject.AddComponent<LoginLogicForDUOKU>();
            break;
        
        case GameChannel.AndroidOppo:
            loginLogic = gameObject.AddComponent<LoginLogicForOPPO>();
            break;
        
        case GameChannel.AndroidMOGO:
            loginLogic = gameObject.AddComponent<LoginLogicForMoGoo>();
            break;
        
        case GameChannel.Android49U:
            loginLogic = gameObject.AddComponent<LoginLogicFor49U>();
            break;
        
        case GameChannel.AndroidBBG:
            loginLogic = gameObject.AddComponent<LoginLogicForBBG>();
            break;
        
        case GameChannel.AndroidGfan:
            loginLogic = gameObject.AddComponent<LoginLogicForGfan>();
            break;

        case GameChannel.Android37wan:
            loginLogic = gameObject.AddComponent<LoginLogicFor37wan>();
            break;

   
        case GameChannel.YYH:
            loginLogic = gameObject.AddComponent<LoginLogicForyyh>();
            break;

        
        case GameChannel.Android7725:
            loginLogic = gameObject.AddComponent<LoginLogicFor7725>();
            break;
        
        case GameChannel.AndroidHW:
            loginLogic = gameObject.AddComponent<LoginLogicForHW>();
            break;
        
        case GameChannel.A6637:
            loginLogic = gameObject.AddComponent<LoginLogicFor6399>();
            break;

        case GameChannel.GinLi:
            loginLogic = gameObject.AddComponent<LoginLogicForJL>();
            break;

        case GameChannel.PPS:
            loginLogic = gameObject.AddComponent<LoginLogicForPPS>();
            break;
        
        case GameChannel.Umi:
            loginLogic = gameObject.AddComponent<LoginLogicForUmi>();
            break;

        //新加枯牌
        case GameChannel.kupai:
            loginLogic = gameObject.AddComponent<LoginLogicForkupai>();
            break;
        case GameChannel.lenovo:
            loginLogic = gameObject.AddComponent<LoginLogicForlenovo>();
            break;
        case GameChannel.HTC:
            loginLogic = gameObject.AddComponent<LoginLogicForHTC>();
            break;
        case GameChannel.soha:
            loginLogic = gameObject.AddComponent<LoginLogicForsoha>();
            break;
        case GameChannel.caimi:
            loginLogic = gameObject.AddComponent<LoginLogicForcaimi>();
            break;

        case GameChannel.Android7K7K:
            loginLogic = gameObject.AddComponent<LoginLogicFor7K7K>();
            break;
            //新加枯牌

            //新官方渠道
        case GameChannel.AndroidAF:
            loginLogic = gameObject.AddComponent<LoginLogicForAnFan>();
            break;

        case GameChannel.AndroidMMY:
            loginLogic = gameObject.AddComponent<LoginLogicForMuMaYi>();
            break;

        case GameChannel.AndroidMZW:
            loginLogic = gameObject.AddComponent<LoginLogicForMZW>();
            break;
            //新官方渠道

        default:
            loginLogic = gameObject.AddComponent<LoginLogicForSelf>();
                Regbnt.SetActive(true);
                Changbnt.SetActive(true);
            break;
        }
        // Every branch above assigns loginLogic before this call; the login logic gets this screen
        // as its argument.
        loginLogic.startLogin(this);
    }

    void loadList() {
        Debugger.print("ui start load list !!!!!!!!!!!!!!!!!!!!!!!!!uiuiuiuiuiuiuiuiuiui");
        serverList = GameData.singleTon().serverListData.gameServers;
        // hideServerList runs when the table finishes loading, so the list starts closed until
        // openServerList shows it.
        serverTable.onDataLoadFinish += hideServerList;
        serverTable.setDelegate(this);
        serverTable.reloadData(); 
        
        // The key is the username followed by "LastServerID", the same key enterSucceed writes; -1
        // comes back when nothing is stored.
        int lastServerID = PlayerPrefs.GetInt(GameData.singleTon().username + "LastServerID",-1);
        GameServer gameServer = ServerListData.getGameServerByID(lastServerID);
        // A returned serverID of -1 falls back to the first list entry; an empty list would throw
        // ArgumentOutOfRangeException here.
        if (gameServer.serverID == -1)
        {
            gameServer = serverList[0];
        }
        labelName.text = gameServer.servername;

        // Grey by default; type 1 turns yellow, 2 red and 3 green, the same rule chooseServer
        // uses, so a type-2 server shows red.
        labelName.color = Color.grey;

        if (gameServer.type == 1)
        {
            labelName.color = Color.yellow;
        }
        if (gameServer.type == 2)
        {
            labelName.color = Color.red;
        }
        if (gameServer.type == 3)
        {
            labelName.color = Color.green;
        }
        //将选择的服务器的val存起来
        GameData.singleTon().serverID = gameServer.serverID;
        GameData.singleTon().serverName = gameServer.servername;
        hasChoosedServer = true;
        lastServer.configServerCell(gameServer);
    }

    /// <summary>
    /// Copies the certified address and port into GameData, saves the certified server ID for this
    /// user, and connects; completion reaches finishConnection.
    /// </summary>
    void enterSucceed() {
        PopViewManager.showWaiting(true);
        hideQueueDetail();
        GameData.singleTon().ipAdd = GameData.singleTon().serverCertificationData.ipAdress;
        GameData.singleTon().port = GameData.singleTon().serverCertificationData.port;
        // Saves the certification's server ID, not the one picked in the UI, as the value loadList
        // preselects next time.
        PlayerPrefs.SetInt(GameData.singleTon().username+ "LastServerID", GameData.singleTon().serverCertificationData.serverID);
        GameData.singleTon().connectNetwork();
    }

    void waitInQueue() {
        PopViewManager.showWaiting(false);
        openQueueDetail();
        // Started by name so hideQueueDetail can stop it with StopCoroutine(string), which only
        // stops coroutines started by name.
        StartCoroutine("waitForNextRequest");
    }

    /// <summary>
    /// Waits the seconds given by the last certification reply, then asks the login logic again;
    /// another queue reply restarts this wait through waitInQueue.
    /// </summary>
    IEnumerator waitForNextRequest() {
        yield return new WaitForSeconds(GameData.singleTon().serverCertificationData.nextRequestSeconds);
        loginLogic.requestCertification();
    }

    void finishConnection() {
        Debugger.print("finish connection");
        CommonDataRequester.requestLoginData();
    }

    /// <summary>
    /// Called by a cell's chooseEvent with its index: closes the table, shows the server's name
    /// colored by type, and records the pick in GameData.
    /// </summary>
    void chooseServer(int pIndex) {
        serverTable.gameObject.SetActive(false);
        currentIndex = pIndex;
        labelName.text = serverList[pIndex].servername;

        labelName.color = Color.grey;

        if (serverList[pIndex].type == 1)
        {
            labelName.color = Color.yellow;
        }
        if (serverList[pIndex].type == 2)
        {
            labelName.color = Color.red;
        }
        if (serverList[pIndex].type == 3)
        {
            labelName.color = Color.green;
        }

        GameData.singleTon().serverID = serverList[pIndex].serverID;
        GameData.singleTon().serverName = serverList[pIndex].servername;
        hasChoosedServer = true;
    }

    /// <summary>
    /// Without a chosen server the login logic takes its not-OK path; otherwise it proceeds with
    /// the chosen server.
    /// </summary>
    void enterGame() {
        Debugger.print("enter!!!!");
        if (!hasChoosedServer)
        {
			Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>server uI:enterGame:startEnterWithServerNotOK");
            loginLogic.startEnterWithServerNotOK();
            return;
        }
        loginLogic.startEnterWithServerOK();
    }
    void enterGamechange()
    {
        serverPart.SetActive(false);
        EnterWind.SetActive(false);
    }
    /// <summary>
    /// Login path: hashes the typed password, stores login type "2" with the name and hash in
    /// GameData, and returns to serverPart.
    /// </summary>
    void EnterGame()
    {
        string passwordMd5 = UserMd5(_passwordinput.text);
        GameData.singleTon()._logintype = "2";

        GameData.singleTon()._inputusername = _usernameinput.text;
        GameData.singleTon()._inputpassword = passwordMd5;

        _usernameinput.text = string.Empty;
        _passwordinput.text = string.Empty;
        EnterWind.SetActive(false);
        serverPart.SetActive(true);
        inputPart.SetActive(false);

        RegWind.SetActive(false);


        // Regid, Saveuserdata and startEnterWithServerOK run in this order, after the GameData
        // fields above are set.
        loginLogic.Regid();
        loginLogic.Saveuserdata();
        loginLogic.startEnterWithServerOK();
    }
    void EnterExit()
    {
        _usernameinput.text = string.Empty;
        _passwordinput.text = string.Empty;
        RegWind.SetActive(false);
        EnterWind.SetActive(false);
        serverPart.SetActive(true);
        inputPart.SetActive(false);
    }

    /// <summary>
    /// Opens RegWind in place of serverPart only once a server is chosen; without one it goes to
    /// the login logic's not-OK path.
    /// </summary>
    void RegGame()
    {
        Debug.LogWarning("RegGame");
        if (!hasChoosedServer)
        {
            Debug.LogWarning(">>>>>>>>>>>>>>>>>>>>>server uI::startEnterWithServerNotOK");
            loginLogic.startEnterWithServerNotOK();
            
        }
        else
        {
            serverPart.SetActive(false);
            RegWind.SetActive(true);
            return;
        }

    }
    /// <summary>
    /// Registration path: both fields must be non-empty and pass checkInput; then login type "1" is
    /// stored and the same three login-logic calls as EnterGame run.
    /// </summary>
    void EnterReg()
    {
        // Empty fields are rejected first, which also keeps checkInput from seeing an empty
        // string.
        if (_username.text.Length > 0 && _password.text.Length > 0)
        {
            if (checkInput(_username.text))
            {
                if (checkInput(_password.text))
                {
                    string passwordMd5 = UserMd5(_password.text);
                    GameData.singleTon()._logintype = "1";

                    GameData.singleTon()._inputusername = _username.text;
                    GameData.singleTon()._inputpassword = passwordMd5;

                    serverPart.SetActive(true);
                    inputPart.SetActive(false);

                    RegWind.SetActive(false);

                    loginLogic.Regid();
                    loginLogic.Saveuserdata();
                    loginLogic.startEnterWithServerOK();
                }
                else
                {
                    PopViewManager.showError(true, "账户和密码必须为0~9、a~z或A~Z的任意组合", false);
                    return;
                }
            }
            else
            {
                PopViewManager.showError(true, "账户和密码必须为0~9、a~z或A~Z的任意组合", false);
                return;
            }
        }
        else
        {
            PopViewManager.showError(true, "账户名和密码不能为空", false);
            return;            
        }
    }
    void ExitRge()
    {
        _username.text = string.Empty;
        _password.text = string.Empty;
        serverPart.SetActive(true);
        inputPart.SetActive(false);
        RegWind.SetActive(false);
    }
    //匹配输入的
    bool checkInput(string pInput)
    {

        // Accepts only ASCII digits and letters. error_count is a field, but each allowed
        // character resets it to 0, so a non-empty input's result depends on that input alone; an
        // empty string returns whatever the previous call left.
        for (int i = 0; i < pInput.Length; i++)
        {
            string character = pInput.Substring(i, 1);
            string allowed = "0,1,2,3,4,5,6,7,8,9,A,B,C,D,E,F,G,H,I,J,K,L,M,N,O,P,Q,R,S,T,U,V,W,X,Y,Z,a,b,c,d,e,f,g,h,i,j,k,l,m,n,o,p,q,r,s,t,u,v,w,x,y,z";
            string[] allowedChars = allowed.Split(',');
            for (int j = 0; j < allowedChars.Length; j++)
            {
                // Each mismatch before a match adds one; for example "b" matches at position 37
                // after 37 mismatches, and the count drops to 0 on the match.
                if (character != allowedChars[j])
                    error_count++;
                else
                {
                    error_count = 0;
                    break;
                }
            }
            // A character with no match leaves the count at 62 or more, which stops the scan at
            // that character.
            if (error_count > 0)
                break;

        }
        
        if (error_count > 0) 
        {
            return false;
        }

        return true;
    }
    //匹配输入的

    public string GetMD5Hash(string input)
    {
        System.Security.Cryptography.MD5 md5Hasher = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] data = md5Hasher.ComputeHash(System.Text.Encoding.Default.GetBytes(input));
        char[] chars = new char[data.Length];
        System.Array.Copy(data, chars, data.Length);
        return (new string(chars));

    }
    /// <summary>
    /// 进行md5加密
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    private static string UserMd5(string str)
    {
        // Hashes the UTF-8 bytes with MD5 and appends each byte as uppercase hex without padding,
        // so 0x0A gives "A" and 0xFE gives "FE"; the result is 16 to 32 characters.
        string pwd = "";
        System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();//实例化一个md5对像
        // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
        byte[] hash = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(str));
        for (int i = 0; i < hash.Length; i++)
        {
            // 把字节类型的数据直接进行匹配XX格式（01,FE等）
            pwd = pwd + hash[i].ToString("X");

        }

        return pwd;
    }

    //queue功能

    public void openQueueDetail() {
        queueDetail.gameObject.SetActive(true);
        queueDetail.configQueueDetail();
    }

    public void hideQueueDetail() {
        // Stops a pending retry from waitInQueue so no certification request fires after the queue
        // view closes.
        StopCoroutine("waitForNextRequest");
        queueDetail.gameObject.SetActive(false);
    }

    //queue功能
    //openserverlist

    void openServerList() {
        // Does nothing until a server is preselected or chosen, which also keeps the table from
        // opening before serverList is set.
        if (!hasChoosedServer)
            return;
        serverTable.gameObject.SetActive(true);
        serverTable.transform.localPosition = new Vector3(-250, 120, -50);

        serverBack.SetActive(true);
    }

    void hideServerList() {
        Debugger.print("DebugLogServerLocation");
        serverTable.transform.localPosition = new Vector3(10000, 10000, -50);
        serverTable.gameObject.SetActive(false);
    }

    #region OWTableViewDelegate implementation
    public int numberOfCellInTableView(UITable table) {
        return serverList.Count; 
    }
    
    public OWTableViewCell configCellAtIndex(UITable table, int index) {
        // Each cell is a fresh instance of the ServerCell prefab loaded from Resources and
        // parented under the table.
        ServerCell cell = NGUITools.AddChild(table.gameObject, Resources.Load("View_UI/View_Login/ServerCell") as GameObject).GetComponent<ServerCell>();
        cell.configServerCell(serverList[index]);
        // A cell tap calls chooseServer with that cell's index into serverList.
        cell.chooseEvent += chooseServer;
        return cell;
    }

    #endregion
}
