using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Vertical separator between groups of tool bar items: a sunken line down the middle of its
/// content area. Pressing it with the left button tells the pressed handlers.
/// </summary>
public class Divider : ImageLabel
{
	private EventHandler pressed;

	public void AddPressedHandler(EventHandler handler)
	{
		lock (this)
		{
			pressed += handler;
		}
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint(e);
		Rectangle area = ContentPadding;
		int x = area.Left + area.Width / 2;
		e.Graphics.DrawLine(SystemPens.ControlDark, x, area.Top, x, area.Bottom - 1);
		e.Graphics.DrawLine(SystemPens.ControlLightLight, x + 1, area.Top, x + 1, area.Bottom - 1);
	}

	protected override void OnMouseDown(MouseEventArgs e)
	{
		base.OnMouseDown(e);
		EventHandler handler = pressed;
		if (e.Button == MouseButtons.Left && handler != null)
		{
			handler(this, e);
		}
	}
}
