/*
 * Shows 512 levels as white bars rising from the bottom, to the right of a black label box.
 * SetLevel only stores a value. Drawing happens on ForceRedraw or SetBarColor. A call from another
 * thread is passed to the UI thread with Invoke. InternalPaint then draws directly through
 * CreateGraphics by calling OnPaint itself. The bar color is stored and returned but not used by
 * OnPaint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public sealed class SpectrumDisplay : UserControl
{
    private System.ComponentModel.IContainer components;
    private Font _small_font;
    private SpectrumDisplay.RedrawHandler _paint_delegate;
    private Color _wave_color;
    /// <summary>
    /// One level per bar, read as the filled fraction of the bar height, so 0 to 1 is the drawn
    /// range.
    /// </summary>
    private float[] _wave_data;

    public SpectrumDisplay()
    {
        this.InitializeComponent();
        this._paint_delegate = new SpectrumDisplay.RedrawHandler( this.InternalPaint);
        this.BackColor = Color.Black;
        // The label uses a 14-point font in the control's own font family.
        this._small_font = new Font(this.Font.FontFamily, 14f);
        this._wave_data = new float[512];
        this._wave_color = Color.White;
        for ( int index = 0; index < this._wave_data.Length; ++index)
            this._wave_data[index] = 0.0f;
    }

    protected override void Dispose(bool disposing)
    {
        try
        {
            if (disposing && this.components != null)
                this.components.Dispose ();
            base.Dispose (disposing);
        }
        catch (InvalidOperationException ex)
        {
            AppController.LogInfo (StringDecoder.DecryptString(-580173999), StringDecoder.DecryptString(-580173974), StringDecoder.DecryptString(-580174033), ex.Message);
        }
    }

    private void InitializeComponent()
    {
        this.SuspendLayout();
        this.AutoScaleDimensions = new SizeF(6f, 13f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Name = StringDecoder.DecryptString(-580173999);
        this.Size = new Size(303, 106);
        this.ResumeLayout(false);
    }

    protected override void OnPaint(PaintEventArgs pe)
    {
        base.OnPaint (pe);
        // Each bar is 5 pixels wide and two pixels shorter than the client area.
        Size size = new Size(5, this.ClientSize.Height - 2);
        // The label box is 1.5 times the height wide. At a height of 106 it is 159 pixels, so bars
        // start at x=162.
        pe.Graphics.FillRectangle(Brushes.Black, 0, 1, (int) ((double) this.ClientSize.Height * 1.5), this.ClientSize.Height);
        pe.Graphics.DrawString(StringDecoder.DecryptString(-580174118), this._small_font, Brushes.White, new PointF(2f, 3f));
        int x = (int) ((double) this.ClientSize.Height * 1.5) + 3;
        for (int index = 0; index < 512; ++index)
        {
            // With a bar height of 104 and a level of 0.5, the bottom 52 pixels are white and the
            // 52 above are black. Above 1.0, the black part has no positive height and is skipped.
            int height1 = (int) ((double) this._wave_data[index] * (double) size.Height);
            Rectangle rect1 = new Rectangle(x, 1, size.Width, size.Height - height1);
            Rectangle rect2 = new Rectangle(x, 1 + rect1.Height, size.Width, height1);
            // Bars step 7 pixels: 5 wide plus a 2-pixel gap.
            x += size.Width + 2;
            if (rect1.Height > 0)
                pe.Graphics.FillRectangle(Brushes.Black, rect1);
            if (rect2.Height > 0)
                pe.Graphics.FillRectangle(Brushes.White, rect2);
            // The loop ends after the first bar whose index exceeds the client width; bars past
            // the right edge are clipped.
            if (index > this.ClientSize.Width)
                return;
        }
    }

    private Color AdjustColorBrightness(int _index)
    {
        // Scales each RGB component by the level, so white at 0.5 gives (127,127,127).
        return Color.FromArgb((int) ((double) this._wave_color.R * (double) this._wave_data[_index]), (int) ((double) this._wave_color.G * (double) this._wave_data[_index]), (int) ((double) this._wave_color.B * (double) this._wave_data[_index]));
    }

    private Brush UseColorBrush(Color _target_color)
    {
        return new Pen(_target_color).Brush;
    }

    private void RequestPaintCall()
    {
        // Skips drawing while the control is being disposed.
        if (this.Disposing)
            return;
        if (this.InvokeRequired)
        {
            // Invoke blocks the caller until the UI thread has run InternalPaint.
            this.Invoke ( ( Delegate) this._paint_delegate);
        }
        else
        {
            this.InternalPaint ();
        }
    }

    private void InternalPaint()
    {
        try
        {
            if (this.Disposing)
                return;
            // Draws outside a WM_PAINT message. Flush with Sync waits for pending drawing, and the
            // whole control is passed as the clip.
            using (Graphics graphics = this.CreateGraphics ())
            {
                graphics.Flush ( System.Drawing.Drawing2D.FlushIntention.Sync);
                PaintEventArgs e = new PaintEventArgs (graphics, new Rectangle ( new Point ( 0, 0), this.Size));
                this.OnPaint ( e);
            }
        }
        catch (Exception)
        {
        }
    }

    public void SetBarColor(Color _new_color)
    {
        this._wave_color = _new_color;
        this.RequestPaintCall ();
    }

    public Color GetBarColor()
    {
        return this._wave_color;
    }

    public void SetLevel(int _index,  float _brightness)
    {
        // Does not repaint. _index must be 0 to 511.
        this._wave_data[_index] = _brightness;
    }

    public float GetLevel(int _index)
    {
        return this._wave_data[_index];
    }

    public void ForceRedraw()
    {
        this.RequestPaintCall ();
    }

    /// <summary>
    /// Signature used to pass InternalPaint through Invoke.
    /// </summary>
    private delegate void RedrawHandler();
}
