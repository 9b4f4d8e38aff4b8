/*
 * Event data for a selection in a selector box, carrying the column, row and cell text; the
 * constructor takes column before row.
 */
using System;
using LimeLight.GUIComponents;

public sealed class SelectionEventArgs : EventArgs
{
    public LLDataGridViewSelectorBox selectorBox;
    public int rowIndex;
    public int columnIndex;
    /// <summary>
    /// The constructor never sets this, so it stays false until assigned.
    /// </summary>
    public bool selected;
    public string cellValue;

    public SelectionEventArgs(LLDataGridViewSelectorBox selectorBox, int columnIndex, int rowIndex, string cellValue)
    {
        this.selectorBox = selectorBox;
        this.columnIndex = columnIndex;
        this.rowIndex = rowIndex;
        this.cellValue = cellValue;
    }
}
