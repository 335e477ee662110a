using UnityEngine;

public class SkillGradeValue
{
    public int initialForce;
    /// <summary>SP to reach the level after this grade's.</summary>
    public int upgradeNeedSP;
    public int recycleSP;
}
