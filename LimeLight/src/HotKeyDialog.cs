/*
 * Lets the user bind a whole row of keys to submasters in one step: F1 to F12 for the top row, and
 * 1 to 0 plus minus and plus for the number row. On load, both combo boxes get the same
 * HotKeyEntry objects: a "Do Nothing" entry, then one entry per action for each positive and each
 * negative number within the project's MaxTime and MinTime. The Assign button adds the checked
 * modifier flags to each row's keys and passes them, with the chosen entry, to Assign. Assign
 * binds the matching faders and then asks the owning SettingsForm to reload its tree.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LimeLight.LLDataStructure;

public sealed class HotKeyDialog : CustomFrameForm
{
    private SettingsForm settingsForm;
    private System.ComponentModel.IContainer components;
    private OwnerDrawComboBox cmbTopRowKeys;
    private Label lblNumberRow;
    private OwnerDrawComboBox cmbNumberRowKeys;
    private ImageToggleButton cmdAssign;
    private CheckBox chkNumberAlt;
    private CheckBox chkNumberCtrl;
    private CheckBox chkNumberShift;
    private CheckBox chkTopShift;
    private CheckBox chkTopCtrl;
    private CheckBox chkTopAlt;
    private CheckBox chkNumberAll;
    private CheckBox chkTopAll;
    private ImageToggleButton cmdCancel;
    private Panel pnlNumberRow;
    private Label label1;
    private Panel pnlTopRow;
    private Label label2;
    private Label lblTopRow;
    private Label label3;
    private Label label4;

    // Fields
    private __HotKeyAction[] acActions = new __HotKeyAction[] { __HotKeyAction.Flash, __HotKeyAction.Toggle, __HotKeyAction.BlackoutToggle, __HotKeyAction.Blackout, __HotKeyAction.BlackoutRestore };
    /// <summary>
    /// Top-row keys in order. A key's position plus one becomes the hundredths part of the level
    /// Assign looks for, so F1 is .01 and F12 is .12.
    /// </summary>
    private Keys[] ksFKeys = new Keys[] { Keys.F1, Keys.F2, Keys.F3, Keys.F4, Keys.F5, Keys.F6, Keys.F7, Keys.F8, Keys.F9, Keys.F10, Keys.F11, Keys.F12 };
    /// <summary>
    /// Number-row keys, ordered the same way: D1 is .01, D0 is .10, OemMinus is .11 and Oemplus is
    /// .12.
    /// </summary>
    private Keys[] ksNumbers = new Keys[] { Keys.D1, Keys.D2, Keys.D3, Keys.D4, Keys.D5, Keys.D6, Keys.D7, Keys.D8, Keys.D9, Keys.D0, Keys.OemMinus, Keys.Oemplus };

    // Methods
    public HotKeyDialog()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// The form passed here receives the ReloadTree call at the end of each Assign.
    /// </summary>
    public HotKeyDialog(SettingsForm form)
    {
        this.InitializeComponent();
        this.settingsForm = form;
    }

    /// <summary>
    /// A row is skipped when its combo box holds the entry with Number 0. The modifier flags are
    /// ORed into the field arrays themselves before those arrays are passed to Assign.
    /// </summary>
    private void btnAssign_Click(object sender, EventArgs e)
    {
        if (((HotKeyEntry) this.cmbTopRowKeys.SelectedItem).Number != 0)
        {
            for (int i = 0; i < 12; i++)
            {
                if (this.chkTopAlt.Checked)
                {
                    this.ksFKeys[i] |= Keys.Alt;
                }
                if (this.chkTopCtrl.Checked)
                {
                    this.ksFKeys[i] |= Keys.Control;
                }
                if (this.chkTopShift.Checked)
                {
                    this.ksFKeys[i] |= Keys.Shift;
                }
            }
            this.Assign(this.ksFKeys, (HotKeyEntry) this.cmbTopRowKeys.SelectedItem);
        }
        if (((HotKeyEntry) this.cmbNumberRowKeys.SelectedItem).Number != 0)
        {
            for (int j = 0; j < 12; j++)
            {
                if (this.chkNumberAlt.Checked)
                {
                    this.ksNumbers[j] |= Keys.Alt;
                }
                if (this.chkNumberCtrl.Checked)
                {
                    this.ksNumbers[j] |= Keys.Control;
                }
                if (this.chkNumberShift.Checked)
                {
                    this.ksNumbers[j] |= Keys.Shift;
                }
            }
            this.Assign(this.ksNumbers, (HotKeyEntry) this.cmbNumberRowKeys.SelectedItem);
        }
        base.Close();
    }

    /// <summary>
    /// For each key with one-based index n, the wanted level is Number + n/100, negated for reverse
    /// entries. For example, Sub 3 with F2 looks for 3.02, and Reverse Sub 3 looks for -3.02. Every
    /// fader in the timed event list whose level equals that value gets its own binding, so one key
    /// can gain none, one or several bindings.
    /// </summary>
    private void Assign(Keys[] Keys, HotKeyEntry Action)
    {
        int num = 1;
        foreach (Keys keys in Keys)
        {
            foreach (Fader submaster in AppController.ActiveProject().GetTimedEventList())
            {
                double num2 = ((double) Action.Number) + (((double) num) / 100.0);
                if (Action.IsNegative)
                {
                    num2 *= -1.0;
                }
                if (submaster.GetLevel() == num2)
                {
                    HotKeyBinding binding = new HotKeyBinding(false);
                    binding.Action = Action.Action;
                    // TimedFlash bindings get a second parameter slot, which stays null here; only
                    // slot 0 is filled, with the fader.
                    int count = (binding.Action == __HotKeyAction.TimedFlash) ? 2 : 1;
                    binding.parameters = new object[count];
                    binding.parameters[0] = submaster;
                    binding.Key = keys;
                    binding.ItemType = __ControledItemType.Submaster;
                    // Tasks are suspended only for the span of each AddHotkey call.
                    AppController.Tasks.SetSuspended(true);
                    AppController.ActiveProject().AddHotkey(binding);
                    AppController.Tasks.SetSuspended(false);
                }
            }
            num++;
        }
        // Runs once per assigned row, after every key of that row has been processed.
        settingsForm.ReloadTree();
    }

    private void cmdCancel_Click(object sender, EventArgs e)
    {
        base.Close();
    }

    private void cmdTest_Click(object sender, EventArgs e)
    {
    }

    protected override void Dispose(bool Disposing)
    {
        if (Disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(Disposing);
    }

    /// <summary>
    /// The single zero entry is added to both boxes and selected, so each row defaults to doing
    /// nothing.
    /// </summary>
    private void FrmHotKeyAssignment_Load(object sender, EventArgs e)
    {
        HotKeyEntry item = new HotKeyEntry();
        item.Number = 0;
        this.cmbTopRowKeys.Items.Add(item);
        this.cmbNumberRowKeys.Items.Add(item);
        this.cmbTopRowKeys.SelectedIndex = 0;
        this.cmbNumberRowKeys.SelectedIndex = 0;
        // Positive entries: for MaxTime 2 and the five actions, this adds ten items, covering Sub
        // 1 and Sub 2 with every action.
        for (int i = 1; i <= AppController.ActiveProject().MaxTime; i++)
        {
            foreach (__HotKeyAction action in this.acActions)
            {
                item = new HotKeyEntry();
                item.Number = i;
                item.Action = action;
                this.cmbTopRowKeys.Items.Add(item);
                this.cmbNumberRowKeys.Items.Add(item);
            }
        }
        {
            int num3;
            int num4;
            // Negative entries count from 1 up to the magnitude of MinTime and are flagged
            // IsNegative, which Assign turns into a negative level.
            for (num3 = Math.Abs(AppController.ActiveProject().MinTime), num4 = 1; num4 <= num3; num4++)
            {
                foreach (__HotKeyAction action in this.acActions)
                {
                    item = new HotKeyEntry();
                    item.Number = num4;
                    item.Action = action;
                    item.IsNegative = true;
                    this.cmbTopRowKeys.Items.Add(item);
                    this.cmbNumberRowKeys.Items.Add(item);
                }
            }
        }
    }

    /// <summary>
    /// The upper panel holds chkTopAlt, chkTopCtrl, chkTopShift and the top-row combo box, and the
    /// lower panel holds the number-row set. Assign and Cancel are wired through AddClickHandler,
    /// and the Load event fills the combo boxes.
    /// </summary>
    private void InitializeComponent()
    {
        this.cmbTopRowKeys = new OwnerDrawComboBox();
        this.lblNumberRow = new Label();
        this.cmbNumberRowKeys = new OwnerDrawComboBox();
        this.cmdAssign = new ImageToggleButton();
        this.chkNumberAlt = new CheckBox();
        this.chkNumberCtrl = new CheckBox();
        this.chkNumberShift = new CheckBox();
        this.chkTopShift = new CheckBox();
        this.chkTopCtrl = new CheckBox();
        this.chkTopAlt = new CheckBox();
        this.chkNumberAll = new CheckBox();
        this.chkTopAll = new CheckBox();
        this.cmdCancel = new ImageToggleButton();
        this.pnlNumberRow = new Panel();
        this.label3 = new Label();
        this.label1 = new Label();
        this.pnlTopRow = new Panel();
        this.label4 = new Label();
        this.label2 = new Label();
        this.lblTopRow = new Label();
        this.pnlNumberRow.SuspendLayout();
        this.pnlTopRow.SuspendLayout();
        this.SuspendLayout();
        // 
        // cmbTopRowKeys
        // 
        this.cmbTopRowKeys.DrawMode = DrawMode.OwnerDrawFixed;
        this.cmbTopRowKeys.ForeColor = Color.FromArgb(127, 127, 127);
        this.cmbTopRowKeys.FormattingEnabled = true;
        this.cmbTopRowKeys.Location = new Point(16, 68);
        this.cmbTopRowKeys.Name = StringDecoder.DecryptString(-580226315);
        this.cmbTopRowKeys.Size = new Size(268, 23);
        this.cmbTopRowKeys.TabIndex = 1;
        this.cmbTopRowKeys.SelectedIndexChanged += new EventHandler(this.cmdTest_Click);
        // 
        // lblNumberRow
        // 
        this.lblNumberRow.AutoSize = true;
        this.lblNumberRow.Font = new Font(StringDecoder.DecryptString(-580160540), 11f);
        this.lblNumberRow.Location = new Point(6, 154);
        this.lblNumberRow.Name = StringDecoder.DecryptString(-580161118);
        this.lblNumberRow.Size = new Size(97, 18);
        this.lblNumberRow.TabIndex = 2;
        this.lblNumberRow.Text = StringDecoder.DecryptString(-580226425);
        // 
        // cmbNumberRowKeys
        // 
        this.cmbNumberRowKeys.DrawMode = DrawMode.OwnerDrawFixed;
        this.cmbNumberRowKeys.ForeColor = Color.FromArgb(127, 127, 127);
        this.cmbNumberRowKeys.FormattingEnabled = true;
        this.cmbNumberRowKeys.Location = new Point(15, 65);
        this.cmbNumberRowKeys.Name = StringDecoder.DecryptString(-580226411);
        this.cmbNumberRowKeys.Size = new Size(268, 23);
        this.cmbNumberRowKeys.TabIndex = 3;
        // 
        // cmdAssign
        // 
        this.cmdAssign.BackColor = Color.Transparent;
        this.cmdAssign.SetContentBounds(new Rectangle(3, 2, 92, 34));
        this.cmdAssign.SetFocusOnClick(true);
        this.cmdAssign.ForeColor = Color.Transparent;
        this.cmdAssign.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.cmdAssign.SetSourceName(string.Empty);
        this.cmdAssign.SetTransparencyKey(Color.Transparent);
        this.cmdAssign.Location = new Point(206, 296);
        this.cmdAssign.Name = StringDecoder.DecryptString(-580182519);
        this.cmdAssign.SetExternalToolTip(null);
        this.cmdAssign.Size = new Size(98, 38);
        this.cmdAssign.TabIndex = 5;
        this.cmdAssign.Text = StringDecoder.DecryptString(-580185686);
        this.cmdAssign.AddClickHandler(new EventHandler(this.btnAssign_Click));
        // 
        // chkNumberAlt
        // 
        this.chkNumberAlt.AutoSize = true;
        this.chkNumberAlt.Location = new Point(15, 20);
        this.chkNumberAlt.Name = StringDecoder.DecryptString(-580226395);
        this.chkNumberAlt.Size = new Size(41, 18);
        this.chkNumberAlt.TabIndex = 6;
        this.chkNumberAlt.Text = StringDecoder.DecryptString(-580226378);
        this.chkNumberAlt.UseVisualStyleBackColor = true;
        // 
        // chkNumberCtrl
        // 
        this.chkNumberCtrl.AutoSize = true;
        this.chkNumberCtrl.Location = new Point(121, 20);
        this.chkNumberCtrl.Name = StringDecoder.DecryptString(-580226372);
        this.chkNumberCtrl.Size = new Size(44, 18);
        this.chkNumberCtrl.TabIndex = 7;
        this.chkNumberCtrl.Text = StringDecoder.DecryptString(-580226485);
        this.chkNumberCtrl.UseVisualStyleBackColor = true;
        // 
        // chkNumberShift
        // 
        this.chkNumberShift.AutoSize = true;
        this.chkNumberShift.Location = new Point(231, 20);
        this.chkNumberShift.Name = StringDecoder.DecryptString(-580226480);
        this.chkNumberShift.Size = new Size(51, 18);
        this.chkNumberShift.TabIndex = 8;
        this.chkNumberShift.Text = StringDecoder.DecryptString(-580226449);
        this.chkNumberShift.UseVisualStyleBackColor = true;
        // 
        // chkTopShift
        // 
        this.chkTopShift.AutoSize = true;
        this.chkTopShift.Location = new Point(236, 24);
        this.chkTopShift.Name = StringDecoder.DecryptString(-580226445);
        this.chkTopShift.Size = new Size(51, 18);
        this.chkTopShift.TabIndex = 11;
        this.chkTopShift.Text = StringDecoder.DecryptString(-580226449);
        this.chkTopShift.UseVisualStyleBackColor = true;
        // 
        // chkTopCtrl
        // 
        this.chkTopCtrl.AutoSize = true;
        this.chkTopCtrl.Location = new Point(127, 24);
        this.chkTopCtrl.Name = StringDecoder.DecryptString(-580226558);
        this.chkTopCtrl.Size = new Size(44, 18);
        this.chkTopCtrl.TabIndex = 10;
        this.chkTopCtrl.Text = StringDecoder.DecryptString(-580226485);
        this.chkTopCtrl.UseVisualStyleBackColor = true;
        // 
        // chkTopAlt
        // 
        this.chkTopAlt.AutoSize = true;
        this.chkTopAlt.Location = new Point(16, 24);
        this.chkTopAlt.Name = StringDecoder.DecryptString(-580226543);
        this.chkTopAlt.Size = new Size(41, 18);
        this.chkTopAlt.TabIndex = 9;
        this.chkTopAlt.Text = StringDecoder.DecryptString(-580226378);
        this.chkTopAlt.UseVisualStyleBackColor = true;
        // 
        // chkNumberAll
        // 
        this.chkNumberAll.AutoSize = true;
        this.chkNumberAll.Location = new Point(15, 20);
        this.chkNumberAll.Name = StringDecoder.DecryptString(-580226526);
        this.chkNumberAll.Size = new Size(41, 18);
        this.chkNumberAll.TabIndex = 6;
        this.chkNumberAll.Text = StringDecoder.DecryptString(-580226378);
        this.chkNumberAll.UseVisualStyleBackColor = true;
        this.chkNumberAll.Visible = false;
        // 
        // chkTopAll
        // 
        this.chkTopAll.AutoSize = true;
        this.chkTopAll.Location = new Point(230, 20);
        this.chkTopAll.Name = StringDecoder.DecryptString(-580226510);
        this.chkTopAll.Size = new Size(51, 18);
        this.chkTopAll.TabIndex = 8;
        this.chkTopAll.Text = StringDecoder.DecryptString(-580226449);
        this.chkTopAll.UseVisualStyleBackColor = true;
        this.chkTopAll.Visible = false;
        // 
        // cmdCancel
        // 
        this.cmdCancel.BackColor = Color.Transparent;
        this.cmdCancel.SetContentBounds(new Rectangle(3, 2, 92, 34));
        this.cmdCancel.SetFocusOnClick(true);
        this.cmdCancel.ForeColor = Color.Transparent;
        this.cmdCancel.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.cmdCancel.SetSourceName(string.Empty);
        this.cmdCancel.SetTransparencyKey(Color.Transparent);
        this.cmdCancel.Location = new Point(102, 296);
        this.cmdCancel.Name = StringDecoder.DecryptString(-580161368);
        this.cmdCancel.SetExternalToolTip(null);
        this.cmdCancel.Size = new Size(98, 38);
        this.cmdCancel.TabIndex = 12;
        this.cmdCancel.Text = StringDecoder.DecryptString(-580170837);
        this.cmdCancel.AddClickHandler(new EventHandler(this.cmdCancel_Click));
        // 
        // pnlNumberRow
        // 
        this.pnlNumberRow.BackColor = SystemColors.ControlDark;
        this.pnlNumberRow.BorderStyle = BorderStyle.Fixed3D;
        this.pnlNumberRow.Controls.Add(this.label3);
        this.pnlNumberRow.Controls.Add(this.label1);
        this.pnlNumberRow.Controls.Add(this.chkTopAll);
        this.pnlNumberRow.Controls.Add(this.chkNumberShift);
        this.pnlNumberRow.Controls.Add(this.chkNumberAll);
        this.pnlNumberRow.Controls.Add(this.chkNumberCtrl);
        this.pnlNumberRow.Controls.Add(this.chkNumberAlt);
        this.pnlNumberRow.Controls.Add(this.cmbNumberRowKeys);
        this.pnlNumberRow.Location = new Point(9, 175);
        this.pnlNumberRow.Name = StringDecoder.DecryptString(-580161371);
        this.pnlNumberRow.Size = new Size(295, 111);
        this.pnlNumberRow.TabIndex = 13;
        // 
        // label3
        // 
        this.label3.AutoSize = true;
        this.label3.Location = new Point(11, 48);
        this.label3.Name = StringDecoder.DecryptString(-580161318);
        this.label3.Size = new Size(53, 14);
        this.label3.TabIndex = 10;
        this.label3.Text = StringDecoder.DecryptString(-580226622);
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Location = new Point(11, 3);
        this.label1.Name = StringDecoder.DecryptString(-580161161);
        this.label1.Size = new Size(58, 14);
        this.label1.TabIndex = 9;
        this.label1.Text = StringDecoder.DecryptString(-580226605);
        // 
        // pnlTopRow
        // 
        this.pnlTopRow.BackColor = SystemColors.ControlDark;
        this.pnlTopRow.BorderStyle = BorderStyle.Fixed3D;
        this.pnlTopRow.Controls.Add(this.label4);
        this.pnlTopRow.Controls.Add(this.label2);
        this.pnlTopRow.Controls.Add(this.chkTopShift);
        this.pnlTopRow.Controls.Add(this.chkTopCtrl);
        this.pnlTopRow.Controls.Add(this.chkTopAlt);
        this.pnlTopRow.Controls.Add(this.cmbTopRowKeys);
        this.pnlTopRow.Location = new Point(9, 30);
        this.pnlTopRow.Name = StringDecoder.DecryptString(-580153984);
        this.pnlTopRow.Size = new Size(295, 112);
        this.pnlTopRow.TabIndex = 14;
        // 
        // label4
        // 
        this.label4.AutoSize = true;
        this.label4.Location = new Point(11, 45);
        this.label4.Name = StringDecoder.DecryptString(-580161287);
        this.label4.Size = new Size(53, 14);
        this.label4.TabIndex = 11;
        this.label4.Text = StringDecoder.DecryptString(-580226622);
        // 
        // label2
        // 
        this.label2.AutoSize = true;
        this.label2.Location = new Point(12, 7);
        this.label2.Name = StringDecoder.DecryptString(-580161251);
        this.label2.Size = new Size(54, 14);
        this.label2.TabIndex = 10;
        this.label2.Text = StringDecoder.DecryptString(-580226590);
        // 
        // lblTopRow
        // 
        this.lblTopRow.AutoSize = true;
        this.lblTopRow.Font = new Font(StringDecoder.DecryptString(-580160540), 11f);
        this.lblTopRow.Location = new Point(12, 9);
        this.lblTopRow.Name = StringDecoder.DecryptString(-580161032);
        this.lblTopRow.Size = new Size(51, 18);
        this.lblTopRow.TabIndex = 15;
        this.lblTopRow.Text = StringDecoder.DecryptString(-580226574);
        // 
        // HotKeyDialog
        // 
        this.AutoScaleDimensions = new SizeF(7f, 14f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.SetClientSize(new Size(317, 345));
        this.Controls.Add(this.lblTopRow);
        this.Controls.Add(this.pnlTopRow);
        this.Controls.Add(this.pnlNumberRow);
        this.Controls.Add(this.cmdCancel);
        this.Controls.Add(this.cmdAssign);
        this.Controls.Add(this.lblNumberRow);
        this.SetBorderStyle(FormBorderStyle.FixedDialog);
        this.Name = StringDecoder.DecryptString(-580226683);
        this.Text = StringDecoder.DecryptString(-580140976);
        this.Load += new EventHandler(this.FrmHotKeyAssignment_Load);
        this.pnlNumberRow.ResumeLayout(false);
        this.pnlNumberRow.PerformLayout();
        this.pnlTopRow.ResumeLayout(false);
        this.pnlTopRow.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private sealed class HotKeyEntry
    {
        // Methods
        public override string ToString()
        {
            // Number 0 marks the placeholder entry that btnAssign_Click treats as no assignment.
            if (this.Number == 0)
            {
                return "Do Nothing";
            }
            string str = this.IsNegative ? "Reverse Sub " : "Sub ";
            // For example, Number 4 with IsNegative set and Action Toggle gives "Reverse Sub 4:
            // Toggle".
            return (str + this.Number.ToString() + ": " + Enum.GetName(typeof(__HotKeyAction), this.Action));
        }

        // Fields
        public int Number;
        public __HotKeyAction Action;
        public bool IsNegative;
    }
}
