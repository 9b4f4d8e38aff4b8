/*
 * Shows the project's fixtures as a horizontally scrolling strip of reused level cells beside a
 * tool column docked on the left. The constructor splits the fixtures into regular and generic
 * lists and builds only as many cells as the width needs. It also starts a 150 ms timer that turns
 * scroll-bar movement into a pixel offset and a starting list index. LayoutCells assigns fixtures
 * to cells from that index according to the two filter toggles, places the cells with group gaps
 * and resizes the scroll range. Toggle and display-mode changes go out through RaiseValueChanged,
 * and HandleHostMessage applies the same encoded values back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LimeLight.GUI;
using LimeLight;

/// <summary>
/// Window showing one level cell per fixture in a horizontally scrolling strip, with a tool column
/// on the left that filters regular and generic fixtures, cycles the cell labels and creates
/// groups.
/// </summary>
public sealed class FixtureStripForm : CustomFrameForm, IToggleable
{
    /// <summary>
    /// Handler list reached only through the two synchronized methods below, which lock on this
    /// instance.
    /// </summary>
    private EventHandler changed;
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddChanged(EventHandler b)
    {
        changed += b;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveChanged(EventHandler b)
    {
        changed -= b;
    }
    private EventHandler secondaryChanged;
    /// <summary>
    /// A Windows Forms timer, so Tick runs on the UI thread and can move the cells directly.
    /// </summary>
    private System.Windows.Forms.Timer scrollTimer = new System.Windows.Forms.Timer();
    /// <summary>
    /// Selects what each cell shows; the caption bar click cycles it and HandleHostMessage sets it.
    /// </summary>
    private LimeLight.GUI.__GenDispMode displayMode;
    /// <summary>
    /// Pixel shift of the first cell. A scroll value of 0 gives d = -6 and an offset of 6, which
    /// matches this starting value; larger values give offsets from 0 down to -50.
    /// </summary>
    private int cellOffset = 6;
    /// <summary>
    /// List position shown by the first cell, found as d / 51, so scroll values 0 to 56 give 0 and
    /// 57 gives 1.
    /// </summary>
    private int scrollIndex;
    /// <summary>
    /// Regular and generic fixtures in project order, filled once by BuildFixtureLists and read by
    /// LayoutCells and GetVisibleCount.
    /// </summary>
    private System.Collections.ArrayList fixtureList = new System.Collections.ArrayList();
    private System.Collections.ArrayList genericList = new System.Collections.ArrayList();
    /// <summary>
    /// Cell controls reused while scrolling; their count follows the window width, not the number
    /// of fixtures.
    /// </summary>
    private System.Collections.ArrayList cells;
    /// <summary>
    /// Starts true so the first timer tick lays out the cells even before any scroll happens.
    /// </summary>
    private bool scrollPending = true;

    public FixtureStripForm() : base(3)
    {
        InitializeComponent();
        this.Icon = ButtonPainter.GetResourceIcon(StringDecoder.DecryptString(-580136845));
        this.genericToggleBtn.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580136840)));
        this.fixtureToggleBtn.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580190077)));
        this.genericToggleBtn.SetImageLayout(ImageLabel.ImageLayout2.standard);
        this.fixtureToggleBtn.SetImageLayout(ImageLabel.ImageLayout2.standard);
        this.cells = new System.Collections.ArrayList();
        // The lists are filled before the cells are built because RebuildCells ends in
        // LayoutCells, which reads them.
        BuildFixtureLists();
        RebuildCells();
        // Runs after the layout so each cell already holds its fixture when its theme is chosen.
        RefreshStatus();
        FormManager.initialized = true;
        scrollTimer.Interval = 150;
        // Scroll events only set scrollPending, so at most one relayout happens every 150 ms
        // however fast the bar is dragged.
        scrollTimer.Tick += new EventHandler((object b, EventArgs c) => {
            if (scrollPending)
            {
                scrollPending = false;
                this.SuspendLayout();
                int d = horizontalScrollBar.Value - 6;
                // Worked example: a scroll value of 108 gives d = 102, so the offset is -(102 %
                // 51) = 0 and the first cell shows list entry 102 / 51 = 2.
                cellOffset = -d % GetCellWidth();
                scrollIndex = d / GetCellWidth();
                LayoutCells();
                this.ResumeLayout();
            }
        });
        scrollTimer.Start();
    }

    public LimeLight.GUI.__GenDispMode GetDisplayMode()
    {
        return displayMode;
    }
    /// <summary>
    /// Every cell reloads its attributes for the new mode; callers refresh the caption separately
    /// through UpdateDispModeCaption.
    /// </summary>
    public void SetDisplayMode(LimeLight.GUI.__GenDispMode b)
    {
        displayMode = b;
        foreach (FixtureChannelEditor c in cells)
        {
            c.ReloadAttributes();
        }
    }
        
    /// <summary>
    /// セル1つ分の余白を含む幅
    /// </summary>
    /// <returns>余白を含む長さ</returns>
    private int GetCellWidth()
    {
        return 51;
    }

    /// <summary>
    /// genericDisplay部分が使用できる横の長さ
    /// </summary>
    /// <returns>genericDisplay部分が使用できる横の長さ</returns>
    private int GetAvailableWidth()
    {
        // The tool panel is docked left, so its right edge marks where the strip starts.
        return GetClientSize().Width - toolPanel.Right;
    }

    private void RebuildCells()
    {
        SuspendLayout();

        // Cells beyond one spare are removed from the end, so the strip keeps between zero and one
        // extra cell beyond the visible width.
        while (cells.Count * GetCellWidth() > GetAvailableWidth() + GetCellWidth())
        {
            // For example, if the available width shrinks to 500 px, cells are removed until 10
            // remain, because 10 × 51 = 510 is within 500 + 51.
            Controls.Remove((System.Windows.Forms.Control)cells[cells.Count - 1]);
            cells.RemoveAt(cells.Count - 1);
        }

        int i = cells.Count;
        // New cells are added until they cover the available width; numbering continues from the
        // existing count so names stay unique.
        while (cells.Count * GetCellWidth() < GetAvailableWidth())
        {
            FixtureChannelEditor a = new FixtureChannelEditor();
            a.SetDisplayOptions(this);

            cells.Add(a);
            a.Name = StringDecoder.DecryptString(-580182740) + (i++);
            a.SetMeterFlag(true);
            Controls.Add(a);
        }

        // Heights are set here because LayoutCells only sets each cell's location.
        UpdateCellHeights();
        LayoutCells();

        ResumeLayout();
    }

    #region Location&&and size computation
    /// <summary>
    /// Total strip length in pixels: each cell is 51, each group gap is 18, and the leading 6 px
    /// margin is optional. For 10 cells and 1 gap this is 510 + 18 + 6 = 534.
    /// </summary>
    private int ComputeLength(int a, int b, bool c)
    {
        int p = a * GetCellWidth();
        p += b * 18;
        if (c) p += 6;
        return p;
    }

    private void UpdateScrollBar(int a, int b)
    {
        // The length always includes the 6 px leading margin so that the strip's last cell can be
        // scrolled fully into view.
        int length = ComputeLength(a, b, true);

        // The bar is enabled only when the content is wider than the view; otherwise its value is
        // reset to 0 so a stale offset does not survive.
        if (length > GetAvailableWidth())
        {
            horizontalScrollBar.Enabled = true;
            horizontalScrollBar.Minimum = 0;
            // With LargeChange set to the visible width, the highest value a user can reach is
            // Maximum - LargeChange + 1; for example, a length of 534 and a width of 300 give 235.
            horizontalScrollBar.Maximum = length;
            horizontalScrollBar.LargeChange = GetAvailableWidth();
            horizontalScrollBar.SmallChange = 1;
        }
        else
        {
            horizontalScrollBar.Enabled = false;
            // The value is about to be forced to 0, so the next tick must recompute the offset and
            // index from it.
            if (horizontalScrollBar.Value != 0)
                scrollPending = true;
            horizontalScrollBar.Value = 0;
        }
    }
    #endregion

    /// <summary>
    /// 器具リストの作成
    /// </summary>
    private void BuildFixtureLists()
    {
        // The project's fixtures are split once into the generic and regular lists; these lists
        // are not rebuilt later in this class.
        for (int i = 0; i < AppController.ActiveProject().FixtureCount(); i++)
        {
            LimeLight.LLDataStructure.Fixture f = AppController.ActiveProject().GetFixtureByIndex(i);
            if (f.IsGeneric)
            {
                genericList.Add(f);
                continue;
            }

            fixtureList.Add(f);
        }
    }

    /// <summary>
    /// Places every cell from scrollIndex onward, taking fixtures from whichever list the toggles
    /// select. Cells with no fixture are hidden but still placed.
    /// </summary>
    private void LayoutCells()
    {
        SuspendLayout();

        // index walks the selected list from the first scrolled position, count is the cell slot,
        // fixModCount counts only cells that received a fixture, and line counts the gaps
        // inserted.
        int index = scrollIndex;
        int count = 0;
        int fixModCount = 0;
        int line = 0;

        foreach (FixtureChannelEditor pFix in cells)
        {
            LimeLight.LLDataStructure.Fixture fixt = null;
            // With both toggles on, the full project order is used rather than the two split lists
            // joined together.
            if (fixtureToggleBtn.GetActiveState() && genericToggleBtn.GetActiveState())
            {
                if (index < AppController.ActiveProject().FixtureCount())
                    fixt = AppController.ActiveProject().GetFixtureByIndex(index);
            }
            else if (fixtureToggleBtn.GetActiveState())
            {
                if (index < fixtureList.Count)
                    fixt = (LimeLight.LLDataStructure.Fixture)fixtureList[index];
            }
            else if (genericToggleBtn.GetActiveState())
            {
                if (index < genericList.Count)
                    fixt = (LimeLight.LLDataStructure.Fixture)genericList[index];
            }

            // Each cell receives either its fixture or null on every pass, and the null case hides
            // it.
            pFix.SetFixture(fixt);
            if (fixt != null)
                pFix.Visible = true;
            else
                pFix.Visible = false;

            if (fixt != null)
                fixModCount++;


            int pad = 0;

            // Every sixth fixture counted from the scrolled start gets an extra 18 px gap before
            // it. The very first cell of an unscrolled strip never gets one.
            if (count != 0 || scrollIndex != 0)
            {
                // With scrollIndex 0, the seventh fixture has fixModCount 7, so (7 + 0 - 1) % 6 ==
                // 0 and it gets the gap; with scrollIndex 3, the fourth fixture qualifies because
                // 4 + 3 - 1 = 6.
                if ((fixModCount + scrollIndex - 1) % 6 == 0)
                {
                    pad = 18;
                    line++;
                }
            }

            if (count == 0)
            {
                // cellOffset slides the whole strip by less than one cell width, and all later
                // cells follow from this position.
                pFix.Location = new System.Drawing.Point(toolPanel.Right + cellOffset + pad, 6);
            }
            else
            {
                FixtureChannelEditor pPrevFix = (FixtureChannelEditor)cells[count - 1];
                // Each later cell starts 3 px after the previous cell's right edge, so a gap
                // shifts every cell after it.
                System.Drawing.Point p = new System.Drawing.Point(pPrevFix.Right + 3 + pad, 6);
                pFix.Location = p;
            }
            count++;
            index++;
        }

        // The scroll range uses the total count for the current filter and only the gaps counted
        // among the cells that are placed.
        UpdateScrollBar(GetVisibleCount(), line);
        ResumeLayout();
    }

    private delegate void InvokeRebuildHandler();
    /// <summary>
    /// Project changes may arrive on another thread, so the refresh is marshalled to the UI thread
    /// with a blocking Invoke.
    /// </summary>
    public void RefreshStatusThreadSafe()
    {
        if (InvokeRequired)
        {
            InvokeRebuildHandler d = new InvokeRebuildHandler(RefreshStatus);
            Invoke(d);
        }
        else
            RefreshStatus();
    }

    /// <summary>
    /// Only changes themes; fixtures are not reassigned here, so the result reflects whatever
    /// LayoutCells placed last.
    /// </summary>
    private void RefreshStatus()
    {
        foreach (FixtureChannelEditor pFix in cells)
        {
            // A cell is drawn inactive when it has no fixture or when its fixture id is not found
            // in pfz.
            if (pFix.GetFixture() == null || AppController.ActiveProject().RootGroup.getFixture(pFix.GetFixture().FixtureId) == null)
                pFix.SetTheme(FaderControl.ColorScheme.inactive);
            else
                pFix.SetTheme(FaderControl.ColorScheme.active);
        }

    }

    /// <summary>
    /// Uses the same toggle order as LayoutCells, so the scroll range is computed from the list the
    /// cells actually read.
    /// </summary>
    private int GetVisibleCount()
    {
        if (fixtureToggleBtn.GetActiveState() && genericToggleBtn.GetActiveState())
        {
            return AppController.ActiveProject().FixtureCount();
        }
        else if (fixtureToggleBtn.GetActiveState())
        {
            return fixtureList.Count;
        }
        else if (genericToggleBtn.GetActiveState())
        {
            return genericList.Count;
        }

        // When both toggles are off, nothing is listed, so every cell is hidden.
        return 0;
    }

    #region セルの高さを初期化
    private void UpdateCellHeights()
    {
        SuspendLayout();

        foreach (FixtureChannelEditor pFix in cells)
        {
            // Cells fill the height that is left after a 6 px margin above and below and the
            // scroll bar.
            pFix.Height = GetClientSize().Height - 6 - 6 - horizontalScrollBar.Height;
        }

        ResumeLayout();
    }
    #endregion
    private void OnFormLoad(object b, EventArgs c)
    {
        return;
    }

    private void OnFormResize(object b, EventArgs c)
    {
        // Resize can fire while InitializeComponent is still running, before cells exists.
        if (cells != null)
        {
            // The bar starts at the tool column and fills the remaining width, and RebuildCells
            // then adds or removes cells for the new width.
            horizontalScrollBar.Left = toolPanel.Right;
            horizontalScrollBar.Width = GetClientSize().Width - horizontalScrollBar.Left;
            RebuildCells();
        }
    }

    private void NoOpHandlerA(object b, EventArgs c)
    {
    }

    private void NoOpHandlerB(object b, EventArgs c)
    {
        return;
    }

    private void NoOpHandlerC(object b, EventArgs c)
    {
        return;
    }

    private void OnGroupSetupMouseDown(object b, System.Windows.Forms.MouseEventArgs c)
    {
        // Resets the meter of every cell, hidden ones included, as soon as the button is pressed.
        foreach (FixtureChannelEditor pFix in cells)
        {
            pFix.ResetMeter();
        }
    }

    private void OnGenericToggleClick(object b, EventArgs c)
    {
        genericToggleBtn.SetActiveState(!genericToggleBtn.GetActiveState());
        // The value sent is 0 for on and 1 for off; HandleHostMessage reads it back with the same
        // encoding.
        RaiseValueChanged(0, genericToggleBtn.GetActiveState() ? 0 : 1);
        // scrollIndex is kept as it is, so positions past the end of the newly selected list
        // produce hidden cells.
        LayoutCells();
    }

    public void Configure(bool b, bool c)
    {
        // Both flags are ignored, and configuring only resyncs the cells.
        Start();
    }

    public void Start()
    {
        try
        {
            // A disposed cell ends the loop early, and the exception is logged with the disposed
            // object's name instead of being thrown.
            foreach (FixtureChannelEditor pFix in cells)
            {
                pFix.SyncFromAttribute();
            }
        }
        catch (ObjectDisposedException e)
        {
            AppController.LogNormal(this, StringDecoder.DecryptString(-580136949) + e.ObjectName);
        }
    }

    public void Stop()
    {
    }

    private void OnGroupCreateClick(object b, EventArgs c)
    {
        TextInputDialog s = new TextInputDialog(StringDecoder.DecryptString(-580136909), StringDecoder.DecryptString(-580167220), string.Empty, StringDecoder.DecryptString(-580185686), StringDecoder.DecryptString(-580161352), TextInputDialog.UnsetText);
        s.SetParentForm(FormManager.GetMainWindow());
        // The dialog's data object is the clone of pfz passed below; on OK it is renamed, given
        // the current level and added to the project.
        s.ShowCenteredOverParent(new TextInputDialog.ResultWithDataCallback((ActionArgs gs, string i, object j) => {
            if (gs == ActionArgs.ok)
            {
                LimeLight.LLDataStructure.fixtureGroup g = j as LimeLight.LLDataStructure.fixtureGroup;
                if (g != null)
                {
                    g.SetDisplayName(i);
                    // The next group number from the project is stored through SetLevel before the
                    // group is added.
                    g.SetLevel(AppController.ActiveProject().GetNextFixtureGroupNumber());
                    AppController.ActiveProject().AddFixtureGroup(g);
                }
            }
        }), string.Empty, AppController.ActiveProject().RootGroup.Clone());
        s.Focus();
    }

    /// <summary>
    /// data holds the generic toggle, the fixture toggle (0 means on for both) and the display mode
    /// as an int.
    /// </summary>
    public override void HandleHostMessage(object[] data)
    {
        // Each entry is unboxed as int, so data must hold at least three boxed ints; any other
        // type throws InvalidCastException.
        if ((int)data[0] == 0)
            genericToggleBtn.SetActiveState(true);
        else
            genericToggleBtn.SetActiveState(false);

        if ((int)data[1] == 0)
            fixtureToggleBtn.SetActiveState(true);
        else
            fixtureToggleBtn.SetActiveState(false);

        // The mode is set before LayoutCells so every cell reloads its attributes first.
        SetDisplayMode((LimeLight.GUI.__GenDispMode)(int)data[2]);
        LayoutCells();

        UpdateDispModeCaption();
    }

    /// <summary>
    /// フィクスチャチューズボタンの表示文字列を設定
    /// </summary>
    private void UpdateDispModeCaption()
    {
        // Modes other than these three leave the caption unchanged.
        switch (displayMode)
        {
            case LimeLight.GUI.__GenDispMode.FixtNumAndName:
                dispModeBar.SetCaption(StringDecoder.DecryptString(-580128548));
                break;
            case LimeLight.GUI.__GenDispMode.DMXAndName:
                dispModeBar.SetCaption(StringDecoder.DecryptString(-580128531));
                break;
            case LimeLight.GUI.__GenDispMode.JustName:
                dispModeBar.SetCaption(StringDecoder.DecryptString(-580128514));
                break;
        }
    }

    private ImageToggleButton groupSetupBtn;
    private System.Windows.Forms.HScrollBar horizontalScrollBar;
    private ImageToggleButton fixtureToggleBtn;
    private ImageToggleButton genericToggleBtn;
    private ImageToggleButton groupCreateBtn;
    private System.Windows.Forms.FlowLayoutPanel toolPanel;
    private CaptionBar dispModeBar;
    public override string GetName()
    {
        return StringDecoder.DecryptString(-580134976);
    }
    private System.ComponentModel.IContainer components = null;
    protected override void Dispose(bool b)
    {
        if (b && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(b);
    }
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager d = new System.ComponentModel.ComponentResourceManager(typeof(FixtureStripForm));
        this.groupSetupBtn = new ImageToggleButton();
        this.horizontalScrollBar = new System.Windows.Forms.HScrollBar();
        this.fixtureToggleBtn = new ImageToggleButton();
        this.genericToggleBtn = new ImageToggleButton();
        this.groupCreateBtn = new ImageToggleButton();
        this.dispModeBar = new CaptionBar();
        this.toolPanel = new System.Windows.Forms.FlowLayoutPanel();
        this.toolPanel.SuspendLayout();
        this.SuspendLayout();
        //
        //groupSetupBtn
        //
        this.groupSetupBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.groupSetupBtn.BackColor = System.Drawing.Color.Transparent;
        this.groupSetupBtn.SetDisplayStyle(ImageToggleButton.DisplayStyle.none);
        groupSetupBtn.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 34));
        groupSetupBtn.SetFocusOnClick(true);
        groupSetupBtn.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580160540), 6.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        groupSetupBtn.ForeColor = System.Drawing.Color.Transparent;
        groupSetupBtn.SetSourceName(string.Empty);
        groupSetupBtn.SetTransparencyKey(System.Drawing.Color.Transparent);
        groupSetupBtn.Location = new System.Drawing.Point(1, 167);
        groupSetupBtn.Margin = new System.Windows.Forms.Padding(1, 0, 1, 1);
        groupSetupBtn.Name = StringDecoder.DecryptString(-580134946);
        groupSetupBtn.SetExternalToolTip(null);
        groupSetupBtn.Size = new System.Drawing.Size(30, 38);
        groupSetupBtn.TabIndex = 2;
        groupSetupBtn.Text = StringDecoder.DecryptString(-580134942);
        groupSetupBtn.MouseDown += new MouseEventHandler(OnGroupSetupMouseDown);
        //
        //horizontalScrollBar
        //
        this.horizontalScrollBar.Anchor = (((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
        this.horizontalScrollBar.Location = new System.Drawing.Point(39, 582);
        this.horizontalScrollBar.Name = StringDecoder.DecryptString(-580134924);
        this.horizontalScrollBar.Size = new System.Drawing.Size(164, 18);
        this.horizontalScrollBar.TabIndex = 3;
        this.horizontalScrollBar.Scroll += new ScrollEventHandler((object b, ScrollEventArgs c) => {
            scrollPending = true;
        });
        //
        //fixtureToggleBtn
        //
        this.fixtureToggleBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.fixtureToggleBtn.BackColor = System.Drawing.Color.Transparent;
        this.fixtureToggleBtn.SetDisplayStyle(ImageToggleButton.DisplayStyle.none);
        fixtureToggleBtn.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
        fixtureToggleBtn.SetFocusOnClick(true);
        fixtureToggleBtn.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580160540), 6.5F);
        fixtureToggleBtn.ForeColor = System.Drawing.Color.Transparent;
        fixtureToggleBtn.SetSourceName(string.Empty);
        fixtureToggleBtn.SetActiveState(true);
        fixtureToggleBtn.SetTransparencyKey(System.Drawing.Color.Transparent);
        fixtureToggleBtn.Location = new System.Drawing.Point(1, 95);
        fixtureToggleBtn.Margin = new System.Windows.Forms.Padding(1, 0, 1, 6);
        fixtureToggleBtn.Name = StringDecoder.DecryptString(-580134919);
        fixtureToggleBtn.SetExternalToolTip(null);
        fixtureToggleBtn.Size = new System.Drawing.Size(30, 30);
        fixtureToggleBtn.TabIndex = 4;
        fixtureToggleBtn.Text = StringDecoder.DecryptString(-580135031);
        fixtureToggleBtn.AddClickHandler(new EventHandler((object b, EventArgs c) => {
            fixtureToggleBtn.SetActiveState(!fixtureToggleBtn.GetActiveState());
            RaiseValueChanged(1, fixtureToggleBtn.GetActiveState() ? 0 : 1);
            LayoutCells();
        }));
        //
        //genericToggleBtn
        //
        this.genericToggleBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.genericToggleBtn.BackColor = System.Drawing.Color.Transparent;
        this.genericToggleBtn.SetDisplayStyle(ImageToggleButton.DisplayStyle.none);
        genericToggleBtn.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
        genericToggleBtn.SetFocusOnClick(true);
        genericToggleBtn.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580160540), 6.5F);
        genericToggleBtn.ForeColor = System.Drawing.Color.Transparent;
        genericToggleBtn.SetSourceName(string.Empty);
        genericToggleBtn.SetActiveState(true);
        genericToggleBtn.SetTransparencyKey(System.Drawing.Color.Transparent);
        genericToggleBtn.Location = new System.Drawing.Point(1, 64);
        genericToggleBtn.Margin = new System.Windows.Forms.Padding(1, 0, 1, 1);
        genericToggleBtn.Name = StringDecoder.DecryptString(-580134999);
        genericToggleBtn.SetExternalToolTip(null);
        genericToggleBtn.Size = new System.Drawing.Size(30, 30);
        genericToggleBtn.TabIndex = 5;
        genericToggleBtn.Text = StringDecoder.DecryptString(-580134983);
        genericToggleBtn.AddClickHandler(new EventHandler(OnGenericToggleClick));
        //
        //groupCreateBtn
        //
        this.groupCreateBtn.Anchor = (((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
        this.groupCreateBtn.BackColor = System.Drawing.Color.Transparent;
        this.groupCreateBtn.SetDisplayStyle(ImageToggleButton.DisplayStyle.none);
        groupCreateBtn.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
        groupCreateBtn.SetFocusOnClick(true);
        groupCreateBtn.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580160540), 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        groupCreateBtn.ForeColor = System.Drawing.Color.Transparent;
        groupCreateBtn.SetSourceName(string.Empty);
        groupCreateBtn.SetTransparencyKey(System.Drawing.Color.Transparent);
        groupCreateBtn.Location = new System.Drawing.Point(1, 131);
        groupCreateBtn.Margin = new System.Windows.Forms.Padding(1, 0, 1, 6);
        groupCreateBtn.Name = StringDecoder.DecryptString(-580135082);
        groupCreateBtn.SetExternalToolTip(null);
        groupCreateBtn.Size = new System.Drawing.Size(30, 30);
        groupCreateBtn.TabIndex = 6;
        groupCreateBtn.Text = StringDecoder.DecryptString(-580135079);
        groupCreateBtn.AddClickHandler(new EventHandler(OnGroupCreateClick));
        //
        //dispModeBar
        //
        this.dispModeBar.BackColor = System.Drawing.Color.Transparent;
        this.dispModeBar.SetDisplayStyle(ImageToggleButton.DisplayStyle.none);
        dispModeBar.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
        dispModeBar.SetFocusOnClick(true);
        dispModeBar.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580160540), 6.5F);
        dispModeBar.ForeColor = System.Drawing.Color.Transparent;
        dispModeBar.SetSourceName(string.Empty);
        dispModeBar.SetTransparencyKey(System.Drawing.Color.Transparent);
        dispModeBar.Location = new System.Drawing.Point(1, 1);
        dispModeBar.Margin = new System.Windows.Forms.Padding(1, 0, 1, 6);
        dispModeBar.Name = StringDecoder.DecryptString(-580128357);
        dispModeBar.SetExternalToolTip(null);
        dispModeBar.Size = new System.Drawing.Size(30, 57);
        dispModeBar.TabIndex = 7;
        dispModeBar.SetCaptionFontSize(6.5F);
        dispModeBar.SetBarHeight(27);
        dispModeBar.Text = StringDecoder.DecryptString(-580128343);
        dispModeBar.AddClickHandler(new EventHandler((object b, EventArgs c) => {
            int d = (int)displayMode + 1;
            if (d >= System.Enum.GetNames(typeof(LimeLight.GUI.__GenDispMode)).Length)
                d = 0;
            SetDisplayMode((LimeLight.GUI.__GenDispMode)d);
            RaiseValueChanged(2, (int)displayMode);
            UpdateDispModeCaption();
        }));
        //
        //toolPanel
        //
        this.toolPanel.AutoSize = true;
        this.toolPanel.BackColor = System.Drawing.SystemColors.ControlDark;
        this.toolPanel.Controls.Add(this.dispModeBar);
        this.toolPanel.Controls.Add(this.genericToggleBtn);
        this.toolPanel.Controls.Add(this.fixtureToggleBtn);
        this.toolPanel.Controls.Add(this.groupCreateBtn);
        this.toolPanel.Controls.Add(this.groupSetupBtn);
        this.toolPanel.Dock = System.Windows.Forms.DockStyle.Left;
        this.toolPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
        this.toolPanel.Location = new System.Drawing.Point(0, 0);
        this.toolPanel.Name = StringDecoder.DecryptString(-580128288);
        this.toolPanel.Padding = new System.Windows.Forms.Padding(0, 1, 0, 1);
        this.toolPanel.Size = new System.Drawing.Size(32, 603);
        this.toolPanel.TabIndex = 11;
        //
        //FixtureStripForm
        //
        SetBorderFlags(CustomFrameForm.BorderFlags.left);
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        SetClientSize(new System.Drawing.Size(1335, 603));
        this.Controls.Add(this.toolPanel);
        this.Controls.Add(this.horizontalScrollBar);
        this.DoubleBuffered = true;
        this.Name = StringDecoder.DecryptString(-580135063);
        this.Text = StringDecoder.DecryptString(-580135161);
        Load += new EventHandler(OnFormLoad);
        FormClosed += new FormClosedEventHandler((object e, FormClosedEventArgs f) => {
            FormManager.initialized = false;
        });
        Resize += new EventHandler(OnFormResize);
        this.toolPanel.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
