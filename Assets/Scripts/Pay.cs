/*
 * A lazily made single instance that starts a recharge purchase for one row of
 * GameData.rechargeData.
 */
using UnityEngine;

public class Pay
{
	private static Pay _instance;

	public static Pay Instance
	{
		get
		{
			if (_instance == null)
				_instance = new Pay();
			return _instance;
		}
	}

	public void RechargeBuy(int pIndex)
	{
		// pIndex must be a valid index into the recharge items received earlier.
		RechargeItem tItem = GameData.singleTon().rechargeData.items[pIndex];
		// The order id joins username, server id and the current tick count, so two buys by the
		// same account get different ids.
		string tOrderID = GameData.singleTon().username + "_" + GameData.singleTon().serverID + "_" + System.DateTime.Now.Ticks;
		string tName = string.Format(Localization.instance.Get("Pay_ProductName"), tItem.Count);
		string tDescription = string.Format(Localization.instance.Get("Pay_Description"), tItem.Count, tItem.HandselCount);
		// tTouChuan joins username and server id with a bar.
		string tTouChuan = GameData.singleTon().username + "|" + GameData.singleTon().serverID;
		NdCP.Instance.BuyAsyn(tOrderID, tItem.Id.ToString(), tName, (float)tItem.Price, tItem.Price, 1, tDescription, tTouChuan);
	}
}
