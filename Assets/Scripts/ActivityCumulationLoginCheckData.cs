/*
 * Server reply data that handleReplies stores in GameData.activityCumulationLoginCheckData.
 */
using UnityEngine;

public class ActivityCumulationLoginCheckData
{
    public int count;
    public bool canTake;
}
