/*
 * Opens function screens from prefab paths through PopViewManager.open, which adds a new copy
 * under the UI root.
 */
using UnityEngine;

/// <summary>Opens the main scene's function screens under the UI root.</summary>
public class FuncMgr : MonoBehaviour
{
    public void openArenaListView()
    {
        PopViewManager.open("View_UI/View_Arena/View_ArenaList");
    }

    public void openTreasureHuntView()
    {
        PopViewManager.open("View_UI/View_TreasureHunt/View_TreasureHunt");
    }

    public void openVIP()
    {
        PopViewManager.open("View_UI/View_VIP/View_VIP");
    }

    public void openCharge()
    {
        // The recharge view is initialised first, then RechargeList is requested; any reply
        // reaches GameData.handleReplies on a later frame, not within this call.
        PopViewManager.open("View_UI/View_Recharge/View_Recharge").GetComponent<View_Recharge>().initView();
        GameData.singleTon().sendRequest(CommandName.RechargeList, null);
    }
}
