/*
 * Implements a color picker control: a bitmap wheel sets hue and saturation, a vertical slider
 * sets brightness, and three channel sliders or a palette edit the same color in RGB, CMY or HSV
 * terms. The constructor loads the wheel image, derives click and drawing regions from its pixels,
 * and lays out the child controls. Wheel clicks, slider scrolls, palette picks and SetColor all
 * pass through ApplyColor or OnValueChanged, which keep `selected` (hue and saturation at full
 * value) and `currentColor` (the same color at the brightness slider's value) in step.
 * OnValueChanged then raises the value-changed event with flags translated into the space set by
 * SetColorScale.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

/// <summary>
/// A wheel to pick hue and saturation from, a slider for the value and channel sliders for the chosen color.
/// </summary>
public sealed partial class ColorWheelPicker : UserControl
{
	/// <summary>
	/// Gets the recommend size for a ColorWheelPicker
	/// </summary>
	public static new Size DefaultSize = new Size(250, 330);

	private EventHandler valueChanged;

	private StateChangedEventHandler colorSelected;

	/// <summary>
	/// Wheel bitmap; replaced in the constructor by the resource image, whose pixels are sampled
	/// for every pick.
	/// </summary>
	private Bitmap im = new Bitmap(200, 200);

	/// <summary>
	/// Marker centre in control coordinates, that is, the image pixel plus the (px, py) offset.
	/// </summary>
	private int markerX;

	private int markerY;

	private Region wheelRegion;

	private Region areaRegion;

	private Region wheelMask;

	private Region antialiasRegion;

	/// <summary>
	/// px and py offset the wheel image inside the control.
	/// </summary>
	private int px = 3;

	private int py = 3;

	private int diameter = 200;

	/// <summary>
	/// margin widens the clickable circle by 20 pixels beyond the wheel; border is the width of the
	/// gradient ring around it.
	/// </summary>
	private int margin = 20;

	private int border = 3;

	/// <summary>
	/// Hue and saturation from the wheel, kept at full value; it also sets the bright end of the
	/// brightness slider.
	/// </summary>
	private HsvColor selected = new HsvColor();

	/// <summary>
	/// Color last reported to listeners: `selected` with the brightness slider's value applied.
	/// </summary>
	private HsvColor currentColor = new HsvColor();

	private LinearGradientBrush offsetBrush;

	private ColorSlider colorPicker;

	private PaintAction repaint;

	private PickerMode mode;

	private ColorMixerPanel.ColorMixMode colorScale = ColorMixerPanel.ColorMixMode.Hsv;

	public float Red;

	public float Green;

	public float Blue;

	public float Cyan;

	public float Magenta;

	public float Yellow;

	public float Hue;

	public float Saturation;

	public float Lightness;

	private IContainer components;

	private Panel pnl;

	private ValueSlider firstSlider;

	private ValueSlider secondSlider;

	private ValueSlider thirdSlider;

	private ImageToggleButton hsvButton;

	private ImageToggleButton cmyButton;

	private ImageToggleButton rgbButton;

	private ImageToggleButton paletteButton;

	private ColorPaletteControl palette;

	#region UICode
	/// <summary>
	/// Builds the child controls; the panel, button and slider positions and widths set here are
	/// recalculated by the constructor once the wheel image is loaded.
	/// </summary>
	private void InitializeComponent()
	{
		var componentResourceManager = new ComponentResourceManager(typeof(ColorWheelPicker));
		this.pnl = new Panel();
		this.palette = new ColorPaletteControl();
		this.paletteButton = new ImageToggleButton();
		this.thirdSlider = new ValueSlider();
		this.secondSlider = new ValueSlider();
		this.firstSlider = new ValueSlider();
		this.hsvButton = new ImageToggleButton();
		this.cmyButton = new ImageToggleButton();
		this.rgbButton = new ImageToggleButton();
		this.colorPicker = new ColorSlider();
		this.pnl.SuspendLayout();
		base.SuspendLayout();
		this.pnl.Controls.Add(this.palette);
		this.pnl.Controls.Add(this.paletteButton);
		this.pnl.Controls.Add(this.thirdSlider);
		this.pnl.Controls.Add(this.secondSlider);
		this.pnl.Controls.Add(this.firstSlider);
		this.pnl.Controls.Add(this.hsvButton);
		this.pnl.Controls.Add(this.cmyButton);
		this.pnl.Controls.Add(this.rgbButton);
		this.pnl.Location = new Point(0, 241);
		this.pnl.Name = "colorGroupBox";
		this.pnl.Size = new Size(271, 210);
		this.pnl.TabIndex = 2;
		this.palette.Location = new Point(0, 109);
		this.palette.Name = "hexTextBox";
		this.palette.Size = new Size(250, 77);
		this.palette.TabIndex = 10;
		this.palette.Text = "hexTextBox";
		this.palette.Visible = false;
		this.palette.AddColorChanged(new ColourChangedEventHandler((object a, ColourChangedEventArgs e) =>
			{
				this.ApplyColor(e.Colour);
				this.OnValueChanged(LevelChangedEventArgs.StatusFlags.Hue | LevelChangedEventArgs.StatusFlags.Saturation | LevelChangedEventArgs.StatusFlags.Value);
			}));
		this.paletteButton.BackColor = Color.Transparent;
		this.paletteButton.SetContentBounds(new Rectangle(3, 2, 50, 21));
		this.paletteButton.SetFocusOnClick(true);
		this.paletteButton.ForeColor = Color.Transparent;
		this.paletteButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.paletteButton.SetAccentColor(Color.Lime);
		this.paletteButton.SetTransparencyKey(Color.Transparent);
		this.paletteButton.Location = new Point(186, 0);
		this.paletteButton.Name = "hexRadioButton";
		this.paletteButton.Size = new Size(56, 25);
		this.paletteButton.TabIndex = 9;
		this.paletteButton.Text = "Hex";
		this.paletteButton.AddClickHandler(new EventHandler((object a, EventArgs e) =>
			{
				this.SetMode(PickerMode.Palette);
			}));
		this.thirdSlider.SetOrientation(Orientation.Horizontal);
		this.thirdSlider.Location = new Point(0, 78);
		this.thirdSlider.SetMaximum(1f);
		this.thirdSlider.SetMinimum(0f);
		this.thirdSlider.Name = "blueChannel";
		this.thirdSlider.SetSnapToStep(false);
		this.thirdSlider.Size = new Size(206, 25);
		this.thirdSlider.TabIndex = 5;
		this.thirdSlider.SetValueLabel(null);
		this.thirdSlider.SetValue(0f);
		this.thirdSlider.AddSecondaryScrollHandler(new ScrollEventHandler(this.OnChannelScroll));
		this.secondSlider.SetOrientation(Orientation.Horizontal);
		this.secondSlider.Location = new Point(0, 52);
		this.secondSlider.SetMaximum(1f);
		this.secondSlider.SetMinimum(0f);
		this.secondSlider.Name = "greenChannel";
		this.secondSlider.SetSnapToStep(false);
		this.secondSlider.Size = new Size(206, 25);
		this.secondSlider.TabIndex = 4;
		this.secondSlider.SetValueLabel(null);
		this.secondSlider.SetValue(0f);
		this.secondSlider.AddSecondaryScrollHandler(new ScrollEventHandler(this.OnChannelScroll));
		this.firstSlider.SetOrientation(Orientation.Horizontal);
		this.firstSlider.Location = new Point(0, 26);
		this.firstSlider.SetMaximum(1f);
		this.firstSlider.SetMinimum(0f);
		this.firstSlider.Name = "redChannel";
		this.firstSlider.SetSnapToStep(false);
		this.firstSlider.Size = new Size(206, 25);
		this.firstSlider.TabIndex = 3;
		this.firstSlider.SetValueLabel(null);
		this.firstSlider.SetValue(0f);
		this.firstSlider.AddSecondaryScrollHandler(new ScrollEventHandler(this.OnChannelScroll));
		this.hsvButton.BackColor = Color.Transparent;
		this.hsvButton.SetContentBounds(new Rectangle(3, 2, 50, 21));
		this.hsvButton.SetFocusOnClick(true);
		this.hsvButton.ForeColor = Color.Transparent;
		this.hsvButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.hsvButton.SetAccentColor(Color.Lime);
		this.hsvButton.SetTransparencyKey(Color.Transparent);
		this.hsvButton.Location = new Point(124, 0);
		this.hsvButton.Name = "rgbRadioButton";
		this.hsvButton.Size = new Size(56, 25);
		this.hsvButton.TabIndex = 2;
		this.hsvButton.Text = "HSV";
		this.hsvButton.AddClickHandler(new EventHandler(this.OnHsvClick));
		this.cmyButton.BackColor = Color.Transparent;
		this.cmyButton.SetContentBounds(new Rectangle(3, 2, 50, 21));
		this.cmyButton.SetFocusOnClick(true);
		this.cmyButton.ForeColor = Color.Transparent;
		this.cmyButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.cmyButton.SetAccentColor(Color.Lime);
		this.cmyButton.SetTransparencyKey(Color.Transparent);
		this.cmyButton.Location = new Point(62, 0);
		this.cmyButton.Name = "hsvRadioButton";
		this.cmyButton.Size = new Size(56, 25);
		this.cmyButton.TabIndex = 1;
		this.cmyButton.Text = "CMY";
		this.cmyButton.AddClickHandler(new EventHandler(this.OnCmyClick));
		this.rgbButton.BackColor = Color.Transparent;
		this.rgbButton.SetContentBounds(new Rectangle(3, 2, 50, 21));
		this.rgbButton.SetFocusOnClick(true);
		this.rgbButton.ForeColor = Color.Transparent;
		this.rgbButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.rgbButton.SetAccentColor(Color.Lime);
		this.rgbButton.SetTransparencyKey(Color.Transparent);
		this.rgbButton.Location = new Point(0, 0);
		this.rgbButton.Name = "hslRadioButton";
		this.rgbButton.Size = new Size(56, 25);
		this.rgbButton.TabIndex = 0;
		this.rgbButton.Text = "RGB";
		this.rgbButton.AddClickHandler(new EventHandler(this.OnRgbClick));
		this.colorPicker.BackColor = Color.Transparent;
		this.colorPicker.SetContentBounds(new Rectangle(3, 2, 39, 228));
		this.colorPicker.SetFocusHighlight(true);
		this.colorPicker.ForeColor = Color.Transparent;
		this.colorPicker.SetEndColor(Color.White);
		this.colorPicker.SetTransparencyKey(Color.Transparent);
		this.colorPicker.Location = new Point(229, 3);
		this.colorPicker.Name = "colorPicker";
		this.colorPicker.SetSkinEnabled(false);
		this.colorPicker.Size = new Size(45, 232);
		this.colorPicker.TabIndex = 1;
		this.colorPicker.Text = "colorPicker";
		this.colorPicker.SetPosition(0);
		this.colorPicker.AddValueChanged(new EventHandler((object a, EventArgs b) =>
			{
				// currentColor takes the new brightness first, so the sliders show it.
				OnValueChanged(GetModeFlags());
				UpdateChannelsFromModeAndIndex();
			}));
		base.AutoScaleDimensions = new SizeF(6f, 13f);
		base.AutoScaleMode = AutoScaleMode.Font;
		base.Controls.Add(this.pnl);
		base.Controls.Add(this.colorPicker);
		base.Name = "ColorWheel";
		base.Size = new Size(518, 469);
		base.Paint += new PaintEventHandler((object a, PaintEventArgs e) =>
			{
				var g = e.Graphics;
				Render(g);
			});
		base.MouseMove += new MouseEventHandler(this.HandleMouse);
		base.MouseDown += new MouseEventHandler(this.HandleMouse);
		this.pnl.ResumeLayout(false);
		base.ResumeLayout(false);
	}
	#endregion

	/// <summary>
	/// Initializes a new instance of ColorWheelPicker
	/// </summary>
	public ColorWheelPicker()
	{
		// Wraps OnDrawWheel so RedrawWheel can hand it to BeginInvoke when called off the UI
		// thread.
		this.repaint = new PaintAction(OnDrawWheel);
		this.InitializeComponent();
		this.markerX = 0;
		this.markerY = 0;
		// Width is 2 × 3 + 200 = 206: the wheel diameter plus its offset on each side.
		base.Width = 2 * this.px + this.diameter;
		try
		{
			this.im = new Bitmap(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580174377)));
		}
		catch
		{
			// If the image can't be loaded, construction ends here and the layout, regions, brush
			// and mode below are not set.
			return;
		}
		this.colorPicker.Left = 215;
		this.colorPicker.Top = this.py - this.border;
		this.colorPicker.Width = 35;
		// The brightness slider spans the wheel plus its border: top 3 − 3 = 0, height 200 + 2 × 3
		// = 206.
		this.colorPicker.Height = this.diameter + 2 * this.border;
		this.pnl.Top = this.colorPicker.Bottom + 20;
		this.pnl.Width = this.colorPicker.Right;
		// With the panel 215 + 35 = 250 wide, the four mode buttons are 62 wide at lefts 0, 62 and
		// 124, and the last one takes the remaining 250 − 186 = 64.
		this.rgbButton.Width = this.pnl.Width / 4;
		this.cmyButton.Left = this.rgbButton.Right;
		this.cmyButton.Width = this.rgbButton.Width;
		this.hsvButton.Left = this.cmyButton.Right;
		this.hsvButton.Width = this.rgbButton.Width;
		this.paletteButton.Left = this.hsvButton.Right;
		this.paletteButton.Width = this.pnl.Width - this.hsvButton.Right;
		this.palette.Top = this.firstSlider.Top;
		this.firstSlider.Width = this.pnl.Width;
		this.secondSlider.Width = this.firstSlider.Width;
		this.thirdSlider.Width = this.firstSlider.Width;
		// Panel height runs from the button row to the third slider's bottom: 78 + 25 − 0 = 103.
		this.pnl.Height = this.thirdSlider.Bottom - this.rgbButton.Top;
		this.selected.SetValue(255);
		var graphicsPath = new GraphicsPath();
		BitmapData data = this.im.LockBits(new Rectangle(new Point(0, 0), this.im.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
		unsafe
		{
			int* ptr = (int*)data.Scan0.ToPointer();
			// The top-left pixel is taken as the background colour; every pixel that differs from
			// it becomes a 1×1 rectangle, so wheelRegion covers exactly the wheel's drawn pixels
			// in image coordinates.
			int background = *ptr;
			int index = 0;
			for (var i = 0; i < this.im.Height; i++)
			{
				for (var j = 0; j < this.im.Width; j++)
				{
					if (ptr[index] != background)
					{
						graphicsPath.AddRectangle(new Rectangle(j, i, 1, 1));
					}
					index++;
				}
			}
		}
		this.im.UnlockBits(data);
		this.wheelRegion = new Region(graphicsPath);
		graphicsPath = new GraphicsPath();
		// areaRegion is a circle 240 across in control coordinates, so a press up to 20 pixels
		// outside the wheel still counts and is pulled onto the wheel.
		graphicsPath.AddEllipse(this.px - this.margin, this.py - this.margin, this.diameter + 2 * this.margin, this.diameter + 2 * this.margin);
		this.areaRegion = new Region(graphicsPath);
		var region = this.wheelRegion.Clone();
		region.Translate(this.px, this.py);
		this.wheelMask = this.areaRegion.Clone();
		graphicsPath = new GraphicsPath();
		graphicsPath.AddEllipse(this.px - this.border, this.py - this.border, this.diameter + 2 * this.border, this.diameter + 2 * this.border);
		this.antialiasRegion = new Region(graphicsPath);
		// wheelMask becomes the band between the 206-wide border circle and the 240-wide area
		// circle; Render paints it in the back colour to clear any stale marker drawn there.
		this.wheelMask.Xor(this.antialiasRegion);
		// antialiasRegion becomes the part of the border circle that the wheel pixels (moved to
		// control coordinates) don't cover, which Render fills with the diagonal gradient.
		this.antialiasRegion.Xor(region);
		this.offsetBrush = new LinearGradientBrush(new Rectangle(this.px - this.border, this.py - this.border, this.diameter + 2 * this.border, this.diameter + 2 * this.border), ButtonPainter.GetBorderDarkColor(), ButtonPainter.GetHighlightWhite(), 45f);
		AutoScaleMode = AutoScaleMode.None;
		// Sets the slider labels and button states and loads the sliders from currentColor.
		this.SetMode(PickerMode.Rgb);
	}

	/// <summary>
	/// Synchronized locks on the instance, so concurrent add and remove calls can't lose a handler.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddValueChanged(EventHandler value)
	{
		valueChanged += value;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveValueChanged(EventHandler value)
	{
		valueChanged -= value;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddColorSelected(StateChangedEventHandler value)
	{
		colorSelected += value;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveColorSelected(StateChangedEventHandler value)
	{
		colorSelected -= value;
	}

	private void RedrawWheel()
	{
		if (base.InvokeRequired)
		{
			// Drawing uses the control's own Graphics, so a call from another thread is queued
			// onto the UI thread instead.
			this.BeginInvoke(this.repaint);
			return;
		}
		this.OnDrawWheel();
	}

	private void OnDrawWheel()
	{
		try
		{
			// Draws straight onto the control rather than invalidating it; a disposed control
			// makes this throw, and that case is ignored.
			using (var graphics = this.CreateGraphics())
			{
				this.Render(graphics);
			}
		}
		catch (ObjectDisposedException)
		{
		}
	}

	private void Render(Graphics graphics)
	{
		try
		{
			graphics.DrawImageUnscaled(this.im, this.px, this.py);
			graphics.FillRegion(this.offsetBrush, this.antialiasRegion);
			// Order matters: image first, then the gradient ring over its edge, then the outer
			// band cleared, so the marker is drawn last on top.
			graphics.FillRegion(new SolidBrush(base.BackColor), this.wheelMask);
			int a = this.markerX - this.px;
			int b = this.markerY - this.py;
			// wheelRegion is in image coordinates, so the marker is tested and sampled after
			// subtracting the offset.
			if (this.wheelRegion.IsVisible(new Point(a, b)))
			{
				Color pixel = this.im.GetPixel(a, b);
				// The ring is drawn in the inverse of the pixel under it, e.g. a pixel of (255, 0,
				// 0) gives (0, 255, 255), so it stays visible on any hue.
				pixel = Color.FromArgb(255 - pixel.R, 255 - pixel.G, 255 - pixel.B);
				var pen = new Pen(pixel);
				graphics.DrawEllipse(pen, this.markerX - 5f, this.markerY - 5f, 10f, 10f);
			}
		}
		catch (Exception ex)
		{
			AppController.Log(LimeLight.LogDetail.Normal, this, ex.Message, StringDecoder.DecryptString(-580174363));
		}
	}

	private void HandleMouse(object a, MouseEventArgs e)
	{
		// Only the left button picks; since MouseMove is also routed here, dragging with it held
		// keeps picking.
		if (e.Button != MouseButtons.Left)
		{
			return;
		}
		int x = e.X;
		int y = e.Y;
		x -= this.px;
		y -= this.py;
		if (this.areaRegion.IsVisible(e.Location))
		{
			// Snaps a press outside the wheel pixels onto the wheel before the pixel is read.
			this.AdjustPointLocation(ref x, ref y);
			var hsv = new HsvColor(this.im.GetPixel(x, y));
			this.selected.SetHue(hsv.GetHue());
			this.selected.SetSaturation(hsv.GetSaturation());
			// OnValueChanged must run before the sliders refresh, because it rebuilds currentColor
			// from the new `selected`.
			this.OnValueChanged(this.GetModeFlags());
			this.UpdateChannelsFromModeAndIndex();
			this.markerX = x + this.px;
			this.markerY = y + this.py;
			this.RedrawWheel();
			this.colorPicker.SetEndColor(this.selected.ToColor());
		}
	}

	private void AdjustPointLocation(ref int a, ref int b)
	{
		try
		{
			// Walks inward from the rim: each pass projects the point onto a circle 0.5 smaller
			// until it lands on a wheel pixel, throwing once the radius would fall below zero.
			if (!this.wheelRegion.IsVisible(new Point(a, b)))
			{
				double radius = this.diameter / 2.0;
				double step = 0.0;
				do
				{
					this.ProjectToRadius(radius - step, ref a, ref b);
					step += 0.5;
					if (radius - step < 0.0)
					{
						throw new LightingException(StringDecoder.DecryptString(-580174464));
					}
				}
				while (!this.wheelRegion.IsVisible(new Point(a, b)));
			}
		}
		catch (InvalidOperationException ex)
		{
			AppController.Log(LimeLight.LogDetail.Normal, this, ex.Message, "Exception thrown in AdjustPointLocation.");
		}
	}

	/// <summary>
	/// Moves (b, c) along its direction from the centre to distance a, truncating to int; e.g. a =
	/// 100 and (250, 100) gives angle 0 and (200, 100), which lies past the 0–199 pixels, so the
	/// next pass at 99.5 yields (199, 100).
	/// </summary>
	private void ProjectToRadius(double a, ref int b, ref int c)
	{
		double angle = Math.Atan2(c - a, b - a);
		double dx = Math.Cos(angle) * a;
		double dy = Math.Sin(angle) * a;
		double center = this.diameter / 2.0;
		b = (int)(dx + center);
		c = (int)(dy + center);
	}

	private void OnRgbClick(object a, EventArgs b)
	{
		this.SetMode(PickerMode.Rgb);
	}

	private void OnCmyClick(object a, EventArgs b)
	{
		this.SetMode(PickerMode.Cmy);
	}

	private void OnHsvClick(object a, EventArgs b)
	{
		this.SetMode(PickerMode.Hsv);
	}

	private void OnChannelScroll(object a, ScrollEventArgs b)
	{
		// Stays 0 if the sender is none of the three sliders, in which case OnValueChanged raises
		// no event.
		LevelChangedEventArgs.StatusFlags direction = 0;
		var hsv = new HsvColor();
		var value = new HsvColor();
		if (this.mode == PickerMode.Rgb)
		{
			if (a == this.firstSlider)
			{
				direction = LevelChangedEventArgs.StatusFlags.Red;
			}
			else if (a == this.secondSlider)
			{
				direction = LevelChangedEventArgs.StatusFlags.Green;
			}
			else if (a == this.thirdSlider)
			{
				direction = LevelChangedEventArgs.StatusFlags.Blue;
			}
			hsv.SetRedFraction(this.firstSlider.GetValue());
			hsv.SetGreenFraction(this.secondSlider.GetValue());
			hsv.SetBlueFraction(this.thirdSlider.GetValue());
			// `value` keeps the same hue and saturation at full value; it becomes `selected` and
			// the wheel colour, while `hsv` supplies the brightness.
			value = hsv.Clone();
			value.SetValueFraction(1.0f);
		}
		else if (this.mode == PickerMode.Cmy)
		{
			if (a == this.firstSlider)
			{
				direction = LevelChangedEventArgs.StatusFlags.Cyan;
			}
			else if (a == this.secondSlider)
			{
				direction = LevelChangedEventArgs.StatusFlags.Magenta;
			}
			else if (a == this.thirdSlider)
			{
				direction = LevelChangedEventArgs.StatusFlags.Yellow;
			}
			hsv.SetInverseRedFraction(this.firstSlider.GetValue());
			hsv.SetInverseGreenFraction(this.secondSlider.GetValue());
			hsv.SetInverseBlueFraction(this.thirdSlider.GetValue());
			value = hsv.Clone();
			value.SetValueFraction(1.0f);
		}
		else if (this.mode == PickerMode.Hsv)
		{
			if (a == this.firstSlider)
			{
				direction = LevelChangedEventArgs.StatusFlags.Hue;
			}
			else if (a == this.secondSlider)
			{
				direction = LevelChangedEventArgs.StatusFlags.Saturation;
			}
			else if (a == this.thirdSlider)
			{
				direction = LevelChangedEventArgs.StatusFlags.Value;
			}
			hsv.SetHueFraction(this.firstSlider.GetValue());
			hsv.SetSaturationFraction(this.secondSlider.GetValue());
			hsv.SetValueFraction(this.thirdSlider.GetValue());
			// In HSV mode `value` is built field by field from the slider hue and saturation with
			// value fixed at 1.
			value.SetValueFraction(1.0f);
			value.SetHueFraction(hsv.GetHueFraction());
			value.SetSaturationFraction(hsv.GetSaturationFraction());
		}
		// The color is applied before listeners are notified, as SetColor does, so the event
		// carries the color of this scroll.
		this.ApplyColor(hsv, value);
		this.OnValueChanged(direction);
	}

	protected override void WndProc(ref Message m)
	{
		base.WndProc(ref m);
	}

	public void SetMode(PickerMode mode)
	{
		this.mode = mode;
		var flag = true;
		switch (this.mode)
		{
			case PickerMode.Rgb:
				this.firstSlider.Text = "R:";
				this.secondSlider.Text = "G:";
				this.thirdSlider.Text = "B:";
				break;
			case PickerMode.Cmy:
				this.firstSlider.Text = "C:";
				this.secondSlider.Text = "M:";
				this.thirdSlider.Text = "Y:";
				break;
			case PickerMode.Hsv:
				this.firstSlider.Text = "H:";
				this.secondSlider.Text = "S:";
				this.thirdSlider.Text = "V:";
				break;
			case PickerMode.Palette:
				// Palette mode hides the three sliders and shows the palette in their place.
				flag = false;
				break;
		}
		this.firstSlider.Visible = flag;
		this.secondSlider.Visible = flag;
		this.thirdSlider.Visible = flag;
		this.rgbButton.SetActiveState(this.mode == PickerMode.Rgb);
		this.cmyButton.SetActiveState(this.mode == PickerMode.Cmy);
		this.hsvButton.SetActiveState(this.mode == PickerMode.Hsv);
		this.paletteButton.SetActiveState(this.mode == PickerMode.Palette);
		this.palette.Visible = !flag;
		// In Palette mode this refresh leaves the sliders unchanged.
		this.UpdateChannelsFromModeAndIndex();
	}

	private void UpdateChannelsFromModeAndIndex()
	{
		switch (this.mode)
		{
			case PickerMode.Rgb:
				this.firstSlider.SetValue(this.currentColor.GetRedFraction());
				this.secondSlider.SetValue(this.currentColor.GetGreenFraction());
				this.thirdSlider.SetValue(this.currentColor.GetBlueFraction());
				return;
			case PickerMode.Cmy:
				this.firstSlider.SetValue(this.currentColor.GetInverseRedFraction());
				this.secondSlider.SetValue(this.currentColor.GetInverseGreenFraction());
				this.thirdSlider.SetValue(this.currentColor.GetInverseBlueFraction());
				return;
			case PickerMode.Hsv:
				this.firstSlider.SetValue(this.currentColor.GetHueFraction());
				this.secondSlider.SetValue(this.currentColor.GetSaturationFraction());
				this.thirdSlider.SetValue(this.currentColor.GetValueFraction());
				return;
		}
	}

	private void OnValueChanged(LevelChangedEventArgs.StatusFlags a)
	{
		const LevelChangedEventArgs.StatusFlags rgb = LevelChangedEventArgs.StatusFlags.Red | LevelChangedEventArgs.StatusFlags.Green | LevelChangedEventArgs.StatusFlags.Blue;
		const LevelChangedEventArgs.StatusFlags cmy = LevelChangedEventArgs.StatusFlags.Cyan | LevelChangedEventArgs.StatusFlags.Magenta | LevelChangedEventArgs.StatusFlags.Yellow;
		const LevelChangedEventArgs.StatusFlags hsv = LevelChangedEventArgs.StatusFlags.Hue | LevelChangedEventArgs.StatusFlags.Saturation | LevelChangedEventArgs.StatusFlags.Value;
		// currentColor is rebuilt on every call, even when no event is raised.
		this.currentColor = this.selected.Clone();
		this.currentColor.SetValue(this.colorPicker.GetPosition());
		// Translates the flags into the space chosen by SetColorScale: a single-channel change
		// maps to its counterpart in the other of RGB and CMY, while a change that crosses to or
		// from HSV reports the whole target set.
		if ((a & rgb) != 0)
		{
			if (this.colorScale == ColorMixerPanel.ColorMixMode.Cmy)
			{
				// Multiplying by 8 shifts every set bit three places up; dividing by 8 below
				// shifts them back down.
				a = (LevelChangedEventArgs.StatusFlags)((int)a * 8);
			}
			else if (this.colorScale == ColorMixerPanel.ColorMixMode.Hsv)
			{
				a = hsv;
			}
		}
		else if ((a & cmy) != 0)
		{
			if (this.colorScale == ColorMixerPanel.ColorMixMode.Rgb)
			{
				a = (LevelChangedEventArgs.StatusFlags)((int)a / 8);
			}
			else if (this.colorScale == ColorMixerPanel.ColorMixMode.Hsv)
			{
				a = hsv;
			}
		}
		else if ((a & hsv) != 0)
		{
			if (this.colorScale == ColorMixerPanel.ColorMixMode.Rgb)
			{
				a = rgb;
			}
			else if (this.colorScale == ColorMixerPanel.ColorMixMode.Cmy)
			{
				a = cmy;
			}
		}
		// A zero flag set, as passed by SetColor and SetColorModel, refreshes currentColor without
		// notifying listeners.
		if (a != 0 && this.valueChanged != null)
		{
			this.valueChanged(this, new LevelChangedEventArgs(a, this.currentColor.Clone(), this.colorScale));
		}
	}

	private void ApplyColor(Color a)
	{
		var hsv = new HsvColor(a);
		HsvColor value = hsv.Clone();
		// The full-value copy drives the wheel and slider end colour; the original's value sets
		// the slider position.
		value.SetValueFraction(1f);
		this.ApplyColor(hsv, value);
	}

	private void ApplyColor(HsvColor a, HsvColor b)
	{
		this.selected = b;
		this.colorPicker.SetPosition(a.GetValue());
		this.colorPicker.SetEndColor(b.ToColor());
		double radius = this.diameter / 2.0;
		// Hue fraction maps to an angle of 2π × hue and saturation to distance from the centre;
		// e.g. hue 0.25, saturation 1 gives sin = 1, cos ≈ 0, so (200, 100) before snapping onto
		// the wheel.
		double angle = 6.283185307179586 * a.GetHueFraction();
		double distance = radius * a.GetSaturationFraction();
		int x = (int)(Math.Sin(angle) * distance + radius);
		int y = (int)(Math.Cos(angle) * distance + radius);
		this.AdjustPointLocation(ref x, ref y);
		this.markerX = x + this.px;
		this.markerY = y + this.py;
		this.RedrawWheel();
	}

	private LevelChangedEventArgs.StatusFlags GetModeFlags()
	{
		switch (this.mode)
		{
			case PickerMode.Rgb:
				return LevelChangedEventArgs.StatusFlags.Red | LevelChangedEventArgs.StatusFlags.Green | LevelChangedEventArgs.StatusFlags.Blue;
			case PickerMode.Cmy:
				return LevelChangedEventArgs.StatusFlags.Cyan | LevelChangedEventArgs.StatusFlags.Magenta | LevelChangedEventArgs.StatusFlags.Yellow;
			case PickerMode.Hsv:
				return LevelChangedEventArgs.StatusFlags.Hue | LevelChangedEventArgs.StatusFlags.Saturation | LevelChangedEventArgs.StatusFlags.Value;
			case PickerMode.Palette:
				return LevelChangedEventArgs.StatusFlags.Palette;
		}
		// An unrecognised mode yields no flags, so the resulting notification is skipped.
		return 0;
	}

	/// <summary>
	/// Stores b in the public field matching the axis; any other axis value is ignored.
	/// </summary>
	internal void SetComponent(ChannelSlider.Axis a, float b)
	{
		ChannelSlider.Axis key = a;
		switch (key)
		{
			case ChannelSlider.Axis.Red:
				this.Red = b;
				return;
			case ChannelSlider.Axis.Green:
				this.Green = b;
				return;
			case ChannelSlider.Axis.Blue:
				this.Blue = b;
				return;
			case ChannelSlider.Axis.Cyan:
				this.Cyan = b;
				return;
			case ChannelSlider.Axis.Magenta:
				this.Magenta = b;
				return;
			case ChannelSlider.Axis.Yellow:
				this.Yellow = b;
				return;
			case ChannelSlider.Axis.Hue:
				this.Hue = b;
				return;
			case ChannelSlider.Axis.Saturation:
				this.Saturation = b;
				return;
			case ChannelSlider.Axis.Lightness:
				this.Lightness = b;
				return;
			default:
				return;
		}
	}

	public HsvColor GetCurrentColor()
	{
		return this.currentColor;
	}

	public void SetColorModel(HsvColor c)
	{
		// Passes through Color, so the model is reduced to the precision of a Color before being
		// applied.
		this.ApplyColor(c.ToColor());
		this.UpdateChannelsFromModeAndIndex();
		this.OnValueChanged(0);
	}

	public Color GetColor()
	{
		return this.currentColor.ToColor();
	}

	public void SetColor(Color color)
	{
		this.ApplyColor(color);
		this.UpdateChannelsFromModeAndIndex();
		this.OnValueChanged(0);
	}

	public void SetColorScale(ColorMixerPanel.ColorMixMode space)
	{
		this.colorScale = space;
	}

	public ColorMixerPanel.ColorMixMode GetColorScale()
	{
		return this.colorScale;
	}

	/// <summary>
	/// Re-raises the current mode's flags so listeners re-read the color in the current scale.
	/// </summary>
	public void NotifyModeChanged()
	{
		this.OnValueChanged(this.GetModeFlags());
	}

	/// <summary>
	/// Releases all resources used by the control.
	/// </summary>
	/// <param name="disposing">If true, indicates Dispose is being called normally (not from the finalizer),
	/// so dispose of all managed components. If false, indicates the finalizer is calling Dispose,
	/// so only release unmanaged resources.</param>
	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Parameterless delegate type for OnDrawWheel, so BeginInvoke receives a concrete delegate.
	/// </summary>
	private delegate void PaintAction();
}
