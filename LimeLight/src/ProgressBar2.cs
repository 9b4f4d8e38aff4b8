using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Track of a <see cref="ValueSlider"/>: a skinned label that fills the part of its content area
/// given by a fraction (0 to 1), left to right when horizontal and bottom to top when vertical,
/// with its text drawn over the fill when the text is visible.
/// </summary>
public sealed class ProgressBar2 : ImageLabel
{
    private float fraction;

    private Orientation orientation = Orientation.Horizontal;

    public ProgressBar2()
    {
    }

    public float GetFraction()
    {
        return fraction;
    }

    /// <summary>
    /// Sets the filled fraction as given and repaints; the fill drawn is kept within 0 to 1.
    /// </summary>
    public void SetFraction(float value)
    {
        fraction = value;
        Refresh();
    }

    public Orientation GetOrientation()
    {
        return orientation;
    }

    public void SetOrientation(Orientation value)
    {
        orientation = value;
        Refresh();
    }

    public void SetTextVisible(bool value)
    {
        ShowText = value;
        Refresh();
    }

    /// <summary>
    /// Draws the skin, then the fill, then lets the label draw its text and image over the fill.
    /// </summary>
    protected override void DrawContent(Graphics g, Point offset)
    {
        if (DrawSkin)
        {
            Skin.DrawAt(g, offset);
        }
        Rectangle content = ContentPadding;
        content.Offset(offset);
        float shown = fraction < 0f || float.IsNaN(fraction) ? 0f : (fraction > 1f ? 1f : fraction);
        if (content.Width > 0 && content.Height > 0)
        {
            Rectangle fill;
            if (orientation == Orientation.Horizontal)
            {
                int width = (int)(content.Width * shown);
                fill = new Rectangle(content.X, content.Y, width, content.Height);
            }
            else
            {
                int height = (int)(content.Height * shown);
                fill = new Rectangle(content.X, content.Bottom - height, content.Width, height);
            }
            if (fill.Width > 0 && fill.Height > 0)
            {
                using (SolidBrush brush = new SolidBrush(Enabled ? ButtonPainter.GetLimeColor() : ButtonPainter.GetGrayColor()))
                {
                    g.FillRectangle(brush, fill);
                }
            }
        }
        bool drawSkin = DrawSkin;
        DrawSkin = false;
        try
        {
            base.DrawContent(g, offset);
        }
        finally
        {
            DrawSkin = drawSkin;
        }
    }
}
