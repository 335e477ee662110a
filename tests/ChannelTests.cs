using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Sign-in and purchase through the channel SDKs: NdCP, SDK49, the bridges and the activity stand-in.</summary>
[Collection("game")]
public class ChannelTests
{
    static int[] count(bool pBuy = false)
    {
        int[] tCount = { 0 };
        if (pBuy) NdCP.Instance.BuyFinishEvent += m => tCount[0]++;
        else NdCP.Instance.LoginFinishEvent += m => tCount[0]++;
        return tCount;
    }

    // What NdCP's sign-in, init and logout events hold: an old login scene's handler leaves them.
    static int handlers()
    {
        return new[] { "LoginFinishEvent", "InitFinishEvent", "LogoutCallback" }.Sum(n =>
            ((Delegate)typeof(NdCP).GetField(n, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(NdCP.Instance))?.GetInvocationList().Length ?? 0);
    }

    static void send(string pObject, string pMethod, string pMessage)
    {
        UnityPlayer.UnitySendMessage(pObject, pMethod, pMessage);
        Engine.runUntilIdle();
    }

    static string certificationUrl()
    {
        return ((WWW)typeof(ServerHttpHandler).GetField("request", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Host.serverUI.httpHandler)).url;
    }

    // The SDK's account signs in (enterGame before the list signs in again), gets the list and enters with its session.
    [Theory]
    [InlineData(GameChannel.AndroidHW, "inner.do")]
    [InlineData(GameChannel.GinLi, "inner.do")]
    [InlineData(GameChannel.AndroidOppo, "inner.do")]
    [InlineData(GameChannel.AndroidMZW, "inner.do")]
    [InlineData(GameChannel.soha, "inner.do")]
    [InlineData(GameChannel.YYH, "inner.do")]
    [InlineData(GameChannel.WDJ, "inner.do")]
    [InlineData(GameChannel.AndroidMM, "inner.do")]
    [InlineData(GameChannel.AndroidMMY, "inner.do")]
    [InlineData(GameChannel.AndroidMOGO, "inner.do")]
    [InlineData(GameChannel.Kuaiyong, "kuaiyong.do")]
    [InlineData(GameChannel.PP, "pp.do")]
    [InlineData(GameChannel.Android360, "inner.do")]
    public void channelSignsInWithTheSdkAccountAndEnters(GameChannel pChannel, string pAction)
    {
        Host.startLogin(pChannel);
        for (int i = 0; i < 2 && GameData.singleTon().serverListData == null; i++) Host.click("enterGame");
        Assert.Contains("Login()", Host.activity.calls);
        Assert.Equal(Host.activity.account, GameData.singleTon().username);
        Assert.Equal(Host.activity.account, SdkActivity.tokens[SDK49.TOKEN]);
        Host.click("enterGame");
        Assert.True(Host.inGame(Host.activity.account));
        Assert.EndsWith("/AuthServer/" + pAction + "?", certificationUrl());
        Assert.Equal(pChannel == GameChannel.AndroidMOGO, Host.activity.calls.Contains("SendCpSid(101)"));
    }

    // KuaiYong and PP ask for the list only on result 1.
    [Theory]
    [InlineData(GameChannel.Kuaiyong)]
    [InlineData(GameChannel.PP)]
    public void kuaiyongAndPPAskForNoListOnAFailedResult(GameChannel pChannel)
    {
        Host.startLogin(pChannel);
        LoginLogic tLogic = Host.serverUI.GetComponent<LoginLogic>();
        MethodInfo tEvent = tLogic.GetType().GetMethod("OtherLoginEvent", BindingFlags.NonPublic | BindingFlags.Instance);
        GameData.singleTon().serverListData = null;
        tEvent.Invoke(tLogic, new object[] { NdCP.StringToHashtable("result=0") });
        Engine.runUntilIdle();
        Assert.Null(GameData.singleTon().serverListData);
        tEvent.Invoke(tLogic, new object[] { NdCP.StringToHashtable("result=1") });
        Engine.runUntilIdle();
        Assert.NotNull(GameData.singleTon().serverListData);
    }

    // The SDK's logout leaves the game and builds the login scene again with no session held; the next sign-in enters anew.
    [Fact]
    public void logoutBuildsTheLoginSceneAgain()
    {
        Host.startLogin(GameChannel.AndroidMM);
        Host.click("enterGame");
        Host.click("enterGame");
        Assert.True(Host.inGame(Host.activity.account));
        ServerUI tOld = Host.serverUI;
        int tHandlers = handlers();
        Host.activity.logout();
        Engine.runUntilIdle();
        Assert.False(tOld);
        Assert.Equal(tHandlers, handlers());
        Assert.True(Host.serverUI);
        Assert.Null(GameObject.Find("GameDataNetwork"));
        Assert.Equal(string.Empty, SDK49.UID + SDK49.TOKEN);
        Host.click("enterGame");
        Host.click("enterGame");
        Assert.True(Engine.runUntil(() => GameObject.Find("GameDataNetwork") != null));
        Assert.Equal(Host.activity.account, SdkActivity.tokens[SDK49.TOKEN]);
    }

    // MGJSdk: init success reaches NdCP's init finish and sign-in its login finish, the user name is kept, only a paid purchase reaches BuyFinish.
    [Fact]
    public void mgjSdkCallbacks()
    {
        Host.reset();
        new GameObject("MGJSdk").AddComponent<MGJSdk>();
        int[] tLogins = count(), tBuys = count(true), tInits = { 0 };
        NdCP.Instance.InitFinishEvent += m => tInits[0]++;
        send("MGJSdk", "InitCallBackSuccess", "ok");
        Assert.Equal(1, tInits[0]);
        Assert.Equal(0, tLogins[0]);
        send("MGJSdk", "onUserLoginSuccess", "ok");
        Assert.Equal(1, tLogins[0]);
        Assert.True(MGJSdk.isLogin);
        send("MGJSdk", "userNameCallBack", "m77|tom");
        Assert.Equal("m77", MGJSdk.mid);
        Assert.Equal("tom", MGJSdk.username);
        send("MGJSdk", "PayCallBack", "back");
        send("MGJSdk", "PayCallBack", "fail");
        Assert.Equal(0, tBuys[0]);
        send("MGJSdk", "PayCallBack", "success");
        Assert.Equal(1, tBuys[0]);
    }

    // MZWSDK: only a token the SDK issued passes the check, giving the account and NdCP's login finish; a refused one leaves no account.
    [Fact]
    public void mzwSdkChecksTheToken()
    {
        Host.reset();
        NdCP.Instance.Login();
        Engine.runUntilIdle();
        new GameObject("MZWSDK").AddComponent<MZWSDK>();
        int[] tLogins = count();
        MZWSDK.Token = MZWSDK.UID = null;
        send("MZWSDK", "onLoginResult", "Failed");
        Assert.Null(MZWSDK.Token);
        send("MZWSDK", "onLoginResult", "bad" + SDK49.TOKEN);
        Assert.Equal(0, tLogins[0]);
        Assert.Equal(string.Empty, MZWSDK.UID);
        send("MZWSDK", "onLoginResult", SDK49.TOKEN);
        Assert.Equal(Host.activity.account, MZWSDK.UID);
        Assert.Equal(1, tLogins[0]);
    }

    // NaNaNaWan: InitRegister loads the login scene; both callbacks set UID and reach NdCP's login finish.
    [Fact]
    public void naNaNaWanCallbacks()
    {
        Host.reset();
        Host.serverUI = null;
        new GameObject("NaNaNaWan").AddComponent<NaNaNaWan>();
        int[] tLogins = count();
        send("NaNaNaWan", "InitRegister", "n1");
        Assert.True(Host.serverUI);
        Assert.Equal("n1", NaNaNaWan.UID);
        Assert.Equal(1, tLogins[0]);
        new GameObject("NaNaNaWan").AddComponent<NaNaNaWan>();
        send("NaNaNaWan", "LoginRegister", "n2");
        Assert.Equal("n2", NaNaNaWan.UID);
        Assert.Equal(2, tLogins[0]);
    }

    // PeasSDK: a LOGIN SUCCESS takes uid and token from its JSON and reaches NdCP's login finish; CANCEL and FAIL don't.
    [Fact]
    public void peasSdkCallbacks()
    {
        Host.reset();
        new GameObject("PeasSDK").AddComponent<PeasSDK>();
        int[] tLogins = count();
        send("PeasSDK", "onWDJCallback", "LOGIN|CANCEL");
        send("PeasSDK", "onWDJCallback", "LOGIN|FAIL");
        Assert.Equal(0, tLogins[0]);
        send("PeasSDK", "onWDJCallback", "LOGIN|SUCCESS|{\"uid\":4242,\"token\":\"tk9\"}");
        Assert.Equal("4242", PeasSDK.UID);
        Assert.Equal("tk9", PeasSDK.token);
        Assert.Equal(1, tLogins[0]);
    }

    // The bridges' calls out reach the activity.
    [Fact]
    public void bridgesCallTheActivity()
    {
        Host.reset();
        MGJSdk.Instance.Login();
        MZWSDK.Instance.pay("ext", 600, "desc", "p1", "gold");
        NaNaNaWan.Instance.login();
        PeasSDK.Instance.Logout();
        Assert.Equal(new[] { "Login()", "pay(ext,600,desc,p1,gold)", "login()", "Logout()" }, Host.activity.calls);
    }
}
