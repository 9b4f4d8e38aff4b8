/*
 * Base form for control surfaces that lets one DeviceControl at a time be selected and tied to the
 * page shown in a page navigator. A 600 ms timer calls Update on every registered IChannelControl
 * listener. Selection changes are pushed to the same listeners, reported through RaiseValueChanged
 * and followed by an autosave. Host messages carry a zero-based page index and, optionally, a
 * control name. The page is applied to the navigator and OnPageChanged, and a named control is
 * looked up across the project's control groups and selected. Subclasses override the virtual
 * hooks, whose base versions do nothing or return false.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using LimeLight.LLDataStructure;

public class ControlSurfaceBase : CustomFrameForm
{
    /// <summary>
    /// Each tick calls Update on every entry in Listeners; Dispose stops it, removes the handler
    /// and disposes it.
    /// </summary>
    protected Timer RefreshTimer;
    /// <summary>
    /// These listeners get the periodic Update calls and also a SetSubPage call whenever the
    /// selection changes, with null when nothing is selected.
    /// </summary>
    protected List<IChannelControl> Listeners = new List<IChannelControl>();
    /// <summary>
    /// Holds the currently tied control, or null. SelectControl detaches the old control before it
    /// stores a new one.
    /// </summary>
    protected DeviceControl SelectedControl;
    /// <summary>
    /// Its active state mirrors whether a control is selected: true after a selection, false after
    /// clearing.
    /// </summary>
    protected ImageToggleButton InfoLabel;
    protected PageNavigator Pager;

    public ControlSurfaceBase()
    {
        Init_PageBase();
    }

    public ControlSurfaceBase(int windowNumber)
        :base(windowNumber)
    {
        Init_PageBase();
    }

    private void Init_PageBase()
    {
        SelectedControl = null;

        Init_fixtureStatusTimer();
        Init_contolPageButton();
        Init_PageingControl();
    }

    private void Init_PageingControl()
    {
        // Runs from page 1 to at most 20 in steps of 1. SelectControl reads its value to put a
        // newly selected control on the page currently shown.
        Pager = new PageNavigator();
        Pager.SetMaximum(20f);
        Pager.SetStepSize(1f);
        Pager.Name = "Page";
        Pager.SetToolTip(null);
        Pager.SetValue(1f);
    }

    private void Init_contolPageButton()
    {
        InfoLabel = new ImageToggleButton();
        InfoLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        InfoLabel.BackColor = Color.Transparent;
        InfoLabel.SetFocusOnClick(true);
        InfoLabel.Font = new Font("Arial", 6.5f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        InfoLabel.ForeColor = Color.Transparent;
        InfoLabel.SetDisplayStyle(ImageToggleButton.DisplayStyle.INPUT);
        InfoLabel.SetSourceName(string.Empty);
        InfoLabel.SetTransparencyKey(Color.Transparent);
        InfoLabel.Name = "controlPageButton";
        InfoLabel.SetExternalToolTip(null);
        InfoLabel.Text = "Control";
    }

    private void Init_fixtureStatusTimer()
    {
        RefreshTimer = new Timer();
        RefreshTimer.Interval = 600;
        RefreshTimer.Tick += new EventHandler(fixtureStatusTimer_Tick);
        RefreshTimer.Start();
    }
    protected override void Dispose(bool disposing)
    {
        // The timer is stopped and unhooked before disposal, so no further tick can call Update on
        // the listeners.
        if (disposing && RefreshTimer != null)
        {
            RefreshTimer.Stop();
            RefreshTimer.Tick -= fixtureStatusTimer_Tick;
            RefreshTimer.Dispose();
        }
        base.Dispose(disposing);
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // A presentation is loaded only when one exists; the base TryLoadProject does nothing and
        // returns false.
        if (AppController.GetPresentation() != null)
            TryLoadProject(AppController.GetPresentation());
    }

    public virtual bool TryLoadProject(Fixture2 plugInformation)
    {
        return false;
    }

    public virtual bool SubpageKeysUpdatedEvent(string keys, LimeLight.LLDataStructure.StaticState staticSubpageState, Fader originSubpageWindow)
    {
        return false;
    }

    public virtual bool LLOProjectOpenedEvent()
    {
        return false;
    }

    private void fixtureStatusTimer_Tick(object sender, EventArgs e)
    {
        foreach (IChannelControl ctr in Listeners)
            ctr.Update();
    }

    protected void ShowActionDialog(object sender, EventArgs e)
    {
        TextInputDialog dialog = new TextInputDialog(StringDecoder.DecryptString(-580153653), StringDecoder.DecryptString(-580153631), string.Empty);
        // The text the user enters is handed to OnActionInvoked, which is empty here and meant for
        // subclasses.
        TextInputDialog.ResultCallback callback = new TextInputDialog.ResultCallback(OnActionInvoked);
        dialog.ShowWithCallback(callback, string.Empty);
    }
    protected virtual void OnActionInvoked(ActionArgs sender, string data)
    {
    }

    protected void SelectControl(DeviceControl o)
    {
        // Without the PAGE_TALKBACK mode the method returns at once: the current selection stays
        // as it is and only a status message is shown, if a main window exists.
        if (!AppController.LicenseGate.HasMode(AccessLevel2.PAGE_TALKBACK))
        {
            if (FormManager.GetMainWindow() != null)
                FormManager.GetMainWindow().SetStatus("Subpage FX Tie", "Your layout does not support fixtures tied to pages!");
            return;
        }

        // The previous control stops receiving page-change notifications, has its output zeroed
        // and is disabled, so a deselected control no longer drives output.
        if (SelectedControl != null)
        {
            SubPageControl spc = SelectedControl as SubPageControl;
            if(spc != null)
                spc.SubPageChanged -= OnSubPageChanged;

            SubPageControl SPC = SelectedControl as SubPageControl;
            if(SPC != null)
            {
                SPC.ZeroOutput();
                SPC.Enabled = false;
            }
            SelectedControl = null;
        }

        // Passing null clears the selection: devices are refreshed and the button shows inactive.
        if (o == null)
        {
            AppController.RefreshDevices();
            InfoLabel.SetActiveState(false);
        }
        else
        {
            InfoLabel.SetActiveState(true);
            SelectedControl = o;
            SubPageControl s = o as SubPageControl;
            if(s != null)
                s.SubPageChanged += new EventHandler(OnSubPageChanged);

            // The navigator's float value is truncated, so 3.0 puts the new control on page 3.
            int subpage = (int)Pager.GetValue();
            if (s != null)
                s.SetPage(subpage);
        }
        // The value is recomputed from o, so listeners receive null when the selection was cleared
        // or when o is not a SubPageControl.
        SubPageControl S = o as SubPageControl;
        SetTalkbackStatus(S);

        // Re-selecting the control that is already selected first disables it in the block above
        // and then enables it again here, so it ends up enabled with its talkback levels resent.
        if(S != null)
        {
            S.Enabled = true;
            S.SendAllTalkbackLevels();
        }
        // Runs on every path past the license check, including when the selection is cleared.
        AppController.AutoSaveIfNeeded();
    }

    private void SetTalkbackStatus(SubPageControl s)
    {
        foreach (IChannelControl ctr in Listeners)
            ctr.SetSubPage(s);

        if (s == null)
        {
            // With no subpage control, this raises the same value that HandleHostMessage treats as
            // "no control named".
            RaiseValueChanged(1, StringDecoder.DecryptString(-580159745));
        }
        else
        {
            RaiseValueChanged(1, s.Name);
        }

    }

    protected void OnSubPageChanged(object sender, EventArgs e)
    {
        // The handler is attached only to SubPageControl instances in SelectControl, so the sender
        // is cast back to read the page it moved to.
        SubPageControl o = sender as SubPageControl;
        // The display is updated, with reorder set to false, before the navigator is moved to the
        // same page.
        UpdatePageDisplay(o.CurrentPage, false);
        Pager.SetValue(o.CurrentPage);
    }

    public override void HandleHostMessage(Object[] arguments)
    {
        // arguments[0] is a zero-based int page index, so 0 selects and announces page 1.
        Pager.SetValue((int)arguments[0] + 1);
        OnPageChanged((int)arguments[0] + 1);

        // The control name is optional. The "no control" value leaves the current selection
        // untouched.
        if (arguments.GetUpperBound(0) >= 1 && arguments[1].ToString() != StringDecoder.DecryptString(-580159745))
        {
            SubpageControlCheck(arguments);
        }
    }

    private void SubpageControlCheck(object[] arguments)
    {
        // Skips the search when the named control is already selected. Otherwise the first control
        // with a matching name, searching the groups in order, is selected.
        if (SelectedControl == null || SelectedControl.Name != arguments[1].ToString())
        {
            foreach (ControlGroup d in AppController.ActiveProject().GetControlGroups())
            {
                foreach (DeviceControl o in d.MappableControls)
                {
                    if (o.Name == arguments[1].ToString())
                    {
                        SelectControl(o);
                        return;
                    }
                }
            }
        }
    }

    public virtual void OnPageChanged(int pageNumber) { }
    public virtual void UpdatePageDisplay(int pageNumber, bool reorder) { }
    public virtual void OnActiveChanged(bool state) { }
}
