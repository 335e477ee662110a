/*
 * Fills fixed recharge slots from GameData's recharge data and switches between a first-charge
 * picture and a VIP introduction by the player's first-charge flag. Start registers both refreshes
 * on GameData events and runs them once; OnDestroy unregisters them. Recharge passes a parsed slot
 * index to Pay.
 */
using UnityEngine;

/// <summary>
/// Holds the labels and icon for one recharge slot.
/// </summary>
public class RechargeItemView: MonoBehaviour
{
    public UILabel GainCountLabel;
    public UILabel HandselLabel;
    public UISprite IconSprite;
    public UILabel PriceLabel;
}

public class View_Recharge : BaseView
{
    public UITable table;
    public GameObject firstChargePic;
    public GameObject vipIntroduction;

    public RechargeItemView[] items;

    // Use this for initialization

    void Start()
    {
        GameData.singleTon().registerEvent(CommandName.RechargeList, refreshItems);
        GameData.singleTon().registerEvent(CommandName.playerData, refreshFirstCharge);

        refreshItems();
        refreshFirstCharge();
    }

    void OnDestroy()
    {
        GameData.singleTon().unregisterEvent(CommandName.RechargeList, refreshItems);
        GameData.singleTon().unregisterEvent(CommandName.playerData, refreshFirstCharge);
    }

    void refreshFirstCharge()
    {

        // hasFirstCharged true shows the VIP introduction; false shows the first-charge picture.
        firstChargePic.SetActive(!GameData.singleTon().playerData.hasFirstCharged);
        vipIntroduction.SetActive(GameData.singleTon().playerData.hasFirstCharged);
    }

    void refreshItems()
    {
        // Before recharge data exists the slots are left as they are.
        if (GameData.singleTon().rechargeData == null) return;

        for (int i = 0; i < items.Length; i++)
        {
            // Slot i shows item i; for example six slots and four items hide slots 4 and 5.
            if (i < GameData.singleTon().rechargeData.items.Count)
            {
                items[i].PriceLabel.text = "$" + GameData.singleTon().rechargeData.items[i].Price.ToString();

				Debugger.print (items[i].PriceLabel.text);

                items[i].GainCountLabel.text = GameData.singleTon().rechargeData.items[i].Count.ToString();
                items[i].HandselLabel.text = GameData.singleTon().rechargeData.items[i].HandselCount.ToString();

                // Item Id 3 selects sprite "Icon3".
                items[i].IconSprite.spriteName = "Icon" + GameData.singleTon().rechargeData.items[i].Id;
            }
            else
            {
                items[i].gameObject.SetActive(false);
            }
        }
    }

    public void initView()
    {
        base.initView();
        transform.localPosition = new Vector3(0f, 0f, -2900f);
    }

    void Recharge(string indexStr)
    {
        // int.Parse throws FormatException on non-numeric text.
        int index = int.Parse(indexStr);

        Pay.Instance.RechargeBuy(index);
    }

    private void GoVipOrCharge()
    {
        closeView();
        GameData.singleTon().currentTopMgr.funcMgr.openVIP();
    }
}
