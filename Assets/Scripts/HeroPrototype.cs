/*
 * Hero table; getHeroPrototype returns the first row with the id, or null when none matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroPrototype
{
    public List<HeroData> heroes = new List<HeroData>();

    public static HeroData getHeroPrototype(HeroPrototype pPrototype, int pHeroID)
    {
        return pPrototype.heroes.Find(h => h.heroID == pHeroID);
    }
}
