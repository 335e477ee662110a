/*
 * Holds the game's shared state in one lazily made instance and runs the game-server connection.
 * connectNetwork starts a background thread that connects, queues a null marker, then queues each
 * received line; a persistent GameDataNetwork object calls handleReplies every frame to drain that
 * queue. The marker raises finishConnectionEvent, and each reply line sets same-named public
 * fields by reflection before raising the handlers registered for its CommandName. Requests go out
 * as one JSON line each through sendRequest, which needs the writer the connection thread creates.
 */
using UnityEngine;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using LitJson;

/// <summary>
/// The game's data and its connection to the game server: one JSON object a line each way. A reply
/// names its CommandName and carries the fields it fills; the events registered for that command
/// are raised on the frame thread.
/// </summary>
public class GameData
{
    private static GameData _instance;

    /// <summary>
    /// The instance is made on first call and never replaced, so its fields outlast scene loads.
    /// </summary>
    public static GameData singleTon()
    {
        if (_instance == null)
        {
            _instance = new GameData();
        }
        return _instance;
    }

    #region Login
    public string username = string.Empty;
    public int serverID;
    public string serverName = string.Empty;
    public string _logintype = string.Empty;
    public string _inputusername = string.Empty;
    public string _inputpassword = string.Empty;
    public GameChannel gameChannel = GameChannel.Inner;
    public GamePlatform gamePlatform = GamePlatform.Android;
    public string gameVersion = "1.0.0";
    /// <summary>
    /// Built once per instance from the device model and OS text, joined by a bar.
    /// </summary>
    public string sysInformation = SystemInfo.deviceModel + "|" + SystemInfo.operatingSystem;
    /// <summary>
    /// ipAdd and port are read by the connection thread, so set them before connectNetwork.
    /// </summary>
    public string ipAdd;
    public int port;
    public ServerListData serverListData;
    public ServerCertificationData serverCertificationData;
    #endregion

    #region Player and screens
    /// <summary>
    /// Only playerData starts filled; the other reply fields stay null until a reply sets them.
    /// </summary>
    public PlayerData playerData = new PlayerData();
    public PlayerSkillData playerSkillData;
    public PlayerMailData playerMailData;
    public MailGetItemData mailGetItemData;
    public ActivitySignInCheckData activitySignInCheckData;
    public ActivityCumulationLoginCheckData activityCumulationLoginCheckData;
    public CumulationLoginPrototype cumulationLoginPrototype;
    public AnnounceBoardData announceBoardData;
    public ItemGoodsData itemGoodsData;
    public GiftGoodsData giftGoodsData;
    public BuyGoodsData buyGoodsData;
    public RechargeData rechargeData;
    public bool isSignIn;
    public bool isShopping;
    public TopMgr currentTopMgr;
    public SoundMgr currentSoundMgr;
    #endregion

    #region Tables
    public ItemPrototype itemPrototype;
    public HeroPrototype heroPrototype;
    public EquipmentPrototype equipmentPrototype;
    public SkillPrototype skillPrototype;
    public PiecePrototype piecePrototype;
    #endregion

    #region Network
    public event EventWithNoArgs finishConnectionEvent;

    private TcpClient client;
    private StreamWriter writer;
    /// <summary>
    /// The connection thread fills this queue and the frame thread drains it; a null entry marks a
    /// finished connect.
    /// </summary>
    private readonly ConcurrentQueue<string> replies = new ConcurrentQueue<string>();
    private readonly Dictionary<CommandName, EventWithNoArgs> events = new Dictionary<CommandName, EventWithNoArgs>();

    public void connectNetwork()
    {
        closeNetwork();
        GameObject tGo = new GameObject("GameDataNetwork");
        // Kept across scene loads so handleReplies keeps running every frame.
        UnityEngine.Object.DontDestroyOnLoad(tGo);
        tGo.AddComponent<GameDataNetwork>();

        TcpClient tClient = new TcpClient();
        // The thread keeps its own reference; closeNetwork closing this client ends the thread's
        // read loop.
        client = tClient;
        new Thread(() =>
        {
            try
            {
                tClient.Connect(ipAdd, port);
                NetworkStream tStream = tClient.GetStream();
                // No byte order mark, so the first line starts with the JSON; AutoFlush sends each
                // line at once.
                writer = new StreamWriter(tStream, new UTF8Encoding(false)) { AutoFlush = true };
                // The writer is ready, so the frame thread can now raise finishConnectionEvent.
                replies.Enqueue(null);
                StreamReader tReader = new StreamReader(tStream, Encoding.UTF8);
                string tLine;
                while ((tLine = tReader.ReadLine()) != null)
                {
                    replies.Enqueue(tLine);
                }
            }
            catch (Exception e)
            {
                // A failed connect also lands here, so no marker is queued and
                // finishConnectionEvent does not fire.
                Debug.LogWarning("game connection closed: " + e.Message);
            }
        }) { IsBackground = true }.Start();
    }

    private void closeNetwork()
    {
        if (client != null)
        {
            client.Close();
            client = null;
            writer = null;
        }
        GameObject tOld = GameObject.Find("GameDataNetwork");
        if (tOld != null)
        {
            UnityEngine.Object.Destroy(tOld);
        }
    }

    /// <summary>
    /// writer is set only just before the ready marker and is null after closeNetwork, so call this
    /// after finishConnectionEvent.
    /// </summary>
    public void sendRequest(CommandName pCommand, JSONObject pValues)
    {
        JsonData tRequest = pValues == null ? JsonMapper.ToObject("{}") : JsonMapper.ToObject(pValues.ToString());
        // Example: requestBuyGoodsData(7, 2) sends one line holding goodsID 7, count 2 and command
        // buyGoodsData; replies name their command under CommandName instead.
        tRequest["command"] = pCommand.ToString();
        Debugger.print("request :: " + tRequest.ToJson());
        writer.WriteLine(tRequest.ToJson());
    }

    /// <summary>
    /// A missing key leaves tEvents null, and null plus pEvent is just pEvent; adding the same
    /// handler twice makes it run twice.
    /// </summary>
    public void registerEvent(CommandName pCommand, EventWithNoArgs pEvent)
    {
        EventWithNoArgs tEvents;
        events.TryGetValue(pCommand, out tEvents);
        events[pCommand] = tEvents + pEvent;
    }

    /// <summary>
    /// Removes one occurrence; once the last is gone the entry stays with a null value, which
    /// handleReplies skips.
    /// </summary>
    public void unregisterEvent(CommandName pCommand, EventWithNoArgs pEvent)
    {
        EventWithNoArgs tEvents;
        if (events.TryGetValue(pCommand, out tEvents))
        {
            events[pCommand] = tEvents - pEvent;
        }
    }

    /// <summary>Runs on the frame thread: the connection's news and the server's replies.</summary>
    public void handleReplies()
    {
        string tLine;
        while (replies.TryDequeue(out tLine))
        {
            if (tLine == null)
            {
                if (finishConnectionEvent != null)
                    finishConnectionEvent();
                continue;
            }
            Debugger.print("reply :: " + tLine);
            JsonData tReply = JsonMapper.ToObject(tLine);
            // Each key naming a public GameData field replaces that whole field with a new object
            // of its type; other keys, CommandName included, are ignored.
            foreach (string tKey in tReply.Keys)
            {
                FieldInfo tField = typeof(GameData).GetField(tKey);
                if (tField != null)
                {
                    // Example: a reply with CommandName buyGoodsData and buyGoodsData holding
                    // leftGold 50 sets a new BuyGoodsData with leftGold 50, then raises the
                    // buyGoodsData handlers.
                    tField.SetValue(this, JsonMapper.ToObject(tReply[tKey].ToJson(), tField.FieldType));
                }
            }
            EventWithNoArgs tEvents;
            // If CommandName holds no member name, Enum.Parse throws; lines still queued wait for
            // the next frame.
            if (events.TryGetValue((CommandName)Enum.Parse(typeof(CommandName), (string)tReply["CommandName"]), out tEvents) && tEvents != null)
            {
                tEvents();
            }
        }
    }

    /// <summary>The channel's logout: leaves the game server and shows the login scene again.</summary>
    public void backToLogin()
    {
        // Closing first also removes the pump object, so queued replies go unhandled until
        // connectNetwork runs again.
        closeNetwork();
        Application.LoadLevel("ChooseServer");
    }
    #endregion
}

/// <summary>Hands the game connection's replies to GameData each frame.</summary>
public class GameDataNetwork : MonoBehaviour
{
    void Update()
    {
        // Runs once per frame, so reply handlers run on Unity's main thread and may touch scene
        // objects.
        GameData.singleTon().handleReplies();
    }
}
