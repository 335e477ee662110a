/*
 * Lists the player's mail under three tabs and claims attached items. initView selects tab 0 and
 * requests the mail data; the playerMailData event then runs refreshList, which reselects the
 * current tab and updates the reward signs. getAll claims untaken items one request at a time:
 * mailGetItemData replies feed getItem, and requestData, also called on mailNotifyData, calls
 * getAll again while the flag is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class View_MailList : BaseView, OWTableViewDelegate {
    public OWTableView mailTable;
    public TabView tabView;
    /// <summary>
    /// Indexes 0, 1 and 2 match the tabs and are lit when mail of type 1, 2 or 9 still holds a
    /// reward.
    /// </summary>
    public GameObject[] untakenMailSigns;

	private List<PlayerMail> mails;

    private int currentTab = -1;
	private int currentIndex = -1;
    private int currentType = 1;
    /// <summary>
    /// True while getAll is claiming items one by one; it switches requestData and getItem into
    /// collecting mode.
    /// </summary>
    private bool isGettingAll = false;

    /// <summary>
    /// Rebuilt by chooseTab from every mail, whatever its type, and consumed front first by getAll.
    /// </summary>
    private List<long> untakenMailIDs;
    private ObtainItemMessage allItem;

    void OnEnable() {
        GameData.singleTon().registerEvent(CommandName.playerMailData, refreshList);
        GameData.singleTon().registerEvent(CommandName.mailGetItemData, getItem);
        GameData.singleTon().registerEvent(CommandName.mailNotifyData, requestData);
    }

    void OnDisable() {
        GameData.singleTon().unregisterEvent(CommandName.playerMailData, refreshList);
        GameData.singleTon().unregisterEvent(CommandName.mailGetItemData, getItem);
        GameData.singleTon().unregisterEvent(CommandName.mailNotifyData, requestData);
    }

	public override void initView() {
        base.initView();
        transform.localPosition = new Vector3(0f, 0f, -500f);

        tabView.chooseEvent += chooseTab;
        currentTab = 0;
        requestData();
	}

	void refreshList() {
        PopViewManager.showWaiting(false);
        tabView.setChoosedTab(currentTab, true);
        untakenMailSigns[0].SetActive(PlayerMailData.hasRewardMailOfType(1));
        untakenMailSigns[1].SetActive(PlayerMailData.hasRewardMailOfType(2));
        untakenMailSigns[2].SetActive(PlayerMailData.hasRewardMailOfType(9));
	}

	void requestData() {
        if (isGettingAll) {
            getAll();
        } else {
            PopViewManager.showWaiting(true);
            PlayerDataRequester.requestPlayerMailData();
        }
	}

	/// <summary>
	/// Tabs 0, 1, 2 select mail types 1, 2, 9, so tab 2 lists type-9 mail; any other index keeps
	/// the previous type.
	/// </summary>
	void chooseTab(int pIndex) {
        currentTab = pIndex;
        if (currentTab == 0) {
            currentType = 1;
        } else if (currentTab == 1) {
            currentType = 2;
        } else if (currentTab == 2) {
            currentType = 9;
        }
		mailTable.stopRolling();
		mails = new List<PlayerMail>();
        untakenMailIDs = new List<long>();
		foreach (PlayerMail pm in GameData.singleTon().playerMailData.playerMails) {
			if (pm.mailType == currentType) {
				mails.Add(pm);
			}
            if (pm.hasItem && !pm.hasTaken) {
                untakenMailIDs.Add(pm.mailID);
            }
		}
		mailTable.setDelegate(this);
		mailTable.reloadData();
    }

    /// <summary>
    /// Untaken item mail asks the server for its items; taken item mail does nothing. Mail with
    /// functionType 1 or 2 opens the arena or treasure hunt over the map and destroys this view.
    /// </summary>
    void chooseMail(int pIndex) {
		currentIndex = pIndex;
        PlayerMail mail = mails[currentIndex];
        if (mail.hasItem) {
            if (!mail.hasTaken) {
                PopViewManager.showWaiting(true);
                MailDataRequester.requestMailGetItemData(mail.mailID);
            }
        } else if (mail.functionType == 1) {//arena
            GameData.singleTon().currentTopMgr.showMap();
            GameData.singleTon().currentTopMgr.funcMgr.openArenaListView();
            Destroy(this.gameObject);
        } else if (mail.functionType == 2) {//treasureHunt
            GameData.singleTon().currentTopMgr.showMap();
            GameData.singleTon().currentTopMgr.funcMgr.openTreasureHuntView();
            Destroy(this.gameObject);
        }
	}

    void checkMail(int pIndex) {
    }

    /// <summary>
    /// While getAll runs, each reply's items are appended to allItem instead of being shown one at
    /// a time.
    /// </summary>
    void getItem() {
        if (isGettingAll) {
            allItem.obtainItems.AddRange(GameData.singleTon().mailGetItemData.message.obtainItems);
        } else {
            PopViewManager.showWaiting(false);
            ObtainItemMessage.showObtainItem(GameData.singleTon().mailGetItemData.message, null); 
        }
    }

    void clearTrash() {
        // Only the current tab's mail counts here.
        if (mails.Count <= 0) {
            PopViewManager.showError(true, Localization.instance.Get("Mail_NoMail"), false);
            return;
        }
        TipChooseView view = PopViewManager.showTipChoose(Localization.instance.Get("Mail_ClearTrash"), string.Empty, string.Empty);
        view.sureEvent += sureClearTrash;
    }

    void sureClearTrash() {
        PopViewManager.showWaiting(true);
        MailDataRequester.requestMailClearData();
    }

    /// <summary>
    /// Example: with untaken IDs [5, 8], the first call requests 5, a later call requests 8, and
    /// the call after that finds the list empty, shows all collected items together, clears them
    /// and refreshes the mail data.
    /// </summary>
    void getAll() {
        isGettingAll = true;
        if (allItem == null) {
            allItem = new ObtainItemMessage();
            allItem.obtainItems = new List<ObtainItem>();
        }
        if (untakenMailIDs.Count > 0) {
            PopViewManager.showWaiting(true);
            long id = untakenMailIDs[0];
            untakenMailIDs.RemoveAt(0);
            MailDataRequester.requestMailGetItemData(id);
        } else {
            PopViewManager.showWaiting(false);
            isGettingAll = false;
            if (allItem.obtainItems.Count == 0) {
                PopViewManager.showError(true, Localization.instance.Get("Mail_NoItemMail"), false);
            } else {
                Debugger.print("all item :: " + allItem.obtainItems.Count);
                ObtainItemMessage.showObtainItem(allItem, null);
                allItem.obtainItems.Clear();
            }
            // isGettingAll is already false, so this takes the normal fetch path.
            requestData();
        }
    }

    #region OWTableViewDelegate implementation

    public int numberOfCellInTableView(UITable table) {
        return mails.Count;
    }

    /// <summary>
    /// Each cell's choose and check taps come back here with the cell's index into mails.
    /// </summary>
    public OWTableViewCell configCellAtIndex(UITable table, int index) {
        View_MailCell cell = NGUITools.AddChild(table.gameObject, Resources.Load("View_UI/View_Mails/View_MailCell") as GameObject).GetComponent<View_MailCell>();
        cell.configView_MailCell(mails[index]);
        cell.chooseEvent += chooseMail;
        cell.checkEvent += checkMail;
        return cell;
    }

    #endregion
}
