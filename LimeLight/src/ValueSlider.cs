using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;

/// <summary>
/// Slider made of a track between two step buttons, with drag, arrow-key and snap input; the value
/// lives in currentValue and the track holds its fraction of the minimum to maximum range.
/// </summary>
public sealed class ValueSlider : UserControl
{
    private IContainer components;
    private ImageToggleButton decrementButton;
    private ImageToggleButton incrementButton;
    private ProgressBar2 trackBar;
    private ScrollEventHandler scrollHandler;
    private ScrollEventHandler secondaryScrollHandler;
    private Orientation orientation;
    /// <summary>
    /// Step size as a fraction of the range. It is recomputed from stepSize only in UpdateTrack, so
    /// it lags until the value, range or step is set.
    /// </summary>
    private float stepFraction = 0.00390625f;
    private float stepSize = 0.00390625f;
    private float minimum = 0;
    private float maximum = 1;
    private Label valueLabel;
    private bool snapToStep;
    private bool showValueText;
    private float currentValue;
    private string caption = string.Empty;

    private int decimalPlaces = 2;
    private string unitText = string.Empty;

    private bool showUnit = true;
    private MouseEventHandler mouseClicked;

    public ValueSlider()
    {
        InitializeComponent();

        trackBar.SetTextVisible(true);
        trackBar.Text = Text;

        Refit();
    }

    protected override void Dispose(bool disposing)
    {
        if ((disposing && components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        trackBar = new ProgressBar2();
        incrementButton = new ImageToggleButton();
        decrementButton = new ImageToggleButton();
        this.SuspendLayout();
        // 
        // trackBar
        // 
        trackBar.BackColor = Color.Transparent;
        trackBar.SetContentBounds(new Rectangle(3, 2, 54, 26));
        trackBar.SetOrientation(Orientation.Horizontal);
        trackBar.SetTextVisible(false);
        trackBar.ForeColor = Color.Transparent;
        trackBar.Location = new Point(30, 0);
        trackBar.Name = StringDecoder.DecryptString(-580237726);
        trackBar.SetSkinEnabled(false);
        trackBar.SetShowFocusRect(false);
        trackBar.Size = new Size(60, 30);
        trackBar.TabIndex = 2;
        trackBar.Text = StringDecoder.DecryptString(-580237709);
        trackBar.SetFraction(0f);
        trackBar.MouseDown += delegate (object sender, MouseEventArgs e)
        {
            OnTrackMouse(sender, e);
        };
        trackBar.MouseMove += new MouseEventHandler(OnTrackMouse);
        trackBar.MouseClick += new MouseEventHandler(OnTrackMouseClick);
        // 
        // incrementButton
        // 
        incrementButton.BackColor = Color.Transparent;
        incrementButton.SetContentBounds(new Rectangle(3, 2, 24, 26));
        incrementButton.SetFocusOnClick(false);
        incrementButton.ForeColor = Color.Transparent;
        incrementButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Increment);
        incrementButton.SetAccentColor(Color.Lime);
        incrementButton.Location = new Point(90, 0);
        incrementButton.Name = StringDecoder.DecryptString(-580164001);
        incrementButton.Size = new Size(30, 30);
        incrementButton.TabIndex = 1;
        incrementButton.TabStop = false;
        incrementButton.MouseDown += delegate
        {
            SetTrackPosition(GetTrackPosition() + stepFraction);
            this.Focus();

            if (showValueText)
            {
                UpdateText();
            }

            if (scrollHandler != null)
            {
                scrollHandler(this, new PositionedScrollEventArgs(ScrollEventType.SmallIncrement, GetTrackPosition()));
            }

            if (secondaryScrollHandler != null)
            {
                secondaryScrollHandler(this, new PositionedScrollEventArgs(ScrollEventType.SmallIncrement, GetTrackPosition()));
            }

            if (valueLabel != null)
            {
                valueLabel.Text = Math.Round((double)GetValue(), 3).ToString();
            }
        };
        // 
        // decrementButton
        // 
        decrementButton.BackColor = Color.Transparent;
        decrementButton.SetContentBounds(new Rectangle(3, 2, 24, 26));
        decrementButton.SetFocusOnClick(false);
        decrementButton.ForeColor = Color.Transparent;
        decrementButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Decrement);
        decrementButton.SetAccentColor(Color.Lime);
        decrementButton.Location = new Point(0, 0);
        decrementButton.Name = StringDecoder.DecryptString(-580163907);
        decrementButton.Size = new Size(30, 30);
        decrementButton.TabIndex = 0;
        decrementButton.TabStop = false;
        decrementButton.MouseDown += delegate
        {
            SetTrackPosition(GetTrackPosition() - stepFraction);
            this.Focus();

            if (showValueText)
            {
                UpdateText();
            }

            if (scrollHandler != null)
            {
                scrollHandler(this, new PositionedScrollEventArgs(ScrollEventType.SmallDecrement, GetTrackPosition()));
            }

            if (secondaryScrollHandler != null)
            {
                secondaryScrollHandler(this, new PositionedScrollEventArgs(ScrollEventType.SmallDecrement, GetTrackPosition()));
            }

            if (valueLabel != null)
            {
                valueLabel.Text = Math.Round((double)GetValue(), 3).ToString();
            }
        };
        // 
        // ValueSlider
        // 
        this.AutoScaleMode = AutoScaleMode.None;
        this.Controls.Add(trackBar);
        this.Controls.Add(incrementButton);
        this.Controls.Add(decrementButton);
        this.Name = StringDecoder.DecryptString(-580237810);
        this.Size = new Size(150, 54);
        this.Resize += new EventHandler(OnResized);
        this.ResumeLayout(false);
    }

    //<summary>
    //Adds an event handler that responds to scrolling.
    //</summary>
    //<param name="handler"> The new callback function </param>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddScrollHandler(ScrollEventHandler handler)
    {
        // Subscribers get a ScrollEventArgs carrying no position when the value is set in code,
        // and a PositionedScrollEventArgs with the track fraction on user input.
        scrollHandler += handler;
    }

    //<summary>
    //Removes an event handler.
    //</summary>
    //<param name="handler"> The callback function to remove </param>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveScrollHandler(ScrollEventHandler handler)
    {
        scrollHandler -= handler;
    }

    //<summary>
    //Adds an event handler that responds to scrolling.
    //</summary>
    //<param name="handler"> The new callback function </param>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddSecondaryScrollHandler(ScrollEventHandler handler)
    {
        // Raised only on user input from buttons, drag and keys, never when the value is set in
        // code.
        secondaryScrollHandler += handler;
    }

    //<summary>
    //Removes an event handler.
    //</summary>
    //<param name="handler"> The callback function to remove </param>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveSecondaryScrollHandler(ScrollEventHandler handler)
    {
        secondaryScrollHandler -= handler;
    }

    public void RefreshLayout()
    {
        Refit();
    }

    /// <summary>
    ///     Sets a Label to display the value of the parameter controlled by this control.
    /// </summary>
    /// <param Name="label"> The label </param>
    public void SetValueLabel(Label label)
    {
        try
        {
            valueLabel = label;
        }
        catch (Exception ex)
        {
            // The assignment itself cannot fail, so this branch is not reached in practice.
            valueLabel = null;
            throw ex;
        }
    }

    /// <summary>
    ///     Returns the Label that displays the value of the parameter controlled by this control, if there is one.
    /// </summary>
    /// <returns> The Label </returns>
    public Label GetValueLabel()
    {
        return valueLabel;
    }

    //<summary>
    //Refits the control to the current size.
    //</summary>
    private void Refit()
    {
        Refit(this.Width, this.Height);
    }

    //<summary>
    //Refits the control to the specified dimensions.
    //</summary>
    //<param name="width"> Width </param>
    //<param name="height"> height </param>
    private void Refit(int width, int height)
    {
        // Layout is suspended so the buttons and track are moved together without an intermediate
        // layout pass for each change.
        this.SuspendLayout();
        trackBar.SetOrientation(orientation);

        if (orientation == Orientation.Horizontal)
        {
            // Horizontally the buttons are square with side equal to the height, e.g. 150x30 gives
            // 30x30 buttons and a 90x30 track between them.
            decrementButton.Size = incrementButton.Size = new Size(height, height);
            decrementButton.Location = new Point(0, 0);
            incrementButton.Location = new Point((width - incrementButton.Width), 0);
            trackBar.Size = new Size((width - decrementButton.Width - incrementButton.Width), height);
            trackBar.Location = new Point(decrementButton.Width, 0);
        }
        else
        {
            // Vertically the buttons are square with side equal to the width, increment at the top
            // and decrement at the bottom.
            decrementButton.Size = incrementButton.Size = new Size(width, width);
            incrementButton.Location = new Point(0, 0);
            decrementButton.Location = new Point(0, (height - decrementButton.Height));
            trackBar.Size = new Size(this.Width, (height - decrementButton.Height - incrementButton.Height));
            trackBar.Location = new Point(0, incrementButton.Height);
        }

        this.ResumeLayout();
    }

    /// <summary>
    /// Builds the track text as the caption, a separator, the value formatted with decimalPlaces
    /// digits after the point, and the unit when one is set and shown.
    /// </summary>
    private void UpdateText()
    {
        if (showValueText)
        {
            string decimals = string.Empty;

            int i = 0;

            // With zero or negative decimalPlaces the value is formatted without a fractional
            // part.
            if (decimalPlaces > 0)
            {
                decimals += StringDecoder.DecryptString(-580162011);
                for (i = 0; (i < decimalPlaces); i++)
                {
                    decimals += StringDecoder.DecryptString(-580178644);
                }
            }

            string unit = (((unitText == string.Empty) || !showUnit) ? string.Empty : StringDecoder.DecryptString(-580159515) + unitText);

            if ((caption != string.Empty))
            {
                trackBar.Text = (caption + StringDecoder.DecryptString(-580189703) + GetValue().ToString((StringDecoder.DecryptString(-580178644) + decimals)) + unit);
            }
            else
            {
                trackBar.Text = GetValue().ToString((StringDecoder.DecryptString(-580178644) + decimals)) + unit;
            }
        }
        else
        {
            // With value text hidden the track shows only the caption.
            trackBar.Text = caption;
        }
    }

    /// <summary>
    ///     Sets the orientation of this control
    /// </summary>
    /// <param Name="newOrientation">
    ///     The new orientation, either Horizontal or Vertical
    /// </param>
    public void SetOrientation(Orientation newOrientation)
    {
        orientation = newOrientation;
        Refit();
    }

    /// <summary>
    ///     Gets the orientation of this control
    /// </summary>
    /// <returns>
    ///     The orientation, either Horizontal or Vertical.
    /// </returns>
    public Orientation GetOrientation()
    {
        return orientation;
    }

    /// <summary>
    /// Keeps currentValue inside the range whichever of minimum and maximum is larger, so an
    /// inverted range is accepted.
    /// </summary>
    private void ClampValue()
    {
        if (minimum <= maximum)
        {
            if (currentValue < minimum)
            {
                currentValue = minimum;
            }
            else if (currentValue > maximum)
            {
                currentValue = maximum;
            }
        }
        else
        {
            if (currentValue < maximum)
            {
                currentValue = maximum;
            }
            else if (currentValue > minimum)
            {
                currentValue = minimum;
            }
        }
    }

    //<summary>
    //Repositions the track to match the contained value.
    //</summary>
    private void UpdateTrack(bool notify)
    {
        ClampValue();

        // Equal minimum and maximum make this a division by zero, giving an infinite or NaN
        // fraction and step fraction.
        trackBar.SetFraction((currentValue - minimum) / (maximum - minimum));
        stepFraction = stepSize / (maximum - minimum);

        if (showValueText)
        {
            UpdateText();
        }

        if (scrollHandler != null)
        {
            if (notify)
            {
                // Only the primary handler hears programmatic changes, and only when notify is
                // set.
                scrollHandler(this, new ScrollEventArgs((ScrollEventType.ThumbPosition), 0));
            }
        }

        if (valueLabel != null)
        {
            valueLabel.Text = Math.Round((double)GetValue(), 3).ToString();
        }
    }

    /// <summary>
    /// Sets the track first and derives the value from it; clamping limits the value but not the
    /// fraction already given to the track.
    /// </summary>
    private void SetTrackPosition(float fraction)
    {
        trackBar.SetFraction(fraction);
        currentValue = fraction * (maximum - minimum) + minimum;
        ClampValue();
    }

    private float GetTrackPosition()
    {
        return trackBar.GetFraction();
    }

    /// <summary>
    ///     Sets the value of the control. If the value is out of range then it will be set to the nearest boundary.
    /// </summary>
    /// <param Name="newValue"> The new value </param>
    public void SetValue(float newValue)
    {
        currentValue = newValue;
        // Raises the primary scroll handler, unlike SetMaximumSilently.
        UpdateTrack(true);
    }

    /// <summary>
    ///     returns the current control value.
    /// </summary>
    /// <returns> The current control value </returns>
    public float GetValue()
    {
        return currentValue;
    }

    public float GetTrackFraction()
    {
        return trackBar.GetFraction();
    }

    /// <summary>
    ///     Sets the minimum of the control value.
    /// </summary>
    /// <param Name="newMinimum"> The new minimum </param>
    public void SetMinimum(float newMinimum)
    {
        minimum = newMinimum;
        UpdateTrack(true);
    }

    /// <summary>
    ///     Returns the minimum of the control value.
    /// </summary>
    /// <returns> The current minimum </returns>
    public float GetMinimum()
    {
        return minimum;
    }

    /// <summary>
    ///     Sets the maximum of the control value.
    /// </summary>
    /// <param Name="newMaximum"> The new maximum </param>
    public void SetMaximum(float newMaximum)
    {
        maximum = newMaximum;
        UpdateTrack(true);
    }

    /// <summary>
    ///     Returns the maximum of the control value.
    /// </summary>
    /// <returns> The current maximum </returns>
    public float GetMaximum()
    {
        return maximum;
    }

    /// <summary>
    ///     Sets the maximum of the control value without raising the scroll event.
    /// </summary>
    /// <param Name="newMaximum"> The new maximum </param>
    public void SetMaximumSilently(float newMaximum)
    {
        maximum = newMaximum;
        // Same as SetMaximum but the primary scroll handler is not called.
        UpdateTrack(false);
    }

    /// <summary>
    ///     Sets the step size of the control value.
    /// </summary>
    /// <param Name="newStepSize"> The new step size </param>
    public void SetStepSize(float newStepSize)
    {
        stepSize = newStepSize;
        UpdateTrack(true);
    }

    /// <summary>
    ///     Returns the step size of the control value.
    /// </summary>
    /// <returns> The current step size </returns>
    public float GetStepSize()
    {
        return stepSize;
    }

    /// <summary>
    ///     The Text of the control, as it should appear on the track.
    /// </summary>	
    [Browsable(true)]
    [CategoryAttribute("Behavior")]
    public override string Text
    {
        get
        {
            return caption;
        }
        set
        {
            caption = value;
            // Setting Text stores the caption only; the track text is rebuilt from it by
            // UpdateText.
            UpdateText();
        }
    }

    public bool IsSnapToStep()
    {
        return snapToStep;
    }

    public void SetSnapToStep(bool snap)
    {
        snapToStep = snap;
    }

    //<summary>
    //Modifies the value of the control when dragged.
    //</summary>
    //<param name="sender"> Mouse event handler sender </param>
    //<param name="e"> Mouse event handler arguments </param>	
    private void OnTrackMouse(object sender, MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Left)
        {
            if (trackBar.GetOrientation() == Orientation.Horizontal)
            {
                if (!snapToStep)
                {
                    // The 3 pixel offset and 6 pixel reduction match the track content inset, e.g.
                    // a 60 pixel track maps x=3 to 0 and x=57 to 1.
                    SetTrackPosition((float)(e.X - 3) / (trackBar.Width - 6));
                }
                else
                {
                    float posX = ((float)(e.X - 3) / (trackBar.Width - 6));
                    // Truncating to int rounds towards zero rather than to the nearest step, e.g.
                    // posX 0.30 with a step of 0.25 gives chunk 1 and fraction 0.25.
                    int closestchunk = (int)(posX / stepFraction);
                    SetTrackPosition(closestchunk * stepFraction);
                }
            }
            else
            {
                if (!snapToStep)
                {
                    // Vertical tracks grow upwards, so y is measured from the bottom with a 2
                    // pixel inset at each end.
                    SetTrackPosition((float)(trackBar.Height - e.Y - 2) / (trackBar.Height - 4));
                }
                else
                {
                    float posY = ((float)(trackBar.Height - e.Y - 2) / (trackBar.Height - 4));
                    int closestchunk = (int)(posY / stepFraction);
                    SetTrackPosition(closestchunk * stepFraction);
                }
            }

            // Focus moves to the track so arrow keys reach ProcessCmdKey afterwards.
            trackBar.Focus();

            if (showValueText)
            {
                UpdateText();
            }

            if (scrollHandler != null)
            {
                scrollHandler(this, new PositionedScrollEventArgs((ScrollEventType.ThumbPosition), GetTrackPosition()));
            }

            if (secondaryScrollHandler != null)
            {
                secondaryScrollHandler(this, new PositionedScrollEventArgs((ScrollEventType.ThumbPosition), GetTrackPosition()));
            }

            if (valueLabel != null)
            {
                valueLabel.Text = Math.Round((double)GetValue(), 3).ToString();
            }
        }
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        // Up and Right both step up, Down and Left both step down; returning true stops the keys
        // moving focus to another control.
        if ((keyData == Keys.Up | keyData == Keys.Right))
        {
            SetTrackPosition(GetTrackPosition() + stepFraction);

            if (showValueText)
            {
                UpdateText();
            }

            if (scrollHandler != null)
            {
                scrollHandler(this, new PositionedScrollEventArgs((ScrollEventType.SmallIncrement), GetTrackPosition()));
            }

            if (secondaryScrollHandler != null)
            {
                secondaryScrollHandler(this, new PositionedScrollEventArgs((ScrollEventType.SmallIncrement), GetTrackPosition()));
            }

            return true;
        }
        else if ((keyData == Keys.Down | keyData == Keys.Left))
        {
            SetTrackPosition(GetTrackPosition() - stepFraction);

            if (showValueText)
            {
                UpdateText();
            }

            if (scrollHandler != null)
            {
                scrollHandler(this, new PositionedScrollEventArgs((ScrollEventType.SmallDecrement), GetTrackPosition()));
            }

            if (secondaryScrollHandler != null)
            {
                secondaryScrollHandler(this, new PositionedScrollEventArgs((ScrollEventType.SmallDecrement), GetTrackPosition()));
            }

            return true;
        }
        return (base.ProcessCmdKey(ref msg, keyData));
    }

    private void OnResized(object sender, EventArgs e)
    {
        Refit();
    }

    private void OnTrackMouseClick(object sender, MouseEventArgs e)
    {
        if (mouseClicked != null)
        {
            mouseClicked(this, e);
        }
    }

    public void SetShowValueText(bool show)
    {
        showValueText = show;
        UpdateText();
    }

    public bool IsShowValueText()
    {
        return showValueText;
    }

    public void SetDecimalPlaces(int places)
    {
        decimalPlaces = places;
        UpdateText();
    }

    public int GetDecimalPlaces()
    {
        return decimalPlaces;
    }

    public void SetUnitText(string unit)
    {
        unitText = unit;
        UpdateText();
    }

    public string GetUnitText()
    {
        return unitText;
    }

    public void SetShowUnit(bool show)
    {
        showUnit = show;
        UpdateText();
    }

    public bool IsShowUnit()
    {
        return showUnit;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddMouseClicked(MouseEventHandler handler)
    {
        mouseClicked += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveMouseClicked(MouseEventHandler handler)
    {
        mouseClicked -= handler;
    }
}
