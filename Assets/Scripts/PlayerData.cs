/*
 * The player's core values; GameData creates one at start, and a reply may replace it whole.
 */
using UnityEngine;

public class PlayerData
{
    public long playerID;
    public string playerName;
    public int playerLevel;
    public int gold;
    public bool hasFirstCharged;
    public int skillSpoint;
}
