/*
 * Shows a small dialog that edits a fixture setting's span as two whole numbers, a start and a
 * length, and reports completion to its owner. The setting constructor fills both boxes from the
 * setting's current fixture. OK parses the boxes into a new Span, writes it back with SetFixture,
 * raises the completed callback and closes. Cancel only closes and leaves the setting untouched.
 */
using LimeLight.LLDataStructure;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

/// <summary>
/// Edits the start and length of a fixture setting's span, then raises the completed callback.
/// </summary>
public sealed class SizeInputForm : CustomFrameForm
{
    private IContainer components;
    private Label lengthLabel;
    private InlineTextBox lengthTextBox;
    private Label startLabel;
    private InlineTextBox startTextBox;
    private ImageToggleButton okButton;
    private ImageToggleButton cancelButton;
    private Label hintLabel1;
    private Label hintLabel2;
    private Label hintLabel3;
    /// <summary>
    /// Set only by the setting constructor, and written to when OK is pressed.
    /// </summary>
    private FixtureSetting setting;
    /// <summary>
    /// A multicast callback raised once per OK press and changed only through the synchronized add
    /// and remove methods.
    /// </summary>
    private CompletedHandler completed;

    public SizeInputForm()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// The field is assigned before the null check, but a null setting still throws before any text
    /// boxes are filled.
    /// </summary>
    public SizeInputForm(FixtureSetting setting) : this()
    {
        this.setting = setting;
        if (setting == null)
        {
            throw new LightingException(StringDecoder.DecryptString(-580183613));
        }
        // The title is a fixed prefix followed by the setting's attribute name.
        this.Text = StringDecoder.DecryptString(-580183584) + setting.AttribName;
        // Start and length are taken from what GetFixture returns and shown in their default
        // ToString form.
        this.startTextBox.Text = setting.GetFixture().Start.ToString();
        this.lengthTextBox.Text = setting.GetFixture().GetLength().ToString();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Lays out two labelled inputs, three hint labels and the OK and Cancel buttons; both inputs
    /// share the same digit-only key filter.
    /// </summary>
    private void InitializeComponent()
    {
        new ComponentResourceManager(typeof(SizeInputForm));
        this.lengthLabel = new Label();
        this.startLabel = new Label();
        this.okButton = new ImageToggleButton();
        this.cancelButton = new ImageToggleButton();
        this.lengthTextBox = new InlineTextBox();
        this.startTextBox = new InlineTextBox();
        this.hintLabel1 = new Label();
        this.hintLabel2 = new Label();
        this.hintLabel3 = new Label();
        base.SuspendLayout();
        this.lengthLabel.AutoSize = true;
        this.lengthLabel.Location = new Point(8, 0x35);
        this.lengthLabel.Name = StringDecoder.DecryptString(-580183674);
        this.lengthLabel.Size = new Size(0x35, 14);
        this.lengthLabel.TabIndex = 14;
        this.lengthLabel.Text = StringDecoder.DecryptString(-580183671);
        this.startLabel.AutoSize = true;
        this.startLabel.Location = new Point(8, 0x10);
        this.startLabel.Name = StringDecoder.DecryptString(-580183655);
        this.startLabel.Size = new Size(0x3b, 14);
        this.startLabel.TabIndex = 12;
        this.startLabel.Text = StringDecoder.DecryptString(-580183636);
        this.okButton.BackColor = Color.Transparent;
        this.okButton.SetContentBounds(new Rectangle(3, 2, 0x45, 0x13));
        this.okButton.SetFocusOnClick(true);
        this.okButton.ForeColor = Color.Transparent;
        this.okButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.okButton.SetSourceName(string.Empty);
        this.okButton.SetTransparencyKey(Color.Transparent);
        this.okButton.Location = new Point(110, 0x58);
        this.okButton.Name = StringDecoder.DecryptString(-580173513);
        this.okButton.SetExternalToolTip(null);
        this.okButton.Size = new Size(0x4b, 0x17);
        this.okButton.TabIndex = 0x10;
        this.okButton.Text = StringDecoder.DecryptString(-580183620);
        this.okButton.AddClickHandler(new EventHandler(this.OnOkClick));
        this.cancelButton.BackColor = Color.Transparent;
        this.cancelButton.SetContentBounds(new Rectangle(3, 2, 0x45, 0x13));
        this.cancelButton.SetFocusOnClick(true);
        this.cancelButton.ForeColor = Color.Transparent;
        this.cancelButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.cancelButton.SetSourceName(string.Empty);
        this.cancelButton.SetTransparencyKey(Color.Transparent);
        this.cancelButton.Location = new Point(0x1d, 0x58);
        this.cancelButton.Name = StringDecoder.DecryptString(-580183742);
        this.cancelButton.SetExternalToolTip(null);
        this.cancelButton.Size = new Size(0x4b, 0x17);
        this.cancelButton.TabIndex = 15;
        this.cancelButton.Text = StringDecoder.DecryptString(-580170837);
        this.cancelButton.AddClickHandler((EventHandler) ((sender, e) => {
            Close();
        }));
        this.lengthTextBox.BackColor = Color.Transparent;
        this.lengthTextBox.SetContentBounds(new Rectangle(3, 2, 0x45, 0x13));
        this.lengthTextBox.SetFocusHighlight(true);
        this.lengthTextBox.ForeColor = Color.Transparent;
        this.lengthTextBox.SetSourceName(string.Empty);
        this.lengthTextBox.SetTransparencyKey(Color.Transparent);
        this.lengthTextBox.Location = new Point(110, 0x31);
        this.lengthTextBox.Name = StringDecoder.DecryptString(-580183723);
        this.lengthTextBox.SetExternalToolTip(null);
        this.lengthTextBox.Size = new Size(0x4b, 0x17);
        this.lengthTextBox.TabIndex = 13;
        this.lengthTextBox.KeyPress += new KeyPressEventHandler(this.OnNumberKeyPress);
        this.startTextBox.BackColor = Color.Transparent;
        this.startTextBox.SetContentBounds(new Rectangle(3, 2, 0x45, 0x13));
        this.startTextBox.SetFocusHighlight(true);
        this.startTextBox.ForeColor = Color.Transparent;
        this.startTextBox.SetSourceName(string.Empty);
        this.startTextBox.SetTransparencyKey(Color.Transparent);
        this.startTextBox.Location = new Point(110, 12);
        this.startTextBox.Name = StringDecoder.DecryptString(-580183719);
        this.startTextBox.SetExternalToolTip(null);
        this.startTextBox.Size = new Size(0x4b, 0x17);
        this.startTextBox.TabIndex = 11;
        this.startTextBox.KeyPress += new KeyPressEventHandler(this.OnNumberKeyPress);
        this.hintLabel1.AutoSize = true;
        this.hintLabel1.Location = new Point(0xbf, 30);
        this.hintLabel1.Name = StringDecoder.DecryptString(-580161032);
        this.hintLabel1.Size = new Size(0x95, 14);
        this.hintLabel1.TabIndex = 0x11;
        this.hintLabel1.Text = StringDecoder.DecryptString(-580183699);
        this.hintLabel2.AutoSize = true;
        this.hintLabel2.Location = new Point(0xbf, 0x31);
        this.hintLabel2.Name = StringDecoder.DecryptString(-580161118);
        this.hintLabel2.Size = new Size(0x9c, 14);
        this.hintLabel2.TabIndex = 0x12;
        this.hintLabel2.Text = StringDecoder.DecryptString(-580183795);
        this.hintLabel3.AutoSize = true;
        this.hintLabel3.Location = new Point(0xbf, 0x48);
        this.hintLabel3.Name = StringDecoder.DecryptString(-580161251);
        this.hintLabel3.Size = new Size(0x93, 14);
        this.hintLabel3.TabIndex = 0x13;
        this.hintLabel3.Text = StringDecoder.DecryptString(-580183765);
        this.AutoScaleDimensions = new SizeF(7f, 14f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.SetClientSize(new Size(0x164, 0x88));
        base.Controls.Add(this.hintLabel3);
        base.Controls.Add(this.hintLabel2);
        base.Controls.Add(this.hintLabel1);
        base.Controls.Add(this.okButton);
        base.Controls.Add(this.cancelButton);
        base.Controls.Add(this.lengthLabel);
        base.Controls.Add(this.lengthTextBox);
        base.Controls.Add(this.startLabel);
        base.Controls.Add(this.startTextBox);
        this.SetBorderStyle(FormBorderStyle.FixedDialog);
        this.Name = StringDecoder.DecryptString(-580183861);
        this.Text = StringDecoder.DecryptString(-580183861);
        base.ResumeLayout(false);
        base.PerformLayout();
    }

    private void OnOkClick(object sender, EventArgs e)
    {
        // float.Parse throws on an empty box. The key filter also rejects '.' and '-', so only
        // whole non-negative numbers can be typed.
        Span span = new Span(float.Parse(this.startTextBox.Text), float.Parse(this.lengthTextBox.Text));
        // The setting is updated before the callback runs, so handlers already see the new span.
        this.setting.SetFixture(span);
        // Throws if no handler was added through AddCompleted, because the delegate is invoked
        // without a null check.
        this.completed(new EventArgs());
        this.Close();
    }

    private void OnNumberKeyPress(object sender, KeyPressEventArgs e)
    {
        // Rejects every non-digit, including Backspace, so the only way to delete text is by
        // selecting it.
        if (!char.IsDigit(e.KeyChar))
        {
            e.Handled = true;
        }
    }

    /// <summary>
    /// Synchronized locks on the form instance, so a concurrent add and remove cannot lose a
    /// subscription.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddCompleted(CompletedHandler handler)
    {
        this.completed += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveCompleted(CompletedHandler handler)
    {
        this.completed -= handler;
    }

    /// <summary>
    /// The completion signature passes only EventArgs and no sender.
    /// </summary>
    public delegate void CompletedHandler(EventArgs p0);
}
