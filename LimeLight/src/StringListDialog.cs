using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

/// <summary>
/// A dialog for editing a list of strings.
/// </summary>
public sealed class StringListDialog : CustomFrameForm
{
	/// <summary>
	/// Designer components.
	/// </summary>
	private System.ComponentModel.IContainer components;

	/// <summary>
	/// The add button.
	/// </summary>
	private ImageToggleButton mAddButton;

	/// <summary>
	/// The text to add.
	/// </summary>
	private TextBox mSignalFlowName;

	/// <summary>
	/// The list of strings.
	/// </summary>
	private ListBox mSignalFlowList;

	/// <summary>
	/// The ok button.
	/// </summary>
	private ImageToggleButton mOkButton;

	/// <summary>
	/// The edited strings.
	/// </summary>
	private List<string> mTemplateIds = new List<string>();

	/// <summary>
	/// The constructor.
	/// </summary>
	public StringListDialog()
	{
		// Setup
		InitializeComponent();
	}	

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Create the controls of the dialog.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StringListDialog));
		this.mAddButton = new ImageToggleButton();
		this.mSignalFlowName = new TextBox();
		this.mSignalFlowList = new ListBox();
		this.mOkButton = new ImageToggleButton();
		this.SuspendLayout();
		// 
		// mAddButton
		// 
		this.mAddButton.BackColor = Color.Transparent;
		this.mAddButton.SetContentBounds(new Rectangle(3, 2, 69, 34));
		this.mAddButton.SetRelativeTextArea((RectangleF)resources.GetObject(StringDecoder.DecryptString(-580190159)));
		this.mAddButton.SetFocusOnClick(true);
		this.mAddButton.ForeColor = Color.Transparent;
		this.mAddButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
		this.mAddButton.SetSourceName(string.Empty);
		this.mAddButton.SetTransparencyKey(Color.Transparent);
		this.mAddButton.Location = new Point(217, 12);
		this.mAddButton.Name = StringDecoder.DecryptString(-580188172);
		this.mAddButton.SetExternalToolTip(null);
		this.mAddButton.Size = new Size(75, 38);
		this.mAddButton.TabIndex = 37;
		this.mAddButton.Text = StringDecoder.DecryptString(-580153182);
		this.mAddButton.AddClickHandler(new EventHandler(OnAddSignalFlow));
		// 
		// mSignalFlowName
		// 
		this.mSignalFlowName.Location = new Point(12, 20);
		this.mSignalFlowName.Name = StringDecoder.DecryptString(-580153161);
		this.mSignalFlowName.Size = new Size(199, 22);
		this.mSignalFlowName.TabIndex = 36;
		// 
		// mSignalFlowList
		// 
		this.mSignalFlowList.FormattingEnabled = true;
		this.mSignalFlowList.ItemHeight = 14;
		this.mSignalFlowList.Location = new Point(12, 56);
		this.mSignalFlowList.Name = StringDecoder.DecryptString(-580153160);
		this.mSignalFlowList.Size = new Size(280, 130);
		this.mSignalFlowList.TabIndex = 35;
		// 
		// mOkButton
		// 
		this.mOkButton.BackColor = Color.Transparent;
		this.mOkButton.SetContentBounds(new Rectangle(3, 2, 108, 34));
		this.mOkButton.SetRelativeTextArea((RectangleF)resources.GetObject(StringDecoder.DecryptString(-580135953)));
		this.mOkButton.SetFocusOnClick(true);
		this.mOkButton.ForeColor = Color.Transparent;
		this.mOkButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
		this.mOkButton.SetSourceName(string.Empty);
		this.mOkButton.SetTransparencyKey(Color.Transparent);
		this.mOkButton.Location = new Point(178, 198);
		this.mOkButton.Name = StringDecoder.DecryptString(-580136050);
		this.mOkButton.SetExternalToolTip(null);
		this.mOkButton.Size = new Size(114, 38);
		this.mOkButton.TabIndex = 38;
		this.mOkButton.Text = StringDecoder.DecryptString(-580189311);
		this.mOkButton.AddClickHandler(new EventHandler(OnSignalFlowOkClick));
		// 
		// StringListDialog
		// 
		this.AutoScaleDimensions = new SizeF(7f, 14f);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.SetClientSize(new Size(309, 250));
		this.ControlBox = false;
		this.Controls.Add(this.mOkButton);
		this.Controls.Add(this.mAddButton);
		this.Controls.Add(this.mSignalFlowName);
		this.Controls.Add(this.mSignalFlowList);
		this.SetBorderStyle(FormBorderStyle.FixedDialog);
		this.SetResizable(false);
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = StringDecoder.DecryptString(-580153270);
		this.ShowIcon = false;
		this.SetRestoredSize(new Size(313, 274));
		this.Text = StringDecoder.DecryptString(-580153241);
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	/// <summary>
	/// Add the entered text to the list.
	/// </summary>		
	private void OnAddSignalFlow(Object sender, EventArgs args)
	{            		
		// Empty text is ignored. Duplicates are accepted.
		if (mSignalFlowName.Text.Length > 0)
		{
			// The shown items and mTemplateIds are kept in step by hand.
			mSignalFlowList.Items.Add(mSignalFlowName.Text);
			mTemplateIds.Add(mSignalFlowName.Text);
		}
	}

	/// <summary>
	/// Show the dialog for a local entry and a list of strings, and return the edited list.
	/// </summary>		
	public static List<string> EditStringList(string local, List<string> external)
	{
		// The dialog is built here, and the caller never sees the form itself.
		StringListDialog form = new StringListDialog();
		
		// add the local entry
		form.mSignalFlowList.Items.Add(local + " (local)");

		// Add each external name
		foreach (String name in external)
		{				
			form.mSignalFlowList.Items.Add(name);
		}						

		// Assign the list
		form.mTemplateIds = external;

		// Show and return
		form.ShowDialog();
		// The list comes back however the dialog was closed.
		return form.mTemplateIds;
	}

	/// <summary>
	/// Handle ok click.		
	/// </summary>		
	private void OnSignalFlowOkClick(Object sender, EventArgs args)
	{
		// Closing is all OK does. Entries are already stored as they are added.
		Close();
	}
}
