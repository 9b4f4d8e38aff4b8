using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LimeLight.GUI;
using LimeLight.LLDataStructure;
using Sanford.Multimedia.Midi;

/// <summary>
/// Dialog that binds an input device message to a hotkey action; the trigger code in keyTextBox is
/// rebuilt from the chosen channel command and its note and value fields.
/// </summary>
public sealed class MidiHotkeyForm : HotKeyEditorForm
{
    private IContainer components;
    private ComboBox midiMasterSelect;
    private Label labelCode;
    private ComboBox comboBoxChannelCommand;
    private Label labelCommand;
    private Label labelMaster;
    private TextBox textboxNote;
    private GroupBox groupBoxXBox;
    private TextBox textBoxVelocity;
    private Label labelValue;
    private ImageToggleButton buttonAddMidiMaster;
    private ImageToggleButton buttonSelectInput;
    private ImageToggleButton buttonRefreshMidiMasters;
    private Label labelMidiValue;
    private ComboBox comboBoxMidiValueToSend;

    public MidiHotkeyForm()
        : base()
    {
        InitializeComponent();

        InitializeHotkeyActions();
        InitializeChannelCommands();
        InitializeMidiValues();

        textboxNote.Text = "Channel";
        textBoxVelocity.Text = "Channel";

        // The base key handler is detached so key presses are not captured as a keyboard shortcut;
        // the code text is produced by RecreateXboxCode instead.
        keyTextBox.KeyDown -= OnKeyDown;
        keyTextBox.TextChanged += MaskedTextBoxControlKey_TextChanged;
        // Modifier checkboxes stay hidden because a device message carries no Alt, Ctrl or Shift
        // state.
        hideModifiers = true;
    }

    private void InitializeMidiValues()
    {
        // Combo index must equal the MIDI value, since ValidateBox and VelocityKeyDown select by
        // value and ReselectMIDIValue writes the index back as the value.
        for (int i = 0; i < AppController.channelMap.Count; i++)
        {
            comboBoxMidiValueToSend.Items.Add(AppController.channelMap[i]);
        }
    }

    private void MaskedTextBoxControlKey_TextChanged(object sender, EventArgs e)
    {
        // OK and Apply stay disabled until the code text has more than three characters.
        if (keyTextBox.Text.Length > 3)
        {
            applyButton.Enabled = true;
            okButton.Enabled = true;
        }
    }

    private void InitializeChannelCommands()
    {
        comboBoxChannelCommand.Items.Add(new MidiMapping("Note On", "Note", true, "Velocity", true, ChannelCommand.NoteOn));
        comboBoxChannelCommand.Items.Add(new MidiMapping("Note Off", "Note", true, "Velocity", true, ChannelCommand.NoteOff));
        comboBoxChannelCommand.Items.Add(new MidiMapping("Control", "Control", true, "Value", true, ChannelCommand.Controller));
        comboBoxChannelCommand.Items.Add(new MidiMapping("Program Change", string.Empty, false, "Control", true, ChannelCommand.ProgramChange));
        comboBoxChannelCommand.Items.Add(new MidiMapping("Pitch Wheel", "Control", true, string.Empty, false, ChannelCommand.PitchWheel));
        comboBoxChannelCommand.Items.Add(new MidiMapping("Aftertouch", "Note", true, "Value", true, ChannelCommand.PolyPressure));

        // Index is set before the handler is attached, so ChannelCommandSelected does not run for
        // this first selection.
        comboBoxChannelCommand.SelectedIndex = 0;
        comboBoxChannelCommand.SelectedIndexChanged += this.ChannelCommandSelected;
    }

    private void ChannelCommandSelected(object sender, EventArgs e)
    {
        var data = comboBoxChannelCommand.SelectedItem as MidiMapping;

        if (data == null)
        {
            return;
        }

        labelMaster.Text = data.description;
        labelValue.Text = data.shortName;

        // Commands with a single data field hide the unused text box and its label.
        textboxNote.Visible = labelMaster.Visible = data.enabled;
        textBoxVelocity.Visible = labelValue.Visible = data.isToggle;
    }

    private void InitializeHotkeyActions()
    {
        AppController.RefreshDevices();
        midiMasterSelect.Items.AddRange(AppController.activeDevices.ToArray());
    }

    private void LoadJoystick(object sender, EventArgs e)
    {
        if (groupBoxXBox.Visible)
        {
            midiMasterSelect.SelectedIndex = 0;
        }
    }

    private void RecreateXboxCode()
    {
        MidiMapping data = comboBoxChannelCommand.SelectedItem as MidiMapping;
        if (data == null)
        {
            return;
        }

        string s = string.Empty;

        // Controller, NoteOff and NoteOn templates take both fields; the others take only the note
        // field, so the velocity text never reaches them.
        switch (data.command)
        {
            case ChannelCommand.Controller:
                s = StringDecoder.DecryptString(-580169847);
                s = ReconstituteControlOuput(s);
                break;
            case ChannelCommand.NoteOff:
                s = StringDecoder.DecryptString(-580169811);
                s = ReconstituteControlOuput(s);
                break;
            case ChannelCommand.NoteOn:
                s = StringDecoder.DecryptString(-580169916);
                s = ReconstituteControlOuput(s);
                break;
            case ChannelCommand.PitchWheel:
                s = StringDecoder.DecryptString(-580169892);
                s = ReconstituteOutput(s);
                break;
            case ChannelCommand.PolyPressure:
                s = StringDecoder.DecryptString(-580169866);
                s = ReconstituteOutput(s);
                break;
            case ChannelCommand.ProgramChange:
                s = StringDecoder.DecryptString(-580169970);
                s = ReconstituteOutput(s);
                break;
        }

        keyTextBox.Text = s;
    }

    private string ReconstituteControlOuput(string original)
    {
        // String.Format throws FormatException if the template holds a placeholder beyond {1}.
        return string.Format(original, textboxNote.Text, textBoxVelocity.Text);
    }

    private string ReconstituteOutput(string original)
    {
        return string.Format(original, textboxNote.Text);
    }

    private void ValidateBox(object sender, System.ComponentModel.CancelEventArgs e)
    {
        TextBox tb = sender as TextBox;
        // Values of 128 and above are left unselected in the value combo, which holds one entry
        // per index.
        long value = EnumHelper.ParseLong(ref e, ref tb);

        if (value < 128)
        {
            // Fails if channelMap has fewer entries than value; a negative parse result would also
            // be out of range.
            comboBoxMidiValueToSend.SelectedIndex = (int)value;
        }
    }

    private void MIDIChanged(object sender, EventArgs e)
    {
        RecreateXboxCode();
    }

    private void VelocityChanged(object sender, EventArgs e)
    {
        RecreateXboxCode();
    }

    /// <summary>
    /// Returns false without adding anything when the selected device is not a ControlGroup.
    /// </summary>
    protected override bool TryCommitBinding()
    {
        HotKeyBinding formDetails = CreateBinding(true);
        ControlGroup parentMidiMaster = midiMasterSelect.SelectedItem as ControlGroup;
        if (parentMidiMaster == null)
        {
            return false;
        }

        int button = -1;
        string keyboardKey = string.Empty;
        HotkeyControlMap controlMap = null;
        // Action name gets an "_Index" suffix only when the binding has a first parameter, e.g. a
        // parameter of 3 gives "_Index3".
        string s2 = formDetails.GetFirstParameter() == null ? string.Empty : "_Index" + formDetails.GetFirstParameter().ToString();
        string s = System.Enum.GetName(typeof(__HotKeyAction), formDetails.Action) + s2;

        // Flash is stored as Toggle with no target; the dialog choice decides whether a button
        // number or a key string goes into the control map.
        if (formDetails.Action == __HotKeyAction.Flash)
        {
            OptionsDialog flashForm = new OptionsDialog();
            // The secondary option is offered only when the code text contains "VK_".
            flashForm.SetSecondaryShown(keyTextBox.Text.Contains("VK_"));
            flashForm.ShowDialog();
            formDetails.Action = __HotKeyAction.Toggle;
            formDetails.target = HotKeyBinding.BindingTarget.None;

            switch (flashForm.GetChoice())
            {
                case KeyResult.Joystick:
                    button = flashForm.GetSliderValue();
                    break;
                case KeyResult.Keyboard:
                    keyboardKey = keyTextBox.Text.Replace(StringDecoder.DecryptString(-580124826), StringDecoder.DecryptString(-580124819));
                    break;
                case KeyResult.XBOX:
                    keyboardKey = flashForm.GetTextValue();
                    break;
            }

            controlMap = new HotkeyControlMap(parentMidiMaster, s, formDetails, keyTextBox.Text, keyboardKey, button);
        }
        else
        {
            controlMap = new HotkeyControlMap(parentMidiMaster, s, formDetails, keyTextBox.Text, string.Empty, 0);
        }
        // The control map is added to the device and to the project before the binding itself is
        // added.
        parentMidiMaster.MappableControls.Add(controlMap);

        AddKeyboardCommand(controlMap);

        AppController.ActiveProject().AddHotkey(formDetails);
        return true;
    }

    private void AddKeyboardCommand(HotkeyControlMap hidm)
    {
        AppController.ActiveProject().AddControlMap(hidm);
    }

    private void AddMidiMasterButton(object sender, EventArgs e)
    {
        FormManager.ShowForm(__FormTypes.MidiSubmasters, FormManager.GetMainWindow());
    }

    private void RefreshMidiMasters(object sender, EventArgs e)
    {
        AppController.RefreshDevices();
        // The list is cleared first so refreshed devices are not appended after the old ones.
        midiMasterSelect.Items.Clear();
        midiMasterSelect.Items.AddRange(AppController.activeDevices.ToArray());
    }

    private void ReselectMIDIValue(object sender, EventArgs e)
    {
        if (comboBoxMidiValueToSend.SelectedItem != null)
        {
            // SelectedItem is checked because SelectedValueChanged also fires when the selection
            // is cleared to -1.
            textBoxVelocity.Text = comboBoxMidiValueToSend.SelectedIndex.ToString();
        }
    }

    private void PressEnter(object sender, EventArgs e)
    {
        FormManager.GetMainWindow().ShowMessage(StringDecoder.DecryptString(-580124813), StringDecoder.DecryptString(-580172388));
    }

    private void KeyTextBoxVisibleChanged(object sender, EventArgs e)
    {
        // Device selection is shown and hidden together with the code box.
        midiMasterSelect.Visible = keyTextBox.Visible;
    }

    private void DeviceSelected(object sender, EventArgs e)
    {
        // Only MIDI inputs show the message group; other devices hide it.
        if (midiMasterSelect.SelectedItem is MidiInputDevice)
        {
            groupBoxXBox.Visible = true;
            return;
        }
        groupBoxXBox.Visible = false;
    }

    private void VelocityKeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Return)
        {
            int value = -1;
            // Enter applies the typed value only for 0 to 127, the range the value combo covers.
            if (int.TryParse(textBoxVelocity.Text, out value) && value >= 0 && value < 128)
            {
                comboBoxMidiValueToSend.SelectedIndex = value;
            }
        }
    }

    private void SelectInputDevice(object sender, EventArgs e)
    {
        VersionedName selection = DeviceSelectDialog.SelectDevice(midiMasterSelect.SelectedItem as MidiInputDevice);
        // An empty raw name means the device dialog was left without a choice.
        if (selection.GetRawName() == string.Empty)
        {
            return;
        }

        keyTextBox.Text = selection.GetRawName();
        // Matching by name selects a list entry equal in name even when it is a different object
        // from selection.Owner.
        foreach (object item in midiMasterSelect.Items)
        {
            MidiInputDevice device = item as MidiInputDevice;
            if (device != null && device.Name == selection.Owner.Name)
            {
                midiMasterSelect.SelectedItem = item;
                break;
            }
        }
        // This assignment runs after the loop and replaces its match; if Owner is not in the list,
        // the selection is cleared.
        midiMasterSelect.SelectedItem = selection.Owner;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.midiMasterSelect = new ComboBox();
        this.labelCode = new Label();
        this.comboBoxChannelCommand = new ComboBox();
        this.labelCommand = new Label();
        this.labelMaster = new Label();
        this.textboxNote = new TextBox();
        this.groupBoxXBox = new GroupBox();
        this.labelMidiValue = new Label();
        this.comboBoxMidiValueToSend = new ComboBox();
        this.textBoxVelocity = new TextBox();
        this.labelValue = new Label();
        this.buttonAddMidiMaster = new ImageToggleButton();
        this.buttonSelectInput = new ImageToggleButton();
        this.buttonRefreshMidiMasters = new ImageToggleButton();
        this.groupBoxXBox.SuspendLayout();
        this.SuspendLayout();

        this.applyButton.Location = new Point(266, 420);
        this.okButton.Location = new Point(136, 420);
        this.cancelButton.Location = new Point(8, 420);
        this.actionComboBox.Size = new Size(165, 23);
        this.itemTypeLabel.Location = new Point(180, 9);
        this.itemTypeComboBox.Location = new Point(183, 26);
        this.itemTypeComboBox.Size = new Size(170, 23);
        this.targetLabel.Location = new Point(7, 57);
        this.targetComboBox.Location = new Point(10, 76);
        this.targetComboBox.Size = new Size(343, 23);
        this.keyTextBox.Font = new Font(StringDecoder.DecryptString(-580160540), 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.keyTextBox.ForeColor = Color.Black;
        this.keyTextBox.Location = new Point(219, 126);
        this.keyTextBox.Size = new Size(134, 22);
        this.keyTextBox.Visible = false;
        this.keyTextBox.VisibleChanged += new EventHandler(this.KeyTextBoxVisibleChanged);
        this.keyLabel.Location = new Point(7, 108);
        this.keyLabel.Size = new Size(43, 14);
        this.keyLabel.Text = StringDecoder.DecryptString(-580124900);
        this.keyLabel.Visible = false;
        this.altCheckBox.Location = new Point(33, 309);
        this.altCheckBox.Visible = false;
        this.controlCheckBox.Location = new Point(180, 309);
        this.controlCheckBox.Visible = false;
        this.shiftCheckBox.Location = new Point(292, 309);
        this.shiftCheckBox.Visible = false;
        this.messageLabel.Location = new Point(51, 9);
        this.messageLabel.Size = new Size(223, 10);

        this.midiMasterSelect.FormattingEnabled = true;
        this.midiMasterSelect.Location = new Point(11, 126);
        this.midiMasterSelect.Name = StringDecoder.DecryptString(-580124881);
        this.midiMasterSelect.Size = new Size(202, 22);
        this.midiMasterSelect.TabIndex = 14;
        this.midiMasterSelect.SelectedIndexChanged += new EventHandler(this.DeviceSelected);

        this.labelCode.AutoSize = true;
        this.labelCode.Location = new Point(216, 108);
        this.labelCode.Name = StringDecoder.DecryptString(-580161161);
        this.labelCode.Size = new Size(65, 14);
        this.labelCode.TabIndex = 17;
        this.labelCode.Text = StringDecoder.DecryptString(-580124867);

        this.comboBoxChannelCommand.FormattingEnabled = true;
        this.comboBoxChannelCommand.Location = new Point(96, 21);
        this.comboBoxChannelCommand.Name = StringDecoder.DecryptString(-580124978);
        this.comboBoxChannelCommand.Size = new Size(150, 22);
        this.comboBoxChannelCommand.TabIndex = 18;
        this.comboBoxChannelCommand.SelectedValueChanged += new EventHandler(this.VelocityChanged);

        this.labelCommand.AutoSize = true;
        this.labelCommand.Location = new Point(6, 24);
        this.labelCommand.Name = StringDecoder.DecryptString(-580161251);
        this.labelCommand.Size = new Size(89, 14);
        this.labelCommand.TabIndex = 21;
        this.labelCommand.Text = StringDecoder.DecryptString(-580124967);

        this.labelMaster.AutoSize = true;
        this.labelMaster.Location = new Point(6, 49);
        this.labelMaster.Name = StringDecoder.DecryptString(-580124939);
        this.labelMaster.Size = new Size(54, 14);
        this.labelMaster.TabIndex = 22;
        this.labelMaster.Text = StringDecoder.DecryptString(-580125050);

        this.textboxNote.Location = new Point(96, 49);
        this.textboxNote.Name = StringDecoder.DecryptString(-580125033);
        this.textboxNote.Size = new Size(85, 22);
        this.textboxNote.TabIndex = 24;
        this.textboxNote.TextChanged += new EventHandler(this.MIDIChanged);
        this.textboxNote.Validating += new CancelEventHandler(this.ValidateBox);

        this.groupBoxXBox.Controls.Add(this.labelMidiValue);
        this.groupBoxXBox.Controls.Add(this.comboBoxMidiValueToSend);
        this.groupBoxXBox.Controls.Add(this.textBoxVelocity);
        this.groupBoxXBox.Controls.Add(this.labelCommand);
        this.groupBoxXBox.Controls.Add(this.labelValue);
        this.groupBoxXBox.Controls.Add(this.textboxNote);
        this.groupBoxXBox.Controls.Add(this.labelMaster);
        this.groupBoxXBox.Controls.Add(this.comboBoxChannelCommand);
        this.groupBoxXBox.Location = new Point(8, 162);
        this.groupBoxXBox.Name = StringDecoder.DecryptString(-580125018);
        this.groupBoxXBox.Size = new Size(345, 122);
        this.groupBoxXBox.TabIndex = 25;
        this.groupBoxXBox.TabStop = false;
        this.groupBoxXBox.Text = StringDecoder.DecryptString(-580125016);
        this.groupBoxXBox.Visible = false;
        this.groupBoxXBox.VisibleChanged += new EventHandler(this.LoadJoystick);

        this.labelMidiValue.AutoSize = true;
        this.labelMidiValue.Location = new Point(187, 80);
        this.labelMidiValue.Name = StringDecoder.DecryptString(-580161118);
        this.labelMidiValue.Size = new Size(73, 14);
        this.labelMidiValue.TabIndex = 28;
        this.labelMidiValue.Text = StringDecoder.DecryptString(-580125107);

        this.comboBoxMidiValueToSend.FormattingEnabled = true;
        this.comboBoxMidiValueToSend.Location = new Point(266, 77);
        this.comboBoxMidiValueToSend.Name = StringDecoder.DecryptString(-580125092);
        this.comboBoxMidiValueToSend.Size = new Size(73, 22);
        this.comboBoxMidiValueToSend.TabIndex = 27;
        this.comboBoxMidiValueToSend.SelectedValueChanged += new EventHandler(this.ReselectMIDIValue);

        this.textBoxVelocity.Location = new Point(96, 77);
        this.textBoxVelocity.Name = StringDecoder.DecryptString(-580125078);
        this.textBoxVelocity.Size = new Size(85, 22);
        this.textBoxVelocity.TabIndex = 26;
        this.textBoxVelocity.TextChanged += new EventHandler(this.MIDIChanged);
        this.textBoxVelocity.KeyDown += new KeyEventHandler(this.VelocityKeyDown);
        this.textBoxVelocity.Enter += new EventHandler(this.PressEnter);
        this.textBoxVelocity.Validating += new CancelEventHandler(this.ValidateBox);

        this.labelValue.AutoSize = true;
        this.labelValue.Location = new Point(6, 80);
        this.labelValue.Name = StringDecoder.DecryptString(-580125061);
        this.labelValue.Size = new Size(81, 14);
        this.labelValue.TabIndex = 25;
        this.labelValue.Text = StringDecoder.DecryptString(-580125171);

        this.buttonAddMidiMaster.BackColor = Color.Transparent;
        this.buttonAddMidiMaster.SetContentBounds(new Rectangle(3, 2, 160, 40));
        this.buttonAddMidiMaster.SetFocusOnClick(true);
        this.buttonAddMidiMaster.ForeColor = Color.Transparent;
        this.buttonAddMidiMaster.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.buttonAddMidiMaster.SetSourceName(string.Empty);
        this.buttonAddMidiMaster.SetTransparencyKey(Color.Transparent);
        this.buttonAddMidiMaster.Location = new Point(8, 290);
        this.buttonAddMidiMaster.Name = StringDecoder.DecryptString(-580125159);
        this.buttonAddMidiMaster.SetExternalToolTip(null);
        this.buttonAddMidiMaster.Size = new Size(166, 44);
        this.buttonAddMidiMaster.TabIndex = 26;
        this.buttonAddMidiMaster.Text = StringDecoder.DecryptString(-580125141);
        this.buttonAddMidiMaster.AddClickHandler(new EventHandler(this.AddMidiMasterButton));

        this.buttonSelectInput.BackColor = Color.Transparent;
        this.buttonSelectInput.SetContentBounds(new Rectangle(3, 2, 350, 40));
        this.buttonSelectInput.SetFocusOnClick(true);
        this.buttonSelectInput.ForeColor = Color.Transparent;
        this.buttonSelectInput.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.buttonSelectInput.SetSourceName(string.Empty);
        this.buttonSelectInput.SetTransparencyKey(Color.Transparent);
        this.buttonSelectInput.Location = new Point(8, 339);
        this.buttonSelectInput.Name = StringDecoder.DecryptString(-580125236);
        this.buttonSelectInput.SetExternalToolTip(null);
        this.buttonSelectInput.Size = new Size(356, 44);
        this.buttonSelectInput.TabIndex = 27;
        this.buttonSelectInput.Text = StringDecoder.DecryptString(-580125201);
        this.buttonSelectInput.AddClickHandler(new EventHandler(this.SelectInputDevice));

        this.buttonRefreshMidiMasters.BackColor = Color.Transparent;
        this.buttonRefreshMidiMasters.SetContentBounds(new Rectangle(3, 2, 160, 40));
        this.buttonRefreshMidiMasters.SetFocusOnClick(true);
        this.buttonRefreshMidiMasters.ForeColor = Color.Transparent;
        this.buttonRefreshMidiMasters.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.buttonRefreshMidiMasters.SetSourceName(string.Empty);
        this.buttonRefreshMidiMasters.SetTransparencyKey(Color.Transparent);
        this.buttonRefreshMidiMasters.Location = new Point(198, 290);
        this.buttonRefreshMidiMasters.Name = StringDecoder.DecryptString(-580125299);
        this.buttonRefreshMidiMasters.SetExternalToolTip(null);
        this.buttonRefreshMidiMasters.Size = new Size(166, 44);
        this.buttonRefreshMidiMasters.TabIndex = 28;
        this.buttonRefreshMidiMasters.Text = StringDecoder.DecryptString(-580125284);
        this.buttonRefreshMidiMasters.AddClickHandler(new EventHandler(this.RefreshMidiMasters));

        this.AutoScaleDimensions = new SizeF(7F, 14F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.SetClientSize(new Size(505, 522));
        this.Controls.Add(this.buttonRefreshMidiMasters);
        this.Controls.Add(this.buttonSelectInput);
        this.Controls.Add(this.buttonAddMidiMaster);
        this.Controls.Add(this.labelCode);
        this.Controls.Add(this.midiMasterSelect);
        this.Controls.Add(this.groupBoxXBox);
        this.Name = StringDecoder.DecryptString(-580125252);
        this.ShowInTaskbar = false;
        this.SetClientSize(new Size(509, 546));
        this.Text = StringDecoder.DecryptString(-580125347);
        this.TopMost = true;
        this.Controls.SetChildIndex(this.groupBoxXBox, 0);
        this.Controls.SetChildIndex(this.midiMasterSelect, 0);
        this.Controls.SetChildIndex(this.labelCode, 0);
        this.Controls.SetChildIndex(this.buttonAddMidiMaster, 0);
        this.Controls.SetChildIndex(this.shiftCheckBox, 0);
        this.Controls.SetChildIndex(this.controlCheckBox, 0);
        this.Controls.SetChildIndex(this.altCheckBox, 0);
        this.Controls.SetChildIndex(this.messageLabel, 0);
        this.Controls.SetChildIndex(this.okButton, 0);
        this.Controls.SetChildIndex(this.cancelButton, 0);
        this.Controls.SetChildIndex(this.actionComboBox, 0);
        this.Controls.SetChildIndex(this.actionLabel, 0);
        this.Controls.SetChildIndex(this.itemTypeComboBox, 0);
        this.Controls.SetChildIndex(this.itemTypeLabel, 0);
        this.Controls.SetChildIndex(this.targetComboBox, 0);
        this.Controls.SetChildIndex(this.targetLabel, 0);
        this.Controls.SetChildIndex(this.keyTextBox, 0);
        this.Controls.SetChildIndex(this.keyLabel, 0);
        this.Controls.SetChildIndex(this.applyButton, 0);
        this.Controls.SetChildIndex(this.buttonSelectInput, 0);
        this.Controls.SetChildIndex(this.buttonRefreshMidiMasters, 0);
        this.groupBoxXBox.ResumeLayout(false);
        this.groupBoxXBox.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
