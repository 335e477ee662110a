/*
 * Cumulative-login table rows; the lookup reads the table held in
 * GameData.cumulationLoginPrototype.
 */
using UnityEngine;
using System.Collections.Generic;

public class CumulationLoginPrototype
{
    public List<CumulationLoginData> cumulationLogins = new List<CumulationLoginData>();

    /// <summary>
    /// Returns the first row with that count, or null if none; the table must be set first.
    /// </summary>
    public static CumulationLoginData getCumulationLoginDataByCount(int pCount)
    {
        return GameData.singleTon().cumulationLoginPrototype.cumulationLogins.Find(c => c.count == pCount);
    }
}
