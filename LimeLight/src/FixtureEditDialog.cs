/*
 * Drives a modal editor for one fixture group's input binding: the user picks a mode, up to three
 * axis categories with one attribute each and a flag per axis, or picks a preset entry that fills
 * all of these at once. The constructor fills the mode, axis and preset lists, and SetCue must
 * then be called with the group to edit, which loads its values and selects the preset that
 * matches them. Axis combo changes rebuild the paired attribute combo, while flag and attribute
 * changes re-run preset matching. m_inProgrammaticChange suppresses those reactions while the
 * dialog fills itself in. Values are written back to the group only when the dialog closes with an
 * OK result.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#pragma warning disable 1591

public sealed class FixtureEditDialog : CustomFrameForm
{
    /// <summary>
    /// Form height when a preset entry is selected; the per-axis rows, placed from y 198 to 457,
    /// lie mostly below it and are reachable only at expandedHeight.
    /// </summary>
    static int collapsedHeight = 285;
    static int expandedHeight = 550;

    #region Fields

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TextBox m_txtInputName;
    private System.Windows.Forms.Label m_lblInputName;
    private System.Windows.Forms.Label m_labelD;
    private OwnerDrawComboBox m_cbInputDevice;
    private System.Windows.Forms.Label m_lblD;
    private System.Windows.Forms.Label m_lblX;
    private System.Windows.Forms.Label m_lblY;
    private System.Windows.Forms.Label m_lblZ;
    private OwnerDrawComboBox m_cbInXAxis;
    private OwnerDrawComboBox m_cbInXAmp;
    private OwnerDrawComboBox m_cbInYAmp;
    private OwnerDrawComboBox m_cbInYAxis;
    private OwnerDrawComboBox m_cbInZAmp;
    private OwnerDrawComboBox m_cbInZAxis;
    private System.Windows.Forms.CheckBox m_chkInZ;
    private System.Windows.Forms.CheckBox m_chkInY;
    private System.Windows.Forms.CheckBox m_chkInX;
    private OwnerDrawComboBox m_cbOutDevice;
    private System.Windows.Forms.Label m_lblRefreshRate;
    private System.Windows.Forms.TextBox m_txtRefreshInputBox;
    private System.Windows.Forms.Panel panel1;
    private ImageToggleButton m_btnCancel;
    private ImageToggleButton m_btnOk;
    /// <summary>
    /// Set by the OK and Cancel buttons so that TalkBackInput_FormClosing skips its save prompt;
    /// any other way of closing leaves it false and asks the user.
    /// </summary>
    private bool m_bCancelClose;
    /// <summary>
    /// Optional callers to refresh after closing; each is checked for null in
    /// TalkBackInput_FormClosed.
    /// </summary>
    public FixtureListForm2 parentView;
    public ToolbarPanel hostWindow;
    /// <summary>
    /// Name generated from the current mode and the group's level; the name box tracks it only
    /// while its text still equals it.
    /// </summary>
    private string m_defaultName;
    /// <summary>
    /// The group set by SetCue, edited in place and returned unchanged by reference from GetCue;
    /// most fill-in paths read it without a null check, so SetCue must come before any preset entry
    /// is selected.
    /// </summary>
    private FixtureGroup2 m_receiverBindingToEdit;
    private bool m_isFillingIn;
    /// <summary>
    /// True while controls are being set from data, so the mode and flag handlers do not rewrite
    /// the default name or re-run preset matching.
    /// </summary>
    private bool m_inProgrammaticChange;

    #endregion

    #region Constructor
    /// <summary>
    /// The axis combos must be filled after InitializeComponent has wired their handlers, because
    /// selecting index 0 there also fills the attribute combos. The refresh box takes the form's
    /// back colour so that it blends into the form.
    /// </summary>
    public FixtureEditDialog()
    {
        InitializeComponent();
        this.Height = collapsedHeight;
        this.Icon = ButtonPainter.GetResourceIcon(StringDecoder.DecryptString(-580170652));
        m_txtRefreshInputBox.BackColor = this.BackColor;
        m_populateInputDeviceCombos();
        m_populateAxisCombos();
        m_populateReceiverCombo();
    }

    #endregion

    #region Dispose 
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FixtureEditDialog));
        this.m_txtInputName = new System.Windows.Forms.TextBox();
        this.m_lblInputName = new System.Windows.Forms.Label();
        this.m_labelD = new System.Windows.Forms.Label();
        this.m_cbInputDevice = new OwnerDrawComboBox();
        this.m_lblD = new System.Windows.Forms.Label();
        this.m_lblX = new System.Windows.Forms.Label();
        this.m_lblY = new System.Windows.Forms.Label();
        this.m_lblZ = new System.Windows.Forms.Label();
        this.m_cbInXAxis = new OwnerDrawComboBox();
        this.m_cbInXAmp = new OwnerDrawComboBox();
        this.m_cbInYAmp = new OwnerDrawComboBox();
        this.m_cbInYAxis = new OwnerDrawComboBox();
        this.m_cbInZAmp = new OwnerDrawComboBox();
        this.m_cbInZAxis = new OwnerDrawComboBox();
        this.m_chkInZ = new System.Windows.Forms.CheckBox();
        this.m_chkInY = new System.Windows.Forms.CheckBox();
        this.m_chkInX = new System.Windows.Forms.CheckBox();
        this.m_cbOutDevice = new OwnerDrawComboBox();
        this.m_lblRefreshRate = new System.Windows.Forms.Label();
        this.m_txtRefreshInputBox = new System.Windows.Forms.TextBox();
        this.panel1 = new System.Windows.Forms.Panel();
        this.m_btnCancel = new ImageToggleButton();
        this.m_btnOk = new ImageToggleButton();
        this.panel1.SuspendLayout();
        this.SuspendLayout();
        // 
        // m_txtInputName
        // 
        this.m_txtInputName.Location = new System.Drawing.Point(17, 27);
        this.m_txtInputName.Name = StringDecoder.DecryptString(-580163767);
        this.m_txtInputName.Size = new System.Drawing.Size(335, 22);
        this.m_txtInputName.TabIndex = 7;
        // 
        // m_lblInputName
        // 
        this.m_lblInputName.AutoSize = true;
        this.m_lblInputName.Location = new System.Drawing.Point(14, 10);
        this.m_lblInputName.Name = StringDecoder.DecryptString(-580160169);
        this.m_lblInputName.Size = new System.Drawing.Size(101, 14);
        this.m_lblInputName.TabIndex = 6;
        this.m_lblInputName.Text = StringDecoder.DecryptString(-580223759);
        // 
        // m_labelD
        // 
        this.m_labelD.AutoSize = true;
        this.m_labelD.Location = new System.Drawing.Point(14, 52);
        this.m_labelD.Name = StringDecoder.DecryptString(-580226889);
        this.m_labelD.Size = new System.Drawing.Size(45, 14);
        this.m_labelD.TabIndex = 9;
        this.m_labelD.Text = StringDecoder.DecryptString(-580223860);
        // 
        // m_cbInputDevice
        // 
        this.m_cbInputDevice.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        this.m_cbInputDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.m_cbInputDevice.ForeColor = Color.FromArgb(127, 127, 127);
        this.m_cbInputDevice.FormattingEnabled = true;
        this.m_cbInputDevice.Location = new System.Drawing.Point(17, 69);
        this.m_cbInputDevice.Name = StringDecoder.DecryptString(-580223841);
        this.m_cbInputDevice.Size = new System.Drawing.Size(335, 23);
        this.m_cbInputDevice.TabIndex = 8;
        this.m_cbInputDevice.SelectedIndexChanged += new System.EventHandler(this.m_cbInputDevice_SelectedIndexChanged);
        // 
        // m_lblD
        // 
        this.m_lblD.AutoSize = true;
        this.m_lblD.Location = new System.Drawing.Point(14, 198);
        this.m_lblD.Name = StringDecoder.DecryptString(-580161032);
        this.m_lblD.Size = new System.Drawing.Size(132, 14);
        this.m_lblD.TabIndex = 10;
        this.m_lblD.Text = StringDecoder.DecryptString(-580223825);
        // 
        // m_lblX
        // 
        this.m_lblX.AutoSize = true;
        this.m_lblX.Location = new System.Drawing.Point(30, 226);
        this.m_lblX.Name = StringDecoder.DecryptString(-580161118);
        this.m_lblX.Size = new System.Drawing.Size(77, 14);
        this.m_lblX.TabIndex = 11;
        this.m_lblX.Text = StringDecoder.DecryptString(-580223933);
        // 
        // m_lblY
        // 
        this.m_lblY.AutoSize = true;
        this.m_lblY.Location = new System.Drawing.Point(30, 307);
        this.m_lblY.Name = StringDecoder.DecryptString(-580161161);
        this.m_lblY.Size = new System.Drawing.Size(78, 14);
        this.m_lblY.TabIndex = 12;
        this.m_lblY.Text = StringDecoder.DecryptString(-580223919);
        // 
        // m_lblZ
        // 
        this.m_lblZ.AutoSize = true;
        this.m_lblZ.Location = new System.Drawing.Point(30, 385);
        this.m_lblZ.Name = StringDecoder.DecryptString(-580161251);
        this.m_lblZ.Size = new System.Drawing.Size(77, 14);
        this.m_lblZ.TabIndex = 13;
        this.m_lblZ.Text = StringDecoder.DecryptString(-580223889);
        // 
        // m_cbInXAxis
        // 
        this.m_cbInXAxis.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        this.m_cbInXAxis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.m_cbInXAxis.ForeColor = Color.FromArgb(127, 127, 127);
        this.m_cbInXAxis.FormattingEnabled = true;
        this.m_cbInXAxis.Location = new System.Drawing.Point(143, 223);
        this.m_cbInXAxis.Name = StringDecoder.DecryptString(-580223875);
        this.m_cbInXAxis.Size = new System.Drawing.Size(209, 23);
        this.m_cbInXAxis.TabIndex = 14;
        this.m_cbInXAxis.SelectedIndexChanged += new System.EventHandler(this.m_cbAxisCombo_SelectedIndexChanged);
        // 
        // m_cbInXAmp
        // 
        this.m_cbInXAmp.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        this.m_cbInXAmp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.m_cbInXAmp.ForeColor = Color.FromArgb(127, 127, 127);
        this.m_cbInXAmp.FormattingEnabled = true;
        this.m_cbInXAmp.Location = new System.Drawing.Point(143, 252);
        this.m_cbInXAmp.Name = StringDecoder.DecryptString(-580223987);
        this.m_cbInXAmp.Size = new System.Drawing.Size(209, 23);
        this.m_cbInXAmp.TabIndex = 15;
        this.m_cbInXAmp.SelectionChangeCommitted += new System.EventHandler(this.m_cbInputAmpCombo_SelectedIndexChanged);
        // 
        // m_cbInYAmp
        // 
        this.m_cbInYAmp.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        this.m_cbInYAmp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.m_cbInYAmp.ForeColor = Color.FromArgb(127, 127, 127);
        this.m_cbInYAmp.FormattingEnabled = true;
        this.m_cbInYAmp.Location = new System.Drawing.Point(143, 333);
        this.m_cbInYAmp.Name = StringDecoder.DecryptString(-580223971);
        this.m_cbInYAmp.Size = new System.Drawing.Size(209, 23);
        this.m_cbInYAmp.TabIndex = 17;
        this.m_cbInYAmp.SelectionChangeCommitted += new System.EventHandler(this.m_cbInputAmpCombo_SelectedIndexChanged);
        // 
        // m_cbInYAxis
        // 
        this.m_cbInYAxis.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        this.m_cbInYAxis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.m_cbInYAxis.ForeColor = Color.FromArgb(127, 127, 127);
        this.m_cbInYAxis.FormattingEnabled = true;
        this.m_cbInYAxis.Location = new System.Drawing.Point(143, 304);
        this.m_cbInYAxis.Name = StringDecoder.DecryptString(-580223955);
        this.m_cbInYAxis.Size = new System.Drawing.Size(209, 23);
        this.m_cbInYAxis.TabIndex = 16;
        this.m_cbInYAxis.SelectedIndexChanged += new System.EventHandler(this.m_cbAxisCombo_SelectedIndexChanged);
        // 
        // m_cbInZAmp
        // 
        this.m_cbInZAmp.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        this.m_cbInZAmp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.m_cbInZAmp.ForeColor = Color.FromArgb(127, 127, 127);
        this.m_cbInZAmp.FormattingEnabled = true;
        this.m_cbInZAmp.Location = new System.Drawing.Point(143, 411);
        this.m_cbInZAmp.Name = StringDecoder.DecryptString(-580223939);
        this.m_cbInZAmp.Size = new System.Drawing.Size(209, 23);
        this.m_cbInZAmp.TabIndex = 19;
        this.m_cbInZAmp.SelectionChangeCommitted += new System.EventHandler(this.m_cbInputAmpCombo_SelectedIndexChanged);
        // 
        // m_cbInZAxis
        // 
        this.m_cbInZAxis.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        this.m_cbInZAxis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.m_cbInZAxis.ForeColor = Color.FromArgb(127, 127, 127);
        this.m_cbInZAxis.FormattingEnabled = true;
        this.m_cbInZAxis.Location = new System.Drawing.Point(143, 382);
        this.m_cbInZAxis.Name = StringDecoder.DecryptString(-580230195);
        this.m_cbInZAxis.Size = new System.Drawing.Size(209, 23);
        this.m_cbInZAxis.TabIndex = 18;
        this.m_cbInZAxis.SelectedIndexChanged += new System.EventHandler(this.m_cbAxisCombo_SelectedIndexChanged);
        // 
        // m_chkInZ
        // 
        this.m_chkInZ.AutoSize = true;
        this.m_chkInZ.Location = new System.Drawing.Point(143, 439);
        this.m_chkInZ.Name = StringDecoder.DecryptString(-580230179);
        this.m_chkInZ.Size = new System.Drawing.Size(150, 18);
        this.m_chkInZ.TabIndex = 25;
        this.m_chkInZ.Text = StringDecoder.DecryptString(-580230161);
        this.m_chkInZ.UseVisualStyleBackColor = true;
        this.m_chkInZ.CheckedChanged += new System.EventHandler(this.m_chkDefaultable_CheckedChanged);
        // 
        // m_chkInY
        // 
        this.m_chkInY.AutoSize = true;
        this.m_chkInY.Location = new System.Drawing.Point(143, 361);
        this.m_chkInY.Name = StringDecoder.DecryptString(-580230271);
        this.m_chkInY.Size = new System.Drawing.Size(150, 18);
        this.m_chkInY.TabIndex = 24;
        this.m_chkInY.Text = StringDecoder.DecryptString(-580230161);
        this.m_chkInY.UseVisualStyleBackColor = true;
        this.m_chkInY.CheckedChanged += new System.EventHandler(this.m_chkDefaultable_CheckedChanged);
        // 
        // m_chkInX
        // 
        this.m_chkInX.AutoSize = true;
        this.m_chkInX.Location = new System.Drawing.Point(143, 280);
        this.m_chkInX.Name = StringDecoder.DecryptString(-580230253);
        this.m_chkInX.Size = new System.Drawing.Size(150, 18);
        this.m_chkInX.TabIndex = 23;
        this.m_chkInX.Text = StringDecoder.DecryptString(-580230161);
        this.m_chkInX.UseVisualStyleBackColor = true;
        this.m_chkInX.CheckedChanged += new System.EventHandler(this.m_chkDefaultable_CheckedChanged);
        // 
        // m_cbOutDevice
        // 
        this.m_cbOutDevice.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        this.m_cbOutDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.m_cbOutDevice.ForeColor = Color.FromArgb(127, 127, 127);
        this.m_cbOutDevice.FormattingEnabled = true;
        this.m_cbOutDevice.Location = new System.Drawing.Point(17, 166);
        this.m_cbOutDevice.Name = StringDecoder.DecryptString(-580230235);
        this.m_cbOutDevice.Size = new System.Drawing.Size(335, 23);
        this.m_cbOutDevice.TabIndex = 26;
        this.m_cbOutDevice.SelectedIndexChanged += new System.EventHandler(this.m_cbOutDevice_SelectedIndexChanged);
        // 
        // m_lblRefreshRate
        // 
        this.m_lblRefreshRate.AutoSize = true;
        this.m_lblRefreshRate.Location = new System.Drawing.Point(14, 149);
        this.m_lblRefreshRate.Name = StringDecoder.DecryptString(-580161318);
        this.m_lblRefreshRate.Size = new System.Drawing.Size(93, 14);
        this.m_lblRefreshRate.TabIndex = 27;
        this.m_lblRefreshRate.Text = StringDecoder.DecryptString(-580230219);
        // 
        // m_txtRefreshInputBox
        // 
        this.m_txtRefreshInputBox.BackColor = System.Drawing.SystemColors.Control;
        this.m_txtRefreshInputBox.Location = new System.Drawing.Point(17, 98);
        this.m_txtRefreshInputBox.Multiline = true;
        this.m_txtRefreshInputBox.Name = StringDecoder.DecryptString(-580230321);
        this.m_txtRefreshInputBox.Size = new System.Drawing.Size(335, 48);
        this.m_txtRefreshInputBox.TabIndex = 28;
        // 
        // panel1
        // 
        this.panel1.Controls.Add(this.m_btnCancel);
        this.panel1.Controls.Add(this.m_btnOk);
        this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.panel1.Location = new System.Drawing.Point(0, 478);
        this.panel1.Name = StringDecoder.DecryptString(-580161371);
        this.panel1.Size = new System.Drawing.Size(397, 64);
        this.panel1.TabIndex = 29;
        // 
        // m_btnCancel
        // 
        this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
        this.m_btnCancel.BackColor = Color.Transparent;
        this.m_btnCancel.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
        this.m_btnCancel.SetFocusOnClick(true);
        this.m_btnCancel.ForeColor = Color.Transparent;
        this.m_btnCancel.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.m_btnCancel.SetSourceName(string.Empty);
        this.m_btnCancel.SetAccentColor(Color.Empty);
        this.m_btnCancel.SetTransparencyKey(Color.Transparent);
        this.m_btnCancel.Location = new System.Drawing.Point(178, 14);
        this.m_btnCancel.Name = StringDecoder.DecryptString(-580161368);
        this.m_btnCancel.SetExternalToolTip(null);
        this.m_btnCancel.Size = new System.Drawing.Size(98, 38);
        this.m_btnCancel.TabIndex = 23;
        this.m_btnCancel.Text = StringDecoder.DecryptString(-580161352);
        this.m_btnCancel.AddClickHandler(new System.EventHandler((object sender, EventArgs e) =>
                                                              {
                                                                  this.DialogResult = DialogResult.Cancel;
                                                                  m_bCancelClose = true;
                                                                  this.Close();
                                                              }));
        // 
        // m_btnOk
        // 
        this.m_btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
        this.m_btnOk.BackColor = Color.Transparent;
        this.m_btnOk.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
        this.m_btnOk.SetFocusOnClick(true);
        this.m_btnOk.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580160540), 9f, System.Drawing.FontStyle.Bold);
        this.m_btnOk.ForeColor = Color.Transparent;
        this.m_btnOk.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.m_btnOk.SetSourceName(string.Empty);
        this.m_btnOk.SetAccentColor(Color.Empty);
        this.m_btnOk.SetTransparencyKey(Color.Transparent);
        this.m_btnOk.Location = new System.Drawing.Point(282, 14);
        this.m_btnOk.Name = StringDecoder.DecryptString(-580161461);
        this.m_btnOk.SetExternalToolTip(null);
        this.m_btnOk.Size = new System.Drawing.Size(98, 38);
        this.m_btnOk.TabIndex = 22;
        this.m_btnOk.Text = StringDecoder.DecryptString(-580161441);
        this.m_btnOk.AddClickHandler(new System.EventHandler(this.m_btnOk_Click));
        // 
        // FixtureEditDialog
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.SetClientSize(new System.Drawing.Size(397, 542));
        this.Controls.Add(this.panel1);
        this.Controls.Add(this.m_txtRefreshInputBox);
        this.Controls.Add(this.m_lblRefreshRate);
        this.Controls.Add(this.m_cbOutDevice);
        this.Controls.Add(this.m_chkInZ);
        this.Controls.Add(this.m_chkInY);
        this.Controls.Add(this.m_chkInX);
        this.Controls.Add(this.m_cbInZAmp);
        this.Controls.Add(this.m_cbInZAxis);
        this.Controls.Add(this.m_cbInYAmp);
        this.Controls.Add(this.m_cbInYAxis);
        this.Controls.Add(this.m_cbInXAmp);
        this.Controls.Add(this.m_cbInXAxis);
        this.Controls.Add(this.m_lblZ);
        this.Controls.Add(this.m_lblY);
        this.Controls.Add(this.m_lblX);
        this.Controls.Add(this.m_lblD);
        this.Controls.Add(this.m_labelD);
        this.Controls.Add(this.m_cbInputDevice);
        this.Controls.Add(this.m_txtInputName);
        this.Controls.Add(this.m_lblInputName);
        this.SetBorderStyle(System.Windows.Forms.FormBorderStyle.FixedDialog);
        this.MaximizeBox = false;
        this.Name = StringDecoder.DecryptString(-580230307);
        this.Text = StringDecoder.DecryptString(-580230284);
        this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TalkBackInput_FormClosed);
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TalkBackInput_FormClosing);
        this.panel1.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();
    }


    #endregion

    #region Combo Managers

    /// <summary>
    /// Lists only the registry entries whose Matches accepts the project's most-selected fixture,
    /// then appends one trailing plain string item.
    /// </summary>
    private void m_populateReceiverCombo()
    {
        LimeLight.LLDataStructure.Fixture ftx = AppController.ActiveProject().RootGroup.mostSelFixture;

        m_cbOutDevice.Items.Clear();
        foreach (FixtureFilterEntry receiver in FixtureMapRegistry.Entries)
        {
            if (receiver.Matches(ftx))
            {
                m_cbOutDevice.Items.Add(receiver);
            }
        }
        // This non-entry item stands for a custom setup: selecting it expands the form and leaves
        // the axis controls for the user to set by hand.
        m_cbOutDevice.Items.Add(StringDecoder.DecryptString(-580170176));
    }

    /// <summary>
    /// Selects the first preset entry whose mode, three attribute texts and three flags all equal
    /// the current controls, and stops there. A non-entry item is selected as the loop passes it,
    /// so with items [A, B, custom] and no match, index 2 ends up selected and the form expands.
    /// The mode and the three attribute combos must each have a selection, or the casts fail.
    /// </summary>
    private void m_selectMatchingReceiver()
    {
        for (int i = 0; i < m_cbOutDevice.Items.Count; i++)
        {
            FixtureFilterEntry rrItem = m_cbOutDevice.Items[i] as FixtureFilterEntry;
            if (rrItem != null)
            {
                if (rrItem.GetCategory() == ((ModeItem)m_cbInputDevice.SelectedItem).Source &&
                    rrItem.GetFirstValue() == ((SortableItem2)m_cbInXAmp.SelectedItem).textValue &&
                    rrItem.GetSecondValue() == ((SortableItem2)m_cbInYAmp.SelectedItem).textValue &&
                    rrItem.GetThirdValue() == ((SortableItem2)m_cbInZAmp.SelectedItem).textValue &&
                    rrItem.IsFirstRequired() == (m_chkInX.Checked) &&
                    rrItem.IsSecondRequired() == (m_chkInY.Checked) &&
                    rrItem.IsThirdRequired() == (m_chkInZ.Checked))
                {
                    // Changing the index raises m_cbOutDevice_SelectedIndexChanged, which
                    // re-applies the entry's values and sets the height.
                    m_cbOutDevice.SelectedIndex = i;
                    return;
                }
            }
            else
            {
                m_cbOutDevice.SelectedIndex = i;
            }
        }
    }

    /// <summary>
    /// Tries mode values 0 to 19 and keeps each one that EffectPreset.HasOutput accepts and whose
    /// ModeItem text is not empty.
    /// </summary>
    private void m_populateInputDeviceCombos()
    {
        m_cbInputDevice.Items.Clear();

        for (int i = 0; i < 20; ++i)
        {
            EffectMode mm = (EffectMode)i;
            if (EffectPreset.HasOutput(mm))
            {

                ModeItem newCap = new ModeItem((EffectMode)i);

                //Kill inputs with no name
                if (newCap.ToString() != string.Empty)
                {
                    m_cbInputDevice.Items.Add(newCap);
                }
            }
        }
    }

    /// <summary>
    /// Builds one sorted list of axis categories from the project's channel titles and shares the
    /// same SortableLabel objects between all three axis combos. Titles whose category key already
    /// exists add their first member to that category's Members instead of adding a second entry.
    /// </summary>
    private void m_populateAxisCombos()
    {
        m_cbInXAxis.Items.Clear();
        this.m_cbInYAxis.Items.Clear();
        this.m_cbInZAxis.Items.Clear();
        m_cbInXAmp.Items.Clear();
        this.m_cbInYAmp.Items.Clear();
        this.m_cbInZAmp.Items.Clear();

        ArrayList axisControls = new ArrayList();
        axisControls.Add(new SortableLabel(string.Empty, StringDecoder.DecryptString(-580230387)));

        for (int i = 0; i < AppController.ActiveProject().GetChannelAttributeCount(); i++)
        {
            Channel list = AppController.ActiveProject().GetChannelAttribute(i);
            SortableLabel nextAxisPanTilt = AttributeKeys.CreateCategoryKey(list.GetTitle());

            // BinarySearch returns the bitwise complement of the insertion point when the key is
            // absent, so ~index keeps the list sorted; e.g. -3 means insert at 2.
            int index = axisControls.BinarySearch(nextAxisPanTilt);
            if (index >= 0)
            {
                SortableLabel existingAxisPanTilt = (SortableLabel)axisControls[index];
                if (!existingAxisPanTilt.Members.Contains(nextAxisPanTilt.Members[0]))
                {
                    existingAxisPanTilt.Members.Add(nextAxisPanTilt.Members[0]);
                }
            }
            else
            {
                axisControls.Insert(~index, nextAxisPanTilt);
            }
        }

        foreach (SortableLabel comboItem in axisControls)
        {
            m_cbInXAxis.Items.Add(comboItem);
            this.m_cbInYAxis.Items.Add(comboItem);
            this.m_cbInZAxis.Items.Add(comboItem);
        }

        // Setting index 0 raises m_cbAxisCombo_SelectedIndexChanged for each combo, which rebuilds
        // the matching attribute combo.
        m_cbInXAxis.SelectedIndex = 0;
        this.m_cbInYAxis.SelectedIndex = 0;
        this.m_cbInZAxis.SelectedIndex = 0;
    }

    #endregion

    #region InputMapping Setters

    /// <summary>
    /// Fills the controls from the group being edited, then selects the preset entry that now
    /// matches them.
    /// </summary>
    private void m_refreshFromReceiverBinding()
    {
        m_setValuesFromTalkBackInput(m_receiverBindingToEdit);
        m_selectMatchingReceiver();
    }

    private void m_setValuesFromTalkBackInput(FixtureGroup2 rbInfo)
    {
        m_setValuesFromTalkBackInput(rbInfo.Mode, rbInfo.PrimaryAttribute, rbInfo.SecondaryAttribute,
                                     rbInfo.TertiaryAttribute, rbInfo.GetPrimaryFlag(), rbInfo.GetSecondaryFlag(), rbInfo.GetTertiaryFlag());
    }

    private void m_setValuesFromTalkBackInput(FixtureFilterEntry rrInfo)
    {
        m_setValuesFromTalkBackInput(rrInfo.GetCategory(), rrInfo.GetFirstValue(),
                                     rrInfo.GetSecondValue(), rrInfo.GetThirdValue(), rrInfo.IsFirstRequired(), rrInfo.IsSecondRequired(), rrInfo.IsThirdRequired());
    }

    /// <summary>
    /// The three bool parameters map in order to the X, Y and Z checkboxes. The mode is placed
    /// through its label text, and the name box takes the group's own display name unless that is
    /// empty, in which case it takes the generated default.
    /// </summary>
    private void m_setValuesFromTalkBackInput(EffectMode deviceID, string xRawAxis, 
                                              string yRawAxis, string zRawAxis,
                                              bool invert, bool zDefaultable, bool defaultable)
    {
        // Stays set until the end so that the checkbox and mode handlers ignore the changes below;
        // the axis handler is not guarded and still rebuilds the attribute combos.
        m_inProgrammaticChange = true;
        m_cbInputDevice.SetTypedText(EffectPreset.GetLabel(deviceID));
        m_setDefaultNameString();
        m_refreshRefreshInputBox();
        if(m_receiverBindingToEdit.GetDisplayName() != string.Empty)
        {
            m_txtInputName.Text = m_receiverBindingToEdit.GetDisplayName();
        }
        else
        {
            m_txtInputName.Text = m_defaultName;
        }
        m_setCBsFromInputInfo(xRawAxis, invert, 'X');
        m_setCBsFromInputInfo(yRawAxis, zDefaultable, 'Y');
        m_setCBsFromInputInfo(zRawAxis, defaultable, 'Z');
        m_inProgrammaticChange = false;
    }

    /// <summary>
    /// Gives the default name as the selected mode's text, a fixed separator and the group's level;
    /// it does nothing when no group is set.
    /// </summary>
    private void m_setDefaultNameString()
    {
        if(m_receiverBindingToEdit != null)
        {
            m_defaultName = m_cbInputDevice.SelectedItem.ToString()
                + StringDecoder.DecryptString(-580159515) + m_receiverBindingToEdit.GetLevel()
                .ToString();
        }
    }

    /// <summary>
    /// Chooses the axis row from xyz, which is 'X', 'Y' or 'Z'; any other char returns without
    /// changes. It selects the category whose Members contain the name prefix of rawAxis. That
    /// selection raises the axis handler, which rebuilds the attribute list before the attribute
    /// text is looked up.
    /// </summary>
    private void m_setCBsFromInputInfo(string rawAxis, bool invertHandler, char xyz)
    {
        OwnerDrawComboBox deviceComboBox = null;
        OwnerDrawComboBox ampComboBox = null;
        CheckBox invertCheckbox = null;

        switch(xyz)
        {
            case 'X':
                deviceComboBox = m_cbInXAxis;
                ampComboBox = m_cbInXAmp;
                invertCheckbox = this.m_chkInX;
                break;
            case 'Y':
                deviceComboBox = this.m_cbInYAxis;
                ampComboBox = this.m_cbInYAmp;
                invertCheckbox = this.m_chkInY;
                break;
            case 'Z':
                deviceComboBox = this.m_cbInZAxis;
                ampComboBox = this.m_cbInZAmp;
                invertCheckbox = this.m_chkInZ;
                break;
        }

        if (deviceComboBox == null) { return; }

        
        string rawAxisNormal = AttributeKeys.GetNamePrefix(rawAxis);

        bool foundAxis = false;

        foreach (SortableLabel item in deviceComboBox.Items)
        {
            if (item.Members.Contains(rawAxisNormal))
            {
                deviceComboBox.SelectedItem = item;
                foundAxis = true;
                break;
            }
        }
        // With no matching category the row falls back to the first entry, and the attribute combo
        // and checkbox keep whatever they held before.
        if(!foundAxis) { deviceComboBox.SelectedIndex = 0; return; }
        
        string ampNameSeperated = rawAxis.ToLower();

        // Compares the attribute texts without regard to case and does not stop at the first hit,
        // so the last equal item wins; when nothing matches, the selection stays at the default
        // row set by the rebuild.
        foreach (SortableItem2 item in ampComboBox.Items)
        {
            if (item.textValue.ToLower() == ampNameSeperated)
            {
                ampComboBox.SelectedItem = item;
            }
        }

        invertCheckbox.Checked = invertHandler;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Stores the group and loads its values into every control; this must be called before the
    /// dialog is shown.
    /// </summary>
    public void SetCue(FixtureGroup2 b)
    {
        m_receiverBindingToEdit = b;
        m_refreshFromReceiverBinding();
    }

    public FixtureGroup2 GetCue()
    {
        return m_receiverBindingToEdit;
    }

    #endregion

    #region Form Handlers

    /// <summary>
    /// The axis is taken from the last character of the control's Name, so Names must end in X, Y
    /// or Z.
    /// </summary>
    private void m_cbAxisCombo_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The category's Members list is used as the set of name prefixes for the attribute
        // search.
        OwnerDrawComboBox s = (OwnerDrawComboBox)sender;
        m_autoPopulateNormals(((SortableLabel)s.SelectedItem).Members, s.Name[s.Name.Length - 1]);
    }

    /// <summary>
    /// Collects, in sorted order, every channel title that equals one of the axes or starts with it
    /// plus a fixed separator, compared against the lower-cased title. An empty list or an empty
    /// first member yields only the default row.
    /// </summary>
    private void m_autoPopulateNormals(ArrayList axes, char xyz)
    {
        ArrayList normalsList = new ArrayList();

        if (axes.Count > 0 && (string)axes[0] != string.Empty)
        {
            //Iterate over each data point
            for (int i = 0; i < AppController.ActiveProject().GetChannelAttributeCount(); i++)
            {
                Channel data = AppController.ActiveProject().GetChannelAttribute(i);
                string fixtureName = data.GetTitle().ToLower();

                //Check the fixture name to see if it matches the axes.
                foreach (string axis in axes)
                {
                    SortableItem2 dispStruct = new SortableItem2();

                    // The resolved cache entry is stored as the item's clip and also serves as the
                    // sort key, so two titles that resolve to the same entry appear only once.
                    if (fixtureName.StartsWith(axis + StringDecoder.DecryptString(-580159507)) || fixtureName == axis)
                    {
                        //Insert sorted
                        int insertIndex = normalsList.BinarySearch(
                            dispStruct.clip = 
                            AppController.Cache.ResolveEntryWithSearch(data.GetTitle(), true));

                        //Check if already inserted
                        if (insertIndex < 0)
                        {
                            dispStruct.textValue = data.GetTitle();

                            normalsList.Insert(~insertIndex, dispStruct);
                        }
                    }
                }
            }
        }

        //Add the default option
        SortableItem2 spacer = new SortableItem2();
        // The default row has an empty textValue, so a row left at this default saves an empty
        // attribute.
        spacer.textValue = string.Empty;
        spacer.clip = null;
        spacer.defaultText = StringDecoder.DecryptString(-580230365);
        normalsList.Insert(0, spacer);

        OwnerDrawComboBox thisCbItem = null;

        switch (xyz)
        {
            case 'X':
                thisCbItem = this.m_cbInXAmp;
                break;
            case 'Y':
                thisCbItem = this.m_cbInYAmp;
                break;
            case 'Z':
                thisCbItem = this.m_cbInZAmp;
                break;
        }

        // Reselecting index 0 here raises no preset matching, because the attribute combos react
        // only to SelectionChangeCommitted, which fires for user changes.
        if (thisCbItem != null)
        {
            thisCbItem.Items.Clear();
            foreach (SortableItem2 item in normalsList)
            {
                thisCbItem.Items.Add(item);
            }

            thisCbItem.SelectedIndex = 0;
        }
    }

    private void m_btnOk_Click(object sender, EventArgs e)
    {
        this.DialogResult = DialogResult.OK;
        m_bCancelClose = true;
        this.Close();
    }

    /// <summary>
    /// When the name box still shows the old default, it follows the new mode; a name the user
    /// typed is kept, and only the stored default is updated for later comparisons.
    /// </summary>
    private void m_cbInputDevice_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (!m_inProgrammaticChange)
        {
            if (m_txtInputName.Text == m_defaultName)
            {
                m_setDefaultNameString();
                m_txtInputName.Text = m_defaultName;
            }
            else
            {
                m_setDefaultNameString();
            }

            m_refreshRefreshInputBox();
            m_selectMatchingReceiver();
        }
    }

    private void m_refreshRefreshInputBox()
    {
        m_txtRefreshInputBox.Text = ((ModeItem)m_cbInputDevice.SelectedItem)
            .GetDisplayName();
    }

    /// <summary>
    /// Runs after every close, whatever the result, so that the parent list and the host panel
    /// reload the group.
    /// </summary>
    private void TalkBackInput_FormClosed(object sender, FormClosedEventArgs e)
    {
        if (parentView != null)
        {
            parentView.InitializeFixture(m_receiverBindingToEdit);
        }
        if (hostWindow != null)
        {
            hostWindow.RefreshFixtureSelection();
        }
    }

    /// <summary>
    /// Three stages run in order: a Yes/No/Cancel prompt if neither button started the close, a
    /// check that an OK result has a non-empty name, and then the write back to the group.
    /// </summary>
    private void TalkBackInput_FormClosing(object sender, FormClosingEventArgs e)
    {
        if (!m_bCancelClose)
        {
            DialogResult dResult = MessageBox.Show(StringDecoder.DecryptString(-580230338),
                                                   StringDecoder.DecryptString(-580140214), MessageBoxButtons.YesNoCancel,
                                                   MessageBoxIcon.Warning);
            // Cancel keeps the form open, No closes it without saving, and Yes closes it with an
            // OK result.
            if (dResult == DialogResult.Cancel)
            {
                e.Cancel = true;
            }
            else if (dResult == DialogResult.No)
            {
                this.DialogResult = DialogResult.Cancel;
                e.Cancel = false;
            }
            else
            {
                this.DialogResult = DialogResult.OK;
                e.Cancel = false;
            }
        }
        if (this.DialogResult == DialogResult.OK && m_txtInputName.Text == string.Empty)
        {
            MessageBox.Show(StringDecoder.DecryptString(-580230419),
                            StringDecoder.DecryptString(-580140214), MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);

            e.Cancel = true;
            // Cleared again so that a later close through the title bar prompts once more; the OK
            // button sets it back to true.
            m_bCancelClose = false;
            return;
        }

        if (this.DialogResult == DialogResult.OK)
        {
            m_receiverBindingToEdit.SetPrimaryFlag(m_chkInX.Checked);
            m_receiverBindingToEdit.SetSecondaryFlag(m_chkInY.Checked);
            m_receiverBindingToEdit.SetTertiaryFlag(m_chkInZ.Checked);
            m_receiverBindingToEdit.SetDisplayName(
                m_txtInputName.Text);

            ModeItem device = m_cbInputDevice.SelectedItem as ModeItem;

            if (device != null)
            {
                m_receiverBindingToEdit.SetMode(device.Source);
            }
            // Each attribute is the selected row's textValue in the attribute combo, so a row left
            // at its default stores an empty string. RaiseChanged runs only after all fields are
            // set.
            m_receiverBindingToEdit.PrimaryAttribute =
                ((SortableItem2)m_cbInXAmp.SelectedItem).textValue;
            m_receiverBindingToEdit.SecondaryAttribute =
                ((SortableItem2)m_cbInYAmp.SelectedItem).textValue;
            m_receiverBindingToEdit.TertiaryAttribute =
                ((SortableItem2)m_cbInZAmp.SelectedItem).textValue;
            m_receiverBindingToEdit.RaiseChanged();
        }
    }

    private void m_cbOutDevice_SelectedIndexChanged(object sender, EventArgs e)
    {
        FixtureFilterEntry currentRR = m_cbOutDevice.SelectedItem as FixtureFilterEntry;
        if (currentRR != null)
        {
            m_setValuesFromTalkBackInput(currentRR);
        }
        // Any non-entry item, such as the trailing custom item, expands the form so the axis rows
        // can be edited by hand.
        this.Height = (currentRR == null) ? expandedHeight : collapsedHeight;
        m_isFillingIn = false;
    }

    /// <summary>
    /// Wired to SelectionChangeCommitted for all three attribute combos, so only a user's choice
    /// re-runs preset matching.
    /// </summary>
    private void m_cbInputAmpCombo_SelectedIndexChanged(object sender, EventArgs e)
    {
        m_selectMatchingReceiver();
    }

    private void m_chkDefaultable_CheckedChanged(object sender, EventArgs e)
    {
        if (!m_inProgrammaticChange)
        {
            m_selectMatchingReceiver();
        }
    }

    #endregion
}
