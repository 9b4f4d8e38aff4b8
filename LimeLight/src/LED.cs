/*
 * Provides an LED color picker dialog, a control that paints LED color swatches, and a palette
 * column form. The dialog loads a chosen image into its palette box and closes with an OK or
 * Cancel result. The swatch control reads each LED's output color through
 * AppController.Devices.TryGetColor, paints it as a 20-pixel square on a 25-pixel grid, and, when
 * a swatch is pressed, raises the color-changed handlers with that color. It also draws a bevel
 * that flips between raised and pressed between mouse down and mouse up.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

////////////////////////////////////////////////////////////////////////////////

public sealed class ColorPickerDialog : CustomFrameForm
{
	private System.Windows.Forms.OpenFileDialog tOpenDialog;
	private System.Windows.Forms.PictureBox pbPalette;
	private System.Windows.Forms.PictureBox pbGPL;
	private ImageToggleButton bnLoad;
	private System.Windows.Forms.TrackBar tbBrightness;
	private ImageToggleButton bnOk;
	private ImageToggleButton bnCancel;
	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.Container components = null;

	public ColorPickerDialog()
	{
		InitializeComponent();
		
		// This runs after InitializeComponent, so it replaces the file name set there with the
		// user's pictures folder.
		tOpenDialog.FileName = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		if( disposing )
		{
			if (components != null) 
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}

	#region Windows Form Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorPickerDialog));
		this.pbPalette = new System.Windows.Forms.PictureBox();
		this.pbGPL = new System.Windows.Forms.PictureBox();
		this.bnLoad = new ImageToggleButton();
		this.tbBrightness = new System.Windows.Forms.TrackBar();
		this.bnOk = new ImageToggleButton();
		this.bnCancel = new ImageToggleButton();
		this.tOpenDialog = new System.Windows.Forms.OpenFileDialog();
		((System.ComponentModel.ISupportInitialize)(this.pbPalette)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.pbGPL)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.tbBrightness)).BeginInit();
		this.SuspendLayout();
		// 
		// pbPalette
		// 
		this.pbPalette.Location = new System.Drawing.Point(3, 0);
		this.pbPalette.Name = "pbPalette";
		this.pbPalette.Size = new System.Drawing.Size(342, 249);
		this.pbPalette.TabIndex = 0;
		this.pbPalette.TabStop = false;
		this.pbPalette.Click += new System.EventHandler(this.pbPalette_Click);
		// 
		// pbGPL
		// 
		this.pbGPL.Location = new System.Drawing.Point(373, 2);
		this.pbGPL.Name = "pbGPL";
		this.pbGPL.Size = new System.Drawing.Size(40, 40);
		this.pbGPL.TabIndex = 1;
		this.pbGPL.TabStop = false;
		// 
		// bnLoad
		// 
		this.bnLoad.BackColor = System.Drawing.Color.Transparent;
		this.bnLoad.SetContentBounds(new System.Drawing.Rectangle(3, 2, 69, 31));
		this.bnLoad.SetFocusOnClick(true);
		this.bnLoad.ForeColor = System.Drawing.Color.Transparent;
		this.bnLoad.SetDisplayStyle(ImageToggleButton.DisplayStyle.ImageOffset_4Px);
		this.bnLoad.SetSourceName(string.Empty);
		this.bnLoad.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.bnLoad.Location = new System.Drawing.Point(3, 256);
		this.bnLoad.Name = "bnLoad";
		this.bnLoad.SetExternalToolTip(null);
		this.bnLoad.Size = new System.Drawing.Size(75, 35);
		this.bnLoad.TabIndex = 2;
		this.bnLoad.Text = "&Load";
		this.bnLoad.AddClickHandler(new System.EventHandler(this.bnLoad_Click));
		// 
		// tbBrightness
		// 
		this.tbBrightness.Location = new System.Drawing.Point(97, 256);
		this.tbBrightness.Name = "tbBrightness";
		this.tbBrightness.Size = new System.Drawing.Size(248, 42);
		this.tbBrightness.TabIndex = 3;
		this.tbBrightness.TickStyle = System.Windows.Forms.TickStyle.Both;
		// 
		// bnOk
		// 
		this.bnOk.BackColor = System.Drawing.Color.Transparent;
		this.bnOk.SetContentBounds(new System.Drawing.Rectangle(3, 2, 75, 27));
		this.bnOk.SetFocusOnClick(true);
		this.bnOk.ForeColor = System.Drawing.Color.Transparent;
		this.bnOk.SetDisplayStyle(ImageToggleButton.DisplayStyle.ImageOffset_4Px);
		this.bnOk.SetSourceName(string.Empty);
		this.bnOk.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.bnOk.Location = new System.Drawing.Point(351, 48);
		this.bnOk.Name = "bnOk";
		this.bnOk.SetExternalToolTip(null);
		this.bnOk.Size = new System.Drawing.Size(81, 31);
		this.bnOk.TabIndex = 4;
		this.bnOk.Text = "OK";
		this.bnOk.AddClickHandler(new System.EventHandler(this.bnOk_Click));
		// 
		// bnCancel
		// 
		this.bnCancel.BackColor = System.Drawing.Color.Transparent;
		this.bnCancel.SetContentBounds(new System.Drawing.Rectangle(3, 2, 75, 27));
		this.bnCancel.SetFocusOnClick(true);
		this.bnCancel.ForeColor = System.Drawing.Color.Transparent;
		this.bnCancel.SetDisplayStyle(ImageToggleButton.DisplayStyle.ImageOffset_4Px);
		this.bnCancel.SetSourceName(string.Empty);
		this.bnCancel.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.bnCancel.Location = new System.Drawing.Point(351, 85);
		this.bnCancel.Name = "bnCancel";
		this.bnCancel.SetExternalToolTip(null);
		this.bnCancel.Size = new System.Drawing.Size(81, 31);
		this.bnCancel.TabIndex = 5;
		this.bnCancel.Text = "Cancel";
		this.bnCancel.AddClickHandler(new System.EventHandler(this.bnCancel_Click));
		// 
		// tOpenDialog
		// 
		this.tOpenDialog.FileName = StringDecoder.DecryptString(-580135201);
		this.tOpenDialog.Filter = StringDecoder.DecryptString(-580135191);
		this.tOpenDialog.Title = StringDecoder.DecryptString(-580135293);
		// 
		// ColorPickerDialog
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
		this.SetClientSize(new System.Drawing.Size(446, 309));
		this.Controls.Add(this.bnCancel);
		this.Controls.Add(this.bnOk);
		this.Controls.Add(this.tbBrightness);
		this.Controls.Add(this.bnLoad);
		this.Controls.Add(this.pbGPL);
		this.Controls.Add(this.pbPalette);
		this.Name = "LEDColorPalette";
		this.Text = "LED Color Palette";
		((System.ComponentModel.ISupportInitialize)(this.pbPalette)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.pbGPL)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.tbBrightness)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();

	}
	#endregion

	private void bnLoad_Click(object sender, EventArgs e)
	{
		// The bitmap is loaded only when the user confirms with OK.
		if (tOpenDialog.ShowDialog() == DialogResult.OK)
			pbPalette.Image = new Bitmap(tOpenDialog.FileName);
	}

	private void bnOk_Click(object sender, EventArgs e)
	{
		// DialogResult is set before Close so that a caller of ShowDialog reads OK.
		DialogResult = DialogResult.OK;
		Close();	
	}

	private void pbPalette_Click(object sender, EventArgs e)
	{

	}

	private void bnCancel_Click(object sender, EventArgs e)
	{
		DialogResult = DialogResult.Cancel;
		Close();	
	}

}

////////////////////////////////////////////////////////////////////////////////

sealed class ColorPaletteControl : Control
{
	/// <summary>
	/// OnMouseDown raises these handlers; both add and remove are synchronized on the instance.
	/// </summary>
	private ColourChangedEventHandler OnLEDColor;
	private int startX = 0;
	private int startY = 0;

	/// <summary>
	/// Maps a swatch position to an LED name as column * rowsPerColumn + row. At the default height
	/// there are 3 rows per column, so entries 0–2 fill the first column from top to bottom.
	/// </summary>
	private string[] ledColorIndex = new string[30]
		{
			"LED1", "LED4", "LED7", "LED10", 
			"LED2", "LED5", "LED8", "LED11",
			"LED3", "LED6", "LED9", "LED12", 
			"LED13", "LED16", "LED19", "LED22",
			"LED14", "LED17", "LED20", "LED23",
			"LED15", "LED18", "LED21", "LED24", 
			"LED25", "LED26", "LED27", "LED28", 
			"LED29", "LED30"
		};

	public ColorPaletteControl()
	{
		// 250x77 gives 10 columns of 3 swatches at a 25-pixel pitch, which makes 30 slots,
		// matching ledColorIndex.
		Size = new Size(250, 77);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddColorChanged(ColourChangedEventHandler pHandler)
	{
		OnLEDColor += pHandler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveColorChanged(ColourChangedEventHandler pHandler)
	{
		OnLEDColor -= pHandler;
	}

	protected override void OnPaint(PaintEventArgs pe)
	{
		base.OnPaint(pe);
		Graphics gr = pe.Graphics;

		// Math.Ceiling(2.5) gives a 3-pixel margin; OnMouseDown uses the same value so hit testing
		// lines up with painting.
		int offset = (int)Math.Ceiling(2.5);
		if (AppController.Devices == null)
			return;

		// Color
		int index = 0;
		for (int x = offset; x < Width; x += 25)
			for (int y = offset; y < Height; y += 25)
			{
				int r, g, b;
				// A swatch whose color can't be read stays unpainted but still uses up its index,
				// so later positions keep their LEDs.
				if (AppController.Devices.TryGetColor("Output", ledColorIndex[index], out r, out g, out b))
				{
					Brush b1 = new SolidBrush(Color.FromArgb(r, g, b));
					gr.FillRectangle(b1, new Rectangle(x, y, 20, 20));
					DrawSelect(gr, x, y, false);
				}
				++index;
				if (index >= ledColorIndex.Length)
					break;
			}
	}

	/// <summary>
	/// Draws a 1-pixel bevel just outside the 20x20 swatch. With click false it uses white for top
	/// and left and the mid pen for bottom and right (raised); with click true the pens swap
	/// (pressed).
	/// </summary>
	private void DrawSelect(Graphics gr, int x, int y, bool click)
	{
		Pen p1 = click ? ButtonPainter.GetMidPen() : ButtonPainter.GetWhitePen();
		Pen p2 = click ? ButtonPainter.GetWhitePen() : ButtonPainter.GetMidPen();
		gr.DrawLine(p1, x - 1, y - 1, x + 20, y - 1);
		gr.DrawLine(p1, x - 1, y - 0, x - 1, y + 20);

		gr.DrawLine(p2, x - 0, y + 20 + 1, x + 20, y + 20 + 1);
		gr.DrawLine(p2, x + 20 + 1, y - 0, x + 20 + 1, y + 20);
	}

	protected override void OnMouseDown(MouseEventArgs e)
	{
		base.OnMouseDown(e);

		if (AppController.Devices == null)
			return;

		int offset = (int)Math.Ceiling(2.5);
		int mx = e.X - offset;
		int my = e.Y - offset;
		int range = 25;
		// This is the number of rows per column: 77 / 25 = 3.
		int row = Height / range;
		// Clicks in the 5-pixel gaps are ignored. Example: a click at (60,40) gives mx=57 and
		// my=37, with remainders 7 and 12, so column 2 and row 1, index 2*3+1 = 7, which is
		// "LED11".
		if (mx % range < 20 && my % range < 20)
		{
			int colIndex = mx / range;
			int rowIndex = my / range;
			int index = colIndex * row + rowIndex;
			int r, g, b;
			
			if (AppController.Devices.TryGetColor("Output", ledColorIndex[index], out r, out g, out b))
			{
				if (OnLEDColor != null)
					OnLEDColor(this, new ColourChangedEventArgs(Color.FromArgb(r, g, b)));
				// Stores the origin of the pressed swatch so that OnMouseUp can redraw it as
				// raised.
				startX = offset + colIndex * range;
				startY = offset + rowIndex * range;

				// The pressed bevel is drawn directly with CreateGraphics, and only on the UI
				// thread.
				if (!this.InvokeRequired)
					using (Graphics gLED = this.CreateGraphics())
						DrawSelect(gLED, startX, startY, true);
			}
		}
	}

	protected override void OnMouseUp(MouseEventArgs e)
	{
		base.OnMouseUp(e);

		// Restores the raised bevel on the last pressed swatch; before any press, startX and
		// startY are 0.
		if (!this.InvokeRequired)
			using (Graphics gLED = this.CreateGraphics())
				DrawSelect(gLED, startX, startY, false);
	}
}

////////////////////////////////////////////////////////////////////////////////

sealed class PaletteColumn : FixtureChannelsForm
{
	/// <summary>
	/// Passes the column palette-frame kind and a decoded title to the base form.
	/// </summary>
	public PaletteColumn()
		: base(AttributeGroup.PaletteFrameKind.Col, StringDecoder.DecryptString(-580174111))
	{
	}
}
