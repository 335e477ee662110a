/*
 * Row index set by OWTableView.reloadData for each cell it builds.
 */
using UnityEngine;

public class OWTableViewCell : MonoBehaviour
{
	public int mIndex;
}
