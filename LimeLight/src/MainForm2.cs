/*
 * Borderless window filled by a single ButtonStripPanel, with its client width kept equal to the
 * panel's right edge.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using LimeLight;

public sealed class MainForm2 : CustomFrameForm
{
    private System.ComponentModel.IContainer components;
    public ButtonStripPanel Preview;

    public MainForm2()
    {
        this.InitializeComponent();
        this.Icon = ButtonPainter.GetResourceIcon("arr.ico");
        Preview = new ButtonStripPanel();
        this.Preview.Dock = DockStyle.Fill;
        this.Controls.Add(this.Preview);
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        if (Preview != null)
        {
            // Only the width follows the panel and the height is kept. SetClientSize is called
            // only when the size differs, and the null check covers resizes raised before the
            // constructor assigns Preview.
            Size c = new Size(Preview.GetRightEdge(), this.GetClientSize().Height);
            if (c != this.GetClientSize())
                this.SetClientSize(c);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.SuspendLayout();
        // VScrollForm
        this.SetBorderFlags(CustomFrameForm.BorderFlags.NoControlBox);
        this.AutoScaleMode = AutoScaleMode.None;
        this.SetClientSize(new Size(532, 303));
        this.Name = "VScrollForm";
        this.Text = "VScrollForm";
        this.ResumeLayout(false);
    }
}
