/*
 * One table row: a login count with its icon and content strings.
 */
using UnityEngine;

public class CumulationLoginData
{
    public int count;
    public string icon;
    public string content;
}
