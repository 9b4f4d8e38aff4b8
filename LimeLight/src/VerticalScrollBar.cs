using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;

public sealed partial class VerticalScrollBar : UserControl
{
    /// <summary>
    /// Vertical fader: the value is 0 at the bottom and 1 at the top, and the thumb is drawn at a
    /// display position that may be blended towards a scale.
    /// </summary>
    private ItemEventHandler2 valueChanged;
    private MouseEventHandler mouseClicked;
    private TransparentControl thumb;
    private TransparentControl indicator;
    private float value;
    /// <summary>
    /// Position a fill moves towards; set by a fine-control click and shown as a green line until
    /// committed or overtaken by a drag.
    /// </summary>
    private float fillTarget;
    private bool fineControl;
    private Point dragStart;
    private Rectangle focusRect;
    private bool fillPending;
    private float indicatorRatio;
    private float wheelStep;
    private float fineStep;
    private int wheelDivisions = 20;
    private float fillStart;
    private float blendFactor;
    private float scale = 1.0f;
    private bool dragging;
    private IContainer components;

    public VerticalScrollBar()
    {
        thumb = new TransparentControl(false);
        thumb.Left = 0;
        thumb.MouseDown += new MouseEventHandler(OnThumbMouseDown);
        thumb.MouseMove += new MouseEventHandler(OnThumbMouseMove);
        thumb.GotFocus += new EventHandler(OnThumbGotFocus);
        thumb.LostFocus += new EventHandler(OnThumbLostFocus);

        thumb.MouseClick += delegate(object sender, MouseEventArgs e)
        {
            // Click coordinates are converted from thumb space to this control so subscribers see
            // one coordinate system.
            Point p = thumb.PointToScreen(e.Location);
            p = PointToClient(p);

            if (this.mouseClicked != null)
            {
                this.mouseClicked(this, new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta));
            }
        };

        thumb.MouseWheel += new MouseEventHandler(OnThumbMouseWheel);
        thumb.MouseUp += new MouseEventHandler(OnThumbMouseUp);
        thumb.KeyDown += new KeyEventHandler(OnThumbKeyDown);
        thumb.KeyPress += new KeyPressEventHandler(OnThumbKeyPress);

        this.Controls.Add(thumb);

        indicator = new TransparentControl(true);
        indicator.Left = 0;
        indicator.Visible = false;

        this.Controls.Add(indicator);

        UpdateWheelSteps();
        InitializeComponent();
    }

    //<summary>
    //Adds an event handler that responds to scrolling.
    //</summary>
    //<param name="handler"> The new callback function </param>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddValueChanged(ItemEventHandler2 handler)
    {
        valueChanged += handler;
    }

    //<summary>
    //Removes an event handler.
    //</summary>
    //<param name="handler"> The callback function to remove </param>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveValueChanged(ItemEventHandler2 handler)
    {
        valueChanged -= handler;
    }

    //<summary>
    //Adds an event handler that responds to mouse actions.
    //</summary>
    //<param name="handler"> The new callback function </param>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddMouseClicked(MouseEventHandler handler)
    {
        mouseClicked += handler;
    }

    //<summary>
    //Removes an event handler.
    //</summary>
    //<param name="handler"> The callback function to remove </param>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveMouseClicked(MouseEventHandler handler)
    {
        mouseClicked -= handler;
    }

    public float GetIndicatorRatio()
    {
        return indicatorRatio;
    }

    public void SetIndicatorRatio(float ratio)
    {
        indicatorRatio = ratio;

        // Ratio 1 puts the indicator at the top and 0 at the bottom, e.g. height 200 and indicator
        // 10 with ratio 0.25 gives top 142.
        int top = (int)((Height - indicator.Height) * (1 - indicatorRatio));

        Rectangle old = new Rectangle();
        old.Y = top;
        old.X = 0;
        old.Height = indicator.Height;
        old.Width = Width;

        // The band is invalidated before and after the move; both calls use the same rectangle.
        Invalidate(old);
        indicator.Top = top;
        Invalidate(old, true);
        Invalidate(thumb.Bounds, true);
    }

    public bool IsIndicatorVisible()
    {
        return indicator.Visible;
    }

    public void SetIndicatorVisible(bool visible)
    {
        indicator.Visible = visible;
    }

    private void OnThumbMouseUp(object sender, MouseEventArgs e)
    {
        dragging = false;
    }

    private void OnThumbMouseWheel(object sender, MouseEventArgs e)
    {
        this.OnMouseWheel(e);
    }

    private void OnThumbLostFocus(object sender, EventArgs e)
    {
        Refresh();
    }

    private void OnThumbGotFocus(object sender, EventArgs e)
    {
        // Focus is passed to the fader so its own key and paint handling applies.
        this.Focus();
    }

    protected override void OnGotFocus(EventArgs e)
    {
        Refresh();
    }

    protected override void OnLostFocus(EventArgs e)
    {
        Refresh();
    }

    #region OnMouseDown

    //<summary>
    //Drags the thumb.
    //</summary>
    //<param name="e"> Mouse button event arguments </param>
    private void OnThumbMouseMove(object sender, MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Left)
        {
            if (dragging)
            {
                // With Control held and fine control on, thumb drags are handed to the fader as
                // positions in its own space to move the fill target instead of the thumb.
                if (Control.ModifierKeys == Keys.Control && fineControl)
                {
                    Point p = thumb.PointToScreen(e.Location);
                    p = PointToClient(p);
                    this.OnMouseMove(new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta));
                }
                else
                {
                    // Moves the thumb by the mouse movement since the press, kept within the
                    // track.
                    int top = thumb.Top + e.Y - dragStart.Y;

                    if (top < 0)
                    {
                        top = 0;
                    }
                    else if (top > Height - thumb.Height)
                    {
                        top = Height - thumb.Height;
                    }

                    thumb.Top = top;
                    this.UpdateValueFromThumb();

                    if (this.valueChanged != null)
                    {
                        this.valueChanged(this, new ItemEventArgs2(ScrollChangeKind.Drag));
                    }
                }
            }
        }
    }

    private void OnThumbMouseDown(object sender, MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Left)
        {
            this.dragging = true;

            if ((Control.ModifierKeys == Keys.Control && this.fineControl))
            {
                Point p = thumb.PointToScreen(e.Location);
                p = PointToClient(p);
                this.OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta));
            }
            else
            {
                // Press point inside the thumb, used as the drag anchor.
                this.dragStart = e.Location;

                if (!thumb.Focused)
                {
                    thumb.Focus();
                    Refresh();
                }

                if (valueChanged != null)
                {
                    valueChanged(this, new ItemEventArgs2(ScrollChangeKind.Drag));
                }
            }
        }
    }

    //<summary>
    //Raises the MouseDown event.
    //</summary>
    //<param name="e"> Mouse event arguments </param>
    protected override void OnMouseDown(MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Left)
        {
            this.dragging = true;

            if ((Control.ModifierKeys == Keys.Control && this.fineControl))
            {
                // Centres the thumb on the pointer, e.g. height 200, thumb 20 and y 100 give 1 -
                // 90/180 = 0.5.
                float v = 1 - ((float)(e.Y - (thumb.Height / 2)))
                / (float)(this.Height - thumb.Height);
                if (v < 0) { v = 0; } else if (v > 1) { v = 1; }
                this.fillTarget = v;
                // Always true here, as this branch already requires fine control.
                if (this.fineControl)
                    this.fillPending = true;
                this.Refresh();
            }
            else
            {
                int top = e.Y - thumb.Height / 2;

                if (top < 0)
                {
                    top = 0;
                }
                else if (top > this.Height - thumb.Height)
                {
                    top = this.Height - thumb.Height;
                }

                thumb.Top = top;
                this.UpdateValueFromThumb();

                if (this.valueChanged != null)
                {
                    this.valueChanged(this, new ItemEventArgs2(ScrollChangeKind.Drag));
                }
            }
        }
    }
    #endregion

    #region OnMouseMove
    //<summary>
    //Raises the MouseMove event.
    //</summary>
    //<param name="e"> arguments for the event </param>
    protected override void OnMouseMove(MouseEventArgs e)
    {
        if (this.dragging)
        {
            // Drag is replayed as repeated presses so the thumb or fill target follows the
            // pointer.
            OnMouseDown(e);
        }
    }
    #endregion

    #region OnMouseClick
    //<summary>
    //Raises the MouseClick event.
    //</summary>
    //<param name="e"> The mouse event arguments </param>
    protected override void OnMouseClick(MouseEventArgs e)
    {
        if (mouseClicked != null)
        {
            mouseClicked(this, e);
        }
        base.OnMouseClick(e);
    }
    #endregion

    #region OnMouseWheel

    //<summary>
    //Raises the MouseWheel event.
    //</summary>
    //<param name="e"> mouse event arguments </param>
    protected override void OnMouseWheel(MouseEventArgs e)
    {
        // Wheel delta is usually 120 per notch, so with 20 divisions a notch moves 120/4800 =
        // 0.025, or 0.0025 with Control.
        float z = Control.ModifierKeys == Keys.Control ? fineStep : wheelStep;

        SetValueInternal(GetValue() + e.Delta * z, ScrollChangeKind.Wheel);
        base.OnMouseWheel(e);
    }
    #endregion

    #region OnKeyDown
    protected override void OnKeyDown(KeyEventArgs e)
    {
        int direction = 0;

        if (e.KeyCode == Keys.Down)
        {
            direction = -1;
        }
        else if (e.KeyCode == Keys.Up)
        {
            direction = 1;
        }

        if (direction != 0)
        {
            // Arrow keys always move by one notch at the fine step, one tenth of a wheel notch per key press.
            SetValueInternal(GetValue() + direction * SystemInformation.MouseWheelScrollDelta * fineStep, ScrollChangeKind.Key);
        }

        base.OnKeyDown(e);
    }
    #endregion

    #region OnKeyPress
    protected override void OnKeyPress(KeyPressEventArgs e)
    {
        base.OnKeyPress(e);
    }
    #endregion

    private void OnThumbKeyPress(object sender, KeyPressEventArgs e)
    {
        this.OnKeyPress(e);
    }

    private void OnThumbKeyDown(object sender, KeyEventArgs e)
    {
        this.OnKeyDown(e);
    }

    protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
    {
        // The width is forced to the thumb width whatever the caller asks for.
        base.SetBoundsCore(x, y, thumb.Width, height, specified);
        this.focusRect = new Rectangle((this.Width / 2) - 5, (thumb.Height / 2) - 5, 10, this.Height - thumb.Height + 10);
        this.PositionThumb();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        lock (e.Graphics)
        {
            Graphics g = e.Graphics;
            int l = thumb.Height / 2;
            int m = thumb.Width / 2;

            Pen pen1 = new Pen(ButtonPainter.GetBorderDarkColor());
            Pen pen2 = new Pen(ButtonPainter.GetHighlightWhite());

            g.DrawLine(pen1, m, l, m, this.Height - l - 1);
            g.DrawLine(pen2, m + 1, l, m + 1, this.Height - l - 1);

            if (this.fillPending)
            {
                // Green line at the fill target, drawn at the thumb centre for that position.
                g.FillRectangle((Brush)ButtonPainter.GetGreenBrush().Clone(), 0, l + (1 - this.fillTarget) *
                (this.Height - thumb.Height) - 1, this.Width, 3);
            }

            if (this.ContainsFocus)
            {
                ControlPaint.DrawFocusRectangle(g, this.focusRect);
            }

            base.OnPaint(e);
        }
    }

    //<summary>
    //Updates the value to match the thumb position.
    //</summary>
    private void UpdateValueFromThumb()
    {
        // Thumb at the top gives 1 and at the bottom gives 0; a track no taller than the thumb
        // divides by zero.
        value = (float)1 - (float)thumb.Top / (float)(this.Height - thumb.Height);

        if (value < 0)
        {
            value = 0;
        }
        else if (value > 1)
        {
            value = 1;
        }

        // A drag overrides any pending fill, so its marker is cleared.
        if (this.fillPending)
        {
            this.fillPending = false;
            this.Refresh();
        }
    }

    //<summary>
    //Sets the color of the thumb
    //</summary>
    //<param Name="color"> Color </param>
    public void SetThumbColor(Color color)
    {
        thumb.SetBackColor(color);
    }

    //<summary>
    //Gets the color of the thumb
    //</summary>
    //<returns> The color of the thumb </returns>
    public Color GetThumbColor()
    {
        return thumb.GetBackColor();
    }

    public void SetValue(float newValue)
    {
        SetValueInternal(newValue, ScrollChangeKind.Set);
    }

    public float GetValue()
    {
        return value;
    }

    //<summary>
    //Gets the displayed position, blended between the value and the scale
    //</summary>
    //<returns> </returns>
    public float GetDisplayValue()
    {
        if (blendFactor == 0)
        {
            return value;
        }

        if (blendFactor == 1)
        {
            return scale;
        }

        // Linear blend, e.g. factor 0.25, scale 1 and value 0.5 give 0.625.
        return blendFactor * scale + (1 - blendFactor) * value;
    }

    //<summary>
    //Sets the current scroll position of the control.
    //</summary>
    //<param name="newValue"> the scroll position (between 0 and 1) </param>
    private void SetValueInternal(float newValue, ScrollChangeKind kind)
    {
        if (newValue > 1)
        {
            value = 1;
        }
        else if (newValue < 0)
        {
            value = 0;
        }
        else
        {
            value = newValue;
        }

        // The thumb shows the display position, so with a nonzero blend it does not sit at the
        // value.
        PositionThumb();

        if (valueChanged != null)
        {
            valueChanged(this, new ItemEventArgs2(kind));
        }
    }

    //<summary>
    //Sets the target scroll position that a fill moves towards
    //</summary>
    //<param name="target"> </param>
    public void SetFillTarget(float target)
    {
        if (target > 1)
        {
            fillTarget = 1;
        }
        else if (target < 0)
        {
            fillTarget = 0;
        }
        else
        {
            fillTarget = target;
        }
    }

    //<summary>
    //Returns the target scroll position
    //</summary>
    public float GetFillTarget()
    {
        return fillTarget;
    }

    public void SetFineControl(bool enabled)
    {
        fineControl = enabled;
    }

    public bool IsFineControl()
    {
        return fineControl;
    }

    //<summary>
    //Moves the scroll position to the target in one go.
    //</summary>
    public void CommitFill()
    {
        UpdateFill(1.0f);
    }

    //<summary>
    //Moves the scroll position the given fraction of the way from its start towards the target.
    //</summary>
    //<param name="fraction"> </param>
    public void UpdateFill(float fraction)
    {
        // Calls do nothing unless a fill is pending. Call with 0 first to record the start, then
        // fractions between 0 and 1, then 1 or more to land on the target and end the fill.
        if (fillPending)
        {
            if (fraction >= 1.0f)
            {
                SetValueInternal(fillTarget, ScrollChangeKind.Fill);
                fillPending = false;
            }
            else if (fraction <= 0.0f)
            {
                fillStart = GetValue();
            }
            else
            {
                // E.g. start 0.2, target 0.6 and fraction 0.5 give 0.4.
                SetValueInternal(fillStart + fraction * (fillTarget - fillStart), ScrollChangeKind.Fill);
            }

            Refresh();
        }
    }

    //<summary>
    //Sets how far the displayed position is blended from the value towards the scale.
    //</summary>
    //<param name="factor"> </param>
    public void SetBlendFactor(float factor)
    {
        if (factor > 1)
        {
            blendFactor = 1;
        }
        else if (factor < 0)
        {
            blendFactor = 0;
        }
        else
        {
            blendFactor = factor;
        }

        PositionThumb();

        // Listeners are notified because the thumb moves although the value does not.
        if (valueChanged != null)
            valueChanged(this, new ItemEventArgs2(ScrollChangeKind.Set));
    }

    public float GetBlendFactor()
    {
        return blendFactor;
    }

    //<summary>
    //Sets the scale that the displayed position is blended towards.
    //</summary>
    //<param name="newScale"> The new value </param>
    public void SetScale(float newScale)
    {
        if (newScale > 1)
        {
            scale = 1;
        }
        else if (newScale < 0)
        {
            scale = 0;
        }
        else
        {
            scale = newScale;
        }
    }

    //<summary>
    //Gets the scale that the displayed position is blended towards.
    //</summary>
    //<returns> </returns>
    public float GetScale()
    {
        return scale;
    }

    private void UpdateWheelSteps()
    {
        if (wheelDivisions > 0)
        {
            // 240 units per division, e.g. 20 divisions give 1/4800 per delta unit; zero or
            // negative divisions turn the wheel off.
            wheelStep = (1.0f / (wheelDivisions * 240));
        }
        else
        {
            wheelStep = 0.0f;
        }

        fineStep = wheelStep / 10.0f;
    }

    //<summary>
    //Sets the speed settings for the MouseWheel event.
    //</summary>
    //<param name="divisions"> ticks </param>
    public void SetWheelDivisions(int divisions)
    {
        wheelDivisions = divisions;
        UpdateWheelSteps();
    }

    public int GetWheelDivisions()
    {
        return wheelDivisions;
    }

    //<summary>
    //Repositions the thumb to match the displayed position.
    //</summary>
    private void PositionThumb()
    {
        thumb.Top = (int)((1 - this.GetDisplayValue()) * (this.Height - thumb.Height));
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        SuspendLayout();
        AutoScaleMode = AutoScaleMode.None;
        Name = StringDecoder.DecryptString(-580239021);
        ResumeLayout(false);
    }
}
