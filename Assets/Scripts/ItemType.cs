/*
 * ItemData.type values; 7 has no member.
 */
using UnityEngine;

public enum ItemType
{
    hero = 1,
    equipment = 2,
    skill = 3,
    fortune = 4,
    piece = 5,
    consumeItem = 6,
    heroSoul = 8
}
