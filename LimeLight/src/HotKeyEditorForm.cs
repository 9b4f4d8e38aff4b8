/*
 * Lets the user build or edit one hot key binding: an action, an optional item type and target,
 * and a key with modifiers, which is then stored in the active project. Initialize builds the
 * controls, lists every action and selects the first one. The action box's handler shows or hides
 * the type, target, key and timer controls and fills their lists, and the type box's handler
 * refills the targets. A key pressed in the key box is recorded by processHotKeyEdited, which
 * enables OK and the third button; both call TryCommitBinding, which settles key conflicts, fills
 * a HotKeyBinding through FillBinding, adds new bindings, refreshes the creator and autosaves. The
 * fields m_HotKeyAction, m_ControlItemType and m_KeyDataToModify carry the choices between
 * handlers, and Edit shows the dialog modally and reports m_Success.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using LimeLight;
using LimeLight.GUI;
using LimeLight.LLDataStructure;

/// <summary>
/// Every constructor runs Initialize, directly or by chaining, before it preselects anything, so
/// the lists exist when selections are made.
/// </summary>
public class HotKeyEditorForm:CustomFrameForm
{
    #region Designer

    /// <summary>
    /// Disposed with the form in Dispose when it is not null.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Starts disabled and is enabled only once processHotKeyEdited accepts a key.
    /// </summary>
    protected internal ImageToggleButton okButton;
    protected internal ImageToggleButton cancelButton;
    /// <summary>
    /// Also starts disabled; a click runs TryCommitBinding like OK but leaves the dialog open.
    /// </summary>
    protected internal ImageToggleButton applyButton;
    protected internal OwnerDrawComboBox actionComboBox;
    protected internal Label actionLabel;
    protected internal Label itemTypeLabel;
    protected internal OwnerDrawComboBox itemTypeComboBox;
    protected internal Label targetLabel;
    protected internal OwnerDrawComboBox targetComboBox;
    /// <summary>
    /// Read-only, so typing does not edit it; its KeyDown handler records the pressed key and shows
    /// its name.
    /// </summary>
    protected internal TextBox keyTextBox;
    protected internal Label keyLabel;
    /// <summary>
    /// The three toggle labels each OR their modifier into the key in TryCommitBinding when on;
    /// their background turns green when that modifier was held with the recorded key.
    /// </summary>
    protected internal ToggleLabel altCheckBox;
    protected internal ToggleLabel shiftCheckBox;
    protected internal ToggleLabel controlCheckBox;
    /// <summary>
    /// Shown in place of the key controls when the chosen action or window is blocked by the
    /// licence level.
    /// </summary>
    protected internal Label messageLabel;
    /// <summary>
    /// Shown only for TimedFlash, where the action handler sets one decimal place, a range of 0.5
    /// to 86400 and a start value of 5.0; the value is stored as parameters[1].
    /// </summary>
    private NumericUpDown _FlashTimeBox_;
    private Label _FlashTimeLabel_;
    /// <summary>
    /// Shown and hidden together with the flash time controls, but processHotKeyEdited reads its
    /// Checked state whether it is visible or not.
    /// </summary>
    private CheckBox _AllowNumLockCheckBox_;
    /// <summary>
    /// The settings form to update after a commit; null when the form was built without one, in
    /// which case TryCommitBinding skips RemoveBinding and ReloadTree.
    /// </summary>
    private SettingsForm m_creator;
    /// <summary>
    /// Null for a new binding; otherwise the binding that OnLoad restores into the controls and
    /// that TryCommitBinding changes in place.
    /// </summary>
    private HotKeyBinding m_HotKeyToModify;
    /// <summary>
    /// Set from the selected action item's Tag by the action box handler, then read by FillBinding,
    /// FillDependentComboBoxItems and the target handler.
    /// </summary>
    private __HotKeyAction m_HotKeyAction;
    /// <summary>
    /// Set by the type box handler and by FillCueListNames; it selects which list FillControlNames
    /// fills and is stored as the binding's ItemType.
    /// </summary>
    private __ControledItemType m_ControlItemType;
    /// <summary>
    /// Full key data of the last accepted key, modifiers included; it holds Keys.None, the enum's
    /// zero value, until a key is accepted.
    /// </summary>
    private Keys m_KeyDataToModify;
    /// <summary>
    /// Set only at the end of a successful TryCommitBinding and read by Edit after the dialog
    /// closes.
    /// </summary>
    private bool m_Success;
    /// <summary>
    /// When true, EnableLetItBlockBoxes leaves the modifier labels and the message label alone.
    /// </summary>
    protected bool hideModifiers;

    /// <summary>
    /// Compared against the numeric value of m_HotKeyAction: an action with value 3 gets only a
    /// placeholder target, one with value 5 gets a real target list.
    /// </summary>
    private const int LastActionWithoutTarget = 4;

    public HotKeyEditorForm(SettingsForm creator)
    {
        this.m_creator = creator;
        Initialize();
    }

    public HotKeyEditorForm(SettingsForm creator, HotKeyBinding hotKeyToModify)
        : this( creator)
    {
        // Set after the chained constructor because InitializeComponent has already written the
        // default title, which this decoded text replaces.
        this.Text = StringDecoder.DecryptString(-580173360);
        // Only stored here; the controls are set from it in OnLoad, after Initialize has run.
        this.m_HotKeyToModify = hotKeyToModify;
    }

    /// <summary>
    /// Preselects the action, type and target for the given item. Any type other than the five
    /// handled here throws.
    /// </summary>
    public HotKeyEditorForm(Fixture2 toSet)
    {
        // This constructor leaves m_creator null, so a commit made from it refreshes no settings
        // tree.
        Initialize();
        // Shows the target list and label so the preselected target below can be shown.
        EnableControlBoxes(true);

        // Each as-cast yields null when toSet is of another type, so only the first matching
        // branch below runs.
        StaticState staticState = toSet as StaticState;
        Cue cue = toSet as Cue;
        CueList cueList = toSet as CueList;
        Fader fader = toSet as Fader;
        fixtureGroup group = toSet as fixtureGroup;

        if (staticState != null)
        {
            // Action, then item type, then target are selected in that order so each earlier
            // selection can fill the list that the next one searches.
            actionComboBox.SelectItem(StringDecoder.DecryptString(-580173335));
            itemTypeComboBox.SelectItem(StringDecoder.DecryptString(-580173315));
            targetComboBox.SelectItem(staticState);
            return;
        }

        if (cue != null)
        {
            actionComboBox.SelectItem(StringDecoder.DecryptString(-580173335));
            itemTypeComboBox.SelectItem(StringDecoder.DecryptString(-580173439));
            targetComboBox.SelectItem(cue);
            return;
        }

        if (cueList != null)
        {
            actionComboBox.SelectItem(StringDecoder.DecryptString(-580173417));
            itemTypeComboBox.SelectItem(StringDecoder.DecryptString(-580173404));
            targetComboBox.SelectItem(cueList);
            return;
        }

        if (fader != null)
        {
            actionComboBox.SelectItem(StringDecoder.DecryptString(-580173335));
            itemTypeComboBox.SelectItem(StringDecoder.DecryptString(-580173386));
            targetComboBox.SelectItem(fader);
            return;
        }

        if (group != null)
        {
            actionComboBox.SelectItem(StringDecoder.DecryptString(-580160137));
            itemTypeComboBox.SelectItem(StringDecoder.DecryptString(-580173498));
            targetComboBox.SelectItem(group);
            return;
        }

        // Reached by any other Fixture2 type and also by a null toSet, since every cast above is
        // then null.
        throw new LightingException(StringDecoder.DecryptString(-580173486));
    }

    /// <summary>
    /// Opens on the window action with the given window already chosen. The item type box stays
    /// hidden.
    /// </summary>
    public HotKeyEditorForm(__FormTypes toSet)
    {
        Initialize();
        EnableControlBoxes(true);
        // Hides the item type list and label, which window actions do not use.
        EnableWindowControlBoxes(false);

        actionComboBox.SelectItem(StringDecoder.DecryptString(-580173448));
        // Refills the target list with window entries so the value lookup below searches them.
        FillWindowItems();
        // Matches toSet against the value of each listed window item.
        targetComboBox.SelectItemByValue(toSet);
    }

    public HotKeyEditorForm()
    {
        // Leaves m_creator and m_HotKeyToModify null, so the dialog creates a new binding and
        // refreshes no settings tree.
        Initialize();
    }

    protected override void Dispose(bool disposing)
    {
        // Owned components are released only on an explicit dispose, not when called from a
        // finalizer.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HotKeyEditorForm));
        this.okButton = new ImageToggleButton();
        this.cancelButton = new ImageToggleButton();
        this.actionComboBox = new OwnerDrawComboBox();
        this.actionLabel = new System.Windows.Forms.Label();
        this.itemTypeLabel = new System.Windows.Forms.Label();
        this.itemTypeComboBox = new OwnerDrawComboBox();
        this.targetLabel = new System.Windows.Forms.Label();
        this.targetComboBox = new OwnerDrawComboBox();
        this.keyTextBox = new System.Windows.Forms.TextBox();
        this.keyLabel = new System.Windows.Forms.Label();
        this.altCheckBox = new ToggleLabel();
        this.shiftCheckBox = new ToggleLabel();
        this.controlCheckBox = new ToggleLabel();
        this.messageLabel = new System.Windows.Forms.Label();
        this.applyButton = new ImageToggleButton();
        this._FlashTimeBox_ = new System.Windows.Forms.NumericUpDown();
        this._FlashTimeLabel_ = new System.Windows.Forms.Label();
        this._AllowNumLockCheckBox_ = new System.Windows.Forms.CheckBox();
        ((System.ComponentModel.ISupportInitialize)(this._FlashTimeBox_)).BeginInit();
        this.SuspendLayout();
        // 
        // okButton
        // 
        this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.okButton.BackColor = System.Drawing.Color.Transparent;
        this.okButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
        this.okButton.SetRelativeTextArea((System.Drawing.RectangleF)(resources.GetObject(StringDecoder.DecryptString(-580173546))));
        this.okButton.Enabled = false;
        this.okButton.SetFocusOnClick(true);
        this.okButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
        this.okButton.ForeColor = System.Drawing.Color.Transparent;
        this.okButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.okButton.SetSourceName(string.Empty);
        this.okButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.okButton.Location = new System.Drawing.Point(116, 283);
        this.okButton.Name = "_AcceptButton_";
        this.okButton.SetExternalToolTip(null);
        this.okButton.Size = new System.Drawing.Size(98, 38);
        this.okButton.TabIndex = 0;
        this.okButton.Text = "OK";
        this.okButton.AddClickHandler(new System.EventHandler(this._AcceptButton__CustomClick));
        // 
        // cancelButton
        // 
        this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.cancelButton.BackColor = System.Drawing.Color.Transparent;
        this.cancelButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
        this.cancelButton.SetRelativeTextArea((System.Drawing.RectangleF)(resources.GetObject(StringDecoder.DecryptString(-580173509))));
        this.cancelButton.SetFocusOnClick(true);
        this.cancelButton.ForeColor = System.Drawing.Color.Transparent;
        this.cancelButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.cancelButton.SetSourceName(string.Empty);
        this.cancelButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.cancelButton.Location = new System.Drawing.Point(12, 283);
        this.cancelButton.Name = "_CancelButton_";
        this.cancelButton.SetExternalToolTip(null);
        this.cancelButton.Size = new System.Drawing.Size(98, 38);
        this.cancelButton.TabIndex = 1;
        this.cancelButton.Text = "Cancel";
        this.cancelButton.AddClickHandler(new System.EventHandler(this._CancelButton__CustomClick));
        this.cancelButton.MouseHover += delegate(object sender, EventArgs e) {;
        FormManager.GetMainWindow().SetStatus(StringDecoder.DecryptString(-580172410), StringDecoder.DecryptString(-580172388));
        } ;
        // 
        // actionComboBox
        // 
        this.actionComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        this.actionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.actionComboBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
        this.actionComboBox.FormattingEnabled = true;
        this.actionComboBox.Location = new System.Drawing.Point(12, 26);
        this.actionComboBox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 9);
        this.actionComboBox.Name = "_HotKeyActionListBox_";
        this.actionComboBox.Size = new System.Drawing.Size(306, 23);
        this.actionComboBox.TabIndex = 2;
        this.actionComboBox.SelectedIndexChanged += delegate(object sender, EventArgs e) {;
            ListItem listItem = (ListItem)actionComboBox.SelectedItem;
            m_HotKeyAction = (__HotKeyAction)listItem.Tag;
            EnableFlashTimer(false);
            
            if (listItem.IsChecked) {
                EnableWindowControlBoxes(false);
                EnableControlBoxes(false);
                EnableLetItBlockBoxes(false, HotKeyDisabledText(StringDecoder.DecryptString(-580172166), EnumStatusAttribute.GetStatus(m_HotKeyAction)));
                
                okButton.Enabled = false;
                applyButton.Enabled = false;
            } else {
                EnableLetItBlockBoxes(true, string.Empty);
                
                if ((actionComboBox.SelectedItem != null) && (itemTypeComboBox.SelectedItem != null)) {
                    FillDependentComboBoxItems();
                }

                switch (m_HotKeyAction) {
                    case (__HotKeyAction.GoLive):
                        EnableWindowControlBoxes(false);
                        EnableControlBoxes(false);
                        
                        break;


                    case (__HotKeyAction.Tap):
                        FillPulseGens();
                        
                        break;


                    case (__HotKeyAction.CueListStepBack):
                    case (__HotKeyAction.CueListFadeBack):
                    case (__HotKeyAction.CueListFastFoward):
                    case (__HotKeyAction.CueListPause):
                    case (__HotKeyAction.CueListStop):
                    case (__HotKeyAction.CueListStep):
                    case (__HotKeyAction.CueListGo):
                        EnableWindowControlBoxes(false);
                        FillCueListNames();
                        
                        break;


                    //Window Operations
                    case (__HotKeyAction.SendBackWindow):
                        EnableWindowControlBoxes(false);
                        EnableControlBoxes(true);
                        FillWindowItems();
                        
                        break;
                    case (__HotKeyAction.BringToFrontWindow):
                        EnableWindowControlBoxes(false);
                        EnableControlBoxes(true);
                        FillWindowItems();

                        break;
                    case (__HotKeyAction.OpenWindow):
                        EnableWindowControlBoxes(false);
                        EnableControlBoxes(true);
                        FillWindowItems();

                        break;


                    case (__HotKeyAction.Flash):
                        FillControlTypes(false);
                        EnableControlBoxes(true);

                        break;
                    case (__HotKeyAction.Toggle):
                        FillControlTypes(false);
                        EnableControlBoxes(true);

                        break;
                    case (__HotKeyAction.TimedFlash):
                        FillControlTypes(false);
                        EnableControlBoxes(true);
                        EnableFlashTimer(true);

                        _FlashTimeLabel_.Text = "Enter Time in Minutes:";
                        
                        _FlashTimeBox_.DecimalPlaces = 1;
                        _FlashTimeBox_.Minimum = (decimal).5;
                        _FlashTimeBox_.Maximum = 86400;
                        _FlashTimeBox_.Value = (decimal)5.0;

                        break;


                    case (__HotKeyAction.Select):
                        HaveOnlySimpleFixtureTypesToSelectFrom();
                        EnableWindowControlBoxes(true);
                        EnableControlBoxes(true);

                        break;

                    
                    default:
                        EnableControlBoxes(false);
                        EnableWindowControlBoxes(false);

                        break;
                }

            }
        
        } ;
        // 
        // actionLabel
        // 
        this.actionLabel.AutoSize = true;
        this.actionLabel.Location = new System.Drawing.Point(9, 9);
        this.actionLabel.Name = "_HotKeyActionLabel_";
        this.actionLabel.Size = new System.Drawing.Size(42, 14);
        this.actionLabel.TabIndex = 3;
        this.actionLabel.Text = "Action:";
        // 
        // itemTypeLabel
        // 
        this.itemTypeLabel.AutoSize = true;
        this.itemTypeLabel.Location = new System.Drawing.Point(9, 58);
        this.itemTypeLabel.Name = "_ControlListLabel_";
        this.itemTypeLabel.Size = new System.Drawing.Size(76, 14);
        this.itemTypeLabel.TabIndex = 5;
        this.itemTypeLabel.Text = "Control Type:";
        this.itemTypeLabel.Visible = false;
        // 
        // itemTypeComboBox
        // 
        this.itemTypeComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        this.itemTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.itemTypeComboBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
        this.itemTypeComboBox.FormattingEnabled = true;
        this.itemTypeComboBox.Location = new System.Drawing.Point(12, 75);
        this.itemTypeComboBox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 9);
        this.itemTypeComboBox.Name = "_ControlTypeList_";
        this.itemTypeComboBox.Size = new System.Drawing.Size(306, 23);
        this.itemTypeComboBox.TabIndex = 4;
        this.itemTypeComboBox.Visible = false;
        this.itemTypeComboBox.SelectedIndexChanged += new System.EventHandler(this._ControlTypeList__SelectedIndexChanged);
        // 
        // targetLabel
        // 
        this.targetLabel.AutoSize = true;
        this.targetLabel.Location = new System.Drawing.Point(9, 107);
        this.targetLabel.Name = "_ControlNameLabel_";
        this.targetLabel.Size = new System.Drawing.Size(44, 14);
        this.targetLabel.TabIndex = 7;
        this.targetLabel.Text = "Name:";
        this.targetLabel.Visible = false;
        // 
        // targetComboBox
        // 
        this.targetComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        this.targetComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.targetComboBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
        this.targetComboBox.FormattingEnabled = true;
        this.targetComboBox.Location = new System.Drawing.Point(12, 126);
        this.targetComboBox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 9);
        this.targetComboBox.Name = "_ControlNameList_";
        this.targetComboBox.Size = new System.Drawing.Size(306, 23);
        this.targetComboBox.TabIndex = 6;
        this.targetComboBox.Visible = false;
        this.targetComboBox.SelectedIndexChanged += new System.EventHandler(this._ControlNameList__SelectedIndexChanged);
        // 
        // keyTextBox
        // 
        this.keyTextBox.BackColor = System.Drawing.SystemColors.Window;
        this.keyTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
        this.keyTextBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(164)))), ((int)(((byte)(20)))));
        this.keyTextBox.Location = new System.Drawing.Point(12, 175);
        this.keyTextBox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 9);
        this.keyTextBox.Name = "_KeyCombo_";
        this.keyTextBox.ReadOnly = true;
        this.keyTextBox.Size = new System.Drawing.Size(50, 22);
        this.keyTextBox.TabIndex = 8;
        this.keyTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        this.keyTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
        // 
        // keyLabel
        // 
        this.keyLabel.AutoSize = true;
        this.keyLabel.Location = new System.Drawing.Point(9, 158);
        this.keyLabel.Name = "lblKeyCombo";
        this.keyLabel.Size = new System.Drawing.Size(27, 14);
        this.keyLabel.TabIndex = 9;
        this.keyLabel.Text = "Key:";
        // 
        // altCheckBox
        // 
        this.altCheckBox.AutoSize = true;
        this.altCheckBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
        this.altCheckBox.Location = new System.Drawing.Point(68, 178);
        this.altCheckBox.Name = "_AltCheck_";
        this.altCheckBox.SetOn(false);
        this.altCheckBox.Size = new System.Drawing.Size(39, 14);
        this.altCheckBox.TabIndex = 10;
        this.altCheckBox.Text = "Alt";
        // 
        // shiftCheckBox
        // 
        this.shiftCheckBox.AutoSize = true;
        this.shiftCheckBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
        this.shiftCheckBox.Location = new System.Drawing.Point(164, 178);
        this.shiftCheckBox.Name = "_ShiftCheck_";
        this.shiftCheckBox.SetOn(false);
        this.shiftCheckBox.Size = new System.Drawing.Size(50, 14);
        this.shiftCheckBox.TabIndex = 12;
        this.shiftCheckBox.Text = "Shift";
        // 
        // controlCheckBox
        // 
        this.controlCheckBox.AutoSize = true;
        this.controlCheckBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
        this.controlCheckBox.Location = new System.Drawing.Point(113, 178);
        this.controlCheckBox.Name = "_CtrlCheck_";
        this.controlCheckBox.SetOn(false);
        this.controlCheckBox.Size = new System.Drawing.Size(45, 14);
        this.controlCheckBox.TabIndex = 11;
        this.controlCheckBox.Text = "Ctrl";
        // 
        // messageLabel
        // 
        this.messageLabel.Location = new System.Drawing.Point(9, 228);
        this.messageLabel.Name = "lblMustInclude";
        this.messageLabel.Size = new System.Drawing.Size(309, 40);
        this.messageLabel.TabIndex = 13;
        this.messageLabel.Text = "lblMustInclude";
        this.messageLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
        this.messageLabel.Visible = false;
        // 
        // applyButton
        // 
        this.applyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.applyButton.BackColor = System.Drawing.Color.Transparent;
        this.applyButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
        this.applyButton.SetRelativeTextArea((System.Drawing.RectangleF)(resources.GetObject(StringDecoder.DecryptString(-580171832))));
        this.applyButton.Enabled = false;
        this.applyButton.SetFocusOnClick(true);
        this.applyButton.ForeColor = System.Drawing.Color.Transparent;
        this.applyButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.applyButton.SetSourceName(string.Empty);
        this.applyButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.applyButton.Location = new System.Drawing.Point(220, 283);
        this.applyButton.Name = "btnDelete";
        this.applyButton.SetExternalToolTip(null);
        this.applyButton.Size = new System.Drawing.Size(98, 38);
        this.applyButton.TabIndex = 0;
        this.applyButton.Text = "Delete Key";
        this.applyButton.AddClickHandler(delegate(object sender, EventArgs e) {;
            TryCommitBinding();
        } );
        // 
        // _FlashTimeBox_
        // 
        this._FlashTimeBox_.Location = new System.Drawing.Point(12, 222);
        this._FlashTimeBox_.Name = "_FlashTimeBox_";
        this._FlashTimeBox_.Size = new System.Drawing.Size(84, 22);
        this._FlashTimeBox_.TabIndex = 14;
        // 
        // _FlashTimeLabel_
        // 
        this._FlashTimeLabel_.AutoSize = true;
        this._FlashTimeLabel_.Location = new System.Drawing.Point(9, 206);
        this._FlashTimeLabel_.Name = "_FlashTimeLabel_";
        this._FlashTimeLabel_.Size = new System.Drawing.Size(50, 14);
        this._FlashTimeLabel_.TabIndex = 15;
        this._FlashTimeLabel_.Text = "Timing:";
        // 
        // _AllowNumLockCheckBox_
        // 
        this._AllowNumLockCheckBox_.AutoSize = true;
        this._AllowNumLockCheckBox_.Location = new System.Drawing.Point(12, 250);
        this._AllowNumLockCheckBox_.Name = "_AllowNumLockCheckBox_";
        this._AllowNumLockCheckBox_.Size = new System.Drawing.Size(116, 18);
        this._AllowNumLockCheckBox_.TabIndex = 16;
        this._AllowNumLockCheckBox_.Text = "Allow Num Lock";
        this._AllowNumLockCheckBox_.UseVisualStyleBackColor = true;
        // 
        // HotKeyEditorForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.SetClientSize(new System.Drawing.Size(339, 333));
        this.Controls.Add(this._AllowNumLockCheckBox_);
        this.Controls.Add(this._FlashTimeLabel_);
        this.Controls.Add(this._FlashTimeBox_);
        this.Controls.Add(this.applyButton);
        this.Controls.Add(this.shiftCheckBox);
        this.Controls.Add(this.controlCheckBox);
        this.Controls.Add(this.altCheckBox);
        this.Controls.Add(this.keyLabel);
        this.Controls.Add(this.keyTextBox);
        this.Controls.Add(this.targetLabel);
        this.Controls.Add(this.targetComboBox);
        this.Controls.Add(this.itemTypeLabel);
        this.Controls.Add(this.itemTypeComboBox);
        this.Controls.Add(this.actionLabel);
        this.Controls.Add(this.actionComboBox);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.messageLabel);
        this.SetBorderStyle(System.Windows.Forms.FormBorderStyle.FixedDialog);
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$Icon")));
        this.KeyPreview = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "LLAdvancedHotKey";
        this.SetRestoredSize(new System.Drawing.Size(343, 357));
        this.Text = "Advanced Hot Key";
        this.FormClosed += delegate(object sender, System.Windows.Forms.FormClosedEventArgs e) {;
            AppController.Tasks.SetSuspended(false);
        } ;
        ((System.ComponentModel.ISupportInitialize)(this._FlashTimeBox_)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }


    #endregion


    /// <summary>
    /// Restore order matters. Selecting the action fills and shows the boxes first, then the item
    /// type, then the target. The flash time is restored last, only when its box is visible and a
    /// second parameter exists.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        
        if (m_HotKeyToModify != null)
        {
            // Matches the stored Action against the value of each action item; the action's setup
            // decides which boxes become visible below.
            actionComboBox.SelectItemByValue(m_HotKeyToModify.Action);

            // The item type is restored only when the chosen action shows the type box.
            if (itemTypeComboBox.Visible)
            {
                itemTypeComboBox.SelectItemByValue(m_HotKeyToModify.ItemType);
            }

            // Parameters may be null or empty, in which case no target or time is restored.
            if (targetComboBox.Visible && (m_HotKeyToModify.parameters != null) && (m_HotKeyToModify.parameters.Length > 0))
            {
                targetComboBox.SelectItemByReference(m_HotKeyToModify.parameters[0]);

                if (_FlashTimeBox_.Visible && (m_HotKeyToModify.parameters.Length > 1))
                {
                    // Unboxing needs parameters[1] to hold a double, and NumericUpDown throws if
                    // the value lies outside the box's 0.5 to 86400 range.
                    _FlashTimeBox_.Value = (decimal)((double)(m_HotKeyToModify.parameters[1]));
                }
            }

            // Replays the stored key so the modifiers light up and OK/Delete Key become enabled.
            processHotKeyEdited(m_HotKeyToModify.Key);
        }
    }
    /// <summary>
    /// Returns false, leaving the project unchanged, when the target is a placeholder or the user
    /// declines to replace a conflicting binding; otherwise it stores the binding and returns true.
    /// </summary>
    protected virtual bool TryCommitBinding()
    {
        
        // A plain string in the target list is a placeholder or group heading, not a real item.
        // Window actions are exempt because their targets are ListItems, which FillBinding
        // unwraps.
        if ((targetComboBox.SelectedItem is string) && (m_HotKeyAction != __HotKeyAction.OpenWindow)) {
            // The dialog offers only an OK button; returning false keeps the editor open so the
            // user can pick a real target.
            MessageDialog.ShowMessage(StringDecoder.DecryptString(-580172015), StringDecoder.DecryptString(-580172096), "OK", string.Empty, string.Empty, MessageDialog.IconKind.Question);
            return false;
        }

        
        // The recorded key may already carry modifiers from the key press. The toggles can only
        // add more; they cannot remove one.
        Keys toSet = m_KeyDataToModify;
        
        // Example: a recorded Ctrl+F5 with the Shift label on gives F5 | Control | Shift.
        if (altCheckBox.IsOn()) {
            toSet = toSet | Keys.Alt;
        }

        if (controlCheckBox.IsOn()) {
            toSet = toSet | Keys.Control;
        }
        
        if (shiftCheckBox.IsOn()) {
            toSet = toSet | Keys.Shift;
        }


        // Assigned inside the condition below.
        HotKeyBinding conflictHotKey = null;
        


        // A binding found for the same combination counts as a conflict only when it is not the
        // binding being edited. Confirming with the user removes the conflict from the project
        // only when editing an existing binding. For a new binding, AddHotkey below puts the new
        // one in the old one's place, as the project keeps one binding per key.
        if ((conflictHotKey = AppController.ActiveProject().FindHotkey(toSet)) != null)
        {
            if (m_HotKeyToModify != conflictHotKey)
            {
                // The conflicting action's enum name serves as its readable name in the prompt.
                string conflictingHotKeyName = Enum.GetName(typeof(__HotKeyAction), conflictHotKey.Action);

                // When the conflict targets a fixture, its display name is added between two
                // decoded text pieces.
                if (conflictHotKey.GetFirstParameter() is Fixture2)
                {
                    conflictingHotKeyName += StringDecoder.DecryptString(-580159724) + ((Fixture2)conflictHotKey.GetFirstParameter( )).GetDisplayName( ) + StringDecoder.DecryptString(-580167771);
                }

                // The prompt is five pieces joined together: decoded text, the key name, decoded
                // text, the conflicting binding's name and decoded text.
                string[] args = new string[5];
                args[0] = StringDecoder.DecryptString(-580172075);
                args[1] = KeyNames.GetKeyName(toSet);
                args[2] = StringDecoder.DecryptString(-580172070);
                args[3] = conflictingHotKeyName;
                args[4] = StringDecoder.DecryptString(-580172034);

                // A No answer aborts before anything in the project or the creator is changed.
                if (MessageDialog.ShowMessage(string.Concat(args), StringDecoder.DecryptString(-580172141), StringDecoder.DecryptString(-580158109), StringDecoder.DecryptString(-580158103), string.Empty, MessageDialog.IconKind.Question) == MessageDialog.MessageResult.No)
                {
                    return false;
                }

                if (m_HotKeyToModify != null)
                {
                    AppController.ActiveProject().RemoveHotkey(conflictHotKey);
                }
            }

            // This runs for any binding found on the key, including the one being edited. The
            // creator's view is refreshed by ReloadTree below.
            if (m_creator != null)
            {
                m_creator.RemoveBinding(conflictHotKey);
            }
        }


        // An edited binding is changed in place. Only a new binding is added to the project, with
        // background tasks held suspended while the list changes.
        HotKeyBinding newYeah = FillBinding(m_HotKeyToModify == null ? new HotKeyBinding(false) : m_HotKeyToModify);
        // Key is set after FillBinding because FillBinding writes only Action, parameters and
        // ItemType.
        newYeah.Key = toSet;


        if (m_HotKeyToModify == null)
        {
            AppController.Tasks.SetSuspended(true);
            AppController.ActiveProject().AddHotkey(newYeah);
            AppController.Tasks.SetSuspended(false);
        }


        if (m_creator != null)
        {
            // Rebuilds the creator's view so it shows the added or changed binding.
            m_creator.ReloadTree();
        }


        AppController.AutoSaveIfNeeded( );

        
        // Marks the commit for Edit; a later Cancel does not clear it.
        m_Success = true;
        return true;
    }
    /// <summary>
    /// Builds a new binding from the current selections without adding it to the project; its Key
    /// is left as the HotKeyBinding constructor sets it.
    /// </summary>
    protected HotKeyBinding CreateBinding(bool b)
    {
        return FillBinding(new HotKeyBinding(b));
    }
    /// <summary>
    /// Overwrites Action, parameters and ItemType on the given binding and returns that same
    /// object.
    /// </summary>
    protected HotKeyBinding FillBinding(HotKeyBinding toSet)
    {
        toSet.Action = m_HotKeyAction;
        
        object hotKeyDataItem = targetComboBox.SelectedItem;
        // Window targets are ListItems whose Tag holds the window value, so the Tag is stored
        // instead of the list entry.
        if ((m_HotKeyAction == __HotKeyAction.OpenWindow) || (m_HotKeyAction == __HotKeyAction.BringToFrontWindow) || (m_HotKeyAction == __HotKeyAction.SendBackWindow)) {
            hotKeyDataItem = ((ListItem)hotKeyDataItem).Tag;
        }

        // TimedFlash stores the time as a double in parameters[1]. OnLoad reads it back with the
        // same cast, so the type must stay double.
        int numOfDataItemNeeded = ((m_HotKeyAction == __HotKeyAction.TimedFlash) ? 2 :  1 );
        // Example: Flash gives [target], while TimedFlash with the box at 5.0 gives [target, 5.0].
        toSet.parameters = new object[numOfDataItemNeeded];

        toSet.parameters[0] = hotKeyDataItem;
        


        if (m_HotKeyAction == __HotKeyAction.TimedFlash)
        {
            toSet.parameters[1] = (double)_FlashTimeBox_.Value;
        }

        // Stored even for actions that hide the type box, so it holds whatever the last type
        // selection or FillCueListNames set.
        toSet.ItemType = m_ControlItemType;
        return toSet;
    }

    /// <summary>
    /// In the designer the method returns right after building the controls, because the project
    /// and licence data are not available there. Setting SelectedIndex to 0 raises the action
    /// handler, which lays out the boxes.
    /// </summary>
    private void Initialize()
    {
        InitializeComponent();

        if (System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime)
        {
            return;
        }

        // The action list must be filled first, because setting SelectedIndex to 0 on an empty
        // list throws.
        FillHotKeyItems();
        actionComboBox.SelectedIndex = 0;
        // Runs after the action handler, so the item type box starts hidden whatever the first
        // action's setup did.
        EnableWindowControlBoxes(false);
    }

    #region General Methods

    private void FillHotKeyItems()
    {
        // Enum.GetValues returns the actions sorted by value, so the list order follows the enum
        // and index 0 is its lowest value.
        System.Array colectionOfHotKeyAsStrings = System.Enum.GetValues(typeof(__HotKeyAction));

        foreach (__HotKeyAction i in colectionOfHotKeyAsStrings)
        {
            // The action handler casts each entry to ListItem, reading Tag as the action and
            // IsChecked as blocked by the licence.
            actionComboBox.Items.Add(EnumHelper.ToBrowsableItem(i));
        }
    }

    #endregion

    #region ClickButton
    private void _CancelButton__CustomClick(object sender, System.EventArgs e)
    {
        // Closes without committing; Edit still returns true if the third button committed a
        // binding earlier in this dialog.
        Close();
    }

    #endregion



    /// <summary>
    /// Shows or hides the item type list and its label together.
    /// </summary>
    private void EnableWindowControlBoxes(bool enable)
    {
        itemTypeComboBox.Visible = enable;
        itemTypeLabel.Visible = enable;
    }
    /// <summary>
    /// Shows or hides the target list and its label together.
    /// </summary>
    private void EnableControlBoxes(bool enable)
    {
        targetComboBox.Visible = enable;
        targetLabel.Visible = enable;
    }
    /// <summary>
    /// When hideModifiers is set, the modifier labels and the message are left untouched. Disabling
    /// clears the shown key text but not the recorded key.
    /// </summary>
    private void EnableLetItBlockBoxes(bool enable, string letItBlockMessage)
    {
        // The key label and key box share one visibility.
        keyLabel.Visible = keyTextBox.Visible = enable;
        
        if (!hideModifiers)
        {
            altCheckBox.Visible = controlCheckBox.Visible = shiftCheckBox.Visible = enable;
            messageLabel.Text = letItBlockMessage; messageLabel.Visible = !enable;
        }
        
        if (!enable)
        {
            keyTextBox.Text = "";
        }
    }
    /// <summary>
    /// Only the TimedFlash setup turns these on; the action handler hides them first for every
    /// action.
    /// </summary>
    private void EnableFlashTimer(bool enable)
    {
        _FlashTimeBox_.Visible = enable;
        _FlashTimeLabel_.Visible = enable;
        _AllowNumLockCheckBox_.Visible = enable;
    }


    /// <summary>
    /// Builds "{message} current - required" and adds a note naming Full mode when the required
    /// level is below Full. Without an active project it returns empty.
    /// </summary>
    private string HotKeyDisabledText(string message, AccessLevel2 requiredLevel)
    {
        if (AppController.ActiveProject() == null)
        {
            return string.Empty;
        }

        // Example: message X, current mode A and required mode B below Full give "{X} A - B", then
        // a decoded note with the Full mode's name, then a decoded tail.
        string[] messageColletion = new string[8];
        messageColletion[0] = "{";
        messageColletion[1] = message;
        messageColletion[2] = "} ";
        messageColletion[3] = AppController.LicenseGate.GetCurrentModeName();
        messageColletion[4] = " - ";
        messageColletion[5] = AppController.LicenseGate.GetModeName(requiredLevel);

        if (requiredLevel != AccessLevel2.Full)
        {
            messageColletion[6] = StringDecoder.DecryptString(-580172171) + AppController.LicenseGate.GetModeName(AccessLevel2.Full);
        }
        else
        {
            messageColletion[6] = String.Empty;
        }

        messageColletion[7] = StringDecoder.DecryptString(-580162011);
        
        return string.Concat(messageColletion);
    }

    /// <summary>
    /// Used for Tap: lists the project's pulse generators as targets and leaves m_ControlItemType
    /// unchanged.
    /// </summary>
    private void FillPulseGens()
    {
        targetComboBox.Items.Clear();

        EnableWindowControlBoxes(false);
        EnableControlBoxes(true);


        foreach (PulseGen i in AppController.ActiveProject().GetPulseGenList())
        { 
            targetComboBox.Items.Add(i);
        }
        
        // A placeholder string keeps the list from being empty. TryCommitBinding rejects this
        // string as a target.
        if (targetComboBox.Items.Count == 0)
        {
            targetComboBox.Items.Add(StringDecoder.DecryptString(-580172250));
        }
    }

    private void FillCueListNames()
    {
        // Cue list actions always target cue lists, so the type is forced here without the type
        // box being shown.
        m_ControlItemType = __ControledItemType.CueList;
        FillControlNames();
    }


    /// <summary>
    /// With paletteOnly set, only Palette is listed. Setting SelectedIndex to 0 raises the type
    /// handler, which fills the targets.
    /// </summary>
    private void FillControlTypes(bool paletteOnly)
    {
        // Cleared first so switching between actions does not duplicate type entries.
        itemTypeComboBox.Items.Clear();

        System.Array valuesInControlType = System.Enum.GetValues(typeof(__ControledItemType));
        foreach (__ControledItemType i in valuesInControlType)
        {
            if ((i == __ControledItemType.Palette) || !paletteOnly)
            {
                itemTypeComboBox.Items.Add(EnumHelper.ToItem(i));
            }
        }


        // Raises the type handler, which sets m_ControlItemType to the first listed type and fills
        // its targets.
        itemTypeComboBox.SelectedIndex = 0;
        EnableWindowControlBoxes(true);
    }

    /// <summary>
    /// No item is selected here, so the targets fill only once the user picks a type.
    /// </summary>
    private void HaveOnlySimpleFixtureTypesToSelectFrom()
    {
        // Only Fixture and FixtureGroup are offered for Select, in that order.
        itemTypeComboBox.Items.Clear();
        itemTypeComboBox.Items.Add(EnumHelper.ToItem( __ControledItemType.Fixture));
        itemTypeComboBox.Items.Add(EnumHelper.ToItem(__ControledItemType.FixtureGroup));
    }


    private void FillDependentComboBoxItems()
    {
        targetComboBox.Items.Clear();

        // Actions whose enum value is at most LastActionWithoutTarget (4) take no target, so only
        // a placeholder string is listed. Changing the order of __HotKeyAction shifts which
        // actions fall under this cut-off.
        if ((int)m_HotKeyAction > LastActionWithoutTarget)
        {
            // Non-Select actions fill their targets from m_ControlItemType.
            if (m_HotKeyAction != __HotKeyAction.Select)
            {
                FillControlNames();
            }
            else if (m_ControlItemType == __ControledItemType.Fixture)
            {
                // The count is read again on each pass and each fixture is fetched by index.
                for (int i = 0; i < AppController.ActiveProject().FixtureCount(); i++)
                {
                    targetComboBox.Items.Add(AppController.ActiveProject().GetFixtureByIndex(i));
                }
            }
            else
            {
                for (int i = 0; i < AppController.ActiveProject().FixtureGroupCount(); i++)
                {
                    targetComboBox.Items.Add(AppController.ActiveProject().GetFixtureGroupAt(i));
                }
            }
        }
        else
        {
            targetComboBox.Items.Add(StringDecoder.DecryptString(-580172351));
        }

    }

    /// <summary>
    /// Every entry is a ListItem, which FillBinding and the target handler rely on when they cast
    /// it.
    /// </summary>
    private void FillWindowItems()
    {
        targetComboBox.Items.Clear();

        System.Array valuesInWindows = System.Enum.GetValues(typeof(__FormTypes));
        foreach (__FormTypes i in valuesInWindows)
        {
            // Only browsable windows are offered.
            if (EnumHelper.IsBrowsable(i))
            {
                targetComboBox.Items.Add(EnumHelper.ToBrowsableItem(i));
            }
        }
    }

    private void FillControlNames()
    {
        targetComboBox.Items.Clear();
        
        // Clears the selection and the typed text so no target from the previous list stays shown.
        targetComboBox.SelectedItem = null;
        targetComboBox.SetTypedText(string.Empty);
        // Shown for every type, and hidden again below only for Master; a type without a case
        // leaves the list empty but visible.
        EnableControlBoxes(true);

        switch (m_ControlItemType)
        {
            case (__ControledItemType.Cue):
                foreach (Cue i in AppController.ActiveProject().GetCueCollection())
                {
                    targetComboBox.Items.Add(i);
                }

                break;

            case (__ControledItemType.CueList):
                foreach (CueList i in AppController.ActiveProject().GetCueListCollection())
                {
                    targetComboBox.Items.Add(i);
                }

                break;
                
            
            case (__ControledItemType.StaticState):
                FillStaticByHint();
                
                    break;


            case (__ControledItemType.Palette):
                foreach (ChannelGroup i in AppController.ActiveProject().GetSlotSettingsList())
                {
                    targetComboBox.Items.Add(i);
                }

                    break;


            case (__ControledItemType.Fixture):
                
                for (int i = 0; i < AppController.ActiveProject().FixtureCount(); i++)
                {
                    Fixture f = AppController.ActiveProject().GetFixtureByIndex(i);
                    targetComboBox.Items.Add(f);
                }
            
                break;


            case (__ControledItemType.FixtureGroup):
                
                for (int i = 0; i < AppController.ActiveProject().FixtureGroupCount(); i++)
                {
                    fixtureGroup fg = AppController.ActiveProject().GetFixtureGroupAt(i);
                    targetComboBox.Items.Add(fg);
                }
                
                break;
            
            
            case (__ControledItemType.Submaster):
                // Each entry of the timed event list is cast to Fader by the foreach.
                foreach (Fader i in AppController.ActiveProject().GetTimedEventList())
                {
                        targetComboBox.Items.Add(i);
                }
                

                break;
                
                
            case (__ControledItemType.Master):
                // Master has no target list, so the selection stays cleared and FillBinding stores
                // null as the first parameter.
                EnableControlBoxes(false);
                
                    break;
            
        }
    }

    /// <summary>
    /// Tags are collected into a sorted, distinct list. BinarySearch returns the bitwise complement
    /// of the insert point when a tag is missing, so ~index keeps the list in order. Each tag is
    /// followed by its states; the tag text is padded with spaces, and an empty tag gets its own
    /// heading.
    /// </summary>
    private void FillStaticByHint()
    {
        // Example: tags B, A, B give -1 and insert at 0 [B], then -1 and insert at 0 [A, B], then
        // index 1 for B, which is skipped.
        ArrayList listOfNames = new ArrayList();
        int indexOfInstance;

        foreach (StaticState i in AppController.ActiveProject().GetStaticStateList())
        {
            if ((indexOfInstance = listOfNames.BinarySearch(i.GetTag())) < 0)
            {
                listOfNames.Insert(~indexOfInstance, i.GetTag());
            }
        }

        foreach (string i in listOfNames)
        {
            string itemName = " " + i + " ";
            // The padded heading is a string, so TryCommitBinding rejects it as a target.
            if (i == string.Empty)
            {
                itemName = StringDecoder.DecryptString(-580172308);
            }
            targetComboBox.Items.Add(itemName);

            foreach (StaticState j in AppController.ActiveProject().GetStaticStateList())
            {
                // String equality compares content, so each state is placed under the heading of
                // its own tag.
                if (j.GetTag() == i)
                {
                    targetComboBox.Items.Add(j);
                }
            }
        }
    }




    private void _ControlTypeList__SelectedIndexChanged(object sender, System.EventArgs e)
    {
        // Every item in the type box is a ListItem whose Tag holds the item type.
        ListItem listItem = (ListItem)itemTypeComboBox.SelectedItem;
        m_ControlItemType = (__ControledItemType)listItem.Tag;

        // Targets are refilled only when an action is also selected, because the fill depends on
        // both.
        if ((actionComboBox.SelectedItem != null) && (itemTypeComboBox.SelectedItem != null))
        {
            FillDependentComboBoxItems();
        }
    }
    public __HotKeyAction GetSelectedAction() { return m_HotKeyAction; }
    public __ControledItemType GetSelectedItemType() { return m_ControlItemType; }
    /// <summary>
    /// Returns the raw entry, so for window actions this is the ListItem, not the window value
    /// FillBinding stores.
    /// </summary>
    public object GetSelectedTarget() { return targetComboBox.SelectedItem; }
    private void _AcceptButton__CustomClick(object sender, System.EventArgs e)
    {
        // The dialog stays open when the commit is refused.
        if (TryCommitBinding())
        {
            Close();
        }
    }
    public void OnKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
        // KeyData carries the pressed key together with its Ctrl, Shift and Alt flags.
        processHotKeyEdited(e.KeyData);
    }
    /// <summary>
    /// Strips Ctrl, Shift and Alt to get the bare key. A press of a modifier key alone is ignored,
    /// so the last real key stays recorded. The stored value keeps the modifiers that were held,
    /// and they are lit on the toggle labels.
    /// </summary>
    private void processHotKeyEdited(System.Windows.Forms.Keys eKeyData)
    {

        Keys keyData = eKeyData;
        // Example: Ctrl+Shift+F5 arrives as F5 | Control | Shift; stripping leaves F5 for the name
        // shown, while m_KeyDataToModify keeps all three.
        keyData = keyData & ~Keys.Control;
        keyData = keyData & ~Keys.Shift;
        keyData = keyData & ~Keys.Alt;

        switch (keyData)
        {
            default:
                // When "Allow Num Lock" is checked, a Num Lock press is not taken as the hot key.
                // Any other key is always accepted and enables OK and Delete Key.
                if ((!_AllowNumLockCheckBox_.Checked) || ((keyData != Keys.NumLock)))
                {
                    m_KeyDataToModify = eKeyData;
                    keyTextBox.Text = KeyNames.GetKeyName(keyData);

                    // Green marks a modifier that was physically held with the key.
                    // TryCommitBinding ORs in the toggle labels separately, so a held modifier
                    // stays in the binding even when its label is off.
                    altCheckBox.BackColor = ((m_KeyDataToModify & Keys.Alt) != 0 ? ButtonPainter.GetGreenColor() : Color.Transparent);
                    controlCheckBox.BackColor = ((m_KeyDataToModify & Keys.Control) != 0 ? ButtonPainter.GetGreenColor() : Color.Transparent);
                    shiftCheckBox.BackColor = ((m_KeyDataToModify & Keys.Shift) != 0 ? ButtonPainter.GetGreenColor() : Color.Transparent);

                    okButton.Enabled = true;
                    applyButton.Enabled = true;
                }
                break;
            // Ctrl pressed alone arrives as ControlKey | Control, strips to ControlKey and lands
            // here, so nothing is recorded.
            case Keys.LControlKey:
            case Keys.RControlKey:
            case Keys.LShiftKey:
            case Keys.RShiftKey:
            case Keys.LMenu:
            case Keys.RMenu:
            case Keys.ControlKey:
            case Keys.ShiftKey:
            case Keys.Menu:
                break;
        }
    }
    /// <summary>
    /// Returns true only if a binding was committed before the dialog closed.
    /// </summary>
    public static bool Edit(HotKeyEditorForm dlg)
    {
        // Blocks until the dialog closes, so m_Success is final when read.
        dlg.ShowDialog();
        return dlg.m_Success;
    }
    /// <summary>
    /// Only window actions have ListItem targets; a checked item means the licence level blocks
    /// that window. Re-enabling does not turn OK back on until a key is pressed again.
    /// </summary>
    private void _ControlNameList__SelectedIndexChanged(object sender, System.EventArgs e)
    {
        if ((m_HotKeyAction == __HotKeyAction.OpenWindow) || (m_HotKeyAction == __HotKeyAction.BringToFrontWindow) || (m_HotKeyAction == __HotKeyAction.SendBackWindow))
        {
            ListItem currentItem = targetComboBox.SelectedItem as ListItem;

            if (currentItem.IsChecked)
            {
                // The message names the required level of the chosen window.
                EnableLetItBlockBoxes(false, HotKeyDisabledText(StringDecoder.DecryptString(-580172383), EnumStatusAttribute.GetStatus((__FormTypes)currentItem.Tag)));
                

                okButton.Enabled = false;
                applyButton.Enabled = false;
            }
            else
            {
                EnableLetItBlockBoxes(true, string.Empty);
            }
        }
    }
}
