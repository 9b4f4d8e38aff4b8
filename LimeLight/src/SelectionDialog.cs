/*
 * Shows the active project's channel groups in an owner-drawn combo box, next to a text box for a
 * new name and OK and Cancel buttons that both close the dialog. Each constructor builds the
 * controls before filling the combo, so the combo exists when groups are added. The combo then
 * preselects a group by its id or, given -1, the first group.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System;
using System.Drawing;

public sealed class SelectionDialog : CustomFrameForm
{
	public SelectionDialog()
	{
		InitializeComponent();
		this.Text = StringDecoder.DecryptString(-580131787);
		FillChannelGroups(-1);
	}

	public SelectionDialog(int defaultDSID)
	{
		InitializeComponent();
		FillChannelGroups(defaultDSID);
	}
	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Windows フォーム デザイナで生成されたコード

	/// <summary>
	/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
	/// コード エディタで変更しないでください。
	/// </summary>
	private void InitializeComponent()
	{
		ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectionDialog));
		this.groupCombo = new OwnerDrawComboBox();
		this.groupLabel = new System.Windows.Forms.Label();
		this.newNameBox = new InlineTextBox();
		this.newNameLabel = new System.Windows.Forms.Label();
		this.okButton = new ImageToggleButton();
		this.cancelButton = new ImageToggleButton();
		this.SuspendLayout();
		// 
		// groupCombo
		// 
		this.groupCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
		this.groupCombo.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(127)), ((System.Byte)(127)), ((System.Byte)(127)));
		this.groupCombo.FormattingEnabled = true;
		this.groupCombo.Location = new System.Drawing.Point(12, 25);
		this.groupCombo.Name = StringDecoder.DecryptString(-580129817);
		this.groupCombo.Size = new System.Drawing.Size(231, 23);
		this.groupCombo.TabIndex = 0;
		// 
		// groupLabel
		// 
		this.groupLabel.AutoSize = true;
		this.groupLabel.Location = new System.Drawing.Point(12, 5);
		this.groupLabel.Name = StringDecoder.DecryptString(-580161032);
		this.groupLabel.Size = new System.Drawing.Size(80, 14);
		this.groupLabel.TabIndex = 1;
		this.groupLabel.Text = StringDecoder.DecryptString(-580129814);
		// 
		// newNameBox
		// 
		this.newNameBox.BackColor = System.Drawing.Color.Transparent;
		this.newNameBox.SetContentBounds(new System.Drawing.Rectangle(3, 2, 226, 19));
		this.newNameBox.SetFocusHighlight(true);
		this.newNameBox.ForeColor = System.Drawing.Color.Transparent;
		this.newNameBox.SetSourceName("");
		this.newNameBox.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.newNameBox.Location = new System.Drawing.Point(11, 88);
		this.newNameBox.Name = StringDecoder.DecryptString(-580163767);
		this.newNameBox.SetExternalToolTip(null);
		this.newNameBox.Size = new System.Drawing.Size(232, 23);
		this.newNameBox.TabIndex = 2;
		// 
		// newNameLabel
		// 
		this.newNameLabel.AutoSize = true;
		this.newNameLabel.Location = new System.Drawing.Point(12, 62);
		this.newNameLabel.Name = StringDecoder.DecryptString(-580161118);
		this.newNameLabel.Size = new System.Drawing.Size(138, 14);
		this.newNameLabel.TabIndex = 3;
		this.newNameLabel.Text = StringDecoder.DecryptString(-580129913);
		// 
		// okButton
		// 
		this.okButton.BackColor = System.Drawing.Color.Transparent;
		this.okButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 75, 22));
		this.okButton.SetFocusOnClick(true);
		this.okButton.ForeColor = System.Drawing.Color.Transparent;
		this.okButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.okButton.SetSourceName("");
		this.okButton.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.okButton.Location = new System.Drawing.Point(11, 127);
		this.okButton.Name = StringDecoder.DecryptString(-580173513);
		this.okButton.SetExternalToolTip(null);
		this.okButton.Size = new System.Drawing.Size(81, 26);
		this.okButton.TabIndex = 4;
		this.okButton.Text = StringDecoder.DecryptString(-580183620);
		this.okButton.AddClickHandler(new System.EventHandler(this.OnOkClick));
		// 
		// cancelButton
		// 
		this.cancelButton.BackColor = System.Drawing.Color.Transparent;
		this.cancelButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 67, 22));
		this.cancelButton.SetFocusOnClick(true);
		this.cancelButton.ForeColor = System.Drawing.Color.Transparent;
		this.cancelButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.cancelButton.SetSourceName("");
		this.cancelButton.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.cancelButton.Location = new System.Drawing.Point(170, 127);
		this.cancelButton.Name = StringDecoder.DecryptString(-580161368);
		this.cancelButton.SetExternalToolTip(null);
		this.cancelButton.Size = new System.Drawing.Size(73, 26);
		this.cancelButton.TabIndex = 5;
		this.cancelButton.Text = StringDecoder.DecryptString(-580170837);
		this.cancelButton.AddClickHandler(new System.EventHandler(delegate(object sender, EventArgs e)
			{
				this.Close();
			}));
		// 
		// SelectionDialog
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(7f, 14f);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.SetClientSize(new System.Drawing.Size(304, 168));
		this.Controls.Add(this.cancelButton);
		this.Controls.Add(this.okButton);
		this.Controls.Add(this.newNameLabel);
		this.Controls.Add(this.newNameBox);
		this.Controls.Add(this.groupLabel);
		this.Controls.Add(this.groupCombo);
		this.Name = StringDecoder.DecryptString(-580129895);
		this.Text = StringDecoder.DecryptString(-580129869);
		this.ResumeLayout(false);
		this.PerformLayout();
	}
	#endregion
	#region Other methods

	/// <summary>
	/// Selects the group whose id matches; with -1 the first group is selected when any exist.
	/// </summary>
	private void FillChannelGroups(int defaultDSID)
	{
		groupCombo.BeginUpdate();
		groupCombo.Items.Clear();

		int i = 0;
		foreach (ChannelGroup ds in AppController.ActiveProject().GetSlotSettingsList())
		{
			groupCombo.Items.Add(ds);
			if (ds.channelId == defaultDSID)
			{
				// If several groups share the requested id, the last one is selected, because each
				// match overwrites SelectedIndex.
				groupCombo.SelectedIndex = i;
			}
			i++;
		}
		groupCombo.EndUpdate();

		// This runs after the loop, so with -1 the first item is selected even if a group in the
		// loop matched id -1.
		if (defaultDSID == -1 && groupCombo.Items.Count > 0)
		{
			groupCombo.SelectedIndex = 0;
		}
	}

	private void OnOkClick(object sender, EventArgs e)
	{
		if (newNameBox.Text.Length > 0)
		{
			string tmp = newNameBox.Text;
		}
		else
		{
			_ = ((ChannelGroup)groupCombo.SelectedItem)?.channelName;
		}
		Close();
	}
	#endregion

	#region Fields

	private System.ComponentModel.IContainer components;
	private OwnerDrawComboBox groupCombo;
	private System.Windows.Forms.Label groupLabel;
	private InlineTextBox newNameBox;
	private System.Windows.Forms.Label newNameLabel;
	private ImageToggleButton okButton;
	private ImageToggleButton cancelButton;

	#endregion
}
