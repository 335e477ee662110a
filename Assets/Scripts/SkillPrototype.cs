/*
 * Holds the skill definitions and looks skills up by ID and grade.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillPrototype
{
    public List<SkillData> skills = new List<SkillData>();

    public static SkillData getSkillPrototype(SkillPrototype pPrototype, int pSkillID)
    {
        // Gives the first skill with that ID, or null if none matches.
        return pPrototype.skills.Find(s => s.skillID == pSkillID);
    }

    public static SkillGradeValue getSkillGradeValueByGrade(SkillData pSkill, int pGrade)
    {
        // Indexes the grade list directly, so the grade must be within its range.
        return pSkill.gradeValues[pGrade];
    }
}
