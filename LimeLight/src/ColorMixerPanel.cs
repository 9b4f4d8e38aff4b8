/*
 * Sidebar panel that drives a colour mix mode through three toggle buttons, one per component of
 * the active mode: index 0 is RGB, 1 is CMY and 2 is HSL, and the panel starts at HSL. Clicking
 * the mode indicator cycles the mode, resets or carries over the three button states, relabels the
 * panel and raises the mode-changed callback with true. SetAxisMode and RefreshFromChannels change
 * the mode from code and raise the callback with false. Each button change goes to the base
 * selector handler with an offset of mode * 3 + component, the same layout the nine-slot channel
 * table uses.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

public sealed partial class ColorMixerPanel : ChannelPanelControl
{
    private System.ComponentModel.IContainer components;
    private StateButton ctlRate;
    private System.Windows.Forms.ImageList imageStripB;
    private StateButton ctlMix;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label5;
    private StateIndicator render;
    /// <summary>
    /// Mode-changed callbacks; the argument is true when the user cycled the mode and false when
    /// code set it.
    /// </summary>
    private BoolChangedEventHandler mModeChanged;
    public int XOffset = 0;
    public int YOffset = 0;
    private bool mResizeAlreadyFixed = true;
    /// <summary>
    /// Active mode index, 0 to 2; the starting value 2 matches the HSL text the indicator gets at
    /// design time.
    /// </summary>
    private int mCurrentSelection = 2;

    /// <summary>
    /// Nine channel slots laid out as mode * 3 + component; e.g. slot 4 is mode 1 (CMY), component
    /// 1 (rate).
    /// </summary>
    private Channel[] mTable = new Channel[9];

    public ColorMixerPanel()
    {
        mResizeAlreadyFixed = true;
        this.InitializeComponent();

        // These calls run after InitializeComponent, so the Toggle style replaces the Normal style
        // set there and the title location replaces the designer one.
        selectorButton.SetButtonStyle(StateButton.ButtonStyle.Toggle);
        ctlRate.SetButtonStyle(StateButton.ButtonStyle.Toggle);
        ctlMix.SetButtonStyle(StateButton.ButtonStyle.Toggle);
        titleLabel.Location = new Point(5, 5);
        // Rate and mix changes are routed through UpdateRate and UpdateMix so each carries its own
        // offset.
        ctlRate.AddStateChanged(new StateChangedEventHandler(UpdateRate));
        ctlMix.AddStateChanged(new StateChangedEventHandler(UpdateMix));
    }

    /// <summary>
    /// Release the resources used by this control when disposing.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // The designer container owns the image list, so disposing the container releases that
        // list too.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Initialize the form's components.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorMixerPanel));
        this.ctlRate = new StateButton();
        this.imageStripB = new System.Windows.Forms.ImageList(this.components);
        this.ctlMix = new StateButton();
        this.render = new StateIndicator();
        this.label1 = new System.Windows.Forms.Label();
        this.label2 = new System.Windows.Forms.Label();
        this.label3 = new System.Windows.Forms.Label();
        this.label5 = new System.Windows.Forms.Label();
        this.SuspendLayout();
        // 
        // sidebar
        // 
        this.sidebar.SetContentBounds(new System.Drawing.Rectangle(3, 2, 52, 276));
        this.sidebar.Size = new System.Drawing.Size(58, 280);
        // 
        // selectorButton
        // 
        this.selectorButton.SetContentBounds(new System.Drawing.Rectangle(4, 4, 42, 12));
        this.selectorButton.Location = new System.Drawing.Point(6, 142);
        this.selectorButton.Size = new System.Drawing.Size(50, 20);
        // 
        // titleLabel
        // 
        this.titleLabel.Location = new System.Drawing.Point(6, 162);
        // 
        // fixtureList
        // 
        this.fixtureList.Size = new System.Drawing.Size(0, 0);
        // 
        // ctlRate
        // 
        this.ctlRate.BackColor = System.Drawing.Color.FromArgb(112, 112, 112);
        this.ctlRate.SetNormalColor(System.Drawing.Color.Lime);
        this.ctlRate.SetColorScheme(StateIndicator.ColorScheme.Inactive);
        this.ctlRate.SetContentBounds(new System.Drawing.Rectangle(4, 4, 42, 12));
        this.ctlRate.SetBorderWidth(1);
        this.ctlRate.SetFocusOnClick(true);
        this.ctlRate.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F);
        this.ctlRate.ForeColor = System.Drawing.Color.Transparent;
        this.ctlRate.SetDisplayStyle(ImageToggleButton.DisplayStyle.Standard);
        this.ctlRate.SetSourceName(string.Empty);
        this.ctlRate.SetAccentColor(System.Drawing.Color.Lime);
        this.ctlRate.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.ctlRate.SetTheme(StateButton.ColorScheme.None);
        this.ctlRate.Location = new System.Drawing.Point(3, 181);
        this.ctlRate.SetImageSize(new System.Drawing.Size(48, 38));
        this.ctlRate.SetState(FixtureAttribApplier.BindingTarget.Off);
        this.ctlRate.Name = "ctlRate";
        this.ctlRate.SetExternalToolTip(null);
        this.ctlRate.SetStateCount(1);
        this.ctlRate.SetShowStateText(true);
        this.ctlRate.Size = new System.Drawing.Size(50, 20);
        this.ctlRate.TabIndex = 4;
        this.ctlRate.Text = "Off";
        this.ctlRate.SetButtonStyle(StateButton.ButtonStyle.Normal);
        // 
        // imageStripB
        // 
        this.imageStripB.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageStripB.ImageStream")));
        this.imageStripB.TransparentColor = System.Drawing.Color.Transparent;
        this.imageStripB.Images.SetKeyName(0, "");
        this.imageStripB.Images.SetKeyName(1, "");
        this.imageStripB.Images.SetKeyName(2, "");
        this.imageStripB.Images.SetKeyName(3, "");
        this.imageStripB.Images.SetKeyName(4, "");
        this.imageStripB.Images.SetKeyName(5, "");
        // 
        // ctlMix
        // 
        this.ctlMix.BackColor = System.Drawing.Color.FromArgb(112, 112, 112);
        this.ctlMix.SetNormalColor(System.Drawing.Color.Lime);
        this.ctlMix.SetColorScheme(StateIndicator.ColorScheme.Inactive);
        this.ctlMix.SetContentBounds(new System.Drawing.Rectangle(4, 4, 42, 12));
        this.ctlMix.SetBorderWidth(1);
        this.ctlMix.SetFocusOnClick(true);
        this.ctlMix.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F);
        this.ctlMix.ForeColor = System.Drawing.Color.Transparent;
        this.ctlMix.SetDisplayStyle(ImageToggleButton.DisplayStyle.Standard);
        this.ctlMix.SetSourceName(string.Empty);
        this.ctlMix.SetAccentColor(System.Drawing.Color.Lime);
        this.ctlMix.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.ctlMix.SetTheme(StateButton.ColorScheme.None);
        this.ctlMix.Location = new System.Drawing.Point(4, 220);
        this.ctlMix.SetImageSize(new System.Drawing.Size(48, 38));
        this.ctlMix.SetState(FixtureAttribApplier.BindingTarget.Off);
        this.ctlMix.Name = "ctlMix";
        this.ctlMix.SetExternalToolTip(null);
        this.ctlMix.SetStateCount(1);
        this.ctlMix.SetShowStateText(true);
        this.ctlMix.Size = new System.Drawing.Size(50, 20);
        this.ctlMix.TabIndex = 5;
        this.ctlMix.Text = "Off";
        this.ctlMix.SetButtonStyle(StateButton.ButtonStyle.Normal);
        // 
        // render
        // 
        this.render.BackColor = System.Drawing.Color.Yellow;
        this.render.SetNormalColor(System.Drawing.Color.Yellow);
        this.render.SetColorScheme(StateIndicator.ColorScheme.Active);
        this.render.SetContentBounds(new System.Drawing.Rectangle(4, 4, 42, 32));
        this.render.SetFocusOnClick(true);
        this.render.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F);
        this.render.ForeColor = System.Drawing.Color.Transparent;
        this.render.SetDisplayStyle(ImageToggleButton.DisplayStyle.Standard);
        this.render.SetSourceName(string.Empty);
        this.render.SetAccentColor(System.Drawing.Color.Lime);
        this.render.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.render.Location = new System.Drawing.Point(5, 80);
        this.render.Name = "render";
        this.render.SetExternalToolTip(null);
        this.render.Size = new System.Drawing.Size(50, 40);
        this.render.TabIndex = 6;
        this.render.Text = "HSL";
        this.render.AddClickHandler(new EventHandler(this.greenTextClick));
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.BackColor = System.Drawing.Color.Transparent;
        this.label1.Location = new System.Drawing.Point(3, 38);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(44, 39);
        this.label1.TabIndex = 7;
        this.label1.Text = "Amped-Out\r\nType";
        // 
        // label2
        // 
        this.label2.AutoSize = true;
        this.label2.BackColor = System.Drawing.Color.Transparent;
        this.label2.Location = new System.Drawing.Point(3, 123);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(27, 13);
        this.label2.TabIndex = 8;
        this.label2.Text = "Rate";
        // 
        // label3
        // 
        this.label3.AutoSize = true;
        this.label3.BackColor = System.Drawing.Color.Transparent;
        this.label3.Location = new System.Drawing.Point(3, 165);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(26, 13);
        this.label3.TabIndex = 9;
        this.label3.Text = "Mix";
        this.label3.Click += new EventHandler(this.label4_Click);
        // 
        // label5
        // 
        this.label5.AutoSize = true;
        this.label5.BackColor = System.Drawing.Color.Transparent;
        this.label5.Location = new System.Drawing.Point(3, 203);
        this.label5.Name = "label5";
        this.label5.Size = new System.Drawing.Size(33, 13);
        this.label5.TabIndex = 10;
        this.label5.Text = "Effect";
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.Controls.Add(this.label5);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.label1);
        this.Controls.Add(this.render);
        this.Controls.Add(this.ctlMix);
        this.Controls.Add(this.ctlRate);
        this.Name = "AmpedOutControl";
        this.Size = new System.Drawing.Size(552, 280);
        this.Controls.SetChildIndex(this.fixtureList, 0);
        this.Controls.SetChildIndex(this.sidebar, 0);
        this.Controls.SetChildIndex(this.selectorButton, 0);
        this.Controls.SetChildIndex(this.titleLabel, 0);
        this.Controls.SetChildIndex(this.ctlRate, 0);
        this.Controls.SetChildIndex(this.ctlMix, 0);
        this.Controls.SetChildIndex(this.render, 0);
        this.Controls.SetChildIndex(this.label1, 0);
        this.Controls.SetChildIndex(this.label2, 0);
        this.Controls.SetChildIndex(this.label3, 0);
        this.Controls.SetChildIndex(this.label5, 0);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    /// <summary>
    /// Synchronized on an instance method locks on this panel, so adding and removing handlers do
    /// not race on the delegate field.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddModeChanged(BoolChangedEventHandler handler)
    {
        mModeChanged += handler;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveModeChanged(BoolChangedEventHandler handler)
    {
        mModeChanged -= handler;
    }

    protected override void OnSelectorChanged(object sender, StateChangedEventArgs e)
    {
        // The base selector button is component 0 of the current mode; e.g. in CMY (1) the offset
        // becomes 3.
        e.Offset = mCurrentSelection * 3;
        base.OnSelectorChanged(sender, e);
    }

    private void UpdateRate(object sender, StateChangedEventArgs e)
    {
        // Rate is component 1; in HSL (2) this gives offset 2 * 3 + 1 = 7.
        e.Offset = mCurrentSelection * 3 + 1;
        base.OnSelectorChanged(this, e);
    }

    private void UpdateMix(object sender, StateChangedEventArgs e)
    {
        // Mix is component 2; in RGB (0) this gives offset 2.
        e.Offset = mCurrentSelection * 3 + 2;
        base.OnSelectorChanged(this, e);
    }

    protected override void OnResize(System.EventArgs e)
    {
        // The sidebar spans the full height, and the fixture list fills the remaining width unless
        // it sizes itself.
        sidebar.Height = Height;
        if (!fixtureList.GetAutoSize())
            fixtureList.Size = new Size(Width - sidebar.Width, Height);

        if (!mResizeAlreadyFixed)
            return;

        if (!fixtureList.GetAutoSize())
            fixtureList.Size = new Size(Width - sidebar.Width, Height);
    }
    /// <summary>
    /// With no base call the default paint step is skipped, so Paint handlers on this panel are not
    /// raised; child controls still draw themselves.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
    }
    /// <summary>
    /// The first and second buttons are the rate and mix buttons; the state is written only when it
    /// differs.
    /// </summary>
    public void SetFirstButtonMode(FixtureAttribApplier.BindingTarget state)
    {
        if (ctlRate.GetState() != state)
        {
            ctlRate.SetState(state);
        }
    }
    /// <summary>
    /// The getters read the buttons directly, so they also reflect states set by mode switches.
    /// </summary>
    public FixtureAttribApplier.BindingTarget GetFirstButtonMode()
    {
        return ctlRate.GetState();
    }
    public void SetSecondButtonMode(FixtureAttribApplier.BindingTarget state)
    {
        if (ctlMix.GetState() != state)
        {
            ctlMix.SetState(state);
        }
    }
    public FixtureAttribApplier.BindingTarget GetSecondButtonMode()
    {
        return ctlMix.GetState();
    }
    private void greenTextClick(object sender, EventArgs e)
    {
        // Cycles 2 to 0, 0 to 1 and 1 back to 2, which is HSL, then RGB, then CMY.
        int newSelect = mCurrentSelection + 1;
        if (newSelect > 2)
        {
            newSelect = 0;
        }
        // ChangeMode updates the selection, so it must run before the text and label updates that
        // read it.
        ChangeMode(newSelect);
        UpdateModeText();
        UpdateLabels();
        // True marks a change the user made.
        if (mModeChanged != null) mModeChanged(this, new BoolChangedEventArgs(true));
    }

    private void UpdateLabels()
    {
        // Label texts per mode; any other index leaves the current texts.
        switch (mCurrentSelection)
        {
            case 0:
                label5.Text = "Hue Mod";
                label2.Text = "Speed";
                label3.Text = "Intensity";
                break;
            case 1:
                label5.Text = "Pars Only";
                label2.Text = "Rate";
                label3.Text = "Mix";
                break;
            case 2:
                label5.Text = "Effect";
                label2.Text = "Rate";
                label3.Text = "Mix";
                break;

        }
    }

    private void ChangeMode(int newSelection)
    {
        // Choosing the current mode again does nothing, so the button states survive.
        if (newSelection != mCurrentSelection)
        {
            // The states are captured before the reset so a switch between RGB and CMY can carry
            // them over.
            FixtureAttribApplier.BindingTarget oldLEDq = selectorButton.GetState();
            FixtureAttribApplier.BindingTarget oldRateq = ctlRate.GetState();
            FixtureAttribApplier.BindingTarget oldMixq = ctlMix.GetState();

            // All three buttons pass through Off and are repainted before they get their new
            // states.
            selectorButton.SetState(FixtureAttribApplier.BindingTarget.Off);
            ctlRate.SetState(FixtureAttribApplier.BindingTarget.Off);
            ctlMix.SetState(FixtureAttribApplier.BindingTarget.Off);
            selectorButton.RefreshState();
            ctlRate.RefreshState();
            ctlMix.RefreshState();


            int oldSelection = mCurrentSelection;
            mCurrentSelection = newSelection;
            switch (mCurrentSelection)
            {
                // Switching between RGB and CMY keeps the previous three states, while entering
                // RGB or CMY from HSL sets all three to the active project's override state.
                case 0:
                    {
                        if (oldSelection == 1)
                        {
                            selectorButton.SetState(oldLEDq);
                            ctlRate.SetState(oldRateq);
                            ctlMix.SetState(oldMixq);
                        }
                        else
                        {
                            selectorButton.SetState(AppController.ActiveProject().GetOverrideState());
                            ctlRate.SetState(selectorButton.GetState());
                            ctlMix.SetState(selectorButton.GetState());
                        }
                        break;
                    }
                case 1:
                    {
                        if (oldSelection == 0)
                        {
                            selectorButton.SetState(oldLEDq);
                            ctlRate.SetState(oldRateq);
                            ctlMix.SetState(oldMixq);
                        }
                        else
                        {
                            selectorButton.SetState(AppController.ActiveProject().GetOverrideState());
                            ctlRate.SetState(selectorButton.GetState());
                            ctlMix.SetState(selectorButton.GetState());
                        }
                        break;
                    }
                case 2:
                    {
                        // HSL always takes the override state, whichever mode came before.
                        selectorButton.SetState(AppController.ActiveProject().GetOverrideState());
                        ctlRate.SetState(selectorButton.GetState());
                        ctlMix.SetState(selectorButton.GetState());
                        break;
                    }
            }
            // Repaints the buttons with their final states.
            selectorButton.RefreshState();
            ctlRate.RefreshState();
            ctlMix.RefreshState();
        }
    }

    private void UpdateModeText()
    {
        string text = string.Empty;
        switch (mCurrentSelection)
        {
            case 0:
                text = "RGB";
                break;
            case 1:
                text = "CMY";
                break;
            case 2:
                text = "HSL";
                break;
        }
        // The text is assigned only when it changes.
        if (render.Text != text)
        {
            render.Text = text;
        }
    }

    /// <summary>
    /// Each axis reports its button's state only while its own mode is active; e.g. Magenta gives
    /// the rate state in CMY and Off in RGB or HSL. Axes not listed also give Off.
    /// </summary>
    public FixtureAttribApplier.BindingTarget GetAxisMode(ChannelSlider.Axis regType)
    {
        switch (regType)
        {
            case ChannelSlider.Axis.Red:
                if (mCurrentSelection != 0)
                    return FixtureAttribApplier.BindingTarget.Off;
                return selectorButton.GetState();
            case ChannelSlider.Axis.Green:
                if (mCurrentSelection != 0)
                    return FixtureAttribApplier.BindingTarget.Off;
                return ctlRate.GetState();
            case ChannelSlider.Axis.Blue:
                if (mCurrentSelection != 0)
                    return FixtureAttribApplier.BindingTarget.Off;
                return ctlMix.GetState();
            case ChannelSlider.Axis.Cyan:
                if (mCurrentSelection != 1)
                    return FixtureAttribApplier.BindingTarget.Off;
                return selectorButton.GetState();
            case ChannelSlider.Axis.Magenta:
                if (mCurrentSelection != 1)
                    return FixtureAttribApplier.BindingTarget.Off;
                return ctlRate.GetState();
            case ChannelSlider.Axis.Yellow:
                if (mCurrentSelection != 1)
                    return FixtureAttribApplier.BindingTarget.Off;
                return ctlMix.GetState();
            case ChannelSlider.Axis.Hue:
                if (mCurrentSelection != 2)
                    return FixtureAttribApplier.BindingTarget.Off;
                return selectorButton.GetState();
            case ChannelSlider.Axis.Saturation:
                if (mCurrentSelection != 2)
                    return FixtureAttribApplier.BindingTarget.Off;
                return ctlRate.GetState();
            case ChannelSlider.Axis.Lightness:
                if (mCurrentSelection != 2)
                    return FixtureAttribApplier.BindingTarget.Off;
                return ctlMix.GetState();
        }
        return FixtureAttribApplier.BindingTarget.Off;
    }
    public void SetAxisMode(ChannelSlider.Axis axis, FixtureAttribApplier.BindingTarget state)
    {
        // The axis value is split into mode and component; e.g. value 7 gives mode 7 / 3 = 2 and
        // component 7 % 3 = 1, the rate button.
        int selection = (int)axis / 3;
        int select2 = (int)axis % 3;

        // An Off state changes nothing, not even the mode; unlike ChangeMode, the other two
        // buttons keep their states when the mode moves.
        if (state != FixtureAttribApplier.BindingTarget.Off)
        {
            bool selectionChanged = (selection != mCurrentSelection);
            mCurrentSelection = selection;
            SetControlState(select2, state);
            UpdateModeText();
            UpdateLabels();
            // False marks a change made from code, and it is raised only when the mode actually
            // moved.
            if (selectionChanged && mModeChanged != null)
                mModeChanged(this, new BoolChangedEventArgs(false));
        }
    }


    private void SetControlState(int component, FixtureAttribApplier.BindingTarget state)
    {
        // Component 0 is the selector, 1 is rate and 2 is mix; any other value is ignored.
        int selection = component;
        switch (selection)
        {
            case 0:
                {
                    if (state != selectorButton.GetState())
                    {
                        selectorButton.SetState(state);
                    }
                    break;
                }
            case 1:
                {
                    if (state != ctlRate.GetState())
                    {
                        ctlRate.SetState(state);
                    }
                    break;
                }
            case 2:
                {
                    if (state != ctlMix.GetState())
                    {
                        ctlMix.SetState(state);
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Show the binding of the first active colour mix group held in the stored channels.
    /// </summary>
    public void RefreshFromChannels()
    {
        // flag to indicate we found a channel that is not off.
        bool found = false;

        // Loop through each group of channels.
        for (int j = 0; j < 3; j++)
        {
            // Slots are scanned in table order; the first non-null channel that is not Off picks
            // the group, and every later non-null channel in that group then applies its mode, Off
            // included. Null slots leave their buttons as they are.
            for (int k = 0; k < 3; k++)
            {
                Channel table = mTable[j * 3 + k];
                if (table != null)
                {
                    // If we found a channel or this next channel is non-off,
                    // apply its status.
                    if (table.GetChannelMode2() != FixtureAttribApplier.BindingTarget.Off || found)
                    {
                        if (!found)
                        {
                            // The mode is switched here without the reset that ChangeMode
                            // performs.
                            if (j != mCurrentSelection)
                            {
                                mCurrentSelection = j;
                                UpdateModeText();
                                UpdateLabels();
                                if (mModeChanged != null) mModeChanged(this, new BoolChangedEventArgs(false));
                            }
                            // Components before the first active slot are cleared to Off; e.g. an
                            // active slot 5 clears components 0 and 1 of CMY.
                            for (int z = 0; z < k; z++)
                            {
                                SetControlState(z, FixtureAttribApplier.BindingTarget.Off);
                            }
                            found = true;
                        }
                        SetControlState(k, table.GetChannelMode2());
                    }
                }
            }
            // Only the first group that holds an active channel is applied; if no channel is
            // active, nothing changes.
            if (found)
                break;
        }
    }

    /// <summary>
    /// Stores a channel in the appropriate component slot.
    /// </summary>
    /// <param name="comp">Colour mix component.</param>
    /// <param name="table">Channel for the component.</param>
    public void SetChannel(LimeLight.LLDataStructure.__colMixPart comp, Channel table)
    {
        // Enum values of 9 or more are dropped without storing.
        int color = (int)comp;
        if (color < 9)
        {
            mTable[color] = table;
        }
    }

    /// <summary>
    /// Retrieve the channel for a specific colour mix component.
    /// </summary>
    /// <param name="comp">Colour mix component.</param>
    /// <returns>
    /// A channel, or null if no channel was set for that specific mix component.
    /// </returns>
    public Channel GetChannel(int comp)
    {
        // Indexes of 9 or more give null; a negative index reaches the array and throws
        // IndexOutOfRangeException.
        if (comp < 9)
        {
            return mTable[comp];
        }
        else return null;
    }
    public ColorMixMode GetColorMixMode()
    {
        // The 0 to 2 mode index is cast straight to the enum, so the enum's values must line up
        // with it.
        return (ColorMixMode)mCurrentSelection;
    }

    private void label4_Click(object sender, EventArgs e)
    {

    }
}
