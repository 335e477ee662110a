/*
 * The mail list; hasRewardMailOfType is true when a mail of that type has items not yet taken, and
 * false on an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerMailData
{
    public List<PlayerMail> playerMails = new List<PlayerMail>();

    public static bool hasRewardMailOfType(int pType)
    {
        return GameData.singleTon().playerMailData.playerMails.Exists(m => m.mailType == pType && m.hasItem && !m.hasTaken);
    }
}
