/*
 * Hosts a paged fixture view inside a custom-framed form, wrapping a FixtureDisplayState control
 * that OnFormLoad creates and places to the right of theFlowLayout. The display counts pages from
 * zero, while pageNavigator shows them from one. The scroll, page-changed and host-message paths
 * each convert between the two and report the page through RaiseValueChanged. Selection commands
 * walk every fixture of the active project and then call FixtureRefreshWorker.CheckFixtureChange.
 * Auto-page state lives in SettingsStore and is echoed to the button, the navigator step and the
 * display.
 */
#region Namespace Declarations

using System;
using System.Drawing;
using System.Windows.Forms;

using llFixture = LimeLight.LLDataStructure.Fixture;
#endregion

public sealed partial class FixturePageForm : CustomFrameForm
{
    #region Methods
    #region Public Methods
    public void ShowFixture(llFixture fixture)
    {
        fixtureDisplay.RemoveFixture(fixture);
    }

    /// <summary>
    /// Reloads the fixture list and then redraws, whereas ReloadPage only reloads the list. Both do
    /// nothing until OnFormLoad has created the display.
    /// </summary>
    public void RefreshPage()
    {
        if (fixtureDisplay != null)
        {
            fixtureDisplay.RefreshFixtures();
            fixtureDisplay.RefreshView();
        }
    }

    public void ReloadPage()
    {
        if (fixtureDisplay != null)
        {
            fixtureDisplay.RefreshFixtures();
        }
    }

    /// <summary>
    /// Returns null if the display has not been created yet, so callers must check.
    /// </summary>
    public DisplayGroup GetPageData()
    {
        if (fixtureDisplay != null)
        {
            return fixtureDisplay.GetCurrentPageList();
        }
        return null;
    }

    public FixtureDisplayState GetPageView()
    {
        return fixtureDisplay;
    }

    /// <summary>
    /// Falls back to 1 when no display exists; otherwise it returns the display's own zero-based
    /// page.
    /// </summary>
    public int GetCurrentPage()
    {
        if (fixtureDisplay != null)
        {
            return fixtureDisplay.GetCurrentPage();
        }
        return 1;
    }

    public void SetCurrentPage(int page)
    {
        if (fixtureDisplay != null)
        {
            fixtureDisplay.SetCurrentPage(page);
        }
    }

    public LimeLight.GUI.fixtureDisplay.__FixtDispLayout GetDisplayLayout()
    {
        return fixtureDisplay.GetLayout();
    }

    public void RefreshDisplayState()
    {
        fixtureDisplay.UpdateStatusDisplays();
        fixtureDisplay.RecalculateCanvas();
    }

    /// <summary>
    /// args[0] is taken as a zero-based page index, and a null value is replaced with 0 in the
    /// caller's array. The navigator is then set one higher, so a host value of 2 shows as page 3.
    /// </summary>
    public override void HandleHostMessage(object[] args)
    {
        if (args[0] == null)
        {
            args[0] = 0;
        }
        if (fixtureDisplay != null)
        {
            fixtureDisplay.SetCurrentPage((int)args[0]);
        }
        pageNavigator.SetValue((int)args[0] + 1);
    }

    public bool IsAutoPageEnabled()
    {
        return fixtureDisplay.AutoPageActive;
    }

    public void SetAutoPageEnabled(bool enabled)
    {
        fixtureDisplay.AutoPageActive = enabled;
    }

    public float GetPageZoom()
    {
        return fixtureDisplay.GetZoom();
    }

    /// <summary>
    /// Hands the list to the display's thread-safe redraw rather than drawing here.
    /// </summary>
    public void LoadFixtures(System.Collections.ArrayList fixtures)
    {
        fixtureDisplay.RedrawFixturesThreadSafe(fixtures);
    }

    #endregion Public Methods
    #region Private Methods

    /// <summary>
    /// Changes tagged with AccessLevel.Gui are skipped, so the write made in ToggleAutoPage does
    /// not come back through here. Other changes are read back as a Show-scoped bool that defaults
    /// to false.
    /// </summary>
    private void OnSettingChanged(FilterEventArgs e)
    {
        if (e.target != AccessLevel.Gui && e.Matches(StringDecoder.DecryptString(-580127971)))
        {
            ApplyAutoPage(SettingsStore.GetBool(StringDecoder.DecryptString(-580127971), false, StoreScope.Show));
            fixtureDisplay.RefreshView();
        }
    }

    /// <summary>
    /// When enabled, the navigator step is set to 0, so it no longer steps pages by hand; when
    /// disabled, the step is 1. The display flag is set only if the display exists.
    /// </summary>
    private void ApplyAutoPage(bool enabled)
    {
        autoPageButton.SetActiveState(enabled);
        if (enabled)
        {
            autoPageButton.Text = StringDecoder.DecryptString(-580128484);
            pageNavigator.SetStepSize(0F);
        }
        else
        {
            autoPageButton.Text = StringDecoder.DecryptString(-580128250);
            pageNavigator.SetStepSize(1F);
        }
        if (fixtureDisplay != null)
        {
            fixtureDisplay.AutoPageActive = enabled;
        }
    }

    /// <summary>
    /// Fills the client area to the right of theFlowLayout, leaving a 1-pixel gap. For example,
    /// with the flow layout's Right at 120 and a client width of 800, the display gets Left 121 and
    /// Width 679. With no flow layout it starts at 0.
    /// </summary>
    private void LayoutFixtureDisplay()
    {
        if (fixtureDisplay == null)
            return;

        this.SuspendLayout();
        fixtureDisplay.Left = theFlowLayout == null ? 0 : theFlowLayout.Right + 1;
        fixtureDisplay.Top = 0;
        fixtureDisplay.Width = GetClientSize().Width - (theFlowLayout == null ? 0 : theFlowLayout.Right + 1);
        fixtureDisplay.Height = GetClientSize().Height;
        this.ResumeLayout();
    }

    /// <summary>
    /// A display mode not listed in the switch leaves the caption unchanged.
    /// </summary>
    private void UpdateDisplayModeCaption()
    {
        switch (fixtureDisplay.GetDisplayMode())
        {
            case LimeLight.GUI.__GenDispMode.FixtNumAndName:
                displayModeButton.SetCaption(StringDecoder.DecryptString(-580128548));
                break;
            case LimeLight.GUI.__GenDispMode.DMXAndName:
                displayModeButton.SetCaption(StringDecoder.DecryptString(-580128531));
                break;
            case LimeLight.GUI.__GenDispMode.JustName:
                displayModeButton.SetCaption(StringDecoder.DecryptString(-580128514));
                break;
        }
    }

    #endregion Private Methods
    #endregion Methods

    #region Eventhandlers
    protected override void OnGotFocus(EventArgs e)
    {
        base.OnGotFocus(e);
        // Pushes the form behind its siblings whenever it gains focus.
        this.SendToBack();
    }

    private void OnFormLoad(object sender, EventArgs e)
    {
        // Drops any earlier display control, so a repeated load does not stack two of them.
        if (fixtureDisplay != null)
            this.Controls.Remove(fixtureDisplay);

        fixtureDisplay = new FixtureDisplayState();
        LayoutFixtureDisplay();
        fixtureDisplay.BorderStyle = BorderStyle.FixedSingle;
        fixtureDisplay.AddPageChangedHandler(new EventHandler(OnDisplayPageChanged));
        // The navigator is one-based, so its value minus one becomes the display's starting page.
        fixtureDisplay.SetCurrentPage((int)pageNavigator.GetValue() - 1);
        this.Controls.Add(fixtureDisplay);
    }

    private void OnFormResize(object sender, EventArgs e)
    {
        LayoutFixtureDisplay();
    }

    /// <summary>
    /// Runs when the display changes page on its own. It moves the navigator to match and reports
    /// the zero-based page at index 0.
    /// </summary>
    private void OnDisplayPageChanged(object sender, EventArgs e)
    {
        pageNavigator.SetValue(fixtureDisplay.GetCurrentPage() + 1);
        RaiseValueChanged(0, fixtureDisplay.GetCurrentPage());
        UpdateDisplayModeCaption();
    }

    private void OnPageScroll(object sender, ScrollEventArgs e)
    {
        if (fixtureDisplay == null)
            fixtureDisplay = new FixtureDisplayState();

        // Unless exactly Ctrl is held, scrolling to another page clears the whole selection first.
        if (Control.ModifierKeys != Keys.Control)
            DeselectAll(this, e);

        fixtureDisplay.SetCurrentPage((int)pageNavigator.GetValue() - 1);
        RaiseValueChanged(0, fixtureDisplay.GetCurrentPage());
        UpdateDisplayModeCaption();
    }

    /// <summary>
    /// Selects every displayed fixture on the current page. Only the last one found gets
    /// SelectMost, and if none match, only the refresh steps run.
    /// </summary>
    private void SelectAllOnPage(object sender, EventArgs e)
    {
        llFixture lastFixture = null;
        for (int i = 0; i < AppController.ActiveProject().FixtureCount(); i++)
        {
            llFixture fixture = AppController.ActiveProject().GetFixtureByIndex(i);
            if (fixture.disp != null && fixture.Page == fixtureDisplay.GetCurrentPage())
            {
                fixture.Select();
                lastFixture = fixture;
            }
        }
        if (lastFixture != null)
            lastFixture.SelectMost();

        if (fixtureDisplay != null)
            fixtureDisplay.RefreshView();

        FixtureRefreshWorker.CheckFixtureChange();
    }

    /// <summary>
    /// Clears the selection across the whole project, not just the current page.
    /// </summary>
    private void DeselectAll(object sender, EventArgs e)
    {
        for (int i = 0; i < AppController.ActiveProject().FixtureCount(); i++)
        {
            llFixture fixture = AppController.ActiveProject().GetFixtureByIndex(i);
            fixture.Deselect();
        }

        if (fixtureDisplay != null)
            fixtureDisplay.RefreshView();

        FixtureRefreshWorker.CheckFixtureChange();
    }

    /// <summary>
    /// The parity test uses the fixture's index in the whole project, not its position on the page.
    /// For example, when the flag becomes true, fixtures 1, 3 and 5 are picked if they are on this
    /// page. Each call flips the flag, so the two halves alternate.
    /// </summary>
    private void SelectAlternate(object sender, EventArgs e)
    {
        DeselectAll(sender, e);
        _outputSelectedCannel = !_outputSelectedCannel;

        llFixture lastFixture = null;
        for (int i = 0; i < AppController.ActiveProject().FixtureCount(); i++)
        {
            llFixture fixture = AppController.ActiveProject().GetFixtureByIndex(i);
            if (fixture.disp != null && fixture.Page == fixtureDisplay.GetCurrentPage())
            {
                // && binds tighter than ||, so this reads as odd index with the flag set, or even
                // index with it clear.
                if (i % 2 == 1 && _outputSelectedCannel || i % 2 == 0 && !_outputSelectedCannel)
                {
                    fixture.Select();
                    lastFixture = fixture;
                }
            }
        }
        if (lastFixture != null)
            lastFixture.SelectMost();

        if (fixtureDisplay != null)
            fixtureDisplay.RefreshView();

        FixtureRefreshWorker.CheckFixtureChange();

        // The text and image follow the flag's new value.
        alternateSelectButton.Text = _outputSelectedCannel ? StringDecoder.DecryptString(-580128317) : StringDecoder.DecryptString(-580128466);
        alternateSelectButton.SetImage(ButtonPainter.GetResourceImage(_outputSelectedCannel ? StringDecoder.DecryptString(-580127879) : StringDecoder.DecryptString(-580128566)));
    }

    /// <summary>
    /// Flips the button's state; an inactive button means Toggle selection and an active one means
    /// HoldCtrl.
    /// </summary>
    private void selectionModeChange(object sender, System.EventArgs e)
    {
        bool holdCtrl = !selectionModeButton.GetActiveState();
        selectionModeButton.SetActiveState(holdCtrl);

        if (holdCtrl == false)
        {
            AppController.ActiveProject().SetSelectionMode(ShowData.SelectionMode.Toggle);
        }
        else
        {
            AppController.ActiveProject().SetSelectionMode(ShowData.SelectionMode.HoldCtrl);
        }
    }

    private void ToggleAutoPage(object sender, EventArgs e)
    {
        autoPageButton.SetActiveState(!autoPageButton.GetActiveState());
        // Stored with AccessLevel.Gui, so OnSettingChanged ignores this write, and ApplyAutoPage
        // is called directly instead.
        SettingsStore.StoreSetting(StringDecoder.DecryptString(-580127971), autoPageButton.GetActiveState(), StoreScope.Show, AccessLevel.Gui);
        ApplyAutoPage(autoPageButton.GetActiveState());

        if (autoPageButton.GetActiveState())
            fixtureDisplay.SetCurrentPage(-1);

        fixtureDisplay.RefreshView();
        UpdateDisplayModeCaption();
    }

    /// <summary>
    /// Steps to the next mode and wraps to 0 past the last enum name. With three modes, 2 becomes
    /// 0. This relies on the enum values running from 0 without gaps.
    /// </summary>
    private void CycleDisplayMode(object sender, EventArgs e)
    {
        int mode = (int)fixtureDisplay.GetDisplayMode() + 1;
        if (mode >= Enum.GetNames(typeof(LimeLight.GUI.__GenDispMode)).Length)
            mode = 0;

        fixtureDisplay.SetDisplayMode((LimeLight.GUI.__GenDispMode)mode);
        UpdateDisplayModeCaption();
    }

    private void ShowLayoutMenu(object sender, EventArgs e)
    {
        // Opens the display's menu at x 0, level with the top of the layout menu button.
        fixtureDisplay.ShowContextMenu(new Point(0, layoutMenuButton.Top));
    }
    #endregion
}
