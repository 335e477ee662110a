/*
 * Maps each board item's type to its content, then shows the entry for type index+1 whenever a tab
 * is chosen; tab 0 is chosen at start.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 活动公告
/// </summary>
public class ActivityNoticesView : BaseView
{
    public TabView tabView;

    public UILabel label;

    private Dictionary<int,string> contents=new Dictionary<int, string>(); 

	// Use this for initialization
	void Start () {

        foreach (BoardItem item in GameData.singleTon().announceBoardData.boardItems)
        {
            // A repeated type throws ArgumentException here.
            contents.Add(item.type, item.content);
        }

        tabView.chooseEvent += ChooseTab;

        tabView.setChoosedTab(0,true);
    }

    void ChooseTab(int index)
    {
        label.text = contents[index+1];
    }
	
}
