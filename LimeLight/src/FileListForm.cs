/*
 * Shows the project files in a list box under a toolbar with an import button and a delete button.
 * The list is filled from AppController after the project files are loaded. Import opens an
 * ExportForm and refills the list when that form closes. Delete asks for confirmation in a warning
 * dialog, removes the selected item's file from disk, and then removes the item from the list.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using System.ComponentModel;

/// <summary>
/// Lists project files and lets the user import more or delete the selected one from disk.
/// </summary>
public sealed class FileListForm : CustomFrameForm
{
	private System.ComponentModel.IContainer components;
	private ListBox listCues;
	private FlowLayoutPanel fltPanelCue;
	private ImageToggleButton _btnImport;
	private ImageToggleButton _btnDelete;

	public FileListForm()
	{
		InitializeComponent();

		// Set images in form
		_btnImport.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580159826)));
		_btnDelete.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580165178)));
		_btnDelete.SetImageLayout(ImageLabel.ImageLayout2.Zoom);

		AppController.LoadProjectFiles();
		Initialize_cueList();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileListForm));
		listCues = new System.Windows.Forms.ListBox();
		fltPanelCue = new System.Windows.Forms.FlowLayoutPanel();
		_btnImport = new ImageToggleButton();
		_btnDelete = new ImageToggleButton();
		fltPanelCue.SuspendLayout();
		SuspendLayout();
		// 
		// listCues
		// 
		listCues.Dock = System.Windows.Forms.DockStyle.Fill;
		listCues.FormattingEnabled = true;
		listCues.IntegralHeight = false;
		listCues.ItemHeight = 14;
		listCues.Location = new System.Drawing.Point(0, 32);
		listCues.Name = "listCues";
		listCues.Size = new System.Drawing.Size(332, 239);
		listCues.TabIndex = 38;
		// 
		// fltPanelCue
		// 
		fltPanelCue.Controls.Add(_btnImport);
		fltPanelCue.Controls.Add(_btnDelete);
		fltPanelCue.Dock = System.Windows.Forms.DockStyle.Top;
		fltPanelCue.Location = new System.Drawing.Point(0, 0);
		fltPanelCue.Name = "fltPanelCue";
		fltPanelCue.Size = new System.Drawing.Size(332, 32);
		fltPanelCue.TabIndex = 40;
		// 
		// _btnImport
		// 
		_btnImport.BackColor = System.Drawing.Color.Transparent;
		_btnImport.SetContentBounds(new System.Drawing.Rectangle(3, 2, 121, 26));
		_btnImport.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject(StringDecoder.DecryptString(-580190159)));
		_btnImport.SetFocusOnClick(true);
		_btnImport.ForeColor = System.Drawing.Color.Transparent;
		_btnImport.SetDisplayStyle(ImageToggleButton.DisplayStyle.Horizontal);
		_btnImport.SetSourceName(string.Empty);
		_btnImport.SetTransparencyKey(System.Drawing.Color.Transparent);
		_btnImport.Location = new System.Drawing.Point(0, 1);
		_btnImport.Margin = new System.Windows.Forms.Padding(0, 1, 1, 1);
		_btnImport.Name = "_btnImport";
		_btnImport.SetExternalToolTip(null);
		_btnImport.Size = new System.Drawing.Size(127, 30);
		_btnImport.TabIndex = 10;
		_btnImport.Text = "匯入播放伺服器";
		_btnImport.AddClickHandler(new System.EventHandler(_btnImport_Click));
		// 
		// _btnDelete
		// 
		_btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		_btnDelete.BackColor = System.Drawing.Color.Transparent;
		_btnDelete.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
		_btnDelete.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject(StringDecoder.DecryptString(-580188281)));
		_btnDelete.SetFocusOnClick(true);
		_btnDelete.ForeColor = System.Drawing.Color.Transparent;
		_btnDelete.SetDisplayStyle(ImageToggleButton.DisplayStyle.Horizontal);
		_btnDelete.SetSourceName(string.Empty);
		_btnDelete.SetTransparencyKey(System.Drawing.Color.Transparent);
		_btnDelete.Location = new System.Drawing.Point(128, 1);
		_btnDelete.Margin = new System.Windows.Forms.Padding(0, 1, 6, 1);
		_btnDelete.Name = "_btnDelete";
		_btnDelete.SetExternalToolTip(null);
		_btnDelete.Size = new System.Drawing.Size(30, 30);
		_btnDelete.TabIndex = 7;
		_btnDelete.Text = StringDecoder.DecryptString(-580160441);
		_btnDelete.AddClickHandler(new System.EventHandler(_btnDelete_Click));
		// 
		// fmCues
		// 
		AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
		AutoScaleMode = AutoScaleMode.Font;
		SetClientSize(new System.Drawing.Size(332, 271));
		Controls.Add(listCues);
		Controls.Add(fltPanelCue);
		Name = "fmCues";
		StartPosition = FormStartPosition.CenterScreen;
		SetRestoredSize(new Size(336, 295));
		Text = "播放清單";
		fltPanelCue.ResumeLayout(false);
		ResumeLayout(false);
	}

	private void Initialize_cueList()
	{
		// The files are reloaded before listing so the list matches what is on disk after an
		// import.
		AppController.LoadProjectFiles();
		listCues.Items.Clear();
		// Items are whatever objects GetProjectFiles returns, and the list shows their ToString
		// text. Delete only acts on items that are PathListItem.
		listCues.Items.AddRange(AppController.GetProjectFiles().ToArray());
	}

	void _btnImport_Click(object sender, System.EventArgs e)
	{
		Form dlgBookmarks = new ExportForm();
		// The import form is attached to this form's parent form. Because it is opened with Show,
		// it does not block this list.
		dlgBookmarks.MdiParent = GetParentForm();

		// The handler is attached before Show, so the list is refilled after every close of the
		// import form, whether or not anything was imported.
		dlgBookmarks.FormClosed +=
			delegate(object aSender, FormClosedEventArgs aE)
		{
			Initialize_cueList();
		};

		dlgBookmarks.Show();
	}

	void _btnDelete_Click(object sender, System.EventArgs e)
	{
		PathListItem objCueFile = listCues.SelectedItem as PathListItem;
		// The name is taken before the type check only for the confirmation text. Items that are
		// not path items are ignored.
		string strGroupName = (listCues.SelectedItem == null) ? string.Empty : listCues.SelectedItem.ToString();

		if (objCueFile == null)
		{
			return;
		}

		if (MessageDialog.ShowMessage(StringDecoder.DecryptString(-580228570) + strGroupName + StringDecoder.DecryptString(-580228654),
			StringDecoder.DecryptString(-580228647),
			StringDecoder.DecryptString(-580158109),
			StringDecoder.DecryptString(-580158103),
			string.Empty,
			MessageDialog.IconKind.Warning) == MessageDialog.MessageResult.Button2)
		{
			// The file is deleted from disk only when the second button of the warning dialog is
			// chosen.
			File.Delete(objCueFile.filePath);
			// Removing the item directly keeps the list in step with the deletion without
			// reloading the project files.
			listCues.Items.Remove(objCueFile);
		}

		// Trigger UI refresh sequence

		AppController.RefreshDevices();
	}
}
