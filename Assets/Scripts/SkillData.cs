using UnityEngine;
using System.Collections.Generic;

public class SkillData
{
    public int skillID;
    public string skillName;
    public string iconName;
    public int quality;
    /// <summary>0 shows its value as a percentage.</summary>
    public int skillType;
    public int logicType;
    public string skillDescription;
    /// <summary>Indexed by grade, 0 to 10.</summary>
    public List<SkillGradeValue> gradeValues = new List<SkillGradeValue>();
}
