/*
 * One hero table row: an id and a quality number.
 */
using UnityEngine;

public class HeroData
{
    public int heroID;
    public int quality;
}
