/*
 * Applies a value pattern to every fixture in the active project's root group, driven by a strip
 * of mode buttons and a spacing slider. A mode click sets DisplayMode, lights only its own button
 * and reapplies the pattern; a slider move rounds into fixtureCount and reapplies. Applying
 * rebuilds fixturesToSelect in the mode's order, then writes each fixture's attribute, keyed by
 * the cue's level, with either evenly stepped wrapping values or random ones. SetSelection must
 * supply the cue before any apply.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using LimeLight;
using LimeLight.LLDataStructure;
using Sanford.Multimedia.Timers;
using System.Runtime.CompilerServices;

public sealed class FixtureSortPanel : UserControl
{
    System.ComponentModel.IContainer components;

    private ImageToggleButton UXButtonPlay;
    private ValueSlider UXSliderCurrentPosition;
    
    private ImageToggleButton mediaButton2;
    private Panel panel1;
    private ImageToggleButton mediaButton7;
    private ImageToggleButton mediaButton1;
    private ImageToggleButton mediaButton3;
    private ImageLabel timeline2;
    private ImageToggleButton mediaButton5;
    private Random rand;
    /// <summary>
    /// Fixtures per repeat of the pattern; each fixture steps by 1/fixtureCount, so the starting
    /// value 1 wraps every fixture back to 0.
    /// </summary>
    private int fixtureCount = 1;
    private int totalFixtureCount;
    private List<Fixture> fixturesToSelect;
    /// <summary>
    /// Set only by SetSelection; its level is part of the attribute key, so applying before a
    /// selection dereferences null.
    /// </summary>
    private FixtureGroup2 cue;

    enum SortMode
    {
        Individual,
        WhiteToColor,
        PositionX,
        PositionY,
        Random
    }

    SortMode DisplayMode = SortMode.Individual;

    public FixtureSortPanel()
    {
        InitializeComponent();
        // These override the designer's minimum of 0 and snap-off setting, so the slider moves in
        // whole steps from 1.
        UXSliderCurrentPosition.SetMinimum(1f);
        UXSliderCurrentPosition.SetSnapToStep(true);
        UXSliderCurrentPosition.SetStepSize(1f);            
        fixturesToSelect = new List<Fixture>();
        rand = new Random();
    }

    #region Component Designer generated code
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FixtureSortPanel));
        this.panel1 = new System.Windows.Forms.Panel();
        this.mediaButton7 = new ImageToggleButton();
        this.UXButtonPlay = new ImageToggleButton();
        this.UXSliderCurrentPosition = new ValueSlider();
        this.mediaButton5 = new ImageToggleButton();
        this.mediaButton1 = new ImageToggleButton();
        this.mediaButton2 = new ImageToggleButton();
        this.mediaButton3 = new ImageToggleButton();
        this.timeline2 = new ImageLabel();
        this.panel1.SuspendLayout();
        this.SuspendLayout();
        // 
        // panel1
        // 
        this.panel1.Controls.Add(this.mediaButton7);
        this.panel1.Controls.Add(this.UXButtonPlay);
        this.panel1.Controls.Add(this.UXSliderCurrentPosition);
        this.panel1.Controls.Add(this.mediaButton5);
        this.panel1.Controls.Add(this.mediaButton1);
        this.panel1.Controls.Add(this.mediaButton2);
        this.panel1.Location = new System.Drawing.Point(0, 0);
        this.panel1.Margin = new System.Windows.Forms.Padding(0);
        this.panel1.Name = "panel1";
        this.panel1.Size = new System.Drawing.Size(480, 64);
        this.panel1.TabIndex = 19;
        // 
        // mediaButton7
        // 
        this.mediaButton7.BackColor = System.Drawing.Color.Transparent;
        this.mediaButton7.SetContentBounds(new System.Drawing.Rectangle(3, 2, 94, 20));
        this.mediaButton7.SetFocusOnClick(true);
        this.mediaButton7.ForeColor = System.Drawing.Color.Transparent;
        this.mediaButton7.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.mediaButton7.SetAccentColor(System.Drawing.Color.Lime);
        this.mediaButton7.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.mediaButton7.Location = new System.Drawing.Point(380, 39);
        this.mediaButton7.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
        this.mediaButton7.Name = "mediaButton7";
        this.mediaButton7.SetExternalToolTip(null);
        this.mediaButton7.Size = new System.Drawing.Size(100, 24);
        this.mediaButton7.TabIndex = 17;
        this.mediaButton7.Text = "Loop Off";
        this.mediaButton7.AddClickHandler(new System.EventHandler(this.onClickLoopOff));
        // 
        // UXButtonPlay
        // 
        this.UXButtonPlay.BackColor = System.Drawing.Color.Transparent;
        this.UXButtonPlay.SetContentBounds(new System.Drawing.Rectangle(3, 2, 114, 34));
        this.UXButtonPlay.SetFocusOnClick(true);
        this.UXButtonPlay.ForeColor = System.Drawing.Color.Transparent;
        this.UXButtonPlay.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.UXButtonPlay.SetActiveState(true);
        this.UXButtonPlay.SetAccentColor(System.Drawing.Color.Lime);
        this.UXButtonPlay.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.UXButtonPlay.Location = new System.Drawing.Point(0, 0);
        this.UXButtonPlay.Margin = new System.Windows.Forms.Padding(0);
        this.UXButtonPlay.Name = "UXButtonPlay";
        this.UXButtonPlay.SetExternalToolTip(null);
        this.UXButtonPlay.Size = new System.Drawing.Size(120, 38);
        this.UXButtonPlay.TabIndex = 12;
        this.UXButtonPlay.Text = "All White";
        this.UXButtonPlay.AddClickHandler(new System.EventHandler(this.onClickWhite));
        // 
        // UXSliderCurrentPosition
        // 
        this.UXSliderCurrentPosition.SetOrientation(System.Windows.Forms.Orientation.Horizontal);
        this.UXSliderCurrentPosition.Location = new System.Drawing.Point(0, 39);
        this.UXSliderCurrentPosition.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
        this.UXSliderCurrentPosition.SetMaximum(1F);
        this.UXSliderCurrentPosition.SetMinimum(0F);
        this.UXSliderCurrentPosition.Name = "UXSliderCurrentPosition";
        this.UXSliderCurrentPosition.SetSnapToStep(false);
        this.UXSliderCurrentPosition.Size = new System.Drawing.Size(380, 25);
        this.UXSliderCurrentPosition.TabIndex = 11;
        this.UXSliderCurrentPosition.SetValueLabel(null);
        this.UXSliderCurrentPosition.SetValue(0F);
        this.UXSliderCurrentPosition.AddSecondaryScrollHandler(new System.Windows.Forms.ScrollEventHandler(this.onScroll));
        // 
        // mediaButton5
        // 
        this.mediaButton5.BackColor = System.Drawing.Color.Transparent;
        this.mediaButton5.SetContentBounds(new System.Drawing.Rectangle(3, 2, 114, 34));
        this.mediaButton5.SetFocusOnClick(true);
        this.mediaButton5.ForeColor = System.Drawing.Color.Transparent;
        this.mediaButton5.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.mediaButton5.SetAccentColor(System.Drawing.Color.Lime);
        this.mediaButton5.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.mediaButton5.Location = new System.Drawing.Point(360, 0);
        this.mediaButton5.Margin = new System.Windows.Forms.Padding(0);
        this.mediaButton5.Name = "mediaButton5";
        this.mediaButton5.SetExternalToolTip(null);
        this.mediaButton5.Size = new System.Drawing.Size(120, 38);
        this.mediaButton5.TabIndex = 16;
        this.mediaButton5.Text = "Random";
        this.mediaButton5.AddClickHandler(new System.EventHandler(this.onClickRandom));
        // 
        // mediaButton1
        // 
        this.mediaButton1.BackColor = System.Drawing.Color.Transparent;
        this.mediaButton1.SetContentBounds(new System.Drawing.Rectangle(3, 2, 114, 34));
        this.mediaButton1.SetFocusOnClick(true);
        this.mediaButton1.ForeColor = System.Drawing.Color.Transparent;
        this.mediaButton1.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.mediaButton1.SetAccentColor(System.Drawing.Color.Lime);
        this.mediaButton1.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.mediaButton1.Location = new System.Drawing.Point(120, 0);
        this.mediaButton1.Margin = new System.Windows.Forms.Padding(0);
        this.mediaButton1.Name = "mediaButton1";
        this.mediaButton1.SetExternalToolTip(null);
        this.mediaButton1.Size = new System.Drawing.Size(120, 38);
        this.mediaButton1.TabIndex = 14;
        this.mediaButton1.Text = "X";
        this.mediaButton1.AddClickHandler(new System.EventHandler(this.onClickPositionX));
        // 
        // mediaButton2
        // 
        this.mediaButton2.BackColor = System.Drawing.Color.Transparent;
        this.mediaButton2.SetContentBounds(new System.Drawing.Rectangle(3, 2, 114, 34));
        this.mediaButton2.SetFocusOnClick(true);
        this.mediaButton2.ForeColor = System.Drawing.Color.Transparent;
        this.mediaButton2.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.mediaButton2.SetAccentColor(System.Drawing.Color.Lime);
        this.mediaButton2.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.mediaButton2.Location = new System.Drawing.Point(240, 0);
        this.mediaButton2.Margin = new System.Windows.Forms.Padding(0);
        this.mediaButton2.Name = "mediaButton2";
        this.mediaButton2.SetExternalToolTip(null);
        this.mediaButton2.Size = new System.Drawing.Size(120, 38);
        this.mediaButton2.TabIndex = 15;
        this.mediaButton2.Text = "Y";
        this.mediaButton2.AddClickHandler(new System.EventHandler(this.onClickPositionY));
        // 
        // mediaButton3
        // 
        this.mediaButton3.BackColor = System.Drawing.Color.Transparent;
        this.mediaButton3.SetContentBounds(new System.Drawing.Rectangle(3, 2, 64, 34));
        this.mediaButton3.SetFocusOnClick(true);
        this.mediaButton3.ForeColor = System.Drawing.Color.Transparent;
        this.mediaButton3.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.mediaButton3.SetAccentColor(System.Drawing.Color.Lime);
        this.mediaButton3.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.mediaButton3.Location = new System.Drawing.Point(517, 0);
        this.mediaButton3.Name = "mediaButton3";
        this.mediaButton3.SetExternalToolTip(null);
        this.mediaButton3.Size = new System.Drawing.Size(70, 38);
        this.mediaButton3.TabIndex = 13;
        this.mediaButton3.Text = "";
        this.mediaButton3.Visible = false;
        this.mediaButton3.AddClickHandler(new System.EventHandler(this.onClickToColor));
        // 
        // timeline2
        // 
        this.timeline2.BackColor = System.Drawing.Color.Transparent;
        this.timeline2.SetContentBounds(new System.Drawing.Rectangle(3, 2, 67, 60));
        this.timeline2.Dock = System.Windows.Forms.DockStyle.Right;
        this.timeline2.ForeColor = System.Drawing.Color.Transparent;
        this.timeline2.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.timeline2.Location = new System.Drawing.Point(627, 0);
        this.timeline2.Name = "timeline2";
        this.timeline2.SetExternalToolTip(null);
        this.timeline2.Size = new System.Drawing.Size(73, 64);
        this.timeline2.TabIndex = 17;
        // 
        // LightingView
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        this.Controls.Add(this.panel1);
        this.Controls.Add(this.mediaButton3);
        this.Controls.Add(this.timeline2);
        this.Margin = new System.Windows.Forms.Padding(0);
        this.Name = "LightingView";
        this.Size = new System.Drawing.Size(700, 64);
        this.panel1.ResumeLayout(false);
        this.ResumeLayout(false);

    }
    #endregion

    protected override void OnResize(EventArgs e)
    {
        int availableWidth = this.ClientSize.Width - panel1.Width;
        // The timeline takes whatever width panel1 leaves, e.g. 700 - 480 = 220 at the designed
        // size.
        timeline2.Width = availableWidth;
        panel1.Left = 0;
        base.OnResize(e);
    }

   
    private void onScroll(object sender, ScrollEventArgs e)
    {
        // If this is a new value, make sure to recalculate
        UpdateFrameStatus();
    }

    /// <summary>
    /// Rounds the slider value to a whole fixtureCount, refreshes the label, then reapplies;
    /// Math.Round rounds halves to even, so 2.5 gives 2 and 3.5 gives 4.
    /// </summary>
    private void UpdateFrameStatus()
    {
        // How many fixtures to skip at a time
        fixtureCount = (int)Math.Round((double)UXSliderCurrentPosition.GetValue());

        //Update the icon in the UI to reflect the new cue count
        UpdateUXIconImageCurrent(fixtureCount);

        // Update the visuallizer to show the new display pattern
        VisualizerUXActivateDisplay();
    }

    /// <summary>
    /// This is the main function that applies the current pattern to the fixtures.
    /// </summary>
    private void VisualizerUXActivateDisplay()
    {
        // Calculate the change for evenly spaced attributes. Note that with random we ignore this calculation
        float changePerFixture = 1f / fixtureCount;
        // Each pass starts at 0; with fixtureCount 4 the fixtures receive 0, 0.25, 0.5, 0.75, then
        // 0 again, repeating every four fixtures.
        float valueToSet = 0f;
        // Every fixture is looked up by this same key: "FixtureValue.", the cue's level and a
        // suffix from StringDecoder.
        String keyInUse = "FixtureValue." + cue.GetLevel().ToString() + StringDecoder.DecryptString(-580224044);

        BuildTempFixtureList();
        foreach (Fixture fixture in fixturesToSelect)
        {
            // Calculate the random number now
            if (DisplayMode == SortMode.Random)
            {
                // Next(100) yields 0 to 99, so random values run from 0.00 to 0.99 and never reach
                // 1.
                valueToSet = rand.Next(100) / 100f;
            }
            // Update the change ammount
            Channel chromaticAttribute = fixture.GetAttrib(keyInUse);
            FixtureAttribApplier.ApplyAttrib(chromaticAttribute, valueToSet, AppController.ActiveProject().GetOverrideState());
            // unless we are a random display type we have to calculate the UI change.
            if (DisplayMode != SortMode.Random)
            {
                valueToSet += changePerFixture;
                // Subtracts whole cycles until the value is below 1, e.g. 0.75 + 0.25 = 1.0
                // becomes 0.
                for (; valueToSet >= 1; valueToSet -= 1) { };
            }
        }
    }

    /// <summary>
    /// Insertion-sorts the root group's fixtures by id, X or Y, or appends them unsorted in Random
    /// mode. Each scan stops at the first strictly greater key, so ties keep root-group order: X
    /// values 5, 2, 5 end as 2, 5, 5 with the first 5 still ahead.
    /// </summary>
    private void BuildTempFixtureList()
    {
        fixturesToSelect.Clear();
        int x;
        // Grabs list of fixtures based on the current fixture sort value.
        foreach (FixtureItem item in AppController.ActiveProject().RootGroup)
        {
            Fixture fixture = item.Fixture;
            x = 0;
            switch (DisplayMode)
            {
                case SortMode.Individual:
                    for (; x < fixturesToSelect.Count; x++)
                    {
                        if (fixturesToSelect[x].FixtureId > fixture.FixtureId)
                        {
                            break;
                        }
                    }
                    fixturesToSelect.Insert(x, fixture);
                    break;
                case SortMode.PositionX:
                    for (; x < fixturesToSelect.Count; x++)
                    {
                        if (fixturesToSelect[x].X > fixture.X)
                        {
                            break;
                        }
                    }
                    fixturesToSelect.Insert(x, fixture);
                    break;
                case SortMode.PositionY:
                    for (; x < fixturesToSelect.Count; x++)
                    {
                        if (fixturesToSelect[x].Y > fixture.Y)
                        {
                            break;
                        }
                    }
                    fixturesToSelect.Insert(x, fixture);
                    break;
                case SortMode.Random:
                    fixturesToSelect.Add(fixture);
                    break;
            }
        }
        // Update the slider's tick value.
        UpdateSliderTick();
    }

    /// <summary>
    /// Shows the evenly spaced label with the count, except when the count equals the total cached
    /// by UpdateSliderTick, where the individual label is shown.
    /// </summary>
    private void UpdateUXIconImageCurrent(int fixtureCount)
    {
        // Update the current value display to show the fixture skip count
        if (fixtureCount != totalFixtureCount)
        {
            UXSliderCurrentPosition.Text = LimeLight.Properties.Resources.Display_EvenlySpaced + fixtureCount.ToString();                
        }
        else
        {
            UXSliderCurrentPosition.Text = LimeLight.Properties.Resources.Display_Individual;
        }
    }

    // Call this anytime the selection changes
    public void SetSelection(FixtureGroup2 cue)
    {
        this.cue = cue;
        // Resets the spacing to 1 and the slider to 0 without reapplying; the next click or slider
        // move applies the pattern.
        fixtureCount = 1;
        UpdateUXIconImageCurrent(1);
        UpdateSliderTick();
        UXSliderCurrentPosition.SetValue(0f);
    }


    /// <summary>
    /// This updates the slider maximum based on the number of fixtures
    /// </summary>
    private void UpdateSliderTick()
    {
        // The slider maximum is eight times the fixture count, e.g. 12 fixtures allow values up to
        // 96.
        totalFixtureCount = AppController.ActiveProject().RootGroup.fixtureCount;
        // total number of fixtures * step size. (Step size is the number of pixels the slider must travel)
        UXSliderCurrentPosition.SetMaximum(totalFixtureCount * 8);
    }

    /// <summary>
    /// Each mode handler sets DisplayMode, marks its own button active, clears the others and
    /// reapplies at once.
    /// </summary>
    private void onClickWhite(object sender, EventArgs e)
    {
        DisplayMode = SortMode.Individual;
        UXButtonPlay.SetActiveState(true);
        UpdateUXButtons(UXButtonPlay);
        VisualizerUXActivateDisplay();
    }

    private void onClickToColor(object sender, EventArgs e)
    {
        DisplayMode = SortMode.WhiteToColor;
        mediaButton3.SetActiveState(true);
        UpdateUXButtons(mediaButton3);
        VisualizerUXActivateDisplay();


    }

    private void onClickPositionX(object sender, EventArgs e)
    {
        DisplayMode = SortMode.PositionX;
        mediaButton1.SetActiveState(true);
        UpdateUXButtons(mediaButton1);
        VisualizerUXActivateDisplay();
    }

    private void onClickPositionY(object sender, EventArgs e)
    {
        DisplayMode = SortMode.PositionY;
        mediaButton2.SetActiveState(true);
        UpdateUXButtons(mediaButton2);
        VisualizerUXActivateDisplay();
    }

    private void onClickRandom(object sender, EventArgs e)
    {
        DisplayMode = SortMode.Random;
        mediaButton5.SetActiveState(true);
        UpdateUXButtons(mediaButton5);
        VisualizerUXActivateDisplay();
    }

    /// <summary>
    /// Clears every mode button except the selected one; the slider is disabled only while Random
    /// is selected and re-enabled by any other mode.
    /// </summary>
    private void UpdateUXButtons(Control SelectedButton)
    {
        // Update the mode buttons
        if (UXButtonPlay != SelectedButton)
        {
            UXButtonPlay.SetActiveState(false);
        }
        if (mediaButton3 != SelectedButton)
        {
            mediaButton3.SetActiveState(false);
        }
        if (mediaButton1 != SelectedButton)
        {
            mediaButton1.SetActiveState(false);
        }
        if (mediaButton2 != SelectedButton)
        {
            mediaButton2.SetActiveState(false);
        }
        if (mediaButton5 != SelectedButton)
        {
            mediaButton5.SetActiveState(false);

            // Fader is not needed when the order is random
            UXSliderCurrentPosition.Enabled = true;            
        }
        else
        {
            UXSliderCurrentPosition.Enabled = false;
        }
    }

    private void onClickLoopOff(object sender, EventArgs e)
    {
        // Moves the slider to the cached fixture total and recomputes, so the pattern spans one
        // cycle across all fixtures and the individual label shows.
        UXSliderCurrentPosition.SetValue(totalFixtureCount);
        UpdateFrameStatus();
    }
}
