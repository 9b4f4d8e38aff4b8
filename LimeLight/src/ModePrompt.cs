using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Asks for the mode of a new show (File > New): one InfoCard for each of the three modes. A click
/// on a card picks its mode. The Outsourced mode counts as having every mode
/// (AppController.LicenseGate.HasMode), so its card can be picked only when the licence gate found
/// a licensed interface that raises it (HasNetworkEntitlement); otherwise it is shown disabled.
/// </summary>
public sealed class ModePrompt : Form
{
	private static readonly AccessLevel2[] Modes = new AccessLevel2[] { AccessLevel2.Dmx, AccessLevel2.Usb, AccessLevel2.Outsourced };

	private AccessLevel2 selectedMode = AccessLevel2.None;
	private ImageToggleButton btnCancel;

	public ModePrompt()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Shows the prompt and returns the picked mode, or AccessLevel2.None when the prompt is
	/// cancelled or closed.
	/// </summary>
	public static AccessLevel2 SelectMode()
	{
		using (ModePrompt prompt = new ModePrompt())
		{
			if (prompt.ShowDialog(FormManager.GetMainWindow()) != DialogResult.OK)
			{
				return AccessLevel2.None;
			}
			return prompt.selectedMode;
		}
	}

	private static bool IsModeAllowed(AccessLevel2 mode)
	{
		if (mode == AccessLevel2.Outsourced)
		{
			return AppController.LicenseGate.HasNetworkEntitlement();
		}
		return true;
	}

	private void OnCardClicked(object sender, EventArgs e)
	{
		selectedMode = (AccessLevel2)((Control)sender).Tag;
		DialogResult = DialogResult.OK;
		Close();
	}

	private void OnCancelClicked(object sender, EventArgs e)
	{
		selectedMode = AccessLevel2.None;
		DialogResult = DialogResult.Cancel;
		Close();
	}

	private void InitializeComponent()
	{
		SuspendLayout();

		int top = 8;
		foreach (AccessLevel2 mode in Modes)
		{
			InfoCard card = new InfoCard(mode);
			card.Location = new Point(8, top);
			card.Tag = mode;
			card.Enabled = IsModeAllowed(mode);
			card.Cursor = Cursors.Hand;
			card.Click += new EventHandler(OnCardClicked);
			Controls.Add(card);
			top += card.Height + 8;
		}

		btnCancel = new ImageToggleButton();
		btnCancel.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
		btnCancel.Size = new Size(107, 30);
		btnCancel.Location = new Point(8 + InfoCard.DefaultSize.Width - btnCancel.Width, top);
		btnCancel.Text = StringDecoder.DecryptString(-580161352);
		btnCancel.AddClickHandler(new EventHandler(OnCancelClicked));
		Controls.Add(btnCancel);

		ClientSize = new Size(InfoCard.DefaultSize.Width + 16, top + btnCancel.Height + 8);
		FormBorderStyle = FormBorderStyle.FixedDialog;
		MaximizeBox = false;
		MinimizeBox = false;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterParent;
		Text = StringDecoder.DecryptString(-580140214);

		ResumeLayout(false);
	}
}
