/*
 * Builds a fixed-size framed window with a vertical control strip docked on the left: a page
 * navigator and buttons to select, deselect or alternately select fixtures, switch the selection
 * mode, toggle auto paging, cycle the display mode and open a layout menu. InitializeComponent
 * creates each control and attaches its click or scroll handler. The constructor then styles the
 * controls and reads the project's selection mode and the stored auto-page setting.
 */
#region Namespace Declarations

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

public sealed partial class FixturePageForm : CustomFrameForm
{
    #region Controls
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Covers pages 1 to 20 in steps of 1 and starts on page 1; scrolling it calls OnPageScroll.
    /// </summary>
    private PageNavigator pageNavigator;
    private ImageToggleButton selectAllButton;
    private ImageToggleButton deselectAllButton;
    private ImageToggleButton selectionModeButton;
    private ImageToggleButton autoPageButton;
    private ImageToggleButton alternateSelectButton;
    /// <summary>
    /// Stacks its children top-down in the order they are added to Controls, so that order, not
    /// each child's Location, sets where a button appears.
    /// </summary>
    private System.Windows.Forms.FlowLayoutPanel theFlowLayout;
    private ImageToggleButton layoutMenuButton;
    /// <summary>
    /// Uses a CaptionBar rather than an ImageToggleButton and is 56 pixels tall, against 30 for the
    /// other buttons.
    /// </summary>
    private CaptionBar displayModeButton;
    private FixtureDisplayState fixtureDisplay;
    #endregion

    /// <summary>
    /// Flips on every alternate selection, so repeated presses swap between odd and even fixture
    /// indices. Starts true, so the first press selects the even indices.
    /// </summary>
    private bool _outputSelectedCannel = true;

    #region Constructor
    /// <summary>
    /// Standard Constructor
    /// </summary>
    public FixturePageForm() : base(1)
    {
        // Must run before anything below, which reads and styles the controls it creates.
        InitializeComponent();
        SetResizable(false);

        this.Icon = ButtonPainter.GetResourceIcon(StringDecoder.DecryptString(-580190077));

        // The button reflects the project's current mode; its active state means HoldCtrl,
        // matching selectionModeChange.
        selectionModeButton.SetActiveState(AppController.ActiveProject().GetSelectionMode() == ShowData.SelectionMode.HoldCtrl);

        // Overrides the ControlDark background set in InitializeComponent, so the form and the
        // strip share one border colour.
        this.BackColor = ButtonPainter.GetBorderMidColor();
        theFlowLayout.BackColor = ButtonPainter.GetBorderMidColor();

        // Only these four buttons get images here, so autoPageButton and layoutMenuButton keep
        // their InitializeComponent setup.
        selectAllButton.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580127900)));
        deselectAllButton.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580127881)));
        alternateSelectButton.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580127879)));
        selectionModeButton.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580127988)));

        // Subscribe before applying the stored value, so a change made elsewhere updates this
        // window. fixtureDisplay is still null here, so ApplyAutoPage only sets the button and
        // navigator.
        SettingsStore.AddSourceTwoChanged(new FilterCallback(OnSettingChanged));
        // Defaults to true when nothing is stored yet.
        ApplyAutoPage(SettingsStore.GetBool(StringDecoder.DecryptString(-580127971), true, StoreScope.Show));
    }

    #endregion

    #region DISPOSE
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // components is never assigned in InitializeComponent, so this branch only runs if
        // something else fills it.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        // Runs whether or not disposing is true, so the base form always gets to release its own
        // resources.
        base.Dispose(disposing);
    }
    #endregion

    #region InitializeComponents

    /// <summary>
    ///     Creates and arranges the controls of the form.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FixturePageForm));
        this.pageNavigator = new PageNavigator();
        this.selectAllButton = new ImageToggleButton();
        this.deselectAllButton = new ImageToggleButton();
        this.selectionModeButton = new ImageToggleButton();
        this.autoPageButton = new ImageToggleButton();
        this.alternateSelectButton = new ImageToggleButton();
        this.theFlowLayout = new System.Windows.Forms.FlowLayoutPanel();
        this.displayModeButton = new CaptionBar();
        this.layoutMenuButton = new ImageToggleButton();
        this.theFlowLayout.SuspendLayout();
        this.SuspendLayout();
        // 
        // pageNavigator
        // 
        this.pageNavigator.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        this.pageNavigator.SetOrientation(System.Windows.Forms.Orientation.Vertical);
        this.pageNavigator.Location = new System.Drawing.Point(2, 1);
        this.pageNavigator.Margin = new System.Windows.Forms.Padding(1, 0, 1, 6);
        this.pageNavigator.SetMaximum(20F);
        this.pageNavigator.SetStepSize(1F);
        this.pageNavigator.Name = StringDecoder.DecryptString(-580127968);
        this.pageNavigator.Size = new System.Drawing.Size(30, 89);
        this.pageNavigator.TabIndex = 1;
        this.pageNavigator.SetMinimum(1F);
        this.pageNavigator.SetToolTip(null);
        this.pageNavigator.SetValue(1F);
        this.pageNavigator.SetSourceName(StringDecoder.DecryptString(-580127951));
        this.pageNavigator.AddScrollHandler(new System.Windows.Forms.ScrollEventHandler(this.OnPageScroll));
        // 
        // selectAllButton
        // 
        this.selectAllButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        this.selectAllButton.BackColor = System.Drawing.Color.Transparent;
        this.selectAllButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
        this.selectAllButton.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject(StringDecoder.DecryptString(-580127944)));
        this.selectAllButton.SetFocusOnClick(true);
        this.selectAllButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F);
        this.selectAllButton.ForeColor = System.Drawing.Color.Transparent;
        this.selectAllButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.selectAllButton.SetSourceName(string.Empty);
        this.selectAllButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.selectAllButton.Location = new System.Drawing.Point(2, 96);
        this.selectAllButton.Margin = new System.Windows.Forms.Padding(1, 0, 1, 1);
        this.selectAllButton.Name = StringDecoder.DecryptString(-580165758);
        this.selectAllButton.SetExternalToolTip(null);
        this.selectAllButton.Size = new System.Drawing.Size(30, 30);
        this.selectAllButton.TabIndex = 2;
        this.selectAllButton.Text = StringDecoder.DecryptString(-580165739);
        this.selectAllButton.SetImageLayout(ImageLabel.ImageLayout2.Zoom);
        this.selectAllButton.AddClickHandler(new System.EventHandler(this.SelectAllOnPage));
        // 
        // deselectAllButton
        // 
        this.deselectAllButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        this.deselectAllButton.BackColor = System.Drawing.Color.Transparent;
        this.deselectAllButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
        this.deselectAllButton.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject(StringDecoder.DecryptString(-580128040)));
        this.deselectAllButton.SetFocusOnClick(true);
        this.deselectAllButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F);
        this.deselectAllButton.ForeColor = System.Drawing.Color.Transparent;
        this.deselectAllButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.deselectAllButton.SetSourceName(string.Empty);
        this.deselectAllButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.deselectAllButton.Location = new System.Drawing.Point(2, 127);
        this.deselectAllButton.Margin = new System.Windows.Forms.Padding(1, 0, 1, 1);
        this.deselectAllButton.Name = StringDecoder.DecryptString(-580165724);
        this.deselectAllButton.SetExternalToolTip(null);
        this.deselectAllButton.Size = new System.Drawing.Size(30, 30);
        this.deselectAllButton.TabIndex = 4;
        this.deselectAllButton.Text = StringDecoder.DecryptString(-580165706);
        this.deselectAllButton.SetImageLayout(ImageLabel.ImageLayout2.Zoom);
        this.deselectAllButton.AddClickHandler(new System.EventHandler(this.DeselectAll));
        // 
        // selectionModeButton
        // 
        this.selectionModeButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        this.selectionModeButton.BackColor = System.Drawing.Color.Transparent;
        this.selectionModeButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
        this.selectionModeButton.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject(StringDecoder.DecryptString(-580128121)));
        this.selectionModeButton.SetFocusOnClick(true);
        this.selectionModeButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F);
        this.selectionModeButton.ForeColor = System.Drawing.Color.Transparent;
        this.selectionModeButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.selectionModeButton.SetSourceName(string.Empty);
        this.selectionModeButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.selectionModeButton.Location = new System.Drawing.Point(2, 194);
        this.selectionModeButton.Margin = new System.Windows.Forms.Padding(1, 0, 1, 6);
        this.selectionModeButton.Name = StringDecoder.DecryptString(-580128090);
        this.selectionModeButton.SetExternalToolTip(null);
        this.selectionModeButton.Size = new System.Drawing.Size(30, 30);
        this.selectionModeButton.TabIndex = 6;
        this.selectionModeButton.Text = StringDecoder.DecryptString(-580128088);
        this.selectionModeButton.SetImageLayout(ImageLabel.ImageLayout2.Zoom);
        this.selectionModeButton.AddClickHandler(new System.EventHandler(this.selectionModeChange));
        // 
        // autoPageButton
        // 
        this.autoPageButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        this.autoPageButton.BackColor = System.Drawing.Color.Transparent;
        this.autoPageButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
        this.autoPageButton.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject(StringDecoder.DecryptString(-580128189)));
        this.autoPageButton.SetFocusOnClick(true);
        this.autoPageButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F);
        this.autoPageButton.ForeColor = System.Drawing.Color.Transparent;
        this.autoPageButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.autoPageButton.SetSourceName(string.Empty);
        this.autoPageButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.autoPageButton.Location = new System.Drawing.Point(2, 230);
        this.autoPageButton.Margin = new System.Windows.Forms.Padding(1, 0, 1, 1);
        this.autoPageButton.Name = StringDecoder.DecryptString(-580128149);
        this.autoPageButton.SetExternalToolTip(null);
        this.autoPageButton.Size = new System.Drawing.Size(30, 30);
        this.autoPageButton.TabIndex = 5;
        this.autoPageButton.Text = StringDecoder.DecryptString(-580128250);
        this.autoPageButton.AddClickHandler(new System.EventHandler(this.ToggleAutoPage));
        // 
        // alternateSelectButton
        // 
        this.alternateSelectButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        this.alternateSelectButton.BackColor = System.Drawing.Color.Transparent;
        this.alternateSelectButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
        this.alternateSelectButton.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject(StringDecoder.DecryptString(-580128248)));
        this.alternateSelectButton.SetFocusOnClick(true);
        this.alternateSelectButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F);
        this.alternateSelectButton.ForeColor = System.Drawing.Color.Transparent;
        this.alternateSelectButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.alternateSelectButton.SetSourceName(string.Empty);
        this.alternateSelectButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.alternateSelectButton.Location = new System.Drawing.Point(2, 158);
        this.alternateSelectButton.Margin = new System.Windows.Forms.Padding(1, 0, 1, 6);
        this.alternateSelectButton.Name = StringDecoder.DecryptString(-580128204);
        this.alternateSelectButton.SetExternalToolTip(null);
        this.alternateSelectButton.Size = new System.Drawing.Size(30, 30);
        this.alternateSelectButton.TabIndex = 3;
        this.alternateSelectButton.Text = StringDecoder.DecryptString(-580128317);
        this.alternateSelectButton.SetImageLayout(ImageLabel.ImageLayout2.Zoom);
        this.alternateSelectButton.AddClickHandler(new System.EventHandler(this.SelectAlternate));
        // 
        // theFlowLayout
        // 
        this.theFlowLayout.AutoSize = true;
        this.theFlowLayout.BackColor = System.Drawing.SystemColors.ControlDark;
        this.theFlowLayout.Controls.Add(this.pageNavigator);
        this.theFlowLayout.Controls.Add(this.selectAllButton);
        this.theFlowLayout.Controls.Add(this.deselectAllButton);
        this.theFlowLayout.Controls.Add(this.alternateSelectButton);
        this.theFlowLayout.Controls.Add(this.selectionModeButton);
        this.theFlowLayout.Controls.Add(this.autoPageButton);
        this.theFlowLayout.Controls.Add(this.displayModeButton);
        this.theFlowLayout.Controls.Add(this.layoutMenuButton);
        this.theFlowLayout.Dock = System.Windows.Forms.DockStyle.Left;
        this.theFlowLayout.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
        this.theFlowLayout.Location = new System.Drawing.Point(0, 0);
        this.theFlowLayout.Name = StringDecoder.DecryptString(-580128288);
        this.theFlowLayout.Padding = new System.Windows.Forms.Padding(1);
        this.theFlowLayout.Size = new System.Drawing.Size(34, 713);
        this.theFlowLayout.TabIndex = 8;
        // 
        // displayModeButton
        // 
        this.displayModeButton.BackColor = System.Drawing.Color.Transparent;
        this.displayModeButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
        this.displayModeButton.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject(StringDecoder.DecryptString(-580128272)));
        this.displayModeButton.SetFocusOnClick(true);
        this.displayModeButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F);
        this.displayModeButton.ForeColor = System.Drawing.Color.Transparent;
        this.displayModeButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.displayModeButton.SetSourceName(string.Empty);
        this.displayModeButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.displayModeButton.Location = new System.Drawing.Point(2, 261);
        this.displayModeButton.Margin = new System.Windows.Forms.Padding(1, 0, 1, 6);
        this.displayModeButton.Name = StringDecoder.DecryptString(-580128357);
        this.displayModeButton.SetExternalToolTip(null);
        this.displayModeButton.Size = new System.Drawing.Size(30, 56);
        this.displayModeButton.TabIndex = 8;
        this.displayModeButton.SetCaptionFontSize(6.5F);
        this.displayModeButton.SetBarHeight(26);
        this.displayModeButton.Text = StringDecoder.DecryptString(-580128343);
        this.displayModeButton.AddClickHandler(new System.EventHandler(this.CycleDisplayMode));
        // 
        // layoutMenuButton
        // 
        this.layoutMenuButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        this.layoutMenuButton.BackColor = System.Drawing.Color.Transparent;
        this.layoutMenuButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
        this.layoutMenuButton.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject(StringDecoder.DecryptString(-580128327)));
        this.layoutMenuButton.SetFocusOnClick(true);
        this.layoutMenuButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F);
        this.layoutMenuButton.ForeColor = System.Drawing.Color.Transparent;
        this.layoutMenuButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.layoutMenuButton.SetSourceName(string.Empty);
        this.layoutMenuButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.layoutMenuButton.Location = new System.Drawing.Point(2, 323);
        this.layoutMenuButton.Margin = new System.Windows.Forms.Padding(1, 0, 1, 1);
        this.layoutMenuButton.Name = StringDecoder.DecryptString(-580128414);
        this.layoutMenuButton.SetExternalToolTip(null);
        this.layoutMenuButton.Size = new System.Drawing.Size(30, 30);
        this.layoutMenuButton.TabIndex = 7;
        this.layoutMenuButton.Text = StringDecoder.DecryptString(-580128386);
        this.layoutMenuButton.SetImageLayout(ImageLabel.ImageLayout2.None);
        this.layoutMenuButton.AddClickHandler(new System.EventHandler(this.ShowLayoutMenu));
        // 
        // FixturePageForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.SetClientSize(new System.Drawing.Size(1180, 713));
        this.Controls.Add(this.theFlowLayout);
        this.Name = StringDecoder.DecryptString(-580128498);
        this.SetRestoredSize(new System.Drawing.Size(1184, 737));
        this.Text = StringDecoder.DecryptString(-580187006);
        this.Load += new System.EventHandler(this.OnFormLoad);
        this.Resize += new System.EventHandler(this.OnFormResize);
        this.theFlowLayout.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    #endregion
}
