/*
 * Fader strip bound to one fixture that drives the fixture's intensity channels. LoadAttributes
 * sets the header text and collects every attribute whose blend mode is Intensity. Level changes
 * made by the user are applied to all of these channels under the strip's binding mode, and
 * SyncFromAttribute pulls the level, mode and selection back from the first one. The up button
 * cycles the mode Off, Include, Override and back to Off, shown as gray, lime and red strips.
 * Pressing the header flips the fixture's selection, and releasing it adds the fixture to the
 * project's root group or removes it.
 */
using System;
using System.Windows.Forms;

internal sealed class FixtureChannelEditor : FaderControl
{
    /// <summary>
    /// Binding mode that the up button shows and that is written to the first intensity channel.
    /// </summary>
    private FixtureAttribApplier.BindingTarget mMode;
    private FixtureStripForm mStripForm;
    private LimeLight.LLDataStructure.Fixture mFixture;
    /// <summary>
    /// Rebuilt on every LoadAttributes call, and left empty when there is no fixture.
    /// </summary>
    private System.Collections.ArrayList mIntensityChannels = new System.Collections.ArrayList();

    public FixtureChannelEditor() : this(null)
    {
    }

    public FixtureChannelEditor(LimeLight.LLDataStructure.Fixture fixture)
    {
        mFixture = fixture;
        UpButton.AddClickHandler(new EventHandler(UpButton_Click));
        DownButton.MouseDown += new MouseEventHandler(DownButton_MouseDown);
        // No display options are set yet at this point, so a generic fixture shows its name with
        // id until ReloadAttributes runs after SetDisplayOptions.
        LoadAttributes();
    }

    private FixtureAttribApplier.BindingTarget GetMode()
    {
        return mMode;
    }

    private void SetMode(FixtureAttribApplier.BindingTarget mode)
    {
        mMode = mode;
        if (mMode == FixtureAttribApplier.BindingTarget.Include)
        {
            UpButton.SetStripColour(ButtonPainter.ColorPalette.LimeColor);
            UpButton.SetState(StatusColourBar.StripState.On);
        }
        else if (mMode == FixtureAttribApplier.BindingTarget.Override)
        {
            UpButton.SetStripColour(ButtonPainter.ColorPalette.RedColor);
            UpButton.SetState(StatusColourBar.StripState.On);
        }
        else
        {
            UpButton.SetStripColour(ButtonPainter.ColorPalette.GrayColor);
            UpButton.SetState(StatusColourBar.StripState.Off);
        }
        this.Refresh();
        // Only the first intensity channel stores the mode; the others receive it through
        // ApplyAttrib on the next level change.
        if (mFixture != null && mIntensityChannels.Count > 0)
        {
            Channel first = (Channel)mIntensityChannels[0];
            if (mMode != first.GetChannelMode2())
            {
                first.SetChannelMode2(mMode);
            }
        }
    }

    private void DownButton_MouseDown(object sender, MouseEventArgs e)
    {
        // Freezing follows the mute flag, except at level zero, where it is always cleared.
        IsFrozen = IsMuted;
        if (GetLevel() == 0f)
        {
            IsFrozen = false;
        }
    }

    private void UpButton_Click(object sender, EventArgs e)
    {
        // Off goes to Include, Override goes to Off, and Include goes to Override.
        if (GetMode() == FixtureAttribApplier.BindingTarget.Off)
        {
            SetMode(FixtureAttribApplier.BindingTarget.Include);
            return;
        }
        if (GetMode() == FixtureAttribApplier.BindingTarget.Override)
        {
            SetMode(FixtureAttribApplier.BindingTarget.Off);
            return;
        }
        SetMode(FixtureAttribApplier.BindingTarget.Override);
    }

    public void SetDisplayOptions(FixtureStripForm form)
    {
        // This does not reload the header; call ReloadAttributes to apply a new display mode.
        mStripForm = form;
    }

    public FixtureStripForm GetDisplayOptions()
    {
        return mStripForm;
    }

    public void ReloadAttributes()
    {
        LoadAttributes();
    }

    private void LoadAttributes()
    {
        // The list is cleared first so a reload or fixture change never keeps the previous
        // fixture's channels.
        mIntensityChannels.Clear();
        if (mFixture != null)
        {
            string text = mFixture.DisplayNameWithId;
            if (mFixture.IsGeneric && mStripForm != null)
            {
                switch (mStripForm.GetDisplayMode())
                {
                    case LimeLight.GUI.__GenDispMode.DMXAndName:
                        // The address is shown one-based; e.g. base address 0 displays as DMX 1.
                        // Other display modes keep the name with id.
                        text = "DMX " + (mFixture.BaseAddress + 1).ToString() + " - " + mFixture.DisplayName;
                        break;
                    case LimeLight.GUI.__GenDispMode.JustName:
                        text = mFixture.DisplayName;
                        break;
                }
            }
            Text = text;
            SetHeaderStyle(StateIndicator.ColorScheme.Active);
            for (int i = 0; i < mFixture.AttribCount; i++)
            {
                Channel channel = mFixture.GetAttrib(i);
                if (channel.GetBlendMode() == AttribLevelType.Intensity)
                {
                    mIntensityChannels.Add(channel);
                }
            }
            return;
        }
        // With no fixture the header shows empty text and the inactive style.
        Text = string.Empty;
        SetHeaderStyle(StateIndicator.ColorScheme.Inactive);
    }

    public void SetFixture(LimeLight.LLDataStructure.Fixture fixture)
    {
        // Passing the same fixture does nothing; a new fixture is loaded and then synced from its
        // channels.
        if (fixture != mFixture)
        {
            mFixture = fixture;
            LoadAttributes();
            SyncFromAttribute();
        }
    }

    public LimeLight.LLDataStructure.Fixture GetFixture()
    {
        return mFixture;
    }

    protected override void OnStatusChanged(ItemEventArgs2 e)
    {
        if (mFixture != null)
        {
            // A null argument counts as a user change, while Programmatic changes are skipped, so
            // levels set from code are not written back to the channels.
            if (e == null || e.Source != VerticalScrollBar.ScrollChangeKind.Programmatic)
            {
                if (GetMode() == FixtureAttribApplier.BindingTarget.Off)
                {
                    // A strip in Off first switches to the project's override state, so a moved
                    // fader is always applied with a binding.
                    SetMode(AppController.ActiveProject().GetOverrideState());
                }
                foreach (Channel channel in mIntensityChannels)
                {
                    FixtureAttribApplier.ApplyAttrib(channel, GetLevel(), GetMode());
                    channel.SetLevel(GetLevel());
                }
            }
        }
    }

    protected override void OnValueChanged(StateChangedEventArgs e)
    {
        // Re-applies each channel's own level, not the fader level, under the current mode.
        if (mFixture != null && e.Enabled)
        {
            foreach (Channel channel in mIntensityChannels)
            {
                FixtureAttribApplier.ApplyAttrib(channel, channel.GetLevel(), GetMode());
            }
        }
    }

    protected override void OnHeaderReleased(EventArgs e)
    {
        if (GetFixture() != null)
        {
            // Mouse down has already flipped the theme, so Selected here means the fixture was
            // just selected; it is added only if the root group lacks its id.
            if (GetTheme() == FaderControl.ColorScheme.Selected)
            {
                if (AppController.ActiveProject().RootGroup.getFixture(GetFixture().FixtureId) == null)
                {
                    FixtureItem item = new FixtureItem();
                    item.Fixture = GetFixture();
                    AppController.ActiveProject().RootGroup.addWithPos(item);
                }
            }
            else if (GetTheme() == FaderControl.ColorScheme.Normal)
            {
                AppController.ActiveProject().RootGroup.removeFixture(GetFixture().FixtureId);
            }
            // The refresh runs even when neither theme case matched.
            FixtureRefreshWorker.RefreshFixtures();
        }
    }

    public void SyncFromAttribute()
    {
        if (mFixture != null && mIntensityChannels.Count > 0)
        {
            Channel first = (Channel)mIntensityChannels[0];
            // The level is copied only when it differs and the meter's blend factor is not 1.
            if (GetLevel() != first.GetValue() && Meter.GetBlendFactor() != 1f)
            {
                SetLevel(first.GetValue());
            }
            if (GetMode() != first.GetChannelMode2())
            {
                SetMode(first.GetChannelMode2());
            }
            // A zero channel value with a non-zero meter display stops the animation and resets
            // the blend, fade and mute flags.
            if (first.GetValue() == 0f && Meter.GetDisplayValue() != 0f)
            {
                AnimationTimer.Enabled = false;
                Meter.SetBlendFactor(0f);
                IsFadingIn = false;
                IsMuted = false;
            }
            // The theme follows the fixture's Selected flag.
            if (mFixture.Selected)
            {
                if (GetTheme() != FaderControl.ColorScheme.Selected)
                {
                    SetTheme(FaderControl.ColorScheme.Selected);
                }
            }
            else if (GetTheme() != FaderControl.ColorScheme.Normal)
            {
                SetTheme(FaderControl.ColorScheme.Normal);
            }
        }
    }

    /// <summary>
    /// Flips selection on the fixture right away and marks fixtures dirty; the selection list
    /// itself is updated when the header is released. A strip with no fixture only passes the
    /// press on.
    /// </summary>
    protected override void OnHeaderMouseDown(MouseEventArgs e)
    {
        // Themes other than Selected and Normal leave the selection untouched.
        if (mFixture != null && GetTheme() == FaderControl.ColorScheme.Selected)
        {
            SetTheme(FaderControl.ColorScheme.Normal);
            mFixture.Selected = false;
            FixtureRefreshWorker.MarkFixturesDirty();
        }
        else if (mFixture != null && GetTheme() == FaderControl.ColorScheme.Normal)
        {
            SetTheme(FaderControl.ColorScheme.Selected);
            mFixture.Selected = true;
            FixtureRefreshWorker.MarkFixturesDirty();
        }
        base.OnHeaderMouseDown(e);
    }
}
