/*
 * Supplies the row count and each cell that OWTableView.reloadData asks for.
 */
using UnityEngine;

public interface OWTableViewDelegate
{
	int numberOfCellInTableView(UITable pTable);
	OWTableViewCell configCellAtIndex(UITable pTable, int pIndex);
}
