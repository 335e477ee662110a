/*
 * One mail; hasItem and hasTaken together tell PlayerMailData whether a reward still waits.
 */
using UnityEngine;

public class PlayerMail
{
    public long mailID;
    public int mailType;
    public string title;
    public string content;
    public string receiveTime;
    public bool hasItem;
    public bool hasTaken;
    /// <summary>1 arena, 2 treasure hunt.</summary>
    public int functionType;
}
