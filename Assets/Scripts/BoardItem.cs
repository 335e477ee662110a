/*
 * One announcement board entry: a numeric type and its text content.
 */
using UnityEngine;

public class BoardItem
{
    public int type;
    public string content;
}
