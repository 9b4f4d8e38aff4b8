using System;
using System.Collections.Generic;
using System.Text;
using LimeLight;
using LimeLight.GUI;
using Sanford.Multimedia.Timers;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

/// <summary>
/// The main settings form.
/// </summary>
public sealed class PreferencesForm : CustomFrameForm
{

    /// <summary>
    /// Every settings page is given this size in the constructor, and the OK button and client size
    /// are derived from it, so changing it moves the whole layout.
    /// </summary>
    private static System.Drawing.Size SettingsSize = new System.Drawing.Size(633, 480);


    #region Controls

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// The OK button.
    /// </summary>
    private ImageToggleButton okButton;

    /// <summary>
    /// The general settings button.
    /// </summary>
    private ImageToggleButton generalButton;

    /// <summary>
    /// The output settings button.
    /// </summary>
    private ImageToggleButton outputButton;

    /// <summary>
    /// The engine settings button.
    /// </summary>
    private ImageToggleButton engineButton;

    /// <summary>
    /// The engine settings panel.
    /// </summary>
    private Panel engineSettings;

    /// <summary>
    /// The output settings panel.
    /// </summary>
    private Panel outputSettings;

    /// <summary>
    /// The general settings panel.
    /// </summary>
    private Panel generalSettings;

    /// <summary>
    /// The current settings panel being modified.
    /// </summary>
    private Panel currentSettings;

    /// <summary>
    /// The container group box.
    /// </summary>
    private GroupBox currentContainer;

    /// <summary>
    /// An array of the positions of the controls on the three settings panels.
    /// </summary>
    private int[] currentOffset = new int[3];

    /// <summary>
    /// Object used to show tool tips.
    /// </summary>
    private ToolTip toolTipProvider;

    /// <summary>
    /// The position directly below the last control added in the current container.
    /// </summary>
    private int offsetMark;

    #endregion


    #region Enums

    /// <summary>
    /// The settings pages of the form.
    /// </summary>
    private enum PageKind
    {
        General,
        Output,
        Engine
    }

    /// <summary>
    /// The column a settings group is placed in.
    /// </summary>
    private enum GroupLayout
    {
        Down,
        Right
    }

    /// <summary>
    /// The kind of editor used for a text setting.
    /// </summary>
    private enum EditorKind
    {
        Vertical,
        FilePath,
        FolderList
    }

    #endregion Enums


    #region Constructors

    public PreferencesForm()
    {
        // The designer sizes and positions are overwritten below, so InitializeComponent must run
        // first or the controls would not exist yet.
        InitializeComponent();

        // Initialize the controls
        Icon = ButtonPainter.GetResourceIcon(StringDecoder.DecryptString(-580138614));
        engineSettings.BackColor = ButtonPainter.GetSeparatorColor();
        outputSettings.BackColor = ButtonPainter.GetSeparatorColor();
        generalSettings.BackColor = ButtonPainter.GetSeparatorColor();
        // All three pages share one location just under the page buttons; only one is visible at a
        // time, as set by setCurrentName.
        engineSettings.Location = new System.Drawing.Point(generalButton.Left, generalButton.Bottom + 1);
        outputSettings.Location = engineSettings.Location;
        generalSettings.Location = engineSettings.Location;
        engineSettings.Size = SettingsSize;
        outputSettings.Size = SettingsSize;
        generalSettings.Size = SettingsSize;
        // The OK button is right-aligned with the pages and sits 6 pixels below them.
        okButton.Location = new System.Drawing.Point(engineSettings.Right - okButton.Width, engineSettings.Bottom + 6);
        // The client size mirrors the left and top margins on the right and bottom edges, so the
        // pages and the OK button are framed evenly.
        SetClientSize(new System.Drawing.Size(engineSettings.Right + engineSettings.Left, okButton.Bottom + generalButton.Top));
        
        // The General page is the one shown when the form opens.
        setCurrentName(PageKind.General);
        // The tooltip provider must exist before the init methods run, because addSettingsPair
        // registers a tooltip for every label.
        toolTipProvider = new ToolTip();

        for (int i = 0; i < 3; ++i)
        {
            currentOffset[i] = 0;
        }

        // Each init method switches the current page itself, so the order of these three calls
        // does not change which controls land on which page.
        initGeneralSettings();
        initOutputSettings();
        initEngineSettings();
    }

    #endregion Constructors


    #region Methods


    #region Utility Methods

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }


    /// <summary>
    /// Initialize's this winform's <see cref="Control"/>s
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(PreferencesForm));
        this.okButton = new ImageToggleButton();
        this.generalButton = new ImageToggleButton();
        this.outputButton = new ImageToggleButton();
        this.engineButton = new ImageToggleButton();
        this.generalSettings = new Panel();
        this.outputSettings = new Panel();
        this.engineSettings = new Panel();
        this.SuspendLayout();
        // 
        // okButton
        // 
        this.okButton.BackColor = System.Drawing.Color.Transparent;
        this.okButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
        this.okButton.SetFocusOnClick(true);
        this.okButton.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580160540), 9F, System.Drawing.FontStyle.Bold);
        this.okButton.ForeColor = System.Drawing.Color.Transparent;
        this.okButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.OffOn);
        this.okButton.SetSourceName(string.Empty);
        this.okButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.okButton.Location = new System.Drawing.Point(409, 397);
        this.okButton.Name = StringDecoder.DecryptString(-580161461);
        this.okButton.SetExternalToolTip(null);
        this.okButton.Size = new System.Drawing.Size(98, 38);
        this.okButton.TabIndex = 1;
        this.okButton.Text = StringDecoder.DecryptString(-580161441);
        this.okButton.AddClickHandler((object b, EventArgs e) =>
        {
            AppController.AutoSaveIfNeeded();
            Close();
        });
        // 
        // generalButton
        // 
        this.generalButton.BackColor = System.Drawing.Color.Transparent;
        this.generalButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 112, 34));
        this.generalButton.SetFocusOnClick(true);
        this.generalButton.ForeColor = System.Drawing.Color.Transparent;
        this.generalButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.OffOn);
        this.generalButton.SetSourceName(string.Empty);
        this.generalButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.generalButton.Location = new System.Drawing.Point(9, 9);
        this.generalButton.Margin = new System.Windows.Forms.Padding(3, 3, 1, 3);
        this.generalButton.Name = StringDecoder.DecryptString(-580156756);
        this.generalButton.SetExternalToolTip(null);
        this.generalButton.Size = new System.Drawing.Size(118, 38);
        this.generalButton.TabIndex = 2;
        this.generalButton.Text = StringDecoder.DecryptString(-580156738);
        this.generalButton.AddClickHandler(new EventHandler(pageButton_Click));
        // 
        // outputButton
        // 
        this.outputButton.BackColor = System.Drawing.Color.Transparent;
        this.outputButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 112, 34));
        this.outputButton.SetFocusOnClick(true);
        this.outputButton.ForeColor = System.Drawing.Color.Transparent;
        this.outputButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.OffOn);
        this.outputButton.SetSourceName(string.Empty);
        this.outputButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.outputButton.Location = new System.Drawing.Point(128, 9);
        this.outputButton.Margin = new System.Windows.Forms.Padding(0, 3, 1, 3);
        this.outputButton.Name = StringDecoder.DecryptString(-580156853);
        this.outputButton.SetExternalToolTip(null);
        this.outputButton.Size = new System.Drawing.Size(118, 38);
        this.outputButton.TabIndex = 2;
        this.outputButton.Text = StringDecoder.DecryptString(-580156835);
        this.outputButton.AddClickHandler(new EventHandler(pageButton_Click));
        // 
        // engineButton
        // 
        this.engineButton.BackColor = System.Drawing.Color.Transparent;
        this.engineButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 112, 34));
        this.engineButton.SetFocusOnClick(true);
        this.engineButton.ForeColor = System.Drawing.Color.Transparent;
        this.engineButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.OffOn);
        this.engineButton.SetSourceName(string.Empty);
        this.engineButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.engineButton.Location = new System.Drawing.Point(247, 9);
        this.engineButton.Margin = new System.Windows.Forms.Padding(0, 3, 1, 3);
        this.engineButton.Name = StringDecoder.DecryptString(-580156822);
        this.engineButton.SetExternalToolTip(null);
        this.engineButton.Size = new System.Drawing.Size(118, 38);
        this.engineButton.TabIndex = 2;
        this.engineButton.Text = StringDecoder.DecryptString(-580156807);
        this.engineButton.AddClickHandler(new EventHandler(pageButton_Click));
        // 
        // generalSettings
        // 
        this.generalSettings.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this.generalSettings.Location = new System.Drawing.Point(9, 53);
        this.generalSettings.Name = StringDecoder.DecryptString(-580156909);
        this.generalSettings.Size = new System.Drawing.Size(167, 85);
        this.generalSettings.TabIndex = 3;
        // 
        // outputSettings
        // 
        this.outputSettings.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this.outputSettings.Location = new System.Drawing.Point(182, 53);
        this.outputSettings.Name = StringDecoder.DecryptString(-580156891);
        this.outputSettings.Size = new System.Drawing.Size(167, 85);
        this.outputSettings.TabIndex = 3;
        // 
        // engineSettings
        // 
        this.engineSettings.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this.engineSettings.Location = new System.Drawing.Point(355, 53);
        this.engineSettings.Name = StringDecoder.DecryptString(-580156873);
        this.engineSettings.Size = new System.Drawing.Size(167, 85);
        this.engineSettings.TabIndex = 3;
        // 
        // PreferencesForm
        // 
        SetBorderFlags(CustomFrameForm.BorderFlags.None);
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        SetClientSize(new System.Drawing.Size(702, 595));
        this.Controls.Add(this.engineSettings);
        this.Controls.Add(this.outputSettings);
        this.Controls.Add(this.generalSettings);
        this.Controls.Add(this.engineButton);
        this.Controls.Add(this.outputButton);
        this.Controls.Add(this.generalButton);
        this.Controls.Add(this.okButton);
        SetBorderStyle(System.Windows.Forms.FormBorderStyle.FixedSingle);
        SetResizable(false);
        MaximizeBox = false;
        this.Name = StringDecoder.DecryptString(-580156986);
        this.Padding = new System.Windows.Forms.Padding(6);
        Text = StringDecoder.DecryptString(-580156971);
        this.ResumeLayout(false);
    }


    /// <summary>
    /// Sets the current settings panel to the panel indicated by <paramref name="name"/>.
    /// </summary>
    /// <param name="name">The name of the setting panel.</param>
    private void setCurrentName(PageKind name)
    {
        // Exactly one page button is active and exactly one page is visible, so the button state
        // and the shown page always agree.
        generalButton.SetActiveState(name == PageKind.General);
        generalSettings.Visible = (name == PageKind.General);

        outputButton.SetActiveState(name == PageKind.Output);
        outputSettings.Visible = (name == PageKind.Output);

        engineButton.SetActiveState(name == PageKind.Engine);
        engineSettings.Visible = (name == PageKind.Engine);
    }


    /// <summary>
    /// Builds the general settings panel.
    /// </summary>
    private void initGeneralSettings()
    {
        // The page must be selected before it is cleared and filled, because every add helper
        // works on currentSettings and currentContainer.
        setCurrentSettings(StoreScope.General);
        clearCurrentSettings();
        AddRectangle(StringDecoder.DecryptString(-580156953), 1, GroupLayout.Down);
        // For float settings the default also sets the editor's range and step. A default of 120
        // allows -12000 to 12000 in steps of 12.
        addSettingsPair(StringDecoder.DecryptString(-580156933), StringDecoder.DecryptString(-580152628), 120f);
        // A default of 0.5 gives a step of 0.05, which is raised to the 0.1 minimum, and a range
        // of -50 to 50.
        addSettingsPair(StringDecoder.DecryptString(-580152872), StringDecoder.DecryptString(-580152614), 0.5f);
        addSettingsPair(StringDecoder.DecryptString(-580152844), StringDecoder.DecryptString(-580152588), 0f);
        AddRectangle(StringDecoder.DecryptString(-580157047), 1, GroupLayout.Right);
        // The label text can span two lines, joined with the platform newline.
        addSettingsPair(StringDecoder.DecryptString(-580157013) + Environment.NewLine + StringDecoder.DecryptString(-580187006), StringDecoder.DecryptString(-580127971), true);
        AddRectangle(StringDecoder.DecryptString(-580157113), 1, GroupLayout.Down);
        addSettingsPair(StringDecoder.DecryptString(-580157092), StringDecoder.DecryptString(-580157068), false);
        AddRectangle(StringDecoder.DecryptString(-580157172), 1, GroupLayout.Right);
        // A string default shown with the Vertical kind gets a plain TextBox rather than a path
        // editor.
        addSettingsPair(StringDecoder.DecryptString(-580157150), StringDecoder.DecryptString(-580157245), StringDecoder.DecryptString(-580170947), EditorKind.Vertical);
        addSettingsPair(StringDecoder.DecryptString(-580157229), StringDecoder.DecryptString(-580157196), string.Empty, EditorKind.FilePath);
        // Closes off the height of the last group, since no later AddRectangle call will do it.
        setCurrentContainerHeight();
    }


    /// <summary>
    /// Builds the output settings panel.
    /// </summary>
    private void initOutputSettings()
    {
        setCurrentSettings(StoreScope.Output);
        clearCurrentSettings();
        // A group with two columns can only go in the Down column; the Right column accepts one
        // column only.
        AddRectangle(StringDecoder.DecryptString(-580157297), 2, GroupLayout.Down);
        addSettingsPair(StringDecoder.DecryptString(-580157287), StringDecoder.DecryptString(-580140261), string.Empty);
        addSettingsPair(StringDecoder.DecryptString(-580157255), StringDecoder.DecryptString(-580140198), NewShowMode.Ask);
        AddRectangle(StringDecoder.DecryptString(-580157355), 1, GroupLayout.Down);
        addSettingsPair(StringDecoder.DecryptString(-580157334) + Environment.NewLine + StringDecoder.DecryptString(-580157435), StringDecoder.DecryptString(-580179802), false);
        addSettingsPair(StringDecoder.DecryptString(-580157435) + Environment.NewLine + StringDecoder.DecryptString(-580157422), StringDecoder.DecryptString(-580179876), true);
        addSettingsPair(StringDecoder.DecryptString(-580157435) + Environment.NewLine + StringDecoder.DecryptString(-580157394), StringDecoder.DecryptString(-580179777), StringDecoder.DecryptString(-580179884));
        AddRectangle(StringDecoder.DecryptString(-580157383), 1, GroupLayout.Right);
        // The type of the default decides the editor: enum values get a drop-down list of that
        // enum's names.
        addSettingsPair(StringDecoder.DecryptString(-580155437), StringDecoder.DecryptString(-580172364), AddressingDialog.AddressingMode.Auto);
        AddRectangle(StringDecoder.DecryptString(-580155411), 1, GroupLayout.Down);
        addSettingsPair(StringDecoder.DecryptString(-580155507), StringDecoder.DecryptString(-580139231), DaigAction.Ask);
        AddRectangle(StringDecoder.DecryptString(-580155473), 1, GroupLayout.Right);
        addSettingsPair(StringDecoder.DecryptString(-580155582), StringDecoder.DecryptString(-580155557), SubPageLevelSlider.enmSubDispMode.Percent);
        AddRectangle(StringDecoder.DecryptString(-580155532), 1, GroupLayout.Down);
        addSettingsPair(StringDecoder.DecryptString(-580155626), StringDecoder.DecryptString(-580177016), false);
        setCurrentContainerHeight();
    }


    /// <summary>
    /// Builds the engine settings panel.
    /// </summary>
    private void initEngineSettings()
    {
        setCurrentSettings(StoreScope.Engine);
        clearCurrentSettings();
        AddRectangle(StringDecoder.DecryptString(-580155700), 1, GroupLayout.Down);
        addSettingsPair(StringDecoder.DecryptString(-580155686), StringDecoder.DecryptString(-580155660), System.Diagnostics.ProcessPriorityClass.AboveNormal);
        AddRectangle(StringDecoder.DecryptString(-580155770), 1, GroupLayout.Right);
        addSettingsPair(StringDecoder.DecryptString(-580155742) + Environment.NewLine + StringDecoder.DecryptString(-580155836), StringDecoder.DecryptString(-580189510), true);
        addSettingsPair(StringDecoder.DecryptString(-580155810), StringDecoder.DecryptString(-580189624), true);
        // The extra 24 pixels leave more space above this group than the standard 9-pixel gap.
        AddRectangle(StringDecoder.DecryptString(-580155791), 2, GroupLayout.Down, 24);
        addSettingsPair(StringDecoder.DecryptString(-580155892), StringDecoder.DecryptString(-580155868), AppController.Paths.DefaultConfigFile(), EditorKind.FilePath);
        addSettingsPair(StringDecoder.DecryptString(-580155842), StringDecoder.DecryptString(-580155945), AppController.Paths.DefaultArgumentsFile(), EditorKind.FolderList);
        // The reset button is added inside the current group and moves offsetMark down 45 pixels,
        // so it must come after the pairs it belongs with.
        addButton(StringDecoder.DecryptString(-580155942), (object sender, EventArgs e) =>
        {
            // The reset only proceeds after the user confirms; answering No leaves every path
            // unchanged.
            DialogResult result = MessageBox.Show(StringDecoder.DecryptString(-580156147), StringDecoder.DecryptString(-580140214), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
            if (result == DialogResult.No)
            {
                return;
            }
            // After the paths are reset, the page is rebuilt so its editors show the new values.
            AppController.Paths.ApplyPathFlags(AppController.Paths.PathFlags.All);
            // Rebuilding clears this page's controls first, so groups are not stacked twice.
            initEngineSettings();
        });
        AddRectangle(StringDecoder.DecryptString(-580155918), 1, GroupLayout.Down);
        addSettingsPair(StringDecoder.DecryptString(-580156028), StringDecoder.DecryptString(-580156012), LogDetail.Normal);
        AddRectangle(StringDecoder.DecryptString(-580155995), 2, GroupLayout.Down);
        addSettingsPair(StringDecoder.DecryptString(-580155974), StringDecoder.DecryptString(-580156084), false);
        setCurrentContainerHeight();
    }


    /// <summary>
    /// Called when the form is resized.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
    }


    /// <summary>
    /// The size of the default settings rectangle.
    /// </summary>
    private const int DEFAULT_SIZE = 300;

    /// <summary>
    /// The gap between settings rectangles.
    /// </summary>
    private const int DEFAULT_OFFSET = 9;

    /// <summary>
    /// Gets the storage scope of the current settings panel.
    /// </summary>
    /// <returns>The current settings panel.</returns>
    private StoreScope GetCurrentName()
    {
        // Any panel other than general or output, including null before the first selection, is
        // reported as Engine.
        StoreScope currentName;

        if (currentSettings == generalSettings)
        {
            currentName = StoreScope.General;
        }
        else if (currentSettings == outputSettings)
        {
            currentName = StoreScope.Output;
        }
        else
        {
            currentName = StoreScope.Engine;
        }

        return currentName;
    }


    /// <summary>
    /// Makes the panel of the given scope the one new settings are added to.
    /// </summary>
    /// <param name="scope">The scope of the settings panel.</param>
    private void setCurrentSettings(StoreScope scope)
    {
        // The open group must receive its final height before the page switches, because
        // currentContainer is cleared next.
        setCurrentContainerHeight();
        currentContainer = null;
        // Saves where the layout stopped on the page being left, so that page can be resumed
        // later.
        currentOffset[(int)GetCurrentName()] = offsetMark;

        switch (scope)
        {
            case StoreScope.Engine:
                currentSettings = engineSettings;
                offsetMark = currentOffset[0];
                break;
            case StoreScope.Output:
                currentSettings = outputSettings;
                offsetMark = currentOffset[1];
                break;
            case StoreScope.General:
                currentSettings = generalSettings;
                offsetMark = currentOffset[2];
                break;
        }
    }


    /// <summary>
    /// Removes all controls from the current settings panel.
    /// </summary>
    private void clearCurrentSettings()
    {
        // Before the first page is chosen there may be no current panel, so clearing is skipped.
        if (currentSettings != null)
        {
            currentSettings.Controls.Clear();
        }
        // 24 pixels is the starting offset used for the first row, which leaves room for a group's
        // title.
        currentOffset[(int)GetCurrentName()] = 24;
    }


    /// <summary>
    /// Instantiates a new settings <see cref="GroupBox"/>.
    /// </summary>
    /// <param name="text">The text to use as the title of the group.</param>
    /// <param name="columns">How many columns to the group is going to be.</param>
    /// <param name="dirMode">The column the group is placed in.</param>
    private void AddRectangle(string text, int columns, GroupLayout dirMode)
    {
        AddRectangle(text, columns, dirMode, 0);
    }
    /// <summary>
    /// Instantiates a new settings <see cref="GroupBox"/>.
    /// </summary>
    /// <param name="text">The text to use as the title of the group.</param>
    /// <param name="columns">How many columns to the group is going to be.</param>
    /// <param name="dirMode">The column the group is placed in.</param>
    /// <param name="extraBottomOffset">Extra space above the group.</param>
    private void AddRectangle(string text, int columns, GroupLayout dirMode, int extraBottomOffset)
    {
        // Can't have a vertical rectange wtih more than one column.
        if (columns > 1 && dirMode == GroupLayout.Right)
        {
            // Right-column groups sit beside the Down column, so a wider group would overlap it.
            throw new ArgumentOutOfRangeException("A vertically stacked settings rectangle can only have one column.");
        }

        // Make sure the changes are saved for the current group of settings.
        setCurrentContainerHeight();

        // Instantiate a new group box to house the new settings
        GroupBox newContainer = new GroupBox();
        newContainer.Text = text;

        if (dirMode == GroupLayout.Down)
        {
            // Go through and get the deepest container underneath the current one.
            int maxHeight = 0;
            // Only groups in the left column count, so a Down group is placed under the lowest of
            // them. When the page is empty it starts at 9 pixels.
            foreach (Control C in currentSettings.Controls)
            {
                if (C is GroupBox && C.Left == DEFAULT_OFFSET && C.Bottom > maxHeight)
                {
                    maxHeight = C.Bottom;
                }
            }

            newContainer.Top = maxHeight + DEFAULT_OFFSET + extraBottomOffset;
        }
        else
        {
            // Go through and get the deepest container underneath the current one.
            int maxHeight = 0;
            foreach (Control C in currentSettings.Controls)
            {
                // A group that starts right of the left margin, or a multi-column group wider than
                // one column, reaches into the right column, so a Right group must go below it.
                if (C is GroupBox && (C.Left > DEFAULT_OFFSET || C.Width > DEFAULT_SIZE))
                {
                    if (C.Bottom > maxHeight)
                    {
                        maxHeight = C.Bottom;
                    }
                }
            }
            newContainer.Top = maxHeight + DEFAULT_OFFSET + extraBottomOffset;
        }

        // The right column starts at 9 * 2 + 300 = 309 pixels, which leaves a 9-pixel gap after a
        // 300-pixel left column.
        newContainer.Left = (dirMode == GroupLayout.Down ? DEFAULT_OFFSET : DEFAULT_OFFSET * 2 + DEFAULT_SIZE);
        newContainer.Width = DEFAULT_SIZE * columns;

        // If there are multiple columns, we need to add in the gap between them.
        if (columns > 1)
        {
            // With two columns the width is 300 * 2 + 9 = 609 pixels, so the group spans both
            // columns and the gap between them.
            newContainer.Width += (columns - 1) * DEFAULT_OFFSET;
        }

        // Add it to the current panel.
        currentSettings.Controls.Add(newContainer);
        currentContainer = newContainer;

        // Rows in the new group start 24 pixels down, below its title.
        offsetMark = 24;
    }


    /// <summary>
    /// Sets the height of the current <see cref="GroupBox"/> to the last known <see cref="offsetMark"/>.
    /// </summary>
    private void setCurrentContainerHeight()
    {
        if (currentContainer != null)
        {
            // For example, three pairs leave offsetMark at 24 + 3 * 30 = 114, so the group becomes
            // 116 pixels high.
            currentContainer.Height = offsetMark + 2;
        }
    }


    /// <summary>
    /// Adds a <see cref="Label"/> and an editor for a setting to the current <see cref="currentContainer"/>.
    /// </summary>
    /// <param name="description">The text to be put in the label.</param>
    /// <param name="settingName">The name of the setting.</param>
    /// <param name="value">The default value of the setting.</param>
    private void addSettingsPair(string description, string settingName, object value)
    {
        addSettingsPair(description, settingName, value, EditorKind.Vertical);
    }

    /// <summary>
    /// Adds a <see cref="Label"/> and an editor for a setting to the current <see cref="currentContainer"/>.
    /// </summary>
    /// <param name="description">The text to be put in the label.</param>
    /// <param name="settingName">The name of the setting.</param>
    /// <param name="value">The default value of the setting.</param>
    /// <param name="pairMode">The editor used for text settings.</param>
    private void addSettingsPair(string description, string settingName, object value, EditorKind pairMode)
    {
        Label label = new Label();
        label.Text = description;
        // The label sits at the left of the row; editors start at 300 * 2 / 5 = 120 pixels.
        label.Location = new System.Drawing.Point(12, offsetMark);
        currentContainer.Controls.Add(label);
        // The label is grown by 3 pixels and raised by 2 so its text lines up with the editor next
        // to it.
        label.Height += 3;
        label.Top -= 2;

        //Add a tooltip
        toolTipProvider.SetToolTip(label, description);

        // The tag records the setting name and page scope, so the shared change handlers know
        // where to store the value.
        NamedTarget container = new NamedTarget();
        container.Name = settingName;
        container.Target = GetCurrentName();

        // Only the type of the default value picks the editor. A value of any other type gets a
        // label only, but the row still takes up its 30 pixels.
        if (value is string)
        {
            if (pairMode != EditorKind.Vertical)
            {
                FilePathBox grid = new FilePathBox();
                grid.Tag = container;
                grid.SetPath(SettingsStore.GetString(settingName, value.ToString(), GetCurrentName()));
                currentContainer.Controls.Add(grid);
                grid.Location = new System.Drawing.Point(DEFAULT_SIZE * 2 / 5, offsetMark - 4);
                // The width is set after the editor is added and stops 20 pixels short of the
                // group's right edge.
                grid.Width = currentContainer.ClientRectangle.Right - 20 - grid.Left;

                grid.AddFilePathChangedHandler(new EventHandler(settingsChanged));
                // The FolderList kind switches the path editor into folder mode; FilePath leaves
                // it picking files.
                grid.FolderMode = (pairMode == EditorKind.FolderList);
            }
            else
            {
                TextBox box = new TextBox();
                box.Tag = container;
                box.Text = SettingsStore.GetString(settingName, value.ToString(), GetCurrentName());
                box.Location = new System.Drawing.Point(DEFAULT_SIZE * 2 / 5, offsetMark - 4);
                currentContainer.Controls.Add(box);
                // The second assignment replaces this width with one based on the client area.
                box.Width = currentContainer.Right - 20 - box.Left;
                box.Width = currentContainer.ClientRectangle.Right - 20 - box.Left;

                box.TextChanged += new EventHandler(settingsChanged);
            }
        }
        // Enums get a drop down box
        else if (value is Enum)
        {
            Type enumure = value.GetType();

            // The combo box to hold the enum's labels.
            OwnerDrawComboBox cBox = new OwnerDrawComboBox();

            // Enum editors carry the enum type in their tag, so the handler can parse the chosen
            // name back into a value.
            TypeBinding intainer = new TypeBinding();
            intainer.BoundType = enumure;
            intainer.BindingName = settingName;
            intainer.Target = GetCurrentName();
            cBox.Tag = intainer;

            // Add the enum's possible values
            cBox.DropDownStyle = ComboBoxStyle.DropDownList;
            // DropDownList limits the choice to the enum's own names, which Enum.Parse can turn
            // back into values.
            cBox.Items.AddRange(Enum.GetNames(enumure));

            // Set the value to value
            cBox.SetTypedText(Enum.GetName(enumure, SettingsStore.GetEnum(settingName, enumure, value, GetCurrentName())));

            cBox.Location = new System.Drawing.Point(DEFAULT_SIZE * 2 / 5, offsetMark - 5);

            cBox.SelectedValueChanged += new EventHandler(enumChanged);

            // Add it to the settings rectangle
            currentContainer.Controls.Add(cBox);
        }
        // If it is a boolean, we create a true/false drop down box
        else if (value is bool)
        {
            OwnerDrawComboBox cBox = new OwnerDrawComboBox();
            cBox.Tag = container;

            // Add the possible values
            cBox.DropDownStyle = ComboBoxStyle.DropDownList;
            // The items are the text forms of true and false, which bool.Parse reads back in the
            // handler.
            cBox.Items.Add(true.ToString());
            cBox.Items.Add(false.ToString());

            // Set the value to value
            cBox.SetTypedText(SettingsStore.GetBool(settingName, value, GetCurrentName()).ToString());

            cBox.Location = new System.Drawing.Point(DEFAULT_SIZE * 2 / 5, offsetMark - 5);

            cBox.SelectedValueChanged += new EventHandler(boolValueChanged);

            // Add it to the settings rectangle
            currentContainer.Controls.Add(cBox);
        }
        else if (value is float)
        {
            // Add the new control
            NumericUpDown BoxComtaniner = new NumericUpDown();
            BoxComtaniner.Tag = container;
            // The range is plus or minus 100 times the default, widened to hold the stored value;
            // a zero default keeps the control's own maximum.
            decimal stored = (decimal)SettingsStore.GetFloat(settingName, value, GetCurrentName());
            if ((float)value != 0f)
            {
                BoxComtaniner.Maximum = (decimal)((float)value * 100f);
            }
            BoxComtaniner.Maximum = Math.Max(BoxComtaniner.Maximum, Math.Abs(stored));
            BoxComtaniner.Minimum = BoxComtaniner.Maximum * -1;
            float increment = (float)value / 10;
            // The step is a tenth of the default, but never below 0.1.
            BoxComtaniner.Increment = (decimal)(increment > 0.1f ? increment : 0.1f);

            // The stored value is assigned after Minimum and Maximum are set, because NumericUpDown
            // rejects a value outside its range.
            BoxComtaniner.Value = stored;
            BoxComtaniner.Location = new System.Drawing.Point(DEFAULT_SIZE * 2 / 5, offsetMark - 5);
            BoxComtaniner.ValueChanged += new EventHandler(floatValueChanged);

            BoxComtaniner.Height = 20;
            BoxComtaniner.Width = 100;
            BoxComtaniner.DecimalPlaces = 2;

            // Add it to the settings rectangle
            currentContainer.Controls.Add(BoxComtaniner);
        }

        // Every pair takes a 30-pixel row, whichever editor it got.
        offsetMark += 30;
    }


    /// <summary>
    /// Adds an <see cref="ImageToggleButton"/> to the current <see cref="currentContainer"/>.
    /// </summary>
    /// <param name="text">The text to be put on the button.</param>
    /// <param name="callback">The method to call when the button gets pressed.</param>
    private void addButton(string text, EventHandler callback)
    {
        addBtn(text, callback, 98);
    }


    /// <summary>
    /// Adds an <see cref="ImageToggleButton"/> to the current <see cref="currentContainer"/>.
    /// </summary>
    /// <param name="text">The text to be put on the button.</param>
    /// <param name="callback">The method to call when the button gets pressed.</param>
    /// <param name="buttonWidth">The width of the button.</param>
    private void addBtn(string text, EventHandler callback, int buttonWidth)
    {
        ImageToggleButton button = new ImageToggleButton();
        button.Size = new System.Drawing.Size(buttonWidth, 38);
        button.Location = new System.Drawing.Point(currentContainer.ClientRectangle.Right - 20 - buttonWidth, offsetMark);
        button.Text = text;

        button.AddClickHandler(callback);

        currentContainer.Controls.Add(button);

        offsetMark += 45;
    }

    #endregion Utility Methods


    #region Event Handlers

    /// <summary>
    /// Stores the value of a float setting.
    /// </summary>
    /// <param name="sender">The changed <see cref="NumericUpDown"/>.</param>
    /// <param name="e">not used.</param>
    private void floatValueChanged(object sender, EventArgs e)
    {
        // Focus is moved away and then back, so the control finishes its edit before the value is
        // read.
        this.Controls[0].Focus();
        ((NumericUpDown)sender).Focus();
        float value = (float)((NumericUpDown)sender).Value;
        NamedTarget target = (NamedTarget)((NumericUpDown)sender).Tag;
        // Each change is stored at once, at the user access level.
        SettingsStore.StoreSetting(target.Name, value, target.Target, AccessLevel.User);
    }


    /// <summary>
    /// Stores the value of a boolean setting.
    /// </summary>
    /// <param name="sender">The changed combo box.</param>
    /// <param name="e">not used.</param>
    private void boolValueChanged(object sender, EventArgs e)
    {
        this.Controls[0].Focus();
        ((OwnerDrawComboBox)sender).Focus();
        // The combo box holds only the text forms of true and false, so this parse matches one of
        // them.
        bool value = bool.Parse(((OwnerDrawComboBox)sender).Text);
        NamedTarget target = (NamedTarget)((ComboBox)sender).Tag;
        SettingsStore.StoreSetting(target.Name, value, target.Target, AccessLevel.User);
    }


    /// <summary>
    /// Stores the value of an enum setting.
    /// </summary>
    /// <param name="sender">The changed combo box.</param>
    /// <param name="e">not used.</param>
    private void enumChanged(object sender, EventArgs e)
    {
        this.Controls[0].Focus();
        ((OwnerDrawComboBox)sender).Focus();
        TypeBinding binding = (TypeBinding)((ComboBox)sender).Tag;
        object value = Enum.Parse(binding.BoundType, ((OwnerDrawComboBox)sender).Text);
        SettingsStore.StoreSetting(binding.BindingName, value, binding.Target, AccessLevel.User);
    }


    /// <summary>
    /// Stores the value of a text setting.
    /// </summary>
    /// <param name="sender">The changed text or path box.</param>
    /// <param name="e">not used.</param>
    private void settingsChanged(object sender, EventArgs e)
    {
        NamedTarget target = (NamedTarget)((Control)sender).Tag;
        string text = string.Empty;
        // Each text setting is read from the kind of editor that raised the change; a FilePathBox
        // reports its path through GetPath.
        if (sender is InlineTextBox)
        {
            text = ((InlineTextBox)sender).Text;
        }
        if (sender is TextBox)
        {
            text = ((TextBox)sender).Text;
        }
        else if (sender is FilePathBox)
        {
            text = ((FilePathBox)sender).GetPath();
        }
        SettingsStore.StoreSetting(target.Name, text, target.Target, AccessLevel.User);
    }


    /// <summary>
    /// The page buttons' click callback.
    /// </summary>
    /// <param name="sender">The clicked page button.</param>
    /// <param name="e">not used.</param>
    private void pageButton_Click(object sender, EventArgs e)
    {
        // Only the three page buttons use this handler; any other sender leaves the page as it is.
        if (sender == generalButton)
        {
            setCurrentName(PageKind.General);
            return;
        }
        if (sender == outputButton)
        {
            setCurrentName(PageKind.Output);
            return;
        }
        if (sender == engineButton)
        {
            setCurrentName(PageKind.Engine);
        }
    }


    #endregion Event Handlers


    #endregion Methods


}
