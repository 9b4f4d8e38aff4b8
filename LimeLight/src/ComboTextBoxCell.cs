public sealed partial class ComboTextBoxCell : System.Windows.Forms.DataGridViewTextBoxCell
{
    /// <summary>
    /// Delegate chain behind AddEditedHandler and RemoveEditedHandler. Both methods are
    /// Synchronized, so they lock on this cell instance while combining delegates.
    /// </summary>
    private System.EventHandler editedHandler;
    public CellEditKind editKind;
    public System.Collections.ArrayList dropDownItems;
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddEditedHandler(System.EventHandler handler)
    {
        editedHandler += handler;
        return;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveEditedHandler(System.EventHandler handler)
    {
        editedHandler -= handler;
        return;
    }
    public void RaiseEdited()
    {
        // The cell itself is the sender. Nothing happens when no handler is registered.
        if (editedHandler != null)
        {
            editedHandler(this, new System.EventArgs());
        }
        return;
    }
    public override System.Type EditType
    {
        get
        {
            // The grid builds its editing control from this type, so changing editKind on a cell
            // swaps its editor the next time editing starts.
            switch (editKind)
            {
                case CellEditKind.TextBox:
                    return typeof(LimeLight.GUIComponents.LLDataGridViewTextBox);
                case CellEditKind.DropDownList:
                case CellEditKind.DropDown:
                    return typeof(DropDownEditor);
                case CellEditKind.Selector:
                    return typeof(LimeLight.GUIComponents.LLDataGridViewSelectorBox);
                // Any other kind yields no editor type.
                default:
                    return null;
            }
        }
    }
    public override System.Type ValueType
    {
        get
        {
            return typeof(string);
        }
    }
    public override object DefaultNewRowValue
    {
        get
        {
            return string.Empty;
        }
    }
    public override object Clone()
    {
        // The base clone does not know the extra fields, so they are copied by hand. dropDownItems
        // is copied by reference, so the clone and the original share one list.
        ComboTextBoxCell cell = base.Clone() as ComboTextBoxCell;
        if (cell != null)
        {
            cell.editKind = editKind;
            cell.dropDownItems = dropDownItems;
        }
        return cell;
    }
    public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, System.Windows.Forms.DataGridViewCellStyle cellStyle)
    {
        base.InitializeEditingControl(rowIndex, initialFormattedValue, cellStyle);
        // Only the two drop-down kinds refill the editor. It is cleared and refilled from this
        // cell's own list on every edit, so items set per row show up.
        if (editKind == CellEditKind.DropDown || editKind == CellEditKind.DropDownList)
        {
            if (dropDownItems != null)
            {
                DropDownEditor editor = this.DataGridView.EditingControl as DropDownEditor;
                if (editor != null)
                {
                    editor.DropDownStyle = editKind == CellEditKind.DropDown ? System.Windows.Forms.ComboBoxStyle.DropDown : System.Windows.Forms.ComboBoxStyle.DropDownList;
                    editor.Items.Clear();
                    foreach (object item in dropDownItems)
                    {
                        editor.Items.Add(item);
                    }
                    // Runs after the items are in place, so the index lookup matches the editor's
                    // item order.
                    SelectMatchingItem(editor, initialFormattedValue);
                }
            }
        }
        return;
    }
    public override void PositionEditingControl(bool setLocation, bool setSize, System.Drawing.Rectangle cellBounds, System.Drawing.Rectangle cellClip, System.Windows.Forms.DataGridViewCellStyle cellStyle, bool singleVerticalBorderAdded, bool singleHorizontalBorderAdded, bool isFirstDisplayedColumn, bool isFirstDisplayedRow)
    {
        // The editor is placed by the panel rectangle from PositionEditingPanel rather than by the
        // raw cell bounds.
        System.Drawing.Rectangle bounds = this.PositionEditingPanel(cellBounds, cellClip, cellStyle, singleVerticalBorderAdded, singleHorizontalBorderAdded, isFirstDisplayedColumn, isFirstDisplayedRow);
        this.DataGridView.EditingControl.Location = new System.Drawing.Point(bounds.X, bounds.Y);
        this.DataGridView.EditingControl.Size = new System.Drawing.Size(bounds.Width, bounds.Height);
        return;
    }
    public override void DetachEditingControl()
    {
        System.Windows.Forms.DataGridView grid = this.DataGridView;
        // Throws instead of detaching when the cell has no grid or the grid has no active editing
        // control.
        if (grid == null || grid.EditingControl == null)
        {
            throw new System.InvalidOperationException(StringDecoder.DecryptString(-580238946));
        }
        base.DetachEditingControl();
        return;
    }
    private void SelectMatchingItem(OwnerDrawComboBox comboBox, object value)
    {
        int index = IndexOfItem(value);
        // When the value matches nothing but the list has items, the first item is chosen. For
        // example, "x" against ["A","B"] gives index -1, so SelectedIndex becomes 0. With no match
        // and no items the selection is left alone.
        if (index >= 0 || (dropDownItems != null && dropDownItems.Count > 0))
        {
            comboBox.SelectedIndex = index < 0 ? 0 : index;
        }
        return;
    }
    private int IndexOfItem(object value)
    {
        if (value == null || dropDownItems == null)
        {
            return -1;
        }
        // Non-string values compare with Equals. Strings compare with each item's ToString,
        // ignoring case in the current culture, so "red" finds an item "Red".
        if (!(value is string))
        {
            for (int index = 0; index < dropDownItems.Count; index++)
            {
                if (value.Equals(dropDownItems[index]))
                {
                    return index;
                }
            }
        }
        else
        {
            string text = value as string;
            for (int index = 0; index < dropDownItems.Count; index++)
            {
                if (text.Equals(dropDownItems[index].ToString(), System.StringComparison.CurrentCultureIgnoreCase))
                {
                    return index;
                }
            }
        }
        return -1;
    }
    protected override object GetValue(int rowIndex)
    {
        // DropDownList cells return the matching list item in place of the stored value. For
        // example, stored "red" returns the item "Red". Without a match the raw value comes back.
        if (editKind == CellEditKind.DropDownList && dropDownItems != null)
        {
            int index = IndexOfItem(base.GetValue(rowIndex));
            if (index >= 0)
            {
                return dropDownItems[index];
            }
        }
        return base.GetValue(rowIndex);
    }
    public void RefreshCell()
    {
        // Invalidating marks this cell for repaint, and Refresh then redraws the grid immediately.
        this.DataGridView.InvalidateCell(this);
        this.DataGridView.Refresh();
        return;
    }
}
