/*
 * A plain TextBox that serves as the DataGridView editing control. The grid hands it its owner
 * grid and row, reads the cell value back as the text, and learns of an edit when focus leaves the
 * box.
 */
using System;
using System.Windows.Forms;

namespace LimeLight.GUIComponents
{
    public class LLDataGridViewTextBox : TextBox, IDataGridViewEditingControl
    {
        private DataGridView _DataGridView_;
        private bool _ValueChanged_;
        /// <summary>
        /// Protected so that subclasses such as the selector box can pass the row they are editing.
        /// </summary>
        protected int rowIndex;

        public LLDataGridViewTextBox()
        {
        }

        protected override void OnLeave(EventArgs e)
        {
            // Leaving always marks the value changed and the cell dirty, even if nothing was
            // typed. base.OnLeave is not called, so Leave handlers on this box do not run.
            _ValueChanged_ = true;
            this.EditingControlDataGridView.NotifyCurrentCellDirty(true);
        }

        public virtual void ApplyCellStyleToEditingControl(System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle)
        {
            this.Multiline = false;
            this.BackColor = dataGridViewCellStyle.BackColor;
        }

        public DataGridView EditingControlDataGridView
        {
            get {
                return _DataGridView_;
            }
            set {
                _DataGridView_ = value;
            }
        }

        public object EditingControlFormattedValue
        {
            get {
                return Text;
            }
            set {
                // A null value throws here, because ToString is called on it.
                Text = value.ToString();
            }
        }

        public int EditingControlRowIndex
        {
            get {
                return rowIndex;
            }
            set {
                rowIndex = value;
            }
        }

        public bool EditingControlValueChanged
        {
            get {
                return _ValueChanged_;
            }
            set {
                _ValueChanged_ = value;
            }
        }

        public bool EditingControlWantsInputKey(System.Windows.Forms.Keys keyData, bool dataGridViewWantsInputKey)
        {
            // Modifier keys are masked off, so Shift+Left is handled too. The navigation keys stay
            // with the box for caret movement, and any other key goes to it only when the grid
            // does not want it.
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Prior:
                case Keys.Next:
                case Keys.End:
                case Keys.Home:
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    return true;
                default:
                    return !dataGridViewWantsInputKey;
            }
        }

        public System.Windows.Forms.Cursor EditingPanelCursor
        {
            get {
                return System.Windows.Forms.Cursors.Default;
            }
        }

        public object GetEditingControlFormattedValue(System.Windows.Forms.DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        /// <summary>
        /// The selectAll request is ignored, so the text keeps its current selection.
        /// </summary>
        public void PrepareEditingControlForEdit(bool selectAll)
        {
        }

        public bool RepositionEditingControlOnValueChange
        {
            get {
                return false;
            }
        }
    }

}
