/*
 * Piece table; getPieceDataByID returns the first matching row, or null when the id is absent.
 */
using UnityEngine;
using System.Collections.Generic;

public class PiecePrototype
{
    public List<PieceData> pieces = new List<PieceData>();

    public static PieceData getPieceDataByID(PiecePrototype pPrototype, int pPieceID)
    {
        return pPrototype.pieces.Find(p => p.pieceID == pPieceID);
    }
}
