/*
 * Draws a scrolling strip chart of channel values into an off-screen bitmap, one pixel column per
 * tick, and paints that bitmap onto the form. Ticks come from one of two places. The form's timer
 * is started by the generator button, and the first interface's OutputUpdated event is hooked by
 * the output button. Both routes run OnTestTimerTick. The column cursor _pixel_push wraps at the
 * bitmap width. Switching either source off replaces the bitmap with a fresh one cleared to the
 * back color and resets the cursor.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed class ChartForm : CustomFrameForm
{
    /// <summary>
    /// Source n is drawn in graph_colors[n % 7], so an eighth source reuses red.
    /// </summary>
    private Color[] graph_colors = new Color[] {
        Color.Red,
        Color.Lime,
        Color.CornflowerBlue,
        Color.Yellow,
        Color.Magenta,
        Color.Turquoise,
        Color.White
    };
    private ArrayList wave_tracks = new ArrayList();
    /// <summary>
    /// Next column to draw into; it is reset to 0 once it reaches the bitmap width.
    /// </summary>
    private int _pixel_push;
    private Bitmap _wave_image;
    /// <summary>
    /// True while subscribed to the first interface's OutputUpdated event; only the output button
    /// changes it.
    /// </summary>
    private bool _is_listening_output;
    private IContainer components;
    private Timer _test_timer;
    private ImageToggleButton _generator_button;
    private ImageToggleButton _output_button;

    public ChartForm()
    {
        this.InitializeComponent ();
        this.SetStyle (ControlStyles.AllPaintingInWmPaint, true);
        this.SetStyle (ControlStyles.OptimizedDoubleBuffer, true);
        this.SetStyle (ControlStyles.UserPaint, true);
        this.SetStyle (ControlStyles.ResizeRedraw, true);
        // The bitmap is sized to the client area here and again when a button switches a source
        // off, not on resize.
        this._wave_image = new Bitmap(this.GetClientSize ().Width, this.GetClientSize ().Height);
    }

    private void OnTestTimerTick(object sender,  EventArgs a)
    {
        try
        {
            int num = 0;
            // With a width of 926, column 925 is followed by column 0, so the chart wraps instead
            // of writing outside the bitmap.
            if (this._pixel_push >= this._wave_image.Width)
                this._pixel_push = 0;
            // The marker column sits one ahead of the cursor and wraps to 0 at the last column.
            // The current column is erased with the back color, so the sweep line stays visible.
            int x = this._pixel_push + 1;
            if (x >= this._wave_image.Width)
                x = 0;
            using (Graphics graphics = Graphics.FromImage ( ( Image) this._wave_image))
            {
                graphics.DrawLine ( new Pen ( this.BackColor), this._pixel_push, 0, this._pixel_push, this._wave_image.Height - 1);
                graphics.DrawLine ( new Pen ( Color.Blue), x, 0, x, this._wave_image.Height - 1);
            }
            foreach (Channel channel in this.wave_tracks)
            {
                // Negative values are skipped. A value v maps to row (h-1) - (int)(v*(h-1)), so
                // 0.0 is the bottom row and 1.0 is the top row.
                if ( channel.GetValue () >= 0f)
                    this._wave_image.SetPixel ( this._pixel_push, this._wave_image.Height - 1 - (int) ( channel.GetValue () * (this._wave_image.Height - 1)), this.graph_colors[num % this.graph_colors.Length]);
                ++num;
            }
            ++this._pixel_push;
            // Marks a one-pixel-wide strip, and Refresh paints it at once; OnPaint then copies
            // only that column.
            this.Invalidate ( new Rectangle ( this._pixel_push, 0, 1, this.GetClientSize ().Height), true);
            this.Refresh ();
        }
        catch
        {
        }
    }

    public void ClearSources()
    {
        // Only stops the timer; the next generator-button click sees it disabled and starts it
        // again.
        this._test_timer.Enabled = false;
        this.wave_tracks.Clear ();
    }

    public void AddSource(Channel _channel)
    {
        this._test_timer.Enabled = false;
        this.wave_tracks.Add ( ( object) _channel);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        if (this._wave_image != null)
        {
            // A clip starting at x=0 or wider than one pixel gets the whole bitmap. A one-pixel
            // clip copies just that column, matching the strip invalidated by a tick.
            if (e.ClipRectangle.Left == 0 || e.ClipRectangle.Width > 1)
                e.Graphics.DrawImageUnscaled ( ( Image) this._wave_image, new Point ( 0, 0));
            else
                e.Graphics.DrawImage ( ( Image) this._wave_image, new Rectangle ( e.ClipRectangle.Left, 0, 1, this._wave_image.Height), new Rectangle ( e.ClipRectangle.Left, 0, 1, this._wave_image.Height), GraphicsUnit.Pixel);
        }
        base.OnPaint ( e);
    }

    private LimeLight.LLDataStructure.Interface GetInterface()
    {
        // Only interface 0 of the active project is used; with no interfaces this returns null and
        // the output button does nothing.
        if (AppController.ActiveProject ().InterfaceCount () <= 0)
            return ( LimeLight.LLDataStructure.Interface) null;
        return AppController.ActiveProject ().GetInterface ( 0);
    }

    private void InterfaceOutputUpdateEventHandler(object sender,  EventArgs e)
    {
        // Each output update draws one column, exactly like a timer tick.
        this.OnTestTimerTick ( sender, e);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
            this.components.Dispose ();
        base.Dispose ( disposing);
    }

    /// <summary>
    /// The output button disables the timer before subscribing or unsubscribing, so only one source
    /// advances the cursor. Turning either source off clears the bitmap and resets the cursor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = ( IContainer) new Container ();
        new ComponentResourceManager ( typeof ( ChartForm));
        this._test_timer = new Timer ( this.components);
        this._generator_button = new ImageToggleButton ();
        this._output_button = new ImageToggleButton ();
        this.SuspendLayout();
        this._test_timer.Tick += new EventHandler ( this.OnTestTimerTick);
        this._generator_button.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
        this._generator_button.BackColor = Color.Transparent;
        this._generator_button.SetContentBounds ( new Rectangle ( 3, 2, 89, 28));
        this._generator_button.SetFocusOnClick ( true);
        this._generator_button.ForeColor = Color.Transparent;
        this._generator_button.SetDisplayStyle ( default ( ImageToggleButton.DisplayStyle));
        this._generator_button.SetAccentColor ( Color.Lime);
        this._generator_button.SetTransparencyKey ( Color.Transparent);
        this._generator_button.Location = new Point ( 819, 359);
        this._generator_button.Name = StringDecoder.DecryptString(-580167639);
        this._generator_button.Size = new Size ( 95, 32);
        this._generator_button.TabIndex = 0;
        this._generator_button.Text = StringDecoder.DecryptString(-580135519);
        this._generator_button.AddClickHandler ( new EventHandler ( (object send,  EventArgs ee) =>
        {
            if ( this._test_timer.Enabled)
            {
                this._test_timer.Enabled = false;
                this._generator_button.Text = StringDecoder.DecryptString(-580135519);
                this._pixel_push = 0;
                this._wave_image = new Bitmap ( this.GetClientSize ().Width, this.GetClientSize ().Height);
                Graphics graphics = Graphics.FromImage ( ( Image) this._wave_image);
                try
                {
                    graphics.Clear ( this.BackColor);
                }
                finally
                {
                    if (graphics != null)
                        ( graphics as IDisposable).Dispose ();
                }
            }
            else
            {
                this._test_timer.Enabled = true;
                this._generator_button.Text = StringDecoder.DecryptString(-580185984);
            }
        }
        ));
        this._output_button.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
        this._output_button.BackColor = Color.Transparent;
        this._output_button.SetContentBounds ( new Rectangle ( 3, 2, 89, 28));
        this._output_button.SetFocusOnClick ( true);
        this._output_button.ForeColor = Color.Transparent;
        this._output_button.SetDisplayStyle ( default ( ImageToggleButton.DisplayStyle));
        this._output_button.SetAccentColor ( Color.Lime);
        this._output_button.SetTransparencyKey ( Color.Transparent);
        this._output_button.Location = new Point ( 819, 321);
        this._output_button.Name = StringDecoder.DecryptString(-580182519);
        this._output_button.Size = new Size ( 95, 32);
        this._output_button.TabIndex = 1;
        this._output_button.Text = StringDecoder.DecryptString(-580135598);
        this._output_button.AddClickHandler ( new EventHandler ( (object send,  EventArgs ee) =>
        {
            if (this.GetInterface () == null)
                return;
            this._test_timer.Enabled = false;
            if ( this._is_listening_output)
            {
                this.GetInterface ().OutputUpdated -= new EventHandler ( this.InterfaceOutputUpdateEventHandler);
                this._is_listening_output = false;
                this._output_button.Text = StringDecoder.DecryptString(-580135512);
                this._pixel_push = 0;
                this._wave_image = new Bitmap ( this.GetClientSize ().Width, this.GetClientSize ().Height);
                Graphics graphics = Graphics.FromImage ( ( Image) this._wave_image);
                try
                {
                    graphics.Clear ( this.BackColor);
                }
                finally
                {
                    if (graphics != null)
                        ( graphics as IDisposable).Dispose ();
                }
            }
            else
            {
                this.GetInterface ().OutputUpdated += new EventHandler ( this.InterfaceOutputUpdateEventHandler);
                this._is_listening_output = true;
                this._output_button.Text = StringDecoder.DecryptString(-580135610);
            }
        }
        ));
        this.AutoScaleDimensions = new SizeF ( 7f,  14f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = Color.FromArgb ( 64, 64, 64);
        this.SetClientSize ( new Size ( 926, 403));
        this.Controls.Add ( ( Control) this._output_button);
        this.Controls.Add ( ( Control) this._generator_button);
        this.Name = StringDecoder.DecryptString(-580135584);
        this.Text = StringDecoder.DecryptString(-580135584);
        this.ResumeLayout ( false);
    }
}
