using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Frame control drawn by ButtonPainter at a fixed size.
/// </summary>
public sealed class TransparentControl : Control
{
	Color color;
	bool isTransparent;
	public TransparentControl(bool useTransparency)
	{
		ButtonPainter.EnsureInitialized(true);
		color = ButtonPainter.GetForeColor();
		isTransparent = useTransparency;
	}

        protected override void SetBoundsCore(global::System.Int32 x, global::System.Int32 y, global::System.Int32 width, global::System.Int32 height, global::System.Windows.Forms.BoundsSpecified specified)
        {
            // Requested width and height are ignored; the control always takes
            // ButtonPainter.DefaultSize.
            base.SetBoundsCore(x, y,
                               ButtonPainter.DefaultSize.Width, ButtonPainter.DefaultSize.Height,
                               specified);
        }

        protected override void OnResize(global::System.EventArgs e)
        {
            ButtonPainter.ApplyBevelRegion(this);
            base.OnResize(e);
        }

	protected override CreateParams CreateParams
	{
		get
		{
			CreateParams cp = base.CreateParams;
			if (isTransparent)
			{
				// 0x20 is WS_EX_TRANSPARENT, so windows beneath are painted before this control.
				cp.ExStyle |= 0x00000020;
			}
			return cp;
		}
	}

	/// <summary>
	/// Background painting is skipped so content beneath stays visible behind the frame.
	/// </summary>
	protected override void OnPaintBackground(global::System.Windows.Forms.PaintEventArgs e)
	{ }

	protected void InvalidateParent()
	{
		if (Parent == null) { return; }
		Rectangle rectangle = new Rectangle(Location, Size);
		Parent.Invalidate(rectangle, true);
	}

	protected override void OnPaint(global::System.Windows.Forms.PaintEventArgs e)
	{
		if (isTransparent)
		{
			ButtonPainter.DrawHoverFrame(e.Graphics, color);
		}
		else
		{
			ButtonPainter.DrawFrameWithColor(e.Graphics, color);
		}
		base.OnPaint(e);
	}

	public void SetBackColor(Color color)
	{
		// Transparent falls back to the painter's fore color, because the frame always needs a
		// drawable color.
		if (color == Color.Transparent)
		{
			this.color = ButtonPainter.GetForeColor();
		}
		else
		{
			this.color = color;
		}
		Refresh();
	}

	public Color GetBackColor()
	{
		return color;
	}
}
