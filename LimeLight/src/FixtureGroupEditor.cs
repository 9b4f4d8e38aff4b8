/*
 * Shows one fixture group as a row whose toggle, edit, rename, delete and hotkey buttons all act
 * on that group. The constructor stores the group and an owner form, then subscribes to the
 * group's change notification so the row text follows the display name. The toggle button flips
 * toggleState, marks the row modified and applies the base toggle state. A later ApplyState call
 * with false as its first flag clears that mark. A confirmed delete removes the group from the
 * active project and then calls the handlers registered through AddSelected.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using LimeLight.GUI;
using LimeLight;

/// <summary>
/// One group row with buttons to toggle, edit, rename, delete and set a hotkey for a fixture group.
/// The row's text follows the group's display name.
/// </summary>
public sealed class FixtureGroupEditor : GradientToggleControl
{
    /// <summary>
    /// The edit button uses this as the parent of the editor window it opens.
    /// </summary>
    private Form ownerForm;
    /// <summary>
    /// Set only by the toggle button click and cleared only by ApplyState with a false first flag;
    /// read through IsModified.
    /// </summary>
    private bool modified;
    public delegate void GroupChangedHandler(object b, ItemChangedEventArgs c);
    /// <summary>
    /// Multicast delegate that is called only after a confirmed delete; it stays null while no
    /// handler is registered, which is why OnDeleteClick checks it first.
    /// </summary>
    private GroupChangedHandler groupChanged;
    /// <summary>
    /// Synchronized locks on this instance, so handlers added and removed from different threads do
    /// not overwrite each other's delegate update.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddSelected(GroupChangedHandler b)
    {
        groupChanged += b;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveSelected(GroupChangedHandler b)
    {
        groupChanged -= b;
    }
    /// <summary>
    /// Starts true; SetToggleState is the only path that changes it and also updates the toggle
    /// button's text and image.
    /// </summary>
    private bool toggleState = true;
    /// <summary>
    /// Builds the five child buttons and makes a click on the row toggle it; the public constructor
    /// chains here first so the buttons exist before their images are set.
    /// </summary>
    private FixtureGroupEditor()
    {
        InitializeComponent();
        isToggleOnClick = true;
    }
    public FixtureGroupEditor(LimeLight.LLDataStructure.fixtureGroup b, Form c) : this()
    {
        // A group is required because the row's text and every button act on it.
        if (b == null)
            throw new ArgumentNullException(StringDecoder.DecryptString(-580135567));

        group = b;
        ownerForm = c;
        Text = b.GetDisplayName();
        // Renames made anywhere, not just through this row's rename button, update the row text
        // through this handler.
        group.AddChangeHandler(new EventHandler(OnGroupChanged));

        toggleButton.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580128566)));
        hotKeyButton.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580135648)));
    }
    public LimeLight.LLDataStructure.fixtureGroup GetGroup()
    {
        return group;
    }
    private LimeLight.LLDataStructure.fixtureGroup group;

    public bool IsModified()
    {
        return modified;
    }
    public bool GetToggleState()
    {
        return toggleState;
    }
    /// <summary>
    /// The click handler passes the negation of GetToggleState, so two clicks return both the flag
    /// and the button's text and image to where they started.
    /// </summary>
    public void SetToggleState(bool b)
    {
        toggleState = b;
        if (toggleState)
        {
            toggleButton.Text = StringDecoder.DecryptString(-580128317);
            toggleButton.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580127879)));
        }
        else
        {
            toggleButton.Text = StringDecoder.DecryptString(-580128466);
            toggleButton.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580128566)));
        }
    }
    private System.ComponentModel.IContainer components = null;
    protected override void Dispose(bool b)
    {
        if (b && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(b);
    }
    private ImageToggleButton editButton;
    private ImageToggleButton deleteButton;
    private ImageToggleButton renameButton;
    private ImageToggleButton toggleButton;
    private ImageToggleButton hotKeyButton;
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager d = new System.ComponentModel.ComponentResourceManager(typeof(FixtureGroupEditor));
        this.editButton = new ImageToggleButton();
        this.deleteButton = new ImageToggleButton();
        this.renameButton = new ImageToggleButton();
        this.toggleButton = new ImageToggleButton();
        this.hotKeyButton = new ImageToggleButton();
        this.SuspendLayout();
        //
        //editButton
        //
        this.editButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.editButton.BackColor = System.Drawing.Color.Transparent;
        this.editButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.none);
        editButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 26, 28));
        editButton.SetFocusOnClick(true);
        editButton.ForeColor = System.Drawing.Color.Transparent;
        editButton.SetSourceName(StringDecoder.DecryptString(-580135632));
        editButton.SetImage(((System.Drawing.Image)(d.GetObject(StringDecoder.DecryptString(-580135725)))));
        editButton.SetTransparencyKey(System.Drawing.Color.Silver);
        editButton.Location = new System.Drawing.Point(293, 1);
        editButton.Margin = new System.Windows.Forms.Padding(1, 1, 0, 3);
        editButton.Name = StringDecoder.DecryptString(-580135697);
        editButton.SetExternalToolTip(null);
        editButton.Size = new System.Drawing.Size(32, 32);
        editButton.TabIndex = 13;
        editButton.Text = StringDecoder.DecryptString(-580135695);
        editButton.SetImageLayout(ImageLabel.ImageLayout2.standard);
        editButton.AddClickHandler(new EventHandler(OnEditClick));
        //
        //deleteButton
        //
        this.deleteButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.deleteButton.BackColor = System.Drawing.Color.Transparent;
        this.deleteButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.none);
        deleteButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 26, 28));
        deleteButton.SetFocusOnClick(true);
        deleteButton.ForeColor = System.Drawing.Color.Transparent;
        deleteButton.SetSourceName(StringDecoder.DecryptString(-580135794));
        deleteButton.SetImage(((System.Drawing.Image)(d.GetObject(StringDecoder.DecryptString(-580135761)))));
        deleteButton.SetTransparencyKey(System.Drawing.Color.Silver);
        deleteButton.Location = new System.Drawing.Point(359, 1);
        deleteButton.Margin = new System.Windows.Forms.Padding(1, 1, 0, 3);
        deleteButton.Name = StringDecoder.DecryptString(-580135748);
        deleteButton.SetExternalToolTip(null);
        deleteButton.Size = new System.Drawing.Size(32, 32);
        deleteButton.TabIndex = 12;
        deleteButton.Text = StringDecoder.DecryptString(-580135857);
        deleteButton.SetImageLayout(ImageLabel.ImageLayout2.standard);
        deleteButton.AddClickHandler(new EventHandler(OnDeleteClick));
        //
        //renameButton
        //
        this.renameButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.renameButton.BackColor = System.Drawing.Color.Transparent;
        this.renameButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.none);
        renameButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 26, 28));
        renameButton.SetFocusOnClick(true);
        renameButton.ForeColor = System.Drawing.Color.Transparent;
        renameButton.SetSourceName(StringDecoder.DecryptString(-580135844));
        renameButton.SetImage(((System.Drawing.Image)(d.GetObject(StringDecoder.DecryptString(-580135811)))));
        renameButton.SetTransparencyKey(System.Drawing.Color.Silver);
        renameButton.Location = new System.Drawing.Point(326, 1);
        renameButton.Margin = new System.Windows.Forms.Padding(1, 1, 0, 3);
        renameButton.Name = StringDecoder.DecryptString(-580135913);
        renameButton.SetExternalToolTip(null);
        renameButton.Size = new System.Drawing.Size(32, 32);
        renameButton.TabIndex = 11;
        renameButton.Text = StringDecoder.DecryptString(-580135897);
        renameButton.SetImageLayout(ImageLabel.ImageLayout2.standard);
        renameButton.AddClickHandler(new EventHandler((object b, EventArgs c) => {
            string f;
            TextInputDialog g = new TextInputDialog(StringDecoder.DecryptString(-580126392), StringDecoder.DecryptString(-580167220), group.GetDisplayName(), StringDecoder.DecryptString(-580129946), StringDecoder.DecryptString(-580170837), TextInputDialog.UnsetText);
            if (g.ShowInputDialog(out f) == ActionArgs.ok)
            {
                group.SetDisplayName(f);
            }
        }));
        //
        //toggleButton
        //
        this.toggleButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.toggleButton.BackColor = System.Drawing.Color.Transparent;
        this.toggleButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.none);
        toggleButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 26, 28));
        toggleButton.SetFocusOnClick(true);
        toggleButton.ForeColor = System.Drawing.Color.Transparent;
        toggleButton.SetSourceName(StringDecoder.DecryptString(-580135632));
        toggleButton.SetTransparencyKey(System.Drawing.Color.Silver);
        toggleButton.Location = new System.Drawing.Point(260, 1);
        toggleButton.Margin = new System.Windows.Forms.Padding(1, 1, 0, 3);
        toggleButton.Name = StringDecoder.DecryptString(-580128204);
        toggleButton.SetExternalToolTip(null);
        toggleButton.Size = new System.Drawing.Size(32, 32);
        toggleButton.TabIndex = 14;
        toggleButton.Text = StringDecoder.DecryptString(-580135695);
        toggleButton.SetImageLayout(ImageLabel.ImageLayout2.standard);
        toggleButton.AddClickHandler(new EventHandler((object b, EventArgs c) => {
            modified = true;
            SetToggleState(!GetToggleState());
            ApplyState(true, true);
        }));
        //
        //hotKeyButton
        //
        this.hotKeyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.hotKeyButton.BackColor = System.Drawing.Color.Transparent;
        this.hotKeyButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.none);
        hotKeyButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 26, 28));
        hotKeyButton.SetFocusOnClick(true);
        hotKeyButton.ForeColor = System.Drawing.Color.Transparent;
        hotKeyButton.SetSourceName(string.Empty);
        hotKeyButton.SetTransparencyKey(System.Drawing.Color.Silver);
        hotKeyButton.Location = new System.Drawing.Point(227, 1);
        hotKeyButton.Margin = new System.Windows.Forms.Padding(1, 1, 0, 3);
        hotKeyButton.Name = StringDecoder.DecryptString(-580135884);
        hotKeyButton.SetExternalToolTip(null);
        hotKeyButton.Size = new System.Drawing.Size(32, 32);
        hotKeyButton.TabIndex = 15;
        hotKeyButton.Text = StringDecoder.DecryptString(-580133948);
        hotKeyButton.SetImageLayout(ImageLabel.ImageLayout2.standard);
        hotKeyButton.AddClickHandler(new EventHandler((object b, EventArgs c) => {
            if (group != null)
            {
                HotKeyEditorForm d = new HotKeyEditorForm((Fixture2)group);
                d.SetParentForm(FormManager.GetMainWindow());
                d.Show();
            }
        }));
        //
        //FixtureGroupEditor
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.hotKeyButton);
        this.Controls.Add(this.toggleButton);
        this.Controls.Add(this.editButton);
        this.Controls.Add(this.deleteButton);
        this.Controls.Add(this.renameButton);
        this.Name = StringDecoder.DecryptString(-580133921);
        this.ResumeLayout(false);
    }
    /// <summary>
    /// Reads the display name again on every change notification, so a rename made anywhere shows
    /// up in this row.
    /// </summary>
    private void OnGroupChanged(object b, EventArgs c)
    {
        this.Text = group.GetDisplayName();
    }
    /// <summary>
    /// Each click opens a new editor window bound to this row's group and parented to the owner
    /// form given at construction.
    /// </summary>
    private void OnEditClick(object b, EventArgs c)
    {
        FixtureEditorForm3 d = new FixtureEditorForm3();

        d.SetParentForm(ownerForm);
        d.SetFixtureGroup(group);
        d.Show();
    }
    private void OnDeleteClick(object b, EventArgs c)
    {
        // The prompt is built around the group's current display name, and only an ok result goes
        // on to remove the group.
        MessageDialog.MessageResult d = MessageDialog.ShowMessage(StringDecoder.DecryptString(-580133909) + group.GetDisplayName() + StringDecoder.DecryptString(-580157934), StringDecoder.DecryptString(-580133990), StringDecoder.DecryptString(-580158109), StringDecoder.DecryptString(-580158103), string.Empty, MessageDialog.IconKind.btnOkCancel);
        if (d == MessageDialog.MessageResult.ok)
        {
            // The group is removed from the project first, and listeners are then told with the
            // group as sender.
            AppController.ActiveProject().RemoveFixtureGroup(group);
            if (groupChanged != null)
            {
                // The sender is the removed group and the event args carry this row, so a listener
                // receives both.
                groupChanged(group, new ItemChangedEventArgs(this));
            }
        }
    }

    /// <summary>
    /// Applying the state without the first flag clears the modified mark that the toggle button
    /// set.
    /// </summary>
    protected override void ApplyState(bool b, bool c)
    {
        // The base state is applied first, and the modified mark is then cleared only when the
        // first flag is false.
        base.ApplyState(b, c);
        if (!b)
            modified = false;
    }
}
