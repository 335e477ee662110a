/*
 * The player's skills; getPlayerSkillData finds one by its long index in GameData's copy, or
 * returns null.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerSkillData
{
    public List<PlayerSkill> playerSkills = new List<PlayerSkill>();

    public static PlayerSkill getPlayerSkillData(long pSkillIndex)
    {
        return GameData.singleTon().playerSkillData.playerSkills.Find(s => s.skillIndex == pSkillIndex);
    }
}
