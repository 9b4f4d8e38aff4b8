using System.Windows.Forms;

/// <summary>
/// Borderless top-most popup window for a drop-down list. It is not shown in the task bar, is
/// placed by its owner, and sees the keys typed in it before its controls do, so the owner can
/// route them.
/// </summary>
public class DropDownForm : Form
{
	public DropDownForm()
	{
		FormBorderStyle = FormBorderStyle.None;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.Manual;
		TopMost = true;
		KeyPreview = true;
	}
}
