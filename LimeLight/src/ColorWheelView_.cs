/*
 * Two modal dialogs built on CustomFrameForm. InputDialog hosts a PickerControl that edits a name
 * and a code; the control's accepted and cancelled handlers set DialogResult and close the form.
 * FixtureBrowserDialog lists the cache entries that share one key as checkable root nodes, each
 * tagged with its ClipInfo. When OK is pressed, it hands back the tags of the checked nodes.
 * ShowFixtureDialog calls SetFixtureName before showing the form, because that call is what fills
 * the tree.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using LimeLight.FixtureWriter;

public sealed class InputDialog : CustomFrameForm
{

	// Required designer variable.
	private System.ComponentModel.IContainer components = null;
	/// <summary>
	/// This is the only child control, docked to fill the form; its name and code text accessors
	/// carry the data in and out.
	/// </summary>
	private PickerControl colorMatching;

	public InputDialog()
	{
		InitializeComponent();
	}
	/// <summary>
	/// The edited texts are written back to name and code whatever the dialog result is, so callers
	/// must check the returned result before using them.
	/// </summary>
	public static DialogResult ShowInputDialog(ref string name, ref string code)
	{
		InputDialog theBox = new InputDialog();
		theBox.colorMatching.SetNameText(name);
		theBox.colorMatching.SetCodeText(code);

		// This blocks until one of the picker handlers set in InitializeComponent sets
		// DialogResult and closes the form, or until the window is closed some other way.
		DialogResult theResult = theBox.ShowDialog();

		name = theBox.colorMatching.GetNameText();
		code = theBox.colorMatching.GetCodeText();

		return theResult;
	}
	protected override void Dispose(bool disposing)
	{
		if(disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Windows Form Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		this.colorMatching = new PickerControl();
		this.SuspendLayout();
		this.colorMatching.SetNameText(string.Empty);
		this.colorMatching.Dock = System.Windows.Forms.DockStyle.Fill;
		this.colorMatching.SetCodeText(string.Empty);
		this.colorMatching.Location = new System.Drawing.Point(0, 0);
		this.colorMatching.Name = "colorMatching";
		this.colorMatching.Size = new System.Drawing.Size(534, 465);
		this.colorMatching.TabIndex = 0;
		this.colorMatching.Text = "colorMatching";
		this.colorMatching.AddCancelledHandler(new EventHandler((object sender, EventArgs e) => {
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Close(); }));
		this.colorMatching.AddAcceptedHandler(new EventHandler((object sender, EventArgs e) => {
			DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close(); }));
		this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.SetClientSize(new System.Drawing.Size(534, 465));
		this.Controls.Add(this.colorMatching);
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "ColorErrBoxW";
		this.ShowInTaskbar = false;
		this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
		this.Text = "Color Matching Tool";
		this.Shown += new System.EventHandler(this.colorMatching_Shown);
		this.FormClosing += new System.Windows.Forms.FormClosingEventHandler((object sender, System.Windows.Forms.FormClosingEventArgs e) => {
			this.colorMatching.SaveState();
		});
		this.ResumeLayout(false);
	}
	#endregion

	/// <summary>
	/// State is restored once the dialog is shown and saved again in FormClosing, so every close
	/// path persists it.
	/// </summary>
	private void colorMatching_Shown(object sender, System.EventArgs e)
	{
		this.colorMatching.RestoreState();
	}

}

public sealed class FixtureBrowserDialog : CustomFrameForm
{
	/// <summary>
	/// Stays null until bFinish_Click runs; it then holds the ClipInfo tags of the checked nodes,
	/// in tree order.
	/// </summary>
	private ArrayList drawList;

	private CheckableTreeView tvAvailAttr;
	private ImageToggleButton bCheckAll;
	private ImageToggleButton bCancel;
	private ImageToggleButton bOk;
	private System.Windows.Forms.Label lWarning;

	/// <summary>
	/// The key compared against each ClipInfo.key; it is empty until SetFixtureName is called.
	/// </summary>
	private string attrName = string.Empty;

	public FixtureBrowserDialog(AttributesPanel parent)
	{
		InitializeComponent();

		// The window icon is built from the parent's FormIcons entry for that image key, through a
		// copied bitmap and its HICON handle.
		System.Drawing.Bitmap b = 
			new System.Drawing.Bitmap(parent.FormIcons.Images["AttributeMerge.bmp"]);
		this.Icon = Icon.FromHandle(b.GetHicon());
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}
	
	#region Windows Designer generated code
	private System.ComponentModel.IContainer components;

	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = 
			new System.ComponentModel.ComponentResourceManager(typeof(FixtureBrowserDialog));
		this.tvAvailAttr = new CheckableTreeView();
		this.lWarning = new System.Windows.Forms.Label();
		this.bCheckAll = new ImageToggleButton();
		this.bCancel = new ImageToggleButton();
		this.bOk = new ImageToggleButton();
		this.SuspendLayout();
		// 
		// tvAvailAttr
		// 
		this.tvAvailAttr.BackColor = System.Drawing.Color.White;
		this.tvAvailAttr.SetCheckBoxes(true);
		this.tvAvailAttr.ForeColor = System.Drawing.Color.Black;
		this.tvAvailAttr.Location = new System.Drawing.Point(12, 103);
		this.tvAvailAttr.Name = "tvAvailAttr";
		this.tvAvailAttr.SetSelectionColor(System.Drawing.Color.FromArgb(((System.Byte)(40)), ((System.Byte)(79)), ((System.Byte)(63))));
		this.tvAvailAttr.ShowLines = false;
		this.tvAvailAttr.ShowRootLines = false;
		this.tvAvailAttr.Size = new System.Drawing.Size(359, 243);
		this.tvAvailAttr.TabIndex = 0;
		// 
		// lWarning
		// 
		this.lWarning.Location = new System.Drawing.Point(9, 9);
		this.lWarning.Name = "lWarning";
		this.lWarning.Size = new System.Drawing.Size(359, 91);
		this.lWarning.TabIndex = 1;
		this.lWarning.Text = resources.GetString("lWarning.Text");
		// 
		// bCheckAll
		// 
		this.bCheckAll.BackColor = System.Drawing.Color.Transparent;
		this.bCheckAll.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
		this.bCheckAll.SetFocusOnClick(true);
		this.bCheckAll.ForeColor = System.Drawing.Color.Transparent;
		this.bCheckAll.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.bCheckAll.SetSourceName("");
		this.bCheckAll.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.bCheckAll.Location = new System.Drawing.Point(12, 352);
		this.bCheckAll.Name = "bOk";
		this.bCheckAll.SetExternalToolTip(null);
		this.bCheckAll.Size = new System.Drawing.Size(98, 38);
		this.bCheckAll.TabIndex = 2;
		this.bCheckAll.Text = "Check All";
		this.bCheckAll.AddClickHandler(new EventHandler((object sender, EventArgs e) => { ItemsChecked(true); }));

		// 
		// bCancel
		// 
		this.bCancel.BackColor = System.Drawing.Color.Transparent;
		this.bCancel.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
		this.bCancel.SetFocusOnClick(true);
		this.bCancel.ForeColor = System.Drawing.Color.Transparent;
		this.bCancel.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.bCancel.SetSourceName("");
		this.bCancel.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.bCancel.Location = new System.Drawing.Point(116, 352);
		this.bCancel.Name = "bCancel";
		this.bCancel.SetExternalToolTip(null);
		this.bCancel.Size = new System.Drawing.Size(98, 38);
		this.bCancel.TabIndex = 3;
		this.bCancel.Text = "Clear All";
		this.bCancel.AddClickHandler(new EventHandler((object sender, EventArgs e) => { ItemsChecked(false); }));

		// 
		// bOk
		// 
		this.bOk.BackColor = System.Drawing.Color.Transparent;
		this.bOk.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
		this.bOk.SetFocusOnClick(true);
		this.bOk.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
		this.bOk.ForeColor = System.Drawing.Color.Transparent;
		this.bOk.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.bOk.SetSourceName("");
		this.bOk.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.bOk.Location = new System.Drawing.Point(273, 352);
		this.bOk.Name = "bOk";
		this.bOk.SetExternalToolTip(null);
		this.bOk.Size = new System.Drawing.Size(98, 38);
		this.bOk.TabIndex = 4;
		this.bOk.Text = "OK";
		this.bOk.AddClickHandler(new System.EventHandler(bFinish_Click));

		// 
		// FixtureBrowserDialog
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.SetClientSize(new System.Drawing.Size(387, 396));
		this.Controls.Add(this.bOk);
		this.Controls.Add(this.bCancel);
		this.Controls.Add(this.bCheckAll);
		this.Controls.Add(this.lWarning);
		this.Controls.Add(this.tvAvailAttr);
		this.SetBorderStyle(System.Windows.Forms.FormBorderStyle.FixedToolWindow);
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "ReferenceBox";
		this.ShowInTaskbar = false;
		this.Text = "Attribute";
		this.ResumeLayout(false);

	}
	#endregion

	/// <summary>
	/// Each call appends the nodes for the key to the tree without clearing it first.
	/// </summary>
	public void SetFixtureName(string attrName)
	{
		this.attrName = attrName;
		LoadAttr();
	}

	public string GetFixtureName()
	{
		return this.attrName;
	}

	/// <summary>
	/// Attributes for a key must sit as one contiguous run starting at FindStart. The loop stops at
	/// the first entry with a different key. When the key is not found, the form closes with
	/// DialogResult.None before it is ever shown.
	/// </summary>
	private void LoadAttr()
	{
		int loadStartIdx = AppController.Cache.IndexOfEntry(attrName);

		if (loadStartIdx < 0)
		{
			this.DialogResult = DialogResult.None;
			this.Close();
			return;
		}

		string mergeTypeName = AppController.Cache.GetEntryName(attrName);
		this.Text = "Change Attribute Reference to :" + mergeTypeName;

		// Example: for entry keys [A, B, B, C] and key B with a start of 1, nodes are added for
		// indexes 1 and 2, and the loop stops at 3.
		for (int i = loadStartIdx; i < AppController.Cache.GetEntries().Count; i++)
		{
			ClipInfo a = 
				(ClipInfo)AppController.Cache.GetEntries()[i];
			if (a.key != attrName)
				break;

			// The category text gives the image key used for both the normal and selected node
			// image; sortOrder serves as both the node key and its text.
			string typeImage = ShowDocument.ParseTypeTag(a.category);
			System.Windows.Forms.TreeNode treeNode =  
				this.tvAvailAttr.Nodes.Add(a.sortOrder, a.sortOrder, typeImage, typeImage);
			// The Tag is what bFinish_Click collects and what callers receive.
			treeNode.Tag = a;
		}
	}

	/// <summary>
	/// If LoadAttr has already closed the form, ShowDialog is skipped and the result stays None.
	/// The list is null unless OK was pressed, because drawList is only filled in bFinish_Click.
	/// </summary>
	public static DialogResult ShowFixtureDialog(String attrName, AttributesPanel parent, out ArrayList list)
	{
		FixtureBrowserDialog b = new FixtureBrowserDialog(parent);
		b.SetFixtureName(attrName);
		
		DialogResult rslt = DialogResult.None;

		if (!b.IsDisposed)
			rslt = b.ShowDialog();

		list = b.GetSelectedItems();

		return rslt;
	}

	/// <summary>
	/// Only top-level nodes are touched, since LoadAttr adds only root nodes.
	/// </summary>
	private void ItemsChecked(bool bCh)
	{
		foreach (TreeNode tNode in this.tvAvailAttr.Nodes)
		{
			tNode.Checked = bCh;
		}
	}

	private void bFinish_Click(object sender, System.EventArgs e)
	{
		// A new list is built on each press, so a checked set of zero gives an empty list, not
		// null.
		this.drawList = new ArrayList();
		foreach (TreeNode a in this.tvAvailAttr.Nodes)
		{
			if (a.Checked)
				this.drawList.Add(a.Tag);
		}
		DialogResult = DialogResult.OK;
		this.Close();
	}

	public ArrayList GetSelectedItems()
	{
		return this.drawList;
	}
}
