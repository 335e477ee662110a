using UnityEngine;
using Xunit;

/// <summary>The login scene with the game's own accounts (GameChannel.Inner).</summary>
[Collection("game")]
public class LoginTests
{
    /// <summary>
    /// Looks the field up by name on ServerUI and sets its UIInput text. A name that ServerUI has
    /// no public field for makes GetField return null, so the call throws.
    /// </summary>
    static void type(string pField, string pText)
    {
        ((UIInput)typeof(ServerUI).GetField(pField).GetValue(Host.serverUI)).text = pText;
    }

    /// <summary>
    /// Host.click runs frames until idle after each message, so the form has opened before the
    /// fields are typed, and is confirmed only after both are set.
    /// </summary>
    static void register(string pName, string pPassword)
    {
        Host.click("RegGame");
        type("_username", pName);
        type("_password", pPassword);
        Host.click("EnterReg");
    }

    [Fact]
    public void startShowsTheListAndTheLastServerEntered()
    {
        Host.startLogin();
        Assert.True(Host.serverUI.Regbnt.activeSelf && Host.serverUI.Changbnt.activeSelf);
        Assert.Equal(4, Host.serverUI.serverTable.table.transform.childCount);
        // With no saved server, the first server in the list is shown, in green.
        Assert.Equal("一区 青龙", Host.serverUI.labelName.text);
        Assert.Equal(Color.green, Host.serverUI.labelName.color);
        Assert.Equal(Device.UUID, GameData.singleTon().username);

        // The last server is saved under a key made from the device's UUID, so setting it to 3
        // before reloading makes the scene show server 3, in yellow.
        PlayerPrefs.SetInt(Device.UUID + "LastServerID", 3);
        Application.LoadLevel("ChooseServer");
        Engine.runUntilIdle();
        Assert.Equal("三区 朱雀", Host.serverUI.labelName.text);
        Assert.Equal(Color.yellow, Host.serverUI.labelName.color);
    }

    [Fact]
    public void registerEntersAndTheNextStartLogsInWithTheRememberedAccount()
    {
        Host.startLogin();
        string tName = "u" + System.Guid.NewGuid().ToString("N").Substring(0, 8);
        register(tName, "pw123");
        Assert.True(Host.inGame(tName));
        Assert.Equal("1", GameData.singleTon()._logintype);

        // Host.reset points PlayerPrefs at a new temp file, so the old path is put back to keep
        // the remembered account.
        string tPrefs = PlayerPrefs.filePath;
        Host.reset();
        PlayerPrefs.filePath = tPrefs;
        Application.LoadLevel("ChooseServer");
        Engine.runUntilIdle();
        Assert.Equal(tName, GameData.singleTon().username);
        // The remembered account gives login type "2", while the registration above gave "1".
        Assert.Equal("2", GameData.singleTon()._logintype);
        Host.click("enterGame");
        Assert.True(Host.inGame(tName));
    }

    [Fact]
    public void registerChecksTheFieldsAndTheServerRefusesATakenName()
    {
        Host.startLogin();
        register("", "pw");
        Assert.Equal("账户名和密码不能为空", Host.popup);
        register("bad name", "pw");
        Assert.Equal("账户和密码必须为0~9、a~z或A~Z的任意组合", Host.popup);
        register("player01", "pw123");
        Assert.Equal("该账号已被注册", Host.popup);
        Assert.True(string.IsNullOrEmpty(GameData.singleTon().playerData.playerName));
    }

    [Fact]
    public void logInWithAPasswordAndAWrongOneIsRefused()
    {
        Host.startLogin();
        // Signing in uses different fields (_usernameinput, _passwordinput) from the register form
        // (_username, _password).
        type("_usernameinput", "player01");
        type("_passwordinput", "wrong");
        Host.click("EnterGame");
        Assert.Equal("密码错误", Host.popup);

        type("_usernameinput", "player01");
        type("_passwordinput", "123456");
        Host.click("EnterGame");
        Assert.Equal("2", GameData.singleTon()._logintype);
        Assert.True(Host.inGame("player01"));
    }

    [Fact]
    public void chooseAServerFromTheList()
    {
        Host.startLogin();
        Host.click("openServerList");
        Assert.True(Host.serverUI.serverTable.gameObject.activeSelf);
        // The third entry in the list is server ID 3.
        Host.serverUI.serverTable.table.transform.GetChild(2).gameObject.SendMessage("choose");
        Assert.False(Host.serverUI.serverTable.gameObject.activeSelf);
        Assert.Equal("三区 朱雀", Host.serverUI.labelName.text);
        Assert.Equal(Color.yellow, Host.serverUI.labelName.color);
        Assert.Equal(3, GameData.singleTon().serverID);
    }

    [Fact]
    public void enterRemembersTheServerAndLoadsThePlayer()
    {
        Host.startLogin();
        Host.click("enterGame");
        Assert.True(Host.inGame(Device.UUID));
        Assert.Equal(1, PlayerPrefs.GetInt(Device.UUID + "LastServerID"));
        Assert.NotNull(GameData.singleTon().skillPrototype);
    }

    [Fact]
    public void aFullServerQueuesThenLetsThePlayerIn()
    {
        Host.startLogin();
        // The second entry is a server that queues; the test expects queue position 1 and then
        // entry into the game.
        Host.serverUI.serverTable.table.transform.GetChild(1).gameObject.SendMessage("choose");
        Host.serverUI.SendMessage("enterGame");
        Assert.True(Engine.runUntil(() => Host.serverUI.queueDetail.gameObject.activeSelf));
        Assert.Equal(string.Format(Localization.instance.Get("Login_QueuePosition"), 1), Host.serverUI.queueDetail.labelPosition.text);
        Assert.True(Host.inGame(Device.UUID));
        Assert.False(Host.serverUI.queueDetail.gameObject.activeSelf);
    }

    [Fact]
    public void enterBeforeTheListAsksToWait()
    {
        Host.reset();
        Application.LoadLevel("ChooseServer");
        // A single frame, rather than running until idle, leaves the server list not yet arrived.
        Engine.runFrame();
        Host.serverUI.SendMessage("enterGame");
        Assert.Equal(Localization.instance.Get("Login_WaitForServerList"), Host.popup);
    }
}
