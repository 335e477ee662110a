/*
 * Runs the shop screen with three tabs, a paged cell table and the player's gold. Picking a tab
 * requests goods data, and the matching data event calls refreshList, which filters goods for the
 * tab and reloads the table, which then pulls cells through the delegate methods at the end.
 * Buying goes buy, then a count popup, then sureBuy sending the request, and the buyGoodsData
 * event reaches boughtGoods. curIndex links these steps, and turningEnable blocks swipe paging
 * while a popup is open. GameData.isShopping is true from initView until closeView or destruction.
 */
using UnityEngine;
using System.Collections.Generic;

public class View_ShopList : BaseView,PageTableViewDelegate
{
    public PageTableView shopTable;

    public UILabel labelGold;

    public UILabel labelPage;

    public TabView tabView;

    public GameObject giftNewSign;

    private List<Goods> goods;

    /// <summary>
    /// -1 until a tab is chosen; refreshList ignores data while it is -1.
    /// </summary>
    private int currentTab = -1;

    /// <summary>
    /// Index into goods of the entry being bought or viewed, shared by buy, check, sureBuy and
    /// boughtGoods.
    /// </summary>
    private int curIndex = -1;

    private bool turningEnable = true;

    #region Unity Events

    private void OnEnable()
    {
        FingerGestures.OnSwipe += swipeToTurnPage;
        GameData.singleTon().registerEvent(CommandName.itemGoodsData, refreshList);
        GameData.singleTon().registerEvent(CommandName.giftGoodsData, refreshList);
        GameData.singleTon().registerEvent(CommandName.playerData, refreshGold);
        GameData.singleTon().registerEvent(CommandName.buyGoodsData, boughtGoods);
    }

    private void OnDisable()
    {
        FingerGestures.OnSwipe -= swipeToTurnPage;
        GameData.singleTon().unregisterEvent(CommandName.itemGoodsData, refreshList);
        GameData.singleTon().unregisterEvent(CommandName.giftGoodsData, refreshList);
        GameData.singleTon().unregisterEvent(CommandName.playerData, refreshGold);
        GameData.singleTon().unregisterEvent(CommandName.buyGoodsData, boughtGoods);
    }

    /// <summary>
    /// Also clears isShopping, covering destruction without closeView.
    /// </summary>
    private void OnDestroy()
    {
        GameData.singleTon().isShopping = false;
    }

    #endregion

    #region Public Methods

    public override void initView()
    {
        base.initView();

        transform.localPosition = new Vector3(0, 0f, -2700f);
        tabView.chooseEvent += chooseTab;
        shopTable.setDelegate(this, 4, 1);

        GameData.singleTon().isShopping = true;
        refreshGold();

        tabView.setChoosedTab(1, false);
    }

    public override void closeView()
    {
        GameData.singleTon().isShopping = false;
        base.closeView();
    }

    #endregion

    private void chooseTab(int pTab)
    {
        currentTab = pTab;
        shopTable.reset();

        // Tabs 0 and 1 both request item goods; tab 0 additionally reads the gift goods already
        // cached in GameData.
        if (currentTab == 0 || currentTab == 1)
        {
            PopViewManager.showWaiting(true);
            ItemDataRequester.requestItemGoodsData();
        }
        else if (currentTab == 2)
        {
            PopViewManager.showWaiting(true);
            ItemDataRequester.requestGiftGoodsData();
        }
    }

    private void refreshList()
    {
        PopViewManager.showWaiting(false);

        // Tab 0 lists items and gifts with saleType 1, tab 1 items with saleType 0, tab 2 gifts
        // with saleType 0; for example, an item with saleType 1 shows only on tab 0.
        if (currentTab == 0)
        {
            goods = new List<Goods>();
            foreach (Goods tGoods in GameData.singleTon().itemGoodsData.itemGoods)
            {
                if (tGoods.saleType == 1)
                {
                    goods.Add(tGoods);
                }
            }

            foreach (Goods tGoods in GameData.singleTon().giftGoodsData.giftGoods)
            {
                if (tGoods.saleType == 1)
                {
                    goods.Add(tGoods);
                }
            }

        }
        else if (currentTab == 1)
        {
            goods = new List<Goods>();
            foreach (Goods tGoods in GameData.singleTon().itemGoodsData.itemGoods)
            {
                if (tGoods.saleType == 0)
                {
                    goods.Add(tGoods);
                }
            }
        }
        else if (currentTab == 2)
        {
            goods = new List<Goods>();
            foreach (Goods tGoods in GameData.singleTon().giftGoodsData.giftGoods)
            {
				if (tGoods.saleType == 0)
                {
                    goods.Add(tGoods);
                }
            }
        }

        giftNewSign.SetActive(GiftGoodsData.hasNew());
        // The table calls numberOfCellInTableView and configCellAtIndex again, so goods must be
        // filled before this.
        shopTable.reloadData();
    }

    #region Touch Events

    private void swipeToTurnPage(Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
    {
        if (!turningEnable)
        {
            return;
        }
		// A left swipe goes to the next page and a right swipe to the previous one.
		if (direction == FingerGestures.SwipeDirection.Left)
		{
			shopTable.nextPage();
		}
		else if (direction == FingerGestures.SwipeDirection.Right)
		{
			shopTable.lastPage();
		}
    }

    #endregion

    private void enableTurn()
    {
        turningEnable = true;
    }

    private void disableTurn()
    {
        turningEnable = false;
    }

    #region Self-Logic
    private void refreshGold()
    {
        labelGold.text = NounMapper.getShortNumber(GameData.singleTon().playerData.gold);
    }
    #endregion

    #region Operation

    private void buy(int pIndex)
    {
        // Goods of type 1 have a level requirement; a player below that level gets an error and no
        // popup.
        if (goods[pIndex].goodsType == 1)
        {
            if (goods[pIndex].level > GameData.singleTon().playerData.playerLevel)
            {
                PopViewManager.showError(true, Localization.instance.Get("Shop_LevelNotEnough"));
                return;
            }
        }

        curIndex = pIndex;

        this.disableTurn();

        ItemData tData = ItemPrototype.getItemDataByID(goods[curIndex].itemID);
        TipShopCountView tView = NGUITools.AddChild(PopViewManager.uiRoot, (GameObject)Resources.Load("UI/PopViews/TipViews/TipShopCountView")).GetComponent<TipShopCountView>();
        tView.initTipShopCountView(tData.itemIcon, goods[curIndex].currentPrice, 1000);
        tView.sureEvent += sureBuy;
        // Closing the count popup turns swiping back on.
        tView.closeEvent += this.enableTurn;
    }

    private void check(int pIndex)
    {
        curIndex = pIndex;

        this.disableTurn();

        ItemData tData = ItemPrototype.getItemDataByID(goods[pIndex].itemID);

        View_ItemDetail tView = null;

        // Type 0 goods show the item's own description, while type 1 goods show their goodsContent
        // text.
        if (goods[curIndex].goodsType == 0)
        {
            tView = PopViewManager.openView_ItemDetail(tData.itemName, tData.itemIcon, tData.itemDescription, 0);
        }
        else if (goods[curIndex].goodsType == 1)
        {
            // 礼包详细介绍
            tView = PopViewManager.openView_ItemDetail(tData.itemName, tData.itemIcon, goods[pIndex].goodsContent, 0);
        }

        
        // Puts the detail popup 100 units nearer than the shop on z, so with the shop at -2700 it
        // sits at -2800.
        tView.transform.localPosition = new Vector3(0, 0, this.transform.localPosition.z - 100f);

        tView.closeEvent += enableTurn;
    }

    #endregion

    #region Net Events

    private void sureBuy(int pCount)
    {
        PopViewManager.showWaiting(true);
        // pCount comes from the count popup; the goods is the one buy stored in curIndex.
        ItemDataRequester.requestBuyGoodsData(goods[curIndex].goodsID,pCount);
    }

    private void boughtGoods()
    {
        PopViewManager.showWaiting(false);
        // The server's remaining gold replaces the local value before the label is refreshed.
        GameData.singleTon().playerData.gold = GameData.singleTon().buyGoodsData.leftGold;
        
        refreshGold();

        // After buying a type 1 goods, the gift list is fetched again, and the giftGoodsData event
        // rebuilds the list through refreshList.
        if (goods[curIndex].goodsType == 1)
        {
            PopViewManager.showWaiting(true);
            ItemDataRequester.requestGiftGoodsData();
        }
    }

    #endregion

    #region Clicked Events

    private void charge()
    {
        closeView();
        GameData.singleTon().currentTopMgr.funcMgr.openCharge();
    }

    private void vip()
    {
        closeView();
        GameData.singleTon().currentTopMgr.funcMgr.openVIP();
    }

    #endregion

    #region PageTableViewDelegate 成员

    public int numberOfCellInTableView(PageTableView pPageTable)
    {
        return goods.Count;
    }

    public PageTableViewCell configCellAtIndex(PageTableView pPageTable, int pIndex)
    {
        // Every call creates a fresh cell from the prefab and subscribes buy and check to it.
        View_ShopCell tCell = ((GameObject)Instantiate(Resources.Load("View_UI/View_Shop/View_ShopCell"))).GetComponent<View_ShopCell>();
        bool tIsAvailable = false;
        if (goods[pIndex].goodsType == 1)
        {
            // Only type 1 goods can get the new sign, and only once the player's level meets the
            // goods level.
            tIsAvailable = GameData.singleTon().playerData.playerLevel >= goods[pIndex].level;
        }

        tCell.configView_ShopCell(goods[pIndex], tIsAvailable);
        tCell.chooseEvent += buy;
        tCell.checkEvent += check;

        // Goods already bought get a disabled choose button.
        tCell.setChooseEnable(!goods[pIndex].alreadyBought);

        return tCell;
    }

    public void finishLoad(PageTableView pPageTable, int pNullCount)
    {
        if (shopTable.totalPage > 0)
        {
            // Shown as current/total, for example "2/5"; with no pages it reads "0/0".
            labelPage.text = shopTable.currentPageIndex + "/" + shopTable.totalPage;
        } 
        else
        {
            labelPage.text = "0/0";
        }
    }

    #endregion

}
