/*
 * A 500-pixel toolbar row bound to one FixtureGroup2, with buttons to switch the group on or off,
 * pick a binding target, edit, remove, pulse and open details. SetSource must come first, because
 * most methods dereference source; it also subscribes Source_Changed, which is removed again on
 * swap, dispose and finalization. On or off state is not stored in the row: it is read and written
 * through a channel on the project's most selected fixture, named by GetAttribKey. The remove,
 * edit and divider buttons only raise events for the host. The active, state and pulse buttons and
 * a double-click act directly.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using LimeLight.LLDataStructure;

/// <summary>
/// Toolbar row for a fixture group with activation, edit and remove buttons
/// </summary>
public sealed class ToolbarPanel : UserControl
{
    private System.ComponentModel.IContainer components;
    private StateButton stateButton;
    private ImageToggleButton activeButton;
    private ImageToggleButton removeButton;
    private ImageToggleButton editButton;
    private FixtureListItem fixtureItem;
    private Divider divider;
    private ImageToggleButton pulseButton;

    /// <summary>
    /// Each delegate field is raised from one click or double-click handler and is built up through
    /// the matching Subscribe and Unsubscribe pair.
    /// </summary>
    private EventHandler removeRequested;
    private EventHandler editRequested;
    private EventHandler showRequested;
    private EventHandler toggledOn;
    private EventHandler detailsRequested;
    private EventHandler clickRequested;

    /// <summary>
    /// Null until SetSource runs.
    /// </summary>
    private FixtureGroup2 source;

    public ToolbarPanel()
    {
        InitializeComponent();
    }

    // Cleanup all used resources
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        // Without this, the group's change handler list would keep a delegate pointing at this
        // disposed row.
        if (disposing && source != null)
        {
            source.RemoveChangedHandler(new EventHandler(Source_Changed));
        }

        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Method for Windows Forms designer support - do not change
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ToolbarPanel));
        this.pulseButton = new ImageToggleButton();
        this.divider = new Divider();
        this.fixtureItem = new FixtureListItem();
        this.editButton = new ImageToggleButton();
        this.removeButton = new ImageToggleButton();
        this.activeButton = new ImageToggleButton();
        this.stateButton = new StateButton();
        this.SuspendLayout();
        // 
        // pulseButton
        // 
        this.pulseButton.BackColor = System.Drawing.Color.Transparent;
        this.pulseButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 42, 46));
        this.pulseButton.SetFocusOnClick(true);
        this.pulseButton.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580158645), 6.5F);
        this.pulseButton.ForeColor = System.Drawing.Color.Transparent;
        this.pulseButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
        this.pulseButton.SetSourceName(string.Empty);
        this.pulseButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.pulseButton.Location = new System.Drawing.Point(428, 0);
        this.pulseButton.Margin = new System.Windows.Forms.Padding(0);
        this.pulseButton.Name = StringDecoder.DecryptString(-580224118);
        this.pulseButton.SetExternalToolTip(null);
        this.pulseButton.Size = new System.Drawing.Size(48, 50);
        this.pulseButton.TabIndex = 16;
        this.pulseButton.Text = StringDecoder.DecryptString(-580224103);
        this.pulseButton.AddClickHandler(new System.EventHandler(this.PulseButton_Click));
        // 
        // divider
        // 
        this.divider.BackColor = System.Drawing.Color.Transparent;
        this.divider.SetContentBounds(new System.Drawing.Rectangle(3, 2, 18, 46));
        this.divider.ForeColor = System.Drawing.Color.Transparent;
        this.divider.SetSourceName(string.Empty);
        this.divider.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.divider.Location = new System.Drawing.Point(476, 0);
        this.divider.Margin = new System.Windows.Forms.Padding(0);
        this.divider.Name = StringDecoder.DecryptString(-580224073);
        this.divider.SetExternalToolTip(null);
        this.divider.Size = new System.Drawing.Size(24, 50);
        this.divider.TabIndex = 14;
        this.divider.AddPressedHandler(new System.EventHandler(this.Divider_Pressed));
        // 
        // fixtureItem
        // 
        this.fixtureItem.BackColor = System.Drawing.Color.Transparent;
        this.fixtureItem.SetContentBounds(new System.Drawing.Rectangle(3, 2, 230, 46));
        this.fixtureItem.SetItemData(null);
        this.fixtureItem.ForeColor = System.Drawing.Color.Transparent;
        this.fixtureItem.SetSourceName(string.Empty);
        this.fixtureItem.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.fixtureItem.Location = new System.Drawing.Point(96, 0);
        this.fixtureItem.Margin = new System.Windows.Forms.Padding(0);
        this.fixtureItem.Name = StringDecoder.DecryptString(-580224187);
        this.fixtureItem.SetExternalToolTip(null);
        this.fixtureItem.SetFixture(null);
        this.fixtureItem.Size = new System.Drawing.Size(236, 50);
        this.fixtureItem.TabIndex = 12;
        this.fixtureItem.DoubleClick += new System.EventHandler(this.FixtureItem_DoubleClick);
        // 
        // editButton
        // 
        this.editButton.BackColor = System.Drawing.Color.Transparent;
        this.editButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 42, 46));
        this.editButton.SetFocusOnClick(true);
        this.editButton.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580158645), 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.editButton.ForeColor = System.Drawing.Color.Transparent;
        this.editButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
        this.editButton.SetSourceName(string.Empty);
        this.editButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.editButton.Location = new System.Drawing.Point(380, 0);
        this.editButton.Margin = new System.Windows.Forms.Padding(0);
        this.editButton.Name = StringDecoder.DecryptString(-580224174);
        this.editButton.SetExternalToolTip(null);
        this.editButton.Size = new System.Drawing.Size(48, 50);
        this.editButton.TabIndex = 11;
        this.editButton.Text = StringDecoder.DecryptString(-580224147);
        this.editButton.AddClickHandler(new System.EventHandler(this.EditButton_Click));
        // 
        // removeButton
        // 
        this.removeButton.BackColor = System.Drawing.Color.Transparent;
        this.removeButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 42, 46));
        this.removeButton.SetFocusOnClick(true);
        this.removeButton.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580158645), 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.removeButton.ForeColor = System.Drawing.Color.Transparent;
        this.removeButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
        this.removeButton.SetSourceName(string.Empty);
        this.removeButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.removeButton.Location = new System.Drawing.Point(332, 0);
        this.removeButton.Margin = new System.Windows.Forms.Padding(0);
        this.removeButton.Name = StringDecoder.DecryptString(-580188349);
        this.removeButton.SetExternalToolTip(null);
        this.removeButton.Size = new System.Drawing.Size(48, 50);
        this.removeButton.TabIndex = 9;
        this.removeButton.Text = StringDecoder.DecryptString(-580224134);
        this.removeButton.AddClickHandler(new System.EventHandler(this.RemoveButton_Click));
        // 
        // activeButton
        // 
        this.activeButton.BackColor = System.Drawing.Color.Transparent;
        this.activeButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 42, 46));
        this.activeButton.SetFocusOnClick(true);
        this.activeButton.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580158645), 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.activeButton.ForeColor = System.Drawing.Color.Transparent;
        this.activeButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
        this.activeButton.SetSourceName(string.Empty);
        this.activeButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.activeButton.Location = new System.Drawing.Point(48, 0);
        this.activeButton.Margin = new System.Windows.Forms.Padding(0);
        this.activeButton.Name = StringDecoder.DecryptString(-580224235);
        this.activeButton.SetExternalToolTip(null);
        this.activeButton.Size = new System.Drawing.Size(48, 50);
        this.activeButton.TabIndex = 7;
        this.activeButton.Text = StringDecoder.DecryptString(-580224218);
        this.activeButton.AddClickHandler(new System.EventHandler(this.ActiveButton_Click));
        // 
        // stateButton
        // 
        this.stateButton.BackColor = System.Drawing.Color.FromArgb(112, 112, 112);
        this.stateButton.SetNormalColor(System.Drawing.Color.Lime);
        this.stateButton.SetColorScheme(StateIndicator.ColorScheme.Default);
        this.stateButton.SetContentBounds(new System.Drawing.Rectangle(4, 4, 40, 42));
        this.stateButton.SetBorderWidth(1);
        this.stateButton.SetFocusOnClick(true);
        this.stateButton.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580160540), 6.5F);
        this.stateButton.ForeColor = System.Drawing.Color.Transparent;
        this.stateButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
        this.stateButton.SetSourceName(string.Empty);
        this.stateButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.stateButton.SetTheme(StateButton.ColorScheme.Default);
        this.stateButton.Location = new System.Drawing.Point(0, 0);
        this.stateButton.Margin = new System.Windows.Forms.Padding(0);
        this.stateButton.SetImageSize(new System.Drawing.Size(48, 38));
        this.stateButton.SetState(FixtureAttribApplier.BindingTarget.Off);
        this.stateButton.Name = StringDecoder.DecryptString(-580170107);
        this.stateButton.SetExternalToolTip(null);
        this.stateButton.SetStateCount(1);
        this.stateButton.SetShowStateText(true);
        this.stateButton.Size = new System.Drawing.Size(48, 50);
        this.stateButton.TabIndex = 0;
        this.stateButton.Text = StringDecoder.DecryptString(-580170089);
        this.stateButton.SetButtonStyle(StateButton.ButtonStyle.Normal);
        this.stateButton.AddClickHandler(new System.EventHandler(this.StateButton_Click));
        // 
        // ToolbarPanel
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        this.Controls.Add(this.pulseButton);
        this.Controls.Add(this.divider);
        this.Controls.Add(this.fixtureItem);
        this.Controls.Add(this.editButton);
        this.Controls.Add(this.removeButton);
        this.Controls.Add(this.activeButton);
        this.Controls.Add(this.stateButton);
        this.Name = StringDecoder.DecryptString(-580224205);
        this.Size = new System.Drawing.Size(500, 50);
        this.ResumeLayout(false);
    }

    #endregion

    /// <summary>
    /// Pulsing needs the fixture active, so an inactive one is switched on first and a status
    /// message is posted before the pulse list opens.
    /// </summary>
    private void PulseButton_Click(object sender, EventArgs e)
    {
        // ActiveButton_Click negates the current state, so for an inactive fixture this call
        // switches it on.
        if (!IsFixtureActive())
        {
            ActiveButton_Click(this, new EventArgs());
            FormManager.GetMainWindow().SetStatus(StringDecoder.DecryptString(-580224345), StringDecoder.DecryptString(-580172388));
        }

        // The form is non-modal and owned by the main window, so each click opens another pulse
        // list.
        PulseGenListForm form = new PulseGenListForm(source);
        form.Owner = FormManager.GetMainWindow();
        form.Show();
    }

    private void Divider_Pressed(object sender, EventArgs e)
    {
        // Unlike the other buttons, the divider forwards the original EventArgs.
        if (clickRequested != null)
        {
            clickRequested(this, e);
        }
    }

    private void EditButton_Click(object sender, EventArgs e)
    {
        // Clicking edit does not open a dialog here; only the host's subscribers act on it.
        if (editRequested != null)
        {
            editRequested(this, new EventArgs());
        }
    }

    private void RemoveButton_Click(object sender, EventArgs e)
    {
        if (removeRequested != null)
        {
            removeRequested(this, new EventArgs());
        }
    }

    /// <summary>
    /// Synchronized locks the instance so concurrent add and remove on the delegate fields cannot
    /// lose a handler.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void SubscribeRemoveRequested(EventHandler handler)
    {
        removeRequested += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void UnsubscribeRemoveRequested(EventHandler handler)
    {
        removeRequested -= handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void SubscribeEditRequested(EventHandler handler)
    {
        editRequested += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void UnsubscribeEditRequested(EventHandler handler)
    {
        editRequested -= handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void SubscribeShowRequested(EventHandler handler)
    {
        showRequested += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void UnsubscribeShowRequested(EventHandler handler)
    {
        showRequested -= handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void SubscribeToggledOn(EventHandler handler)
    {
        toggledOn += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void UnsubscribeToggledOn(EventHandler handler)
    {
        toggledOn -= handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void SubscribeDetailsRequested(EventHandler handler)
    {
        detailsRequested += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void UnsubscribeDetailsRequested(EventHandler handler)
    {
        detailsRequested -= handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void SubscribeClickRequested(EventHandler handler)
    {
        clickRequested += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void UnsubscribeClickRequested(EventHandler handler)
    {
        clickRequested -= handler;
    }

    /// <summary>
    /// The removal builds a new delegate for the same method, which matches the one added in
    /// SetSource by target and method.
    /// </summary>
    ~ToolbarPanel()
    {
        if (source != null)
        {
            source.RemoveChangedHandler(new EventHandler(Source_Changed));
        }
    }

    public void Refresh(bool active)
    {
        // Passing false means an unset binding target stays unset instead of taking the project
        // default.
        ApplyState(active, false);
    }

    /// <summary>
    /// A positive level means a shape controller decides the state; otherwise the channel value of
    /// 2 counts as on. Throws if no source has been set.
    /// </summary>
    public bool IsFixtureActive()
    {
        FixtureEffectController controller;
        if (source.GetLevel() > 0d)
        {
            // With no selected fixture or no matching controller the fixture counts as inactive.
            controller = source.FindShape(AppController.ActiveProject().RootGroup.mostSelFixture);
            if (controller == null)
            {
                return false;
            }
            return controller.GetCurrentState() == SyncHub.SwitchState.On;
        }

        Fixture fixture = AppController.ActiveProject().RootGroup.mostSelFixture;
        if (fixture == null)
        {
            return false;
        }

        // This reads the same channel that ApplyState writes, since both build their key through
        // GetAttribKey.
        Channel channel = fixture.GetAttrib(GetAttribKey());
        if (channel == null)
        {
            return false;
        }
        return channel.GetValue() == 2f;
    }

    /// <summary>
    /// The level, when positive, replaces the kind name as the key part, so both paths must produce
    /// the same key wrapping.
    /// </summary>
    public string GetAttribKey()
    {
        // A level of 3 makes "3" the middle part. A level of 0 or below uses the kind name
        // instead.
        string key = source.GetLevel() > 0d ? source.GetLevel().ToString() : source.GetKindName();
        return StringDecoder.DecryptString(-580177851) + key + StringDecoder.DecryptString(-580224319);
    }

    /// <summary>
    /// useProjectTarget only fills in the project default when the binding target is still the
    /// default value; an existing target is kept.
    /// </summary>
    private void ApplyState(bool active, bool useProjectTarget)
    {
        string key = GetAttribKey();
        SyncHub.SwitchState state = active ? SyncHub.SwitchState.On : SyncHub.SwitchState.Off;
        // This compares against the enum's zero value, so only a target still at zero can be
        // replaced.
        if (stateButton.GetState() == default(FixtureAttribApplier.BindingTarget))
        {
            if (useProjectTarget)
            {
                stateButton.SetState(AppController.ActiveProject().GetOverrideState());
            }
        }

        // The state enum is sent as its integer value, so reordering SwitchState changes what is
        // written.
        FixtureAttribApplier.ApplyNamedAttribWithValue((int)state, key, stateButton.GetState(), AttributeKeys.GetDefaultCategory());
        // SyncButtonState reads the fixture again afterwards, so the buttons show what the write
        // produced.
        SyncButtonState();
    }

    /// <summary>
    /// The old handler must be removed before swapping, or the previous group would keep refreshing
    /// this row. group must not be null.
    /// </summary>
    public void SetSource(FixtureGroup2 group)
    {
        if (source != null)
        {
            source.RemoveChangedHandler(new EventHandler(Source_Changed));
        }

        source = group;
        // Both calls read source, so they must follow the assignment. The handler is added last,
        // for the new group only.
        RefreshFixtureSelection();
        SyncButtonState();
        source.AddChangedHandler(new EventHandler(Source_Changed));
    }

    public FixtureGroup2 GetSource()
    {
        return source;
    }

    private void Source_Changed(object sender, EventArgs e)
    {
        // Group changes refresh only the list item; the button states are left as they are.
        fixtureItem.Refresh();
    }

    public SyncHub.SwitchState GetState()
    {
        // The state is derived from the fixture each time, not from the active button's toggle.
        if (!IsFixtureActive())
        {
            return SyncHub.SwitchState.Off;
        }
        return SyncHub.SwitchState.On;
    }

    public FixtureAttribApplier.BindingTarget GetCellState()
    {
        // SyncButtonState copies the channel mode into this button, so this usually reflects the
        // fixture's channel.
        return stateButton.GetState();
    }

    public void RefreshFixtureSelection()
    {
        // mostSelFixture may be null, in which case the item shows the group without a fixture.
        fixtureItem.SetItemData(source);
        fixtureItem.SetFixture(AppController.ActiveProject().RootGroup.mostSelFixture);
    }

    /// <summary>
    /// Returns early without touching the buttons when no fixture is selected or it lacks the
    /// attribute.
    /// </summary>
    public void SyncButtonState()
    {
        // This is computed before the null checks; IsFixtureActive itself returns false for a
        // missing fixture or channel.
        bool active = IsFixtureActive();
        Fixture fixture = AppController.ActiveProject().RootGroup.mostSelFixture;
        if (fixture == null)
        {
            return;
        }

        string key = GetAttribKey();
        Channel channel = fixture.GetAttrib(key);
        if (channel == null)
        {
            return;
        }

        // The channel's mode wins, so a target the user picked is overwritten on the next sync if
        // the channel differs.
        if (stateButton.GetState() != channel.GetChannelMode2())
        {
            stateButton.SetState(channel.GetChannelMode2());
        }

        // Text and toggle state change only on a mismatch, which avoids redraws when already in
        // sync.
        if (active != activeButton.GetActiveState())
        {
            if (active)
            {
                activeButton.SetActiveState(true);
                activeButton.Text = StringDecoder.DecryptString(-580224218);
                // Returning here skips the off branch below.
                return;
            }

            activeButton.SetActiveState(false);
            activeButton.Text = StringDecoder.DecryptString(-580224302);
        }
    }

    private void StateButton_Click(object sender, EventArgs e)
    {
        // The on or off state stays as it is; the click writes the state button's current binding
        // target back to the channel.
        ApplyState(IsFixtureActive(), false);
    }

    /// <summary>
    /// Computes the new state from the current one, so each click toggles; toggledOn fires only on
    /// the on transition.
    /// </summary>
    private void ActiveButton_Click(object sender, EventArgs e)
    {
        // Negating the current state makes each click a toggle: on becomes off and off becomes on.
        bool active = !IsFixtureActive();
        // true lets an unset binding target take the project's override state before writing.
        ApplyState(active, true);
        if (active && toggledOn != null)
        {
            toggledOn(this, new EventArgs());
        }
    }

    private void FixtureItem_DoubleClick(object sender, EventArgs e)
    {
        // Read-only groups show a notice and never raise detailsRequested or open the editor.
        if (source.Mode == EffectMode.ReadOnly)
        {
            // The notice shows on every double-click of a read-only group, and the method then
            // stops.
            MessageDialog.ShowMessage(StringDecoder.DecryptString(-580224275), StringDecoder.DecryptString(-580158364), StringDecoder.DecryptString(-580161441), string.Empty, string.Empty, MessageDialog.IconKind.Information);
            return;
        }

        if (detailsRequested != null)
        {
            detailsRequested(this, new EventArgs());
        }

        // The editor opens whether or not any detailsRequested subscriber exists.
        OpenEditDialog();
    }

    private void OpenEditDialog()
    {
        FixtureEditDialog dialog = new FixtureEditDialog();
        dialog.SetCue(source);
        dialog.SetParentForm(FormManager.GetMainWindow());
        // The dialog gets this row as its host window, in addition to the main window as its
        // parent.
        dialog.hostWindow = this;
        // Show is non-modal, so this returns at once and several editors can be open together.
        dialog.Show();
    }
}
