/*
 * Absolute cell index across all pages, set by PageTableView.reloadData.
 */
using UnityEngine;

public class PageTableViewCell : MonoBehaviour
{
    public int mIndex;
}
