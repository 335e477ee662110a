/*
 * Rebuilds every cell from its delegate on reloadData, lays them out with the UITable, then raises
 * onDataLoadFinish.
 */
using UnityEngine;
using System.Collections.Generic;

public class OWTableView : MonoBehaviour
{
	public UITable table;

	public event EventWithNoArgs onDataLoadFinish;

	private OWTableViewDelegate tableDelegate;
	private List<OWTableViewCell> cells = new List<OWTableViewCell>();

	/// <summary>
	/// setDelegate must run before reloadData.
	/// </summary>
	public void setDelegate(OWTableViewDelegate pDelegate)
	{
		tableDelegate = pDelegate;
	}

	public void reloadData()
	{
		foreach (OWTableViewCell tCell in cells)
		{
			// Cells destroyed elsewhere compare equal to null and are skipped.
			if (tCell != null)
				Destroy(tCell.gameObject);
		}
		cells.Clear();

		int tCount = tableDelegate.numberOfCellInTableView(table);
		for (int i = 0; i < tCount; i++)
		{
			OWTableViewCell tCell = tableDelegate.configCellAtIndex(table, i);
			// The delegate supplies each cell; the index is stamped here so each cell knows its
			// row.
			tCell.mIndex = i;
			cells.Add(tCell);
		}
		table.Reposition();

		if (onDataLoadFinish != null)
			onDataLoadFinish();
	}

	/// <summary>
	/// Puts a drag panel on this object back to its start position, if there is one.
	/// </summary>
	public void stopRolling()
	{
		UIDraggablePanel tPanel = GetComponent<UIDraggablePanel>();
		if (tPanel != null)
			tPanel.ResetPosition();
	}
}
