using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

using Sanford.Multimedia.Midi;

public sealed partial class CommandEditor
{
	private System.ComponentModel.IContainer components;

	private System.Windows.Forms.ComboBox eventTypeCombo;
	private System.Windows.Forms.Label midiEventLabel;
	private System.Windows.Forms.Label data1Label;
	private System.Windows.Forms.NumericUpDown data1Combo;
	private ListNumericUpDown data2Spin;
	private ImageToggleButton pbutton1;
	private System.Windows.Forms.Label data2Label;

	/// <summary> 
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Component Designer generated code

	/// <summary> 
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommandEditor));
		this.eventTypeCombo = new System.Windows.Forms.ComboBox();
		this.data1Label = new System.Windows.Forms.Label();
		this.data2Label = new System.Windows.Forms.Label();
		this.data1Combo = new System.Windows.Forms.NumericUpDown();
		this.data2Spin = new ListNumericUpDown();
		this.pbutton1 = new ImageToggleButton();
		this.midiEventLabel = new System.Windows.Forms.Label();

		((System.ComponentModel.ISupportInitialize)(this.data1Combo)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.data2Spin)).BeginInit();
		this.SuspendLayout();

		// Event Dropbox Options
		this.eventTypeCombo.FormattingEnabled = true;
		this.eventTypeCombo.Location = new System.Drawing.Point(55, 0);
		this.eventTypeCombo.Name = "MIDIEvents";
		this.eventTypeCombo.Size = new System.Drawing.Size(285, 21);
		this.eventTypeCombo.TabIndex = 8;
		this.eventTypeCombo.SelectedIndexChanged += new System.EventHandler(this.eventTypeCombo_SelectedIndexChanged);

		// MIDI event label
		midiEventLabel.AutoSize = true;
		midiEventLabel.Location = new System.Drawing.Point(-3, 3);
		midiEventLabel.Name = "MidiEventLabel";
		midiEventLabel.Size = new System.Drawing.Size(53, 13);
		midiEventLabel.TabIndex = 17;
		midiEventLabel.Text = "Midi Event:";

		// Channel Control
		data1Label.AutoSize = true;
		data1Label.Location = new System.Drawing.Point(151, 30);
		data1Label.Name = "Data1Label";
		data1Label.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		data1Label.Size = new System.Drawing.Size(33, 13);
		data1Label.TabIndex = 13;
		data1Label.Text = "Data1:";

		// Rate or Value Label
		data2Label.AutoSize = true;
		data2Label.Location = new System.Drawing.Point(-3, 30);
		data2Label.Name = "Data2Label";
		data2Label.Size = new System.Drawing.Size(49, 13);
		data2Label.TabIndex = 12;
		data2Label.Text = "NO DATA";

		// Channel Number
		data1Combo.Location = new System.Drawing.Point(55, 27);
		data1Combo.Maximum = 16;
		data1Combo.Minimum = 1;
		data1Combo.Name = "Channel";
		data1Combo.Size = new System.Drawing.Size(53, 20);
		data1Combo.TabIndex = 14;
		data1Combo.Value = 1;

		// Data Value
		data2Spin.Location = new System.Drawing.Point(190, 27);
		data2Spin.Maximum = 127;
		data2Spin.Name = "Data2";
		data2Spin.Size = new System.Drawing.Size(150, 20);
		data2Spin.TabIndex = 16;

		// Device selection
		pbutton1.BackColor = System.Drawing.Color.Transparent;
		pbutton1.SetContentBounds(new System.Drawing.Rectangle(3, 2, 47, 43));
		pbutton1.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject("pbutton1.DownImage"));
		pbutton1.SetFocusOnClick(true);
		pbutton1.ForeColor = System.Drawing.Color.Transparent;
		pbutton1.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
		pbutton1.SetSourceName(string.Empty);
		pbutton1.SetTransparencyKey(System.Drawing.Color.Transparent);
		pbutton1.Location = new System.Drawing.Point(346, 0);
		pbutton1.Name = "trigger_button";
		pbutton1.SetExternalToolTip(null);
		pbutton1.Size = new System.Drawing.Size(53, 47);
		pbutton1.TabIndex = 15;
		pbutton1.Text = "Test";
		pbutton1.AddClickHandler(new System.EventHandler(delegate(object sender, System.EventArgs e)
		{
			pt_pbuttonClick(sender, e);
		}));

		// Nested Channel Control Panel
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.midiEventLabel);
		this.Controls.Add(this.data2Spin);
		this.Controls.Add(pbutton1);
		this.Controls.Add(this.data1Combo);
		this.Controls.Add(this.data1Label);
		this.Controls.Add(this.data2Label);
		this.Controls.Add(this.eventTypeCombo);
		this.Name = "MidiChannelControl";
		this.Size = new System.Drawing.Size(416, 61);
		((System.ComponentModel.ISupportInitialize)(this.data1Combo)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.data2Spin)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	#endregion
}// class CommandEditor
