/*
 * A grid text editor with a docked button on its right edge. The button asks an ImageGridView to
 * pick a cell value and takes that value when the pick succeeds, and the text margin is kept clear
 * of the button.
 */
using System;
using System.Windows.Forms;

namespace LimeLight.GUIComponents
{
    public class LLDataGridViewSelectorBox : LLDataGridViewTextBox
    {
        private ImageToggleButton dropdown;

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        public LLDataGridViewSelectorBox()
        {
            dropdown = new ImageToggleButton();
            dropdown.Dock = DockStyle.Right;
            dropdown.Text = "/\\";
            dropdown.Width = 25;
            dropdown.AddClickHandler(new EventHandler(this.dropdown_Click));
            Controls.Add(dropdown);
        }

        private void dropdown_Click(object sender, EventArgs e)
        {
            // Works only inside an ImageGridView. The handler receives the row index, the current
            // column and the current text, and reports back through ev.selected and ev.cellValue.
            ImageGridView ard = EditingControlDataGridView as ImageGridView;
            if (ard == null)
                return;
            SelectionEventArgs ev = new SelectionEventArgs(this, this.rowIndex, EditingControlDataGridView.CurrentCellAddress.X, this.Text);
            ard.RaiseChanged(ev);
            if (ev.selected)
            {
                Text = ev.cellValue;
            }
        }

        /// <summary>
        /// Replaces the base styling rather than calling it, and adds a Fixed3D border.
        /// </summary>
        public override void ApplyCellStyleToEditingControl(System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle)
        {
            Multiline = false;
            BackColor = dataGridViewCellStyle.BackColor;
            BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        }

        /// <summary>
        /// Margin width is the button width plus 1 here and plus 3 after a resize.
        /// </summary>
        protected override void OnCreateControl()
        {
            if (dropdown != null)
                SetSelSize(0, dropdown.Width+1);
            base.OnCreateControl();
        }

        protected override void OnResize(EventArgs e)
        {
            if (dropdown != null)
                SetSelSize(0, dropdown.Width + 3);
            base.OnResize(e);
        }

        private void SetSelSize(int IPoffset, int DOTwidth)
        {
            // The width goes in the high 16 bits and the offset in the low 16 bits, so a width of
            // 26 with offset 0 gives 0x1A0000.
            int dwParam = 0x10000 * DOTwidth + IPoffset;
            SendMessage(this.Handle, 0xD3, 0x3, dwParam);
        }
    }
}
