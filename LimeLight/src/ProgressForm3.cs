using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// A small window that shows the progress of a long job run on the UI thread: a message, a bar
/// and the current step. It shows itself when built; the job reports each step and closes it at
/// the end.
/// </summary>
public sealed class ProgressForm3 : CustomFrameForm
{
	private Label messageLabel;
	private ProgressBar progressBar;
	private Label statusLabel;

	/// <param name="title">The window title.</param>
	/// <param name="message">The text above the bar.</param>
	/// <param name="maximum">The step count that fills the bar.</param>
	public ProgressForm3(string title, string message, int maximum)
	{
		this.InitializeComponent();
		this.Text = title;
		this.messageLabel.Text = message;
		this.progressBar.Maximum = Math.Max(maximum, 0);
		this.Show();
		this.Refresh();
	}

	/// <summary>
	/// Moves the bar to the given step, shows the step's text and repaints at once, since the job
	/// keeps the UI thread busy.
	/// </summary>
	public void ReportProgress(int value, string status)
	{
		this.progressBar.Value = Math.Max(this.progressBar.Minimum, Math.Min(value, this.progressBar.Maximum));
		this.statusLabel.Text = status;
		this.Refresh();
	}

	public void SetMessage(string message)
	{
		this.messageLabel.Text = message;
		this.messageLabel.Refresh();
	}

	/// <summary>Empties the bar and gives it a new step count.</summary>
	public void Reset(int maximum)
	{
		this.progressBar.Value = 0;
		this.progressBar.Maximum = Math.Max(maximum, 0);
		this.progressBar.Refresh();
	}

	private void InitializeComponent()
	{
		this.messageLabel = new Label();
		this.progressBar = new ProgressBar();
		this.statusLabel = new Label();
		this.SuspendLayout();
		// 
		// messageLabel
		// 
		this.messageLabel.AutoSize = false;
		this.messageLabel.Location = new Point(12, 12);
		this.messageLabel.Name = "messageLabel";
		this.messageLabel.Size = new Size(336, 18);
		this.messageLabel.TabIndex = 0;
		// 
		// progressBar
		// 
		this.progressBar.Location = new Point(12, 36);
		this.progressBar.Name = "progressBar";
		this.progressBar.Size = new Size(336, 20);
		this.progressBar.Style = ProgressBarStyle.Continuous;
		this.progressBar.TabIndex = 1;
		// 
		// statusLabel
		// 
		this.statusLabel.AutoSize = false;
		this.statusLabel.Location = new Point(12, 62);
		this.statusLabel.Name = "statusLabel";
		this.statusLabel.Size = new Size(336, 18);
		this.statusLabel.TabIndex = 2;
		// 
		// ProgressForm3
		// 
		this.SetClientSize(new Size(360, 92));
		this.Controls.Add(this.messageLabel);
		this.Controls.Add(this.progressBar);
		this.Controls.Add(this.statusLabel);
		this.SetBorderStyle(FormBorderStyle.FixedDialog);
		this.SetResizable(false);
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.ShowInTaskbar = false;
		this.StartPosition = FormStartPosition.CenterScreen;
		this.Name = "ProgressForm3";
		this.ResumeLayout(false);
	}
}
