/*
 * Draws a fixed-layout card for one AccessLevel2 value. The constructor builds a rounded-rectangle
 * outline once from the control's starting size, and UpdateArguments picks the caption,
 * capability, description, status text and image for that level. OnPaint draws the outline, image
 * and four text lines at fixed pixel positions. The mouse enter and leave overrides flip a
 * selected flag that switches the outline and text to a highlight colour over a grey fill.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

internal sealed class InfoCard : Control
{
    private GraphicsPath _path;
    private string _caption;
    private string _capability;
    private string _description;
    private string _status;
    private Image _image;

    private AccessLevel2 _type;
    private bool _selected;

    public InfoCard(AccessLevel2 type)
    {
        // The size comes from the static DefaultSize field declared below, which hides Control's
        // own DefaultSize property. The path is computed from this size only here, so resizing the
        // card later leaves the outline at its original dimensions.
        this.Size = InfoCard.DefaultSize;

        _type = type;

        int width = this.Width;
        int height = this.Height;

        // The outline is inset 2 pixels on the top and left and 3 on the right and bottom, with 16
        // pixel arcs (radius 8) at the corners. For the default 500 by 100 size, the top edge runs
        // from x 10 to 489, the top right arc spans x 481 to 497, and the right edge sits at x
        // 497.
        _path = new GraphicsPath();

        // Top left -> Top right
        _path.AddLine(10, 2, width - 11, 2);

        // Top right corner
        _path.AddArc(width - 19, 2, 16, 16, -90, 90);

        // Top right -> Bottom right
        _path.AddLine(width - 3, 10, width - 3, height - 11);

        // Bottom right corner
        _path.AddArc(width - 19, height - 19, 16, 16, 0, 90);

        // Bottom right -> bottom left
        _path.AddLine(width - 11, height - 3, 10, height - 3);

        // Bottom left corner
        _path.AddArc(2, height - 19, 16, 16, 90, 90);

        // Bottom left -> top left
        _path.AddLine(2, height - 11, 2, 10);

        // Top left corner
        _path.AddArc(2, 2, 16, 16, 180, 90);

        // Set the text and image.
        this.UpdateArguments();
    }

    /// <summary>
    /// This is a public mutable static field, so changing it affects the size and outline of every
    /// card created afterwards.
    /// </summary>
    public static new Size DefaultSize = new Size(500, 100);

    private void UpdateArguments()
    {
        // Full and Limited share the same status key and image key; a value with no case here
        // leaves all five fields unset.
        switch (_type)
        {
            case AccessLevel2.Full:
                _caption = StringDecoder.DecryptString(-580151634);
                _capability = StringDecoder.DecryptString(-580151621);
                _description = StringDecoder.DecryptString(-580151712);
                _status = StringDecoder.DecryptString(-580151763);
                _image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580151861));
                break;
            case AccessLevel2.Limited:
                _caption = StringDecoder.DecryptString(-580137905);
                _capability = StringDecoder.DecryptString(-580151841);
                _description = StringDecoder.DecryptString(-580151926);
                _status = StringDecoder.DecryptString(-580151763);
                _image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580151861));
                break;
            case AccessLevel2.Expired:
                _caption = StringDecoder.DecryptString(-580151985);
                _capability = StringDecoder.DecryptString(-580151969);
                _description = StringDecoder.DecryptString(-580152059);
                _status = StringDecoder.DecryptString(-580152094);
                _image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580152188));
                break;
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        Font _baseFont = new Font(this.Font.FontFamily, 9);
        Font _baseFontLarge = new Font(_baseFont.FontFamily, 11, FontStyle.Bold);
        Font _baseFontMediumBold = new Font(_baseFont, FontStyle.Bold);
        // When selected, the outline and text use ButtonPainter's green colour; otherwise they are
        // black.
        Brush _drawingBrush = _selected ? new SolidBrush(ButtonPainter.GetGreenColor()) : Brushes.Black;

        Graphics g = e.Graphics;

        g.SmoothingMode = SmoothingMode.AntiAlias;

        g.DrawPath(new Pen(_drawingBrush, 3), _path);

        // The fill is drawn after the outline, so the grey covers the inner half of the 3 pixel
        // stroke while the pointer is over the card.
        if (_selected)
        {
            g.FillPath(new SolidBrush(Color.FromArgb(208, 208, 208)), _path);
        }

        if (_image != null)
        {
            g.DrawImage(_image, 8, 15, _image.Width, _image.Height);
        }

        g.DrawString(_caption, _baseFontLarge, _drawingBrush, 114, 32);
        // The status line stays red for Expired whether or not the card is hovered.
        g.DrawString(_status, _baseFontMediumBold, _type == AccessLevel2.Expired ? Brushes.Red : _drawingBrush, 8, 72);
        g.DrawString(_capability, _baseFontMediumBold, _drawingBrush, 250, 19);
        // The Limited description starts lower, at y 51 instead of 36.
        g.DrawString(_description, _baseFont, _drawingBrush, 250, _type == AccessLevel2.Limited ? 51 : 36);
    }

    protected override void OnMouseEnter(EventArgs e)
    {
        base.OnMouseEnter(e);

        _selected = true;
        // Refresh repaints synchronously, so the highlight appears as soon as the pointer enters.
        this.Refresh();
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);

        _selected = false;
        this.Refresh();
    }
}
