/*
 * Shows the palette groups in a scrolling grid, filters them by palette kind, and offers new, edit
 * and delete actions on the grid's selection. The constructor builds the layout, adds one all
 * button and six kind toggles to the filter row, turns every toggle on and gives the grid the full
 * kind mask. The grid holds the only copy of that mask: each toggle click reads it, sets or clears
 * one bit and writes it back, while the all button resets both the toggles and the mask. New, edit
 * and delete pass their work to the application's show and active project, and delete first asks
 * the user to confirm.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

public sealed class PalettePickerForm : CustomFrameForm
{
    /// <summary>
    /// The grid treats palette kinds as bit flags. This value sets every bit in the low byte, so it
    /// stands for showing all kinds together.
    /// </summary>
    private const AttributeGroup.PaletteFrameKind AllFrameKinds = (AttributeGroup.PaletteFrameKind)255;

    private const ImageLabel.ImageLayout2 DeleteIconLayout = (ImageLabel.ImageLayout2)4;

    private const MessageDialog.IconKind ConfirmIconKind = (MessageDialog.IconKind)3;

    private const MessageDialog.MessageResult ConfirmedResult = (MessageDialog.MessageResult)1;

    private IContainer components;

    private PaletteGridPanel paletteGrid;

    private ImageToggleButton newButton;

    private ImageToggleButton editButton;

    private FlowLayoutPanel toolbarPanel;

    private ImageToggleButton deleteButton;

    private FlowLayoutPanel spareToolbarPanel;

    private ImageToggleButton spareNewButton;

    private ImageToggleButton spareEditButton;

    private ImageToggleButton spareDeleteButton;

    private FlowLayoutPanel filterPanel;

    private HelpButton helpButton;

    private ImageToggleButton allFilterButton;

    /// <summary>
    /// Created at field initialization so it already exists when the constructor's filter buttons
    /// attach to it; every filter button shares this one instance.
    /// </summary>
    private ToolTip toolTip = new ToolTip();

    public PalettePickerForm()
    {
        // Must run first because it creates the grid, toolbar buttons and filter panel that every
        // following line dereferences.
        this.InitializeComponent();
        this.Icon = ButtonPainter.GetResourceIcon(StringDecoder.DecryptString(-580183341));
        // Replaces the ControlDarkDark back colour set in InitializeComponent with the painter's
        // dark border colour.
        this.paletteGrid.BackColor = ButtonPainter.GetBorderDarkColor();
        this.newButton.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580159826)));
        this.deleteButton.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580165178)));
        // The all button is added first, so it comes after its label and before the kind buttons
        // in the filter panel.
        this.AddAllFilterButton();
        this.AddFilterButton(StringDecoder.DecryptString(-580125323), StringDecoder.DecryptString(-580170497), new EventHandler(this.FilterButton_Click), AttributeGroup.PaletteFrameKind.Intensity);
        this.AddFilterButton(StringDecoder.DecryptString(-580125430), StringDecoder.DecryptString(-580170603), new EventHandler(this.FilterButton_Click), AttributeGroup.PaletteFrameKind.Movement);
        this.AddFilterButton(StringDecoder.DecryptString(-580125408), StringDecoder.DecryptString(-580162407), new EventHandler(this.FilterButton_Click), AttributeGroup.PaletteFrameKind.Col);
        this.AddFilterButton(StringDecoder.DecryptString(-580125384), StringDecoder.DecryptString(-580162385), new EventHandler(this.FilterButton_Click), AttributeGroup.PaletteFrameKind.Gobo);
        this.AddFilterButton(StringDecoder.DecryptString(-580125486), StringDecoder.DecryptString(-580162379), new EventHandler(this.FilterButton_Click), AttributeGroup.PaletteFrameKind.Beam);
        this.AddFilterButton(StringDecoder.DecryptString(-580170578), StringDecoder.DecryptString(-580162374), new EventHandler(this.FilterButton_Click), AttributeGroup.PaletteFrameKind.Other);
        // Every kind button starts active to match the full mask set below. The all button is
        // skipped because it is not a kind toggle.
        foreach (Control current in this.filterPanel.Controls)
        {
            ImageToggleButton button = current as ImageToggleButton;
            if (button != null && button != this.allFilterButton)
            {
                button.SetActiveState(true);
            }
        }
        this.paletteGrid.SetPaletteFrame(AllFrameKinds);
    }

    protected override void Dispose(bool disposing)
    {
        // The container is disposed only on the managed path, but base.Dispose runs either way so
        // the form's own resources are released.
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Layout stays suspended while the controls are configured, so docking is worked out once at
    /// ResumeLayout. Docked controls are laid out from the last added to the first. The toolbar
    /// panel therefore takes the top strip at y 0, the filter panel docks beneath it at y 32, and
    /// the grid, added first, fills what remains from y 64, which matches the locations set here.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(PalettePickerForm));
        this.paletteGrid = new PaletteGridPanel();
        this.newButton = new ImageToggleButton();
        this.editButton = new ImageToggleButton();
        this.toolbarPanel = new FlowLayoutPanel();
        this.deleteButton = new ImageToggleButton();
        this.helpButton = new HelpButton();
        this.spareToolbarPanel = new FlowLayoutPanel();
        this.spareNewButton = new ImageToggleButton();
        this.spareEditButton = new ImageToggleButton();
        this.spareDeleteButton = new ImageToggleButton();
        this.filterPanel = new FlowLayoutPanel();
        this.toolbarPanel.SuspendLayout();
        this.spareToolbarPanel.SuspendLayout();
        base.SuspendLayout();
        this.paletteGrid.AutoScroll = true;
        this.paletteGrid.BackColor = System.Drawing.SystemColors.ControlDarkDark;
        this.paletteGrid.BorderStyle = BorderStyle.Fixed3D;
        this.paletteGrid.Dock = DockStyle.Fill;
        this.paletteGrid.Location = new System.Drawing.Point(0, 64);
        this.paletteGrid.Name = StringDecoder.DecryptString(-580125460);
        this.paletteGrid.Size = new System.Drawing.Size(793, 557);
        this.paletteGrid.TabIndex = 0;
        this.newButton.BackColor = System.Drawing.Color.Transparent;
        this.newButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 121, 26));
        this.newButton.SetRelativeTextArea((System.Drawing.RectangleF)componentResourceManager.GetObject(StringDecoder.DecryptString(-580183416)));
        this.newButton.SetFocusOnClick(true);
        this.newButton.ForeColor = System.Drawing.Color.Transparent;
        this.newButton.SetDisplayStyle(default(ImageToggleButton.DisplayStyle));
        this.newButton.SetSourceName(string.Empty);
        this.newButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.newButton.Location = new System.Drawing.Point(0, 1);
        this.newButton.Margin = new System.Windows.Forms.Padding(0, 1, 1, 1);
        this.newButton.Name = StringDecoder.DecryptString(-580162943);
        this.newButton.SetExternalToolTip(null);
        this.newButton.Size = new System.Drawing.Size(127, 30);
        this.newButton.TabIndex = 2;
        this.newButton.Text = StringDecoder.DecryptString(-580125444);
        this.newButton.AddClickHandler(new EventHandler(this.NewButton_Click));
        this.editButton.BackColor = System.Drawing.Color.Transparent;
        this.editButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 121, 26));
        this.editButton.SetRelativeTextArea((System.Drawing.RectangleF)componentResourceManager.GetObject(StringDecoder.DecryptString(-580125559)));
        this.editButton.SetFocusOnClick(true);
        this.editButton.ForeColor = System.Drawing.Color.Transparent;
        this.editButton.SetDisplayStyle(default(ImageToggleButton.DisplayStyle));
        this.editButton.SetSourceName(string.Empty);
        this.editButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.editButton.Location = new System.Drawing.Point(128, 1);
        this.editButton.Margin = new System.Windows.Forms.Padding(0, 1, 1, 1);
        this.editButton.Name = StringDecoder.DecryptString(-580184684);
        this.editButton.SetExternalToolTip(null);
        this.editButton.Size = new System.Drawing.Size(127, 30);
        this.editButton.TabIndex = 3;
        this.editButton.Text = StringDecoder.DecryptString(-580125517);
        this.editButton.AddClickHandler(new EventHandler(this.EditButton_Click));
        this.toolbarPanel.Controls.Add(this.newButton);
        this.toolbarPanel.Controls.Add(this.editButton);
        this.toolbarPanel.Controls.Add(this.deleteButton);
        this.toolbarPanel.Controls.Add(this.helpButton);
        this.toolbarPanel.Controls.Add(this.spareToolbarPanel);
        this.toolbarPanel.Dock = DockStyle.Top;
        this.toolbarPanel.Location = new System.Drawing.Point(0, 0);
        this.toolbarPanel.Name = StringDecoder.DecryptString(-580128288);
        this.toolbarPanel.Size = new System.Drawing.Size(793, 32);
        this.toolbarPanel.TabIndex = 4;
        this.deleteButton.BackColor = System.Drawing.Color.Transparent;
        this.deleteButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
        this.deleteButton.SetRelativeTextArea((System.Drawing.RectangleF)componentResourceManager.GetObject(StringDecoder.DecryptString(-580188281)));
        this.deleteButton.SetFocusOnClick(true);
        this.deleteButton.ForeColor = System.Drawing.Color.Transparent;
        this.deleteButton.SetDisplayStyle(default(ImageToggleButton.DisplayStyle));
        this.deleteButton.SetSourceName(string.Empty);
        this.deleteButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.deleteButton.Location = new System.Drawing.Point(256, 1);
        this.deleteButton.Margin = new System.Windows.Forms.Padding(0, 1, 3, 1);
        this.deleteButton.Name = StringDecoder.DecryptString(-580163979);
        this.deleteButton.SetExternalToolTip(null);
        this.deleteButton.Size = new System.Drawing.Size(30, 30);
        this.deleteButton.TabIndex = 4;
        this.deleteButton.Text = StringDecoder.DecryptString(-580125621);
        this.deleteButton.SetImageLayout(DeleteIconLayout);
        this.deleteButton.AddClickHandler(new EventHandler(this.DeleteButton_Click));
        this.helpButton.BackColor = System.Drawing.Color.Transparent;
        this.helpButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 121, 26));
        this.helpButton.SetRelativeTextArea((System.Drawing.RectangleF)componentResourceManager.GetObject(StringDecoder.DecryptString(-580188612)));
        this.helpButton.SetFocusOnClick(true);
        this.helpButton.ForeColor = System.Drawing.Color.Transparent;
        this.helpButton.SetDisplayStyle(default(ImageToggleButton.DisplayStyle));
        this.helpButton.SetSourceName(string.Empty);
        this.helpButton.SetImage((System.Drawing.Image)componentResourceManager.GetObject(StringDecoder.DecryptString(-580188689)));
        this.helpButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.helpButton.Location = new System.Drawing.Point(289, 1);
        this.helpButton.Margin = new System.Windows.Forms.Padding(0, 1, 1, 1);
        this.helpButton.Name = StringDecoder.DecryptString(-580188785);
        this.helpButton.SetExternalToolTip(null);
        this.helpButton.Size = new System.Drawing.Size(127, 30);
        this.helpButton.TabIndex = 6;
        this.helpButton.Text = StringDecoder.DecryptString(-580175558);
        this.helpButton.SetHelpTopic(35);
        this.spareToolbarPanel.Controls.Add(this.spareNewButton);
        this.spareToolbarPanel.Controls.Add(this.spareEditButton);
        this.spareToolbarPanel.Controls.Add(this.spareDeleteButton);
        this.spareToolbarPanel.Dock = DockStyle.Top;
        this.spareToolbarPanel.Location = new System.Drawing.Point(3, 35);
        this.spareToolbarPanel.Name = StringDecoder.DecryptString(-580125594);
        this.spareToolbarPanel.Size = new System.Drawing.Size(709, 32);
        this.spareToolbarPanel.TabIndex = 5;
        this.spareNewButton.BackColor = System.Drawing.Color.Transparent;
        this.spareNewButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 121, 26));
        this.spareNewButton.SetRelativeTextArea((System.Drawing.RectangleF)componentResourceManager.GetObject(StringDecoder.DecryptString(-580125569)));
        this.spareNewButton.SetFocusOnClick(true);
        this.spareNewButton.ForeColor = System.Drawing.Color.Transparent;
        this.spareNewButton.SetDisplayStyle(default(ImageToggleButton.DisplayStyle));
        this.spareNewButton.SetSourceName(string.Empty);
        this.spareNewButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.spareNewButton.Location = new System.Drawing.Point(0, 1);
        this.spareNewButton.Margin = new System.Windows.Forms.Padding(0, 1, 1, 1);
        this.spareNewButton.Name = StringDecoder.DecryptString(-580167639);
        this.spareNewButton.SetExternalToolTip(null);
        this.spareNewButton.Size = new System.Drawing.Size(127, 30);
        this.spareNewButton.TabIndex = 2;
        this.spareNewButton.Text = StringDecoder.DecryptString(-580125444);
        this.spareEditButton.BackColor = System.Drawing.Color.Transparent;
        this.spareEditButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 121, 26));
        this.spareEditButton.SetRelativeTextArea((System.Drawing.RectangleF)componentResourceManager.GetObject(StringDecoder.DecryptString(-580125668)));
        this.spareEditButton.SetFocusOnClick(true);
        this.spareEditButton.ForeColor = System.Drawing.Color.Transparent;
        this.spareEditButton.SetDisplayStyle(default(ImageToggleButton.DisplayStyle));
        this.spareEditButton.SetSourceName(string.Empty);
        this.spareEditButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.spareEditButton.Location = new System.Drawing.Point(128, 1);
        this.spareEditButton.Margin = new System.Windows.Forms.Padding(0, 1, 1, 1);
        this.spareEditButton.Name = StringDecoder.DecryptString(-580182519);
        this.spareEditButton.SetExternalToolTip(null);
        this.spareEditButton.Size = new System.Drawing.Size(127, 30);
        this.spareEditButton.TabIndex = 3;
        this.spareEditButton.Text = StringDecoder.DecryptString(-580125517);
        this.spareDeleteButton.BackColor = System.Drawing.Color.Transparent;
        this.spareDeleteButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
        this.spareDeleteButton.SetRelativeTextArea((System.Drawing.RectangleF)componentResourceManager.GetObject(StringDecoder.DecryptString(-580125639)));
        this.spareDeleteButton.SetFocusOnClick(true);
        this.spareDeleteButton.ForeColor = System.Drawing.Color.Transparent;
        this.spareDeleteButton.SetDisplayStyle(default(ImageToggleButton.DisplayStyle));
        this.spareDeleteButton.SetSourceName(string.Empty);
        this.spareDeleteButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.spareDeleteButton.Location = new System.Drawing.Point(256, 1);
        this.spareDeleteButton.Margin = new System.Windows.Forms.Padding(0, 1, 1, 1);
        this.spareDeleteButton.Name = StringDecoder.DecryptString(-580131866);
        this.spareDeleteButton.SetExternalToolTip(null);
        this.spareDeleteButton.Size = new System.Drawing.Size(30, 30);
        this.spareDeleteButton.TabIndex = 4;
        this.spareDeleteButton.Text = StringDecoder.DecryptString(-580125621);
        this.spareDeleteButton.SetImageLayout(DeleteIconLayout);
        this.filterPanel.Dock = DockStyle.Top;
        this.filterPanel.Location = new System.Drawing.Point(0, 32);
        this.filterPanel.Name = StringDecoder.DecryptString(-580131850);
        this.filterPanel.Size = new System.Drawing.Size(793, 32);
        this.filterPanel.TabIndex = 5;
        this.AutoScaleDimensions = new System.Drawing.SizeF(7f, 14f);
        this.SetClientSize(new System.Drawing.Size(793, 621));
        this.Controls.Add(this.paletteGrid);
        this.Controls.Add(this.filterPanel);
        this.Controls.Add(this.toolbarPanel);
        this.Name = StringDecoder.DecryptString(-580131962);
        this.SetRestoredSize(new System.Drawing.Size(797, 645));
        this.Text = StringDecoder.DecryptString(-580131952);
        this.Resize += delegate(object sender, EventArgs e)
        {
        };
        this.toolbarPanel.ResumeLayout(false);
        this.spareToolbarPanel.ResumeLayout(false);
        base.ResumeLayout(false);
    }

    private void AddAllFilterButton()
    {
        // The caption label is added before the all button, so the flow panel places it at the
        // left of the filter row.
        Label label = new Label();
        label.AutoSize = true;
        label.Text = StringDecoder.DecryptString(-580131926);
        label.Margin = new Padding(1, 8, 1, 1);
        this.filterPanel.Controls.Add(label);
        // Unlike the toolbar buttons, this button is not created in InitializeComponent. The field
        // stays null until this method runs, so the constructor's toggle loop must come after it.
        this.allFilterButton = new ImageToggleButton();
        this.allFilterButton.Margin = new Padding(0, 1, 1, 1);
        this.allFilterButton.Text = StringDecoder.DecryptString(-580185022);
        this.allFilterButton.Width = 30;
        this.allFilterButton.Height = 30;
        // The all button is tagged like the others but is handled before any Tag is read.
        this.allFilterButton.Tag = AllFrameKinds;
        this.allFilterButton.AddClickHandler(new EventHandler(this.FilterButton_Click));
        this.filterPanel.Controls.Add(this.allFilterButton);
        this.allFilterButton.SetExternalToolTip(this.toolTip);
    }

    private ImageToggleButton AddFilterButton(string imageName, string toolTipText, EventHandler clickHandler, AttributeGroup.PaletteFrameKind frameKind)
    {
        // The tooltip text goes to the shared form tooltip, and the kind is stored on the new
        // button for the click handler.
        return ButtonPainter.CreateTaggedButton(this.filterPanel, imageName, toolTipText, clickHandler, this.toolTip, frameKind);
    }

    private void FilterButton_Click(object sender, EventArgs e)
    {
        // The all button never toggles itself. It only resets every kind button to active and
        // restores the full mask, so the buttons and the grid's mask agree again.
        if (sender == this.allFilterButton)
        {
            foreach (Control current in this.filterPanel.Controls)
            {
                ImageToggleButton button = current as ImageToggleButton;
                if (button != null && button != this.allFilterButton)
                {
                    button.SetActiveState(true);
                }
            }
            this.paletteGrid.SetPaletteFrame(AllFrameKinds);
            return;
        }
        // The cast assumes the sender is an ImageToggleButton, which holds for the all button and
        // for the kind buttons created through AddFilterButton.
        ImageToggleButton clickedButton = (ImageToggleButton)sender;
        // Kind buttons carry their PaletteFrameKind in Tag. A button added here without that tag
        // would make this cast throw.
        AttributeGroup.PaletteFrameKind frameKind = (AttributeGroup.PaletteFrameKind)clickedButton.Tag;
        // The active state is flipped first, and the new state then picks whether the kind's bit
        // is added or removed.
        clickedButton.SetActiveState(!clickedButton.GetActiveState());
        // Example: with Intensity, Movement and Col active, clicking Col leaves the mask Intensity
        // | Movement, and clicking it again restores Col's bit. Because the mask is read back from
        // the grid each time, the form keeps no copy that could drift.
        if (!clickedButton.GetActiveState())
        {
            // Turning a kind off clears only its bit from the grid's current mask, so other kinds
            // stay visible.
            this.paletteGrid.SetPaletteFrame(this.paletteGrid.GetPaletteFrame() & ~frameKind);
            return;
        }
        // Turning a kind on ORs its bit into the current mask; re-adding a bit already set leaves
        // the mask unchanged.
        this.paletteGrid.SetPaletteFrame(this.paletteGrid.GetPaletteFrame() | frameKind);
    }

    private void NewButton_Click(object sender, EventArgs e)
    {
        // Creating a palette does not read the grid selection, so this works with nothing
        // selected.
        AppController.Show.ApplyPalette();
    }

    /// <summary>
    /// Forwards the grid's current selection, with two true flags, to the show controller.
    /// </summary>
    private void EditButton_Click(object sender, EventArgs e)
    {
        // Editing opens the current grid selection.
        AppController.Show.ApplyPaletteSelection(true, true, this.paletteGrid.SelectedItem);
    }

    private void DeleteButton_Click(object sender, EventArgs e)
    {
        // The prompt is built from the selected item's id and name, so a selection must exist
        // before it is shown. Nothing is removed unless the dialog returns the confirmed result.
        if (this.paletteGrid.SelectedItem == null)
        {
            // With no selection the button does nothing and no dialog appears.
            return;
        }
        // The prompt joins the selected id and name between fixed text pieces. Any result other
        // than ConfirmedResult, including dismissing the dialog, leaves the project untouched.
        if (MessageDialog.ShowMessage(StringDecoder.DecryptString(-580131910) + this.paletteGrid.SelectedItem.channelId + StringDecoder.DecryptString(-580161491) + this.paletteGrid.SelectedItem.channelName + StringDecoder.DecryptString(-580131980), StringDecoder.DecryptString(-580132103), StringDecoder.DecryptString(-580160441), StringDecoder.DecryptString(-580161352), string.Empty, ConfirmIconKind) == ConfirmedResult)
        {
            // The selection is captured once so the project removal and the show update both act
            // on the same group.
            ChannelGroup channelGroup = this.paletteGrid.SelectedItem;
            // The channel is removed from the active project before the show is notified with the
            // same group, so the show update always follows the removal.
            AppController.ActiveProject().RemoveChannel(channelGroup.channelId, default(RemovalReason));
            AppController.Show.NotifyPaletteApplied(channelGroup);
        }
    }
}
