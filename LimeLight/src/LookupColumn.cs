/*
 * Grid column whose cells are ComboTextBoxCell. SetItems and SetEditor store a value, copy it onto
 * the cell template, and then onto each matching cell already in this column of the attached grid.
 * Called before the column joins a grid, they reach only the template.
 */
using System;
using System.Collections;
using System.Windows.Forms;

// Column for combo/text box cell templates
public sealed class LookupColumn : DataGridViewColumn
{
    private ArrayList _Items;
    private ComboTextBoxCell.CellEditKind _EditKind;

    public LookupColumn() : base(new ComboTextBoxCell())
    {
    }

    public void SetItems(ArrayList _ItemsIn)
    {
        _Items = _ItemsIn;
        ComboTextBoxCell template = this.CellTemplate as ComboTextBoxCell;
        if (template != null)
        {
            template.dropDownItems = _Items;
        }

        // A null list still reaches the template but leaves existing rows untouched.
        if (DataGridView != null && _Items != null)
        {
            for (int i = 0; i < DataGridView.Rows.Count; i++)
            {
                // Index is this column's position in the grid; cells of other types here are
                // skipped.
                DataGridViewCell cell = DataGridView.Rows[i].Cells[Index];

                if (cell is ComboTextBoxCell)
                {
                    ((ComboTextBoxCell)cell).dropDownItems = _ItemsIn;
                }
            }
        }
    }

    public void SetEditor(ComboTextBoxCell.CellEditKind _EditKindIn)
    {
        _EditKind = _EditKindIn;
        ComboTextBoxCell template = this.CellTemplate as ComboTextBoxCell;
        if (template != null)
        {
            template.editKind = _EditKind;
        }

        if (DataGridView != null)
        {
            for (int i = 0; i < DataGridView.Rows.Count; i++)
            {
                DataGridViewCell cell = DataGridView.Rows[i].Cells[Index];

                if (cell is ComboTextBoxCell)
                {
                    ((ComboTextBoxCell)cell).editKind = _EditKind;
                }
            }
        }
    }
}
