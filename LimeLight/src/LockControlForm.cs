using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The Lock Control window (FormHost, __FormTypes.LockControl): one button that locks and unlocks
/// the desk. It writes the lock setting that MainForm4 watches (setLockedMode), and follows the
/// setting when it is changed elsewhere. Its title starts with the text that keeps it visible
/// while the desk is locked.
/// </summary>
public sealed class LockControlForm : CustomFrameForm
{
	private ImageToggleButton btnLock;
	private FilterCallback settingChanged;

	public LockControlForm()
	{
		InitializeComponent();
		settingChanged = new FilterCallback(OnSettingChanged);
		SettingsStore.AddSourceZeroChanged(settingChanged);
		ShowLocked(IsLocked());
	}

	private static bool IsLocked()
	{
		return SettingsStore.GetBool(StringDecoder.DecryptString(-580132188), false, StoreScope.Local);
	}

	private void OnSettingChanged(FilterEventArgs e)
	{
		if (e.Matches(StringDecoder.DecryptString(-580132188)))
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(delegate { ShowLocked(IsLocked()); }));
				return;
			}
			ShowLocked(IsLocked());
		}
	}

	private void ShowLocked(bool locked)
	{
		btnLock.SetActiveState(locked);
		btnLock.Text = locked ? StringDecoder.DecryptString(-580144628) : StringDecoder.DecryptString(-580144616);
	}

	private void OnLockClicked(object sender, EventArgs e)
	{
		SettingsStore.StoreSetting(StringDecoder.DecryptString(-580132188), !IsLocked(), StoreScope.Local, AccessLevel.Normal);
	}

	protected override void OnFormClosed(FormClosedEventArgs e)
	{
		SettingsStore.RemoveSourceZeroChanged(settingChanged);
		base.OnFormClosed(e);
	}

	private void InitializeComponent()
	{
		btnLock = new ImageToggleButton();
		SuspendLayout();

		btnLock.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
		btnLock.SetAccentColor(Color.Red);
		btnLock.Dock = DockStyle.Fill;
		btnLock.Size = new Size(160, 48);
		btnLock.AddClickHandler(new EventHandler(OnLockClicked));

		Controls.Add(btnLock);
		SetClientSize(new Size(160, 48));
		MaximizeBox = false;
		Text = StringDecoder.DecryptString(-580138491);

		ResumeLayout(false);
	}
}
