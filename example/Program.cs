// The start: does Unity's part for the login scene "ChooseServer" against the server stand-in on
// this machine, then plays a player's actions read from standard input, one a line:
//   NAME = text   types into ServerUI's UIInput field NAME (_username, _password, ...)
//   choose N      clicks server cell N of the list
//   logout        the channel SDK signs the player out
//   word          sends that button message to ServerUI (enterGame, openServerList, RegGame, ...)
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
    static ServerUI serverUI;

    public static void Main(string[] pArgs)
    {
        GameServerStub tServer = GameServerStub.start();
        AndroidJavaClass.currentActivity = new SdkActivity();
        Engine.registerScene("ChooseServer", () => buildLoginScene());
        GameData.singleTon().gameChannel = pArgs.Length > 0 ? (GameChannel)Enum.Parse(typeof(GameChannel), pArgs[0]) : GameChannel.Inner;
        Application.LoadLevel("ChooseServer");
        show();

        string tLine;
        while ((tLine = Console.ReadLine()) != null)
        {
            tLine = tLine.Trim();
            if (tLine.Length == 0) continue;
            Console.WriteLine("> " + tLine);
            int tAt = tLine.IndexOf('=');
            if (tAt > 0)
            {
                UIInput tInput = (UIInput)typeof(ServerUI).GetField(tLine.Substring(0, tAt).Trim()).GetValue(serverUI);
                tInput.text = tLine.Substring(tAt + 1).Trim();
            }
            else if (tLine == "logout")
            {
                ((SdkActivity)AndroidJavaClass.currentActivity).logout();
            }
            else if (tLine.StartsWith("choose "))
            {
                serverUI.serverTable.table.transform.GetChild(int.Parse(tLine.Substring(7))).gameObject.SendMessage("choose");
            }
            else
            {
                serverUI.SendMessage(tLine);
            }
            show();
        }
        tServer.stop();
    }

    /// <summary>The login scene: one object holding ServerHttpHandler and ServerUI with the widgets
    /// and parts ServerUI's fields name, built inactive and then activated.</summary>
    public static ServerUI buildLoginScene()
    {
        GameObject tScene = new GameObject("ServerUI");
        tScene.SetActive(false);
        ServerHttpHandler tHandler = tScene.AddComponent<ServerHttpHandler>();
        serverUI = tScene.AddComponent<ServerUI>();
        serverUI.httpHandler = tHandler;
        tHandler.serverui = serverUI;
        Engine.fill(serverUI);
        serverUI.queueDetail.gameObject.SetActive(false);
        tScene.SetActive(true);
        return serverUI;
    }

    static void show()
    {
        string tQueue = null;
        Engine.runUntilIdle(3000, () =>
        {
            if (!serverUI.queueDetail.gameObject.activeInHierarchy || serverUI.queueDetail.labelPosition.text == tQueue) return;
            tQueue = serverUI.queueDetail.labelPosition.text;
            Console.WriteLine("  queue: " + tQueue + " " + serverUI.queueDetail.labelWaitTime.text);
        });
        Console.WriteLine("  server: " + serverUI.labelName.text);
        string[] tParts = { "inputPart", "serverPart", "serverTable", "RegWind", "EnterWind", "Regbnt", "Changbnt" };
        List<string> tOpen = new List<string>();
        foreach (string tPart in tParts)
        {
            object tValue = typeof(ServerUI).GetField(tPart).GetValue(serverUI);
            GameObject tGo = tValue as GameObject ?? ((Component)tValue).gameObject;
            if (tGo.activeInHierarchy) tOpen.Add(tPart);
        }
        Console.WriteLine("  open: " + string.Join(", ", tOpen));
        if (serverUI.serverTable.gameObject.activeInHierarchy)
        {
            int i = 0;
            foreach (Transform tCell in serverUI.serverTable.table.transform)
                Console.WriteLine("    " + i++ + ": " + tCell.GetComponent<ServerCell>().labelName.text + " (" + tCell.GetComponent<ServerCell>().labelType.text + ")");
        }
        if (PopViewManager.waitingView != null && PopViewManager.waitingView.activeInHierarchy) Console.WriteLine("  waiting...");
        if (PopViewManager.errorView != null) Console.WriteLine("  pop-up: " + PopViewManager.errorView.labelMessage.text);
        if (GameObject.Find("GameDataNetwork") != null && !string.IsNullOrEmpty(GameData.singleTon().playerData.playerName))
            Console.WriteLine("  in game: " + GameData.singleTon().playerData.playerName + " LV." + GameData.singleTon().playerData.playerLevel);
    }
}
