using UnityEngine;

/// <summary>Opens the main scene's function screens under the UI root.</summary>
public class FuncMgr : MonoBehaviour
{
    private GameObject openView(string pPath)
    {
        return NGUITools.AddChild(PopViewManager.uiRoot, (GameObject)Resources.Load(pPath));
    }

    public void openArenaListView()
    {
        openView("View_UI/View_Arena/View_ArenaList");
    }

    public void openTreasureHuntView()
    {
        openView("View_UI/View_TreasureHunt/View_TreasureHunt");
    }

    public void openVIP()
    {
        openView("View_UI/View_VIP/View_VIP");
    }

    public void openCharge()
    {
        openView("View_UI/View_Recharge/View_Recharge").GetComponent<View_Recharge>().initView();
        GameData.singleTon().sendRequest(CommandName.RechargeList, null);
    }
}
