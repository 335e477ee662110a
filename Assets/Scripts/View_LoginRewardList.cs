/*
 * Shows the cumulative login rewards from the current count onward in a table view. initView
 * places the view, becomes the table's delegate and requests check data. The check reply rebuilds
 * the list and reloads the table. The execute reply asks for check data again, so the table
 * refreshes after a take. The reply handlers are registered in OnEnable and removed in OnDisable,
 * so they listen only while enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class View_LoginRewardList : BaseView, OWTableViewDelegate {
    public OWTableView rewardTable;

    private List<CumulationLoginData> loginRewards;

    void OnEnable() {
        GameData.singleTon().registerEvent(CommandName.ActivityCumulationLoginCheckData, refreshList);
        GameData.singleTon().registerEvent(CommandName.ActivityCumulationLoginExecuteData, executeFinish);
    }

    void OnDisable() {
        GameData.singleTon().unregisterEvent(CommandName.ActivityCumulationLoginCheckData, refreshList);
        GameData.singleTon().unregisterEvent(CommandName.ActivityCumulationLoginExecuteData, executeFinish);
    }

    public override void initView() {
        transform.localPosition = new Vector3(0f, 0f, -500f);
        rewardTable.setDelegate(this);
        ActivityCumulationLoginCheckDataHandler.requestActivityCumulationLoginCheckData();
    }

    void refreshList() {
        Debugger.print("login reward !!!!!  refreshList!!!!!!"+GameData.singleTon().cumulationLoginPrototype.cumulationLogins.Count);
        int currentCount = GameData.singleTon().activityCumulationLoginCheckData.count;
        // This counts the days from currentCount through the prototype count inclusive. With 7
        // rewards and a count of 3, it adds entries for counts 3 to 7, five in all. A count past
        // the last reward gives an empty list.
        int amount = GameData.singleTon().cumulationLoginPrototype.cumulationLogins.Count+1 - currentCount;
        loginRewards = new List<CumulationLoginData>();
        Debugger.print("days left :::: " + amount);
        for (int i = 0; i < amount; i++) {
            Debugger.print("count :::: " + (currentCount + i));
            loginRewards.Add(CumulationLoginPrototype.getCumulationLoginDataByCount(currentCount + i));
        }
        Debugger.print("login reward !!!!!  refreshList!!!!!!ffffff" + loginRewards.Count);
        rewardTable.reloadData();
    }

    void executeFinish() {
        ActivityCumulationLoginCheckDataHandler.requestActivityCumulationLoginCheckData();
    }

    /// <summary>
    /// Index 0 reads as today and 1 as tomorrow. Any other index fills the OtherDay text with index
    /// + 1, so index 2 gives 3.
    /// </summary>
    string getTitleByCount(int pIndex) {
        string title = string.Empty;
        if (pIndex == 0) {
            title = Localization.instance.Get("LoginReward_Today");
        } else if (pIndex == 1) {
            title = Localization.instance.Get("LoginReward_Tomorrow");
        } else {
            title = string.Format(Localization.instance.Get("LoginReward_OtherDay"), pIndex + 1);
        }
        return title;
    }

    void chooseReward(int pIndex) {
        ActivityCumulationLoginExecuteDataHandler.requestActivityCumulationLoginExecuteData();
    }

    #region OWTableViewDelegate implementation
    public int numberOfCellInTableView(UITable table) {
        return loginRewards.Count;
    }

    public OWTableViewCell configCellAtIndex(UITable table, int index) {
        // Each call loads the cell prefab and adds it as a new child of the table.
        View_LoginRewardCell cell = NGUITools.AddChild(table.gameObject, Resources.Load("View_UI/View_LoginReward/View_LoginRewardCell") as GameObject).GetComponent<View_LoginRewardCell>();
        string title = getTitleByCount(index);
        // Only the first cell, today, is marked reached and takes canTake from the check data;
        // later cells show as not reached and not takeable.
        if (index == 0) {
            cell.configView_LoginRewardCell(title, loginRewards[index].icon, loginRewards[index].content, GameData.singleTon().activityCumulationLoginCheckData.canTake, true);
        } else {
            cell.configView_LoginRewardCell(title, loginRewards[index].icon, loginRewards[index].content, false, false);
        }
        // Every cell's click leads to the same execute request.
        cell.chooseEvent += chooseReward;
        return cell;
    }

    #endregion
}
