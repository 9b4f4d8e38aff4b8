using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

/// <summary>
/// The Tools > Diagnostics window: shows the newest log file of the program, read again each time
/// the window is shown.
/// </summary>
public sealed class DiagnosticsForm : CustomFrameForm
{
	private TextBox txtLog;

	public DiagnosticsForm()
	{
		InitializeComponent();
	}

	protected override void OnShown(EventArgs e)
	{
		base.OnShown(e);
		LoadLog();
	}

	private void LoadLog()
	{
		string path = XmlLogger.DiagnosticReport.FindLatestLogPath();
		if (path == null)
		{
			txtLog.Text = string.Empty;
			return;
		}

		// The logger keeps the file open for writing, so it is read with write sharing.
		using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
		using (StreamReader reader = new StreamReader(stream))
		{
			txtLog.Text = reader.ReadToEnd();
		}
	}

	private void InitializeComponent()
	{
		txtLog = new TextBox();
		SuspendLayout();

		txtLog.Dock = DockStyle.Fill;
		txtLog.Multiline = true;
		txtLog.ReadOnly = true;
		txtLog.ScrollBars = ScrollBars.Both;
		txtLog.WordWrap = false;

		Controls.Add(txtLog);
		SetClientSize(new Size(600, 400));
		Text = StringDecoder.DecryptString(-580148711);

		ResumeLayout(false);
	}
}
