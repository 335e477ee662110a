/*
 * One player skill: a long index, its skill id and its level.
 */
using UnityEngine;

public class PlayerSkill
{
    public long skillIndex;
    public int skillID;
    public int skillLevel;
}
