/*
 * Lets the user choose how many times demos loop and saves the choice as the user setting "Demo
 * Repeat Count". The constructor loads the stored count, with a default of 3, into the spinner. A
 * stored value of zero or less ticks the infinite box instead. OK saves 0 for infinite, or else
 * the spinner value. Cancel closes without saving.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

/// <summary>
/// Dialog that sets how often demos are looped.
/// </summary>
public sealed class DelayDialog : CustomFrameForm
{
	private System.ComponentModel.Container components = null;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.NumericUpDown repeatTime;
	private System.Windows.Forms.CheckBox checkBox1;
	private System.Windows.Forms.Label label3;
	private System.Windows.Forms.Label label4;
	private ImageToggleButton oK;
	private ImageToggleButton cancel;

	// constructor
	public DelayDialog()
	{
		Icon = ButtonPainter.GetResourceIcon(
			"LimeLight.assets.icon.ico");

		// This must run before the stored value is applied, so the controls exist and the
		// CheckedChanged handler is already attached.
		InitializeComponent();

		// set the repeat count.
		int repeat = SettingsStore.GetInt(
			"Demo Repeat Count", 3, StoreScope.User);

		if(repeat > 0)
		{
			repeatTime.Value = repeat;
		}
		// handle infinite repeat
		else
		{
			// Ticking the box fires checkBox1_CheckedChanged, which disables the spinner; the
			// spinner keeps its designer value of 1.
			checkBox1.Checked = true;
		}
	}

	// Clean up any resources being used.
	protected override void Dispose(bool disposing)
	{
		if(disposing)
		{
			if(components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	#region Windows Form Designer generated code
	private void InitializeComponent()
	{
		this.label1 = new System.Windows.Forms.Label();
		this.label2 = new System.Windows.Forms.Label();
		this.repeatTime = new System.Windows.Forms.NumericUpDown();
		this.checkBox1 = new System.Windows.Forms.CheckBox();
		this.label3 = new System.Windows.Forms.Label();
		this.label4 = new System.Windows.Forms.Label();
		this.oK = new ImageToggleButton();
		this.cancel = new ImageToggleButton();
		((System.ComponentModel.ISupportInitialize)(this.repeatTime)).BeginInit();
		this.SuspendLayout();
		// 
		// label1
		// 
		this.label1.AutoSize = true;
		this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
		this.label1.Location = new System.Drawing.Point(12, 14);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(164, 14);
		this.label1.TabIndex = 0;
		this.label1.Text = "Play Demos In Loop";
		// 
		// label2
		// 
		this.label2.AutoSize = true;
		this.label2.Location = new System.Drawing.Point(12, 56);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(78, 14);
		this.label2.TabIndex = 1;
		this.label2.Text = "Loop Demos:";
		// 
		// repeatTime
		// 
		this.repeatTime.Location = new System.Drawing.Point(105, 53);
		this.repeatTime.Maximum = new System.Decimal(new int[] {
																   10,
																   0,
																   0,
																   0});
		this.repeatTime.Minimum = new System.Decimal(new int[] {
																   1,
																   0,
																   0,
																   0});
		this.repeatTime.Name = "repeatTime";
		this.repeatTime.Size = new System.Drawing.Size(86, 22);
		this.repeatTime.TabIndex = 2;
		this.repeatTime.Value = new System.Decimal(new int[] {
																 1,
																 0,
																 0,
																 0});
		// 
		// checkBox1
		// 
		this.checkBox1.AutoSize = true;
		this.checkBox1.Location = new System.Drawing.Point(15, 93);
		this.checkBox1.Name = "checkBox1";
		this.checkBox1.Size = new System.Drawing.Size(252, 18);
		this.checkBox1.TabIndex = 3;
		this.checkBox1.Text = "Infinite Repeat Until Demo Is Stopped";
		this.checkBox1.UseVisualStyleBackColor = true;
		this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
		// 
		// label3
		// 
		this.label3.AutoSize = true;
		this.label3.Location = new System.Drawing.Point(33, 123);
		this.label3.Name = "label3";
		this.label3.Size = new System.Drawing.Size(286, 42);
		this.label3.TabIndex = 4;
		this.label3.Text = @"This loops the sequence of demos. Be aware that looping demos may be menu and queue intensive. Make sure you aren't going to pick someone new while this demo is playing. ";
		// 
		// label4
		// 
		this.label4.AutoSize = true;
		this.label4.Location = new System.Drawing.Point(197, 56);
		this.label4.Name = "label4";
		this.label4.Size = new System.Drawing.Size(82, 14);
		this.label4.TabIndex = 5;
		this.label4.Text = "( 1 - 10 Times )";
		// 
		// OK
		// 
		this.oK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom 
			| System.Windows.Forms.AnchorStyles.Right)));
		this.oK.BackColor = System.Drawing.Color.Transparent;
		this.oK.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
		this.oK.SetFocusOnClick(true);
		this.oK.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
		this.oK.ForeColor = System.Drawing.Color.Transparent;
		this.oK.SetDisplayStyle(ImageToggleButton.DisplayStyle.Center);
		this.oK.SetSourceName(String.Empty);
		this.oK.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.oK.Location = new System.Drawing.Point(236, 187);
		this.oK.Name = "OK";
		this.oK.SetExternalToolTip(null);
		this.oK.Size = new System.Drawing.Size(98, 38);
		this.oK.TabIndex = 6;
		this.oK.Text = "OK";
		this.oK.AddClickHandler(new System.EventHandler(this.oK_Click));
		// 
		// Cancel
		// 
		this.cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom 
			| System.Windows.Forms.AnchorStyles.Right)));
		this.cancel.BackColor = System.Drawing.Color.Transparent;
		this.cancel.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
		this.cancel.SetFocusOnClick(true);
		this.cancel.ForeColor = System.Drawing.Color.Transparent;
		this.cancel.SetDisplayStyle(ImageToggleButton.DisplayStyle.Center);
		this.cancel.SetSourceName(String.Empty);
		this.cancel.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.cancel.Location = new System.Drawing.Point(132, 187);
		this.cancel.Name = "Cancel";
		this.cancel.SetExternalToolTip(null);
		this.cancel.Size = new System.Drawing.Size(98, 38);
		this.cancel.TabIndex = 7;
		this.cancel.Text = "Cancel";
		this.cancel.AddClickHandler(new System.EventHandler(
		(o, e) =>
		{
            Close();
         }
		));
		// 
		// daoptions
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.SetClientSize(new System.Drawing.Size(346, 237));
		this.Controls.Add(this.cancel);
		this.Controls.Add(this.oK);
		this.Controls.Add(this.label4);
		this.Controls.Add(this.label3);
		this.Controls.Add(this.checkBox1);
		this.Controls.Add(this.repeatTime);
		this.Controls.Add(this.label2);
		this.Controls.Add(this.label1);
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "daoptions";
		this.Text = "LiveDemo Options";
		((System.ComponentModel.ISupportInitialize)(this.repeatTime)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();

	}
	#endregion

	// okay all the settings
	private void oK_Click(object sender, System.EventArgs e)
	{
		// set the repeat count.
		int repeat = checkBox1.Checked ? 0 : (int)repeatTime.Value;

		// 0 is the infinite marker, matching how the constructor reads the value back.
		SettingsStore.StoreSetting(
			"Demo Repeat Count", 
			repeat, StoreScope.User, AccessLevel.Normal
			);

		Close();
	}

	private void checkBox1_CheckedChanged(object sender, System.EventArgs e)
	{
		// The spinner stays disabled while infinite repeat is ticked, because OK ignores its value
		// then.
		repeatTime.Enabled = !checkBox1.Checked;
	}
}
