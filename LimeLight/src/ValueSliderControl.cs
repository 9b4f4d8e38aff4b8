/*
 * A 25-pixel row with a mode button and a scroll slider for one fixture attribute value. The value
 * and the slider position, a fraction of the minimum to maximum range, are kept in step. Setting
 * the value computes the position and moves the slider. Scrolling reads the position back,
 * recomputes the value, and raises value-changed listeners and then commit listeners. Mode button
 * changes are written to the attached fixture's channel for this control's id and then announced.
 * The slider text joins label, formatted value and an optional caption.
 */
#pragma warning disable 1591
public sealed class ValueSliderControl : System.Windows.Forms.UserControl, IFixtureSettings {
    private System.ComponentModel.IContainer components;
    private StateButton channelModeButton;
    private ScrollControl attributeScroll;
    
    private System.EventHandler attributeValueChanged;
    private System.EventHandler channelModeValueChanged;
    private System.EventHandler commitAttributeChanges;

    private string label;
    private string caption = string.Empty;
    private bool showSuffix = true;
    private float lastValue = -6.936698f;
    private float position;
    private float intensity;
    private int id;
    private string title;
    /// <summary>
    /// With the default range of 0 to 1, position equals the value until SetWidth or SetHeight
    /// change the bounds.
    /// </summary>
    private float minimum;
    private float maximum = 1f;
    private LimeLight.LLDataStructure.Fixture fixture;
    private DimmerControl.DisplayMode displayMode = DimmerControl.DisplayMode.Decimal;
    private bool resetRequested;
    
    public ValueSliderControl() {
        InitializeComponent();
    }
    
    protected override void Dispose(bool disposing) {
        if (disposing && components != null) {
            components.Dispose();
        }

        base.Dispose(disposing);
    }
    
    /// <summary>
    /// Places the slider at x=48, right of the 48-wide mode button; scrolling goes to HandleScroll
    /// and mode changes go to HandleChannelModeChanged.
    /// </summary>
    private void InitializeComponent() {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DimmerControl));
        attributeScroll = new ScrollControl();
        channelModeButton = new StateButton();
        SuspendLayout();
        attributeScroll.Location = new System.Drawing.Point(48, 0);
        attributeScroll.Name = "tfAttribute";
        attributeScroll.Size = new System.Drawing.Size(349, 25);
        attributeScroll.TabIndex = 4;
        attributeScroll.SetPosition(0f);
        attributeScroll.AddScrollListener(new System.Windows.Forms.ScrollEventHandler(HandleScroll));
        channelModeButton.BackColor = System.Drawing.Color.FromArgb(112, 112, 112);
        channelModeButton.SetNormalColor(System.Drawing.Color.Lime);
        channelModeButton.SetColorScheme(StateIndicator.ColorScheme.Default);
        channelModeButton.SetContentBounds(new System.Drawing.Rectangle(4, 4, 40, 17));
        channelModeButton.SetBorderWidth(1);
        channelModeButton.SetFocusOnClick(true);
        channelModeButton.Font = new System.Drawing.Font("Arial", 6.5f);
        channelModeButton.ForeColor = System.Drawing.Color.Transparent;
        channelModeButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
        channelModeButton.Location = new System.Drawing.Point(0, 0);
        channelModeButton.SetImageSize(new System.Drawing.Size(48, 38));
        channelModeButton.SetState(FixtureAttribApplier.BindingTarget.Off);
        channelModeButton.Name = "tbtChannelMode";
        channelModeButton.SetStateCount(1);
        channelModeButton.SetShowStateText(true);
        channelModeButton.Size = new System.Drawing.Size(48, 25);
        channelModeButton.TabIndex = 3;
        channelModeButton.Text = "Off";
        channelModeButton.AddStateChanged(new StateChangedEventHandler(HandleChannelModeChanged));
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        Controls.Add(attributeScroll);
        Controls.Add(channelModeButton);
        Name = "AttributeLabel";
        Size = new System.Drawing.Size(400, 25);
        Resize += new System.EventHandler(HandleResize);
        ResumeLayout(false);
    }
    
    public void AddSpecChangedListener(System.EventHandler handler) {
        // Adds to the value-changed listeners, raised by SetIntensity when the value changes and
        // by every slider scroll.
        attributeValueChanged = (System.EventHandler)System.Delegate.Combine(attributeValueChanged, handler);
    }

    public void RemoveSpecChangedListener(System.EventHandler handler) {
        attributeValueChanged = (System.EventHandler)System.Delegate.Remove(attributeValueChanged, handler);
    }

    public void AddFixtureChangedListener(System.EventHandler handler) {
        // Adds to the listeners raised after the mode button's state changes.
        channelModeValueChanged = (System.EventHandler)System.Delegate.Combine(channelModeValueChanged, handler);
    }

    public void RemoveFixtureChangedListener(System.EventHandler handler) {
        channelModeValueChanged = (System.EventHandler)System.Delegate.Remove(channelModeValueChanged, handler);
    }

    public void AddModeChangedListener(System.EventHandler handler) {
        // Adds to the listeners raised only after a scroll, once the value-changed listeners have
        // run.
        commitAttributeChanges = (System.EventHandler)System.Delegate.Combine(commitAttributeChanges, handler);
    }

    public void RemoveModeChangedListener(System.EventHandler handler) {
        commitAttributeChanges = (System.EventHandler)System.Delegate.Remove(commitAttributeChanges, handler);
    }

    private void HandleResize(object sender, System.EventArgs e) {
        // Height is forced back to 25; the slider takes the rest of the width, so at 400 wide it
        // gets 352.
        Height = 25;
        attributeScroll.Height = Height;
        attributeScroll.Width = Width - channelModeButton.Width;
        channelModeButton.Height = Height;
    }
    
    private void UpdateSlider() {
        attributeScroll.SetPosition(position);
        UpdateText();
    }
    
    private void UpdateText() {
        string empty = string.Empty;
        
        switch (displayMode) {
            case DimmerControl.DisplayMode.Decimal:
                // One decimal place, so 0.42 shows as "0.4".
                empty += intensity.ToString("0.0");
                break;
            case DimmerControl.DisplayMode.Integer:
                // The cast truncates toward zero, so 2.9 shows as "2".
                empty += ((int)intensity).ToString();
                break;
            default:
                empty = string.Empty;
                break;
        }
        
        // The label is joined to the value with no separator. For example, label "Pan ", value 0.5
        // and caption "Fine" give "Pan 0.5 - Fine". The suffix is dropped when the caption is
        // empty or showSuffix is false.
        attributeScroll.Text = label + empty + (caption == string.Empty || !showSuffix ? string.Empty : " - " + caption);
    }

    public void SetLabel(string value) {
        label = value;
        UpdateText();
    }

    public string GetLabel() {
        return label;
    }

    public void SetCaption(string value) {
        caption = value;
        UpdateText();
    }

    public string GetCaption() {
        return caption;
    }
    
    public void SetShowSuffix(bool value) {
        showSuffix = value;
        UpdateText();
    }
    
    public bool GetShowSuffix() {
        return showSuffix;
    }

    public void SetWidth(float value) {
        // Stores the lower bound of the value range; SetHeight stores the upper bound.
        minimum = value;
    }

    public float GetWidth() {
        return minimum;
    }

    public void SetHeight(float value) {
        maximum = value;
    }

    public float GetHeight() {
        return maximum;
    }
    
    /// <summary>
    /// Like SetIntensity, but it always applies the value and raises no listeners.
    /// </summary>
    public void SetValueSilently(float value) {
        intensity = value;
        UpdatePositionFromValue();
        UpdateSlider();
        lastValue = intensity;
    }

    public void SetIntensity(float value) {
        // Setting an equal value does nothing and raises no event.
        if (value != intensity) {
            intensity = value;
            UpdatePositionFromValue();
            UpdateSlider();
            lastValue = intensity;
            if (attributeValueChanged != null) {
                attributeValueChanged(this, new System.EventArgs());
            }
        }
    }

    public float GetIntensity() {
        return intensity;
    }
    
    private void UpdatePositionFromValue() {
        // Negative values subtract the minimum just as positive ones do, so the range is applied
        // the same way on both sides of zero.
        if (intensity >= 0f) {
            // With minimum 0 and maximum 10, a value of 2.5 gives position 0.25. Equal bounds
            // divide by zero.
            position = (intensity - minimum) / (maximum - minimum);
        } else {
            position = (intensity - minimum) / (maximum - minimum);
        }
    }
    
    private void UpdateValueFromPosition() {
        if (position >= 0f) {
            // The inverse for non-negative positions: 0.25 with bounds 0 and 10 gives 2.5. The
            // negative branch subtracts the minimum instead, so with bounds 2 and 10, position
            // -0.5 gives -6.
            intensity = (position * (maximum - minimum)) + minimum;
        } else {
            intensity = (position * (maximum - minimum)) - minimum;
        }
    }

    public void SetMode(FixtureAttribApplier.BindingTarget value) {
        channelModeButton.SetState(value);
    }

    public FixtureAttribApplier.BindingTarget GetMode() {
        return channelModeButton.GetState();
    }

    public void SetId(int value) {
        id = value;
    }

    public int GetId() {
        return id;
    }

    public void SetTitle(string value) {
        title = value;
        UpdateText();
    }

    public string GetTitle() {
        return title;
    }

    public void SetFixture(LimeLight.LLDataStructure.Fixture value) {
        fixture = value;
    }

    public LimeLight.LLDataStructure.Fixture GetFixture() {
        return fixture;
    }
    
    private void HandleChannelModeChanged(object sender, System.EventArgs e) {
        if (GetFixture() != null) {
            // The new state goes to the fixture's channel at this control's id before any listener
            // runs; with no fixture, only the listeners are told.
            GetFixture().SetChannelMode(GetId(), channelModeButton.GetState());
        }
        
        if (channelModeValueChanged != null) {
            channelModeValueChanged(this, new System.EventArgs());
        }
    }

    private void ReadSliderPosition() {
        // Value-changed listeners fire on every call, even when the position has not moved.
        position = attributeScroll.GetPosition();
        UpdateValueFromPosition();
        UpdateText();
        if (attributeValueChanged != null) {
            attributeValueChanged(this, new System.EventArgs());
        }
    }
    
    private void HandleScroll(object sender, System.EventArgs e) {
        ReadSliderPosition();
        if (commitAttributeChanges != null) {
            commitAttributeChanges(this, new System.EventArgs());
        }
    }
    
    public void SetSpec(DimmerControl.DisplayMode value) {
        displayMode = value;
        UpdateText();
    }

    public DimmerControl.DisplayMode GetSpec() {
        return displayMode;
    }

    public void Apply() {
    }

    public void Reset() {
        resetRequested = true;
    }

    System.Drawing.Size IFixtureSettings.GetSize() {
        return Size;
    }

    void IFixtureSettings.SetSize(System.Drawing.Size value) {
        Size = value;
    }

    System.Drawing.Point IFixtureSettings.GetLocation() {
        return Location;
    }

    void IFixtureSettings.SetLocation(System.Drawing.Point value) {
        Location = value;
    }

    bool IFixtureSettings.IsVisible() {
        // Visibility maps onto Enabled, so a control reported as hidden stays on screen but
        // disabled.
        return Enabled;
    }

    void IFixtureSettings.SetVisible(bool value) {
        Enabled = value;
    }
}
#pragma warning restore 1591
