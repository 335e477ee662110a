/*
 * Data source for PageTableView; finishLoad gets the page's unfilled slot count, zero when the
 * page is full.
 */
using UnityEngine;

public interface PageTableViewDelegate
{
    int numberOfCellInTableView(PageTableView pPageTable);
    PageTableViewCell configCellAtIndex(PageTableView pPageTable, int pIndex);
    void finishLoad(PageTableView pPageTable, int pNullCount);
}
