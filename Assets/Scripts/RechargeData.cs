/*
 * Holds the recharge items on offer, in a list that starts empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class RechargeData
{
    public List<RechargeItem> items = new List<RechargeItem>();
}
