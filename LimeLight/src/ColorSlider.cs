using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

/// <summary>
/// Vertical brightness slider of the colour wheel: a gradient from the end colour at the top to
/// black at the bottom, with a marker at the current position (0 at the bottom to 255 at the top).
/// Dragging with the left button moves the position and tells the value-changed handlers;
/// SetPosition from code does not.
/// </summary>
public class ColorSlider : FocusablePanel
{
	private Color endColor = Color.White;
	private int position;
	private EventHandler valueChanged;

	public ColorSlider()
	{
		SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
	}

	public void SetEndColor(Color color)
	{
		endColor = color;
		Invalidate();
	}

	public void SetPosition(int value)
	{
		position = Math.Max(0, Math.Min(255, value));
		Invalidate();
	}

	public int GetPosition()
	{
		return position;
	}

	public void AddValueChanged(EventHandler handler)
	{
		lock (this)
		{
			valueChanged += handler;
		}
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint(e);
		Rectangle area = ContentPadding;
		if (area.Width <= 0 || area.Height <= 0)
		{
			return;
		}
		using (LinearGradientBrush brush = new LinearGradientBrush(area, endColor, Color.Black, LinearGradientMode.Vertical))
		{
			e.Graphics.FillRectangle(brush, area);
		}
		int y = area.Bottom - 1 - (int)Math.Round((area.Height - 1) * (position / 255f));
		using (Pen dark = new Pen(Color.Black), light = new Pen(Color.White))
		{
			e.Graphics.DrawLine(dark, area.Left, y - 1, area.Right - 1, y - 1);
			e.Graphics.DrawLine(light, area.Left, y, area.Right - 1, y);
			e.Graphics.DrawLine(dark, area.Left, y + 1, area.Right - 1, y + 1);
		}
	}

	protected override void OnMouseDown(MouseEventArgs e)
	{
		base.OnMouseDown(e);
		if (e.Button == MouseButtons.Left)
		{
			MoveTo(e.Y);
		}
	}

	protected override void OnMouseMove(MouseEventArgs e)
	{
		base.OnMouseMove(e);
		if (e.Button == MouseButtons.Left)
		{
			MoveTo(e.Y);
		}
	}

	/// <summary>Moves the position to the given height in the control and reports a change.</summary>
	private void MoveTo(int y)
	{
		Rectangle area = ContentPadding;
		if (area.Height <= 1)
		{
			return;
		}
		int value = (int)Math.Round(255f * (area.Bottom - 1 - y) / (area.Height - 1));
		value = Math.Max(0, Math.Min(255, value));
		if (value != position)
		{
			position = value;
			Invalidate();
			EventHandler handler = valueChanged;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
