/*
 * Lets the user pick a MIDI input from AppController's device list and shows the last control
 * message it sends. Choosing a combo entry unhooks the previous device, hooks and starts the new
 * one, and from then on each incoming message is formatted into the status label. A message is
 * stored in controlIdentifier and controlValue only if it parses. SelectDevice is the entry point:
 * it preselects a device, reveals the Identify button, shows the dialog modally, and then copies
 * the stored message into a VersionedName. Devices are refreshed in the constructor, so each new
 * dialog sees the current device set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

/// <summary>
/// Picks a MIDI input and captures the last control message received from it.
/// </summary>
public sealed class DeviceSelectDialog : CustomFrameForm
{
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ComboBox inlist;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label key;
    private ImageToggleButton buttonOK;
    private ImageToggleButton buttonIdentify;
    /// <summary>
    /// Device whose InputReceived event this dialog is hooked to, kept so the handler can be
    /// removed on the next selection; null until a device is first chosen.
    /// </summary>
    private MidiInputDevice _inputInterface;
    /// <summary>
    /// Last value and identifier from a message that parsed; SelectDevice reads both after the
    /// dialog closes, and the identifier stays empty if none has parsed.
    /// </summary>
    protected int controlValue;
    protected string controlIdentifier = string.Empty;

    public DeviceSelectDialog()
    {
        this.InitializeComponent();

        // Stops here in the designer so that no devices are enumerated or started at design time.
        if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
        {
            return;
        }

        AppController.RefreshDevices();
        // The combo gets an array copy of the list, so devices added to activeDevices later do not
        // appear in this dialog.
        inlist.Items.AddRange(AppController.activeDevices.ToArray());
        Icon = ButtonPainter.GetResourceIcon(StringDecoder.DecryptString(-580190057));
    }

    protected override void Dispose(bool b)
    {
        if (b)
        {
            if (components != null)
            {
                components.Dispose();
            }
        }

        base.Dispose(b);
    }

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(DeviceSelectDialog));
        inlist = new System.Windows.Forms.ComboBox();
        label1 = new System.Windows.Forms.Label();
        key = new System.Windows.Forms.Label();
        buttonOK = new ImageToggleButton();
        buttonIdentify = new ImageToggleButton();
        SuspendLayout();
        inlist.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        inlist.FormattingEnabled = true;
        inlist.Location = new System.Drawing.Point(74, 22);
        inlist.Name = "inlist";
        inlist.Size = new System.Drawing.Size(258, 22);
        inlist.TabIndex = 0;
        inlist.SelectedIndexChanged += new EventHandler(inlist_SelectedIndexChanged);
        label1.AutoSize = true;
        label1.Location = new System.Drawing.Point(9, 25);
        label1.Name = "label1";
        label1.Size = new System.Drawing.Size(47, 14);
        label1.TabIndex = 1;
        label1.Text = "Device";
        key.AutoSize = true;
        key.Location = new System.Drawing.Point(12, 68);
        key.Name = "key";
        key.Size = new System.Drawing.Size(118, 14);
        key.TabIndex = 2;
        key.Text = "Testing components";
        buttonOK.BackColor = System.Drawing.Color.Transparent;
        buttonOK.SetContentBounds(new System.Drawing.Rectangle(3, 2, 101, 33));
        buttonOK.SetRelativeTextArea((System.Drawing.RectangleF)componentResourceManager.GetObject(StringDecoder.DecryptString(-580135953)));
        buttonOK.SetFocusOnClick(true);
        buttonOK.ForeColor = System.Drawing.Color.Transparent;
        buttonOK.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        buttonOK.SetSourceName(string.Empty);
        buttonOK.SetTransparencyKey(System.Drawing.Color.Transparent);
        buttonOK.Location = new System.Drawing.Point(225, 97);
        buttonOK.Name = "buttonOK";
        buttonOK.SetExternalToolTip(null);
        buttonOK.Size = new System.Drawing.Size(107, 37);
        buttonOK.TabIndex = 3;
        buttonOK.Text = "OK";
        buttonOK.AddClickHandler(new EventHandler(buttonOK_Click));
        buttonIdentify.BackColor = System.Drawing.Color.Transparent;
        buttonIdentify.SetContentBounds(new System.Drawing.Rectangle(3, 2, 101, 33));
        buttonIdentify.SetRelativeTextArea((System.Drawing.RectangleF)componentResourceManager.GetObject(StringDecoder.DecryptString(-580136029)));
        buttonIdentify.SetFocusOnClick(true);
        buttonIdentify.ForeColor = System.Drawing.Color.Transparent;
        buttonIdentify.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        buttonIdentify.SetSourceName(string.Empty);
        buttonIdentify.SetTransparencyKey(System.Drawing.Color.Transparent);
        buttonIdentify.Location = new System.Drawing.Point(12, 97);
        buttonIdentify.Name = "buttonIdentify";
        buttonIdentify.SetExternalToolTip(null);
        buttonIdentify.Size = new System.Drawing.Size(107, 37);
        buttonIdentify.TabIndex = 4;
        buttonIdentify.Text = "Identify input";
        buttonIdentify.Visible = false;
        buttonIdentify.AddClickHandler(new EventHandler(this.buttonIdentify_Click));
        AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        SetClientSize(new System.Drawing.Size(368, 163));
        Controls.Add(this.buttonIdentify);
        Controls.Add(buttonOK);
        Controls.Add(key);
        Controls.Add(label1);
        Controls.Add(inlist);
        SetResizable(false);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "MidiEdit";
        SetRestoredSize(new System.Drawing.Size(372, 187));
        Text = "MIDI device";
        TopMost = true;
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// Always returns a VersionedName whose Owner is the selected device, or null. The identifier
    /// and value are filled only when Identify closed the dialog with OK. Parse failures are
    /// swallowed, leaving a partly filled result.
    /// </summary>
    public static VersionedName SelectDevice(MidiInputDevice initialSelection)
    {
        DeviceSelectDialog f = new DeviceSelectDialog();
        // When this changes the combo's selection, SelectedIndexChanged runs, so the preselected
        // device is hooked and started before the dialog appears.
        f.SetSelectedDevice(initialSelection);
        f.buttonIdentify.Visible = true;
        f.buttonOK.Text = "Send device";
        VersionedName set = new VersionedName();
        try
        {
            if (f.ShowDialog() == DialogResult.OK)
            {
                set.Parse(f.controlIdentifier);
                // Revision receives the raw control value of the captured message.
                set.Revision = f.controlValue;
            }
        }
        catch
        {
        }
        // Read after the dialog closes, so it reflects the final combo selection even on cancel.
        MidiInputDevice g = f.inlist.SelectedItem as MidiInputDevice;
        set.Owner = g;
        return set;
    }

    private void buttonOK_Click(object o, EventArgs e)
    {
        // OK deliberately reports Cancel. Only Identify yields DialogResult.OK.
        DialogResult = DialogResult.Cancel;
        Close();
    }

    private void inlist_SelectedIndexChanged(object o, EventArgs e)
    {
        // Unhooks the previous device first, so only one device feeds the dialog at a time.
        if (_inputInterface != null)
        {
            // Removal works because a new delegate to the same method on the same instance
            // compares equal to the one that was added.
            _inputInterface.InputReceived -= new ControlChangedEventHandler(_focus_ControlChanged);
        }

        MidiInputDevice d = inlist.SelectedItem as MidiInputDevice;
        if (d == null)
        {
            // The old device is already unhooked here, so after this warning no device feeds the
            // dialog.
            MessageDialog.ShowMessage("No device selected", "WARNING", StringDecoder.DecryptString(-580161441), string.Empty, string.Empty);
            return;
        }

        // The handler is attached before StartDevice, so the first message is not missed.
        d.InputReceived += new ControlChangedEventHandler(_focus_ControlChanged);
        d.StartDevice();
        _inputInterface = d;
    }

    private void _focus_ControlChanged(object sender, ControlChangedEventArgs e)
    {
        try
        {
            string s = e.ControlIdentifier;
            // Expects at least three '_'-separated fields. Fewer makes the index throw, and the
            // error text is shown instead.
            string[] fields = s.Split('_');
            string a = fields[1].Replace(StringDecoder.DecryptString(-580136248), string.Empty);
            string c = fields[2].Replace(StringDecoder.DecryptString(-580179854), string.Empty);
            // The label text combines the first field, the cleaned second and third fields, and
            // the control value.
            string l = string.Format(StringDecoder.DecryptString(-580136225), fields[0], a, c, e.ControlValue);
            key.Text = l;
            // The captured identifier and value update only after a successful parse.
            controlIdentifier = e.ControlIdentifier;
            controlValue = e.ControlValue;
        }
        catch (Exception exc)
        {
            // On failure the stored identifier and value keep their earlier contents.
            key.Text = StringDecoder.DecryptString(-580136281) + exc.Message;
        }
    }

    private void buttonIdentify_Click(object o, EventArgs e)
    {
        // Setting DialogResult on a form shown with ShowDialog closes it, so no Close call is
        // needed here.
        DialogResult = DialogResult.OK;
    }

    public void SetSelectedDevice(MidiInputDevice d)
    {
        // The item is matched against the combo's contents; a device that is not in the list does
        // not become the selection.
        inlist.SelectedItem = d;
    }
}
