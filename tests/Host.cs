// The test host: does Unity's part, as example/ does, against the server stand-in started once.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<ServerFixture> { }

public class ServerFixture : IDisposable
{
    readonly GameServerStub server = GameServerStub.start();
    public void Dispose() { server.stop(); }
}

public static class Host
{
    public static SdkActivity activity;
    public static ServerUI serverUI;

    /// <summary>A fresh player start: no objects, no GameData, empty PlayerPrefs, a new SDK activity.</summary>
    public static void reset(GameChannel pChannel = GameChannel.Inner)
    {
        Engine.reset();
        typeof(GameData).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        PlayerPrefs.filePath = Path.Combine(Path.GetTempPath(), "prefs" + Guid.NewGuid().ToString("N") + ".json");
        activity = new SdkActivity("sdk" + Guid.NewGuid().ToString("N").Substring(0, 8));
        AndroidJavaClass.currentActivity = activity;
        SDK49.islogin = false;
        SDK49.UID = SDK49.TOKEN = string.Empty;
        GameData.singleTon().gameChannel = pChannel;
        Engine.registerScene("ChooseServer", () => serverUI = Program.buildLoginScene());
    }

    public static void startLogin(GameChannel pChannel = GameChannel.Inner)
    {
        reset(pChannel);
        Application.LoadLevel("ChooseServer");
        Engine.runUntilIdle();
    }

    /// <summary>A button message to ServerUI (or a value typed first), then frames until idle.</summary>
    public static void click(string pMessage)
    {
        serverUI.SendMessage(pMessage);
        Engine.runUntilIdle();
    }

    public static bool inGame(string pName)
    {
        return Engine.runUntil(() => GameData.singleTon().playerData.playerName == pName);
    }

    public static string popup { get { return PopViewManager.errorView == null ? null : PopViewManager.errorView.labelMessage.text; } }

    /// <summary>Signs a new player in as finishConnection does, for the screens.</summary>
    public static string login()
    {
        reset();
        string tName = "p" + Guid.NewGuid().ToString("N").Substring(0, 10);
        GameData tData = GameData.singleTon();
        tData.username = tName;
        tData.ipAdd = "127.0.0.1";
        tData.port = 8088;
        tData.finishConnectionEvent += CommonDataRequester.requestLoginData;
        tData.connectNetwork();
        Assert.True(inGame(tName));
        return tName;
    }

    /// <summary>A top-level view as its prefab would be: built inactive, fields filled by the
    /// caller and the placeholder rule, then activated.</summary>
    public static T view<T>(Action<T> pWire = null) where T : Component
    {
        GameObject tGo = new GameObject(typeof(T).Name);
        tGo.SetActive(false);
        T tView = tGo.AddComponent<T>();
        if (pWire != null) pWire(tView);
        Engine.fill(tView);
        tGo.SetActive(true);
        return tView;
    }

    /// <summary>The latest pop-up under the UI root that carries T.</summary>
    public static T pop<T>() where T : Component
    {
        return PopViewManager.uiRoot.transform.Cast<Transform>().Select(t => t.GetComponent<T>()).LastOrDefault(c => c != null);
    }

    public static void chooseTab(TabView pTabs, int pIndex) { pTabs.SendMessage("chooseTab", pTabs.tabs[pIndex]); }

    public static GameObject[] objects(int pCount)
    {
        GameObject[] tObjects = new GameObject[pCount];
        for (int i = 0; i < pCount; i++) tObjects[i] = new GameObject("part" + i);
        return tObjects;
    }
}
