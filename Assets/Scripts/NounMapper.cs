/*
 * Stateless lookups from numbers to display values.
 */
using UnityEngine;

/// <summary>Maps game values to colours, texts and sprite names.</summary>
public static class NounMapper
{
    public static Color getColorByQuality(int pQuality)
    {
        // Qualities 1 to 4 get distinct colours; any other value, zero included, is white.
        switch (pQuality)
        {
            case 1: return new Color(0f, 1f, 0f, 1f);
            case 2: return new Color(0f, 0.5f, 1f, 1f);
            case 3: return new Color(0.7f, 0f, 1f, 1f);
            case 4: return new Color(1f, 0.5f, 0f, 1f);
            default: return new Color(1f, 1f, 1f, 1f);
        }
    }

    public static string getShortNumber(long pNumber)
    {
        // Example: 123456 becomes 123K by integer division; 99999 stays as digits.
        return pNumber >= 100000 ? (pNumber / 1000) + "K" : pNumber.ToString();
    }

    public static string getEquipmentValueSignByType(int pType)
    {
        // Builds a name such as ValueSign_3; the number is not checked.
        return "ValueSign_" + pType;
    }

    public static string getSkillScopeName(int pType)
    {
        return "SkillScope_" + pType;
    }
}
