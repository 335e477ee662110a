/*
 * Scales a color's RGB by the factor and keeps alpha, so 0.5 halves brightness.
 */
using UnityEngine;

public static class UsefulMath
{
    public static Color getColorByFactor(Color pColor, float pFactor)
    {
        return new Color(pColor.r * pFactor, pColor.g * pFactor, pColor.b * pFactor, pColor.a);
    }
}
