// Stands in for the game's auth server (HTTP): start, server list, certification (inner/pp/kuaiyong) and the MZW token check.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using LitJson;

public class AuthServer
{
    public int port;
    public int gamePort;

    private HttpListener listener;
    private JsonData servers;
    private Dictionary<string, string> accounts = new Dictionary<string, string>();
    private Dictionary<int, List<string>> queues = new Dictionary<int, List<string>>();

    public AuthServer(JsonData pData, int pPort = 8087, int pGamePort = 8088)
    {
        port = pPort;
        gamePort = pGamePort;
        foreach (JsonData tAccount in pData["accounts"])
            accounts[(string)tAccount["name"]] = (string)tAccount["password"];
        servers = JsonMapper.ToObject(pData["servers"].ToJson());
        foreach (JsonData tServer in servers)
        {
            tServer["ipAddress"] = "127.0.0.1";
            tServer["port"] = port;
        }
    }

    #region listener
    public void start()
    {
        listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(loop) { IsBackground = true }.Start();
    }

    public void stop()
    {
        listener.Close();
    }

    void loop()
    {
        while (true)
        {
            HttpListenerContext tContext;
            try { tContext = listener.GetContext(); } catch (Exception) { return; }
            try
            {
                string tReply = answer(tContext.Request.Url.AbsolutePath, readFields(tContext.Request));
                byte[] tBytes = Encoding.UTF8.GetBytes(tReply ?? "not found");
                tContext.Response.StatusCode = tReply == null ? 404 : 200;
                tContext.Response.ContentType = "text/plain; charset=utf-8";
                tContext.Response.ContentLength64 = tBytes.Length;
                tContext.Response.OutputStream.Write(tBytes, 0, tBytes.Length);
                tContext.Response.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("AuthServer: " + e.Message);
                tContext.Response.Abort();
            }
        }
    }

    static NameValueCollection readFields(HttpListenerRequest pRequest)
    {
        NameValueCollection tFields = HttpUtility.ParseQueryString(pRequest.Url.Query);
        if (!pRequest.HasEntityBody)
            return tFields;
        using (StreamReader tReader = new StreamReader(pRequest.InputStream, Encoding.UTF8))
        {
            NameValueCollection tBody = HttpUtility.ParseQueryString(tReader.ReadToEnd());
            foreach (string tKey in tBody)
                tFields[tKey] = tBody[tKey];
        }
        return tFields;
    }

    static string get(NameValueCollection pFields, string pKey)
    {
        return pFields[pKey] ?? "";
    }
    #endregion

    #region actions
    string answer(string pPath, NameValueCollection pFields)
    {
        switch (pPath)
        {
            case "/AuthServer/start.do": return reply(1).ToJson();
            case "/AuthServer/server.do": return serverList(pFields);
            case "/AuthServer/inner.do": return inner(pFields);
            case "/AuthServer/pp.do": return session(pFields, "token");
            case "/AuthServer/kuaiyong.do": return session(pFields, "tokenKey");
            case "/PaymentServer/AuthForMZ.jsp":
                string tAccount;
                return SdkActivity.tokens.TryGetValue(get(pFields, "Token"), out tAccount) ? tAccount : "fail";
        }
        return null;
    }

    string serverList(NameValueCollection pFields)
    {
        if (get(pFields, "digitalId") == "")
            return error(4, "账号不能为空");
        JsonData tReply = reply(1);
        tReply["gameServers"] = servers;
        return tReply.ToJson();
    }

    string inner(NameValueCollection pFields)
    {
        string tName = get(pFields, "digitalId");
        string tPassword = get(pFields, "password");
        string tType = get(pFields, "logintype");
        string tChannel = get(pFields, "channel");
        string tHash;
        if (tName == "")
            return error(4, "账号不能为空");
        if (tType == "1")
        {
            if (tPassword == "")
                return error(3, "账号和密码不能为空");
            return accounts.ContainsKey(tName) ? error(3, "该账号已被注册") : certify(pFields, tName, tPassword);
        }
        if (tType == "2")
        {
            if (!accounts.TryGetValue(tName, out tHash))
                return error(4, "账号不存在");
            return tHash != tPassword ? error(4, "密码错误") : certify(pFields, null, null);
        }
        if (tChannel == "" || tChannel == "Inner" || tChannel == "AppStore")
            return certify(pFields, null, null);
        return session(pFields, "sessionStr");
    }

    string session(NameValueCollection pFields, string pTokenKey)
    {
        string tAccount;
        if (!SdkActivity.tokens.TryGetValue(get(pFields, pTokenKey), out tAccount) || tAccount != get(pFields, "digitalId"))
            return error(5, "登录会话无效，请重新登录");
        return certify(pFields, null, null);
    }

    // a full server (type 2) queues an account's first certification; a new account is kept only once admitted
    string certify(NameValueCollection pFields, string pNewName, string pNewHash)
    {
        string tName = get(pFields, "digitalId");
        int tID;
        int.TryParse(get(pFields, "serverId"), out tID);
        JsonData tServer = null;
        foreach (JsonData t in servers)
            if ((int)t["serverID"] == tID)
                tServer = t;
        if (tServer == null)
            return error(6, "服务器不存在");
        if ((int)tServer["type"] == 0 || !(bool)tServer["accessible"])
            return error(6, "服务器维护中，请稍后再试");
        if ((int)tServer["type"] == 2)
        {
            List<string> tQueue;
            if (!queues.TryGetValue(tID, out tQueue))
                queues[tID] = tQueue = new List<string>();
            if (!tQueue.Contains(tName))
            {
                tQueue.Add(tName);
                JsonData tWait = reply(2);
                tWait["position"] = tQueue.Count;
                tWait["waitSeconds"] = tQueue.Count * 5;
                tWait["nextRequestSeconds"] = 1;
                return tWait.ToJson();
            }
            tQueue.Remove(tName);
        }
        if (pNewName != null)
            accounts[pNewName] = pNewHash;
        JsonData tReply = reply(1);
        tReply["ipAdress"] = "127.0.0.1";
        tReply["port"] = gamePort;
        tReply["serverID"] = tID;
        return tReply.ToJson();
    }

    static JsonData reply(int pCode)
    {
        JsonData tReply = new JsonData();
        tReply["codeState"] = pCode;
        return tReply;
    }

    static string error(int pCode, string pMessage)
    {
        JsonData tReply = reply(pCode);
        tReply["errorMsg"] = pMessage;
        return tReply.ToJson();
    }
    #endregion
}
