using UnityEngine;

public class SignInRewardData
{
    public int itemID;
    public int itemCount;
    /// <summary>1 gained, else missed.</summary>
    public int type;
}
