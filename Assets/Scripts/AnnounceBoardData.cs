/*
 * The announcement board's items, which handleReplies stores whole in GameData.announceBoardData.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnnounceBoardData
{
    public List<BoardItem> boardItems = new List<BoardItem>();
}
