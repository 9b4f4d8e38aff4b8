/*
 * Implements a borderless modal picker that lets the user choose a colour swatch, a wheel colour
 * or a channel group for a fixture group, and hands the choice back to the caller. ShowPicker
 * builds the form for a group, seeds it through SetSelection, shows it at a given point, and reads
 * the result back through GetSelection, which answers according to the current mode. SetMode is
 * the single place that switches which of the three views is visible and which tab looks active,
 * so the mode field and the visible view stay in step. Selection changes in any view go through
 * UpdatePreview, which acts only while SetPreview has created a preview state and registered it
 * with the show. OK, Cancel and double-click all call SetPreview(false) before closing, so that
 * state is removed.
 */
using LimeLight.LLDataStructure;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

/// <summary>
/// Borderless picker offering three modes: swatch palette, colour wheel, or channel-group tree.
/// With preview on, it pushes the chosen colour to the show live.
/// </summary>
public sealed class FixtureSelectionForm : Form
{
    /// <summary>
    /// Set by SetPreview(true) and cleared by SetPreview(false). UpdatePreview treats a non-null
    /// value as the sign that preview is on.
    /// </summary>
    private StaticState previewState;
    /// <summary>
    /// Decides which view GetSelection reads from, and only SetMode writes it. Its default is
    /// Swatches, which matches the palette that InitializeComponent leaves visible.
    /// </summary>
    private PickerMode mode;
    private IContainer components;
    private FixtureGroupPalette palette;
    private ImageToggleButton paletteButton;
    private ColorWheelPicker colorWheel;
    private ImageToggleButton wheelButton;
    private ImageToggleButton groupsButton;
    private ImageToggleButton previewButton;
    private ImageToggleButton okButton;
    private ImageToggleButton cancelButton;
    private FixtureTreeView groupTree;

    /// <summary>
    /// Builds the full three-mode picker with no group attached.
    /// </summary>
    public FixtureSelectionForm() : this(false)
    {
    }

    /// <summary>
    /// Runs the control setup and then overrides its sizes, so the form width and every view follow
    /// ColorWheelPicker.DefaultSize. It also splits the tab row and the bottom button row into
    /// thirds.
    /// </summary>
    public FixtureSelectionForm(bool wheelOnly)
    {
        // Must run first, because it creates every control the following lines touch.
        this.InitializeComponent();
        // A double-click in either list accepts the item, the same as OK.
        this.palette.DoubleClick += new EventHandler(this.OnItemDoubleClick);
        this.groupTree.DoubleClick += new EventHandler(this.OnItemDoubleClick);
        // All three views share one size, so switching modes never changes the layout.
        this.colorWheel.Size = ColorWheelPicker.DefaultSize;
        this.palette.Size = ColorWheelPicker.DefaultSize;
        this.groupTree.Size = ColorWheelPicker.DefaultSize;
        // Wheel-only mode hides the mode tabs, so the tab row is left out of the height and the
        // bottom buttons sit directly under the wheel.
        if (wheelOnly)
        {
            base.Size = new Size(ColorWheelPicker.DefaultSize.Width, ColorWheelPicker.DefaultSize.Height + this.okButton.Height);
            this.paletteButton.Visible = false;
            this.wheelButton.Visible = false;
            this.groupsButton.Visible = false;
            // The preview button stays visible but disabled, so preview cannot be turned on in
            // this mode.
            this.previewButton.Enabled = false;
            this.colorWheel.Top = 0;
            this.previewButton.Top = this.colorWheel.Bottom;
            this.okButton.Top = this.previewButton.Top;
            this.cancelButton.Top = this.previewButton.Top;
            this.SetMode(PickerMode.Wheel);
        }
        else
        {
            // The height is the view, plus the tab row, plus the bottom button row.
            base.Size = new Size(ColorWheelPicker.DefaultSize.Width, (ColorWheelPicker.DefaultSize.Height + this.paletteButton.Height) + this.okButton.Height);
            // Splits the width into thirds. The last button takes the remainder so integer
            // rounding leaves no gap; for example, a width of 208 gives 69, 69 and 70.
            this.paletteButton.Width = this.Width / 3;
            this.wheelButton.Left = this.paletteButton.Right;
            this.wheelButton.Width = this.paletteButton.Width;
            this.groupsButton.Left = this.wheelButton.Right;
            this.groupsButton.Width = this.Width - this.wheelButton.Right;
        }
        // The bottom row uses the same thirds split as the tab row: Preview, then OK, with Cancel
        // taking the remainder.
        this.previewButton.Width = this.Width / 3;
        this.okButton.Left = this.previewButton.Right;
        this.okButton.Width = this.previewButton.Width;
        this.cancelButton.Left = this.okButton.Right;
        this.cancelButton.Width = this.Width - this.okButton.Right;
        // Only the palette and the wheel are hooked here; the tree's selection handler is added in
        // InitializeComponent.
        this.palette.AddSelectionHandler(new EventHandler(this.OnPaletteSelectionChanged));
        this.colorWheel.AddValueChanged(new EventHandler(this.OnWheelValueChanged));
    }

    /// <summary>
    /// With an empty palette, falls back to the wheel, starting at white, so the dialog never opens
    /// on an empty swatch view.
    /// </summary>
    public FixtureSelectionForm(fixtureGroup group) : this(false)
    {
        // The same group feeds both the swatch palette and the channel-group tree.
        this.palette.SetGroup(group);
        this.groupTree.SetGroup(group);
        if (this.palette.Items.Count == 0)
        {
            this.paletteButton.Enabled = false;
            this.SetMode(PickerMode.Wheel);
            this.colorWheel.SetColor(Color.White);
        }
        if (this.groupTree.Items.Count == 0)
        {
            // An empty tree only disables its tab and leaves the current mode as it was.
            this.groupsButton.Enabled = false;
        }
    }

    /// <summary>
    /// Shifts the form back inside the working area of its screen, because ShowPicker places it at
    /// a caller-given point that may lie partly off screen.
    /// </summary>
    private void OnFormLoad(object sender, EventArgs e)
    {
        // The bounds are captured once, so each shift is measured from the original position. For
        // example, a form 252 wide at Left 1800, on a screen whose working area ends at 1920, has
        // Right 2052 and moves left by 132 to 1668.
        Rectangle bounds = base.Bounds;
        Rectangle workingArea = Screen.FromRectangle(bounds).WorkingArea;
        // The right edge is checked first, so a form wider than the working area ends up aligned
        // to the right edge.
        if (bounds.Right > workingArea.Right)
        {
            base.Left -= bounds.Right - workingArea.Right;
        }
        else if (bounds.Left < workingArea.Left)
        {
            base.Left += workingArea.Left - bounds.Left;
        }
        // The vertical correction follows the same rule, with the bottom edge taking priority.
        if (bounds.Bottom > workingArea.Bottom)
        {
            base.Top -= bounds.Bottom - workingArea.Bottom;
        }
        else if (bounds.Top < workingArea.Top)
        {
            base.Top += workingArea.Top - bounds.Top;
        }
    }

    /// <summary>
    /// All three selection sources go through UpdatePreview, so the live preview follows whichever
    /// view is active.
    /// </summary>
    private void OnPaletteSelectionChanged(object sender, EventArgs e)
    {
        this.UpdatePreview();
    }

    private void OnWheelValueChanged(object sender, EventArgs e)
    {
        this.UpdatePreview();
    }

    private void OnGroupSelectionChanged(object sender, EventArgs e)
    {
        this.UpdatePreview();
    }

    /// <summary>
    /// Double-clicking an item accepts it, the same as OK. The preview is removed before closing so
    /// it does not remain in the show.
    /// </summary>
    private void OnItemDoubleClick(object sender, EventArgs e)
    {
        // Setting DialogResult before Close makes ShowDialog in ShowPicker return OK.
        base.DialogResult = DialogResult.OK;
        this.SetPreview(false);
        base.Close();
    }

    /// <summary>
    /// Returns a ColorSwatch, a colour from the wheel, or a ChannelGroup, depending on the current
    /// mode.
    /// </summary>
    public object GetSelection()
    {
        // The mode alone decides what is returned; the selections in the two hidden views are
        // ignored.
        switch (this.mode)
        {
            case PickerMode.Swatches:
                return this.palette.GetSelectedItem2();

            case PickerMode.Wheel:
                return this.colorWheel.GetCurrentColor();

            case PickerMode.Groups:
                return this.groupTree.GetSelectedPalette();
        }
        // Reached only for a mode value outside the three named cases.
        return null;
    }

    /// <summary>
    /// Any other type, including null, leaves the mode and selection unchanged.
    /// </summary>
    public void SetSelection(object selection)
    {
        // Each branch switches the mode first, so a later GetSelection reads from the view that
        // received the item.
        if (selection is ColorSwatch)
        {
            this.SetMode(PickerMode.Swatches);
            this.palette.SelectItem((ColorSwatch)selection);
        }
        else if (selection is HsvColor)
        {
            this.SetMode(PickerMode.Wheel);
            this.colorWheel.SetColorModel((HsvColor)selection);
        }
        else if (selection is ChannelGroup)
        {
            this.SetMode(PickerMode.Groups);
            this.groupTree.SelectPalette((ChannelGroup)selection);
        }
    }

    /// <summary>
    /// Keeps the mode, view visibility and tab highlight in step, leaving exactly one view and one
    /// tab active for any named mode.
    /// </summary>
    private void SetMode(PickerMode mode)
    {
        this.mode = mode;
        this.palette.Visible = mode == PickerMode.Swatches;
        this.colorWheel.Visible = mode == PickerMode.Wheel;
        this.groupTree.Visible = mode == PickerMode.Groups;
        this.paletteButton.SetActiveState(mode == PickerMode.Swatches);
        this.wheelButton.SetActiveState(mode == PickerMode.Wheel);
        this.groupsButton.SetActiveState(mode == PickerMode.Groups);
    }

    /// <summary>
    /// The selection is written back even when the dialog is cancelled, so callers must check the
    /// result before using it.
    /// </summary>
    public static DialogResult ShowPicker(fixtureGroup group, Point location, ref object selection)
    {
        // The group constructor may already have forced Wheel mode; SetSelection then switches to
        // whatever mode matches the value passed in.
        FixtureSelectionForm form = new FixtureSelectionForm(group);
        form.SetSelection(selection);
        // This position is honoured because InitializeComponent sets StartPosition to Manual;
        // OnFormLoad then pulls the form back onto the screen.
        form.Location = location;
        DialogResult result = form.ShowDialog();
        selection = form.GetSelection();
        return result;
    }

    /// <summary>
    /// Does nothing while preview is off. Group selections produce no colour, so they send nothing
    /// to the preview.
    /// </summary>
    private void UpdatePreview()
    {
        if (this.previewState != null)
        {
            // Reads through GetSelection, so only the active mode's value is previewed.
            object selection = this.GetSelection();
            Color color = Color.Black;
            bool hasColor = false;
            if (selection is ColorSwatch)
            {
                color = ((ColorSwatch) selection).GetDisplayColor();
                hasColor = true;
            }
            else if (selection is HsvColor)
            {
                color = ((HsvColor) selection).ToColor();
                hasColor = true;
            }
            if (hasColor)
            {
                // Applies each fixture's nearest available colour levels. Levels are only added
                // here and never cleared.
                foreach (FixtureItem item in this.palette.GetGroup())
                {
                    // The fixtures come from the palette's group. Each fixture maps the target
                    // colour to its own list of entries, and each entry becomes one level keyed by
                    // the fixture and the entry item's title, with a Span built from the entry's
                    // Time.
                    ArrayList nearestColour = item.Fixture.GetNearestColour(color);
                    foreach (ColourEntry entry in nearestColour)
                    {
                        this.previewState.AddLevel(item.Fixture, entry.Item.GetTitle(), new Span(entry.Time));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Turning preview on creates the state only once and applies the current selection before
    /// adding it to the show. Turning it off removes the state and discards it.
    /// </summary>
    private void SetPreview(bool enabled)
    {
        if (enabled)
        {
            if (this.previewState == null)
            {
                this.previewState = new StaticState(0.0, StringDecoder.DecryptString(-580174093));
                this.UpdatePreview();
            }
            // This runs on every enable call, including when the state already existed.
            AppController.Show.AddStaticCue(this.previewState);
        }
        else if (this.previewState != null)
        {
            AppController.Show.RemoveStaticCue(this.previewState);
            // Dropping the reference is what stops UpdatePreview, and it lets a later enable build
            // a fresh state.
            this.previewState = null;
        }
    }

    private void OnWheelButtonClick(object sender, EventArgs e)
    {
        this.SetMode(PickerMode.Wheel);
    }

    private void OnGroupsButtonClick(object sender, EventArgs e)
    {
        this.SetMode(PickerMode.Groups);
    }

    /// <summary>
    /// Uses the same closing sequence as a double-click.
    /// </summary>
    private void OnOkClick(object sender, EventArgs e)
    {
        base.DialogResult = DialogResult.OK;
        this.SetPreview(false);
        base.Close();
    }

    /// <summary>
    /// The preview is turned off on every exit path so the live output returns to normal.
    /// </summary>
    private void OnCancelClick(object sender, EventArgs e)
    {
        base.DialogResult = DialogResult.Cancel;
        this.SetPreview(false);
        base.Close();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates every control at fixed pixel positions and wires the click and selection handlers.
    /// It starts in Swatches mode with the wheel and tree hidden, and the constructors then resize
    /// and move most of these controls.
    /// </summary>
    private void InitializeComponent()
    {
        new ComponentResourceManager(typeof(FixtureSelectionForm));
        HsvColor hsvColor = new HsvColor();
        this.paletteButton = new ImageToggleButton();
        this.palette = new FixtureGroupPalette();
        this.colorWheel = new ColorWheelPicker();
        this.wheelButton = new ImageToggleButton();
        this.groupsButton = new ImageToggleButton();
        this.previewButton = new ImageToggleButton();
        this.okButton = new ImageToggleButton();
        this.cancelButton = new ImageToggleButton();
        this.groupTree = new FixtureTreeView();
        base.SuspendLayout();
        this.paletteButton.BackColor = Color.Transparent;
        this.paletteButton.SetContentBounds(new Rectangle(3, 2, 0x3b, 0x15));
        this.paletteButton.SetFocusOnClick(true);
        this.paletteButton.ForeColor = Color.Transparent;
        this.paletteButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.paletteButton.SetActiveState(true);
        this.paletteButton.SetAccentColor(Color.Lime);
        this.paletteButton.Location = new Point(0, 0);
        this.paletteButton.Name = StringDecoder.DecryptString(-580174194);
        this.paletteButton.Size = new Size(0x41, 0x19);
        this.paletteButton.TabIndex = 1;
        this.paletteButton.Text = StringDecoder.DecryptString(-580174177);
        this.paletteButton.AddClickHandler((EventHandler) ((sender, e) => {
            this.SetMode(PickerMode.Swatches);
        }));
        this.palette.AllowDrop = true;
        this.palette.BackColor = Color.Transparent;
        this.palette.SetContentBounds(new Rectangle(3, 2, 0xc9, 0xae));
        this.palette.SetFocusHighlight(true);
        this.palette.SetGroup(null);
        this.palette.ForeColor = Color.Transparent;
        this.palette.Location = new Point(0, 0x19);
        this.palette.Name = StringDecoder.DecryptString(-580174161);
        this.palette.SetSkinEnabled(false);
        this.palette.SetSelectedItem(null);
        this.palette.Size = new Size(0xcf, 0xb2);
        this.palette.TabIndex = 0;
        this.colorWheel.Location = new Point(0, 0x19);
        this.colorWheel.Name = StringDecoder.DecryptString(-580174159);
        this.colorWheel.SetColor(Color.FromArgb(0, 0, 0));
        hsvColor.SetAlpha(0xff);
        hsvColor.SetAlphaFraction(1f);
        hsvColor.SetBlue(0);
        hsvColor.SetBlueFraction(0f);
        hsvColor.SetInverseRed(0xff);
        hsvColor.SetInverseRedFraction(1f);
        hsvColor.SetGreen(0);
        hsvColor.SetGreenFraction(0f);
        hsvColor.SetHue(0);
        hsvColor.SetHueFraction(0f);
        hsvColor.SetInverseGreen(0xff);
        hsvColor.SetInverseGreenFraction(1f);
        hsvColor.SetRed(0);
        hsvColor.SetRedFraction(0f);
        hsvColor.SetSaturation(0);
        hsvColor.SetSaturationFraction(0f);
        hsvColor.SetValue(0);
        hsvColor.SetValueFraction(0f);
        hsvColor.SetInverseBlue(0xff);
        hsvColor.SetInverseBlueFraction(1f);
        this.colorWheel.SetColorModel(hsvColor);
        this.colorWheel.Size = new Size(0xb2, 0x9a);
        this.colorWheel.TabIndex = 2;
        this.colorWheel.Visible = false;
        this.wheelButton.BackColor = Color.Transparent;
        this.wheelButton.SetContentBounds(new Rectangle(3, 2, 0x3b, 0x15));
        this.wheelButton.SetFocusOnClick(true);
        this.wheelButton.ForeColor = Color.Transparent;
        this.wheelButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.wheelButton.SetAccentColor(Color.Lime);
        this.wheelButton.Location = new Point(0x47, 0);
        this.wheelButton.Name = StringDecoder.DecryptString(-580174261);
        this.wheelButton.Size = new Size(0x41, 0x19);
        this.wheelButton.TabIndex = 3;
        this.wheelButton.Text = StringDecoder.DecryptString(-580174244);
        this.wheelButton.AddClickHandler(new EventHandler(this.OnWheelButtonClick));
        this.groupsButton.BackColor = Color.Transparent;
        this.groupsButton.SetContentBounds(new Rectangle(3, 2, 0x3b, 0x15));
        this.groupsButton.SetFocusOnClick(true);
        this.groupsButton.ForeColor = Color.Transparent;
        this.groupsButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.groupsButton.SetAccentColor(Color.Lime);
        this.groupsButton.Location = new Point(0x8e, 0);
        this.groupsButton.Name = StringDecoder.DecryptString(-580174240);
        this.groupsButton.Size = new Size(0x41, 0x19);
        this.groupsButton.TabIndex = 4;
        this.groupsButton.Text = StringDecoder.DecryptString(-580174224);
        this.groupsButton.AddClickHandler(new EventHandler(this.OnGroupsButtonClick));
        this.previewButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.previewButton.BackColor = Color.Transparent;
        this.previewButton.SetContentBounds(new Rectangle(3, 2, 0x3b, 0x1f));
        this.previewButton.SetFocusOnClick(true);
        this.previewButton.ForeColor = Color.Transparent;
        this.previewButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.previewButton.SetAccentColor(Color.Lime);
        this.previewButton.Location = new Point(0, 0xe2);
        this.previewButton.Name = StringDecoder.DecryptString(-580174321);
        this.previewButton.Size = new Size(0x41, 0x23);
        this.previewButton.TabIndex = 5;
        this.previewButton.Text = StringDecoder.DecryptString(-580176561);
        this.previewButton.AddClickHandler((EventHandler) ((sender, e) => {
            this.previewButton.SetActiveState(!this.previewButton.GetActiveState());
            this.SetPreview(this.previewButton.GetActiveState());
        }));
        this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.okButton.BackColor = Color.Transparent;
        this.okButton.SetContentBounds(new Rectangle(3, 2, 0x3b, 0x1f));
        this.okButton.SetFocusOnClick(true);
        this.okButton.Font = new Font(StringDecoder.DecryptString(-580158645), 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
        this.okButton.ForeColor = Color.Transparent;
        this.okButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.okButton.SetAccentColor(Color.Lime);
        this.okButton.Location = new Point(0x47, 0xe2);
        this.okButton.Name = StringDecoder.DecryptString(-580161461);
        this.okButton.Size = new Size(0x41, 0x23);
        this.okButton.TabIndex = 5;
        this.okButton.Text = StringDecoder.DecryptString(-580161441);
        this.okButton.AddClickHandler(new EventHandler(this.OnOkClick));
        this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.cancelButton.BackColor = Color.Transparent;
        this.cancelButton.SetContentBounds(new Rectangle(3, 2, 0x3b, 0x1f));
        this.cancelButton.SetFocusOnClick(true);
        this.cancelButton.ForeColor = Color.Transparent;
        this.cancelButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.cancelButton.SetAccentColor(Color.Lime);
        this.cancelButton.Location = new Point(0x8e, 0xe2);
        this.cancelButton.Name = StringDecoder.DecryptString(-580161368);
        this.cancelButton.Size = new Size(0x41, 0x23);
        this.cancelButton.TabIndex = 6;
        this.cancelButton.Text = StringDecoder.DecryptString(-580161352);
        this.cancelButton.AddClickHandler(new EventHandler(this.OnCancelClick));
        this.groupTree.AllowDrop = true;
        this.groupTree.BackColor = Color.Transparent;
        this.groupTree.SetContentBounds(new Rectangle(3, 2, 0x8f, 120));
        this.groupTree.SetFocusHighlight(true);
        this.groupTree.SetGroup(null);
        this.groupTree.ForeColor = Color.Transparent;
        this.groupTree.Location = new Point(0, 0x19);
        this.groupTree.Name = StringDecoder.DecryptString(-580174306);
        this.groupTree.SetSkinEnabled(false);
        this.groupTree.SetSelectedItem(null);
        this.groupTree.Size = new Size(0x95, 0x7c);
        this.groupTree.TabIndex = 7;
        this.groupTree.Visible = false;
        this.groupTree.AddSelectionHandler(new EventHandler(this.OnGroupSelectionChanged));
        this.AutoScaleMode = AutoScaleMode.None;
        base.ClientSize = new Size(0xfc, 0x105);
        base.Controls.Add(this.groupTree);
        base.Controls.Add(this.cancelButton);
        base.Controls.Add(this.okButton);
        base.Controls.Add(this.previewButton);
        base.Controls.Add(this.groupsButton);
        base.Controls.Add(this.wheelButton);
        base.Controls.Add(this.colorWheel);
        base.Controls.Add(this.paletteButton);
        base.Controls.Add(this.palette);
        base.FormBorderStyle = FormBorderStyle.None;
        this.Name = StringDecoder.DecryptString(-580174304);
        base.StartPosition = FormStartPosition.Manual;
        this.Text = StringDecoder.DecryptString(-580174304);
        base.Load += new EventHandler(this.OnFormLoad);
        base.ResumeLayout(false);
    }

    /// <summary>
    /// Selects which view is shown and what GetSelection returns. Swatches is the zero value, so a
    /// new form starts in it.
    /// </summary>
    private enum PickerMode
    {
        Swatches,
        Wheel,
        Groups
    }
}
