/*
 * Runs the settings screen: music and sound toggles, a feedback form, a CD-key form and switchable
 * sub-pages. initView reads the sound manager to set the two on/off signs and their labels, and
 * each toggle flips its sign and then writes the new state back to the manager. choosePart swaps
 * the main panel for one entry of parts, and returnToMain swaps it back. Sending feedback shows a
 * waiting indicator until the feedBackData event reaches feedbackOK, whose message box leads back
 * to the main panel when closed.
 */
using UnityEngine;

public class View_Settings : BaseView
{
    #region Attribute

    public GameObject musicSign;

    public GameObject soundSign;

    public UILabel labelMusic;

    public UILabel labelSound;

    public UIInput inputFeedback;

    public UIInput inputCDKey;

    public GameObject ppButtons;

    public GameObject kyButtons;

    public GameObject tbButtons;

    public GameObject otherButtons;

    public GameObject mainPart;

    public GameObject[] parts;

    /// <summary>
    /// Index into parts of the open sub-page, or -1 when the main panel is shown; 0 stands for the
    /// announcement list, which has no part object.
    /// </summary>
    private int currentPart = -1;

    #endregion

    private void OnEnable()
    {
        // Registered only while enabled, so feedbackOK runs only while the screen is active.
        GameData.singleTon().registerEvent(CommandName.feedBackData, feedbackOK);
    }

    private void OnDisable()
    {
        GameData.singleTon().unregisterEvent(CommandName.feedBackData, feedbackOK);
    }

    public override void initView()
    {
        base.initView();

        transform.localPosition = new Vector3(0f, 0f, -500f);

        // 初始化显示背景音乐和音效的设置
        musicSign.SetActive(GameData.singleTon().currentSoundMgr.isMusicOn());
        soundSign.SetActive(GameData.singleTon().currentSoundMgr.isSoundOn());

        // 初始化显示背景音乐和音效的文字
        labelMusic.text = musicSign.activeInHierarchy ? Localization.instance.Get("Settings_On") : Localization.instance.Get("Settings_Off");
        labelSound.text = soundSign.activeInHierarchy ? Localization.instance.Get("Settings_On") : Localization.instance.Get("Settings_Off");

		// 平台相关按钮隐藏
		ppButtons.SetActive(false);
		kyButtons.SetActive(false);
		tbButtons.SetActive(false);
		otherButtons.SetActive(true);
    }

    #region Private Methods

    /// <summary>
    /// 开关背景音乐，将画面显示和实际的设置进行统合
    /// </summary>
    private void switchMusic()
    {
        // The sign's current display state is the source: it is flipped first, and the flipped
        // value is what the sound manager receives.
        musicSign.SetActive(!musicSign.activeInHierarchy);
        GameData.singleTon().currentSoundMgr.setMusicOn(musicSign.activeInHierarchy);
        labelMusic.text = musicSign.activeInHierarchy ? Localization.instance.Get("Settings_On") : Localization.instance.Get("Settings_Off");
    }

    /// <summary>
    /// 开关音效，将画面显示和实际的设置进行统合
    /// </summary>
    private void switchSound()
    {
        soundSign.SetActive(!soundSign.activeInHierarchy);
        GameData.singleTon().currentSoundMgr.setSoundOn(soundSign.activeInHierarchy);
        labelSound.text = soundSign.activeInHierarchy ? Localization.instance.Get("Settings_On") : Localization.instance.Get("Settings_Off");
    }

    /// <summary>
    /// 打开玩家中心
    /// </summary>
    private void openAccount()
    {
        NdCP.Instance.openAccount();
    }

    /// <summary>
    /// 显示子页面
    /// </summary>
    private void choosePart(string pIndexStr)
    {
        // Nothing is hidden when no sub-page is open (-1) or when the last choice was the
        // announcement list (0).
        if (currentPart != -1 && currentPart != 0)
        {
            parts[currentPart].SetActive(false);     
        }
        // int.Parse throws on a non-numeric string, and a nonzero value must be a valid index into
        // parts.
        currentPart = int.Parse(pIndexStr);

        // Index 0 opens the announcement list as a popup and returns early, so mainPart stays
        // visible.
        if (currentPart == 0)
        {
            PopViewManager.openView_AnnounceList();
            return;
        }
        parts[currentPart].SetActive(true);

        mainPart.SetActive(false);
    }

    private void cancelFeedback()
    {
        inputFeedback.text = string.Empty;
    }

    private void SendFeedback()
    {
        // Accepted text is 1 to 512 characters; for example, 513 characters shows the word-limit
        // error and nothing is sent.
        if (inputFeedback.text.Length == 0)
        {
            PopViewManager.showError(true, Localization.instance.Get("Feedback_CantBeNull"));
            return;
        }
        if (inputFeedback.text.Length > 512)
        {
            PopViewManager.showError(true, Localization.instance.Get("Feedback_WordLimit"));
            return;
        }
        // The waiting indicator stays up until feedbackOK hides it.
        PopViewManager.showWaiting(true);
        CommonDataRequester.requestFeedBackData(inputFeedback.text);

    }

    private void feedbackOK()
    {
        inputFeedback.text = string.Empty;
        PopViewManager.showWaiting(false);
        // Closing this message box goes back to the main panel through returnToMain.
        PopViewManager.showError(true, Localization.instance.Get("SendFeedbackMessage")).closeEvent += returnToMain;
    }

    private void sendCDKey()
    {
        CommonDataRequester.requestCDKeyData(inputCDKey.text);
    }

    private void returnToMain()
    {
        inputFeedback.text = string.Empty;
        inputCDKey.text = string.Empty;

        // Clears both inputs, hides the open part and resets currentPart to -1.
        parts[currentPart].SetActive(false);
        currentPart = -1;

        mainPart.SetActive(true);
    }

    #endregion

}
