using UnityEngine;

public class RechargeItem
{
    public int Id;
    public double Price;
    /// <summary>Gold bought.</summary>
    public int Count;
    /// <summary>Gold given on top.</summary>
    public int HandselCount;
}
