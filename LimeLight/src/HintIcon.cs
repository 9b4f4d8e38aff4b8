/*
 * A help icon of fixed size that paints a help image and shows a native hint window beside it
 * while the pointer is over it. Hint text and Text are passed to the NativeChildHost when they are
 * set. On mouse entry they are passed again, the host is parented to this control, aligned to the
 * right, and its window is recreated. Leaving the control destroys that window.
 */
using LimeLight;
using LimeLight.LLDataStructure;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

[Designer(typeof(ControlDesigner2))]
public sealed class HintIcon : Control
{
	private NativeChildHost hintHost;

	private string hintText;

	public HintIcon()
	{
		hintHost = new NativeChildHost();
		hintText = string.Empty;
		ApplySize();
	}

	protected override void OnHandleCreated(EventArgs b)
	{
	}

	protected override void OnResize(EventArgs b)
	{
		base.OnResize(b);
		// Every resize is forced back to 16x16, so neither layout nor the designer can change the
		// icon's footprint. The constructor reaches this through ApplySize.
		base.Size = new Size(16, 16);
	}

	protected override void OnPaint(PaintEventArgs b)
	{
		base.OnPaint(b);
		b.Graphics.DrawImageUnscaled(ButtonPainter.GetResourceImage("[f2a]help.png"), 0, 0);
	}

	protected override void OnMouseEnter(EventArgs b)
	{
		hintHost.SetParentControl(this);
		hintHost.SetAlignment(TooltipPlacement.Right);
		hintHost.SetStatusText(this.GetHintText());
		hintHost.SetWindowTitle(this.Text);
		hintHost.RecreateWindow();
	}

	protected override void OnMouseLeave(EventArgs b)
	{
		hintHost.DestroyWindow();
	}

	private void ApplySize()
	{
		OnResize(new EventArgs());
	}

	public string GetHintText()
	{
		return hintText;
	}

	public void SetHintText(string b)
	{
		hintText = b;
		hintHost.SetStatusText(b);
	}

	[DefaultValue(""), Category("Appearance")]
	public override string Text
	{
		get
		{
			return base.Text;
		}
		set
		{
			base.Text = value;
			hintHost.SetWindowTitle(value);
		}
	}
}
