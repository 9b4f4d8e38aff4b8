using System;
using System.Windows.Forms;



/// <summary>
/// A control that can be switched on and off and paints a gradient while it is on.
/// </summary>
public class GradientToggleControl : UserControl
{
    private System.ComponentModel.IContainer components;
    private EventHandler okayClicked;

    protected bool isToggleOnClick;

    private bool resize = true;
    private System.Drawing.Drawing2D.LinearGradientBrush l;

    private bool _on;

    #region Constructors


    /// <summary>
    /// Instantiates a new GradientToggleControl.
    /// </summary>
    public GradientToggleControl()
    {
        // User painting is turned on, so OnPaint draws the whole control, including its
        // background.
        InitializeComponent();
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.UserPaint, true);

        BackColor = ButtonPainter.GetBorderMidColor();
        ForeColor = ButtonPainter.GetBlackColor();
    }


    #endregion Constructors


    #region Methods


    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }


    /// <summary>
    /// Initialize's the winform's <see cref="Control"/>.
    /// </summary>
    private void InitializeComponent()
    {
        this.SuspendLayout();
        // 
        // oLabel
        // 
        
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Name = "oLabel";
        this.Size = new System.Drawing.Size(393, 35);
        this.ResumeLayout(false);

    }
    
    /// <summary>
    /// The add and remove methods lock on the instance, so listeners can be added and removed from
    /// more than one thread.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddStateChangedListener(EventHandler callback)
    {
        okayClicked += callback;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveStateChangedListener(EventHandler callback)
    {
        okayClicked -= callback;
    }
    
    /// <summary>
    /// Whether or not the control is on or off.
    /// </summary>
    /// <returns></returns>
    public bool GetIsOn()
    {
        return _on;
    }


    /// <summary>
    /// Sets whether or not the control is on or off, without raising the change event.
    /// </summary>
    /// <param name="b"></param>
    public void SetIsOn(bool b)
    {
        ApplyState(b, false);
    }


    /// <summary>
    /// Sets whether or not the control is on or off.
    /// </summary>
    /// <param name="b">The new state.</param>
    /// <param name="notify">Whether the change event is raised.</param>
    protected virtual void ApplyState(bool b, bool notify)
    {
        // The state is stored before listeners run, so a listener reading GetIsOn sees the new
        // value.
        _on = b;

        if (notify && okayClicked != null)
        {
            okayClicked.Invoke(this, new EventArgs());
        }
        // A repaint is forced so the gradient or the flat fill matches the new state at once.
        Refresh();
    }

    /// <summary>
    /// Called when the control is resized.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        // The gradient brush depends on the control's size, so it is built again at the next
        // paint.
        resize = true;
    }


    /// <summary>
    /// The on paint callback for the control.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        // One pixel is left at the bottom for the border line drawn last.
        System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, this.Width, this.Height - 1);

        // If it is on, put up a gradient.
        if (_on)
        {
            // The brush is built only after a resize and reused otherwise.
            if (resize)
            {
                l = ButtonPainter.CreateHeaderBrush(rect);
                resize = false;
            }
            e.Graphics.FillRectangle(l, rect);
        }
        // If not, we only need a solid color.
        else
        {
            using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(BackColor)) e.Graphics.FillRectangle(brush, rect);
        }

        // The color we need for the text
        System.Drawing.Color color = (_on ? ButtonPainter.GetHighlightWhite() : ForeColor);

        // The text is measured against the control's width so it can be centred vertically, even
        // when it wraps.
        System.Drawing.SizeF size = e.Graphics.MeasureString(Text, Font, Width);

        // Draw it on the screen
        using (System.Drawing.SolidBrush textBrush = new System.Drawing.SolidBrush(color)) e.Graphics.DrawString(Text, Font, textBrush, 0, (this.Height / 2f) - (size.Height / 2f));

        // Draw a bottom border.
        using (System.Drawing.Pen borderPen = new System.Drawing.Pen(ButtonPainter.GetBorderDarkColor())) e.Graphics.DrawLine(borderPen, 0, Height - 1, Width - 1, Height - 1);
    }


    /// <summary>
    /// On mouse down event for the control.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
    {
        base.OnMouseDown(e);

        // If it is clickable, we need to toggle the value
        if (isToggleOnClick)
        {
            // The change event is raised for clicks, unlike SetIsOn.
            ApplyState(!GetIsOn(), true);
        }
        // If not toggle, it stays on.
        else
        {
            // Without toggling, a click always turns the control on and raises the event, even if
            // it was already on.
            ApplyState(true, true);
        }
    }

    #endregion Methods

}
