using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Dialog that edits a fader's fade timing: the fade up and fade down times, the step up and step
/// down times (all in milliseconds), and whether fades and step fades are normalized to the
/// distance they travel. OK writes the values back to the fader; Cancel leaves it unchanged.
/// </summary>
public sealed class TimeRangeDialog : CustomFrameForm
{
	private Fader fader;

	private Label upTimeLabel;
	private Label downTimeLabel;
	private Label upStepTimeLabel;
	private Label downStepTimeLabel;
	private NumericUpDown upTime;
	private NumericUpDown downTime;
	private NumericUpDown upStepTime;
	private NumericUpDown downStepTime;
	private CheckBox normalizeUp;
	private CheckBox normalizeDown;
	private ImageToggleButton okButton;
	private ImageToggleButton cancelButton;

	public TimeRangeDialog()
	{
		this.InitializeComponent();
		SetResizable(false);
	}

	/// <summary>
	/// Shows the fader's current timing and keeps the fader for OK to write to.
	/// </summary>
	public void LoadSettings(Fader fader)
	{
		this.fader = fader;
		this.Text = fader.GetDisplayName();
		upTime.Value = Math.Min(fader.GetUpTime(), (long)upTime.Maximum);
		downTime.Value = Math.Min(fader.GetDownTime(), (long)downTime.Maximum);
		upStepTime.Value = Math.Min(fader.GetUpStepTime(), (long)upStepTime.Maximum);
		downStepTime.Value = Math.Min(fader.GetDownStepTime(), (long)downStepTime.Maximum);
		normalizeUp.Checked = fader.GetNormalizeUp();
		normalizeDown.Checked = fader.GetNormalizeDown();
	}

	private void OnOkClicked(object sender, EventArgs e)
	{
		if (fader != null)
		{
			fader.SetUpTime((long)upTime.Value);
			fader.SetDownTime((long)downTime.Value);
			fader.SetUpStepTime((long)upStepTime.Value);
			fader.SetDownStepTime((long)downStepTime.Value);
			fader.SetNormalizeUp(normalizeUp.Checked);
			fader.SetNormalizeDown(normalizeDown.Checked);
		}
		DialogResult = DialogResult.OK;
		Close();
	}

	private void OnCancelClicked(object sender, EventArgs e)
	{
		DialogResult = DialogResult.Cancel;
		Close();
	}

	private static NumericUpDown CreateTimeBox(int top, int tabIndex)
	{
		NumericUpDown box = new NumericUpDown();
		box.Location = new Point(150, top);
		box.Size = new Size(90, 21);
		box.Minimum = 0;
		box.Maximum = 3600000;
		box.Increment = 100;
		box.TabIndex = tabIndex;
		return box;
	}

	private static Label CreateLabel(string text, int top)
	{
		Label label = new Label();
		label.AutoSize = true;
		label.Location = new Point(12, top + 3);
		label.Text = text;
		return label;
	}

	private void InitializeComponent()
	{
		this.SuspendLayout();
		this.upTimeLabel = CreateLabel("Fade up time (ms)", 12);
		this.upTime = CreateTimeBox(12, 0);
		this.downTimeLabel = CreateLabel("Fade down time (ms)", 40);
		this.downTime = CreateTimeBox(40, 1);
		this.upStepTimeLabel = CreateLabel("Step up time (ms)", 68);
		this.upStepTime = CreateTimeBox(68, 2);
		this.downStepTimeLabel = CreateLabel("Step down time (ms)", 96);
		this.downStepTime = CreateTimeBox(96, 3);
		// 
		// normalizeUp
		// 
		this.normalizeUp = new CheckBox();
		this.normalizeUp.AutoSize = true;
		this.normalizeUp.Location = new Point(12, 126);
		this.normalizeUp.Text = "Normalize fades";
		this.normalizeUp.TabIndex = 4;
		// 
		// normalizeDown
		// 
		this.normalizeDown = new CheckBox();
		this.normalizeDown.AutoSize = true;
		this.normalizeDown.Location = new Point(12, 150);
		this.normalizeDown.Text = "Normalize step fades";
		this.normalizeDown.TabIndex = 5;
		// 
		// okButton
		// 
		this.okButton = new ImageToggleButton();
		this.okButton.Location = new Point(50, 180);
		this.okButton.Size = new Size(90, 32);
		this.okButton.Text = "OK";
		this.okButton.TabIndex = 6;
		this.okButton.AddClickHandler(new EventHandler(this.OnOkClicked));
		// 
		// cancelButton
		// 
		this.cancelButton = new ImageToggleButton();
		this.cancelButton.Location = new Point(150, 180);
		this.cancelButton.Size = new Size(90, 32);
		this.cancelButton.Text = "Cancel";
		this.cancelButton.TabIndex = 7;
		this.cancelButton.AddClickHandler(new EventHandler(this.OnCancelClicked));
		// 
		// TimeRangeDialog
		// 
		SetClientSize(new Size(254, 224));
		this.Controls.Add(this.upTimeLabel);
		this.Controls.Add(this.upTime);
		this.Controls.Add(this.downTimeLabel);
		this.Controls.Add(this.downTime);
		this.Controls.Add(this.upStepTimeLabel);
		this.Controls.Add(this.upStepTime);
		this.Controls.Add(this.downStepTimeLabel);
		this.Controls.Add(this.downStepTime);
		this.Controls.Add(this.normalizeUp);
		this.Controls.Add(this.normalizeDown);
		this.Controls.Add(this.okButton);
		this.Controls.Add(this.cancelButton);
		SetBorderStyle(FormBorderStyle.FixedDialog);
		MaximizeBox = false;
		MinimizeBox = false;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterParent;
		this.Name = "TimeRangeDialog";
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
