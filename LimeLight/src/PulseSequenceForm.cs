/*
 * Runs a control-surface window with twelve vertical sub-page sliders to the right of a left side
 * panel, which holds a pager, three edit-mode buttons, a control picker and a reward-duration
 * control. Paging through the pager or through IncrementLevel and DecrementLevel goes to
 * OnPageChanged and then to UpdatePageDisplay. That method rebinds every slider to the page,
 * pushes the page to the selected SubPageControl, sets the title and raises a zero-based value
 * change. Right-clicking a slider stores its index in tagItemIdx, and the context-menu handlers
 * then act on that slider's fader. The mode buttons share editMode: entering a mode locks the
 * sliders and hooks their activation, and activating a slider leaves the mode and opens the
 * matching editor. The reward-msec button starts a timer on every open view that raises each
 * slider's meter peak from 0 to 1 over rewardDuration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using LimeLight.LLDataStructure;

/// <summary>
/// Main mainframe window class.
/// </summary>
public sealed class PulseSequenceForm : ControlSurfaceBase
{
    /// <summary>
    /// Owns the two context menus and the animation timer created in InitializeComponent, and is
    /// disposed in Dispose.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ContextMenuStrip mainframe_contextMenu;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem11;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem12;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
    private System.Windows.Forms.ToolStripMenuItem tsitPulses;
    private System.Windows.Forms.ToolStripMenuItem tsitNone;
    private System.Windows.Forms.ToolStripMenuItem tsitBlank;
    private ImageToggleButton lblRewardMsec;
    private CaptionBar reward;
    /// <summary>
    /// Despite its name this is the animation timer, ticking every 50 ms. StartAnimation reads its
    /// Interval to turn rewardDuration into a tick count.
    /// </summary>
    private System.Windows.Forms.Timer toolStripMenuItem2;
    private System.Windows.Forms.ContextMenuStrip contPooler_ctMenu;
    private System.Windows.Forms.FlowLayoutPanel mainframeSidePanel;
    private ImageToggleButton buttonMode;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem14;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem13;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
    private ImageToggleButton btnCodes;
    private ImageToggleButton btnSignals;
    private ImageToggleButton btnView;

    private int _defaultHeight;
    /// <summary>
    /// Client height used to size the sliders. OnResize refreshes it, and createNeuroButtons
    /// restores the client height to it.
    /// </summary>
    private int _defaultHeightControls;
    /// <summary>
    /// One handler instance shared by every generator entry that MouseDown_OnContextMenu adds to
    /// the pulse submenu.
    /// </summary>
    private EventHandler eventHandle;
    /// <summary>
    /// Starts at 0, so the first OnResize with a non-zero side panel width repositions all sliders.
    /// </summary>
    private int lastSidePanelWidth;
    /// <summary>
    /// The twelve sliders. Slider i has priority i + 1, which MouseDown_OnContextMenu turns back
    /// into the array index.
    /// </summary>
    private SubPageLevelSlider[] neuroButtons;
    /// <summary>
    /// Replaced by a new dialog on each configJoystick call.
    /// </summary>
    private CheckedItemsDialog itemsDialog;
    /// <summary>
    /// Per-tick increase of animationProgress, set to 1 / steps by StartAnimation.
    /// </summary>
    private float animationStep;
    /// <summary>
    /// Set only by the reward popup, which offers values from 0 to 20.
    /// </summary>
    private float rewardDuration;
    /// <summary>
    /// Non-null while the reward popup is open. A second press on the reward control closes it and
    /// sets this back to null.
    /// </summary>
    private TipForm _rewardChartForm;
    /// <summary>
    /// Meter peak for the next tick. The tick handler stops the timer once this reaches 1.
    /// </summary>
    private float animationProgress;
    /// <summary>
    /// Current edit mode. The mode buttons toggle it, and neuroButton_Activated resets it to None
    /// before opening an editor.
    /// </summary>
    private EditMode editMode;

    /// <summary>
    /// The loops in OnResize and OnClosing use this count, while the array size and
    /// UpdatePageDisplay use a literal 12, so the two must stay equal.
    /// </summary>
    private static int BUTTON_MAX_COUNT = 12;

    private System.Windows.Forms.ToolTip toolTip1 = new System.Windows.Forms.ToolTip();

    /// <summary>
    /// Index of the slider whose context menu was opened last, or -1 before any right-click.
    /// </summary>
    private int tagItemIdx = -1;

    private System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();

    public int startPage = 1;

    /// <summary>
    /// Each value other than None belongs to one side-panel button (Signals, Design, Codes) and to
    /// one editor (configJoystick, showStabilDialog, showHotKeyEditor).
    /// </summary>
    private enum EditMode
    {
        None,
        Items,
        TimeRange,
        HotKey
    }

    /// <summary>
    /// Used by updateTitle to hand the title to setTitle on the UI thread.
    /// </summary>
    private delegate void TitleSetter(string s);

    /// <summary>
    /// Used to queue StartAnimation on each open view through BeginInvoke.
    /// </summary>
    public delegate void RefreshHandler();

    public PulseSequenceForm()
        : base(2)
    {
        // Captured before InitializeComponent, so these hold the base form's size rather than the
        // designed 1748 × 1077 client size. The sliders are sized from this height.
        _defaultHeight = this.Height;
        _defaultHeightControls = GetClientSize().Height;
        // Builds the side panel and the menus. The sliders come after it because their layout
        // reads mainframeSidePanel.Right.
        InitializeComponent();

        Icon = ButtonPainter.GetResourceIcon("lmln.ico"); //이미지 아이콘
        mainframeSidePanel.BackColor = ButtonPainter.GetBorderMidColor();

        // Created before any right-click can add generator entries that use it.
        eventHandle = new EventHandler(eventTriggerPulseChange);

        createNeuroButtons();
        // Runs after the controls exist, because it sets images on the mode buttons and hooks
        // btnView.
        confNeuroButtonMouseEvents();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    // Methods
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PulseSequenceForm));
        this.mainframe_contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripMenuItem();
        this.tsitPulses = new System.Windows.Forms.ToolStripMenuItem();
        this.tsitNone = new System.Windows.Forms.ToolStripMenuItem();
        this.tsitBlank = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
        this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
        this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
        this.lblRewardMsec = new ImageToggleButton();
        this.reward = new CaptionBar();
        this.toolStripMenuItem2 = new System.Windows.Forms.Timer(this.components);//타이머
        this.contPooler_ctMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.mainframeSidePanel = new System.Windows.Forms.FlowLayoutPanel();
        this.btnView = new ImageToggleButton();
        this.btnSignals = new ImageToggleButton();
        this.buttonMode = new ImageToggleButton();
        this.btnCodes = new ImageToggleButton();
        this.mainframe_contextMenu.SuspendLayout();
        this.mainframeSidePanel.SuspendLayout();
        this.SuspendLayout();

        #region numpad

        this.InfoLabel.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
        this.InfoLabel.Location = new System.Drawing.Point(1, 233);
        this.InfoLabel.Margin = new System.Windows.Forms.Padding(1, 0, 1, 6);
        this.InfoLabel.Size = new System.Drawing.Size(30, 30);
        this.InfoLabel.TabIndex = 15;
        this.InfoLabel.AddClickHandler(new System.EventHandler(this.numPad_Click));
        #endregion

        #region scrollbar

        this.Pager.SetOrientation(System.Windows.Forms.Orientation.Vertical);
        this.Pager.Location = new System.Drawing.Point(1, 1);
        this.Pager.Margin = new System.Windows.Forms.Padding(1, 0, 1, 6);
        this.Pager.Size = new System.Drawing.Size(30, 89);
        this.Pager.TabIndex = 1;
        this.Pager.AddScrollHandler(delegate(object sender, ScrollEventArgs e)
        {
            if (this.Pager.GetValue() >= 1
                && this.Pager.GetValue() <= 20)
            {
                OnPageChanged((int)this.Pager.GetValue());
            }
        });
        #endregion
        #region contextMenu에 설정
        // 
        // mainframe_contextMenu
        // 
        this.mainframe_contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.toolStripMenuItem11,
        this.toolStripMenuItem14,
        this.tsitPulses,
        this.toolStripMenuItem13,
        this.toolStripMenuItem1,
        this.toolStripMenuItem12,
        this.toolStripMenuItem3});
        this.mainframe_contextMenu.Name = "contextMenu_mainframe";
        this.mainframe_contextMenu.Size = new System.Drawing.Size(235, 126);
        // 
        // toolStripMenuItem11
        // 
        this.toolStripMenuItem11.Name = "ToolStripMenuItem11";
        this.toolStripMenuItem11.Size = new System.Drawing.Size(234, 22);
        this.toolStripMenuItem11.Text = "Move Current Sub-Page*";
        this.toolStripMenuItem11.Click += delegate(object sender, EventArgs e)
            {
                configJoystick(neuroButtons[tagItemIdx]);
            };

        // 
        // toolStripMenuItem14
        // 
        this.toolStripMenuItem14.Name = "toolStripMenuItem14";
        this.toolStripMenuItem14.Size = new System.Drawing.Size(234, 22);
        this.toolStripMenuItem14.Text = "Hold Current Sub-Page*";
        this.toolStripMenuItem14.Click += new System.EventHandler(this.mnit_HoldButton);
        // 
        // tsitPulses
        // 
        this.tsitPulses.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.tsitNone,
        this.tsitBlank});
        this.tsitPulses.Name = "toolStrip_tsitPulses";
        this.tsitPulses.Size = new System.Drawing.Size(234, 22);
        this.tsitPulses.Text = "Trigger Pulse on Hit";
        // 
        // tsitNone
        // 
        this.tsitNone.Name = "tsitNone";
        this.tsitNone.Size = new System.Drawing.Size(148, 22);
        this.tsitNone.Text = "(None)";
        this.tsitNone.Click += new System.EventHandler(this.eventTriggerPulseChange);
        // 
        // tsitBlank
        // 
        this.tsitBlank.Name = "tsitBlank";
        this.tsitBlank.Size = new System.Drawing.Size(148, 22);
        this.tsitBlank.Text = "(Blank)";
        this.tsitBlank.Click += new System.EventHandler(this.eventTriggerPulseChange);
        // 
        // toolStripMenuItem13
        // 
        this.toolStripMenuItem13.Name = "toolStripMenuItem13";
        this.toolStripMenuItem13.Size = new System.Drawing.Size(231, 6);
        // 
        // toolStripMenuItem1
        // 
        this.toolStripMenuItem1.Name = "toolStripMenuItem1";
        this.toolStripMenuItem1.Size = new System.Drawing.Size(234, 22);
        this.toolStripMenuItem1.Text = "Copy Current Sub-Page";
        this.toolStripMenuItem1.Click += new System.EventHandler(this.mnit_CopyButton);
        // 
        // toolStripMenuItem12
        // 
        this.toolStripMenuItem12.Name = "toolStripMenuItem12";
        this.toolStripMenuItem12.Size = new System.Drawing.Size(231, 6);
        // 
        // toolStripMenuItem3
        // 
        this.toolStripMenuItem3.Name = "toolStripMenuItem3";
        this.toolStripMenuItem3.Size = new System.Drawing.Size(234, 22);
        this.toolStripMenuItem3.Text = "Clear Current Sub-Page";
        this.toolStripMenuItem3.Click += new System.EventHandler(this.EventClearButtonSettings);
        #endregion            
        #region 왼쪽 패널에 설정.
        // 
        // lblRewardMsec
        // 
        this.lblRewardMsec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.lblRewardMsec.BackColor = System.Drawing.Color.Transparent;
        this.lblRewardMsec.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 34));
        this.lblRewardMsec.SetRelativeTextArea(((System.Drawing.RectangleF)(resources.GetObject(StringDecoder.DecryptString(-580229622)))));
        this.lblRewardMsec.SetFocusOnClick(true);
        this.lblRewardMsec.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lblRewardMsec.ForeColor = System.Drawing.Color.Transparent;
        this.lblRewardMsec.SetDisplayStyle(ImageToggleButton.DisplayStyle.Standard);
        this.lblRewardMsec.SetSourceName(string.Empty);
        this.lblRewardMsec.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.lblRewardMsec.Location = new System.Drawing.Point(1, 328);
        this.lblRewardMsec.Margin = new System.Windows.Forms.Padding(1, 0, 1, 1);
        this.lblRewardMsec.Name = "lblRewardMsec";
        this.lblRewardMsec.SetExternalToolTip(null);
        this.lblRewardMsec.Size = new System.Drawing.Size(30, 38);
        this.lblRewardMsec.TabIndex = 2;
        this.lblRewardMsec.Text = "0";
        this.lblRewardMsec.MouseDown += new MouseEventHandler((object sender, MouseEventArgs e) =>
        {
            foreach (PulseSequenceForm mainframeWindow in FormManager.GetOpenViews())
            {
                if (mainframeWindow.IsHandleCreated == true)
                {
                    mainframeWindow.BeginInvoke(new RefreshHandler(mainframeWindow.StartAnimation));
                }
            }
        });
        // 
        // reward
        // 
        this.reward.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.reward.BackColor = System.Drawing.Color.Transparent;
        this.reward.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 34));
        this.reward.SetRelativeTextArea(((System.Drawing.RectangleF)(resources.GetObject(StringDecoder.DecryptString(-580229589)))));
        this.reward.SetFocusOnClick(true);
        this.reward.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.reward.ForeColor = System.Drawing.Color.Transparent;
        this.reward.SetDisplayStyle(ImageToggleButton.DisplayStyle.Standard);
        this.reward.SetSourceName(string.Empty);
        this.reward.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.reward.Location = new System.Drawing.Point(1, 269);
        this.reward.Margin = new System.Windows.Forms.Padding(1, 0, 1, 6);
        this.reward.Name = "Reward";
        this.reward.SetExternalToolTip(null);
        this.reward.Size = new System.Drawing.Size(30, 53);
        this.reward.TabIndex = 3;
        this.reward.SetCaption("Reward Duration");
        this.reward.Text = "Adjust";
        this.reward.MouseDown += (MouseEventHandler)delegate(object sender, MouseEventArgs e)
        {
            ImageToggleButton btn = (ImageToggleButton)sender;
            Point location = this.PointToScreen(new Point(btn.Right, btn.Top));
            float start = 0F;
            start = rewardDuration;

            if (_rewardChartForm == null || _rewardChartForm.Visible == false)
            {
                _rewardChartForm = TipForm.Create(
                    btn.Text,
                    0,
                    20,
                    start,
                    1,
                    "ms",
                    1,
                    location,
                    new ChannelLevelEventHandler(RewardChartForm_onParamChanged));
            }
            else
            {
                _rewardChartForm.Close();
                _rewardChartForm = null;
            }
        };
        // 
        // toolStripMenuItem2
        // 
        this.toolStripMenuItem2.Interval = 50;
        this.toolStripMenuItem2.Tick += new System.EventHandler((object sender, EventArgs e) =>
        {
            if (animationProgress >= 1f)
            {
                toolStripMenuItem2.Stop();
                lblRewardMsec.SetActiveState(false);
            }
            foreach (SubPageLevelSlider neuroButton in neuroButtons)
            {
                neuroButton.SetMeterPeak(animationProgress);
            }
            animationProgress += animationStep;
        });
        // 
        // contPooler_ctMenu
        // 
        this.contPooler_ctMenu.Name = StringDecoder.DecryptString(-580229639);
        this.contPooler_ctMenu.Size = new System.Drawing.Size(61, 4);
        #endregion 

        #region mainframeSidePanel
        // 
        // mainframeSidePanel
        // 
        this.mainframeSidePanel.AutoSize = true;
        this.mainframeSidePanel.BackColor = System.Drawing.SystemColors.ControlDark;
        this.mainframeSidePanel.Controls.Add(this.Pager);
        this.mainframeSidePanel.Controls.Add(this.btnView);
        this.mainframeSidePanel.Controls.Add(this.btnSignals);
        this.mainframeSidePanel.Controls.Add(this.buttonMode);
        this.mainframeSidePanel.Controls.Add(this.btnCodes);
        this.mainframeSidePanel.Controls.Add(this.InfoLabel);
        this.mainframeSidePanel.Controls.Add(this.reward);
        this.mainframeSidePanel.Controls.Add(this.lblRewardMsec);
        this.mainframeSidePanel.Dock = System.Windows.Forms.DockStyle.Left;
        this.mainframeSidePanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
        this.mainframeSidePanel.Location = new System.Drawing.Point(0, 0);
        this.mainframeSidePanel.Name = "mainframeSidePanel";
        this.mainframeSidePanel.Padding = new System.Windows.Forms.Padding(0, 1, 0, 1);
        this.mainframeSidePanel.Size = new System.Drawing.Size(32, 1077);
        this.mainframeSidePanel.TabIndex = 10;
        this.mainframeSidePanel.Controls.SetChildIndex(this.lblRewardMsec, 0);
        this.mainframeSidePanel.Controls.SetChildIndex(this.reward, 0);
        this.mainframeSidePanel.Controls.SetChildIndex(this.InfoLabel, 0);
        this.mainframeSidePanel.Controls.SetChildIndex(this.btnCodes, 0);
        this.mainframeSidePanel.Controls.SetChildIndex(this.buttonMode, 0);
        this.mainframeSidePanel.Controls.SetChildIndex(this.btnSignals, 0);
        this.mainframeSidePanel.Controls.SetChildIndex(this.btnView, 0);
        this.mainframeSidePanel.Controls.SetChildIndex(this.Pager, 0);
        #endregion 

        #region view Button
        // 
        // btnView
        // 
        this.btnView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.btnView.BackColor = System.Drawing.Color.Transparent;
        this.btnView.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 34));
        this.btnView.SetRelativeTextArea(((System.Drawing.RectangleF)(resources.GetObject(StringDecoder.DecryptString(-580229738)))));
        this.btnView.SetFocusOnClick(true);
        this.btnView.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnView.ForeColor = System.Drawing.Color.Transparent;
        this.btnView.SetDisplayStyle(ImageToggleButton.DisplayStyle.Standard);
        this.btnView.SetSourceName(string.Empty);
        this.btnView.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.btnView.Location = new System.Drawing.Point(1, 96);
        this.btnView.Margin = new System.Windows.Forms.Padding(1, 0, 1, 1);
        this.btnView.Name = "btnView";
        this.btnView.SetExternalToolTip(null);
        this.btnView.Size = new System.Drawing.Size(30, 38);
        this.btnView.TabIndex = 14;
        this.btnView.Text = "View";
        #endregion

        #region signal 함수
        // 
        // btnSignals
        // 
        this.btnSignals.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.btnSignals.BackColor = System.Drawing.Color.Transparent;
        this.btnSignals.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
        this.btnSignals.SetRelativeTextArea(((System.Drawing.RectangleF)(resources.GetObject(StringDecoder.DecryptString(-580229793)))));
        this.btnSignals.SetFocusOnClick(true);
        this.btnSignals.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnSignals.ForeColor = System.Drawing.Color.Transparent;
        this.btnSignals.SetDisplayStyle(ImageToggleButton.DisplayStyle.Standard);
        this.btnSignals.SetSourceName(string.Empty);
        this.btnSignals.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.btnSignals.Location = new System.Drawing.Point(1, 135);
        this.btnSignals.Margin = new System.Windows.Forms.Padding(1, 0, 1, 1);
        this.btnSignals.Name = "btnSignals";
        this.btnSignals.SetExternalToolTip(null);
        this.btnSignals.Size = new System.Drawing.Size(30, 30);
        this.btnSignals.TabIndex = 13;
        this.btnSignals.Text = "Signals";
        this.btnSignals.AddClickHandler(delegate(object sender, EventArgs e)
        {
            if (editMode != EditMode.Items)
            {
                editMode = EditMode.Items;
                enterEditMode();
            }
            else
            {
                editMode = EditMode.None;
                leaveEditMode();
            }
        });
        #endregion

        #region mode Button
        // 
        // buttonMode
        // 
        this.buttonMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.buttonMode.BackColor = System.Drawing.Color.Transparent;
        this.buttonMode.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
        this.buttonMode.SetRelativeTextArea(((System.Drawing.RectangleF)(resources.GetObject(StringDecoder.DecryptString(-580229828)))));
        this.buttonMode.SetFocusOnClick(true);
        this.buttonMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F);
        this.buttonMode.ForeColor = System.Drawing.Color.Transparent;
        this.buttonMode.SetDisplayStyle(ImageToggleButton.DisplayStyle.Standard);
        this.buttonMode.SetSourceName(string.Empty);
        this.buttonMode.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.buttonMode.Location = new System.Drawing.Point(1, 166);
        this.buttonMode.Margin = new System.Windows.Forms.Padding(1, 0, 1, 1);
        this.buttonMode.Name = "buttonMode";
        this.buttonMode.SetExternalToolTip(null);
        this.buttonMode.Size = new System.Drawing.Size(30, 30);
        this.buttonMode.TabIndex = 10;
        this.buttonMode.Text = "Design";
        this.buttonMode.SetImageLayout(ImageLabel.ImageLayout2.None);
        this.buttonMode.AddClickHandler(delegate(object sender, EventArgs e)
        {
            if (editMode != EditMode.TimeRange)
            {
                editMode = EditMode.TimeRange;
                enterEditMode();
            }
            else
            {
                editMode = EditMode.None;
                leaveEditMode();
            }
        });
        #endregion

        #region codes Button 설정
        // 
        // btnCodes
        // 
        this.btnCodes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.btnCodes.BackColor = System.Drawing.Color.Transparent;
        this.btnCodes.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
        this.btnCodes.SetRelativeTextArea(((System.Drawing.RectangleF)(resources.GetObject(StringDecoder.DecryptString(-580230014)))));
        this.btnCodes.SetFocusOnClick(true);
        this.btnCodes.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnCodes.ForeColor = System.Drawing.Color.Transparent;
        this.btnCodes.SetDisplayStyle(ImageToggleButton.DisplayStyle.Standard);
        this.btnCodes.SetSourceName(string.Empty);
        this.btnCodes.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.btnCodes.Location = new System.Drawing.Point(1, 197);
        this.btnCodes.Margin = new System.Windows.Forms.Padding(1, 0, 1, 6);
        this.btnCodes.Name = "btnCodes";
        this.btnCodes.SetExternalToolTip(null);
        this.btnCodes.Size = new System.Drawing.Size(30, 30);
        this.btnCodes.TabIndex = 12;
        this.btnCodes.Text = "Codes";
        this.btnCodes.AddClickHandler(delegate(object sender, EventArgs e)
        {
            if (editMode != EditMode.HotKey)
            {
                editMode = EditMode.HotKey;
                enterEditMode();
            }
            else
            {
                editMode = EditMode.None;
                leaveEditMode();
            }
        });
        #endregion

        // 
        // Mainframe_LimeLight_Window
        // 
        this.SetBorderFlags(CustomFrameForm.BorderFlags.Resizable);
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.SetClientSize(new System.Drawing.Size(1748, 1077));
        this.Controls.Add(this.mainframeSidePanel);
        this.DoubleBuffered = true;
        this.Name = "Mainframe_LimeLight_Window";
        this.SetRestoredSize(new System.Drawing.Size(1752, 1101));
        this.Text = "LimeLight";
        this.Activated += new System.EventHandler(this.Child_GotFocus);
        this.FormClosing += new FormClosingEventHandler((object sender, FormClosingEventArgs e) =>
            {
                FormManager.RemoveView(this);
            });
        this.mainframe_contextMenu.ResumeLayout(false);
        this.mainframeSidePanel.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    /// <summary>
    /// Sets the images, Zoom layout and shared tooltip of the three mode buttons, and wires btnView
    /// to ShowActionDialog. It does not touch the sliders.
    /// </summary>
    private void confNeuroButtonMouseEvents()
    {
        btnSignals.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580170875)));
        btnSignals.SetImageLayout(ImageLabel.ImageLayout2.Zoom);
        btnSignals.SetExternalToolTip(toolTip1);
        buttonMode.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580230043)));
        buttonMode.SetImageLayout(ImageLabel.ImageLayout2.Zoom);
        buttonMode.SetExternalToolTip(toolTip1);
        btnCodes.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580135648)));
        btnCodes.SetImageLayout(ImageLabel.ImageLayout2.Zoom);
        btnCodes.SetExternalToolTip(toolTip1);
        btnView.AddClickHandler(new EventHandler(ShowActionDialog));
    }

    #region PUSHBUTTONS

    /// <summary>
    /// Places one slider at y = 6. Its x comes from the side panel for index 0, or from the
    /// previous slider's Right for later indices.
    /// </summary>
    private void layoutNeuroButtonLocation(int index)
    {
        if (index == 0)
        {
            // The first slider starts 6 px right of the side panel. Each later one is placed 3 px
            // after the previous one's right edge, so callers must lay out in ascending index
            // order.
            neuroButtons[index].Location = new System.Drawing.Point(mainframeSidePanel.Right + 6, 6);
            return;
        }
        neuroButtons[index].Location = new System.Drawing.Point(neuroButtons[index - 1].Right + 3, 6);
    }

    private void layoutNeuroButtonSize(int index)
    {
        // Every slider is 48 px wide. Its height is the control height less 6 px top and 6 px
        // bottom, e.g. 1077 gives 1065.
        neuroButtons[index].Size = new System.Drawing.Size(48, _defaultHeightControls - 6 - 6);
    }

    /// <summary>
    /// Creates, lays out and wires the twelve sliders inside one suspended layout pass, then resets
    /// the client height.
    /// </summary>
    private void createNeuroButtons()
    {
        // The array length and every loop here assume 12 sliders, matching BUTTON_MAX_COUNT.
        neuroButtons = new SubPageLevelSlider[12];

        this.SuspendLayout();

        for (int i = 0; i < BUTTON_MAX_COUNT; i++)
        {
            neuroButtons[i] = new SubPageLevelSlider();
            // Registered as listeners before layout, because layout reads the previous slider's
            // Right, which is already set.
            Listeners.Add(neuroButtons[i]);
            layoutNeuroButtonLocation(i);
            neuroButtons[i].Name = StringDecoder.DecryptString(-580182740) + i;
            layoutNeuroButtonSize(i);
            neuroButtons[i].SetMeterFlag(true);
            neuroButtons[i].SetChannel(1);
            // One-based priority. MouseDown_OnContextMenu subtracts 1 from it to find the slider's
            // index.
            neuroButtons[i].SetPriority(i + 1);
            neuroButtons[i].AssignTarget(this);
            // The handler is attached through AddMouseMoved but acts only when the right button is
            // reported.
            neuroButtons[i].AddMouseMoved(new MouseEventHandler(MouseDown_OnContextMenu));
            neuroButtons[i].SetToolTip(toolTip1);
            // Every slider change clears the selected control and reloads devices and mappings
            // through MouseClick_OnButtons.
            neuroButtons[i].AddChangedListener(new EventHandler(MouseClick_OnButtons));
            this.Controls.Add(neuroButtons[i]);
        }

        Size newSize = default(Size);
        newSize = GetClientSize();
        newSize.Height = _defaultHeightControls;
        // Keeps the current width and restores the height, so adding the sliders does not change
        // the window height.
        SetClientSize(newSize);
        this.ResumeLayout();
    }

    protected override void OnGotFocus(EventArgs e)
    {
        // Keeps FormManager's active view in step with keyboard focus, as Child_GotFocus does on
        // activation.
        FormManager.SetActiveView(this);
        base.OnGotFocus(e);
    }

    /// <summary>
    /// Called when one of the sub-page sliders reports a change.
    /// </summary>
    void MouseClick_OnButtons(object sender, EventArgs e)
    {
        // The hardware binding is dropped before devices and mappings are refreshed.
        SelectControl(null);
        AppController.RefreshDevices();
        AppController.ReloadMappings();
    }

    /// <summary>
    /// Process right button click(i.e. Context Menu Execution) for specific slider
    /// </summary>
    /// <param name="sender">slider instance.</param>
    /// <param name="e"></param>
    void MouseDown_OnContextMenu(object sender, MouseEventArgs e)
    {
        // for right button click
        if (e.Button == MouseButtons.Right)
        {
            // Only sliders open the menu. Other senders are ignored.
            if (sender is SubPageLevelSlider == false)
                return;

            // create triggerMenu and subMenu on TriggerPulse right click
            int menucount = tsitPulses.DropDownItems.Count;
            // Grows the pulse submenu only: the first two entries are the fixed "(None)" and
            // "(Blank)" items, so pulse generator k sits at index k + 2. Existing entries are
            // never rebuilt or removed, so a later rename or removal of a generator is not
            // reflected here.
            for (int i = menucount; i < AppController.ActiveProject().GetPulseGenList().Count + 2; i++)
            {
                // Each added entry shares the same click handler as the two fixed items, which
                // maps the clicked position back to a generator by subtracting 2.
                tsitPulses.DropDownItems.Add(((PulseGen)AppController.ActiveProject().GetPulseGenList()[i - 2]).ToString(), null, eventHandle);
            }

            /**
             * Set Ctx Menu open by sender's location
             */

            tagItemIdx = ((SubPageLevelSlider)sender).GetPriority() - 1;
            // The fader bound to the right-clicked slider's current page, or null when none is
            // bound.
            Fader tag = neuroButtons[tagItemIdx].GetChannelForLevel();

            // With no fader the check marks stay as they were. With a fader, all are cleared and
            // exactly one is set: (Blank) when no generator is attached, otherwise the entry at
            // the generator's level plus 1, e.g. level 1 checks index 2, the first generator
            // entry.
            if (tag != null)
            {
                foreach (ToolStripMenuItem subitem in tsitPulses.DropDownItems)
                    subitem.Checked = false;

                //set (Blank)Menu is chekced
                if (tag.GetPulseGen() == null)
                    ((ToolStripMenuItem)tsitPulses.DropDownItems[1]).Checked = true;

                //when triggerPulse assigned, get pulseMenu(currentPulsePanel) and set Checked
                else
                    ((ToolStripMenuItem)tsitPulses.DropDownItems[(int)tag.GetPulseGen().GetLevel() + 1]).Checked = true;
            }

            /**
             * show context menu on selected slider
             */
            mainframe_contextMenu.Show((Control)sender, e.Location);
        }
    }

    /// <summary>
    /// No bounds check: index must be 0 to 11.
    /// </summary>
    public float GetCellValue(int index)
    {
        return neuroButtons[index].GetLevel();
    }

    protected override void OnResize(EventArgs e)
    {
        // OnResize can run during InitializeComponent, before the sliders exist, so layout is
        // skipped until both are present.
        if (neuroButtons != null && mainframeSidePanel != null)
        {
            // Width is fixed by the slider count: side panel + 6 left margin + 12 sliders each 3
            // apart + 6 right margin. With a 32 px panel and 48 px sliders: 32 + 6 + 12 × 51 − 3 +
            // 6 = 653. Setting the client size here can raise OnResize again, which ends up at the
            // same size.
            SetClientSize(new Size(mainframeSidePanel.Width + 6 + BUTTON_MAX_COUNT * (neuroButtons[0].Width + 3) - 3 + 6, GetClientSize().Height));
            // Slider height follows the window height, leaving 6 px above and below (see
            // layoutNeuroButtonSize).
            _defaultHeightControls = GetClientSize().Height;

            bool sidePanelChanged = false;
            // Positions depend only on the side panel width, so sliders are moved only when it
            // changes. Sizes are refreshed on every resize.
            if (mainframeSidePanel.Width != lastSidePanelWidth)
            {
                lastSidePanelWidth = mainframeSidePanel.Width;
                sidePanelChanged = true;
            }

            for (int i = 0; i < BUTTON_MAX_COUNT; i++)
            {
                if (sidePanelChanged)
                {
                    layoutNeuroButtonLocation(i);
                }
                layoutNeuroButtonSize(i);
            }
        }
        // Runs after the sliders are laid out, so base handling sees the final client size.
        base.OnResize(e);
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        // Each slider gets SubscribeDisplayMode and loses its change handler before the base close
        // runs.
        for (int _neuroButtonIndex = 0; _neuroButtonIndex < BUTTON_MAX_COUNT; _neuroButtonIndex++)
        {
            if (neuroButtons[_neuroButtonIndex] != null)
            {
                neuroButtons[_neuroButtonIndex].SubscribeDisplayMode();
                // Passes a new delegate instance. Removal in .NET matches by target and method, so
                // this detaches the handler added at creation if RemoveChangedListener uses
                // standard delegate removal.
                neuroButtons[_neuroButtonIndex].RemoveChangedListener(new EventHandler(MouseClick_OnButtons));
            }
        }

        base.OnClosing(e);
    }

    public override void OnPageChanged(int page)
    {
        // Always passes talkback as true, so a page change from the pager or from
        // Increment/DecrementLevel is pushed to the bound control.
        UpdatePageDisplay(page, true);
    }

    public override void UpdatePageDisplay(int page, bool talkback)
    {
        for (int i = 0; i < 12; i++)
        {
            // Every slider is rebound to the new page and reset before the title and the value
            // change are updated.
            neuroButtons[i].SetChannel(page);
            neuroButtons[i].Reset();
        }

        SubPageControl subPageControl;
        try
        {
            // The selected control is cast with as, so a control that is not a SubPageControl
            // gives null here and the assignment throws NullReferenceException, which this catch
            // does not handle.
            if (talkback && SelectedControl != null)
            {
                subPageControl = SelectedControl as SubPageControl;
                // Pushes the new page to the bound hardware control. On ControlException the
                // binding is dropped and a message is shown, and the title still updates.
                subPageControl.SetCurrentPageWithTalkback = page;
            }
        }
        catch (ControlException)
        {
            SelectControl(null);
            MessageDialog.ShowMessage(StringDecoder.DecryptString(-580230027), StringDecoder.DecryptString(-580228150), StringDecoder.DecryptString(-580164314), string.Empty, string.Empty);
        }

        // Slot labels are keyed by the one-based page. A null or empty label falls back to the
        // plain title, and label "A" gives "Mainframe : Page A".
        string title = AppController.ActiveProject().GetSlotLabel(page);
        if (title != string.Empty && title != null)
        {
            title = "Mainframe : Page " + title;
        }
        else
        {
            title = "LimeLight";
        }
        updateTitle(title);
        // The page is passed zero-based, e.g. page 3 is sent as 2.
        RaiseValueChanged(0, page - 1);
    }

    /// <summary>
    /// Safe to call from any thread, since it only touches Text on the UI thread.
    /// </summary>
    public void updateTitle(string title)
    {
        if (this.InvokeRequired == false)
        {
            this.Text = title;
        }
        else
        {
            // Off the UI thread, the title is marshalled through the main window's BeginInvoke and
            // setTitle then sets this form's Text on that thread.
            TitleSetter callback = new TitleSetter(setTitle);
            MainForm4 mainWindow = FormManager.GetMainWindow();
            mainWindow.BeginInvoke(callback, new object[] { title });
        }
    }

    private void setTitle(string title)
    {
        this.Text = title;
    }

    private void mnit_HoldButton(object sender, EventArgs e)
    {
        // Acts on the slider from the last right-click and indexes with tagItemIdx unchecked.
        showStabilDialog(neuroButtons[tagItemIdx]);
    }

    private void mnit_CopyButton(object sender, EventArgs e)
    {
        // Opens the hot-key editor for the slider from the last right-click.
        showHotKeyEditor(neuroButtons[tagItemIdx]);
    }

    private void EventClearButtonSettings(object sender, EventArgs e)
    {
        // The index stays -1 until a context menu has been opened on a slider. Other menu handlers
        // index without this check.
        if (tagItemIdx >= 0)
        {
            // Order: the level goes to 0, the fader's timed event is removed from the project,
            // then the slider is reset.
            neuroButtons[tagItemIdx].SetLevel2(0f);
            AppController.ActiveProject().RemoveTimedEvent(neuroButtons[tagItemIdx].GetChannelForLevel());
            neuroButtons[tagItemIdx].Reset();
        }
    }

    private void configJoystick(SubPageLevelSlider neuroButton)
    {
        Fader fader = neuroButton.GetChannelForLevel();
        // A slider with no fader on its page opens nothing. The same check guards the other two
        // editors.
        if (fader == null)
        {
            return;
        }
        // The dialog is modeless. Items are loaded after Show, and the parent form is set before
        // it appears.
        itemsDialog = new CheckedItemsDialog();
        itemsDialog.SetParentForm(GetParentForm());
        itemsDialog.Show();
        itemsDialog.LoadItems(fader);
    }

    private void showStabilDialog(SubPageLevelSlider neuroButton)
    {
        Fader fader = neuroButton.GetChannelForLevel();
        if (fader == null)
        {
            return;
        }
        TimeRangeDialog dialog = new TimeRangeDialog();
        dialog.LoadSettings(fader);
        // Modal: this call blocks until the dialog closes, and settings are loaded before it
        // opens.
        dialog.ShowDialog(GetParentForm());
    }

    private void showHotKeyEditor(SubPageLevelSlider neuroButton)
    {
        Fader fader = neuroButton.GetChannelForLevel();
        if (fader == null)
        {
            return;
        }
        // Hot-key editing expects the fader to be a Fixture2, and the cast throws if it is not.
        HotKeyEditorForm editor = new HotKeyEditorForm((Fixture2)fader);
        // Owned by the main window rather than this form, and shown modeless.
        editor.SetParentForm(FormManager.GetMainWindow());
        editor.Show();
    }

    private void eventTriggerPulseChange(object sender, EventArgs e)
    {
        ToolStripMenuItem clickedItem = (ToolStripMenuItem)sender;
        int selectedIndex = 0;
        int index = 0;
        // Walks the submenu to find the clicked entry's position and keeps the checks exclusive,
        // with only the clicked entry checked.
        foreach (ToolStripMenuItem item in tsitPulses.DropDownItems)
        {
            if (item == clickedItem)
            {
                item.Checked = true;
                selectedIndex = index;
            }
            else
            {
                item.Checked = false;
            }
            index++;
        }

        // The check marks change even when no slider has been chosen, but the fader is changed
        // only for a chosen slider with a bound fader.
        if (tagItemIdx >= 0)
        {
            Fader fader = neuroButtons[tagItemIdx].GetChannelForLevel();
            if (fader == null)
            {
                return;
            }
            // Both "(None)" (index 0) and "(Blank)" (index 1) detach the pulse generator. Any
            // later index n selects generator n - 2.
            if (selectedIndex < 2)
            {
                fader.SetPulseGen(null);
                return;
            }
            // Example: the entry at index 4 assigns generator 2 of the project list.
            fader.SetPulseGen((PulseGen)AppController.ActiveProject().GetPulseGenList()[selectedIndex - 2]);
        }
    }

    public void StartAnimation()
    {
        // Converts the duration to a tick count at the timer interval, e.g. 20 × 1000 / 50 = 400
        // ticks, giving a step of 1/400. The int cast truncates, so any duration under 0.05 gives
        // 0 steps and only resets the meters.
        int steps = (int)(rewardDuration * 1000f) / toolStripMenuItem2.Interval;
        // A zero step count leaves the timer stopped and just clears the meters.
        if (steps <= 0)
        {
            foreach (SubPageLevelSlider neuroButton in neuroButtons)
            {
                neuroButton.ResetMeter();
            }
            return;
        }
        // The progress climbs from 0 by this step each tick. The tick handler stops once it
        // reaches 1, after it has drawn that final value.
        animationStep = 1f / steps;
        animationProgress = 0f;
        toolStripMenuItem2.Start();
        // Marks the reward-msec button active for the run. The tick handler clears it when
        // progress reaches 1.
        lblRewardMsec.SetActiveState(true);
    }

    private void Child_GotFocus(object sender, EventArgs e)
    {
        // Wired to Activated in InitializeComponent.
        FormManager.SetActiveView(this);
    }

    public void IncrementLevel()
    {
        // The page range is 1 to 20, matching the bounds the scroll handler accepts.
        if (Pager.GetValue() < 20f)
        {
            // The pager is moved before the page change is applied, e.g. 5 becomes 6. At 20
            // nothing happens.
            float page = Pager.GetValue() + 1f;
            Pager.SetValue(page);
            OnPageChanged((int)page);
        }
    }

    public void DecrementLevel()
    {
        // At page 1 nothing happens. Otherwise the pager steps down and the page is redisplayed.
        if (Pager.GetValue() > 1f)
        {
            float page = Pager.GetValue() - 1f;
            Pager.SetValue(page);
            OnPageChanged((int)page);
        }
    }

    private void RewardChartForm_onParamChanged(object sender, ChannelLevelEventArgs e)
    {
        float value = e.GetLevel();
        // Only stores the value. The next StartAnimation reads it.
        rewardDuration = value;
        // The caption shows the formatted value followed by "ms".
        reward.SetCaption(value.ToString(StringDecoder.DecryptString(-580189824)) + "ms");
    }

    private void numPad_Click(object sender, EventArgs e)
    {
        // One handler for every item in the picker menu. The item's Tag and Text tell it which
        // action to take.
        EventHandler menuHandler = new EventHandler((object menuSender, EventArgs menuArgs) =>
        {
            ToolStripItem menuItem = menuSender as ToolStripItem;
            // Menu items are told apart by Tag: a DeviceControl selects that control, the reload
            // tag reloads mappings, and otherwise the first item is matched by its text to clear
            // the selection.
            if (menuItem.Tag is DeviceControl)
            {
                SelectControl(menuItem.Tag as DeviceControl);
                return;
            }
            if (menuItem.Tag != null && menuItem.Tag.ToString() == StringDecoder.DecryptString(-580153616))
            {
                AppController.ReloadMappings();
                return;
            }
            if (menuItem.Text == StringDecoder.DecryptString(-580153726))
            {
                SelectControl(null);
            }
        });

        // The menu is rebuilt on every open, so controls added since the last open show up.
        contPooler_ctMenu.Items.Clear();
        contPooler_ctMenu.Items.Add(StringDecoder.DecryptString(-580153726), null, menuHandler);
        contPooler_ctMenu.Items.Add(StringDecoder.DecryptString(-580178652));
        ToolStripItem reloadItem = contPooler_ctMenu.Items.Add(StringDecoder.DecryptString(-580153616), null, menuHandler);
        reloadItem.Tag = StringDecoder.DecryptString(-580153616);
        contPooler_ctMenu.Items.Add(reloadItem);

        if (AppController.ActiveProject().GetControlGroups().Count > 0)
        {
            contPooler_ctMenu.Items.Add(StringDecoder.DecryptString(-580178652));
            // Names already listed, used to skip duplicates across groups.
            List<string> addedNames = new List<string>();
            ToolStripItem controlItem;
            foreach (ControlGroup group in AppController.ActiveProject().GetControlGroups())
            {
                foreach (DeviceControl control in group.MappableControls)
                {
                    // Only sub-page controls are listed, once per name, even when several groups
                    // contain controls with the same name.
                    if (control is SubPageControl && !addedNames.Contains(control.Name))
                    {
                        addedNames.Add(control.Name);
                        controlItem = contPooler_ctMenu.Items.Add(control.ToString(), null, menuHandler);
                        controlItem.Tag = control;
                    }
                }
            }
        }

        // Opened beside the InfoLabel button that triggered it.
        contPooler_ctMenu.Show(this, InfoLabel.Right, InfoLabel.Top);
    }

    /// <summary>
    /// Expects editMode to be set already. It locks input, highlights the sliders and hooks
    /// activation on each one.
    /// </summary>
    private void enterEditMode()
    {
        foreach (SubPageLevelSlider neuroButton in neuroButtons)
        {
            neuroButton.SetInputLocked(true);
            // A new delegate instance is added on each entry. leaveEditMode removes one with an
            // equal target and method, so every enter has to be paired with a leave, or the
            // handler fires more than once.
            neuroButton.AddActivated(new EventHandler(neuroButton_Activated));
            // Highlighting shows which sliders can be picked while input is locked.
            neuroButton.SetMode(ItemBinder.CellState.Highlighted);
        }
        // Clears all three mode buttons first so that only the button for the current mode is
        // shown as active.
        btnSignals.SetActiveState(false);
        buttonMode.SetActiveState(false);
        btnCodes.SetActiveState(false);
        switch (editMode)
        {
            case EditMode.Items:
                btnSignals.SetActiveState(true);
                break;
            case EditMode.TimeRange:
                buttonMode.SetActiveState(true);
                break;
            case EditMode.HotKey:
                btnCodes.SetActiveState(true);
                break;
        }
    }

    /// <summary>
    /// Undoes enterEditMode for every slider and clears all three mode buttons. It does not change
    /// editMode, so callers reset it.
    /// </summary>
    private void leaveEditMode()
    {
        foreach (SubPageLevelSlider neuroButton in neuroButtons)
        {
            // Removed before input is unlocked, so an unlocked slider no longer opens an editor.
            neuroButton.RemoveActivated(new EventHandler(neuroButton_Activated));
            neuroButton.SetMode(ItemBinder.CellState.Normal);
            neuroButton.SetInputLocked(false);
        }
        btnSignals.SetActiveState(false);
        buttonMode.SetActiveState(false);
        btnCodes.SetActiveState(false);
    }

    private void neuroButton_Activated(object sender, EventArgs e)
    {
        // Saves the mode, then leaves edit mode before opening the editor, so the sliders are
        // unlocked and the handlers are detached before a modal dialog runs.
        EditMode mode = editMode;
        editMode = EditMode.None;
        leaveEditMode();
        switch (mode)
        {
            case EditMode.Items:
                configJoystick((SubPageLevelSlider)sender);
                break;
            case EditMode.TimeRange:
                showStabilDialog((SubPageLevelSlider)sender);
                break;
            case EditMode.HotKey:
                showHotKeyEditor((SubPageLevelSlider)sender);
                break;
        }
    }

    /// <summary>
    /// Gives the fixture to each slider as its drag payload and always returns true.
    /// </summary>
    public override bool TryLoadProject(Fixture2 fixture)
    {
        bool result = false;
        foreach (SubPageLevelSlider _neuroButtons in neuroButtons)
            _neuroButtons.SetDragPayload(fixture);
        result = true;

        return result;
    }

    /// <summary>
    /// Forwards the value, state and fader to every slider unchanged and always returns true.
    /// </summary>
    public override bool SubpageKeysUpdatedEvent(string value, StaticState ss, Fader timeStamp)
    {
        bool result = false;
        foreach (SubPageLevelSlider _neuroButtons in neuroButtons)
            _neuroButtons.LoadSubPage(value, ss, timeStamp);
        result = true;

        return result;
    }

    /// <summary>
    /// Puts every slider into the Learning state and always returns true.
    /// </summary>
    public override bool LLOProjectOpenedEvent()
    {
        bool result = false;
        foreach (SubPageLevelSlider _neuroButtons in neuroButtons)
        {
            _neuroButtons.SetMode(ItemBinder.CellState.Learning);
        }
        result = true;
        return result;
    }

    public void HandleStaticState(StaticState ss)
    {

    }

    /// <summary>
    /// Sliders are cleared whether the window gains or loses active state.
    /// </summary>
    public override void OnActiveChanged(bool vf)
    {
        foreach (SubPageLevelSlider _neuroButtons in neuroButtons)
        {
            _neuroButtons.Clear();
        }

        if (vf == true)
        {
            // Becoming active deactivates every other open control surface, so at most one stays
            // active.
            foreach (FormHost host in FormManager.dynamicForms)
            {
                ControlSurfaceBase mainframeWindow = host.GetForm() as ControlSurfaceBase;
                if (mainframeWindow != null && mainframeWindow != this)
                {
                    // Called with false, so the other windows only clear their sliders and do not
                    // loop back into this one.
                    mainframeWindow.OnActiveChanged(false);
                }
            }
            // Runs once, after all other surfaces are deactivated.
            AppController.ClearPresentation();
        }
    }

    protected override void OnActionInvoked(ActionArgs p, string value)
    {
        // Only the Name action is handled. Any other action is ignored.
        if (p == ActionArgs.Name)
        {
            // The page name is keyed by the pager value, the same one-based page used for titles
            // in UpdatePageDisplay.
            AppController.ActiveProject().SetSlotLabel((int)Pager.GetValue(), value);

            // Sets Text directly rather than through updateTitle, so this must run on the UI
            // thread.
            Text = "Mainframe : Page " + value;
        }
    }

    #endregion
}
