using System;
using System.Windows.Forms;

/// <summary>
/// Drop-down box that serves as the DataGridView editing control of a <see cref="ComboTextBoxCell"/>
/// in its two drop-down kinds; the cell fills its items and sets its DropDownStyle. The edited
/// value is the box's text.
/// </summary>
public class DropDownEditor : OwnerDrawComboBox, IDataGridViewEditingControl
{
    private DataGridView dataGridView;
    private bool valueChanged;
    private int rowIndex;

    public DropDownEditor()
    {
        TabStop = false;
    }

    /// <summary>
    /// A new choice or typed text marks the cell dirty, so the grid commits it.
    /// </summary>
    protected override void OnSelectedIndexChanged(EventArgs e)
    {
        base.OnSelectedIndexChanged(e);
        NotifyChanged();
    }

    protected override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);
        NotifyChanged();
    }

    private void NotifyChanged()
    {
        if (dataGridView != null && !valueChanged)
        {
            valueChanged = true;
            dataGridView.NotifyCurrentCellDirty(true);
        }
    }

    public virtual void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
    {
        Font = dataGridViewCellStyle.Font;
        BackColor = dataGridViewCellStyle.BackColor;
        ForeColor = dataGridViewCellStyle.ForeColor;
    }

    public DataGridView EditingControlDataGridView
    {
        get { return dataGridView; }
        set { dataGridView = value; }
    }

    public object EditingControlFormattedValue
    {
        get { return Text; }
        set
        {
            string text = value as string;
            if (text != null)
            {
                Text = text;
            }
        }
    }

    public int EditingControlRowIndex
    {
        get { return rowIndex; }
        set { rowIndex = value; }
    }

    public bool EditingControlValueChanged
    {
        get { return valueChanged; }
        set { valueChanged = value; }
    }

    /// <summary>
    /// The box keeps the keys that move through its list or its text while it is dropped down
    /// or editable; other keys go to the box only when the grid does not want them.
    /// </summary>
    public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
    {
        switch (keyData & Keys.KeyCode)
        {
            case Keys.Down:
            case Keys.Up:
            case Keys.Prior:
            case Keys.Next:
            case Keys.F4:
                return true;
            case Keys.Enter:
            case Keys.Escape:
                return DroppedDown;
            case Keys.Left:
            case Keys.Right:
            case Keys.Home:
            case Keys.End:
                return DropDownStyle == ComboBoxStyle.DropDown;
            default:
                return !dataGridViewWantsInputKey;
        }
    }

    public Cursor EditingPanelCursor
    {
        get { return Cursors.Default; }
    }

    public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
    {
        return EditingControlFormattedValue;
    }

    public void PrepareEditingControlForEdit(bool selectAll)
    {
        valueChanged = false;
        if (selectAll && DropDownStyle == ComboBoxStyle.DropDown)
        {
            SelectAll();
        }
    }

    public bool RepositionEditingControlOnValueChange
    {
        get { return false; }
    }
}
