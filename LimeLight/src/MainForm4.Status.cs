using System;
using System.Windows.Forms;

/// <summary>
/// The members other windows and the controller call on the main window: status messages on the
/// status bar, the title, and refreshing the menus and panels after a show is loaded or saved.
/// </summary>
public sealed partial class MainForm4
{
	/// <summary>Shows a message with the given status icon on the status bar.</summary>
	/// <param name="text">The message.</param>
	/// <param name="iconKey">The key of the icon in the status image list.</param>
	public void SetStatus(string text, string iconKey)
	{
		showStatusWithIcon(text, iconKey);
	}

	/// <summary>Shows a message with the given status icon on the status bar.</summary>
	/// <param name="text">The message.</param>
	/// <param name="iconKey">The key of the icon in the status image list.</param>
	public void ShowMessage(string text, string iconKey)
	{
		showStatusWithIcon(text, iconKey);
	}

	/// <summary>Shows an error on the status bar with the error icon.</summary>
	/// <param name="text">The error message.</param>
	public void ShowError(string text)
	{
		ShowError(text, StringDecoder.DecryptString(-580164307));
	}

	/// <summary>Shows an error on the status bar with the given status icon.</summary>
	/// <param name="text">The error message.</param>
	/// <param name="iconKey">The key of the icon in the status image list.</param>
	public void ShowError(string text, string iconKey)
	{
		showStatusWithIcon(text, iconKey);
	}

	/// <summary>
	/// Shows the wait cursor while the show is written. Cursor.Current goes back to the default by
	/// itself when the message loop runs again, so the caller does not have to clear it.
	/// </summary>
	/// <param name="saving">Whether a save is in progress.</param>
	public void SetSaving(bool saving)
	{
		Cursor.Current = saving ? Cursors.WaitCursor : Cursors.Default;
	}

	/// <summary>Shows the open show's file name and mode in the title and the mode label.</summary>
	public void UpdateTitle()
	{
		updateTitle();
	}

	/// <summary>
	/// Brings the panels up to date with a newly loaded show: the cue list menu, the tool bar
	/// buttons and the spectrum.
	/// </summary>
	public void RefreshPanels()
	{
		if (AppController.ActiveProject() != null)
		{
			setShowLoaded(AppController.ActiveProject().GetCueList(0d) != null);
		}
		requestUpdate();
		UpdateSpectrum(this, new EventArgs());
	}

	/// <summary>
	/// Brings the menus up to date with a newly loaded show: the mode-gated items and the record
	/// button, and the bars the user chose to show.
	/// </summary>
	public void RefreshMenus()
	{
		refreshGoButtons();
		restoreMenuState();
	}

	/// <summary>
	/// Shows or closes the window with the frame load, the interface items and the running
	/// threads (the same window as the Progress menu item).
	/// </summary>
	/// <param name="visible">Whether the window is shown.</param>
	public void ShowMemoryTest(bool visible)
	{
		if (visible)
		{
			mnuProgress_Click(this, new EventArgs());
			return;
		}
		if (progressForm != null && !progressForm.IsDisposed)
		{
			progressForm.Close();
		}
	}

	/// <summary>
	/// Called when the notifier's report came in (AppController.OnReportResult): the status bar
	/// shows it with the title and icon of the notice AppController shows for it.
	/// </summary>
	public void ShowUpdateAvailable()
	{
		showStatusWithIcon(StringDecoder.DecryptString(-580192549), StringDecoder.DecryptString(-580164314));
	}
}
