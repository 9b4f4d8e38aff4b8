/*
 * Shows a modal dialog that edits timing and follow settings for one or more cues in a cue list.
 * ShowForCues is the entry point. It builds the form and loads it from the first selected cue.
 * When the dialog returns OK, it writes the same values to every selected cue. frmAFK_OK runs
 * before the dialog closes and copies the spin boxes and the parsed timecode into the private
 * float and long fields, which the apply loop then reads. The three radio buttons choose how a cue
 * starts: at time of day, following the previous cue after a transition time, or at a specific
 * timecode on a chosen time source. A value of -2 marks the "Infinite" checkbox states.
 */
using System;
using System.Windows.Forms;
using LimeLight.LLDataStructure;
using System.Collections;

/// <summary>
/// Timing and follow settings for one or more cues.
/// </summary>
public sealed class CueEditDialog : CustomFrameForm
{
    #region Fields

    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.RadioButton radAtTime;
    private System.Windows.Forms.RadioButton radFollows;
    private System.Windows.Forms.RadioButton radAtCue;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Label label7;
    private OwnerDrawComboBox cboTimeType;
    private System.Windows.Forms.Label label9;
    private ImageToggleButton btnOK;
    private ImageToggleButton btnCancel;
    private ImageToggleButton btnHelp;
    private System.Windows.Forms.Label label13;
    private Panel panel1;
    private Panel panel2;
    private CheckBox chkAutoLoadNext;
    private CheckBox chkAutoFollow;
    private Label label14;
    private Label label16;
    private Label label17;
    private Label label2;
    private Label label3;
    private TextBox txtAtCueText;
    private NumericUpDown upTransitionTime;
    private NumericUpDown upDelayTime;
    private NumericUpDown upPreWait;
    private NumericUpDown upPostWait;
    private CheckBox chkPostWaitManual;

    /// <summary>
    /// Timecode in milliseconds, parsed from txtAtCueText by frmAFK_OK; it is applied only when
    /// radAtCue is checked.
    /// </summary>
    private long timecodeTimestamp;
    /// <summary>
    /// Transition time in seconds, captured only when radFollows is checked; it is written as
    /// milliseconds to the previous cue's seed.
    /// </summary>
    private float transitionTime;
    /// <summary>
    /// The pre-wait, post-wait and delay fields hold seconds copied from their spin boxes when the
    /// user confirms.
    /// </summary>
    private float preWaitTime;
    private float postWaitTime;
    private float delayTime;

    #endregion Fields

    #region Methods

    #region Public Methods

    /// <summary>
    /// Adds the active project's time sources in their enumeration order; ShowForCues later finds a
    /// cue's offset label by walking this same order.
    /// </summary>
    public CueEditDialog()
    {
        InitializeComponent();

        Icon = ButtonPainter.GetResourceIcon("middle-follow");

        cboTimeType.Items.Clear();
        foreach (TimeSourceClock tmpTimecodeType in AppController.ActiveProject().GetTimeSources())
        {
            cboTimeType.Items.Add(tmpTimecodeType);
        }

        // Needs at least one time source, because setting index 0 on an empty combo throws. It
        // also fires SelectedIndexChanged, which checks radAtCue, so ShowForCues must set the
        // radio buttons after construction.
        cboTimeType.SelectedIndex = 0;

        // Filling the text raises TextChanged, which checks radAtCue again.
        updateControls();
    }

    #endregion Public Methods

    #region Protected Methods

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
                components.Dispose();
        }
        base.Dispose(disposing);
    }

    #endregion Protected Methods

    #region Private Methods

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CueEditDialog));
        this.radAtTime = new System.Windows.Forms.RadioButton();
        this.radFollows = new System.Windows.Forms.RadioButton();
        this.radAtCue = new System.Windows.Forms.RadioButton();
        this.label5 = new System.Windows.Forms.Label();
        this.label6 = new System.Windows.Forms.Label();
        this.label7 = new System.Windows.Forms.Label();
        this.cboTimeType = new OwnerDrawComboBox();
        this.label9 = new System.Windows.Forms.Label();
        this.btnOK = new ImageToggleButton();
        this.btnCancel = new ImageToggleButton();
        this.btnHelp = new ImageToggleButton();
        this.label13 = new System.Windows.Forms.Label();
        this.panel1 = new System.Windows.Forms.Panel();
        this.txtAtCueText = new System.Windows.Forms.TextBox();
        this.upTransitionTime = new System.Windows.Forms.NumericUpDown();
        this.panel2 = new System.Windows.Forms.Panel();
        this.chkAutoLoadNext = new System.Windows.Forms.CheckBox();
        this.chkAutoFollow = new System.Windows.Forms.CheckBox();
        this.label14 = new System.Windows.Forms.Label();
        this.label16 = new System.Windows.Forms.Label();
        this.label17 = new System.Windows.Forms.Label();
        this.label2 = new System.Windows.Forms.Label();
        this.label3 = new System.Windows.Forms.Label();
        this.upDelayTime = new System.Windows.Forms.NumericUpDown();
        this.upPreWait = new System.Windows.Forms.NumericUpDown();
        this.upPostWait = new System.Windows.Forms.NumericUpDown();
        this.chkPostWaitManual = new System.Windows.Forms.CheckBox();
        this.panel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.upTransitionTime)).BeginInit();
        this.panel2.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.upDelayTime)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.upPreWait)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.upPostWait)).BeginInit();
        this.SuspendLayout();
        this.radAtTime.AutoSize = true;
        this.radAtTime.Location = new System.Drawing.Point(30, 29);
        this.radAtTime.Name = "radAtTime";
        this.radAtTime.Size = new System.Drawing.Size(70, 18);
        this.radAtTime.TabIndex = 0;
        this.radAtTime.Text = "Time of Day";
        this.radAtTime.UseVisualStyleBackColor = true;
        this.radFollows.AutoSize = true;
        this.radFollows.Location = new System.Drawing.Point(30, 63);
        this.radFollows.Name = "radFollows";
        this.radFollows.Size = new System.Drawing.Size(126, 18);
        this.radFollows.TabIndex = 1;
        this.radFollows.Text = "Follow Cue Time (s):";
        this.radFollows.UseVisualStyleBackColor = true;
        this.radAtCue.AutoSize = true;
        this.radAtCue.Location = new System.Drawing.Point(30, 127);
        this.radAtCue.Name = "radAtCue";
        this.radAtCue.Size = new System.Drawing.Size(119, 18);
        this.radAtCue.TabIndex = 2;
        this.radAtCue.Text = "Specific Timecode";
        this.radAtCue.UseVisualStyleBackColor = true;
        this.label5.AutoSize = true;
        this.label5.Location = new System.Drawing.Point(10, 0);
        this.label5.Name = "label5";
        this.label5.Size = new System.Drawing.Size(106, 14);
        this.label5.TabIndex = 3;
        this.label5.Text = "At/Follow Options";
        this.label7.AutoSize = true;
        this.label7.Location = new System.Drawing.Point(172, 92);
        this.label7.Name = "label7";
        this.label7.Size = new System.Drawing.Size(154, 14);
        this.label7.TabIndex = 5;
        this.label7.Text = "Timecode (hh:mm:ss)";
        this.label9.AutoSize = true;
        this.label9.Location = new System.Drawing.Point(45, 156);
        this.label9.Name = "label9";
        this.label9.Size = new System.Drawing.Size(79, 14);
        this.label9.TabIndex = 6;
        this.label9.Text = "Timecode Type:";
        this.cboTimeType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        this.cboTimeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cboTimeType.ForeColor = System.Drawing.Color.FromArgb(127, 127, 127);
        this.cboTimeType.FormattingEnabled = true;
        this.cboTimeType.Location = new System.Drawing.Point(142, 153);
        this.cboTimeType.Name = "cboTimeType";
        this.cboTimeType.Size = new System.Drawing.Size(184, 23);
        this.cboTimeType.TabIndex = 8;
        this.cboTimeType.SelectedIndexChanged += new System.EventHandler((object sender, System.EventArgs e) =>
        {
            radAtCue.Checked = true;
        });
        this.label13.AutoSize = true;
        this.label13.Location = new System.Drawing.Point(45, 186);
        this.label13.Name = "label13";
        this.label13.Size = new System.Drawing.Size(52, 14);
        this.label13.TabIndex = 9;
        this.label13.Text = "Cue Text";
        this.btnOK.BackColor = System.Drawing.Color.Transparent;
        this.btnOK.SetContentBounds(new System.Drawing.Rectangle(3, 2, 39, 20));
        this.btnOK.SetFocusOnClick(true);
        this.btnOK.ForeColor = System.Drawing.Color.Transparent;
        this.btnOK.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.btnOK.SetSourceName(string.Empty);
        this.btnOK.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.btnOK.Location = new System.Drawing.Point(281, 181);
        this.btnOK.Name = "btnOK";
        this.btnOK.SetExternalToolTip(null);
        this.btnOK.Size = new System.Drawing.Size(45, 24);

        this.btnOK.TabIndex = 10;
        this.btnOK.Text = "OK";
        this.btnOK.AddClickHandler(new System.EventHandler((object sender, System.EventArgs e) =>
        {
            updateControls();
        }));
        this.btnCancel.BackColor = System.Drawing.Color.Transparent;
        this.btnCancel.SetContentBounds(new System.Drawing.Rectangle(3, 2, 82, 34));
        this.btnCancel.SetFocusOnClick(true);
        this.btnCancel.ForeColor = System.Drawing.Color.Transparent;
        this.btnCancel.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.btnCancel.SetSourceName(string.Empty);
        this.btnCancel.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.btnCancel.Location = new System.Drawing.Point(237, 421);
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.SetExternalToolTip(null);
        this.btnCancel.Size = new System.Drawing.Size(88, 38);

        this.btnCancel.TabIndex = 11;
        this.btnCancel.Text = "Update";
        this.btnCancel.AddClickHandler(new System.EventHandler(this.frmAFK_OK));
        this.btnHelp.BackColor = System.Drawing.Color.Transparent;
        this.btnHelp.SetContentBounds(new System.Drawing.Rectangle(3, 2, 82, 34));
        this.btnHelp.SetFocusOnClick(true);
        this.btnHelp.ForeColor = System.Drawing.Color.Transparent;
        this.btnHelp.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.btnHelp.SetSourceName(string.Empty);
        this.btnHelp.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.btnHelp.Location = new System.Drawing.Point(143, 421);
        this.btnHelp.Name = "btnHelp";
        this.btnHelp.SetExternalToolTip(null);
        this.btnHelp.Size = new System.Drawing.Size(88, 38);

        this.btnHelp.TabIndex = 12;
        this.btnHelp.Text = "Help";
        this.btnHelp.AddClickHandler(new System.EventHandler(this.frmAFK_Help));
        this.label16.AutoSize = true;
        this.label16.Location = new System.Drawing.Point(45, 92);
        this.label16.Name = "label16";
        this.label16.Size = new System.Drawing.Size(59, 14);
        this.label16.TabIndex = 13;
        this.label16.Text = "0.00(s)";
        this.panel1.Controls.Add(this.txtAtCueText);
        this.panel1.Controls.Add(this.upTransitionTime);
        this.panel1.Controls.Add(this.label16);
        this.panel1.Controls.Add(this.btnOK);
        this.panel1.Controls.Add(this.label13);
        this.panel1.Controls.Add(this.cboTimeType);
        this.panel1.Controls.Add(this.label9);
        this.panel1.Controls.Add(this.label7);
        this.panel1.Controls.Add(this.label5);
        this.panel1.Controls.Add(this.radAtCue);
        this.panel1.Controls.Add(this.radFollows);
        this.panel1.Controls.Add(this.radAtTime);
        this.panel1.Location = new System.Drawing.Point(1, 197);
        this.panel1.Name = "panel1";
        this.panel1.Size = new System.Drawing.Size(329, 218);
        this.panel1.TabIndex = 14;

        this.txtAtCueText.Location = new System.Drawing.Point(142, 182);
        this.txtAtCueText.Name = "txtAtCueText";
        this.txtAtCueText.Size = new System.Drawing.Size(138, 22);
        this.txtAtCueText.TabIndex = 27;
        this.txtAtCueText.TextChanged += new System.EventHandler((object sender, System.EventArgs e) =>
        {
            radAtCue.Checked = true;
        });
        this.upTransitionTime.DecimalPlaces = 2;
        this.upTransitionTime.Location = new System.Drawing.Point(107, 88);
        this.upTransitionTime.Maximum = new decimal(new int[] {
        600, 0, 0, 0});
        this.upTransitionTime.Name = "upTransitionTime";
        this.upTransitionTime.Size = new System.Drawing.Size(58, 22);
        this.upTransitionTime.TabIndex = 26;
        this.upTransitionTime.ValueChanged += new System.EventHandler((object sender, System.EventArgs e) =>
        {
            radFollows.Checked = true;
        });
        this.panel2.Controls.Add(this.upDelayTime);
        this.panel2.Controls.Add(this.chkAutoLoadNext);
        this.panel2.Controls.Add(this.label14);
        this.panel2.Controls.Add(this.upPreWait);
        this.panel2.Controls.Add(this.upPostWait);
        this.panel2.Controls.Add(this.chkPostWaitManual);
        this.panel2.Controls.Add(this.chkAutoFollow);
        this.panel2.Controls.Add(this.label17);
        this.panel2.Controls.Add(this.label6);
        this.panel2.Controls.Add(this.label3);
        this.panel2.Controls.Add(this.label2);
        this.panel2.Location = new System.Drawing.Point(1, 2);
        this.panel2.Name = "panel2";
        this.panel2.Size = new System.Drawing.Size(333, 189);
        this.panel2.TabIndex = 15;
        this.upDelayTime.DecimalPlaces = 2;
        this.upDelayTime.Location = new System.Drawing.Point(210, 71);
        this.upDelayTime.Maximum = new decimal(new int[] {
        600, 0, 0, 0});
        this.upDelayTime.Name = "upDelayTime";
        this.upDelayTime.Size = new System.Drawing.Size(74, 22);
        this.upDelayTime.TabIndex = 28;
        this.chkAutoLoadNext.AutoSize = true;
        this.chkAutoLoadNext.Location = new System.Drawing.Point(210, 99);
        this.chkAutoLoadNext.Name = "txtAutoLoadNext";
        this.chkAutoLoadNext.Size = new System.Drawing.Size(123, 18);
        this.chkAutoLoadNext.TabIndex = 27;
        this.chkAutoLoadNext.Text = "Infinite (Default)";
        this.chkAutoLoadNext.UseVisualStyleBackColor = true;
        this.chkAutoLoadNext.CheckedChanged += new System.EventHandler(this.chkAuto_CheckedChanged);
        this.label14.AutoSize = true;
        this.label14.Location = new System.Drawing.Point(10, 73);
        this.label14.Name = "label14";
        this.label14.Size = new System.Drawing.Size(147, 14);
        this.label14.TabIndex = 26;
        this.label14.Text = "Time delay before next cue (s):";
        this.upPreWait.DecimalPlaces = 2;
        this.upPreWait.Location = new System.Drawing.Point(210, 134);
        this.upPreWait.Maximum = new decimal(new int[] {
        600, 0, 0, 0});
        this.upPreWait.Name = "upDelayTime";
        this.upPreWait.Size = new System.Drawing.Size(74, 22);
        this.upPreWait.TabIndex = 25;
        this.upPostWait.DecimalPlaces = 2;
        this.upPostWait.Location = new System.Drawing.Point(210, 8);
        this.upPostWait.Maximum = new decimal(new int[] {
        600, 0, 0, 0});
        this.upPostWait.Name = "upTransitionTime";
        this.upPostWait.Size = new System.Drawing.Size(74, 22);

        this.upPostWait.TabIndex = 24;
        this.chkPostWaitManual.AutoSize = true;
        this.chkPostWaitManual.Location = new System.Drawing.Point(210, 162);
        this.chkPostWaitManual.Name = "chkAutoDelayNext";
        this.chkPostWaitManual.Size = new System.Drawing.Size(123, 18);
        this.chkPostWaitManual.TabIndex = 23;
        this.chkPostWaitManual.Text = "Infinite (Default)";
        this.chkPostWaitManual.UseVisualStyleBackColor = true;
        this.chkPostWaitManual.CheckedChanged += new System.EventHandler((object sender, System.EventArgs e) =>
        {
            postWaitManualCheckedDoTask(chkPostWaitManual.Checked, false);
        });
        this.chkAutoFollow.AutoSize = true;
        this.chkAutoFollow.Location = new System.Drawing.Point(210, 36);
        this.chkAutoFollow.Name = "txtAutoFollow";
        this.chkAutoFollow.Size = new System.Drawing.Size(123, 18);
        this.chkAutoFollow.TabIndex = 23;
        this.chkAutoFollow.Text = "Infinite (Default)";
        this.chkAutoFollow.UseVisualStyleBackColor = true;
        this.chkAutoFollow.CheckedChanged += new System.EventHandler(this.chkAuto_CheckedChanged);
        this.label17.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.label17.AutoSize = true;
        this.label17.Location = new System.Drawing.Point(294, 137);
        this.label17.Name = "label17";
        this.label17.Size = new System.Drawing.Size(19, 14);
        this.label17.TabIndex = 22;
        this.label17.Text = "(s)";
        this.label6.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.label6.AutoSize = true;
        this.label6.Location = new System.Drawing.Point(296, 11);
        this.label6.Name = "label6";
        this.label6.Size = new System.Drawing.Size(30, 14);
        this.label6.TabIndex = 21;
        this.label6.Text = "(s)";
        this.label3.AutoSize = true;
        this.label3.Location = new System.Drawing.Point(11, 137);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(113, 14);
        this.label3.TabIndex = 19;
        this.label3.Text = "Time before Macros:";
        this.label2.AutoSize = true;
        this.label2.Location = new System.Drawing.Point(10, 11);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(125, 14);
        this.label2.TabIndex = 17;
        this.label2.Text = "Time after Macros:";
        this.label2.Click += new System.EventHandler(this.label2_Click);
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.SetClientSize(new System.Drawing.Size(350, 466));
        this.Controls.Add(this.panel2);
        this.Controls.Add(this.panel1);
        this.Controls.Add(this.btnHelp);
        this.Controls.Add(this.btnCancel);
        this.SetBorderStyle(System.Windows.Forms.FormBorderStyle.FixedDialog);
        this.SetResizable(false);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "AFKForm";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "LimeLight Timing and Follow";
        this.panel1.ResumeLayout(false);
        this.panel1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.upTransitionTime)).EndInit();
        this.panel2.ResumeLayout(false);
        this.panel2.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.upDelayTime)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.upPreWait)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.upPostWait)).EndInit();
        this.ResumeLayout(false);

    }

    /// <summary>
    /// The cast assumes every combo item is a TimeSourceClock, as the constructor adds. The button
    /// labelled OK calls this, so pressing it refills the text with the chosen clock's time and
    /// checks radAtCue.
    /// </summary>
    private void updateControls()
    {
        txtAtCueText.Text = ((TimeSourceClock) cboTimeType.SelectedItem).GetFormattedTime();
    }

    /// <summary>
    /// Wired to the button labelled Update. It stores the values in fields before closing because
    /// ShowForCues reads them only after ShowDialog returns.
    /// </summary>
    private void frmAFK_OK(object sender, EventArgs e)
    {
        delayTime = (float) upDelayTime.Value;
        postWaitTime = (float) upPostWait.Value;
        preWaitTime = (float) upPreWait.Value;
        // Only the checked radio's extra value is captured; the other field keeps its old value,
        // which the apply loop reads only under the same radio.
        if (radFollows.Checked)
        {
            transitionTime = (float) upTransitionTime.Value;
        }
        else if (radAtCue.Checked)
        {
            TimeSpan tmpTimecode;

            // A text of "00:01:30" parses to 90 seconds, which is stored as 90000 milliseconds.
            if (!TimeSpan.TryParse(txtAtCueText.Text, out tmpTimecode))
            {
                MessageBox.Show(StringDecoder.DecryptString(-580231358), StringDecoder.DecryptString(-580164248),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Returning without setting DialogResult keeps the dialog open so the user can
                // correct the text.
                return;
            }
            timecodeTimestamp = (long) tmpTimecode.TotalMilliseconds;
        }
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Wired to the button labelled Help. Closing with Cancel makes ShowForCues apply nothing.
    /// </summary>
    private void frmAFK_Help(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    #endregion Private Methods

    #endregion Methods

    #region Public Static Methods

    /// <summary>
    /// Shows the dialog for one or more cues and applies the chosen settings
    /// to each of them when the dialog is confirmed.
    /// </summary>
    /// <param name="cueList">The cue list that contains the cue(s).</param>
    /// <param name="indices">The indices of the cues that will be configured using the form.</param>
    public static void ShowForCues(CueList cueList, ArrayList indices)
    {
        //Set up the form.
        CueEditDialog afkForm = new CueEditDialog();
        // indices must not be empty. Only the first selected cue fills the form, and every
        // selected cue receives the same values.
        CueBinding cue = cueList.GetItem((int) indices[0]);
        //The pre-cue is necessary for the time follow function.
        int preCueIndex = ((int) indices[0]) - 1;
        // Wraps to the last cue. For index 0 in a list of 8, the previous cue is index 7.
        if (preCueIndex < 0)
            preCueIndex = cueList.CueListSize - 1;
        CueBinding preCue = cueList.GetItem(preCueIndex);
        // The title names the single cue's source, or gives the count when several cues are
        // selected.
        if (indices.Count == 1)
        {
            afkForm.Text += StringDecoder.DecryptString(-580228255) + cueList.GetDisplayName() + StringDecoder.DecryptString(-580159730) + cue.GetResolvedSource().GetDisplayName();
        }
        else if (indices.Count > 1)
        {
            afkForm.Text += StringDecoder.DecryptString(-580228255) + cueList.GetDisplayName() + StringDecoder.DecryptString(-580159730) + indices.Count +
                            StringDecoder.DecryptString(-580231407);
        }

        //Get the follow info from the cue.
        bool autoFollow = (cue.GetPropertyBag().GetDuration() == -2L);
        // -2 on duration and time means "Infinite", which is also what the apply loop writes when
        // the boxes are checked.
        bool autoLoadNext = (cue.GetPropertyBag().GetTime() == -2L);
        // forceSet is true so the checkboxes themselves match the cue, not just the enabled state
        // of the spin boxes.
        afkForm.UpdateTimeControllability(autoFollow, autoLoadNext, true); //For setting which fields can be edited.

        // Milliseconds become seconds for display, so 2500 shows as "2.5".
        afkForm.upPostWait.Text = (cue.GetSecondLong()/1000f).ToString();
        // A stored -2 would give -0.002, which is below the spin box minimum of 0. Setting Value
        // out of range throws, hence the clamp.
        afkForm.upDelayTime.Value = (decimal) Math.Max(0f, cue.GetFirstLong()/1000f);
        // An angle of -2 checks chkPostWaitManual and disables the pre-wait box.
        afkForm.postWaitManualCheckedDoTask(cue.GetPropertyBag().GetAngle() == -2f, true);
        // The stored value is shown multiplied by 100; the apply loop divides by 100 before
        // calling SetAngle.
        afkForm.upPreWait.Text = (cue.GetSixthFloat()*100f).ToString();
        //At-Options. Three use-cases follow...
        if (cue.GetOffset() < 0)
        {//Either no timecode, or specified
            // A negative offset means no timecode. A non-negative third long on the previous cue
            // counts as a transition time, so the dialog shows follow mode.
            if (preCue != null && preCue.GetThirdLong() >= 0)
            {
                //This means that there is a transition time. We can show it as "follow".
                afkForm.radFollows.Checked = true;
                afkForm.upTransitionTime.Text = (preCue.GetThirdLong()/1000f).ToString();
            }
            else
            {
                afkForm.radAtTime.Checked = true;
            }
        }
        else
        {
            //Timecode specified and ready to go.
            afkForm.radAtCue.Checked = true;
            // Set after construction, so this replaces the clock time that updateControls filled
            // in.
            afkForm.txtAtCueText.Text = TimeSourceClock.FormatTime(cue.GetOffset());
            var selectedTimecodeIndex = 0;
            // If no source's plugin name matches the label, the selection stays at index 0.
            // Changing the index here does not refresh the text, because SelectedIndexChanged only
            // checks radAtCue.
            foreach (TimeSourceClock tmpTCType in afkForm.cboTimeType.Items)
            {
                if (tmpTCType.GetPluginName() == cue.GetOffsetLabel())
                {
                    afkForm.cboTimeType.SelectedIndex = selectedTimecodeIndex;
                    break;
                }
                selectedTimecodeIndex++;
            }
        }

        //Display the form and handle its result.
        //If show dialog is true, update all selected cues.

        if ((afkForm.ShowDialog() == DialogResult.OK))
        {
            foreach (int index in indices)
            {
                //For each of the selected indices, set the attributes according to 
                //what the form has.
                CueBinding cueAtIndex = cueList.GetItem(index);

                //Pre-cue required for following.
                int preCueIndexAtIndex = index - 1;
                // The same wraparound applies to each cue, so every cue's follow time is stored on
                // the cue before it.
                if (preCueIndexAtIndex < 0)
                    preCueIndexAtIndex = cueList.CueListSize - 1;
                CueBinding preCueAtIndex = cueList.GetItem(preCueIndexAtIndex);

                //Update the settings from the followAndTransitionPanel.
                if (afkForm.chkAutoFollow.Checked)
                {
                    cueAtIndex.GetPropertyBag().SetDuration(-2L);
                }
                else
                {
                    // Seconds become milliseconds, so 1.25 is stored as 1250.
                    cueAtIndex.GetPropertyBag().SetDuration((long) (afkForm.postWaitTime*1000));
                }


                if (afkForm.chkAutoLoadNext.Checked)
                {
                    cueAtIndex.GetPropertyBag().SetTime(-2L);
                }
                else
                {
                    cueAtIndex.GetPropertyBag().SetTime((long) (afkForm.delayTime*1000));
                }

                if (afkForm.chkPostWaitManual.Checked)
                {
                    cueAtIndex.GetPropertyBag().SetAngle(-2f);
                }
                else
                {
                    // This reverses the ×100 display scaling used when the form was loaded.
                    cueAtIndex.GetPropertyBag().SetAngle(afkForm.preWaitTime/100f);
                }

                // The radios share panel1, so at most one is checked. Both the time-of-day and
                // follow options clear the cue's offset; they differ only in the seed they write
                // to the previous cue.
                if (afkForm.radAtTime.Checked)
                {
                    //Auto-follow time of day. Set the transition times to none (default).
                    cueAtIndex.SetOffset(-1L);
                    if (preCueAtIndex != null)
                    {
                        preCueAtIndex.GetPropertyBag().SetSeed(-1L);
                    }
                }
                else if (afkForm.radFollows.Checked)
                {
                    //Time based 
                    cueAtIndex.SetOffset(-1L);
                    if (preCueAtIndex != null)
                    {
                        // A transition of 2.5 seconds is stored as 2500.
                        preCueAtIndex.GetPropertyBag().SetSeed((long) (afkForm.transitionTime*1000));
                    }
                }
                else if (afkForm.radAtCue.Checked)
                {
                    //Jump to a specific time.
                    cueAtIndex.SetOffsetLabel(afkForm.cboTimeType.SelectedItem.ToString());
                    // Only this option sets an offset; the other two clear it (-1), so the cue
                    // no longer waits for a timecode.
                    cueAtIndex.SetOffset(afkForm.timecodeTimestamp);
                }
            }
        }
    }

    /// <summary>
    /// Update which fields are editable directly, optionally setting the
    /// matching checkboxes.
    /// </summary>
    /// <param name="autoFollow"></param>
    /// <param name="autoLoadNext"></param>
    /// <param name="forceSet"></param>
    private void UpdateTimeControllability(bool autoFollow, bool autoLoadNext, bool forceSet)
    {
        // Greys out and disables the spin box whose "Infinite" box is checked. When forceSet is
        // true, setting a checkbox raises chkAuto_CheckedChanged, which calls back with forceSet
        // false, so the calls do not loop.
        if (autoLoadNext)
        {
            upDelayTime.BackColor = ButtonPainter.GetSeparatorColor();
            upDelayTime.Enabled = false;
            if (forceSet)
            {
                chkAutoLoadNext.Checked = true;
            }
        }
        else
        {
            upDelayTime.BackColor = ButtonPainter.GetForeColor();
            upDelayTime.Enabled = true;
            if (forceSet)
            {
                chkAutoLoadNext.Checked = false;
            }
        }

        if (autoFollow)
        {
            upPostWait.BackColor = ButtonPainter.GetSeparatorColor();
            upPostWait.Enabled = false;
            if (forceSet)
            {
                chkAutoFollow.Checked = true;
            }
        }
        else
        {
            upPostWait.BackColor = ButtonPainter.GetForeColor();
            upPostWait.Enabled = true;
            if (forceSet)
            {
                chkAutoFollow.Checked = false;
            }
        }
    }

    /// <summary>
    /// Follows the same pattern for the pre-wait box and chkPostWaitManual. The checkbox's own
    /// handler passes false so it never re-sets the box that raised the event.
    /// </summary>
    private void postWaitManualCheckedDoTask(bool postWaitManualCheckedp, bool forceSetp)
    {
        if (postWaitManualCheckedp)
        {
            upPreWait.BackColor = ButtonPainter.GetSeparatorColor();
            upPreWait.Enabled = false;
            if (forceSetp)
            {
                chkPostWaitManual.Checked = true;
            }
        }
        else
        {
            upPreWait.BackColor = ButtonPainter.GetForeColor();
            upPreWait.Enabled = true;
            if (forceSetp)
            {
                chkPostWaitManual.Checked = false;
            }
        }
    }

    /// <summary>
    /// Shared by both auto checkboxes. It rereads both so either change updates both spin boxes.
    /// </summary>
    private void chkAuto_CheckedChanged(object sender, EventArgs e)
    {
        UpdateTimeControllability(chkAutoFollow.Checked, chkAutoLoadNext.Checked, false);
    }

    private void label2_Click(object sender, EventArgs e)
    {
    }

    #endregion Public Static Methods
}
