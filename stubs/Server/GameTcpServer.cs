// Stands in for the game's server (TCP part): one JSON object a line each way; answers the game's commands from serverData.json, players kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

public class GameTcpServer
{
    class Player
    {
        public JsonData playerData;
        public JsonData playerSkills;
        public JsonData playerMails;
        public HashSet<long> boughtGifts = new HashSet<long>();
        public HashSet<string> usedCDKeys = new HashSet<string>();
        public List<string> feedbacks = new List<string>();
        public DateTime lastDay;
        public int loginCount;
        public bool canTakeLoginReward;
        public bool signedIn;
    }

    private readonly JsonData data;
    private readonly int port;
    private TcpListener listener;
    private readonly List<TcpClient> clients = new List<TcpClient>();
    private readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
    private readonly object stateLock = new object();
    private long nextPlayerID = 10001;

    public GameTcpServer(JsonData pData, int pPort)
    {
        data = pData;
        port = pPort;
    }

    #region connection
    public void start()
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(acceptLoop) { IsBackground = true }.Start();
    }

    public void stop()
    {
        listener.Stop();
        lock (clients)
        {
            foreach (TcpClient tClient in clients) tClient.Close();
            clients.Clear();
        }
    }

    void acceptLoop()
    {
        while (true)
        {
            TcpClient tClient;
            try { tClient = listener.AcceptTcpClient(); } catch (Exception) { return; }
            lock (clients) clients.Add(tClient);
            new Thread(() => serve(tClient)) { IsBackground = true }.Start();
        }
    }

    void serve(TcpClient pClient)
    {
        Player tPlayer = null;
        try
        {
            NetworkStream tStream = pClient.GetStream();
            StreamReader tReader = new StreamReader(tStream, Encoding.UTF8);
            StreamWriter tWriter = new StreamWriter(tStream, new UTF8Encoding(false)) { AutoFlush = true };
            string tLine;
            while ((tLine = tReader.ReadLine()) != null)
            {
                if (tLine.Trim().Length == 0) continue;
                List<JsonData> tReplies = new List<JsonData>();
                lock (stateLock)
                {
                    JsonData tRequest = JsonMapper.ToObject(tLine);
                    tPlayer = answer((string)tRequest["command"], tRequest, tPlayer, tReplies);
                    foreach (JsonData tReply in tReplies) tWriter.WriteLine(toJson(tReply));
                }
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("game server: connection closed: " + e.Message);
        }
        pClient.Close();
    }
    #endregion

    #region json
    /// <summary>Writes the tree as it is now (JsonData.ToJson() keeps a stale copy once called).</summary>
    static string toJson(JsonData pData)
    {
        JsonWriter tWriter = new JsonWriter();
        pData.ToJson(tWriter);
        return tWriter.ToString();
    }

    static JsonData copy(JsonData pData)
    {
        return JsonMapper.ToObject(toJson(pData));
    }

    static JsonData reply(string pCommand)
    {
        JsonData tReply = new JsonData();
        tReply["CommandName"] = pCommand;
        return tReply;
    }

    static JsonData wrap(string pKey, JsonData pList)
    {
        JsonData tData = new JsonData();
        tData[pKey] = pList;
        return tData;
    }

    static JsonData find(JsonData pList, string pKey, long pValue)
    {
        foreach (JsonData tEntry in pList)
        {
            if ((long)tEntry[pKey] == pValue) return tEntry;
        }
        return null;
    }

    static long number(JsonData pRequest, string pKey)
    {
        return pRequest.ContainsKey(pKey) ? (long)pRequest[pKey] : 0;
    }

    static string text(JsonData pRequest, string pKey)
    {
        return pRequest.ContainsKey(pKey) ? pRequest[pKey].ToString() : string.Empty;
    }
    #endregion

    #region commands
    Player answer(string pCommand, JsonData pRequest, Player pPlayer, List<JsonData> pReplies)
    {
        if (pCommand == "loginData")
        {
            pPlayer = login(text(pRequest, "username"));
            pReplies.Add(loginReply(pPlayer));
            return pPlayer;
        }
        if (pPlayer == null)
        {
            Console.WriteLine("game server: " + pCommand + " before loginData");
            return null;
        }
        JsonData tReply = reply(pCommand);
        JsonData tPlayerData = pPlayer.playerData;
        switch (pCommand)
        {
            case "playerMailData":
                tReply["playerMailData"] = wrap("playerMails", pPlayer.playerMails);
                break;
            case "mailGetItemData":
                JsonData tObtained = new JsonData();
                tObtained.SetJsonType(JsonType.Array);
                JsonData tMail = find(pPlayer.playerMails, "mailID", number(pRequest, "mailID"));
                if (tMail != null && (bool)tMail["hasItem"] && !(bool)tMail["hasTaken"])
                {
                    tMail["hasTaken"] = true;
                    tObtained = tMail["items"];
                }
                tReply["mailGetItemData"] = wrap("message", wrap("obtainItems", tObtained));
                pReplies.Add(tReply);
                tReply = reply("mailNotifyData");
                break;
            case "mailClearData":
                JsonData tKept = new JsonData();
                tKept.SetJsonType(JsonType.Array);
                foreach (JsonData tEntry in pPlayer.playerMails)
                {
                    if ((bool)tEntry["hasItem"] && !(bool)tEntry["hasTaken"]) tKept.Add(tEntry);
                }
                pPlayer.playerMails = tKept;
                tReply = reply("playerMailData");
                tReply["playerMailData"] = wrap("playerMails", tKept);
                break;
            case "ActivityCumulationLoginCheckData":
                JsonData tCheck = new JsonData();
                tCheck["count"] = pPlayer.loginCount;
                tCheck["canTake"] = pPlayer.canTakeLoginReward;
                tReply["activityCumulationLoginCheckData"] = tCheck;
                break;
            case "ActivityCumulationLoginExecuteData":
                JsonData tDay = find(data["cumulationLoginPrototype"]["cumulationLogins"], "count", pPlayer.loginCount);
                if (pPlayer.canTakeLoginReward && tDay != null)
                {
                    pPlayer.canTakeLoginReward = false;
                    tPlayerData["gold"] = (long)tPlayerData["gold"] + number(tDay, "gold");
                    pReplies.Add(playerDataReply(pPlayer));
                }
                break;
            case "activitySignInExecuteData":
                pPlayer.signedIn = true;
                break;
            case "itemGoodsData":
                tReply["itemGoodsData"] = wrap("itemGoods", data["itemGoods"]);
                tReply["giftGoodsData"] = giftGoods(pPlayer);
                break;
            case "giftGoodsData":
                tReply["giftGoodsData"] = giftGoods(pPlayer);
                break;
            case "buyGoodsData":
                buy(pPlayer, (int)number(pRequest, "goodsID"), (int)number(pRequest, "count"));
                JsonData tLeft = new JsonData();
                tLeft["leftGold"] = tPlayerData["gold"];
                tReply["buyGoodsData"] = tLeft;
                break;
            case "RechargeList":
                tReply["rechargeData"] = data["rechargeData"];
                break;
            case "feedBackData":
                pPlayer.feedbacks.Add(text(pRequest, "content"));
                break;
            case "cdKeyData":
                string tKey = text(pRequest, "cdKey");
                foreach (JsonData tCDKey in data["cdKeys"])
                {
                    if ((string)tCDKey["cdKey"] == tKey && pPlayer.usedCDKeys.Add(tKey))
                    {
                        tPlayerData["gold"] = (long)tPlayerData["gold"] + (long)tCDKey["gold"];
                        pReplies.Add(playerDataReply(pPlayer));
                    }
                }
                break;
            case "skillUpgradeData":
                upgradeSkill(pPlayer, number(pRequest, "skillIndex"));
                pReplies.Add(playerDataReply(pPlayer));
                tReply["playerSkillData"] = wrap("playerSkills", pPlayer.playerSkills);
                break;
            default:
                Console.WriteLine("game server: unknown command " + pCommand);
                return pPlayer;
        }
        pReplies.Add(tReply);
        return pPlayer;
    }

    Player login(string pUsername)
    {
        Player tPlayer;
        if (!players.TryGetValue(pUsername, out tPlayer))
        {
            JsonData tTemplate = data["playerTemplate"];
            tPlayer = new Player();
            tPlayer.playerData = copy(tTemplate["playerData"]);
            tPlayer.playerData["playerID"] = nextPlayerID++;
            tPlayer.playerData["playerName"] = pUsername;
            tPlayer.playerSkills = copy(tTemplate["playerSkills"]);
            tPlayer.playerMails = copy(tTemplate["playerMails"]);
            players[pUsername] = tPlayer;
        }
        if (tPlayer.lastDay != DateTime.Today)
        {
            tPlayer.lastDay = DateTime.Today;
            tPlayer.loginCount++;
            tPlayer.canTakeLoginReward = tPlayer.loginCount <= data["cumulationLoginPrototype"]["cumulationLogins"].Count;
            tPlayer.signedIn = false;
        }
        return tPlayer;
    }

    JsonData loginReply(Player pPlayer)
    {
        JsonData tReply = reply("loginData");
        tReply["playerData"] = pPlayer.playerData;
        tReply["playerSkillData"] = wrap("playerSkills", pPlayer.playerSkills);
        foreach (string tTable in new[] { "itemPrototype", "heroPrototype", "equipmentPrototype", "skillPrototype", "piecePrototype", "cumulationLoginPrototype", "announceBoardData" })
        {
            tReply[tTable] = data[tTable];
        }
        JsonData tSignIn = data["signIn"];
        int tCount = pPlayer.signedIn ? 0 : (int)tSignIn["rewardCount"];
        JsonData tRewards = new JsonData();
        tRewards.SetJsonType(JsonType.Array);
        foreach (JsonData tEntry in tSignIn["rewards"])
        {
            JsonData tReward = copy(tEntry);
            tReward["type"] = tRewards.Count < tCount ? 1 : 0;
            tRewards.Add(tReward);
        }
        JsonData tCheck = new JsonData();
        tCheck["rewardCount"] = tCount;
        tCheck["signInRewards"] = tRewards;
        tReply["activitySignInCheckData"] = tCheck;
        return tReply;
    }

    JsonData playerDataReply(Player pPlayer)
    {
        JsonData tReply = reply("playerData");
        tReply["playerData"] = pPlayer.playerData;
        return tReply;
    }

    JsonData giftGoods(Player pPlayer)
    {
        JsonData tGifts = copy(data["giftGoods"]);
        foreach (JsonData tGift in tGifts)
        {
            tGift["alreadyBought"] = pPlayer.boughtGifts.Contains((long)tGift["goodsID"]);
        }
        return wrap("giftGoods", tGifts);
    }

    /// <summary>Spends the gold when the player has enough; a gift is bought once, at its level.</summary>
    void buy(Player pPlayer, int pGoodsID, int pCount)
    {
        JsonData tGoods = find(data["itemGoods"], "goodsID", pGoodsID);
        bool tIsGift = tGoods == null;
        if (tIsGift)
        {
            tGoods = find(data["giftGoods"], "goodsID", pGoodsID);
            pCount = 1;
            if (tGoods == null || pPlayer.boughtGifts.Contains(pGoodsID) || (long)tGoods["level"] > (long)pPlayer.playerData["playerLevel"]) return;
        }
        long tCost = (long)tGoods["currentPrice"] * Math.Max(pCount, 1);
        long tGold = (long)pPlayer.playerData["gold"];
        if (tCost > tGold) return;
        pPlayer.playerData["gold"] = tGold - tCost;
        if (tIsGift) pPlayer.boughtGifts.Add(pGoodsID);
    }

    /// <summary>Up one level, up to 10, spending the SP of the current grade.</summary>
    void upgradeSkill(Player pPlayer, long pSkillIndex)
    {
        JsonData tSkill = find(pPlayer.playerSkills, "skillIndex", pSkillIndex);
        if (tSkill == null) return;
        JsonData tGrades = find(data["skillPrototype"]["skills"], "skillID", (long)tSkill["skillID"])["gradeValues"];
        int tLevel = (int)(long)tSkill["skillLevel"];
        if (tLevel >= 10 || tLevel >= tGrades.Count) return;
        long tCost = (long)tGrades[tLevel]["upgradeNeedSP"];
        long tSP = (long)pPlayer.playerData["skillSpoint"];
        if (tCost > tSP) return;
        pPlayer.playerData["skillSpoint"] = tSP - tCost;
        tSkill["skillLevel"] = tLevel + 1;
    }
    #endregion
}
