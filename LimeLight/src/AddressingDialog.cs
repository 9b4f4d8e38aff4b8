/*
 * A modal form collects a fixture count, an addressing mode and a universe for one fixture
 * definition. ShowAddressingDialog builds the dialog, and its constructors reload the stored mode,
 * check the matching radio button and select the remembered universe. OK or Enter parses the
 * count, then ReadSelection copies the radio and combo choices into the public fields and into
 * static fields shared by every instance. Cancel runs ReadSelection too. Once the modal loop ends,
 * the entry method copies the public fields into its out parameters.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LimeLight;
using LimeLight.LLDataStructure;

/// <summary>
/// Asks for the fixture count, addressing mode and universe. The last mode and universe are kept in
/// static fields for the next time the dialog opens, and the mode is also saved to settings.
/// </summary>
public sealed class AddressingDialog : CustomFrameForm
{
  /// <summary>
  /// Set only by the second constructor. The parameterless one leaves it null, so the name label
  /// keeps its designer text.
  /// </summary>
  private FixtureDefinition fixtureDefinition = (FixtureDefinition) null;
  /// <summary>
  /// Written only when OK parses the count, so after Cancel the caller receives 0.
  /// </summary>
  public int fixtureCount = 0;
  public AddressingDialog.AddressingMode mode = AddressingDialog.AddressingMode.EveryFixt;
  /// <summary>
  /// Keeps 0 if no universe is selected when ReadSelection runs.
  /// </summary>
  public int universeId = 0;
  /// <summary>
  /// Each constructed dialog overwrites this from settings, so this initializer only matters before
  /// the first dialog is built.
  /// </summary>
  private static AddressingDialog.AddressingMode lastMode = AddressingDialog.AddressingMode.EveryFixt;
  /// <summary>
  /// Held only in memory for the life of the process, unlike the mode.
  /// </summary>
  private static int lastUniverse = 0;
  private System.ComponentModel.IContainer components = (System.ComponentModel.IContainer) null;
  private Label countLabel;
  private Label titleLabel;
  private Label fixtureNameLabel;
  private Label addressingLabel;
  private RadioButton everyFixtureRadio;
  private RadioButton firstFixtureRadio;
  private RadioButton autoRadio;
  private OwnerDrawComboBox universeCombo;
  private ImageToggleButton cancelButton;
  private ImageToggleButton okButton;
  private NumericUpDown countUpDown;

  public AddressingDialog()
  {
    this.InitializeComponent();
    // Replaces the designer's limit of 512. Since InitializeComponent sets the value to 1, the
    // count runs from 1 to int.MaxValue.
    this.countUpDown.Maximum = new Decimal(int.MaxValue);
    // Falls back to Auto when no setting has been stored.
    AddressingDialog.lastMode = (AddressingDialog.AddressingMode) SettingsStore.GetEnum(StringDecoder.DecryptString(-580172364), typeof (AddressingDialog.AddressingMode), (object) AddressingDialog.AddressingMode.Auto, StoreScope.hjr);
  }

  public AddressingDialog(FixtureDefinition fixtToSet)
    : this()
  {
    this.fixtureDefinition = fixtToSet;
    this.fixtureNameLabel.Text = this.fixtureDefinition.GetTitle() + StringDecoder.DecryptString(-580172478) + this.fixtureDefinition.GetCategory();
    // Checking one radio clears the others in the group, replacing the designer's default of Auto.
    // A value outside the three members leaves Auto checked.
    switch (AddressingDialog.lastMode)
    {
      case AddressingDialog.AddressingMode.EveryFixt:
        this.everyFixtureRadio.Checked = true;
        break;
      case AddressingDialog.AddressingMode.FirstFixt:
        this.firstFixtureRadio.Checked = true;
        break;
      case AddressingDialog.AddressingMode.Auto:
        this.autoRadio.Checked = true;
        break;
    }
    // The list must be filled first, because the guard below compares against its item count.
    FixtureManagerForm.LoadUniverses(this.universeCombo);
    // A remembered universe past the end of the list is ignored, and the combo keeps its default
    // selection.
    if (AddressingDialog.lastUniverse >= this.universeCombo.Items.Count)
      return;
    this.universeCombo.SelectedIndex = AddressingDialog.lastUniverse;
  }

  /// <summary>
  /// The order of checks sets the priority, and when neither of the first two radios is checked the
  /// mode falls to Auto.
  /// </summary>
  private void ReadSelection()
  {
    if (this.everyFixtureRadio.Checked)
      this.mode = AddressingDialog.AddressingMode.EveryFixt;
    else if (this.firstFixtureRadio.Checked)
      this.mode = AddressingDialog.AddressingMode.FirstFixt;
    else
      this.mode = AddressingDialog.AddressingMode.Auto;
    AddressingDialog.lastMode = this.mode;
    // With no selected item, universeId and lastUniverse keep their earlier values.
    if (this.universeCombo.SelectedItem == null)
      return;
    this.universeId = ((Universe) this.universeCombo.SelectedItem).UniID;
    // The universe's UniID is saved here but is read back later as a combo index, so these only
    // match when IDs equal list positions.
    AddressingDialog.lastUniverse = this.universeId;
  }

  private void OkClicked(object sender, EventArgs e)
  {
    // The control's text is parsed instead of reading Value, so a count typed but not yet
    // committed is still picked up. Text that does not parse keeps the dialog open.
    if (!int.TryParse(this.countUpDown.Text, out this.fixtureCount))
    {
      int num = (int) MessageBox.Show(StringDecoder.DecryptString(-580172457), StringDecoder.DecryptString(-580164248), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
    }
    else
    {
      this.ReadSelection();
      // The mode reaches settings only after a successful parse, so a rejected count stores
      // nothing.
      SettingsStore.StoreSetting(StringDecoder.DecryptString(-580172364), (object) AddressingDialog.lastMode, StoreScope.hjr, AccessLevel.Normal);
      this.DialogResult = DialogResult.OK;
      this.Close();
    }
  }

  private void CancelClicked(object sender, EventArgs e)
  {
    // Cancel also records the current choices, so they are preselected next time, but it does not
    // store the mode to settings.
    this.ReadSelection();
    this.DialogResult = DialogResult.Cancel;
    this.Close();
  }

  /// <summary>
  /// The out values are copied even on Cancel, so callers must check the DialogResult.
  /// </summary>
  public static DialogResult ShowAddressingDialog(FixtureDefinition fixtToSet, out int fixtureCount, out AddressingDialog.AddressingMode addressingMode, out int universe)
  {
    // A new instance is made per call, so its constructor rereads the stored mode each time.
    AddressingDialog dialog = new AddressingDialog(fixtToSet);
    ((Form) dialog).StartPosition = FormStartPosition.CenterScreen;
    // Blocks until OkClicked or CancelClicked closes the form, and both set DialogResult first.
    DialogResult dialogResult = ((Form) dialog).ShowDialog();
    fixtureCount = dialog.fixtureCount;
    addressingMode = dialog.mode;
    universe = dialog.universeId;
    return dialogResult;
  }

  [System.Runtime.CompilerServices.SpecialName]
  public override string GetName()
  {
    return StringDecoder.DecryptString(-580172538);
  }

  protected override void WndProc(ref Message m)
  {
    // WM_KEYDOWN (0x100) with VK_RETURN (13): Enter acts as OK from any control. The message is
    // still passed on to the base class.
    if (m.Msg == 256 && m.WParam.ToInt64() == 13L)
      this.OkClicked((object) this, new EventArgs());
    base.WndProc(ref m);
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing && this.components != null)
      this.components.Dispose();
    base.Dispose(disposing);
  }

  /// <summary>
  /// Designer layout. The spinner gets limits 1 to 512 and value 1, and the constructor widens the
  /// maximum afterwards. Auto starts checked, and the OK and Cancel buttons reach their handlers
  /// through AddClickHandler.
  /// </summary>
  private void InitializeComponent()
  {
    ComponentResourceManager resources = new ComponentResourceManager(typeof (AddressingDialog));
    this.countLabel = new Label();
    this.titleLabel = new Label();
    this.fixtureNameLabel = new Label();
    this.addressingLabel = new Label();
    this.everyFixtureRadio = new RadioButton();
    this.firstFixtureRadio = new RadioButton();
    this.autoRadio = new RadioButton();
    this.universeCombo = new OwnerDrawComboBox();
    this.cancelButton = new ImageToggleButton();
    this.okButton = new ImageToggleButton();
    this.countUpDown = new NumericUpDown();
    this.countUpDown.BeginInit();
    this.SuspendLayout();
    this.countLabel.AutoSize = true;
    this.countLabel.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580160540), 9f, FontStyle.Bold);
    this.countLabel.Location = new System.Drawing.Point(12, 70);
    this.countLabel.Name = StringDecoder.DecryptString(-580161032);
    this.countLabel.Size = new System.Drawing.Size(174, 14);
    this.countLabel.TabIndex = 0;
    this.countLabel.Text = StringDecoder.DecryptString(-580172506);
    this.titleLabel.AutoSize = true;
    this.titleLabel.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580160540), 9f, FontStyle.Bold);
    this.titleLabel.Location = new System.Drawing.Point(12, 9);
    this.titleLabel.Name = StringDecoder.DecryptString(-580161118);
    this.titleLabel.Size = new System.Drawing.Size(187, 14);
    this.titleLabel.TabIndex = 1;
    this.titleLabel.Text = StringDecoder.DecryptString(-580172603);
    this.fixtureNameLabel.AutoSize = true;
    this.fixtureNameLabel.Location = new System.Drawing.Point(37, 32);
    this.fixtureNameLabel.Name = StringDecoder.DecryptString(-580172574);
    this.fixtureNameLabel.Size = new System.Drawing.Size(44, 14);
    this.fixtureNameLabel.TabIndex = 2;
    this.fixtureNameLabel.Text = StringDecoder.DecryptString(-580165953);
    this.addressingLabel.AutoSize = true;
    this.addressingLabel.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580160540), 9f, FontStyle.Bold);
    this.addressingLabel.Location = new System.Drawing.Point(12, 111);
    this.addressingLabel.Name = StringDecoder.DecryptString(-580161161);
    this.addressingLabel.Size = new System.Drawing.Size(117, 14);
    this.addressingLabel.TabIndex = 4;
    this.addressingLabel.Text = StringDecoder.DecryptString(-580172547);
    this.everyFixtureRadio.AutoSize = true;
    this.everyFixtureRadio.Location = new System.Drawing.Point(40, 137);
    this.everyFixtureRadio.Name = StringDecoder.DecryptString(-580172650);
    this.everyFixtureRadio.Size = new System.Drawing.Size(188, 18);
    this.everyFixtureRadio.TabIndex = 1;
    this.everyFixtureRadio.Text = StringDecoder.DecryptString(-580172648);
    this.everyFixtureRadio.UseVisualStyleBackColor = true;
    this.firstFixtureRadio.AutoSize = true;
    this.firstFixtureRadio.Location = new System.Drawing.Point(40, 161);
    this.firstFixtureRadio.Name = StringDecoder.DecryptString(-580172733);
    this.firstFixtureRadio.Size = new System.Drawing.Size(208, 18);
    this.firstFixtureRadio.TabIndex = 2;
    this.firstFixtureRadio.Text = StringDecoder.DecryptString(-580172716);
    this.firstFixtureRadio.UseVisualStyleBackColor = true;
    this.autoRadio.AutoSize = true;
    this.autoRadio.Checked = true;
    this.autoRadio.Location = new System.Drawing.Point(40, 185);
    this.autoRadio.Name = StringDecoder.DecryptString(-580172679);
    this.autoRadio.Size = new System.Drawing.Size(168, 18);
    this.autoRadio.TabIndex = 3;
    this.autoRadio.TabStop = true;
    this.autoRadio.Text = StringDecoder.DecryptString(-580172789);
    this.autoRadio.UseVisualStyleBackColor = true;
    this.autoRadio.CheckedChanged += (EventHandler) ((sender, e) =>
    {
    });
    this.universeCombo.DrawMode = DrawMode.OwnerDrawFixed;
    this.universeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
    this.universeCombo.ForeColor = System.Drawing.Color.FromArgb(127, 127, 127);
    this.universeCombo.FormattingEnabled = true;
    this.universeCombo.Location = new System.Drawing.Point(15, 209);
    this.universeCombo.Name = StringDecoder.DecryptString(-580172757);
    this.universeCombo.Size = new System.Drawing.Size(233, 23);
    this.universeCombo.TabIndex = 4;
    this.cancelButton.BackColor = System.Drawing.Color.Transparent;
    this.cancelButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 94, 34));
    this.cancelButton.SetFocusOnClick(true);
    this.cancelButton.ForeColor = System.Drawing.Color.Transparent;
    this.cancelButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.jea);
    this.cancelButton.SetSourceName(string.Empty);
    this.cancelButton.SetTransparencyKey(System.Drawing.Color.Transparent);
    this.cancelButton.Location = new System.Drawing.Point(148, 252);
    this.cancelButton.Name = StringDecoder.DecryptString(-580161368);
    this.cancelButton.SetExternalToolTip((ToolTip) null);
    this.cancelButton.Size = new System.Drawing.Size(100, 38);
    this.cancelButton.TabIndex = 6;
    this.cancelButton.Text = StringDecoder.DecryptString(-580161352);
    this.cancelButton.AddClickHandler(new EventHandler(this.CancelClicked));
    this.okButton.BackColor = System.Drawing.Color.Transparent;
    this.okButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 94, 34));
    this.okButton.SetFocusOnClick(true);
    this.okButton.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580160540), 9f, FontStyle.Bold);
    this.okButton.ForeColor = System.Drawing.Color.Transparent;
    this.okButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.jea);
    this.okButton.SetSourceName(string.Empty);
    this.okButton.SetTransparencyKey(System.Drawing.Color.Transparent);
    this.okButton.Location = new System.Drawing.Point(15, 252);
    this.okButton.Name = StringDecoder.DecryptString(-580161461);
    this.okButton.SetExternalToolTip((ToolTip) null);
    this.okButton.Size = new System.Drawing.Size(100, 38);
    this.okButton.TabIndex = 5;
    this.okButton.Text = StringDecoder.DecryptString(-580161441);
    this.okButton.AddClickHandler(new EventHandler(this.OkClicked));
    this.countUpDown.Location = new System.Drawing.Point(192, 66);
    this.countUpDown.Maximum = new Decimal(new int[4]
    {
      512,
      0,
      0,
      0
    });
    this.countUpDown.Minimum = new Decimal(new int[4]
    {
      1,
      0,
      0,
      0
    });
    this.countUpDown.Name = StringDecoder.DecryptString(-580170809);
    this.countUpDown.Size = new System.Drawing.Size(56, 22);
    this.countUpDown.TabIndex = 7;
    this.countUpDown.Value = new Decimal(new int[4]
    {
      1,
      0,
      0,
      0
    });
    this.AutoScaleDimensions = new System.Drawing.SizeF(7f, 14f);
    this.AutoScaleMode = AutoScaleMode.Font;
    this.SetClientSize(new System.Drawing.Size(272, 316));
    this.Controls.Add((Control) this.countUpDown);
    this.Controls.Add((Control) this.okButton);
    this.Controls.Add((Control) this.cancelButton);
    this.Controls.Add((Control) this.universeCombo);
    this.Controls.Add((Control) this.autoRadio);
    this.Controls.Add((Control) this.firstFixtureRadio);
    this.Controls.Add((Control) this.everyFixtureRadio);
    this.Controls.Add((Control) this.addressingLabel);
    this.Controls.Add((Control) this.fixtureNameLabel);
    this.Controls.Add((Control) this.titleLabel);
    this.Controls.Add((Control) this.countLabel);
    this.SetBorderStyle(FormBorderStyle.FixedDialog);
    this.MaximizeBox = false;
    this.MinimizeBox = false;
    this.Name = StringDecoder.DecryptString(-580170795);
    this.ShowIcon = false;
    this.Text = StringDecoder.DecryptString(-580170772);
    this.countUpDown.EndInit();
    this.ResumeLayout(false);
    this.PerformLayout();
  }

  /// <summary>
  /// The constructor's switch maps each of the three members to one radio button, and ReadSelection
  /// maps them back.
  /// </summary>
  [InternalMarker]
  public enum AddressingMode : int
  {
    EveryFixt = 0,
    FirstFixt = 1,
    Auto = 2,
  }
}
