/*
 * Pages through a delegate's cells: reloadData destroys the shown page, works out the page count,
 * clamps the current page and builds only that page's cells in a grid, then tells the delegate how
 * many slots stayed empty. nextPage and lastPage step one page and reload; setDelegate must come
 * first.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>Shows one page of rows x columns cells; the delegate is asked only when a page loads.</summary>
public class PageTableView : MonoBehaviour
{
    public float cellWidth = 400f;
    public float cellHeight = 120f;

    [HideInInspector]
    public int totalPage;

    /// <summary>From 1.</summary>
    [HideInInspector]
    public int currentPageIndex = 1;

    private PageTableViewDelegate tableDelegate;
    private int rows = 1;
    private int columns = 1;
    private List<PageTableViewCell> cells = new List<PageTableViewCell>();

    public void setDelegate(PageTableViewDelegate pDelegate, int pRows, int pColumns)
    {
        tableDelegate = pDelegate;
        rows = pRows;
        columns = pColumns;
    }

    public void reset()
    {
        clear();
        totalPage = 0;
        currentPageIndex = 1;
    }

    public void reloadData()
    {
        clear();
        // rows and columns come from setDelegate and must be positive for the division below.
        int tPerPage = rows * columns;
        int tCount = tableDelegate.numberOfCellInTableView(this);
        // Ceiling division: 7 cells at 2x2 gives 2 pages; 0 cells gives 0 pages.
        totalPage = (tCount + tPerPage - 1) / tPerPage;
        // Clamped to at least 1 even with no pages, so an empty table shows page 1 with no cells.
        currentPageIndex = Mathf.Clamp(currentPageIndex, 1, Mathf.Max(totalPage, 1));
        int tFirst = (currentPageIndex - 1) * tPerPage;
        for (int i = tFirst; i < tCount && i < tFirst + tPerPage; i++)
        {
            PageTableViewCell tCell = tableDelegate.configCellAtIndex(this, i);
            tCell.mIndex = i;
            tCell.transform.parent = transform;
            // Cells fill row by row from the top left; with 2 columns a page's fourth cell (offset
            // 3) sits at x 400, y -120 with the default sizes.
            tCell.transform.localPosition = new Vector3(((i - tFirst) % columns) * cellWidth, -((i - tFirst) / columns) * cellHeight, 0f);
            cells.Add(tCell);
        }
        // Example: 7 cells at 2x2 on page 2 builds 3 cells and reports 1 empty slot; an empty
        // table reports all 4.
        tableDelegate.finishLoad(this, tPerPage - cells.Count);
    }

    public void nextPage()
    {
        if (currentPageIndex < totalPage)
        {
            currentPageIndex++;
            reloadData();
        }
    }

    /// <summary>
    /// Steps back one page; it does not jump to the final page.
    /// </summary>
    public void lastPage()
    {
        if (currentPageIndex > 1)
        {
            currentPageIndex--;
            reloadData();
        }
    }

    private void clear()
    {
        foreach (PageTableViewCell tCell in cells)
        {
            if (tCell != null) Destroy(tCell.gameObject);
        }
        cells.Clear();
    }
}
