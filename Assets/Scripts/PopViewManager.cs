using UnityEngine;

/// <summary>Opens the pop-ups under the UI root from their prefabs.</summary>
public static class PopViewManager
{
    private static GameObject mUIRoot;

    /// <summary>The waiting pop-up, once shown.</summary>
    public static GameObject waitingView;

    /// <summary>The latest error or tip pop-up.</summary>
    public static TipErrorView errorView;

    public static GameObject uiRoot
    {
        get
        {
            if (mUIRoot == null)
            {
                mUIRoot = GameObject.Find("UIRoot");
                if (mUIRoot == null) mUIRoot = new GameObject("UIRoot");
            }
            return mUIRoot;
        }
        set { mUIRoot = value; }
    }

    /// <summary>A new copy of the prefab at pPath under the UI root.</summary>
    public static GameObject open(string pPath)
    {
        return NGUITools.AddChild(uiRoot, (GameObject)Resources.Load(pPath));
    }

    private static T open<T>(string pPath) where T : Component
    {
        return open(pPath).GetComponent<T>();
    }

    public static void showWaiting(bool pShow)
    {
        if (waitingView == null)
        {
            if (!pShow) return;
            waitingView = open("UI/PopViews/TipViews/TipWaitingView");
        }
        waitingView.SetActive(pShow);
    }

    /// <summary>pShow false closes the current one. The last two flags are accepted as callers pass them.</summary>
    public static TipErrorView showError(bool pShow, string pMessage, bool pFlag3 = false, bool pFlag4 = false)
    {
        if (!pShow)
        {
            if (errorView != null) errorView.closeView();
            return null;
        }
        errorView = open<TipErrorView>("UI/PopViews/TipViews/TipErrorView");
        errorView.labelMessage.text = pMessage;
        errorView.initView();
        return errorView;
    }

    public static TipChooseView showTipChoose(string pTitle, string pSure, string pCancel)
    {
        TipChooseView tView = open<TipChooseView>("UI/PopViews/TipViews/TipChooseView");
        tView.initTipChooseView(pTitle, pSure, pCancel);
        return tView;
    }

    public static void openView_AnnounceList()
    {
        open<ActivityNoticesView>("UI/PopViews/ActivityNoticesView").initView();
    }

    public static View_ItemDetail openView_ItemDetail(string pName, string pIcon, string pDescription, int pCount)
    {
        View_ItemDetail tView = open<View_ItemDetail>("UI/PopViews/View_ItemDetail");
        tView.initView_ItemDetail(pName, pIcon, pDescription, pCount);
        return tView;
    }
}
