/*
 * Reply data kept in GameData.activitySignInCheckData: a reward count and a list of sign-in
 * rewards.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivitySignInCheckData
{
    public int rewardCount;
    public List<SignInRewardData> signInRewards = new List<SignInRewardData>();
}
