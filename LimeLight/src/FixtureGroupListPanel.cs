/*
 * Custom-painted panel that draws a vertical label along its right edge. When wide enough, it also
 * draws one filled bar per fixture group of the active project, with that group's display name.
 * Nothing is cached, so every paint queries the project again.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

public sealed class FixtureGroupListPanel : UserControl
{
    private System.ComponentModel.IContainer components;
    private int _textHeight;

    public FixtureGroupListPanel()
    {
        this.InitializeComponent();
        // Width reserved for the vertical label strip: the font height plus 10 pixels of margin.
        _textHeight = this.Font.Height + 10;
    }

    protected override void Dispose(bool b)
    {
        if (b)
        {
            if (components != null)
            {
                components.Dispose();
            }
        }

        base.Dispose(b);
    }

    private void InitializeComponent()
    {
        SuspendLayout();
        AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        Name = "FixtureGroupDisplay";
        Size = new System.Drawing.Size(261, 458);
        ResumeLayout(false);
    }

    protected override void OnPaint(PaintEventArgs b)
    {
        Graphics g = b.Graphics;

        StringFormat f = new StringFormat();
        f.FormatFlags = StringFormatFlags.DirectionVertical;

        g.DrawString("GROUPS", this.Font, Brushes.Black, new PointF(this.Width - this.Font.Height - 5, 10), f);
        // Rows are drawn only if the panel is wider than the label strip plus one pixel, which
        // keeps the bar width below positive.
        if (this.Width - 1 > _textHeight)
        {
            if (AppController.ActiveProject() != null)
            {
                int y = 0;
                for (int l = 0; l < AppController.ActiveProject().FixtureGroupCount(); l++)
                {
                    LimeLight.LLDataStructure.fixtureGroup fG = AppController.ActiveProject().GetFixtureGroupAt(l);
                    g.FillRectangle(ButtonPainter.GetForeBrush(), 1, y + 1, this.Width - _textHeight, 24);
                    g.DrawString(fG.GetDisplayName(), this.Font, ButtonPainter.GetBlackBrush(), 4, y + 4);
                    // Bars are 24 pixels tall on a 25-pixel pitch, leaving a one-pixel gap; for
                    // example, the third group's bar starts at y = 51.
                    y += 25;
                }
            }
        }
        base.OnPaint(b);
    }
}
