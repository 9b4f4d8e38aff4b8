/*
 * Builds a sub-page control for a chosen MIDI input device from the form's fields, attaches it to
 * that device, writes it out, then starts the device and registers it with the active project.
 * When the form loads, the port list is filled with the active devices and then with the project's
 * MIDI groups. Picking a port retargets all three command editors. Create validates the input and
 * calls createSubPage, which turns each editor's command into strings through buildCommand and the
 * two format helpers, and then asks whether to save. Aliases chosen with "Update From Midi" wait
 * in _parents until a page is built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using LimeLight.LLDataStructure;
using Sanford.Multimedia.Midi;

sealed public class WinGlobalDeviceMenu : CustomFrameForm
{
    #region Declarations

    IContainer components;
    Label label1;
    ImageToggleButton mlDialog1;
    ImageToggleButton mlDialog2;

    Label label2;
    ComboBox comboBoxMIDIPorts;
    Label label3;
    TextBox textBoxName;
    RadioButton radioButtonEast;
    RadioButton radioButtonWest;

    CommandEditor subPage1_fsCombo;

    Label label8;
    NumericUpDown numericBankCount;
    ComboBox comboBoxScrollDir;
    Label labelTLeft;

    Label BScrollL;
    NumericUpDown numericByte2;

    Label BScrollR;
    NumericUpDown numericByte1;
    GroupBox groupSubPage1;

    Label label15;
    CommandEditor subPage2_fsCombo;
    Label label16;
    CommandEditor subPage3_fsCombo;
    GroupBox groupSubPage2;
    ImageToggleButton dialogButton1;
    /// <summary>
    /// Alias list for the next page built. button1_Click replaces it as a whole, and createSubPage
    /// copies its entries into each page.
    /// </summary>
    List<string> _parents = new List<string>();
    #endregion
    public WinGlobalDeviceMenu()
        : base()
    {
        InitializeComponent();
        Icon = ButtonPainter.GetResourceIcon("LimeLight.Resources.ControlButton.ico");
    }
    protected override void Dispose(bool disposing)
    {
        // Managed components are disposed only on an explicit Dispose, not when the finalizer
        // calls with disposing false.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates and lays out every control and wires the handlers. The bank count starts at 12
    /// within 1..12, which matches the East radio that is checked by default. Byte 1 starts at 127
    /// and Byte 2 at 0, both within 0..127. The scroll mode list starts with nothing selected, so
    /// its Text stays empty until the user picks a mode.
    /// </summary>
    void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WinGlobalDeviceMenu));
        this.label1 = new System.Windows.Forms.Label();
        this.mlDialog1 = new ImageToggleButton();
        this.mlDialog2 = new ImageToggleButton();
        this.label2 = new System.Windows.Forms.Label();
        this.comboBoxMIDIPorts = new System.Windows.Forms.ComboBox();
        this.label3 = new System.Windows.Forms.Label();
        this.textBoxName = new System.Windows.Forms.TextBox();
        this.radioButtonEast = new System.Windows.Forms.RadioButton();
        this.radioButtonWest = new System.Windows.Forms.RadioButton();
        this.subPage1_fsCombo = new CommandEditor();
        this.labelTLeft = new System.Windows.Forms.Label();
        this.numericBankCount = new System.Windows.Forms.NumericUpDown();
        this.label8 = new System.Windows.Forms.Label();
        this.comboBoxScrollDir = new System.Windows.Forms.ComboBox();
        this.BScrollL = new System.Windows.Forms.Label();
        this.BScrollR = new System.Windows.Forms.Label();
        this.numericByte2 = new System.Windows.Forms.NumericUpDown();
        this.numericByte1 = new System.Windows.Forms.NumericUpDown();
        this.groupSubPage1 = new System.Windows.Forms.GroupBox();
        this.groupSubPage2 = new System.Windows.Forms.GroupBox();
        this.label16 = new System.Windows.Forms.Label();
        this.subPage3_fsCombo = new CommandEditor();
        this.label15 = new System.Windows.Forms.Label();
        this.subPage2_fsCombo = new CommandEditor();
        this.dialogButton1 = new ImageToggleButton();
        ((System.ComponentModel.ISupportInitialize)(this.numericBankCount)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericByte2)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericByte1)).BeginInit();
        this.groupSubPage1.SuspendLayout();
        this.groupSubPage2.SuspendLayout();
        this.SuspendLayout();
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Location = new System.Drawing.Point(12, 103);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(117, 14);
        this.label1.TabIndex = 15;
        this.label1.Text = "Device Connection: ";
        // 
        // mlDialog1
        // 
        this.mlDialog1.BackColor = System.Drawing.Color.Transparent;
        this.mlDialog1.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
        this.mlDialog1.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject("mlDialog1.backSizeF"));
        this.mlDialog1.SetFocusOnClick(true);
        this.mlDialog1.ForeColor = System.Drawing.Color.Transparent;
        this.mlDialog1.SetDisplayStyle(ImageToggleButton.DisplayStyle.None);
        this.mlDialog1.SetSourceName(string.Empty);
        this.mlDialog1.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.mlDialog1.Location = new System.Drawing.Point(314, 494);
        this.mlDialog1.Name = "mlDialog1";
        this.mlDialog1.SetExternalToolTip(null);
        this.mlDialog1.Size = new System.Drawing.Size(98, 38);
        this.mlDialog1.TabIndex = 16;
        this.mlDialog1.Text = "Cancel";
        this.mlDialog1.AddClickHandler(new System.EventHandler(this.mlDialog1_Click));
        // 
        // mlDialog2
        // 
        this.mlDialog2.BackColor = System.Drawing.Color.Transparent;
        this.mlDialog2.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
        this.mlDialog2.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject("mlDialog2.backSizeF"));
        this.mlDialog2.SetFocusOnClick(true);
        this.mlDialog2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
        this.mlDialog2.ForeColor = System.Drawing.Color.Transparent;
        this.mlDialog2.SetDisplayStyle(ImageToggleButton.DisplayStyle.None);
        this.mlDialog2.SetSourceName(string.Empty);
        this.mlDialog2.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.mlDialog2.Location = new System.Drawing.Point(418, 494);
        this.mlDialog2.Name = "mlDialog2";
        this.mlDialog2.SetExternalToolTip(null);
        this.mlDialog2.Size = new System.Drawing.Size(98, 38);
        this.mlDialog2.TabIndex = 12;
        this.mlDialog2.Text = "Create";
        this.mlDialog2.AddClickHandler(new System.EventHandler(this.mlDialog2_Click));
        // 
        // label2
        // 
        this.label2.AutoSize = true;
        this.label2.Location = new System.Drawing.Point(12, 43);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(47, 14);
        this.label2.TabIndex = 19;
        this.label2.Text = "Port Id:";
        // 
        // comboBoxMIDIPorts
        // 
        this.comboBoxMIDIPorts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBoxMIDIPorts.FormattingEnabled = true;
        this.comboBoxMIDIPorts.Location = new System.Drawing.Point(136, 45);
        this.comboBoxMIDIPorts.Name = "comboBoxMIDIPorts";
        this.comboBoxMIDIPorts.Size = new System.Drawing.Size(294, 22);
        this.comboBoxMIDIPorts.TabIndex = 0;
        this.comboBoxMIDIPorts.SelectedIndexChanged += new System.EventHandler(this.comboBoxMIDIPorts_SelectedIndexChanged);
        // 
        // label3
        // 
        this.label3.AutoSize = true;
        this.label3.Location = new System.Drawing.Point(12, 15);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(79, 14);
        this.label3.TabIndex = 21;
        this.label3.Text = "Device Name:";
        // 
        // textBoxName
        // 
        this.textBoxName.Location = new System.Drawing.Point(136, 12);
        this.textBoxName.Name = "textBoxName";
        this.textBoxName.Size = new System.Drawing.Size(294, 22);
        this.textBoxName.TabIndex = 1;
        // 
        // radioButtonEast
        // 
        this.radioButtonEast.AutoSize = true;
        this.radioButtonEast.Checked = true;
        this.radioButtonEast.Location = new System.Drawing.Point(136, 73);
        this.radioButtonEast.Name = "radioButtonEast";
        this.radioButtonEast.Size = new System.Drawing.Size(88, 18);
        this.radioButtonEast.TabIndex = 0;
        this.radioButtonEast.TabStop = true;
        this.radioButtonEast.Text = "East (12/16)";
        this.radioButtonEast.UseVisualStyleBackColor = true;
        this.radioButtonEast.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
        // 
        // radioButtonWest
        // 
        this.radioButtonWest.AutoSize = true;
        this.radioButtonWest.Location = new System.Drawing.Point(240, 73);
        this.radioButtonWest.Name = "radioButtonWest";
        this.radioButtonWest.Size = new System.Drawing.Size(70, 18);
        this.radioButtonWest.TabIndex = 1;
        this.radioButtonWest.Text = "West (12)";
        this.radioButtonWest.UseVisualStyleBackColor = true;
        this.radioButtonWest.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
        // 
        // subPage1_fsCombo
        // 
        this.subPage1_fsCombo.Location = new System.Drawing.Point(19, 21);
        this.subPage1_fsCombo.Name = "subPage1_fsCombo";
        this.subPage1_fsCombo.SetTarget(null);
        this.subPage1_fsCombo.Size = new System.Drawing.Size(468, 51);
        this.subPage1_fsCombo.TabIndex = 39;
        // 
        // labelTLeft
        // 
        this.labelTLeft.AutoSize = true;
        this.labelTLeft.Location = new System.Drawing.Point(205, 111);
        this.labelTLeft.Name = "labelTLeft";
        this.labelTLeft.Size = new System.Drawing.Size(19, 14);
        this.labelTLeft.TabIndex = 41;
        this.labelTLeft.Text = "Left";
        // 
        // numericBankCount
        // 
        this.numericBankCount.Location = new System.Drawing.Point(136, 101);
        this.numericBankCount.Maximum = new decimal(new int[] {
        12,
        0,
        0,
        0});
        this.numericBankCount.Minimum = new decimal(new int[] {
        1,
        0,
        0,
        0});
        this.numericBankCount.Name = "numericBankCount";
        this.numericBankCount.Size = new System.Drawing.Size(60, 22);
        this.numericBankCount.TabIndex = 45;
        this.numericBankCount.Value = new decimal(new int[] {
        12,
        0,
        0,
        0});
        // 
        // label8
        // 
        this.label8.AutoSize = true;
        this.label8.Location = new System.Drawing.Point(12, 73);
        this.label8.Name = "label8";
        this.label8.Size = new System.Drawing.Size(82, 14);
        this.label8.TabIndex = 46;
        this.label8.Text = "No. of Banks:";
        // 
        // comboBoxScrollDir
        // 
        this.comboBoxScrollDir.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBoxScrollDir.FormattingEnabled = true;
        this.comboBoxScrollDir.Items.AddRange(new object[] {
        "Single (0x8A)",
        "Double (0x8A+0x8C)",
        "Extended (0x8A+0x8C+0x8E)"});
        this.comboBoxScrollDir.Location = new System.Drawing.Point(136, 80);
        this.comboBoxScrollDir.Name = "comboBoxScrollDir";
        this.comboBoxScrollDir.Size = new System.Drawing.Size(193, 22);
        this.comboBoxScrollDir.TabIndex = 47;
        // 
        // BScrollL
        // 
        this.BScrollL.AutoSize = true;
        this.BScrollL.Location = new System.Drawing.Point(16, 83);
        this.BScrollL.Name = "BScrollL";
        this.BScrollL.Size = new System.Drawing.Size(85, 14);
        this.BScrollL.TabIndex = 48;
        this.BScrollL.Text = "Left (Byte 1):";
        // 
        // BScrollR
        // 
        this.BScrollR.AutoSize = true;
        this.BScrollR.Location = new System.Drawing.Point(16, 111);
        this.BScrollR.Name = "BScrollR";
        this.BScrollR.Size = new System.Drawing.Size(79, 14);
        this.BScrollR.TabIndex = 49;
        this.BScrollR.Text = "Right (Byte 2):";
        // 
        // numericByte2
        // 
        this.numericByte2.Location = new System.Drawing.Point(136, 108);
        this.numericByte2.Maximum = new decimal(new int[] {
        127,
        0,
        0,
        0});
        this.numericByte2.Name = "numericByte2";
        this.numericByte2.Size = new System.Drawing.Size(60, 22);
        this.numericByte2.TabIndex = 50;
        // 
        // numericByte1
        // 
        this.numericByte1.Location = new System.Drawing.Point(227, 108);
        this.numericByte1.Maximum = new decimal(new int[] {
        127,
        0,
        0,
        0});
        this.numericByte1.Name = "numericByte1";
        this.numericByte1.Size = new System.Drawing.Size(60, 22);
        this.numericByte1.TabIndex = 51;
        this.numericByte1.Value = new decimal(new int[] {
        127,
        0,
        0,
        0});
        // 
        // groupSubPage1
        // 
        this.groupSubPage1.Controls.Add(this.subPage1_fsCombo);
        this.groupSubPage1.Controls.Add(this.labelTLeft);
        this.groupSubPage1.Controls.Add(this.numericByte1);
        this.groupSubPage1.Controls.Add(this.comboBoxScrollDir);
        this.groupSubPage1.Controls.Add(this.numericByte2);
        this.groupSubPage1.Controls.Add(this.BScrollL);
        this.groupSubPage1.Controls.Add(this.BScrollR);
        this.groupSubPage1.Location = new System.Drawing.Point(15, 137);
        this.groupSubPage1.Name = "groupSubPage1";
        this.groupSubPage1.Padding = new System.Windows.Forms.Padding(6, 3, 3, 3);
        this.groupSubPage1.Size = new System.Drawing.Size(501, 145);
        this.groupSubPage1.TabIndex = 52;
        this.groupSubPage1.TabStop = false;
        this.groupSubPage1.Text = "Left Page";
        // 
        // groupSubPage2
        // 
        this.groupSubPage2.Controls.Add(this.label16);
        this.groupSubPage2.Controls.Add(this.subPage3_fsCombo);
        this.groupSubPage2.Controls.Add(this.label15);
        this.groupSubPage2.Controls.Add(this.subPage2_fsCombo);
        this.groupSubPage2.Location = new System.Drawing.Point(15, 288);
        this.groupSubPage2.Name = "groupSubPage2";
        this.groupSubPage2.Size = new System.Drawing.Size(501, 197);
        this.groupSubPage2.TabIndex = 53;
        this.groupSubPage2.TabStop = false;
        this.groupSubPage2.Text = "Right Page";
        // 
        // label16
        // 
        this.label16.AutoSize = true;
        this.label16.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
        this.label16.Location = new System.Drawing.Point(16, 110);
        this.label16.Name = "label16";
        this.label16.Size = new System.Drawing.Size(77, 14);
        this.label16.TabIndex = 43;
        this.label16.Text = StringDecoder.DecryptString(-580171323);
        // 
        // subPage3_fsCombo
        // 
        this.subPage3_fsCombo.Location = new System.Drawing.Point(19, 133);
        this.subPage3_fsCombo.Name = StringDecoder.DecryptString(-580171307);
        this.subPage3_fsCombo.SetTarget(null);
        this.subPage3_fsCombo.Size = new System.Drawing.Size(468, 53);
        this.subPage3_fsCombo.TabIndex = 42;
        // 
        // label15
        // 
        this.label15.AutoSize = true;
        this.label15.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
        this.label15.Location = new System.Drawing.Point(16, 24);
        this.label15.Name = "label15";
        this.label15.Size = new System.Drawing.Size(57, 14);
        this.label15.TabIndex = 41;
        this.label15.Text = "Function Select Type";
        // 
        // subPage2_fsCombo
        // 
        this.subPage2_fsCombo.Location = new System.Drawing.Point(19, 47);
        this.subPage2_fsCombo.Name = "subPage2_fsCombo";
        this.subPage2_fsCombo.SetTarget(null);
        this.subPage2_fsCombo.Size = new System.Drawing.Size(468, 53);
        this.subPage2_fsCombo.TabIndex = 40;
        // 
        // dialogButton1
        // 
        this.dialogButton1.BackColor = System.Drawing.Color.Transparent;
        this.dialogButton1.SetContentBounds(new System.Drawing.Rectangle(3, 2, 79, 34));
        this.dialogButton1.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject("dialogButton1.backSizeF"));
        this.dialogButton1.SetFocusOnClick(true);
        this.dialogButton1.ForeColor = System.Drawing.Color.Transparent;
        this.dialogButton1.SetDisplayStyle(ImageToggleButton.DisplayStyle.None);
        this.dialogButton1.SetSourceName(string.Empty);
        this.dialogButton1.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.dialogButton1.Location = new System.Drawing.Point(436, 38);
        this.dialogButton1.Name = "dialogButton1";
        this.dialogButton1.SetExternalToolTip(null);
        this.dialogButton1.Size = new System.Drawing.Size(85, 38);
        this.dialogButton1.TabIndex = 54;
        this.dialogButton1.Text = "Update From Midi";
        this.dialogButton1.AddClickHandler(new System.EventHandler(this.button1_Click));
        // 
        // WinGlobalDeviceMenu
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.SetClientSize(new System.Drawing.Size(533, 546));
        this.Controls.Add(this.dialogButton1);
        this.Controls.Add(this.groupSubPage2);
        this.Controls.Add(this.groupSubPage1);
        this.Controls.Add(this.mlDialog1);
        this.Controls.Add(this.radioButtonWest);
        this.Controls.Add(this.radioButtonEast);
        this.Controls.Add(this.label8);
        this.Controls.Add(this.numericBankCount);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.textBoxName);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.comboBoxMIDIPorts);
        this.Controls.Add(this.mlDialog2);
        this.Controls.Add(this.label1);
        this.SetBorderStyle(System.Windows.Forms.FormBorderStyle.FixedDialog);
        this.SetResizable(false);
        this.MaximizeBox = false;
        this.Name = "WinGlobalDeviceMenu";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.MinimumSize = new System.Drawing.Size(539, 571);
        this.Text = "Global Device Editor";
        this.Load += new System.EventHandler(this.DeviceSelect_Load);
        ((System.ComponentModel.ISupportInitialize)(this.numericBankCount)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericByte2)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericByte1)).EndInit();
        this.groupSubPage1.ResumeLayout(false);
        this.groupSubPage1.PerformLayout();
        this.groupSubPage2.ResumeLayout(false);
        this.groupSubPage2.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    /// <summary>
    /// All three editors follow the selected port. A selection that is not a MidiInputDevice clears
    /// their target.
    /// </summary>
    private void comboBoxMIDIPorts_SelectedIndexChanged(object sender, EventArgs e)
    {
        MidiInputDevice device = comboBoxMIDIPorts.SelectedItem as MidiInputDevice;
        subPage1_fsCombo.SetTarget(device);
        subPage2_fsCombo.SetTarget(device);
        subPage3_fsCombo.SetTarget(device);
    }
    private void DeviceSelect_Load(object sender, EventArgs e)
    {
        // Only project groups that are MidiInputDevice are listed. Other kinds of control group
        // are skipped.
        foreach (ControlGroup group in AppController.ActiveProject().GetControlGroups())
        {
            if (group is MidiInputDevice)
            {
                comboBoxMIDIPorts.Items.Add(group);
            }
        }
    }
    /// <summary>
    /// This handler adds the active devices first. base.OnLoad then raises Load, which appends the
    /// project's MIDI groups after them. If there are no active devices, only the project's MIDI
    /// groups are listed.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
        // The devices are refreshed first, so activeDevices is read after the update.
        AppController.RefreshDevices();
        if (AppController.activeDevices != null)
        {
            comboBoxMIDIPorts.Items.AddRange(AppController.activeDevices.ToArray());
        }
        base.OnLoad(e);
    }
    private void mlDialog1_Click(object sender, EventArgs e)
    {
        // Cancel closes without touching any device or the project.
        Close();
    }
    private void mlDialog2_Click(object sender, EventArgs e)
    {
        // This is null when nothing is selected or the item is not a MidiInputDevice.
        MidiInputDevice currentDevice = comboBoxMIDIPorts.SelectedItem as MidiInputDevice;

        if (currentDevice == null)
        {
            MessageBox.Show("Select a device first");
            return;
        }

        if (!checkInput())
        {
            MessageDialog.ShowMessage("Some required data is missing. Please fill it out before saving the new Object.",
                StringDecoder.DecryptString(-580171540),
                StringDecoder.DecryptString(-580161441),
                string.Empty,
                string.Empty);
            return;
        }

        SubPageControl subPage1; 
        // The page is built from the current field values and a copy of _parents.
        subPage1 = createSubPage(currentDevice);
        // The page is attached to the device before the save question is asked.
        currentDevice.MappableControls.Add(subPage1);

        MessageDialog.MessageResult r = 
            MessageDialog.ShowMessage("Do you want to save this Object to file?",
                "After saving you will be able to load this Global Device at a later time.",
                StringDecoder.DecryptString(-580171703),
                StringDecoder.DecryptString(-580171677),
                StringDecoder.DecryptString(-580161352));

        // Yes writes the .cpl file. No also stores the page in the project and saves the project
        // before writing the same file. Cancel detaches the page and returns with the dialog still
        // open, so the device is neither started nor registered.
        switch (r)
        {
            case MessageDialog.MessageResult.Yes:
                addControlsToGroup(subPage1);
                break;
            case MessageDialog.MessageResult.No:
                serializeSubpage(subPage1);
                addControlsToGroup(subPage1);
                break;
            case MessageDialog.MessageResult.Cancel:
                currentDevice.MappableControls.Remove(subPage1);
                return;
        }

        // This is reached only after Yes or No. By then the page is already attached and written.
        currentDevice.StartDevice();

        // This check keeps the device from being added to the project twice when it is already
        // registered.
        if (!AppController.ActiveProject().GetControlGroups().Contains(currentDevice))
        {
            AppController.ActiveProject().GetControlGroups().Add(currentDevice);             
        }
        
        Close();
    }
    /// <summary>
    /// Only the name and the left-page command are required. Both right-page editors are optional.
    /// </summary>
    bool checkInput()
    {
        if (textBoxName.Text.Length < 1)
        {
            return false;
        }
        if (!subPage1_fsCombo.HasCommand())
        {
            return false;
        }
        return true;
    }
    void serializeSubpage(SubPageControl s)
    {
        // The page is kept as an extra object of the active project, and the whole project is then
        // saved.
        AppController.ActiveProject().AddExtraObject(s);
        AppController.SaveCurrentProject();
    }
    /// <summary>
    /// Writes the page as indented XML to &lt;project folder&gt;\&lt;page name&gt;.cpl. A file with
    /// the same name is replaced.
    /// </summary>
    void addControlsToGroup(SubPageControl s)
    {
        XmlSerializer writer =
           new XmlSerializer(typeof(SubPageControl));

        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Indent = true;
        settings.NewLineOnAttributes = true;

        // The device name is used unchanged as the file name. A name with characters not allowed
        // in a path makes XmlWriter.Create throw, and nothing here catches that.
        String path = AppController.Paths.ProjectFolder() + "\\" + s.Name + ".cpl" ;

        // The using block disposes the writer even if Serialize throws. The Close call inside it
        // is then a plain repeat.
        using (XmlWriter file = XmlWriter.Create(path, settings))
        {
            writer.Serialize(file, s);
            file.Flush();
            file.Close();
        }
    }
    SubPageControl createSubPage(MidiInputDevice currentDevice)
    {
        if (textBoxName.Text.Length == 0)
        {
            MessageBox.Show("Please fill in the required fields before continuing");
            return null;
        }

        int bankCount = -1;
        // The Text of the NumericUpDown is parsed, not its Value, so text that cannot be parsed is
        // rejected here.
        if (!int.TryParse(numericBankCount.Text, out bankCount))
        {
            MessageBox.Show(StringDecoder.DecryptString(-580171715));
            return null;
        }
        if (bankCount < 1)
        {
            MessageBox.Show(StringDecoder.DecryptString(-580171715));
            return null;
        }
        if (!subPage1_fsCombo.HasCommand())
        {
            MessageBox.Show(StringDecoder.DecryptString(-580169745));
            return null;
        }

        // s passes through every buildCommand call. A command type that is not supported therefore
        // repeats the entry before it instead of adding an empty one.
        string s = string.Empty;
        SubPageControl subPageControl = 
            new SubPageControl(currentDevice, textBoxName.Text, bankCount, radioButtonWest.Checked);
        // Min comes from the Byte 1 field and Max from the Byte 2 field. Both fields are limited
        // to 0..127, so the byte casts never overflow.
        subPageControl.Min = (byte)numericByte2.Value;
        subPageControl.Max = (byte)numericByte1.Value;

        // Entry 0 comes from the first right-page editor. If it has no command, an empty string is
        // added so the later entries keep their positions.
        if (subPage2_fsCombo.HasCommand())
        {
            s = buildCommand(subPage2_fsCombo, s, 0);
        }

        subPageControl.Controls.Add(s);

        // If this editor has no command, entry 1 repeats entry 0, because buildCommand hands back
        // the current string unchanged.
        if (subPage3_fsCombo.HasCommand())
        {
            s = buildCommand(subPage3_fsCombo, s, 0);
        }

        subPageControl.Controls.Add(s);

        // Each bank adds one command after the two right-page entries and stops at the first empty
        // string. With 12 banks the page holds at most 14 entries.
        for (int bank = 0; bank < bankCount; bank++)
        {
            // For example, take 3 banks, a Controller on channel 1 and channel scroll mode. The
            // entries are formatted with channels 0, 1 and 2, and each has the same data byte.
            s = buildCommand(subPage1_fsCombo, s, bank);
            if (s == string.Empty)
            {
                break;
            }
            subPageControl.Controls.Add(s);
        }

        // The aliases chosen with "Update From Midi" are copied in only at this point. Later edits
        // do not reach pages that were already built.
        foreach (string str in _parents)
        {
            subPageControl.ParentAlias.Add(str);
        }

        // The count is updated only after all entries and aliases are in place.
        subPageControl.UpdateControlCount();

        return subPageControl;
    }
    /// <summary>
    /// For command types not listed, the current string is returned unchanged, so the caller's last
    /// value carries over.
    /// </summary>
    string buildCommand(CommandEditor editor, string current, int bank)
    {
        // The first three cases pass the bank on, so each bank can differ. The last three use only
        // the channel.
        switch (editor.GetCommand())
        {
            case ChannelCommand.Controller:
                return formatDataCommand(editor, StringDecoder.DecryptString(-580169847), bank);
            case ChannelCommand.NoteOff:
                return formatDataCommand(editor, StringDecoder.DecryptString(-580169811), bank);
            case ChannelCommand.NoteOn:
                return formatDataCommand(editor, StringDecoder.DecryptString(-580169916), bank);
            case ChannelCommand.PitchWheel:
                return formatChannelCommand(editor, StringDecoder.DecryptString(-580169892));
            case ChannelCommand.PolyPressure:
                return formatChannelCommand(editor, StringDecoder.DecryptString(-580169866));
            case ChannelCommand.ProgramChange:
                return formatChannelCommand(editor, StringDecoder.DecryptString(-580169970));
            default:
                return current;
        }
    }
    /// <summary>
    /// The editor shows channels from 1, so the value is made zero-based. The bank offset then goes
    /// into the channel or into the data byte, depending on the scroll mode. For example, channel 1
    /// at bank 3 gives channel 3 in channel mode. In data mode, data 60 gives 63. The result is not
    /// clamped to any range.
    /// </summary>
    string formatDataCommand(CommandEditor editor, string format, int bank)
    {
        int data = editor.GetDataValue();
        int channel = editor.GetChannelValue() - 1;
        // The scroll mode is read from the list's text prefix. If neither prefix matches, the bank
        // adds no offset.
        if (comboBoxScrollDir.Text.StartsWith(StringDecoder.DecryptString(-580166474)))
        {
            channel += bank;
        }
        else if (comboBoxScrollDir.Text.StartsWith(StringDecoder.DecryptString(-580169947)))
        {
            data += bank;
        }
        return string.Format(format, channel, data);
    }
    /// <summary>
    /// The bank is not used here, so every bank gets the same channel-only string.
    /// </summary>
    string formatChannelCommand(CommandEditor editor, string format)
    {
        return string.Format(format, editor.GetChannelValue() - 1);
    }
    /// <summary>
    /// West allows up to 20 banks, East up to 12. Lowering the maximum makes NumericUpDown clamp a
    /// larger current value down to it.
    /// </summary>
    private void radioButton_CheckedChanged(object sender, EventArgs e)
    {
        // Both radio buttons call this on every change, including the one that becomes unchecked.
        // Both calls set the same maximum.
        numericBankCount.Maximum = (radioButtonEast.Checked)? 12: 20;
    }
    /// <summary>
    /// The alias list is edited for the selected port, and the returned list replaces the old one.
    /// </summary>
    private void button1_Click(object sender, EventArgs e)
    {
        if (comboBoxMIDIPorts.SelectedItem == null)
        {
            return;
        }
        // The list passed in is the current one, so earlier choices show up for editing. The
        // selected item's ToString goes to the dialog as well.
        _parents = StringListDialog.EditStringList(comboBoxMIDIPorts.SelectedItem.ToString(), _parents);
    }
}
