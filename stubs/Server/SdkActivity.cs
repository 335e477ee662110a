// Stands in for the channel SDK's Android activity (UnityPlayer's currentActivity): sign-in and billing answered to SDK49 on "NDCP".
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using UnityEngine;

public class SdkActivity : AndroidJavaObject
{
    public static ConcurrentDictionary<string, string> tokens = new ConcurrentDictionary<string, string>();

    public List<string> calls = new List<string>();
    public string account;
    public bool paid;
    private string token;

    public SdkActivity(string pAccount = "sdk10001")
    {
        account = pAccount;
    }

    /// <summary>
    /// Records each call and answers only Init, Login and PayTopUp; any other method does nothing,
    /// unlike Unity's AndroidJavaObject.Call, which invokes the Java method.
    /// </summary>
    public override void Call(string pMethod, params object[] pArgs)
    {
        calls.Add(pMethod + "(" + string.Join(",", pArgs ?? new object[0]) + ")");
        switch (pMethod)
        {
            case "Init":
                send("onInitFinish", "");
                break;
            case "Login":
                token = Guid.NewGuid().ToString("N");
                tokens[token] = account;
                send("onLoginSuccess", account + "|" + token);
                break;
            case "PayTopUp":
                send("onPayResult", paid && token != null ? "success" : "fail");
                break;
        }
    }

    public void logout()
    {
        string tAccount;
        if (token != null)
            tokens.TryRemove(token, out tAccount);
        token = null;
        send("onLogout", "");
    }

    static void send(string pMethod, string pMessage)
    {
        UnityPlayer.UnitySendMessage("NDCP", pMethod, pMessage);
    }
}
