using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// A timestatus bar, with text in the center
/// </summary>
internal sealed class CaptionBar : ImageToggleButton
{
	/// <summary>
	/// The text to draw on the status bar
	/// </summary>
	private string Status = "";

	/// <summary>
	/// The default height (if no font is specified)
	/// </summary>
	private int StatusHeight = 15;

	/// <summary>
	/// To draw the text
	/// </summary>
	private System.Drawing.Font TimeFont;

	/// <summary>
	/// The font is built from the default 15 pixel bar, giving a size of about 6.5.
	/// </summary>
	public CaptionBar()
	{
		CreateFont();
	}

	/// <summary>
	/// Returns the size without the status bar
	/// </summary>
	/// <returns></returns>
	protected override Size GetContentSize()
	{
		// The strip of StatusHeight pixels at the bottom is kept out of the content area.
		return new Size(this.Width, this.Height - StatusHeight);
	}

	/// <summary>
	/// Create the font
	/// </summary>
	private void CreateFont()
	{
		// Zero or a negative size means automatic scaling: 0.433 of the bar height, e.g. 15 gives
		// about 6.5 and 30 gives about 13.
		if (TimeFontHeight > 0)
			TimeFont = new System.Drawing.Font(this.Font.FontFamily, TimeFontHeight);
		else
			TimeFont = new System.Drawing.Font(this.Font.FontFamily, StatusHeight*0.433f);

	}

	protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
	{
		base.OnPaint (pe);

		System.Drawing.Graphics g = pe.Graphics;

		// The bar is painted after the base content so it draws over the bottom strip.
		g.FillRectangle(ButtonPainter.GetSeparatorBrush(), 0, Height-StatusHeight, Width, StatusHeight);

		System.Drawing.SizeF stringSize = g.MeasureString(Status, TimeFont);
		// The text is centred horizontally and vertically within the bar, then raised by 2 pixels.
		System.Drawing.PointF drawPoint =  new System.Drawing.PointF(
			Width/2.0f - stringSize.Width/2.0f,
			StatusHeight/2.0f - stringSize.Height/2.0f + (Height - StatusHeight)-2);

		g.DrawString(Status, TimeFont, ButtonPainter.GetBlackBrush(), drawPoint);
	}

	/// <summary>
	/// Public method to change the status bar's height
	/// </summary>
	/// <param name="height"></param>
	public void SetBarHeight(int height)
	{
		// The font is rebuilt because the automatic size depends on the bar height.
		StatusHeight = height;
		CreateFont();
		this.OnResize(new System.EventArgs());
	}

	/// <summary>
	/// Public method to get the status bar's height
	/// </summary>
	/// <returns></returns>
	public int GetBarHeight()
	{
		return StatusHeight;
	}

	/// <summary>
	/// Public method to set the status bar's status
	/// </summary>
	/// <param name="s"></param>
	public void SetCaption(string s)
	{
		Status = s;
		Refresh();
	}

	/// <summary>
	/// Public method to get the status bar's status
	/// </summary>
	/// <returns></returns>
	public string GetCaption()
	{
		return Status;
	}

	/// <summary>
	/// Set the time's fontsize. To return to automatically scaling font size,
	/// send a parameter of zero
	/// </summary>
	/// <param name="value"></param>
	public void SetCaptionFontSize(float value)
	{
		this.TimeFontHeight = value;
		CreateFont();
		Refresh();
	}

	/// <summary>
	/// Get the time's font height
	/// </summary>
	/// <returns></returns>
	public float GetCaptionFontSize()
	{
		return TimeFontHeight;
	}

	#region Private member fields

	/// <summary>
	/// The font size for the time
	/// </summary>
	private float TimeFontHeight = 0;

	#endregion

}
