using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Opened from the start-up notice (MainForm4.showNotification) by its button that needs the
/// network: sends the report through AppController's notifier. The notifier's result comes back
/// through AppController.OnReportResult, which tells the user and, on success, the main window.
/// </summary>
public sealed class ExportDialog : CustomFrameForm
{
	private ImageToggleButton btnSend;
	private ImageToggleButton btnCancel;

	public ExportDialog()
	{
		InitializeComponent();
	}

	private void OnSendClicked(object sender, EventArgs e)
	{
		AppController.InitializeNotifier();
		AppController.Notifier.Regenerate();
		Close();
	}

	private void OnCancelClicked(object sender, EventArgs e)
	{
		Close();
	}

	private void InitializeComponent()
	{
		btnSend = new ImageToggleButton();
		btnCancel = new ImageToggleButton();
		SuspendLayout();

		btnSend.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
		btnSend.Location = new Point(8, 8);
		btnSend.Size = new Size(107, 30);
		btnSend.Text = StringDecoder.DecryptString(-580161441);
		btnSend.AddClickHandler(new EventHandler(OnSendClicked));

		btnCancel.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
		btnCancel.Location = new Point(123, 8);
		btnCancel.Size = new Size(107, 30);
		btnCancel.Text = StringDecoder.DecryptString(-580161352);
		btnCancel.AddClickHandler(new EventHandler(OnCancelClicked));

		Controls.Add(btnSend);
		Controls.Add(btnCancel);
		SetClientSize(new Size(238, 46));
		MaximizeBox = false;
		MinimizeBox = false;
		Text = StringDecoder.DecryptString(-580138276);

		ResumeLayout(false);
	}
}
