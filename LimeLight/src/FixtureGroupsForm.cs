/*
 * Shows the active project's fixture groups in a scrolling panel under a toolbar with add,
 * selection-mode and help buttons. The constructor loads the list and subscribes a handler to the
 * project's groups-changed notification, so each change reloads the panel and refreshes the
 * project's target selector. Dispose removes that same handler. Adding a group prompts for a name
 * until it is non-empty or the prompt is cancelled, then clones the root group, gives it the next
 * group number and the name, and adds it to the project. OnResize places the panel below the
 * toolbar.
 */
#pragma warning disable 1591
public sealed class FixtureGroupsForm : CustomFrameForm {
    private System.ComponentModel.IContainer components;
    private ImageToggleButton addGroupButton;
    private FixtureGroupPanel groupPanel;
    private System.Windows.Forms.FlowLayoutPanel toolbarPanel;
    private ImageToggleButton selectionModeButton;
    private HelpButton helpButton;
    /// <summary>
    /// Kept in a field so that Dispose can remove exactly the delegate the constructor added.
    /// </summary>
    private System.EventHandler groupsChanged;
    
    public FixtureGroupsForm() {
        InitializeComponent();
        Icon = ButtonPainter.GetResourceIcon("PEffectSeq.ico");
        groupPanel.BackColor = ButtonPainter.GetBorderDarkColor();
        addGroupButton.SetImage(ButtonPainter.GetResourceImage("effect_seq_i.png"));
        selectionModeButton.SetImage(ButtonPainter.GetResourceImage("ch_overview_settingsA.png"));
        RefreshGroups();
        // The list reloads whenever the active project reports a change to its groups, until
        // the window is disposed.
        groupsChanged = new System.EventHandler((object sender, System.EventArgs e) => {
            RefreshGroups();
            return;
        } );
        AppController.ActiveProject().AddGroupsChanged(groupsChanged);
        UpdateSelectionModeButton();
    }
    
    private void HandleAddGroupClick(object sender, System.EventArgs e) {
        string empty;
        TextInputDialog effectSelectionForm = new TextInputDialog("Add new program ...", "New program:", string.Empty, "Add", "Cancel", TextInputDialog.UnsetText);

        // An empty name shows an error and asks again; Cancel leaves the project unchanged.
        while (true) {
            if (effectSelectionForm.ShowInputDialog(out empty) == ActionArgs.Cancel) {
                return;
            }
            
            if (empty != string.Empty) {
                break;
            }
            
            MessageDialog.ShowMessage("Invalid program name", "Add new program ...", "The name \"" + empty + "\" is no valid program name.", string.Empty, string.Empty, MessageDialog.IconKind.Stop);
        }
        
        // The new group starts as a copy of the root group, so it carries the root's contents;
        // SetLevel is given the next free group number.
        LimeLight.LLDataStructure.fixtureGroup fixtureGroup = AppController.ActiveProject().RootGroup.Clone();
        fixtureGroup.SetLevel(AppController.ActiveProject().GetNextFixtureGroupNumber());
        fixtureGroup.SetDisplayName(empty);
        AppController.ActiveProject().AddFixtureGroup(fixtureGroup);
    }
    
    public void HandleDialogResult(ActionArgs result, string groupName) {}
    
    private void RefreshGroups() {
        if (groupPanel != null) {
            groupPanel.Reload();
        }
        
        if (AppController.ActiveProject().TargetSelector != null) {
            AppController.ActiveProject().TargetSelector.Refresh();
        }
    }
    
    protected override void OnResize(System.EventArgs e) {
        if (groupPanel != null) {
            groupPanel.Width = GetBoundsAtOrigin().Width;
            groupPanel.AutoSize = false;
            // The panel fills whatever lies below the toolbar: with 622-pixel-high bounds and a
            // toolbar ending at 32, it gets 590.
            groupPanel.Height = GetBoundsAtOrigin().Height - toolbarPanel.Bottom;
            groupPanel.Left = 0;
            groupPanel.Top = toolbarPanel.Bottom;
        }

        base.OnResize(e);
    }
    
    private void HandleResize(object sender, System.EventArgs e) {}
    
    private void UpdateSelectionModeButton() {
        if (AppController.ActiveProject() != null) {
            // The button shows as active exactly when the secondary selection mode is HoldCtrl.
            selectionModeButton.SetActiveState(AppController.ActiveProject().GetSecondarySelectionMode() == ShowData.SelectionMode.HoldCtrl);
        }
    }
    
    protected override void Dispose(bool disposing) {
        if (disposing && components != null) {
            components.Dispose();
        }
        // Skipped when no project is active.
        AppController.ActiveProject()?.RemoveGroupsChanged(groupsChanged);

        base.Dispose(disposing);
    }
    
    /// <summary>
    /// Builds the toolbar and the group panel. The selection-mode button's click flips the project
    /// between HoldCtrl and Toggle and then updates the button.
    /// </summary>
    private void InitializeComponent() {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FixtureGroupsForm));
        addGroupButton = new ImageToggleButton();
        groupPanel = new FixtureGroupPanel();
        toolbarPanel = new System.Windows.Forms.FlowLayoutPanel();
        selectionModeButton = new ImageToggleButton();
        helpButton = new HelpButton();
        toolbarPanel.SuspendLayout();
        SuspendLayout();
        addGroupButton.BackColor = System.Drawing.Color.Transparent;
        addGroupButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 121, 26));
        addGroupButton.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject("DropDown_PRG1.Rectangle"));
        addGroupButton.SetFocusOnClick(true);
        addGroupButton.ForeColor = System.Drawing.Color.Transparent;
        addGroupButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
        addGroupButton.SetSourceName("fab_def");
        addGroupButton.SetTransparencyKey(System.Drawing.Color.Silver);
        addGroupButton.Location = new System.Drawing.Point(0, 1);
        addGroupButton.Margin = new System.Windows.Forms.Padding(0, 1, 3, 1);
        addGroupButton.Name = "btnPEffectSeqs";
        addGroupButton.SetExternalToolTip(null);
        addGroupButton.Size = new System.Drawing.Size(127, 30);
        addGroupButton.TabIndex = 7;
        addGroupButton.Text = "Add new program ...";
        addGroupButton.AddClickHandler(new System.EventHandler(HandleAddGroupClick));
        groupPanel.AutoScroll = true;
        groupPanel.BackColor = System.Drawing.SystemColors.ControlDarkDark;
        groupPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        groupPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        groupPanel.Location = new System.Drawing.Point(0, 32);
        groupPanel.Name = "sequenceScrollPanel";
        groupPanel.Size = new System.Drawing.Size(545, 590);
        groupPanel.TabIndex = 8;
        toolbarPanel.Controls.Add(addGroupButton);
        toolbarPanel.Controls.Add(selectionModeButton);
        toolbarPanel.Controls.Add(helpButton);
        toolbarPanel.Dock = System.Windows.Forms.DockStyle.Top;
        toolbarPanel.Location = new System.Drawing.Point(0, 0);
        toolbarPanel.Margin = new System.Windows.Forms.Padding(0);
        toolbarPanel.Name = "panel1";
        toolbarPanel.Size = new System.Drawing.Size(545, 32);
        toolbarPanel.TabIndex = 9;
        selectionModeButton.BackColor = System.Drawing.Color.Transparent;
        selectionModeButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
        selectionModeButton.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject("dropDownControlPanel.Rectangle"));
        selectionModeButton.SetFocusOnClick(true);
        selectionModeButton.ForeColor = System.Drawing.Color.Transparent;
        selectionModeButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
        selectionModeButton.SetSourceName(string.Empty);
        selectionModeButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        selectionModeButton.Location = new System.Drawing.Point(130, 1);
        selectionModeButton.Margin = new System.Windows.Forms.Padding(0, 1, 3, 1);
        selectionModeButton.Name = "btnProgSettings2";
        selectionModeButton.SetExternalToolTip(null);
        selectionModeButton.Size = new System.Drawing.Size(30, 30);
        selectionModeButton.TabIndex = 12;
        selectionModeButton.Text = "_SettingsTray";
        selectionModeButton.SetImageLayout(ImageLabel.ImageLayout2.Zoom);
        selectionModeButton.AddClickHandler(new System.EventHandler((object sender, System.EventArgs e) => {
            if (AppController.ActiveProject().GetSecondarySelectionMode() == ShowData.SelectionMode.HoldCtrl) {
                AppController.ActiveProject().SetSecondarySelectionMode(ShowData.SelectionMode.Toggle);
            } else {
                AppController.ActiveProject().SetSecondarySelectionMode(ShowData.SelectionMode.HoldCtrl);
            }
            
            UpdateSelectionModeButton();
            return;
        } ));
        helpButton.BackColor = System.Drawing.Color.Transparent;
        helpButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 121, 26));
        helpButton.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject("fabFixtures.Rectangle"));
        helpButton.SetFocusOnClick(true);
        helpButton.ForeColor = System.Drawing.Color.Transparent;
        helpButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
        helpButton.SetSourceName(string.Empty);
        helpButton.SetImage(((System.Drawing.Image)(resources.GetObject("dje_pU82SHQT8FZU7EK5BN7TAQBBKXIP7D431GIZ23CUHTIHE7INPBWTN_LLDEF0.Image"))));
        helpButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        helpButton.Location = new System.Drawing.Point(163, 1);
        helpButton.Margin = new System.Windows.Forms.Padding(0, 1, 1, 1);
        helpButton.Name = "addFixtures";
        helpButton.SetExternalToolTip(null);
        helpButton.Size = new System.Drawing.Size(127, 30);
        helpButton.TabIndex = 13;
        helpButton.Text = "Edit Pre";
        helpButton.SetHelpTopic(19);
        AutoScaleDimensions = new System.Drawing.SizeF(7f, 14f);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        SetClientSize(new System.Drawing.Size(545, 622));
        Controls.Add(groupPanel);
        Controls.Add(toolbarPanel);
        Name = "sequnce_pop_out_panel";
        SetRestoredSize(new System.Drawing.Size(549, 646));
        Text = "Effect Sequence";
        Resize += new System.EventHandler(HandleResize);
        toolbarPanel.ResumeLayout(false);
        ResumeLayout(false);
    }
}
#pragma warning restore 1591
