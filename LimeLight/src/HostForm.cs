/*
 * A 626 by 455 form whose only content is a ColorWheelPicker docked to fill it. The picker is
 * added after InitializeComponent has set the client size.
 */
using System.Windows.Forms;

public sealed class HostForm : CustomFrameForm
{
    private System.ComponentModel.IContainer components;

    public HostForm()
    {
        this.InitializeComponent ();
        ColorWheelPicker colorPicker = new ColorWheelPicker ();
        colorPicker.Dock = DockStyle.Fill;
        this.Controls.Add ((Control) colorPicker);
    }

    private void InitializeComponent()
    {
        this.SuspendLayout();
        this.AutoScaleMode = AutoScaleMode.None;
        this.SetClientSize (new System.Drawing.Size ( 626, 455));
        this.Name = StringDecoder.DecryptString(-580174278);
        this.Text = StringDecoder.DecryptString(-580174278);
        this.ResumeLayout ( false);
    }
}
