/*
 * Edits one show item in a form and writes the user's values back into it. LoadItem clears the
 * fields and fills them either from show defaults and the next free number (create mode) or from
 * the item itself (edit mode). OK, Enter in the tag box, and save-and-show all run SaveItem.
 * SaveItem checks the number, asks before overwriting another item with that number, parses the
 * timings, writes everything back and sets DialogResult Yes or No from the apply box. Optional
 * channel buttons behave like a radio group that decides whether the number is preset or next
 * free. Background tasks are suspended while the dialog is visible and resumed when it closes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Editor for a static state, cue or cue list. The element name of the loaded item picks the
/// labels, the tag list and the next free number. Timings are shown in seconds and percent but
/// stored in milliseconds and fractions.
/// </summary>
public sealed class StaticStateEditDialog2 : CustomFrameForm {
    /// <summary>
    /// Not assigned anywhere in this class, so the null check in Dispose skips it.
    /// </summary>
    private IContainer components;
    private Panel buttonPanel;
    private Panel mainPanel;
    private Label tagLabel;
    private OwnerDrawComboBox tagComboBox;
    private TextBox nameTextBox;
    private Label nameLabel;
    private TextBox fadeInTextBox;
    private CheckBox advancedCheckBox;
    private Panel advancedPanel;
    private TextBox numberTextBox;
    private Label numberLabel;
    private Label stepLabel;
    private TextBox stepTextBox;
    private CheckBox stepCheckBox;
    private TextBox speedTextBox;
    private Label speedLabel;
    private Label stepUnitLabel;
    private Label speedUnitLabel;
    private Label fadeUnitLabel;
    private CheckBox mirrorCheckBox;
    private Panel mirrorPanel;
    private Label mirrorGroupLabel;
    private OwnerDrawComboBox mirrorGroupComboBox;
    private Label mirrorFixtureLabel;
    private OwnerDrawComboBox mirrorFixtureComboBox;
    private CheckBox applyCheckBox;
    private ImageToggleButton cancelButton;
    private ImageToggleButton okButton;
    private ImageToggleButton saveAndShowButton;
    private Label fadeInLabel;
    private TextBox fadeOutTextBox;
    private Label fadeLabel;
    private Label fadeOutLabel;
    /// <summary>
    /// Fixed at construction. True loads the item's own values and makes ConfirmOverwrite skip its
    /// question. False loads defaults and the next free number.
    /// </summary>
    private bool editMode;
    /// <summary>
    /// Set by LoadItem. SaveItem writes into it, and the mirror lists and the overwrite lookup read
    /// its type and element name.
    /// </summary>
    private Fixture2 editedItem;
    /// <summary>
    /// Supplies the tag lists, the next free numbers and the default timings that LoadItem reads.
    /// </summary>
    private ShowData showData;
    /// <summary>
    /// Holds the dialog built by the most recent static entry point. Each call replaces it.
    /// </summary>
    private static StaticStateEditDialog2 instance;
    /// <summary>
    /// Shared by every static entry point, so it must be set through SetModel before any of them
    /// runs.
    /// </summary>
    private static ShowData model;
    /// <summary>
    /// Set only by the channel constructor, otherwise it keeps the double default of 0. It is used
    /// whenever a channel without CreateNew is picked.
    /// </summary>
    private double presetNumber;

    /// <summary>
    /// Always opens in create mode, because edit is passed as false.
    /// </summary>
    public StaticStateEditDialog2(ShowData data) : this(data, false) {
    }

    /// <summary>
    /// Replaced on every channel click. LoadItem and ConfirmOverwrite read it, and
    /// ShowModalWithResult hands it back.
    /// </summary>
    private ChannelInfo selectedChannel = new ChannelInfo();

    /// <summary>
    /// UpdateLayout runs before showData is set, which is fine because it reads only control sizes.
    /// TopMost keeps the dialog above the application's other windows.
    /// </summary>
    public StaticStateEditDialog2(ShowData data, bool edit) {
        InitializeComponent();
        this.Icon = ButtonPainter.GetResourceIcon(StringDecoder.DecryptString(-580138444));
        editMode = edit;
        // Neither the advanced box nor the mirror box starts checked, so this first layout counts
        // only the main and button panels, giving 229.
        UpdateLayout();
        // The step box starts checked off, so the step text box starts disabled.
        UpdateStepEnabled();
        showData = data;
        TopMost = true;
    }

    /// <summary>
    /// Adds one toggle button per channel, in a row right of the number box. A channel flagged
    /// Preselected is clicked at once, so the number box and lock state match it before the dialog
    /// is shown.
    /// </summary>
    public StaticStateEditDialog2(ShowData data, ArrayList channels,
        double number) : this(data, false) {
        // The first button sits 15 px right of the number box. Each later one moves right by the
        // previous width plus 2, so an image button adds 32 px and a text button adds 82 px.
        var left = numberTextBox.Right + 15;
        // Numbers the button names from 1 in channel order.
        var index = 1;
        presetNumber = number;
        ImageToggleButton button;
        foreach (ChannelInfo channel in channels) {
            button = new ImageToggleButton();
            button.Text = channel.Title;
            // A non-empty Note names a resource image and gives a square 30×30 button. Without a
            // Note the button shows only its text at 80 px wide.
            if (channel.Note != string.Empty) {
                button.SetImage(ButtonPainter.GetResourceImage(channel.Note));
                button.SetImageLayout(ImageLabel.ImageLayout2.Zoom);
                button.Size = new Size(30, 30);
            } else {
                button.Size = new Size(80, 30);
            }

            // OnChannelButtonClick reads the channel back from the Tag.
            button.Tag = channel;
            button.Left = left;
            left += button.Width + 2;
            // Centres the button on the number box. For example, a 30 px button beside a 22 px box
            // sits (30 - 22) / 2 = 4 px above the box top.
            button.Top = numberTextBox.Top - (button.Height - numberTextBox.Height) / 2;
            button.Name = StringDecoder.DecryptString(-580156181) + index++;
            button.AddClickHandler(OnChannelButtonClick);
            // The click handler clears the buttons already added to mainPanel, and this one is
            // added only afterwards. So when several channels are preselected, the last one stays
            // active and sets the number.
            if ((channel.Kind & ChannelType.Preselected) != 0) {
                button.SetActiveState(true);
                selectedChannel = channel;
                OnChannelButtonClick(button, new EventArgs());
            }

            this.mainPanel.Controls.Add(button);
        }
    }

    protected override void Dispose(bool disposing) {
        if (disposing && (this.components != null)) {
            this.components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the control tree. mainPanel docks to the top and buttonPanel to the bottom, while the
    /// advanced and mirror panels sit at fixed positions that UpdateLayout moves. Enter in the tag
    /// box saves through OnOkClick, and Tab there jumps to OK. All four timing boxes share
    /// OnNumberValidating. The apply box starts checked, so a plain save returns Yes. Load and
    /// Shown both focus the name box, and VisibleChanged and FormClosed drive task suspension.
    /// </summary>
    private void InitializeComponent() {
        var resources = new ComponentResourceManager(typeof(StaticStateEditDialog2));
        this.buttonPanel = new Panel();
        this.saveAndShowButton = new ImageToggleButton();
        this.cancelButton = new ImageToggleButton();
        this.okButton = new ImageToggleButton();
        this.mainPanel = new Panel();
        this.applyCheckBox = new CheckBox();
        this.mirrorCheckBox = new CheckBox();
        this.numberTextBox = new TextBox();
        this.numberLabel = new Label();
        this.advancedCheckBox = new CheckBox();
        this.tagLabel = new Label();
        this.tagComboBox = new OwnerDrawComboBox();
        this.nameTextBox = new TextBox();
        this.nameLabel = new Label();
        this.fadeInTextBox = new TextBox();
        this.advancedPanel = new Panel();
        this.fadeOutLabel = new Label();
        this.fadeInLabel = new Label();
        this.fadeOutTextBox = new TextBox();
        this.stepUnitLabel = new Label();
        this.speedUnitLabel = new Label();
        this.fadeUnitLabel = new Label();
        this.stepLabel = new Label();
        this.stepTextBox = new TextBox();
        this.stepCheckBox = new CheckBox();
        this.speedTextBox = new TextBox();
        this.speedLabel = new Label();
        this.fadeLabel = new Label();
        this.mirrorPanel = new Panel();
        this.mirrorFixtureLabel = new Label();
        this.mirrorFixtureComboBox = new OwnerDrawComboBox();
        this.mirrorGroupLabel = new Label();
        this.mirrorGroupComboBox = new OwnerDrawComboBox();
        this.buttonPanel.SuspendLayout();
        this.mainPanel.SuspendLayout();
        this.advancedPanel.SuspendLayout();
        this.mirrorPanel.SuspendLayout();
        this.SuspendLayout();
        this.buttonPanel.Controls.Add(this.saveAndShowButton);
        this.buttonPanel.Controls.Add(this.cancelButton);
        this.buttonPanel.Controls.Add(this.okButton);
        this.buttonPanel.Dock = DockStyle.Bottom;
        this.buttonPanel.Location = new Point(0, 548);
        this.buttonPanel.Name = StringDecoder.DecryptString(-580134255);
        this.buttonPanel.Size = new Size(563, 45);
        this.buttonPanel.TabIndex = 6;
        this.saveAndShowButton.BackColor = Color.Transparent;
        this.saveAndShowButton.SetContentBounds(new Rectangle(3, 2, 92, 34));
        this.saveAndShowButton.SetRelativeTextArea((RectangleF) resources.GetObject(StringDecoder.DecryptString(-580226670)));
        this.saveAndShowButton.SetFocusOnClick(true);
        this.saveAndShowButton.Font = new Font(StringDecoder.DecryptString(-580160540), 9F, FontStyle.Bold);
        this.saveAndShowButton.ForeColor = Color.Transparent;
        this.saveAndShowButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.saveAndShowButton.SetSourceName(string.Empty);
        this.saveAndShowButton.SetTransparencyKey(Color.Transparent);
        this.saveAndShowButton.Location = new Point(254, 0);
        this.saveAndShowButton.Name = StringDecoder.DecryptString(-580226628);
        this.saveAndShowButton.SetExternalToolTip(null);
        this.saveAndShowButton.Size = new Size(98, 38);
        this.saveAndShowButton.TabIndex = 14;
        this.saveAndShowButton.Text = StringDecoder.DecryptString(-580226743);
        this.saveAndShowButton.AddClickHandler(OnSaveAndShowClick);
        this.cancelButton.BackColor = Color.Transparent;
        this.cancelButton.SetContentBounds(new Rectangle(3, 2, 92, 34));
        this.cancelButton.SetRelativeTextArea((RectangleF) resources.GetObject(StringDecoder.DecryptString(-580173509)));
        this.cancelButton.SetFocusOnClick(true);
        this.cancelButton.ForeColor = Color.Transparent;
        this.cancelButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.cancelButton.SetSourceName(string.Empty);
        this.cancelButton.SetTransparencyKey(Color.Transparent);
        this.cancelButton.Location = new Point(46, 0);
        this.cancelButton.Name = StringDecoder.DecryptString(-580161368);
        this.cancelButton.SetExternalToolTip(null);
        this.cancelButton.Size = new Size(98, 38);
        this.cancelButton.TabIndex = 12;
        this.cancelButton.Text = StringDecoder.DecryptString(-580161352);
        this.cancelButton.AddClickHandler(OnCancelClick);
        this.okButton.BackColor = Color.Transparent;
        this.okButton.SetContentBounds(new Rectangle(3, 2, 92, 34));
        this.okButton.SetRelativeTextArea((RectangleF) resources.GetObject(StringDecoder.DecryptString(-580183416)));
        this.okButton.SetFocusOnClick(true);
        this.okButton.Font = new Font(StringDecoder.DecryptString(-580160540), 9F, FontStyle.Bold);
        this.okButton.ForeColor = Color.Transparent;
        this.okButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.okButton.SetSourceName(string.Empty);
        this.okButton.SetTransparencyKey(Color.Transparent);
        this.okButton.Location = new Point(150, 0);
        this.okButton.Name = StringDecoder.DecryptString(-580162943);
        this.okButton.SetExternalToolTip(null);
        this.okButton.Size = new Size(98, 38);
        this.okButton.TabIndex = 13;
        this.okButton.Text = StringDecoder.DecryptString(-580226711);
        this.okButton.AddClickHandler(OnOkClick);
        this.mainPanel.Controls.Add(this.applyCheckBox);
        this.mainPanel.Controls.Add(this.mirrorCheckBox);
        this.mainPanel.Controls.Add(this.numberTextBox);
        this.mainPanel.Controls.Add(this.numberLabel);
        this.mainPanel.Controls.Add(this.advancedCheckBox);
        this.mainPanel.Controls.Add(this.tagLabel);
        this.mainPanel.Controls.Add(this.tagComboBox);
        this.mainPanel.Controls.Add(this.nameTextBox);
        this.mainPanel.Controls.Add(this.nameLabel);
        this.mainPanel.Dock = DockStyle.Top;
        this.mainPanel.Location = new Point(0, 0);
        this.mainPanel.Name = StringDecoder.DecryptString(-580226691);
        this.mainPanel.Size = new Size(563, 178);
        this.mainPanel.TabIndex = 7;
        this.applyCheckBox.AutoSize = true;
        this.applyCheckBox.Checked = true;
        this.applyCheckBox.CheckState = CheckState.Checked;
        this.applyCheckBox.Location = new Point(201, 137);
        this.applyCheckBox.Name = StringDecoder.DecryptString(-580226803);
        this.applyCheckBox.Size = new Size(126, 18);
        this.applyCheckBox.TabIndex = 5;
        this.applyCheckBox.Text = StringDecoder.DecryptString(-580226786);
        this.applyCheckBox.UseVisualStyleBackColor = true;
        this.mirrorCheckBox.AutoSize = true;
        this.mirrorCheckBox.Location = new Point(17, 137);
        this.mirrorCheckBox.Name = StringDecoder.DecryptString(-580226765);
        this.mirrorCheckBox.Size = new Size(108, 18);
        this.mirrorCheckBox.TabIndex = 3;
        this.mirrorCheckBox.Text = StringDecoder.DecryptString(-580226878);
        this.mirrorCheckBox.UseVisualStyleBackColor = true;
        this.mirrorCheckBox.CheckedChanged += new EventHandler(OnMirrorCheckedChanged);
        this.numberTextBox.Location = new Point(17, 27);
        this.numberTextBox.Name = StringDecoder.DecryptString(-580226853);
        this.numberTextBox.Size = new Size(74, 22);
        this.numberTextBox.TabIndex = 0;
        this.numberLabel.AutoSize = true;
        this.numberLabel.Location = new Point(14, 10);
        this.numberLabel.Name = StringDecoder.DecryptString(-580226833);
        this.numberLabel.Size = new Size(84, 14);
        this.numberLabel.TabIndex = 9;
        this.numberLabel.Text = StringDecoder.DecryptString(-580226829);
        this.advancedCheckBox.AutoSize = true;
        this.advancedCheckBox.Location = new Point(17, 156);
        this.advancedCheckBox.Name = StringDecoder.DecryptString(-580226944);
        this.advancedCheckBox.Size = new Size(131, 18);
        this.advancedCheckBox.TabIndex = 4;
        this.advancedCheckBox.Text = StringDecoder.DecryptString(-580226927);
        this.advancedCheckBox.UseVisualStyleBackColor = true;
        this.advancedCheckBox.CheckedChanged += new EventHandler(OnAdvancedCheckedChanged);
        this.tagLabel.AutoSize = true;
        this.tagLabel.Location = new Point(14, 94);
        this.tagLabel.Name = StringDecoder.DecryptString(-580226889);
        this.tagLabel.Size = new Size(60, 14);
        this.tagLabel.TabIndex = 7;
        this.tagLabel.Text = StringDecoder.DecryptString(-580183538);
        this.tagComboBox.DrawMode = DrawMode.OwnerDrawFixed;
        this.tagComboBox.SetHint(StringDecoder.DecryptString(-580183369));
        this.tagComboBox.ForeColor = Color.FromArgb(127, 127, 127);
        this.tagComboBox.FormattingEnabled = true;
        this.tagComboBox.Location = new Point(17, 111);
        this.tagComboBox.Name = StringDecoder.DecryptString(-580227003);
        this.tagComboBox.Size = new Size(335, 23);
        this.tagComboBox.TabIndex = 2;
        this.tagComboBox.SetTypedText(string.Empty);
        this.tagComboBox.KeyDown += new KeyEventHandler((sender, args) => {
            if (args.KeyCode == Keys.Return) {
                nameTextBox.Focus();
                tagComboBox.Focus();
                OnOkClick(sender, new EventArgs());
            }

            if (args.KeyCode == Keys.Tab) {
                buttonPanel.Focus();
                okButton.Focus();
            }
        });
        this.nameTextBox.Location = new Point(17, 69);
        this.nameTextBox.Name = StringDecoder.DecryptString(-580163767);
        this.nameTextBox.Size = new Size(335, 22);
        this.nameTextBox.TabIndex = 1;
        this.nameTextBox.KeyDown += OnNameKeyDown;
        this.nameLabel.AutoSize = true;
        this.nameLabel.Location = new Point(14, 52);
        this.nameLabel.Name = StringDecoder.DecryptString(-580160169);
        this.nameLabel.Size = new Size(72, 14);
        this.nameLabel.TabIndex = 4;
        this.nameLabel.Text = StringDecoder.DecryptString(-580226989);
        this.fadeInTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.fadeInTextBox.Location = new Point(171, 5);
        this.fadeInTextBox.Name = StringDecoder.DecryptString(-580226974);
        this.fadeInTextBox.Size = new Size(42, 22);
        this.fadeInTextBox.TabIndex = 6;
        this.fadeInTextBox.Validating += OnNumberValidating;
        this.advancedPanel.Controls.Add(this.fadeOutLabel);
        this.advancedPanel.Controls.Add(this.fadeInLabel);
        this.advancedPanel.Controls.Add(this.fadeOutTextBox);
        this.advancedPanel.Controls.Add(this.stepUnitLabel);
        this.advancedPanel.Controls.Add(this.speedUnitLabel);
        this.advancedPanel.Controls.Add(this.fadeUnitLabel);
        this.advancedPanel.Controls.Add(this.stepLabel);
        this.advancedPanel.Controls.Add(this.stepTextBox);
        this.advancedPanel.Controls.Add(this.stepCheckBox);
        this.advancedPanel.Controls.Add(this.speedTextBox);
        this.advancedPanel.Controls.Add(this.speedLabel);
        this.advancedPanel.Controls.Add(this.fadeLabel);
        this.advancedPanel.Controls.Add(this.fadeInTextBox);
        this.advancedPanel.Location = new Point(0, 182);
        this.advancedPanel.Name = StringDecoder.DecryptString(-580226945);
        this.advancedPanel.Size = new Size(366, 116);
        this.advancedPanel.TabIndex = 8;
        this.fadeOutLabel.AutoSize = true;
        this.fadeOutLabel.Location = new Point(218, 5);
        this.fadeOutLabel.Name = StringDecoder.DecryptString(-580161434);
        this.fadeOutLabel.Size = new Size(43, 14);
        this.fadeOutLabel.TabIndex = 21;
        this.fadeOutLabel.Text = StringDecoder.DecryptString(-580182171);
        this.fadeInLabel.AutoSize = true;
        this.fadeInLabel.Location = new Point(122, 5);
        this.fadeInLabel.Name = StringDecoder.DecryptString(-580161161);
        this.fadeInLabel.Size = new Size(26, 14);
        this.fadeInLabel.TabIndex = 20;
        this.fadeInLabel.Text = StringDecoder.DecryptString(-580182206);
        this.fadeOutTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.fadeOutTextBox.Location = new Point(274, 3);
        this.fadeOutTextBox.Name = StringDecoder.DecryptString(-580227072);
        this.fadeOutTextBox.Size = new Size(42, 22);
        this.fadeOutTextBox.TabIndex = 19;
        this.fadeOutTextBox.Validating += OnNumberValidating;
        this.stepUnitLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.stepUnitLabel.AutoSize = true;
        this.stepUnitLabel.Location = new Point(333, 95);
        this.stepUnitLabel.Name = StringDecoder.DecryptString(-580162640);
        this.stepUnitLabel.Size = new Size(30, 14);
        this.stepUnitLabel.TabIndex = 18;
        this.stepUnitLabel.Text = StringDecoder.DecryptString(-580176618);
        this.speedUnitLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.speedUnitLabel.AutoSize = true;
        this.speedUnitLabel.Location = new Point(333, 35);
        this.speedUnitLabel.Name = StringDecoder.DecryptString(-580161287);
        this.speedUnitLabel.Size = new Size(19, 14);
        this.speedUnitLabel.TabIndex = 16;
        this.speedUnitLabel.Text = StringDecoder.DecryptString(-580175285);
        this.fadeUnitLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.fadeUnitLabel.AutoSize = true;
        this.fadeUnitLabel.Location = new Point(333, 6);
        this.fadeUnitLabel.Name = StringDecoder.DecryptString(-580161318);
        this.fadeUnitLabel.Size = new Size(30, 14);
        this.fadeUnitLabel.TabIndex = 15;
        this.fadeUnitLabel.Text = StringDecoder.DecryptString(-580176618);
        this.stepLabel.AutoSize = true;
        this.stepLabel.Location = new Point(10, 94);
        this.stepLabel.Name = StringDecoder.DecryptString(-580161251);
        this.stepLabel.Size = new Size(76, 14);
        this.stepLabel.TabIndex = 11;
        this.stepLabel.Text = StringDecoder.DecryptString(-580227041);
        this.stepTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.stepTextBox.Location = new Point(258, 92);
        this.stepTextBox.Name = StringDecoder.DecryptString(-580227028);
        this.stepTextBox.Size = new Size(58, 22);
        this.stepTextBox.TabIndex = 9;
        this.stepTextBox.Validating += OnNumberValidating;
        this.stepCheckBox.AutoSize = true;
        this.stepCheckBox.Location = new Point(13, 63);
        this.stepCheckBox.Name = StringDecoder.DecryptString(-580227013);
        this.stepCheckBox.Size = new Size(80, 18);
        this.stepCheckBox.TabIndex = 8;
        this.stepCheckBox.Text = StringDecoder.DecryptString(-580225077);
        this.stepCheckBox.UseVisualStyleBackColor = true;
        this.stepCheckBox.CheckedChanged += new EventHandler(OnStepCheckedChanged);
        this.speedTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.speedTextBox.Location = new Point(274, 32);
        this.speedTextBox.Name = StringDecoder.DecryptString(-580225061);
        this.speedTextBox.Size = new Size(42, 22);
        this.speedTextBox.TabIndex = 7;
        this.speedTextBox.Validating += OnNumberValidating;
        this.speedLabel.AutoSize = true;
        this.speedLabel.Location = new Point(5, 34);
        this.speedLabel.Name = StringDecoder.DecryptString(-580161118);
        this.speedLabel.Size = new Size(113, 14);
        this.speedLabel.TabIndex = 3;
        this.speedLabel.Text = StringDecoder.DecryptString(-580225047);
        this.fadeLabel.AutoSize = true;
        this.fadeLabel.Location = new Point(5, 6);
        this.fadeLabel.Name = StringDecoder.DecryptString(-580161032);
        this.fadeLabel.Size = new Size(111, 14);
        this.fadeLabel.TabIndex = 0;
        this.fadeLabel.Text = StringDecoder.DecryptString(-580225137);
        this.mirrorPanel.Controls.Add(this.mirrorFixtureLabel);
        this.mirrorPanel.Controls.Add(this.mirrorFixtureComboBox);
        this.mirrorPanel.Controls.Add(this.mirrorGroupLabel);
        this.mirrorPanel.Controls.Add(this.mirrorGroupComboBox);
        this.mirrorPanel.Location = new Point(0, 303);
        this.mirrorPanel.Name = StringDecoder.DecryptString(-580225114);
        this.mirrorPanel.Size = new Size(366, 78);
        this.mirrorPanel.TabIndex = 9;
        this.mirrorFixtureLabel.AutoSize = true;
        this.mirrorFixtureLabel.Location = new Point(6, 10);
        this.mirrorFixtureLabel.Name = StringDecoder.DecryptString(-580158624);
        this.mirrorFixtureLabel.Size = new Size(60, 28);
        this.mirrorFixtureLabel.TabIndex = 3;
        this.mirrorFixtureLabel.Text = StringDecoder.DecryptString(-580225097);
        this.mirrorFixtureComboBox.DrawMode = DrawMode.OwnerDrawFixed;
        this.mirrorFixtureComboBox.ForeColor = Color.FromArgb(127, 127, 127);
        this.mirrorFixtureComboBox.FormattingEnabled = true;
        this.mirrorFixtureComboBox.Location = new Point(80, 9);
        this.mirrorFixtureComboBox.Name = StringDecoder.DecryptString(-580225202);
        this.mirrorFixtureComboBox.Size = new Size(272, 23);
        this.mirrorFixtureComboBox.TabIndex = 10;
        this.mirrorGroupLabel.AutoSize = true;
        this.mirrorGroupLabel.Location = new Point(3, 45);
        this.mirrorGroupLabel.Name = StringDecoder.DecryptString(-580162885);
        this.mirrorGroupLabel.Size = new Size(40, 14);
        this.mirrorGroupLabel.TabIndex = 1;
        this.mirrorGroupLabel.Text = StringDecoder.DecryptString(-580225190);
        this.mirrorGroupComboBox.DrawMode = DrawMode.OwnerDrawFixed;
        this.mirrorGroupComboBox.ForeColor = Color.FromArgb(127, 127, 127);
        this.mirrorGroupComboBox.FormattingEnabled = true;
        this.mirrorGroupComboBox.Location = new Point(80, 45);
        this.mirrorGroupComboBox.Name = StringDecoder.DecryptString(-580225170);
        this.mirrorGroupComboBox.Size = new Size(272, 23);
        this.mirrorGroupComboBox.TabIndex = 11;
        this.AutoScaleMode = AutoScaleMode.None;
        this.SetClientSize(new Size(563, 593));
        this.Controls.Add(this.mirrorPanel);
        this.Controls.Add(this.advancedPanel);
        this.Controls.Add(this.mainPanel);
        this.Controls.Add(this.buttonPanel);
        this.SetBorderStyle(FormBorderStyle.FixedDialog);
        this.SetResizable(false);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = StringDecoder.DecryptString(-580225167);
        ShowInTaskbar = false;
        this.SizeGripStyle = SizeGripStyle.Hide;
        this.StartPosition = FormStartPosition.CenterScreen;
        this.SetRestoredSize(new Size(567, 617));
        this.Text = StringDecoder.DecryptString(-580225265);
        this.Load += new EventHandler((sender, args) => this.nameTextBox.Focus());
        this.Shown += new EventHandler((sender, args) => this.nameTextBox.Focus());
        this.VisibleChanged += OnVisibleChanged;
        this.FormClosed += OnFormClosed;
        this.buttonPanel.ResumeLayout(false);
        this.mainPanel.ResumeLayout(false);
        this.mainPanel.PerformLayout();
        this.advancedPanel.ResumeLayout(false);
        this.advancedPanel.PerformLayout();
        this.mirrorPanel.ResumeLayout(false);
        this.mirrorPanel.PerformLayout();
        this.ResumeLayout(false);
    }

    /// <summary>
    /// The sender's Tag must hold a ChannelInfo, as set in the channel constructor.
    /// </summary>
    private void OnChannelButtonClick(object sender, EventArgs args) {
        var channel = (ChannelInfo) ((ImageToggleButton) sender).Tag;
        // Stored so that LoadItem, ConfirmOverwrite and ShowModalWithResult see the latest pick.
        selectedChannel = channel;
        // Without CreateNew the preset number is used. With CreateNew the project's next
        // static-state number is used. If no project is active, the text is left unchanged.
        if ((channel.Kind & ChannelType.CreateNew) == 0) {
            this.numberTextBox.Text = presetNumber.ToString();
        } else if (AppController.ActiveProject() != null) {
            this.numberTextBox.Text = AppController.ActiveProject().GetNextStaticStateNumber().ToString();
        }

        // A LockNumber channel disables the box, so the number just written above cannot be
        // changed.
        this.numberTextBox.Enabled = (channel.Kind & ChannelType.LockNumber) == 0;
        // All buttons are cleared before the sender is set, so only one channel stays active, like
        // a radio group.
        foreach (Control control in this.mainPanel.Controls) {
            var button = control as ImageToggleButton;
            if (button != null) {
                // OK, Cancel and save-and-show live in buttonPanel, not mainPanel, so only the
                // channel buttons are reset here.
                button.SetActiveState(false);
            }
        }

        ((ImageToggleButton) sender).SetActiveState(true);
    }

    /// <summary>
    /// Emptying the tag list matters because LoadItem appends to it with AddRange.
    /// </summary>
    private void ClearFields() {
        this.nameTextBox.Text = string.Empty;
        this.tagComboBox.SetTypedText(string.Empty);
        this.tagComboBox.Items.Clear();
    }

    /// <summary>
    /// Reads the levels of the loaded item, so LoadItem must set editedItem before calling this.
    /// </summary>
    private void FillMirrorFixtures() {
        // Only a static state has levels to mirror. For other items the fixture list stays empty.
        var state = (object) editedItem as LimeLight.LLDataStructure.StaticState;
        if (state != null) {
            foreach (FixtureSetting setting in state.GetAllLevels(false)) {
                // A fixture can appear in several settings, so each one is listed once.
                if (!this.mirrorFixtureComboBox.Items.Contains(setting.Fixture)) {
                    this.mirrorFixtureComboBox.Items.Add(setting.Fixture);
                }
            }
        }
    }

    /// <summary>
    /// Needs an active project. The group count is read again on every pass.
    /// </summary>
    private void FillMirrorGroups() {
        for (var index = 0; index < AppController.ActiveProject().FixtureGroupCount(); index++) {
            this.mirrorGroupComboBox.Items.Add(AppController.ActiveProject().GetFixtureGroupAt(index));
        }

        // The root group goes after the project's own groups.
        this.mirrorGroupComboBox.Items.Add(AppController.ActiveProject().RootGroup);
    }

    /// <summary>
    /// Shows the dialog without blocking and returns at once. The outcome is visible only through
    /// DialogResult after closing.
    /// </summary>
    public void ShowEditor(Fixture2 item) {
        LoadItem(item);
        Show();
    }

    /// <summary>
    /// Blocks until the dialog closes. SaveItem returns Yes or No and OnCancelClick returns Cancel.
    /// Closing through the frame also gives Cancel, as WinForms does for any modal form closed
    /// without a result.
    /// </summary>
    public DialogResult ShowModal(Fixture2 item) {
        LoadItem(item);
        return ShowDialog();
    }

    /// <summary>
    /// The channel picked last is handed back whatever the dialog result, Cancel included.
    /// </summary>
    public DialogResult ShowModalWithResult(Fixture2 item, ref ChannelInfo channel) {
        // This Cancel is overwritten at once by ShowDialog's own result.
        var result = DialogResult.Cancel;
        LoadItem(item);
        result = ShowDialog();
        channel = selectedChannel;
        return result;
    }

    /// <summary>
    /// Suspends background tasks, fills the labels, tag list and next number by element type, then
    /// loads the fields in create or edit form.
    /// </summary>
    private void LoadItem(Fixture2 item) {
        // Paired with the calls in OnFormClosed and OnVisibleChanged, which pass false or the
        // current visibility.
        AppController.Tasks.SetSuspended(true);
        editedItem = item;
        ClearFields();
        string nextNumber;
        nextNumber = string.Empty;
        // An element name that matches none of the branches leaves the labels unchanged, the tag
        // list empty and nextNumber empty.
        var elementName = item.GetElementName();
        // Only this branch shows the mirror box and fills both mirror lists, which SaveItem's cast
        // to StaticState depends on.
        if (elementName == StringDecoder.DecryptString(-580130210)) {
            this.mirrorCheckBox.Visible = true;
            FillMirrorFixtures();
            FillMirrorGroups();
            this.numberLabel.Text = StringDecoder.DecryptString(-580225249);
            this.nameLabel.Text = StringDecoder.DecryptString(-580225237);
            this.Text = StringDecoder.DecryptString(-580138700);
            this.tagComboBox.Items.AddRange(showData.GetStaticStates());
            double number = showData.GetNextStaticStateNumber();
            nextNumber = number.ToString();
        } else if (elementName == StringDecoder.DecryptString(-580173439)) {
            this.mirrorCheckBox.Visible = false;
            this.numberLabel.Text = StringDecoder.DecryptString(-580225223);
            this.nameLabel.Text = StringDecoder.DecryptString(-580225321);
            this.Text = StringDecoder.DecryptString(-580225305);
            this.tagComboBox.Items.AddRange(showData.GetCues());
            double number = showData.GetNextCueNumber();
            nextNumber = number.ToString();
        } else if (elementName == StringDecoder.DecryptString(-580173404) ||
                   elementName == StringDecoder.DecryptString(-580150134)) {
            this.mirrorCheckBox.Visible = false;
            this.numberLabel.Text = StringDecoder.DecryptString(-580225304);
            this.nameLabel.Text = StringDecoder.DecryptString(-580225406);
            this.Text = StringDecoder.DecryptString(-580225378);
            this.tagComboBox.Items.AddRange(showData.GetCueLists());
            double number = showData.GetNextCueListNumber();
            nextNumber = number.ToString();
        }

        // Fallback speed text. In both branches below it is overwritten.
        this.speedTextBox.Text = StringDecoder.DecryptString(-580178644);
        // Fade in and fade out both start from the same default fade time.
        if (!editMode) {
            this.numberTextBox.Text = nextNumber;
            this.fadeInTextBox.Text = showData.GetDefaultFadeTime().ToString();
            this.speedTextBox.Text = showData.GetDefaultFadeSpeed().ToString();
            this.fadeOutTextBox.Text = showData.GetDefaultFadeTime().ToString();
            this.stepTextBox.Text = showData.GetDefaultFadeStep().ToString();
        } else {
            // In edit mode the number box shows the item's stored level, not a new number.
            this.numberTextBox.Text = item.GetLevel().ToString();
            this.nameTextBox.Text = item.GetDisplayName();
            SetTagText(item.GetTag());
            // Stored times are in milliseconds and shown in seconds, so 2500 shows as 2.5. Speed
            // is stored as a fraction and shown as a percent, so 0.75 shows as 75.
            this.fadeInTextBox.Text = (((MeasureSetting) (object) item).GetSecondLong() / 1000f).ToString();
            this.speedTextBox.Text = (((MeasureSetting) (object) item).GetSixthFloat() * 100f).ToString();
            this.fadeOutTextBox.Text = (((MeasureSetting) (object) item).GetFirstLong() / 1000f).ToString();
            this.stepTextBox.Text = (((MeasureSetting) (object) item).GetThirdLong() / 1000f).ToString();
            // A negative stored step means "no step". SaveItem writes -1 for it.
            this.stepCheckBox.Checked = ((MeasureSetting) (object) item).GetThirdLong() >= 0;
        }

        // Runs after the edit branch, so a picked channel without CreateNew always wins. It sets
        // the preset number and reloads the item's name and tag.
        if ((selectedChannel.Id >= 0) && ((selectedChannel.Kind & ChannelType.CreateNew) == 0)) {
            this.numberTextBox.Text = presetNumber.ToString();
            this.nameTextBox.Text = item.GetDisplayName();
            SetTagText(item.GetTag());
        }
    }

    /// <summary>
    /// Sets the typed text only. The tag list itself is left as LoadItem filled it.
    /// </summary>
    private void SetTagText(string tag) {
        this.tagComboBox.SetTypedText(tag);
    }

    /// <summary>
    /// Any answer other than the first button counts as refusal, and SaveItem then stops without
    /// writing anything.
    /// </summary>
    private bool ConfirmOverwrite(string typeName, double number) {
        // A confirmation is only asked for when a new item would take the number of an existing
        // one. Edits and preset channels go through silently.
        if (((selectedChannel.Kind & ChannelType.CreateNew) == 0) || editMode) {
            return true;
        }

        var result =
            MessageDialog.ShowMessage(
                typeName + StringDecoder.DecryptString(-580159515) + number + StringDecoder.DecryptString(-580225365) + typeName + StringDecoder.DecryptString(-580157934),
                StringDecoder.DecryptString(-580225427), StringDecoder.DecryptString(-580158109), StringDecoder.DecryptString(-580158103), string.Empty, MessageDialog.IconKind.Question);
        return result == MessageDialog.MessageResult.Button1;
    }

    /// <summary>
    /// Returns true when no item holds the number, or when the user agrees to overwrite. The found
    /// item is still handed out so the caller can raise the change event.
    /// </summary>
    private bool CheckExistingItem(double number, out Fixture2 existing) {
        // The lookup uses the edited item's element name, so only items of the same kind can clash
        // on a number.
        existing = AppController.ActiveProject().GetItemByTypeAndNumber(editedItem.GetElementName(), number);
        if (existing != null) {
            if (ConfirmOverwrite(editedItem.PresentableClassName, number)) {
                return true;
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// Only the speed field has an upper limit of 100, and no field has a lower one. The name
    /// checked here must match the one SaveItem passes for speed.
    /// </summary>
    private bool TryParseValue(string fieldName, string text, out float value) {
        // Parses with the current culture's number format. For speed, 150 is rejected while 100
        // and −5 pass.
        if (float.TryParse(text, out value)) {
            if (fieldName == StringDecoder.DecryptString(-580152844)) {
                if (value <= 100f) {
                    return true;
                }

                MessageBox.Show(
                    fieldName + StringDecoder.DecryptString(-580225423),
                    StringDecoder.DecryptString(-580225265), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            return true;
        }

        MessageBox.Show(
            fieldName + StringDecoder.DecryptString(-580225497),
            StringDecoder.DecryptString(-580225265), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return false;
    }

    /// <summary>
    /// When SaveItem fails, its message has already been shown and the dialog stays open for
    /// correction.
    /// </summary>
    private void OnOkClick(object sender, EventArgs args) {
        // Moving focus off a timing box runs its Validating handler, so corrected text is what
        // gets parsed below.
        this.saveAndShowButton.Focus();
        if (SaveItem()) {
            Close();
        }
    }

    /// <summary>
    /// Returns true only when every field is valid, the item has been written, and DialogResult is
    /// set. Any false return leaves the dialog open.
    /// </summary>
    private bool SaveItem() {
        double number;
        Fixture2 existing;
        LimeLight.LLDataStructure.StaticState state;
        float fadeIn, speed, step;
        FixturePairEventArgs change;
        // The number must parse as a double and be zero or more. Otherwise the label text, without
        // its last character, names the field in the message.
        if (double.TryParse(numberTextBox.Text, out number) && (number >= 0)) {
            if (CheckExistingItem(number, out existing)) {
                state = (object) editedItem as LimeLight.LLDataStructure.StaticState;
                if (state != null) {
                    // Called once the number is accepted and any overwrite is confirmed, before
                    // the timings are checked.
                    state.MarkAttrMaps();
                }

                float fadeOut;
                // Fields are checked in the order fade in, speed, fade out, step, and the first
                // failure stops the save with its own message.
                if (!TryParseValue(StringDecoder.DecryptString(-580225588), fadeInTextBox.Text, out fadeIn)) {
                    return false;
                }

                if (!TryParseValue(StringDecoder.DecryptString(-580152844), speedTextBox.Text, out speed)) {
                    return false;
                }

                if (!TryParseValue(StringDecoder.DecryptString(-580225572), fadeOutTextBox.Text, out fadeOut)) {
                    return false;
                }

                if (stepCheckBox.Checked) {
                    if (!TryParseValue(StringDecoder.DecryptString(-580225545), stepTextBox.Text, out step)) {
                        return false;
                    }
                } else {
                    // -1 marks the step as unused, matching the check on load.
                    step = -1f;
                }

                // Number, name and tag are written only after every timing has parsed.
                editedItem.SetLevel(number);
                editedItem.SetDisplayName(nameTextBox.Text);
                editedItem.SetTag(tagComboBox.GetTypedText());
                // The element with this name keeps no timings and no mirroring, so only number,
                // name and tag are written for it.
                if (editedItem.GetElementName() != StringDecoder.DecryptString(-580173404)) {
                    ((MeasureSetting) (object) editedItem).SetFirstLong((long) (fadeOut * 1000f));
                    ((MeasureSetting) (object) editedItem).SetSecondLong((long) (fadeIn * 1000f));
                    ((MeasureSetting) (object) editedItem).SetSixthFloat(speed / 100f);
                    // Seconds are converted to whole milliseconds, cutting off the rest. For
                    // example, 2.5 becomes 2500 and 0.0015 becomes 1.
                    if (step >= 0) {
                        ((MeasureSetting) (object) editedItem).SetThirdLong((long) (step * 1000f));
                    } else {
                        ((MeasureSetting) (object) editedItem).SetThirdLong(-1L);
                    }

                    // Casts to StaticState. The mirror box is only made visible when a static
                    // state is loaded.
                    if (mirrorCheckBox.Checked) {
                        ((LimeLight.LLDataStructure.StaticState) (object) editedItem).mirroredFixt =
                            (LimeLight.LLDataStructure.Fixture) this.mirrorFixtureComboBox.SelectedItem;
                        ((LimeLight.LLDataStructure.StaticState) (object) editedItem).GroupMirrored =
                            (LimeLight.LLDataStructure.fixtureGroup) this.mirrorGroupComboBox.SelectedItem;
                    }
                }

                // Other views are only told of a change when an existing item with this number is
                // replaced.
                if (existing != null) {
                    change = new FixturePairEventArgs(existing, editedItem);
                    AppController.ActiveProject().SendItemChange(change);
                }

                // The apply box decides the result. Yes asks the caller to apply the item, No only
                // to store it.
                if (applyCheckBox.Checked) {
                    this.DialogResult = DialogResult.Yes;
                } else {
                    this.DialogResult = DialogResult.No;
                }

                return true;
            }

            return false;
        }

        // Reached only when the number text does not parse or is negative.
        string fieldName = this.numberLabel.Text.Substring(0, this.numberLabel.Text.Length - 1);
        MessageBox.Show(
            fieldName + StringDecoder.DecryptString(-580225659),
            StringDecoder.DecryptString(-580225265), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return false;
    }

    /// <summary>
    /// Setting the result before Close makes the modal callers see Cancel.
    /// </summary>
    private void OnCancelClick(object sender, EventArgs args) {
        this.DialogResult = DialogResult.Cancel;
        this.Close();
    }

    /// <summary>
    /// The static entry points use the model from SetModel, so it must be called first.
    /// </summary>
    public static DialogResult Show(Fixture2 item) {
        // Each call builds a fresh dialog in create mode from the shared model.
        instance = new StaticStateEditDialog2(model);
        return instance.ShowModal(item);
    }

    /// <summary>
    /// The same as Show, but edit picks whether the item's own values or the defaults are loaded.
    /// </summary>
    public static DialogResult ShowWithMode(Fixture2 item, bool edit) {
        instance = new StaticStateEditDialog2(model, edit);
        return instance.ShowModal(item);
    }

    /// <summary>
    /// The caller's channel is replaced with the dialog's last pick, even after Cancel.
    /// </summary>
    public static DialogResult ShowPresetPicker(Fixture2 item, ArrayList channels, ref ChannelInfo channel, double number) {
        var selected = new ChannelInfo();
        instance = new StaticStateEditDialog2(model, channels, number);
        var result = instance.ShowModalWithResult(item, ref selected);
        channel = selected;
        return result;
    }

    /// <summary>
    /// Must run before Show, ShowWithMode or ShowPresetPicker, because they all read this field.
    /// </summary>
    public static void SetModel(ShowData data) {
        model = data;
    }

    public static ShowData GetModel() {
        return model;
    }

    /// <summary>
    /// Sizes the window to the visible panels. With only the main panel, the height is 178 + 45 + 6
    /// = 229. Advanced adds 116 + 6, and mirror adds 78 + 6.
    /// </summary>
    private void UpdateLayout() {
        // The width is always the advanced panel's 366 px, even when that panel is hidden. With
        // both panels shown the height is 229 + 122 + 84 = 435.
        var height = 0;
        if (this.advancedCheckBox.Checked) {
            this.advancedPanel.Show();
            height += this.advancedPanel.Height + 6;
        } else {
            this.advancedPanel.Hide();
        }

        if (this.mirrorCheckBox.Checked) {
            if (!this.advancedCheckBox.Checked) {
                // Mirror sits under whichever panel is shown above it.
                this.mirrorPanel.Top = this.mainPanel.Bottom + 6;
            } else {
                this.mirrorPanel.Top = this.advancedPanel.Bottom + 6;
            }

            height += this.mirrorPanel.Height + 6;
            this.mirrorPanel.Show();
        } else {
            this.mirrorPanel.Hide();
        }

        height += this.mainPanel.Height + this.buttonPanel.Height + 6;
        // Sets the client area directly, so the fixed-size dialog still resizes.
        this.SetClientSizeCore(this.advancedPanel.Width, height);
    }

    private void OnAdvancedCheckedChanged(object sender, EventArgs args) {
        UpdateLayout();
    }

    /// <summary>
    /// Keeps the step box usable only while the step box is checked, matching SaveItem, which
    /// parses step only in that case.
    /// </summary>
    private void UpdateStepEnabled() {
        if (this.stepCheckBox.Checked) {
            this.stepTextBox.Enabled = true;
        } else {
            this.stepTextBox.Enabled = false;
        }
    }

    private void OnStepCheckedChanged(object sender, EventArgs args) {
        UpdateStepEnabled();
    }

    private void OnMirrorCheckedChanged(object sender, EventArgs args) {
        UpdateLayout();
    }

    /// <summary>
    /// Follows the same steps as OnOkClick and additionally opens the presentation before closing.
    /// </summary>
    private void OnSaveAndShowClick(object sender, EventArgs args) {
        this.saveAndShowButton.Focus();
        var saved = SaveItem();
        if (saved) {
            // Only after a successful save, so the presentation shows the stored values.
            AppController.ShowPresentation(this.editedItem, true);
            Close();
        }
    }

    /// <summary>
    /// Together with the tag box's Enter handler, Enter in the name box then Enter in the tag box
    /// saves the dialog.
    /// </summary>
    private void OnNameKeyDown(object sender, KeyEventArgs args) {
        if (args.KeyCode == Keys.Return) {
            this.tagComboBox.Focus();
        }
    }

    /// <summary>
    /// Resumes the tasks suspended in LoadItem, whatever the dialog result was.
    /// </summary>
    private void OnFormClosed(object sender, FormClosedEventArgs args) {
        AppController.Tasks.SetSuspended(false);
    }

    /// <summary>
    /// Hiding the dialog resumes tasks and showing it suspends them again.
    /// </summary>
    private void OnVisibleChanged(object sender, EventArgs args) {
        AppController.Tasks.SetSuspended(this.Visible);
    }

    /// <summary>
    /// Text that fails to parse is reported and reset to the fallback. A speed above 100 is
    /// replaced and reported too.
    /// </summary>
    private void OnNumberValidating(object sender, CancelEventArgs args) {
        // Cancel stays set on bad text, so WinForms keeps focus in this box even after the text is
        // reset.
        var textBox = sender as TextBox;
        var value = EnumHelper.ParseLong(ref args, ref textBox);
        if (args.Cancel) {
            FormManager.GetMainWindow().showStatusWithIcon(StringDecoder.DecryptString(-580225617), StringDecoder.DecryptString(-580164307));
            textBox.Text = StringDecoder.DecryptString(-580178644);
        }

        // Matched by control name, so only the speed box is checked. For example, 150 typed there
        // is replaced and a status message is shown.
        if ((textBox.Name == StringDecoder.DecryptString(-580225061)) && (value > 100)) {
            this.speedTextBox.Text = StringDecoder.DecryptString(-580225711);
            FormManager.GetMainWindow().showStatusWithIcon(StringDecoder.DecryptString(-580225689), StringDecoder.DecryptString(-580164307));
        }
    }
}
