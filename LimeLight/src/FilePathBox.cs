/*
 * Composite path picker: a text box with a browse button docked to its right, exposing the path
 * through GetPath/SetPath and a change event. Every text change, whether typed, set in code or
 * picked in a dialog, is copied into the file dialog's FileName and then passed to registered
 * handlers. Browsing opens the folder dialog when FolderMode is set, and otherwise the file dialog
 * with the current filter.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;

public sealed class FilePathBox : UserControl
{
	public bool FolderMode;

	private EventHandler filePathChanged;

	private IContainer components;

	private OpenFileDialog openFileDialog;

	private ImageToggleButton browseButton;

	private FolderBrowserDialog folderDialog;

	private TextBox pathText;

	public FilePathBox()
	{
		this.InitializeComponent();
		this.pathText.TextChanged += delegate(object source, EventArgs e)
		{
			this.openFileDialog.FileName = this.pathText.Text;
			if (this.filePathChanged != null)
			{
				this.filePathChanged(this, e);
			}
		};
	}

	/// <summary>
	/// Keeps the text box filling the width the docked button leaves. At the designer size this is
	/// 255 − 35 = 220.
	/// </summary>
	protected override void OnResize(EventArgs e)
	{
		this.pathText.Width = base.Width - this.browseButton.Width;
		base.OnResize(e);
	}

	private void browseButton_Click(object sender, EventArgs e)
	{
		if (this.FolderMode)
		{
			// The folder dialog is preselected only when the typed path is an existing directory.
			if (Directory.Exists(this.pathText.Text))
			{
				this.folderDialog.SelectedPath = this.pathText.Text;
			}
			if (this.folderDialog.ShowDialog() == DialogResult.OK)
			{
				this.pathText.Text = this.folderDialog.SelectedPath;
			}
			return;
		}
		// FormatPath clears a FileName that names no existing file, so the dialog opens with an
		// empty entry instead of a stale one.
		this.openFileDialog.FileName = this.FormatPath(this.openFileDialog.FileName);
		if (this.openFileDialog.ShowDialog() == DialogResult.OK)
		{
			this.pathText.Text = this.openFileDialog.FileName;
		}
	}

	private string FormatPath(string path)
	{
		if (!File.Exists(path))
		{
			return string.Empty;
		}
		return path;
	}

	public string GetFilter()
	{
		return this.openFileDialog.Filter;
	}

	public void SetFilter(string filter)
	{
		this.openFileDialog.Filter = filter;
	}

	public string GetPath()
	{
		return this.pathText.Text;
	}

	public void SetPath(string path)
	{
		this.pathText.Text = path;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddFilePathChangedHandler(EventHandler handler)
	{
		this.filePathChanged += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveFilePathChangedHandler(EventHandler handler)
	{
		this.filePathChanged -= handler;
	}

	/// <summary>
	/// Ties the control's height to the text box, so the whole control stays one text line tall.
	/// </summary>
	private void FileBrowser_Resize(object sender, EventArgs e)
	{
		base.Height = this.pathText.Height;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// The button sits at x 220 and is 35 wide, and the text box is 220 wide, which together fill
	/// the 255-wide control.
	/// </summary>
	private void InitializeComponent()
	{
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(FilePathBox));
		this.openFileDialog = new OpenFileDialog();
		this.browseButton = new ImageToggleButton();
		this.folderDialog = new FolderBrowserDialog();
		this.pathText = new TextBox();
		base.SuspendLayout();
		this.openFileDialog.FileName = StringDecoder.DecryptString(-580135201);
		this.browseButton.BackColor = Color.Transparent;
		this.browseButton.SetContentBounds(new Rectangle(3, 2, 29, 16));
		this.browseButton.Dock = DockStyle.Right;
		this.browseButton.SetFocusOnClick(true);
		this.browseButton.ForeColor = Color.Transparent;
		this.browseButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Centered);
		this.browseButton.SetSourceName(string.Empty);
		this.browseButton.SetTransparencyKey(Color.Transparent);
		this.browseButton.Location = new Point(220, 0);
		this.browseButton.Name = StringDecoder.DecryptString(-580239003);
		this.browseButton.SetExternalToolTip(null);
		this.browseButton.Size = new Size(35, 20);
		this.browseButton.TabIndex = 4;
		this.browseButton.Text = StringDecoder.DecryptString(-580157940);
		this.browseButton.AddClickHandler(this.browseButton_Click);
		this.folderDialog.RootFolder = Environment.SpecialFolder.MyComputer;
		this.pathText.Location = new Point(0, 0);
		this.pathText.Name = StringDecoder.DecryptString(-580238988);
		this.pathText.Size = new Size(220, 20);
		this.pathText.TabIndex = 5;
		this.pathText.Resize += this.FileBrowser_Resize;
		base.AutoScaleDimensions = new SizeF(6f, 13f);
		base.AutoScaleMode = AutoScaleMode.Font;
		base.Controls.Add(this.pathText);
		base.Controls.Add(this.browseButton);
		base.Name = StringDecoder.DecryptString(-580239097);
		base.Size = new Size(255, 20);
		base.ResumeLayout(false);
		base.PerformLayout();
	}
}
