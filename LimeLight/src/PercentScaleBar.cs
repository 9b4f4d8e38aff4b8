/*
 * Draws a percent scale header into a cached bitmap when the control is resized, and copies that
 * bitmap onto the control when it paints. On each resize it picks how many steps to divide 0–100%
 * into by measuring the label widths, then draws evenly spaced labels and tick marks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LimeLight.GUI;

internal sealed class PercentScaleBar : FocusablePanel
{
    private Color backgroundColor;
    private Color headerColor;
    private Rectangle headerRect;
    private Bitmap buffer;
    private Font labelFont;
    /// <summary>
    /// Candidate step counts, tried from finest to coarsest.
    /// </summary>
    private int[] divisions = new int[] { 10, 5, 4, 2, 1 };

    public PercentScaleBar()
    {
        Skin.SkipFill = true;
        backgroundColor = ButtonPainter.GetBorderDarkColor();
        headerColor = ButtonPainter.GetBorderMidColor();
        labelFont = new Font(Font.FontFamily, 8f, FontStyle.Regular);
    }

    protected override void OnResize(EventArgs b)
    {
        base.OnResize(b);
        Rectangle content = GetContentPadding();
        // A zero-sized content area leaves the previous buffer as it is.
        if (content.Width <= 0 || content.Height <= 0)
            return;

        headerRect = new Rectangle(0, 0, content.Width, 20);
        // The bitmap is reused when the size has not changed.
        if (buffer == null || buffer.Size != content.Size)
            buffer = new Bitmap(content.Width, content.Height);

        using (Graphics g = Graphics.FromImage(buffer))
        {
            g.Clear(backgroundColor);
            g.FillRectangle(new SolidBrush(headerColor), headerRect);
            for (int i = 0; i < divisions.Length; i++)
            {
                float total = 0f;
                // Adds up the widths of all labels for this step count, stopping early once the
                // sum is wider than the buffer.
                for (int j = 0; j <= divisions[i]; j++)
                {
                    string label = (100 / divisions[i] * j).ToString() + StringDecoder.DecryptString(-580175285);
                    total += g.MeasureString(label, labelFont).Width;
                    if (total > buffer.Width)
                        break;
                }
                if (total < buffer.Width)
                {
                    // The first count whose labels fit selects the count at the next index, capped
                    // at the last entry. For example, if ten steps fit, five steps are drawn: 0,
                    // 20, 40, 60, 80, 100.
                    int count = divisions[Math.Min(i + 1, divisions.Length - 1)];
                    for (int j = 0; j <= count; j++)
                    {
                        // Integer division, so a count of 4 gives steps of 25.
                        string label = (100 / count * j).ToString() + StringDecoder.DecryptString(-580175285);
                        SizeF size = g.MeasureString(label, labelFont);
                        // Width 200 with count 5 puts step 2 at x = 80.
                        float x = (float)buffer.Width / (float)count * j;
                        // The label is centred on its tick and then shifted to stay inside the
                        // buffer.
                        float left = x - size.Width / 2f;
                        if (left < 0f)
                            left = 0f;
                        else if (left + size.Width > buffer.Width)
                            left = buffer.Width - size.Width;
                        g.DrawString(label, labelFont, ButtonPainter.GetBlackBrush(), new PointF(left, 1f));
                        // The tick runs from 4 pixels above the header's bottom down to the bottom
                        // edge.
                        g.DrawLine(new Pen(ButtonPainter.GetBlackBrush()), new PointF(x, headerRect.Bottom - 4), new PointF(x, headerRect.Bottom));
                    }
                    break;
                }
            }
        }
    }

    protected override void OnPaint(PaintEventArgs b)
    {
        base.OnPaint(b);
        if (buffer != null)
            b.Graphics.DrawImageUnscaled(buffer, GetContentPadding().Location);
    }
}
