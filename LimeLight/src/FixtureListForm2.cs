/*
 * Shows one ToolbarPanel for each scene (FixtureGroup2) of the active project that has a pulse
 * attribute for the current fixture. When the PlayList filter is on, Chase scenes are left out.
 * SelectFixture decides which listed group is expanded. A non-negative m_mostSelPaletteKey puts
 * infoPanel under the panel whose group level matches it; otherwise onScreenChooser goes under the
 * panel whose group is the chooser's source. The list is then rebuilt, Controls are synced to it
 * and the panels are stacked vertically, shifted by the scroll offset m_topLeft. An overlay form
 * is shown beside the active panel unless the UnitShow lock is on. Work that may be called from
 * another thread is marshalled through BeginInvoke with the delegates created in the constructor.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using LimeLight.LLDataStructure;


/// <summary>
/// Lists the groups that apply to the most selected fixture.
/// </summary>
public sealed class FixtureListForm2 : CustomFrameForm, IToggleable
{

    #region Private Fields

    /// <summary>
    /// Every client width is forced to this value by SetClientSizeCore, and the button row is split
    /// across it.
    /// </summary>
    private const int k_defaultWindowWidth = 500;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// The panels currently shown in the list.
    /// </summary>
    private ArrayList listOfPalettes = null;

    private ImageToggleButton NewPalette;
    private System.Windows.Forms.VScrollBar vscroll_PaletteContents;

    private ImageToggleButton PlayList;
    private ImageToggleButton UnitShow;
    private System.Windows.Forms.Label label_Instructions;

    /// <summary>
    /// Vertical scroll offset of the list.
    /// </summary>
    private int m_topLeft = 0;

    /// <summary>
    /// Created on first use in ShowOverlayInternal and closed together with this form.
    /// </summary>
    private FixtureOverlayForm overlayForm;
    /// <summary>
    /// The panel the overlay was last aligned to; OnMove realigns to it and OnDeletePanel hides the
    /// overlay when it belongs to the deleted panel.
    /// </summary>
    private ToolbarPanel overlayPanel;
    /// <summary>
    /// Lets CheckGroupCoverage ask only once each time the checked panel changes, rather than on
    /// every event from the same panel.
    /// </summary>
    private ToolbarPanel lastCheckedPanel;

    /// <summary>
    /// While true the overlay stays hidden; UnitShow and HandleHostMessage set it.
    /// </summary>
    private bool m_lockedState = false;

    private Fixture mostSelectedFixture;
    /// <summary>
    /// Level of the group expanded with infoPanel, matched with == against GetLevel(); -1 means no
    /// key, and onScreenChooser's source decides instead.
    /// </summary>
    private double m_mostSelPaletteKey = -1d;

    private AttributeListPanel onScreenChooser;
    private FixtureSortPanel infoPanel;

    private LayoutDelegate layoutDelegate;
    private RefreshFixtureDelegate refreshFixtureDelegate;
    private ShowDetailsDelegate showDetailsDelegate;
    private PositionPopupDelegate positionPopupDelegate;

    /// <summary>
    /// User-scoped boolean setting that stores the PlayList filter state.
    /// </summary>
    public static string filterSettingKey = StringDecoder.DecryptString(-580225002);

    #region Delegates

    private delegate void PositionPopupDelegate(ToolbarPanel panel);

    private delegate void RefreshFixtureDelegate(Fixture fixture);

    private delegate void ShowDetailsDelegate(FixtureGroup2 group);

    private delegate void LayoutDelegate();

    #endregion
    #endregion


    #region Constructors
    public FixtureListForm2() : base(1)
    {
        this.Offsets = new int[1];
        this.Offsets[0] = 1;

        // 
        // Adding necessary delegates for cross-threading.
        // 
        this.layoutDelegate = new LayoutDelegate(this.LayoutPanels);
        // The delegates exist before any method that may call BeginInvoke with them runs.
        this.positionPopupDelegate = new PositionPopupDelegate(this.PositionOverlayInternal);
        this.showDetailsDelegate = new ShowDetailsDelegate(this.ShowOverlayInternal);
        this.refreshFixtureDelegate = new RefreshFixtureDelegate(this.RefreshFixtureInternal);

        // 
        // Required designer support
        // 
        InitializeComponent();

        //------------
        // Color some items
        //
        Size s = this.GetClientSize();
        // Only the width is changed to the fixed 500; the height is kept.
        s.Width = k_defaultWindowWidth;
        this.SetClientSize(s);
        this.Icon = ButtonPainter.GetResourceIcon(StringDecoder.DecryptString(-580170652));
        this.BackColor = ButtonPainter.GetBorderMidColor();
        this.label_Instructions.BackColor = ButtonPainter.GetBorderMidColor();

        // The list must exist before SelectMostSelected fills it below.
        this.listOfPalettes = new ArrayList();

        onScreenChooser = new AttributeListPanel();
        onScreenChooser.ContentSize = new Size(500, 300);

        infoPanel = new FixtureSortPanel();
        infoPanel.Size = new Size(500, 64);

        // SetupWindow restores the PlayList state before the first list is built, because
        // PlacePaletteInListView reads that state to filter Chase scenes.
        this.SetRepositionStuff();
        this.SetupWindow();

        // Takes the project's current most selected fixture; when there is none, no list is built
        // here.
        mostSelectedFixture = AppController.ActiveProject().RootGroup.mostSelFixture;
        if (mostSelectedFixture != null)
        {
            this.SelectMostSelected();
        }
    }
    #endregion


    #region Private Methods

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }


    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FixtureListForm2));
        this.NewPalette = new ImageToggleButton();
        this.vscroll_PaletteContents = new System.Windows.Forms.VScrollBar();
        this.PlayList = new ImageToggleButton();
        this.UnitShow = new ImageToggleButton();
        this.label_Instructions = new System.Windows.Forms.Label();
        this.SuspendLayout();
        // 
        // NewPalette
        // 
        this.NewPalette.BackColor = System.Drawing.Color.Transparent;
        this.NewPalette.SetContentBounds(new System.Drawing.Rectangle(3, 2, 284, 34));
        this.NewPalette.SetRelativeTextArea((System.Drawing.RectangleF) resources.GetObject(StringDecoder.DecryptString(-580190159)));
        this.NewPalette.SetFocusOnClick(true);
        this.NewPalette.ForeColor = System.Drawing.Color.Transparent;
        this.NewPalette.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.NewPalette.SetSourceName(string.Empty);
        this.NewPalette.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.NewPalette.Location = new System.Drawing.Point(0, 0);
        this.NewPalette.Name = StringDecoder.DecryptString(-580188172);
        this.NewPalette.SetExternalToolTip(null);
        this.NewPalette.Size = new System.Drawing.Size(290, 38);
        this.NewPalette.TabIndex = 0;
        this.NewPalette.Text = StringDecoder.DecryptString(-580224990);
        this.NewPalette.AddClickHandler(new EventHandler(this.OnCreateNewPalette));
        // 
        // vscroll_PaletteContents
        // 
        this.vscroll_PaletteContents.Dock = System.Windows.Forms.DockStyle.Right;
        this.vscroll_PaletteContents.LargeChange = 50;
        this.vscroll_PaletteContents.Location = new System.Drawing.Point(668, 0);
        this.vscroll_PaletteContents.Name = StringDecoder.DecryptString(-580224961);
        this.vscroll_PaletteContents.Size = new System.Drawing.Size(16, 590);
        this.vscroll_PaletteContents.SmallChange = 5;
        this.vscroll_PaletteContents.TabIndex = 1;
        this.vscroll_PaletteContents.Scroll += new System.Windows.Forms.ScrollEventHandler(this.Paletteslist_Scroll);
        // 
        // PlayList
        // 
        this.PlayList.BackColor = System.Drawing.Color.Transparent;
        this.PlayList.SetContentBounds(new System.Drawing.Rectangle(3, 2, 105, 34));
        this.PlayList.SetRelativeTextArea((System.Drawing.RectangleF) resources.GetObject(StringDecoder.DecryptString(-580223027)));
        this.PlayList.SetFocusOnClick(true);
        this.PlayList.ForeColor = System.Drawing.Color.Transparent;
        this.PlayList.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.PlayList.SetSourceName(string.Empty);
        this.PlayList.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.PlayList.Location = new System.Drawing.Point(454, 0);
        this.PlayList.Name = StringDecoder.DecryptString(-580222989);
        this.PlayList.SetExternalToolTip(null);
        this.PlayList.Size = new System.Drawing.Size(111, 38);
        this.PlayList.TabIndex = 2;
        this.PlayList.Text = StringDecoder.DecryptString(-580223092);
        this.PlayList.AddClickHandler(new EventHandler(this.OnPlayListSwitchClicked));
        // 
        // UnitShow
        // 
        this.UnitShow.BackColor = System.Drawing.Color.Transparent;
        this.UnitShow.SetContentBounds(new System.Drawing.Rectangle(3, 2, 105, 34));
        this.UnitShow.SetRelativeTextArea((System.Drawing.RectangleF) resources.GetObject(StringDecoder.DecryptString(-580223066)));
        this.UnitShow.SetFocusOnClick(true);
        this.UnitShow.ForeColor = System.Drawing.Color.Transparent;
        this.UnitShow.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.UnitShow.SetSourceName(string.Empty);
        this.UnitShow.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.UnitShow.Location = new System.Drawing.Point(337, 0);
        this.UnitShow.Name = StringDecoder.DecryptString(-580223154);
        this.UnitShow.SetExternalToolTip(null);
        this.UnitShow.Size = new System.Drawing.Size(111, 38);
        this.UnitShow.TabIndex = 3;
        this.UnitShow.Text = StringDecoder.DecryptString(-580223143);
        this.UnitShow.AddClickHandler(new EventHandler(this.OnUnitShowButtonClick));
        // 
        // label_Instructions
        // 
        this.label_Instructions.AutoSize = true;
        this.label_Instructions.BackColor = System.Drawing.SystemColors.ControlDark;
        this.label_Instructions.Location = new System.Drawing.Point(239, 59);
        this.label_Instructions.Name = StringDecoder.DecryptString(-580223105);
        this.label_Instructions.Size = new System.Drawing.Size(111, 14);
        this.label_Instructions.TabIndex = 4;
        this.label_Instructions.Text = StringDecoder.DecryptString(-580188974);
        // 
        // FixtureListForm2
        // 
        this.SetBorderFlags(CustomFrameForm.BorderFlags.ClientSizer);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.BackColor = System.Drawing.SystemColors.ControlDark;
        this.SetClientSize(new System.Drawing.Size(684, 590));
        this.Controls.Add(this.label_Instructions);
        this.Controls.Add(this.UnitShow);
        this.Controls.Add(this.PlayList);
        this.Controls.Add(this.vscroll_PaletteContents);
        this.Controls.Add(this.NewPalette);
        this.MaximizeBox = false;
        this.Name = StringDecoder.DecryptString(-580223217);
        this.SetRestoredSize(new System.Drawing.Size(688, 614));
        this.Text = StringDecoder.DecryptString(-580138579);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    /// <summary>
    /// Restores the state of the filter button from the settings.
    /// </summary>
    private void SetupWindow()
    {
        // With no stored value the filter starts on, so Chase scenes are hidden.
        PlayList.SetActiveState(SettingsStore.GetBool(filterSettingKey, true, StoreScope.User));
    }

    /// <summary>
    /// Set up the widgets' positions
    /// </summary>
    private void SetRepositionStuff()
    {
        this.SuspendLayout();

        // Two buttons of 166 take 332 pixels, leaving 500 - 332 = 168 for PlayList.
        int buttonWidth = 166;

        NewPalette.Top = 0;
        NewPalette.Left = 0;
        NewPalette.Width = buttonWidth;

        UnitShow.Top = 0;
        UnitShow.Left = NewPalette.Right;
        UnitShow.Width = buttonWidth;
        UnitShow.Height = NewPalette.Height;

        PlayList.Top = 0;
        PlayList.Left = UnitShow.Right;
        PlayList.Width = k_defaultWindowWidth - (2 * buttonWidth);
        PlayList.Height = NewPalette.Height;

        this.ResumeLayout();
    }

    #endregion


    #region IToggleable Members

    public void Start()
    {
        // Syncs the button states without asking the chooser to refresh.
        this.Configure(false, false);
    }

    public void Configure(bool refresh, bool force)
    {
        // Each listed panel syncs its buttons first, then the chooser is passed the refresh flag.
        foreach (ToolbarPanel panel in listOfPalettes)
        {
            panel.SyncButtonState();
        }
        if (onScreenChooser != null)
        {
            onScreenChooser.Configure(refresh, false);
        }
    }

    public void Stop()
    {
        // Reads the project's most selected fixture again and rebuilds the list; OnDeletePanel
        // relies on this after removing a scene.
        this.SelectFixture(AppController.ActiveProject().RootGroup.mostSelFixture);
    }

    #endregion


    #region Event Handlers

    #region Threading Event Handlers

    /// <summary>
    /// Lays out the panels, marshalling to the UI thread if needed.
    /// </summary>
    private void RefreshLayout()
    {
        if (this.InvokeRequired)
        {
            // Layout has to run on the UI thread, so off-thread callers queue it and return at
            // once.
            this.BeginInvoke(this.layoutDelegate);
            return;
        }
        LayoutPanels();
    }

    /// <summary>
    /// Rebuilds the list for the given fixture.
    /// </summary>
    private void RefreshFixtureInternal(Fixture fixture)
    {
        // A queued call may run after the form was disposed, and then it does nothing.
        if (this.IsDisposed)
            return;

        this.SuspendLayout();
        // Emptying the list does not remove the panels from Controls, so PlacePaletteInListView
        // can still find and reuse them until AlterPanel syncs.
        this.listOfPalettes.Clear();

        if (fixture != null)
        {
            ShowData show = AppController.ActiveProject();
            // Scenes are scanned in index order, so the panels are stacked in that order.
            for (int i = 0; i < show.SceneCount(); i++)
            {
                FixtureGroup2 group = show.GetSceneAt(i);
                if ((group != null) && (group.HasPulseAttribute(fixture)))
                    PlacePaletteInListView(group);
            }
        }

        // AlterPanel syncs Controls and lays out before the overlay is positioned against the new
        // panel locations.
        AlterPanel();
        ShowDetails();

        // The instructions show only when there is no fixture, and creating a group is disabled
        // while they do.
        label_Instructions.Visible = (fixture == null);
        NewPalette.Enabled = !label_Instructions.Visible;
        this.ResumeLayout();
    }

    #endregion


    /// <summary>
    /// Places the panels, the chooser and the info panel one below the other.
    /// </summary>
    private void LayoutPanels()
    {
        // Stacking starts one pixel below the button row, shifted by the offset: a button height
        // of 38 with m_topLeft at -50 gives -11.
        int iter = m_topLeft + NewPalette.Height + 1;

        bool foundMostSel = false;

        foreach (ToolbarPanel panel in this.listOfPalettes)
        {
            iter = PlaceControl(panel, iter);

            // A key match takes priority. The chooser is used only when no key is set, so at most
            // one panel is expanded with one of the two.
            if (panel.GetSource().GetLevel() == m_mostSelPaletteKey)
            {
                onScreenChooser.Hide();
                iter = PlaceControl(infoPanel, iter);
                this.Controls.Add(infoPanel);
                infoPanel.SetSelection(panel.GetSource());
                infoPanel.Show();
                // Adds a 2-pixel gap below the expanded detail before the next panel.
                iter += 2;
                foundMostSel = true;
            }
            else if (panel.GetSource() == onScreenChooser.GetSource() && m_mostSelPaletteKey < 0)
            {
                infoPanel.Hide();
                iter = PlaceControl(onScreenChooser, iter);
                this.Controls.Add(onScreenChooser);
                onScreenChooser.Show();
                iter += 2;
                foundMostSel = true;
            }
        }
        // If no panel matched, both detail panels are hidden so stale ones do not stay on screen.
        if (!foundMostSel)
        {
            onScreenChooser.Hide();
            infoPanel.Hide();
        }
        UpdateScrollBar();
    }

    /// <summary>
    /// This makes sure that exactly the listed panels are present.
    /// </summary>
    private void AlterPanel()
    {
        // After RemoveAt the next control moves into slot i, so i is stepped back to avoid
        // skipping it.
        for (int i = 0; i < this.Controls.Count; i++)
        {
            Control control = this.Controls[i];
            if (control is ToolbarPanel && !listOfPalettes.Contains(control))
            {
                this.Controls.RemoveAt(i);
                i--;
            }
        }
        foreach (ToolbarPanel panel in listOfPalettes)
        {
            if (!this.Controls.Contains(panel))
            {
                // Only panels new to the form are sized and added, so reused panels keep their
                // state.
                panel.Size = new Size(500, 50);
                this.Controls.Add(panel);
            }
        }
        LayoutPanels();
    }

    /// <summary>
    /// Activates the vscroll_PaletteContents when needed.
    /// </summary>
    private void UpdateScrollBar()
    {
        // Does nothing until the button row exists, because the computation below starts from it.
        if (this.NewPalette != null)
        {
            // The lowest placed panel's bottom minus the offset gives the content height checked
            // against the client height.
            int contentBottom = this.NewPalette.Bottom + this.m_topLeft;
            foreach (ToolbarPanel panel in this.listOfPalettes)
            {
                contentBottom = Math.Max(contentBottom, panel.Bottom);
            }
            if (this.infoPanel != null && this.infoPanel.Visible)
                contentBottom = Math.Max(contentBottom, this.infoPanel.Bottom);
            if (this.onScreenChooser != null && this.onScreenChooser.Visible)
                contentBottom = Math.Max(contentBottom, this.onScreenChooser.Bottom);
            if ((contentBottom - this.m_topLeft) > GetClientSize().Height)
            {
                this.vscroll_PaletteContents.Visible = true;
                // Adding LargeChange lets the thumb reach the overflow. For example, content 800
                // high in a 590 client gives a Maximum of 260.
                this.vscroll_PaletteContents.Maximum =
                    contentBottom - this.m_topLeft - GetClientSize().Height
                    + this.vscroll_PaletteContents.LargeChange;
                return;
            }
            // When everything fits, the offset goes back to 0; panels already placed move only at
            // the next layout.
            this.vscroll_PaletteContents.Visible = false;
            this.m_topLeft = 0;
        }
    }

    public void SelectMostSelected()
    {
        // Uses the cached fixture field, which Stop and the constructor fill from the project.
        SelectFixture(mostSelectedFixture);
    }

    public void SelectFixture(Fixture fixture)
    {
        // The chooser source and the key are captured before the fixture changes, because the
        // rules below compare against them.
        FixtureGroup2 current = onScreenChooser.GetSource();
        double previousKey = m_mostSelPaletteKey;
        mostSelectedFixture = fixture;

        if (mostSelectedFixture != null)
        {
            // A key is kept only if its scene still applies to the new fixture; otherwise both the
            // key and the chooser source are cleared.
            if (previousKey >= 0d)
            {
                FixtureGroup2 scene = AppController.ActiveProject().GetScene(previousKey);
                if (scene != null && scene.HasPulseAttribute(mostSelectedFixture))
                {
                    m_mostSelPaletteKey = previousKey;
                    onScreenChooser.SetSource(current);
                }
                else
                {
                    m_mostSelPaletteKey = -1d;
                    onScreenChooser.SetSource(null);
                }
            }
            else if (current != null && current.HasPulseAttribute(mostSelectedFixture))
            {
                m_mostSelPaletteKey = -1d;
                onScreenChooser.SetSource(current);
            }
            else
            {
                // The key is already negative on this path, so only the source is cleared.
                onScreenChooser.SetSource(null);
            }
        }
        else
        {
            // No fixture clears every expansion.
            m_mostSelPaletteKey = -1d;
            onScreenChooser.SetSource(null);
        }

        // The state above is updated on the calling thread; only the rebuild is marshalled to the
        // UI thread.
        if (this.InvokeRequired)
        {
            this.BeginInvoke(this.refreshFixtureDelegate, new object[] { fixture });
            return;
        }
        RefreshFixtureInternal(fixture);
    }

    /// <summary>
    /// Adds a panel for the group, reusing one that is already shown.
    /// </summary>
    private void PlacePaletteInListView(FixtureGroup2 group)
    {
        // With the filter on, Chase groups get no panel.
        if (PlayList.GetActiveState() && group.Mode == EffectMode.Chase)
            return;

        // A panel already on the form for the same group is reused with its subscriptions, instead
        // of a duplicate being created.
        foreach (Control control in this.Controls)
        {
            ToolbarPanel existing = control as ToolbarPanel;
            if (existing != null && existing.GetSource() == group)
            {
                listOfPalettes.Add(existing);
                return;
            }
        }

        ToolbarPanel panel = new ToolbarPanel();
        panel.SetSource(group);
        listOfPalettes.Add(panel);
        panel.Size = new Size(500, 50);
        // Remove and show requests both select the panel, toggle and details requests both run the
        // coverage check, and a click request asks to delete.
        panel.SubscribeRemoveRequested(new EventHandler(this.OnPanelSelected));
        panel.SubscribeEditRequested(new EventHandler(this.OnPanelEditRequested));
        panel.SubscribeShowRequested(new EventHandler(this.OnPanelSelected));
        panel.SubscribeToggledOn(new EventHandler(this.OnPanelToggled));
        panel.SubscribeDetailsRequested(new EventHandler(this.OnPanelToggled));
        panel.SubscribeClickRequested(new EventHandler(this.OnDeletePanel));
    }

    private void OnPanelEditRequested(object sender, EventArgs e)
    {
        ToolbarPanel panel = (ToolbarPanel)sender;
        // Editing expands the panel with infoPanel by keying on its group's level.
        m_mostSelPaletteKey = panel.GetSource().GetLevel();
        RefreshLayout();
        ShowDetails(panel.GetSource());
        CheckGroupCoverage(panel);
    }

    private void OnDeletePanel(object sender, EventArgs e)
    {
        double key = ((ToolbarPanel)sender).GetSource().GetLevel();
        MessageDialog.MessageResult result = MessageDialog.ShowMessage(StringDecoder.DecryptString(-580223203), StringDecoder.DecryptString(-580223449), StringDecoder.DecryptString(-580160441), StringDecoder.DecryptString(-580161352), string.Empty);
        // Only a Yes answer removes the scene; any other answer leaves everything as it is.
        if (result == MessageDialog.MessageResult.Yes)
        {
            AppController.ActiveProject().RemoveScene(key, true);
            // Checked before Stop, because the rebuild can reassign overlayPanel through
            // FindActivePanel.
            bool wasOverlaid = (ToolbarPanel)sender == overlayPanel;
            Stop();
            if (wasOverlaid && overlayForm != null && overlayForm.Visible)
            {
                overlayForm.Hide();
            }
        }
    }

    private void OnPanelSelected(object sender, EventArgs e)
    {
        // Clearing the key hands the expansion to the chooser, which is given the current fixture
        // and the panel's group.
        m_mostSelPaletteKey = -1d;
        onScreenChooser.SetFixture(mostSelectedFixture);
        onScreenChooser.SetSource(((ToolbarPanel)sender).GetSource());
        RefreshLayout();
        ShowDetails();
        CheckGroupCoverage((ToolbarPanel)sender);
    }

    private void OnPanelToggled(object sender, EventArgs e)
    {
        CheckGroupCoverage((ToolbarPanel)sender);
    }

    private int PlaceControl(UserControl control, int top)
    {
        control.Left = 0;
        control.Top = top;
        // Returns the next free top, one pixel below the control.
        return control.Bottom + 1;
    }

    protected override void SetClientSizeCore(int width, int height)
    {
        // The requested width is ignored, so resizing only changes the height.
        base.SetClientSizeCore(k_defaultWindowWidth, height);
    }


    override protected void OnResize(System.EventArgs e)
    {
        if (this.label_Instructions != null)
        {
            // Keeps the instructions label centred horizontally in the client area.
            this.label_Instructions.Left = this.GetClientSize().Width / 2 - this.label_Instructions.Width / 2;
        }

        this.UpdateScrollBar();

        base.OnResize(e);
    }


    /// <summary>
    /// Creates a dialog box and pops it up for a new group.
    /// </summary>
    private void OnCreateNewPalette(object sender, EventArgs args)
    {
        // A group can be created only when the project has fixtures; otherwise a message and a
        // status text are shown instead.
        if (AppController.ActiveProject().RootGroup.fixtureCount > 0)
        {
            // The new group takes the project's next scene number and starts in Basic mode.
            FixtureGroup2 createme = new FixtureGroup2(AppController.ActiveProject().GetNextSceneNumber(), string.Empty, EffectMode.Basic, StringDecoder.DecryptString(-580144501),
                StringDecoder.DecryptString(-580144481), string.Empty);

            FixtureEditDialog palEdit = new FixtureEditDialog();
            palEdit.SetParentForm(FormManager.GetMainWindow());
            palEdit.SetCue(createme);
            palEdit.parentView = this;
            // The dialog is shown without blocking, and its result is handled when it closes.
            palEdit.FormClosed += new FormClosedEventHandler(OnNewPaletteReady);
            palEdit.Show();
        }
        else
        {
            MessageDialog.ShowMessage(StringDecoder.DecryptString(-580223429), StringDecoder.DecryptString(-580223492), StringDecoder.DecryptString(-580161441), string.Empty, string.Empty);
            FormManager.GetMainWindow().SetStatus(StringDecoder.DecryptString(-580223599), StringDecoder.DecryptString(-580164307));
        }
    }//OnCreateNewPalette()


    private void OnNewPaletteReady(object sender, FormClosedEventArgs e)
    {
        FixtureEditDialog gPal = sender as FixtureEditDialog;
        if (gPal == null)
            return;

        // Only an OK result adds the group and initialises it; any other close discards it.
        if (gPal.DialogResult == DialogResult.OK)
        {
            AppController.ActiveProject().AddScene(gPal.GetCue());
            InitializeFixture(gPal.GetCue());
        }
    }//OnNewPaletteReady()


    public void InitializeFixture(FixtureGroup2 group)
    {
        // Make sure all fixtures take part in the group.
        foreach (FixtureItem item in AppController.ActiveProject().RootGroup)
        {
            // Gives every fixture in the root group a shape in the group.
            group.CreateShape(item.Fixture);
        }

        // Applies the value 2 to the attribute whose name is built around the group's level, in
        // the default category.
        string name = StringDecoder.DecryptString(-580177851) + group.GetLevel() + StringDecoder.DecryptString(-580224319);
        FixtureAttribApplier.ApplyNamedAttribWithValue(2f, name, AppController.ActiveProject().GetOverrideState(), AttributeKeys.GetDefaultCategory());
        // Reselecting rebuilds the list, so the new group appears if it applies to the fixture.
        this.SelectFixture(AppController.ActiveProject().RootGroup.mostSelFixture);
    }

    /// <summary>
    /// Offers to add the fixtures that the group does not cover yet.
    /// </summary>
    private void CheckGroupCoverage(ToolbarPanel panel)
    {
        // Skipped for the same panel as last time and for groups whose IsVisible was cleared by an
        // earlier Ignore.
        if (panel != lastCheckedPanel && panel.GetSource().IsVisible)
        {
            bool allCovered = true;
            // Stops at the first fixture the group does not cover.
            foreach (FixtureItem item in AppController.ActiveProject().RootGroup)
            {
                if (!panel.GetSource().HasPulseAttribute(item.Fixture))
                {
                    allCovered = false;
                    break;
                }
            }

            if (!allCovered)
            {
                // Yes adds the missing fixtures, Ignore clears IsVisible so this group is not
                // asked about again, and any other answer changes nothing.
                MessageDialog.MessageResult result = MessageDialog.ShowMessage(StringDecoder.DecryptString(-580223564), StringDecoder.DecryptString(-580140214), StringDecoder.DecryptString(-580158109), StringDecoder.DecryptString(-580158103), StringDecoder.DecryptString(-580223701));
                if (result == MessageDialog.MessageResult.Yes)
                {
                    foreach (FixtureItem item in AppController.ActiveProject().RootGroup)
                    {
                        if (!panel.GetSource().HasPulseAttribute(item.Fixture))
                        {
                            // Each missing fixture gets a shape, and the panel's current state is
                            // applied to the matching attribute only when the fixture has one.
                            panel.GetSource().CreateShape(item.Fixture);
                            string name = StringDecoder.DecryptString(-580177851) + panel.GetSource().GetLevel() + StringDecoder.DecryptString(-580224319);
                            Channel channel = item.Fixture.GetAttrib(name);
                            if (channel != null)
                            {
                                FixtureAttribApplier.ApplyAttrib(channel, (int)panel.GetState(), panel.GetCellState());
                            }
                        }
                    }
                }
                else if (result == MessageDialog.MessageResult.Ignore)
                {
                    panel.GetSource().IsVisible = false;
                }
            }
            // Recorded even when the group covers every fixture, so the check is not repeated for
            // the same panel.
            lastCheckedPanel = panel;
        }
    }

    void OnUnitShowButtonClick(object caller, EventArgs e)
    {
        UnitShow.SetActiveState(!UnitShow.GetActiveState());
        m_lockedState = UnitShow.GetActiveState();
        // Sends 0 when locked and 1 otherwise, the same coding HandleHostMessage reads back.
        RaiseValueChanged(0, m_lockedState ? 0 : 1);
        ShowDetails();
    }// OnUnitShowButtonClick

    #endregion


    #region ScrollBar Stuff

    private void Paletteslist_Scroll(object sender, ScrollEventArgs e)
    {
        // The scroll value is positive, so negating it moves the content up by that amount.
        m_topLeft = -this.vscroll_PaletteContents.Value;
        this.RefreshLayout();
    }//Paletteslist_Scroll()


    /// <summary>
    /// Toggles the filter and stores it in the settings.
    /// </summary>
    void OnPlayListSwitchClicked(object caller, EventArgs e)
    {
        PlayList.SetActiveState(!PlayList.GetActiveState());
        // The new state is stored before the list is rebuilt under the new filter.
        SettingsStore.StoreSetting(filterSettingKey, PlayList.GetActiveState(), StoreScope.User, AccessLevel.User);
        this.Configure(true, false);
        this.SelectMostSelected();
    }//OnPlayListSwitchClicked()

    #endregion


    #region Overlay

    private void ShowDetails()
    {
        FixtureGroup2 group = null;
        // A set key wins over the chooser's source, matching the priority used in LayoutPanels.
        if (m_mostSelPaletteKey >= 0d)
        {
            group = AppController.ActiveProject().GetScene(m_mostSelPaletteKey);
        }
        else
        {
            group = onScreenChooser.GetSource();
        }
        ShowDetails(group);
    }

    private void ShowDetails(FixtureGroup2 group)
    {
        if (this.InvokeRequired)
        {
            this.BeginInvoke(this.showDetailsDelegate, new object[] { group });
            return;
        }
        ShowOverlayInternal(group);
    }

    private void ShowOverlayInternal(FixtureGroup2 group)
    {
        // A lock, or no group to show, hides the overlay instead.
        if (!m_lockedState && group != null)
        {
            if (overlayForm == null)
            {
                overlayForm = new FixtureOverlayForm();
                // Created once, as an MDI child of the main window.
                overlayForm.MdiParent = (Form)FormManager.GetMainWindow();
            }
            // Multi-select is on only for MultiFixture groups.
            overlayForm.SetMultiSelect(group.Mode == EffectMode.MultiFixture);
            overlayForm.SetPlan(group);
            overlayForm.SetSelectedGroup(AppController.ActiveProject().RootGroup);
            // FindActivePanel also moves the overlay next to the panel it finds.
            overlayPanel = FindActivePanel();
            overlayForm.Show();
            return;
        }
        if (overlayForm != null)
        {
            overlayForm.Hide();
        }
    }

    private ToolbarPanel FindActivePanel()
    {
        ToolbarPanel found = null;
        foreach (ToolbarPanel panel in listOfPalettes)
        {
            // && binds tighter than ||, so a panel matches on its key, or on the chooser's source
            // only when no key is set; the last match wins.
            if (panel.GetSource().GetLevel() == m_mostSelPaletteKey || panel.GetSource() == onScreenChooser.GetSource() && m_mostSelPaletteKey < 0d)
            {
                found = panel;
            }
        }
        if (found != null)
        {
            PositionOverlay(found);
        }
        return found;
    }

    private void PositionOverlay(ToolbarPanel panel)
    {
        if (this.InvokeRequired)
        {
            this.BeginInvoke(this.positionPopupDelegate, new object[] { panel });
            return;
        }
        PositionOverlayInternal(panel);
    }

    private void PositionOverlayInternal(ToolbarPanel panel)
    {
        // Nothing is moved without an overlay or a panel, while disposing, or before the window
        // handle exists.
        if (overlayForm != null && panel != null && !this.Disposing && this.IsHandleCreated)
        {
            Point screenPoint = this.PointToScreen(panel.Location);
            Point clientPoint = FormManager.GetMainWindow().PointToClient(screenPoint);
            // X is this form's right edge. Y is the panel's top converted from screen to
            // main-window client coordinates, less the MDI client's top and 2 pixels.
            overlayForm.Location = new Point(this.Right, clientPoint.Y - FormManager.GetMdiClient().Top - 2);
        }
    }

    protected override void OnMove(EventArgs e)
    {
        // Keeps the overlay aligned with its panel when this form moves; a null panel is ignored.
        PositionOverlay(overlayPanel);
        base.OnMove(e);
    }

    protected override void OnClosed(EventArgs e)
    {
        if (overlayForm != null)
        {
            // Closes the overlay together with this form so it does not outlive it.
            overlayForm.Close();
        }
        base.OnClosed(e);
    }

    #endregion


    public override void HandleHostMessage(object[] states)
    {
        // The first element must be a boxed int; 0 means locked.
        m_lockedState = (int)states[0] == 0;
        UnitShow.SetActiveState(m_lockedState);
    }
}
