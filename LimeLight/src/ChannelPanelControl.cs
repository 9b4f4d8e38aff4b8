public partial class ChannelPanelControl : System.Windows.Forms.UserControl {
    private System.ComponentModel.IContainer components;
    public System.Threading.Mutex mutex = new System.Threading.Mutex();
    protected ImageLabel sidebar;
    protected StateButton selectorButton;
    protected StateIndicator titleLabel;
    protected TilePanel fixtureList;
    private StateChangedEventHandler selectionChanged;
    public int baseTop;
    public LimeLight.LLDataStructure.Fixture fixture;
    public int selectedIndex;
    private ChannelPanelControl.DataSource2 state;

    public ChannelPanelControl()
    {
        InitializeComponent();
        // baseTop is the selector's designer top (5), used later as the margin for the selector's
        // vertical position and for the minimum height.
        baseTop = this.selectorButton.Top;
        this.fixtureList.SetAutoSize(true);
        // Leaves 240 pixels for tiles beside the 60-pixel sidebar.
        this.fixtureList.SetAvailableWidth(300 - this.sidebar.Width);
        // A right click on the title label opens a patch picker at the click point, filled from
        // the fixture list.
        this.titleLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(delegate(object b, System.Windows.Forms.MouseEventArgs c) {
            if (c.Button == System.Windows.Forms.MouseButtons.Right)
            {
                var e = new PatchPickerForm();
                e.TopMost = true;
                e.Location = this.PointToScreen(c.Location);
                // A selection of Off is replaced by the project default before entries are built.
                if (this.selectorButton.GetState() == FixtureAttribApplier.BindingTarget.Off)
                {
                    this.selectorButton.SetState(AppController.ActiveProject().GetOverrideState());
                }
                var f = 0;
                AttributeEditorBase g;
                var h = 0;

                // GetItem returns null past the last item, which ends the loop; ScalarLevel items
                // are skipped and each other item adds the count that ShowPatches returns.
                while ((g = this.fixtureList.GetItem(f++)) != null) {
                    if (false == g is ScalarLevel)
                    {
                        h += e.ShowPatches(g.ResolveTarget().GetKind(), this.selectorButton.GetState());
                    }
                }
                // The picker is shown only when at least one patch was offered.
                if (h > 0)
                {
                    e.Show();
                }
            }
        });
    }

    protected override void Dispose(bool b)
    {
        try
        {
            if (b && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(b);
        }
        catch (System.InvalidOperationException)
        {
            // If disposal throws InvalidOperationException, the thread yields once and base
            // disposal is tried again; a second failure propagates.
            System.Threading.Thread.Sleep(0);
            base.Dispose(b);
        }
    }

    private void InitializeComponent()
    {
        new System.ComponentModel.ComponentResourceManager(typeof(ChannelPanelControl));
        titleLabel = new StateIndicator();
        fixtureList = new TilePanel();
        selectorButton = new StateButton();
        sidebar = new ImageLabel();
        this.SuspendLayout();
        this.titleLabel.BackColor = System.Drawing.Color.FromArgb(112, 112, 112);
        this.titleLabel.SetNormalColor(System.Drawing.Color.Lime);
        this.titleLabel.SetColorScheme(StateIndicator.ColorScheme.Digital);
        this.titleLabel.SetContentBounds(new System.Drawing.Rectangle(4, 4, 42, 12));
        this.titleLabel.SetFocusOnClick(true);
        this.titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5f);
        this.titleLabel.ForeColor = System.Drawing.Color.Transparent;
        this.titleLabel.SetDisplayStyle(ImageToggleButton.DisplayStyle.Left);
        this.titleLabel.SetAccentColor(System.Drawing.Color.Lime);
        this.titleLabel.SetImage(null);
        this.titleLabel.Location = new System.Drawing.Point(5, 49);
        this.titleLabel.Name = "cpuLoad";
        this.titleLabel.Size = new System.Drawing.Size(50, 20);
        this.titleLabel.TabIndex = 3;
        this.fixtureList.SetFallbackHeight(0);
        this.fixtureList.SetPreferredHeight(-1);
        this.fixtureList.Location = new System.Drawing.Point(60, 0);
        this.fixtureList.Name = "controlPanel";
        this.fixtureList.Size = new System.Drawing.Size(492, 119);
        this.fixtureList.TabIndex = 2;
        this.selectorButton.BackColor = System.Drawing.Color.FromArgb(112, 112, 112);
        this.selectorButton.SetNormalColor(System.Drawing.Color.Lime);
        this.selectorButton.SetColorScheme(StateIndicator.ColorScheme.Digital);
        this.selectorButton.SetContentBounds(new System.Drawing.Rectangle(4, 4, 42, 32));
        this.selectorButton.SetBorderWidth(1);
        this.selectorButton.SetFocusOnClick(true);
        this.selectorButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.selectorButton.ForeColor = System.Drawing.Color.Transparent;
        this.selectorButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Left);
        this.selectorButton.SetAccentColor(System.Drawing.Color.Lime);
        this.selectorButton.SetImage(null);
        this.selectorButton.SetTheme(StateButton.ColorScheme.OnOff);
        this.selectorButton.Location = new System.Drawing.Point(5, 5);
        this.selectorButton.SetImageSize(new System.Drawing.Size(48, 38));
        this.selectorButton.SetState(FixtureAttribApplier.BindingTarget.Off);
        this.selectorButton.Name = "ledPanel";
        this.selectorButton.SetStateCount(1);
        this.selectorButton.SetShowStateText(true);
        this.selectorButton.Size = new System.Drawing.Size(50, 40);
        this.selectorButton.TabIndex = 1;
        this.selectorButton.Text = "ledPanel1";
        this.selectorButton.SetButtonStyle(StateButton.ButtonStyle.Square);
        this.selectorButton.AddStateChanged(new StateChangedEventHandler(this.OnSelectorChanged));
        this.sidebar.BackColor = System.Drawing.Color.Transparent;
        this.sidebar.SetContentBounds(new System.Drawing.Rectangle(3, 2, 54, 146));
        this.sidebar.Dock = System.Windows.Forms.DockStyle.Left;
        this.sidebar.ForeColor = System.Drawing.Color.Transparent;
        this.sidebar.SetImage(null);
        this.sidebar.Location = new System.Drawing.Point(0, 0);
        this.sidebar.Name = "setuidMode";
        this.sidebar.SetShowFocusRect(false);
        this.sidebar.Size = new System.Drawing.Size(60, 150);
        this.sidebar.TabIndex = 0;
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.Controls.Add(titleLabel);
        this.Controls.Add(fixtureList);
        this.Controls.Add(selectorButton);
        this.Controls.Add(sidebar);
        this.Name = "LEDButton";
        this.Size = new System.Drawing.Size(552, 150);
        this.ResumeLayout(false);
    }

    public void AddSelectionChanged(StateChangedEventHandler b)
    {
        lock (this)
        {
            this.selectionChanged += b;
        }
    }

    public void RemoveSelectionChanged(StateChangedEventHandler b)
    {
        lock (this)
        {
            this.selectionChanged -= b;
        }
    }

    ~ChannelPanelControl()
    {
    }

    protected override void OnResize(System.EventArgs b)
    {
        base.OnResize(b);
        if (false == this.fixtureList.GetAutoSize())
        {
            this.fixtureList.Size = new System.Drawing.Size(this.Width - this.sidebar.Width, this.Height);
        }
        // c is the room left after the selector and a baseTop margin above and below it. When c is
        // negative, the selector moves up by half of it from its current Top. Example: height 40,
        // button 40 and baseTop 5 give c = -10, so Top drops by 5.
        var c = this.Height - (this.selectorButton.Height + 2 * this.baseTop);
        if (c < 0)
        {
            this.selectorButton.Top += c / 2;
        }
        // The title label always sits just under the selector.
        this.titleLabel.Top = this.selectorButton.Bottom;
    }

    public TilePanel GetFixtureList()
    {
        return this.fixtureList;
    }

    public void FitToContents()
    {
        if (true == this.fixtureList.GetAutoSize())
        {
            int b;
            // The height is the larger of the fixture list and the left column (title 20 +
            // selector 40 + baseTop 5 = 65 with the designer sizes); the width adds the sidebar to
            // the list.
            if (this.fixtureList.Height < this.titleLabel.Height + this.selectorButton.Height + this.baseTop)
            {
                b = this.titleLabel.Height + this.selectorButton.Height + this.baseTop;
            }
            else
            {
                b = this.fixtureList.Height;
            }
            this.Size = new System.Drawing.Size(this.fixtureList.Width + this.sidebar.Width, b);
        }
    }

    public void SetSelectionAsync(FixtureAttribApplier.BindingTarget b)
    {
        // BeginInvoke queues ApplySelection on the control's UI thread and returns at once, so
        // other threads can call it once the handle exists.
        this.BeginInvoke(new ChannelPanelControl.ApplySelectionDelegate(this.ApplySelection), b);
    }

    public FixtureAttribApplier.BindingTarget GetSelection()
    {
        return this.selectorButton.GetState();
    }

    /// <summary>
    /// Sets the selection only when it differs. It is only shown: a selection is applied when the
    /// user clicks the button.
    /// </summary>
    private void ApplySelection(FixtureAttribApplier.BindingTarget b)
    {
        if (this.selectorButton.GetState() != b)
        {
            this.selectorButton.SetState(b);
        }
    }

    protected virtual void OnSelectorChanged(object b, StateChangedEventArgs c)
    {
        // Passes the selector's state change on to subscribers with this panel as sender.
        if (this.selectionChanged != null)
        {
            this.selectionChanged(this, c);
        }
    }

    public void SetState(ChannelPanelControl.DataSource2 b)
    {
        // A repeated value is ignored; a value without a case is stored but leaves the title
        // unchanged.
        if (this.state != b)
        {
            this.state = b;
            switch (this.state)
            {
                case ChannelPanelControl.DataSource2.msNone:
                    this.titleLabel.Text = string.Empty;
                    this.titleLabel.SetColorScheme(StateIndicator.ColorScheme.Digital);
                    return;

                case ChannelPanelControl.DataSource2.msLightsOff:
                    this.titleLabel.Text = "OFF";
                    this.titleLabel.SetColorScheme(StateIndicator.ColorScheme.Digital);
                    return;

                case ChannelPanelControl.DataSource2.msBlindedOn:
                    this.titleLabel.Text = "BLIND";
                    this.titleLabel.SetColorScheme(StateIndicator.ColorScheme.Analog);
                    return;
            }
        }
    }

    public ChannelPanelControl.DataSource2 GetState()
    {
        return this.state;
    }

    private delegate void ApplySelectionDelegate(FixtureAttribApplier.BindingTarget p0);
}
