using UnityEngine;

public class PieceData
{
    public int pieceID;
    public int skillID;
    /// <summary>Which piece of its skill, shown on the icon corner.</summary>
    public int order;
}
