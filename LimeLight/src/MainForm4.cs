/*
 * Acts as the application's MDI main window. It builds the menus, the toolbar buttons and the
 * status strip, restores the stored window size and bar visibility, loads the active show, and
 * subscribes to the show's change and processed events so button states and the spectrum bar
 * follow the programmer and preview states. Status messages go through showStatusMessage, which
 * marshals to the UI thread and reverts to a help hint after five seconds. WndProc answers custom
 * window messages that read or set channel modes and levels through UniverseControl. Most actions
 * read or change the shared AppController.Show and AppController.ActiveProject(); on close the
 * form stores its geometry, auto-saves and closes the project.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Drawing;
using System.Net.NetworkInformation;
using LimeLight;
using LimeLight.GUI;
using LimeLight.LLDataStructure;

public sealed partial class MainForm4 : CustomFrameForm
{
	#region Locals
	/// <summary>
	/// Custom window message ids handled in WndProc; the set messages pack channel and value into
	/// LParam, and the get messages return the value in Message.Result.
	/// </summary>
	private const int WM_SET_CHANNEL_MODE = 0x450;
	private const int WM_GET_CHANNEL_MODE = 0x451;
	private const int WM_SET_CHANNEL_LEVEL = 0x452;
	private const int WM_GET_CHANNEL_LEVEL = 0x453;
	private const int WM_SET_CHANNEL_LEVELS = 0x454;

	/// <summary>
	/// One ToolTip shared by every toolbar button that addButton and addButtonWithOptions create on
	/// pnlButtons.
	/// </summary>
	private System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();
	/// <summary>
	/// Set from the constructor argument; MainForm_Shown reads it to open the fixtures window and
	/// ask about the fixture manager once a project is active.
	/// </summary>
	private bool m_bOpenFixtures;
	private bool m_bShutdown;
	/// <summary>
	/// Set in the constructor only in safe mode; OnShown shows the notification once and clears it.
	/// </summary>
	private bool m_bShowNotice;
	private ImageToggleButton btnPauseTasks;
	private ImageToggleButton btnClear;
	private ImageToggleButton btnRecord;
	private ImageToggleButton btnRelease;
	private ImageToggleButton btnClearPreview;
	private ImageToggleButton btnDispatch;
	private ImageToggleButton btnOFFW;
	/// <summary>
	/// Sends one asynchronous ping in safe mode; PingCompleted records the result in m_bNetOk.
	/// </summary>
	private Ping pingSender = new Ping();
	/// <summary>
	/// Stays false until a ping reply reports success; showNotification uses it as the initial
	/// enabled state of its first item.
	/// </summary>
	private bool m_bNetOk;
	private ProgressForm2 progressForm;
	private NotificationForm notificationForm;
	/// <summary>
	/// Cache filled by getMDIClient on first use, so the Controls scan runs only until the
	/// MdiClient is found.
	/// </summary>
	private MdiClient cMdiClient;
	/// <summary>
	/// While true, updateButtons returns at once and leaves every toolbar and menu enabled state as
	/// it is.
	/// </summary>
	public bool suspendUpdates;
	/// <summary>
	/// Points at updateButtons; requestUpdate posts it with BeginInvoke when called from another
	/// thread.
	/// </summary>
	private UpdateAction m_main_activated;
	/// <summary>
	/// One-shot 5000 ms timer: SetStatusUI starts it and its Tick replaces the status text with the
	/// help hint, then stops it.
	/// </summary>
	private System.Windows.Forms.Timer m_tmrDispText = new System.Windows.Forms.Timer();
	/// <summary>
	/// Points at SetStatusUI so showStatusMessage can call it through Invoke from a worker thread.
	/// </summary>
	private StatusMessageHandler m_dlgt_setStatus;
	/// <summary>
	/// One-shot 5000 ms timer that hides indInputActivity after setFlashVisible(true) shows it.
	/// </summary>
	private System.Windows.Forms.Timer m_tmrIndicator = new System.Windows.Forms.Timer();
	/// <summary>
	/// Public list of pending items; updatePendingLabel shows indPending only while it holds at
	/// least one entry, so callers must call it after changing the list.
	/// </summary>
	public System.Collections.ArrayList pendingItems = new System.Collections.ArrayList();
	/// <summary>
	/// Created on the first use of print, print preview or page setup, then shared by all three so
	/// page settings carry over.
	/// </summary>
	private PrintDocument docToPrint = null;
	#endregion

	#region Designer Controls
	private System.ComponentModel.IContainer components;
	private MenuStrip menuStrip;
	private ToolStripSeparator sepFile1;
	private ToolStripSeparator sepFile2;
	private ToolStripSeparator sepFile3;
	private ToolStripMenuItem mnuPageSetup;
	private ToolStripSeparator sepHelp1;
	private ToolStripStatusLabel lblUnused;
	private ToolStripMenuItem mnuAbout;
	private ToolStripMenuItem mnuFile;
	private ToolStripMenuItem mnuNew;
	private ToolStripMenuItem mnuOpen;
	private ToolStripMenuItem mnuSave;
	private ToolStripMenuItem mnuSaveAs;
	private ToolStripMenuItem mnuPrint;
	private ToolStripMenuItem mnuPrintPreview;
	private ToolStripMenuItem mnuExit;
	private ToolStripMenuItem mnuWindow;
	private ToolStripMenuItem mnuCloseAll;
	private ToolStripMenuItem mnuHelp;
	private ToolStripMenuItem mnuHelpContents;
	private System.Windows.Forms.ToolTip toolTipMain;
	public StatusStrip statusStrip;
	private SpectrumDisplay spectrum;
	private ToolStripMenuItem mnuProgrammer;
	private ToolStripMenuItem mnuClearProgrammer;
	private ToolStripMenuItem mnuShow;
	private ToolStripMenuItem mnuFixtureManager;
	private ToolStripMenuItem mnuPalettes;
	private ToolStripMenuItem mnuMovement;
	private ToolStripMenuItem mnuColour;
	private ToolStripMenuItem mnuGobo;
	private ToolStripMenuItem mnuIntensity;
	private ToolStripSeparator sepPalettes1;
	private ToolStripSeparator sepPalettes2;
	private ToolStripMenuItem mnuHighlight;
	private ToolStripMenuItem mnuShapeGen;
	private ToolStripSeparator sepProgrammer1;
	private ToolStripMenuItem mnuRelease;
	private ToolStripMenuItem mnuClearPreview;
	private ToolStripMenuItem mnuOther;
	private ToolStripMenuItem mnuAutoSave;
	private ToolStripMenuItem mnuResetPalettes;
	private ImageList imlToolbar;
	private ToolStripMenuItem mnuBeam;
	private ToolStripSeparator sepShow1;
	private ToolStripMenuItem mnuLamp;
	private ImageList imlMisc;
	private ToolStripPanel bottomToolStripPanel;
	private ToolStripPanel bottomToolStripPanel2;
	private ToolStripPanel rightToolStripPanel;
	private ToolStripPanel leftToolStripPanel;
	private ToolStripMenuItem mnuSetup;
	private ToolStripMenuItem mnuUniverseManager;
	private ToolStripMenuItem mnuOptions;
	private ToolStripMenuItem mnuCues;
	private FeatureMenuItem mnuCueEdit;
	private FeatureMenuItem mnuCueListEdit;
	private ToolStripSeparator sepCues1;
	private ToolStripMenuItem mnuControl;
	private ToolStripMenuItem mnuSubmasters;
	private ToolStripMenuItem mnuSubkeys;
	private ToolStripMenuItem mnuLibrary;
	private ToolStripMenuItem mnuStateLibrary;
	private ToolStripMenuItem mnuCueLibrary;
	private ToolStripMenuItem mnuCueListLibrary;
	private FeatureMenuItem mnuCustomPalettes;
	private ToolStripMenuItem mnuOverrideMode;
	private ToolStripMenuItem mnuOverrideHtp;
	private ToolStripMenuItem mnuOverrideLtp;
	private ToolStripSeparator sepShow2;
	private ToolStripMenuItem mnuFixtures;
	private ToolStripSeparator sepSetup1;
	private ToolStripMenuItem mnuKeyBindings;
	private ToolStripSeparator sepShow3;
	private ToolStripMenuItem mnuToolbars;
	private ToolStripMenuItem mnuShowToolbar;
	private ToolStripMenuItem mnuShowSpectrum;
	private ToolStripMenuItem mnuShowStatusBar;
	private ToolStripMenuItem mnuFixtureGroups;
	private ToolStripSeparator sepWindow1;
	private ToolStripSeparator sepShow4;
	private ToolStripMenuItem mnuGenerics;
	private ToolStripMenuItem mnuMasters;
	private FeatureMenuItem mnuRecord;
	private ToolStripSeparator sepShow6;
	private FeatureMenuItem mnuCommandLine;
	private ToolStripMenuItem mnuLiveStack;
	private ToolStripMenuItem mnuOutputView;
	private ToolStripSeparator sepShow7;
	private FeatureMenuItem mnuTiming;
	private ToolStripSeparator sepSetup2;
	private ToolStripSeparator sepShow5;
	private ToolStripMenuItem mnuCreateCueList;
	private ToolStripStatusLabel lblStatus;
	private ToolStripStatusLabel indInputActivity;
	private ToolStripStatusLabel lblSpring;
	private ToolStripStatusLabel indDispatch;
	private ToolStripStatusLabel indOFFW;
	private ImageList imlSmall;
	private ToolStripSeparator sepProgrammer2;
	private ToolStripMenuItem mnuProgrammerLevels;
	private ToolStripMenuItem mnuPreviewLevels;
	private ImageList imlStatus;
	private ToolStripStatusLabel lblStatusIcon;
	private ToolStripMenuItem mnuTools;
	private ToolStripMenuItem mnuFixtureEditor;
	private ToolStripSeparator sepTools1;
	private FlowLayoutPanel pnlButtons;
	private Panel pnlCommand;
	private Label lblCommand;
	private AutoSuggestTextBox txtCommand;
	private ToolStripStatusLabel indNoNet;
	private ToolStripStatusLabel indNetActivity;
	private ToolStripStatusLabel indMidiActivity;
	private ToolStripStatusLabel indPending;
	private ToolStripMenuItem mnuExternal;
	private FeatureMenuItem mnuShowCommandBar;
	private ToolStripMenuItem mnuLockControl;
	private ToolStripMenuItem mnuCloseAllButFixtures;
	private ToolStripMenuItem mnuCloseWindows;
	private ToolStripSeparator sepProgrammer3;
	private ToolStripMenuItem mnuMergePreview;
	private ToolStripMenuItem mnuProgress;
	private ToolStripStatusLabel lblMode;
	private ToolStripSplitButton btnStartup;
	private ToolStripMenuItem mnuMidiSubmasters;
	private ToolStripMenuItem mnuInputBindings;
	private ToolStripMenuItem mnuDiagnostics;
	private ToolStripMenuItem mnuArrange;
	private ToolStripMenuItem mnuCheckFiles;
	private ToolStripMenuItem mnuKeepInBounds;
	private FeatureMenuItem mnuManualChase;
	private FeatureMenuItem mnuAutoChase;
	#endregion

	#region Constructors
	public MainForm4() : this(false)
	{
	}

	/// <summary>
	/// Setup order matters: InitializeComponent must run before the indicator images are set,
	/// Create_ButtonBar before anything touches btnRecord or btnClear, and loadShow before
	/// requestUpdate so the buttons reflect the loaded show.
	/// </summary>
	public MainForm4(bool openFixtures)
	{
		if (!this.DesignMode)
		{
			// Initialize Status Bar delegate
			m_dlgt_setStatus = new StatusMessageHandler(SetStatusUI);

			// Kept for MainForm_Shown, which runs after construction.
			m_bOpenFixtures = openFixtures;

			// Report that we're alive!
			AppController.LogMessage(LogDetail.Fine, this, StringDecoder.DecryptString(-580139844));
			AppController.LogMessage(LogDetail.Fine, this, StringDecoder.DecryptString(-580139937) + AppDomain.GetCurrentThreadId());

			// Initialize Event Handlers
			m_main_activated = new UpdateAction(updateButtons);
		}

		// Creates every designer control; the image and indicator assignments below need them to
		// exist.
		InitializeComponent();
		SetResizable(false);

		//Initialize non-default indicator images
		indDispatch.Image = GetImage(StringDecoder.DecryptString(-580139927));
		indOFFW.Image = GetImage(StringDecoder.DecryptString(-580139907));
		indInputActivity.Image = GetImage(StringDecoder.DecryptString(-580169344));
		// Indexes 5, 6 and 7 are the last three images keyed in imlStatus by InitializeComponent.
		indNoNet.Image = imlStatus.Images[5];
		indNetActivity.Image = imlStatus.Images[6];
		indMidiActivity.Image = imlStatus.Images[7];

		if (DesignMode)
			return;

		// Size the window
		this.Width = SettingsStore.GetInt(StringDecoder.DecryptString(-580140032), 800, StoreScope.Local);
		this.Height = SettingsStore.GetInt(StringDecoder.DecryptString(-580140006), 600, StoreScope.Local);
		this.WindowState = (FormWindowState)SettingsStore.GetEnum(StringDecoder.DecryptString(-580139981), typeof(FormWindowState), FormWindowState.Maximized, StoreScope.Local);

		// Hooked before any ping is sent, so the safe-mode ping below always reaches
		// PingCompleted.
		pingSender.PingCompleted += new PingCompletedEventHandler(PingCompleted);

		// Registers this form with FormManager so other code, such as exportButton_Click, can find
		// the main window.
		FormManager.SetMainWindow(this);

		Create_ButtonBar();
		Initialize_FormControls();

		mnuAutoSave.Checked = AppController.GetAutoSave();
		restoreMenuState();

		m_tmrDispText.Interval = 5000;
		m_tmrDispText.Tick += new EventHandler(tmrDispText_Tick);

		m_tmrIndicator.Interval = 5000;
		m_tmrIndicator.Tick += new EventHandler(tmrShowIndicator_Tick);

		// Event Handlers
		AppController.LogMessage(LogDetail.Fine, this, StringDecoder.DecryptString(-580138035));

		// Watches a local settings key; when it changes elsewhere, the lock mode is re-applied
		// from the stored value so menus, child windows and the toolbar follow it.
		SettingsStore.AddSourceZeroChanged(new FilterCallback(delegate(FilterEventArgs e)
		{
			if (e.Matches(StringDecoder.DecryptString(-580132188)))
			{
				setLockedMode(SettingsStore.GetBool(StringDecoder.DecryptString(-580132188), false, StoreScope.Local));
			}
		}));

		loadShow();
		requestUpdate();

		// Safe mode pings a host, shows the splash, shows btnStartup and asks OnShown to open the
		// notification; otherwise btnStartup is hidden and a firmware update check runs.
		if (AppController.IsSafeMode())
		{
			pingSender.SendAsync(StringDecoder.DecryptString(-580138013), new object());
			AppController.ShowSplash();
			btnStartup.Visible = true;
			m_bShowNotice = true;
		}
		else
		{
			m_bShowNotice = false;
			btnStartup.Visible = false;
			AppController.CheckFirmwareUpdates();
		}

		// Applies the stored lock state last, after loadShow has opened any auto-open windows, so
		// those windows are hidden too when locked.
		bool locked = SettingsStore.GetBool(StringDecoder.DecryptString(-580132188), false, StoreScope.Local);
		setLockedMode(locked);

		AppController.LogMessage(LogDetail.Normal, this, StringDecoder.DecryptString(-580137998) + locked.ToString());
	}
	#endregion

	/// <summary>
	/// Reuses the existing notification window when it is still alive; otherwise builds a new one
	/// whose first item exports data, second copies the newest log file, and third has no handler.
	/// </summary>
	private void showNotification()
	{
		if (notificationForm != null && !notificationForm.Disposing && !notificationForm.IsDisposed)
		{
			notificationForm.Visible = true;
			return;
		}

		notificationForm = new NotificationForm();
		notificationForm.Size = new Size(200, 200);
		notificationForm.Title = StringDecoder.DecryptString(-580138089);
		notificationForm.Message = StringDecoder.DecryptString(-580138088);
		notificationForm.SetIcon(StringDecoder.DecryptString(-580129145));
		// Item index 0; its enabled state starts from m_bNetOk and PingCompleted enables it later
		// when the ping succeeds.
		notificationForm.AddItemWithState(StringDecoder.DecryptString(-580138276), new EventHandler(exportButton_Click), m_bNetOk);
		notificationForm.AddItem(StringDecoder.DecryptString(-580138250), new EventHandler(delegate(object sender, EventArgs e)
		{
			// Copies the newest diagnostic log to the chosen path under a prefixed file name,
			// overwriting any existing file there.
			string logPath = XmlLogger.DiagnosticReport.FindLatestLogPath();
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.CheckFileExists = false;
			dialog.CheckPathExists = true;
			dialog.FileName = StringDecoder.DecryptString(-580138324) + Path.GetFileName(logPath);
			dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				File.Copy(logPath, dialog.FileName, true);
			}
		}));
		notificationForm.AddItem(StringDecoder.DecryptString(-580138347), null);
		// Shown as an MDI child without taking focus away from the active window.
		notificationForm.CloseOn = NotificationForm.NotificationKind.Warning;
		notificationForm.MdiParent = this;
		notificationForm.ShowWithoutActivating();
	}

	private void exportButton_Click(object sender, EventArgs e)
	{
		ExportDialog dialog = new ExportDialog();
		if (FormManager.GetMainWindow() != null)
		{
			dialog.SetParentForm(FormManager.GetMainWindow());
		}
		dialog.Show();
	}

	public void hideStartupButton()
	{
		btnStartup.Visible = false;
	}

	/// <summary>
	/// Hides or shows the UI for lock mode. At the top level, mnuControl, mnuHelp, mnuFile and
	/// mnuSetup are matched by the same decoder ids their designer Text uses and stay visible;
	/// inside mnuFile only the item whose Text matches mnuExit stays, and inside mnuSetup only
	/// mnuLockControl stays.
	/// </summary>
	private void setLockedMode(bool locked)
	{
		setPlaybackText(locked ? PlaybackState.Locked : PlaybackState.Unlocked);

		foreach (ToolStripMenuItem menu in menuStrip.Items)
		{
			if (menu.Text != StringDecoder.DecryptString(-580138425) && menu.Text != StringDecoder.DecryptString(-580138409) && menu.Text != StringDecoder.DecryptString(-580138405) && menu.Text != StringDecoder.DecryptString(-580138385))
			{
				menu.Visible = !locked;
			}
			else if (menu.Text == StringDecoder.DecryptString(-580138405))
			{
				foreach (ToolStripItem item in menu.DropDownItems)
				{
					if (item.Text != StringDecoder.DecryptString(-580138383))
					{
						item.Visible = !locked;
					}
				}
			}
			else if (menu.Text == StringDecoder.DecryptString(-580138385))
			{
				foreach (ToolStripItem item in menu.DropDownItems)
				{
					if (item != mnuLockControl)
					{
						item.Visible = !locked;
					}
				}
			}
		}

		// Child windows whose title starts with a given prefix keep their visibility; every other
		// MDI child follows the lock state.
		foreach (Form childForm in MdiChildren)
		{
			if (!childForm.Text.StartsWith(StringDecoder.DecryptString(-580138491)))
			{
				childForm.Visible = !locked;
			}
		}

		pnlButtons.Visible = !locked;
	}

	protected override void OnShown(EventArgs e)
	{
		base.OnShown(e);
		if (m_bShowNotice)
		{
			showNotification();
			m_bShowNotice = false;
		}
		UpdateChecker.StartCheck();
	}

	/// <summary>
	/// Finds the MdiClient that IsMdiContainer adds to Controls and caches it; returns null if none
	/// is found.
	/// </summary>
	private MdiClient getMDIClient()
	{
		if (cMdiClient != null)
			return cMdiClient;

		foreach (Control control in this.Controls)
		{
			if (control is MdiClient)
			{
				cMdiClient = (MdiClient)control;
				return cMdiClient;
			}
		}
		return null;
	}

	public Size getClientSize()
	{
		Control ui = getMDIClient();
		// Size of the MDI client area, which is the room child windows can use inside the main
		// window.
		return ui.ClientSize;
	}

	//========================================================================================
	private void Initialize_FormControls()
	//========================================================================================
	{
		mnuFixtures.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580190077));
		mnuFixtureGroups.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580161828));
		mnuGenerics.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580136845));
		mnuMasters.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580138485));
		mnuCommandLine.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580138467));
		mnuOutputView.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580138461));
		mnuIntensity.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580170497));
		mnuBeam.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580162379));
		mnuColour.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580162407));
		mnuGobo.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580162385));
		mnuOther.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580162374));
		mnuMovement.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580170603));
		mnuHighlight.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580161912));
		mnuShapeGen.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580170652));
		mnuLamp.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580170681));
		mnuResetPalettes.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580170672));
		mnuClearProgrammer.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580138444));
		mnuRecord.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580183341));
		mnuRelease.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580138553));
		mnuClearPreview.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580138548));
		mnuMergePreview.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580138543));
		mnuStateLibrary.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580138526));
		mnuCueLibrary.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580138526));
		mnuCueListLibrary.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580138526));
		mnuCustomPalettes.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580183341));
		mnuManualChase.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580138505));
		mnuAutoChase.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580177912));
		mnuSubkeys.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580138504));
		mnuSubmasters.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580136845));
		mnuUniverseManager.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580190032));
		mnuOptions.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580138614));
		mnuLockControl.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580132172));
		mnuHelpContents.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580138596));
	}

	/// <summary>
	/// Only a successful reply changes state; a failure or a missing reply leaves m_bNetOk false
	/// and the export item as it was.
	/// </summary>
	private void PingCompleted(object sender, PingCompletedEventArgs e)
	{
		if (e.Reply != null && e.Reply.Status == IPStatus.Success)
		{
			m_bNetOk = true;
			if (notificationForm != null && !notificationForm.Disposing && !notificationForm.IsDisposed)
			{
				// Item 0 is the export entry added first in showNotification.
				notificationForm.SetItemEnabled(0, true);
			}
		}
	}

	#region Map Functions
	//========================================================================================
	private void Create_ButtonBar()
	//========================================================================================
	{
		// Adds the palette images to imlToolbar before any button is created, so they are in the
		// list getToolbarImages hands out.
		PaletteEntry.AddImages(imlToolbar.Images);

		addButton(StringDecoder.DecryptString(-580138671), StringDecoder.DecryptString(-580169268), new EventHandler(mnuNew_Click));
		addButton(StringDecoder.DecryptString(-580138654), StringDecoder.DecryptString(-580169234), new EventHandler(mnuOpen_Click));
		addButton(StringDecoder.DecryptString(-580138638), StringDecoder.DecryptString(-580169344), new EventHandler(mnuSave_Click));
		addSeparator();

		btnPauseTasks = addButton(StringDecoder.DecryptString(-580138750), StringDecoder.DecryptString(-580138724), new EventHandler(btnPauseTasks_Click));
		addSeparator();

		// Toggle button 120 pixels wide that commits the programmer straight away; it starts
		// disabled until updateButtons finds levels and a Pro license.
		btnRecord = addButtonWithOptions(StringDecoder.DecryptString(-580125444), StringDecoder.DecryptString(-580183341), new EventHandler(delegate(object sender, EventArgs e)
		{
			AppController.Show.Commit();
		}), true, 120);
		btnRecord.SetDisabledImage(GetImage(StringDecoder.DecryptString(-580138720)));
		btnRecord.Enabled = false;
		// Needs btnRecord to exist; it sets the record button's lock look and refreshes every
		// feature-gated menu item.
		refreshGoButtons();

		btnClear = addButtonWithOptions(StringDecoder.DecryptString(-580138700), StringDecoder.DecryptString(-580138444), new EventHandler(clearProgrammer_Click), true, 120);
		btnClear.SetDisabledImage(GetImage(StringDecoder.DecryptString(-580138813)));
		btnClear.Enabled = false;

		btnRelease = addButton(StringDecoder.DecryptString(-580138798), StringDecoder.DecryptString(-580138553), new EventHandler(release_Click));
		btnRelease.SetDisabledImage(GetImage(StringDecoder.DecryptString(-580138776)));
		btnRelease.Enabled = false;

		btnClearPreview = addButton(StringDecoder.DecryptString(-580138757), StringDecoder.DecryptString(-580138548), new EventHandler(clearPreview_Click));
		btnClearPreview.SetDisabledImage(GetImage(StringDecoder.DecryptString(-580138849)));
		btnClearPreview.Enabled = false;
		addSeparator();

		// The dispatch and OFFW buttons get a red accent, shown when their handlers set the active
		// state.
		btnDispatch = addButton(StringDecoder.DecryptString(-580138846), StringDecoder.DecryptString(-580139927), new EventHandler(btnDispatch_Click));
		btnDispatch.SetAccentColor(Color.Red);
		btnOFFW = addButton(StringDecoder.DecryptString(-580138941), StringDecoder.DecryptString(-580139907), new EventHandler(btnOFFW_Click));
		btnOFFW.SetAccentColor(Color.Red);
		addSeparator();

		addButton(StringDecoder.DecryptString(-580125323), StringDecoder.DecryptString(-580170497), new EventHandler(showIntensity));
		addButton(StringDecoder.DecryptString(-580125430), StringDecoder.DecryptString(-580170603), new EventHandler(showMovement));
		addButton(StringDecoder.DecryptString(-580125408), StringDecoder.DecryptString(-580162407), new EventHandler(showColour));
		addButton(StringDecoder.DecryptString(-580125384), StringDecoder.DecryptString(-580162385), new EventHandler(showGobo));
		addButton(StringDecoder.DecryptString(-580125486), StringDecoder.DecryptString(-580162379), new EventHandler(showBeam));
		addButton(StringDecoder.DecryptString(-580138910), StringDecoder.DecryptString(-580162374), new EventHandler(showOther));
		addButton(StringDecoder.DecryptString(-580138579), StringDecoder.DecryptString(-580170652), new EventHandler(showShapeGen));
		addSeparator();

		addButton(StringDecoder.DecryptString(-580138884), StringDecoder.DecryptString(-580161912), new EventHandler(highlight_Click));
		addButton(StringDecoder.DecryptString(-580131814), StringDecoder.DecryptString(-580138986), new EventHandler(showOverrideControl));
		addSeparator();

		addButton(StringDecoder.DecryptString(-580138969), StringDecoder.DecryptString(-580170681), new EventHandler(showLamp));
		addButton(StringDecoder.DecryptString(-580138956), StringDecoder.DecryptString(-580170672), new EventHandler(resetPalettes_Click));

		mnuAutoChase.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580137009));
		mnuCueListEdit.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580180394));
		mnuCueEdit.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580178335));
		btnStartup.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580129145));
	}

	/// <summary>
	/// Flips suspension of AppController.Tasks. On suspending, the button gets the same label and
	/// image it was created with; on resuming, it gets a second label and image pair.
	/// </summary>
	private void btnPauseTasks_Click(object sender, EventArgs e)
	{
		if (!AppController.Tasks.IsSuspended())
		{
			AppController.Tasks.SetSuspended(true);
			btnPauseTasks.Text = StringDecoder.DecryptString(-580138750);
			btnPauseTasks.SetImage(GetImage(StringDecoder.DecryptString(-580138724)));
			return;
		}

		AppController.Tasks.SetSuspended(false);
		btnPauseTasks.Text = StringDecoder.DecryptString(-580144424);
		btnPauseTasks.SetImage(GetImage(StringDecoder.DecryptString(-580144397)));
	}

	/// <summary>
	/// Looks through the master cue stack for bindings whose resolved source is a StaticState with
	/// a specific display name, and toggles each match. Disabling a match shows indDispatch and
	/// marks the button active; enabling it hides the indicator and restores the label. Each match
	/// is toggled separately and followed by notifyNewData; with no match nothing changes and no
	/// status is shown.
	/// </summary>
	private void btnDispatch_Click(object sender, EventArgs e)
	{
		for (int i = 0; i < AppController.Show.GetMasterCue().StackSize(); i++)
		{
			CueBinding binding = AppController.Show.GetMasterCue().GetItem(i);
			object source = binding.GetResolvedSource();
			StaticState state = source as StaticState;
			if (state != null && state.GetDisplayName() == StringDecoder.DecryptString(-580144188))
			{
				if (binding.IsEnabled())
				{
					binding.SetEnabled(false);
					showStatusWithIcon(StringDecoder.DecryptString(-580144170), StringDecoder.DecryptString(-580172388));
					indDispatch.Visible = true;
					btnDispatch.Text = StringDecoder.DecryptString(-580144151);
					btnDispatch.SetActiveState(true);
				}
				else
				{
					binding.SetEnabled(true);
					showStatusWithIcon(StringDecoder.DecryptString(-580144245), StringDecoder.DecryptString(-580172388));
					indDispatch.Visible = false;
					btnDispatch.Text = StringDecoder.DecryptString(-580138846);
					btnDispatch.SetActiveState(false);
				}
				AppController.Show.GetMasterCue().notifyNewData();
			}
		}
	}

	/// <summary>
	/// Same scan and toggle as btnDispatch_Click, for a static state with a different display name,
	/// driving indOFFW and btnOFFW.
	/// </summary>
	private void btnOFFW_Click(object sender, EventArgs e)
	{
		for (int i = 0; i < AppController.Show.GetMasterCue().StackSize(); i++)
		{
			CueBinding binding = AppController.Show.GetMasterCue().GetItem(i);
			object source = binding.GetResolvedSource();
			StaticState state = source as StaticState;
			if (state != null && state.GetDisplayName() == StringDecoder.DecryptString(-580144209))
			{
				if (binding.IsEnabled())
				{
					binding.SetEnabled(false);
					showStatusWithIcon(StringDecoder.DecryptString(-580144193), StringDecoder.DecryptString(-580172388));
					btnOFFW.Text = StringDecoder.DecryptString(-580144303);
					indOFFW.Visible = true;
					btnOFFW.SetActiveState(true);
				}
				else
				{
					binding.SetEnabled(true);
					showStatusWithIcon(StringDecoder.DecryptString(-580144265), StringDecoder.DecryptString(-580172388));
					indOFFW.Visible = false;
					btnOFFW.Text = StringDecoder.DecryptString(-580144374);
					btnOFFW.SetActiveState(false);
				}
				AppController.Show.GetMasterCue().notifyNewData();
			}
		}
	}
	#endregion

	/// <summary>
	/// Without the Pro license the record button shows a locked image and an explanatory tooltip;
	/// with it, a centred image and no tooltip. Then every FeatureMenuItem in the menus re-reads
	/// its own state.
	/// </summary>
	public void refreshGoButtons()
	{
		if (AppController.LicenseGate.HasMode(AccessLevel2.Pro))
		{
			btnRecord.SetImageLayout(ImageLabel.ImageLayout2.Center);
			btnRecord.SetToolTipText(string.Empty);
		}
		else
		{
			btnRecord.SetImageLayout(ImageLabel.ImageLayout2.Locked);
			btnRecord.SetToolTipText(StringDecoder.DecryptString(-580136999));
		}
		refreshFeatureItems(menuStrip.Items);
	}

	/// <summary>
	/// Walks the whole menu tree depth first; the two type checks are independent, so an item can
	/// refresh itself and also have its drop-down walked.
	/// </summary>
	private static void refreshFeatureItems(ToolStripItemCollection items)
	{
		foreach (ToolStripItem item in items)
		{
			if (item is FeatureMenuItem)
			{
				((FeatureMenuItem)item).RefreshState();
			}
			if (item is ToolStripMenuItem)
			{
				refreshFeatureItems(((ToolStripMenuItem)item).DropDownItems);
			}
		}
	}

	private void showOverrideControl(object sender, EventArgs e)
	{
		FormManager.ShowForm(__FormTypes.OverideControl, this);
	}

	/// <summary>
	/// Stops first so the hide happens only once per setFlashVisible(true).
	/// </summary>
	private void tmrShowIndicator_Tick(object sender, EventArgs e)
	{
		m_tmrIndicator.Stop();
		indInputActivity.Visible = false;
	}

	/// <summary>
	/// Replaces the message with the help hint, or with empty text when no project or no Help
	/// hotkey exists, and clears the icon.
	/// </summary>
	private void tmrDispText_Tick(object sender, EventArgs e)
	{
		lblStatus.Text = getHelpHint();
		lblStatusIcon.Image = null;
		m_tmrDispText.Stop();
	}

	public ImageList getToolbarImages()
	{
		return imlToolbar;
	}

	/// <summary>
	/// Wired to the Shown event, which base.OnShown raises, so this runs before OnShown shows the
	/// notification and starts the update check.
	/// </summary>
	private void MainForm_Shown(object sender, EventArgs e)
	{
		if (AppController.ActiveProject() == null)
			return;

		// Draws the spectrum once at start; after that, the show's processed handler from loadShow
		// redraws it.
		UpdateSpectrum(this, new EventArgs());

		if (m_bOpenFixtures)
		{
			showFixtures();
		}
	}

	private void showFixtures()
	{
		FormManager.ShowForm(__FormTypes.Fixtures, this);
		askOpenFixtureManager();
	}

	/// <summary>
	/// Called from the constructor and again after New or Open. With no active project it only logs
	/// and updates the title. Otherwise it subscribes to show changes and processing, labels the
	/// create-cue-list item by whether cue list 0 exists, checks fixture changes, opens auto-open
	/// windows and resets the override mode to HTP.
	/// </summary>
	private void loadShow()
	{
		AppController.Log(LogDetail.Normal, this, StringDecoder.DecryptString(-580137070), AppController.GetProjectFileName());
		updateTitle();

		if (AppController.ActiveProject() == null)
			return;

		AppController.Show.AddAnyChanged(new EventHandler(delegate(object sender, EventArgs e)
		{
			requestUpdate();
		}));
		AppController.Show.AddProcessedHandler(new TimestampEventHandler(UpdateSpectrum));

		setShowLoaded(AppController.ActiveProject().GetCueList(0d) != null);

		FixtureRefreshWorker.CheckFixtureChange();

		int formCount = FormManager.ShowAutoOpenForms(this);
		AppController.LogMessage(LogDetail.Fine, this, StringDecoder.DecryptString(-580137028) + formCount.ToString() + StringDecoder.DecryptString(-580137138));

		// Calls the HTP menu handler directly, so both the menu checks and the project's override
		// mode are reset on every load.
		mnuOverrideHtp_Click(this, new EventArgs());

		AppController.LogMessage(LogDetail.Normal, this, StringDecoder.DecryptString(-580137121));
	}

	/// <summary>
	/// With a project, the title is a prefix plus the project file name plus a suffix, and lblMode
	/// shows the current license mode name; without one, the default title is used and lblMode is
	/// hidden.
	/// </summary>
	public void updateTitle()
	{
		if (AppController.ActiveProject() == null)
		{
			Text = StringDecoder.DecryptString(-580140214);
			lblMode.Visible = false;
			return;
		}

		Text = StringDecoder.DecryptString(-580137110) + AppController.GetProjectFileName() + StringDecoder.DecryptString(-580167771);
		lblMode.Text = AppController.LicenseGate.GetCurrentModeName();
		lblMode.Visible = true;
	}

	/// <summary>
	/// Safe to call from any thread: off the UI thread it posts updateButtons with BeginInvoke and
	/// returns without waiting.
	/// </summary>
	public void requestUpdate()
	{
		if (this.InvokeRequired)
		{
			this.BeginInvoke(m_main_activated);
			return;
		}
		updateButtons();
	}

	/// <summary>
	/// The programmer counts as having levels when ActiveState holds any level or any fader is
	/// selected; that drives the clear, release and record controls, and PrimaryState's levels
	/// drive the preview controls.
	/// </summary>
	public void updateButtons()
	{
		if (suspendUpdates)
			return;

		bool faderSelected = hasSelectedFader();
		bool hasLevels = AppController.Show.ActiveState.LevelCount > 0 || faderSelected;

		btnClear.Enabled = hasLevels;
		btnRelease.Enabled = hasLevels;
		mnuClearProgrammer.Enabled = hasLevels;
		mnuRecord.SetAllowEnabled(hasLevels);
		mnuRelease.Enabled = hasLevels;
		// btnClearPreview.Enabled is set first because the preview menu items below copy it.
		btnClearPreview.Enabled = AppController.Show.PrimaryState.LevelCount > 0;
		mnuClearPreview.Enabled = btnClearPreview.Enabled;
		// Record also needs the Pro license; mnuRecord gets only hasLevels, and its own feature
		// gate handles the license.
		btnRecord.Enabled = hasLevels && AppController.LicenseGate.HasMode(AccessLevel2.Pro);
		mnuMergePreview.Enabled = btnClearPreview.Enabled;
		mnuProgrammerLevels.Enabled = hasLevels;
		mnuPreviewLevels.Enabled = btnClearPreview.Enabled;
	}

	/// <summary>
	/// False when no project is open; otherwise true as soon as one fader in the timed event list
	/// is selected.
	/// </summary>
	private bool hasSelectedFader()
	{
		if (AppController.ActiveProject() == null)
			return false;

		foreach (Fader fader in AppController.ActiveProject().GetTimedEventList())
		{
			if (fader.IsSelected())
				return true;
		}
		return false;
	}

	/// <summary>
	/// The set messages pack the channel into the low 16 bits of LParam and the value into the high
	/// bits; for example LParam 0x00FF0005 sets channel 5 to level 255. WParam goes to
	/// UniverseControl as its first argument. Any other message goes to the base class.
	/// </summary>
	protected override unsafe void WndProc(ref Message m)
	{
		int channel;
		switch (m.Msg)
		{
			case WM_SET_CHANNEL_MODE:
				channel = (int)m.LParam & 0xFFFF;
				// An arithmetic shift, so the mode is everything above bit 15 of the 32-bit value.
				int mode = (int)m.LParam >> 16;
				UniverseControl.SetChannelMode((int)m.WParam, channel, (UniverseControl.ChannelMode)mode);
				return;
			case WM_GET_CHANNEL_MODE:
				m.Result = (IntPtr)(int)UniverseControl.GetChannelMode((int)m.WParam, (int)m.LParam);
				return;
			case WM_SET_CHANNEL_LEVEL:
				channel = (int)m.LParam & 0xFFFF;
				// Only the low byte of the high word is kept: LParam 0x01800007 gives channel 7
				// and level 0x80, which is 128.
				byte level = (byte)((int)m.LParam >> 16);
				UniverseControl.SetChannelLevel((int)m.WParam, channel, level);
				return;
			case WM_GET_CHANNEL_LEVEL:
				m.Result = (IntPtr)(int)UniverseControl.GetChannelLevel((int)m.WParam, (int)m.LParam);
				return;
			// LParam points to a buffer: bytes 0–1 hold the start channel and bytes 2–3 the count,
			// both little-endian, and the levels start at byte 4. Bytes 10 00 03 00 give channel
			// 16 and count 3.
			case WM_SET_CHANNEL_LEVELS:
				byte* data = (byte*)m.LParam.ToPointer();
				channel = data[0] | data[1] << 8;
				int count = data[2] | data[3] << 8;
				UniverseControl.SetChannelLevels((int)m.WParam, channel, count, (IntPtr)(data + 4));
				return;
			default:
				base.WndProc(ref m);
				return;
		}
	}

	/// <summary>
	/// Fills the spectrum bar from universe 0 of GetUniversesById(0), starting at the base address
	/// of the fixture at index 32. It does nothing while the bar is hidden, without a project, or
	/// when the project has 32 or fewer fixtures.
	/// </summary>
	private void UpdateSpectrum(object sender, EventArgs e)
	{
		if (spectrum.Visible)
		{
			float level;
			int fixtureIndex = 32;

			if (AppController.ActiveProject() == null)
				return;

			if (fixtureIndex < AppController.ActiveProject().FixtureCount())
			{
				int start = AppController.ActiveProject().GetFixtureByIndex(fixtureIndex).BaseAddress;
				Universe[] universes = AppController.ActiveProject().GetUniversesById(0);
				if (universes != null)
				{
					// Reads up to 512 channels from the start address and skips those past the
					// universe's channel count; with base address 100 and 512 channels, bars 0 to
					// 411 are set from channels 100 to 511 and the rest keep their old values.
					for (int i = start; i < start + 512; i++)
					{
						if (i < universes[0].ChannelCount)
						{
							// Scales a 0–255 channel level to 0–1; for example 128 gives about
							// 0.502.
							level = universes[0].GetLevel(i) / 255f;
							spectrum.SetLevel(i - start, level);
						}
					}
					if (!spectrum.Disposing)
					{
						spectrum.ForceRedraw();
					}
				}
			}
		}
	}

	/// <summary>
	/// Asks for a license mode before the file dialog; choosing None cancels without showing the
	/// dialog. It returns true only after OpenProject runs on the chosen path.
	/// </summary>
	public static bool saveShowDialog()
	{
		AccessLevel2 mode = ModePrompt.SelectMode();
		if (mode == AccessLevel2.None)
			return false;

		SaveFileDialog dialog = new SaveFileDialog();
		dialog.Title = StringDecoder.DecryptString(-580137210);
		dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
		dialog.Filter = StringDecoder.DecryptString(-580137181);
		if (dialog.ShowDialog() == DialogResult.OK)
		{
			AppController.OpenProject(dialog.FileName, mode);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns true only when a file was chosen and handed to OpenProjectFile; the caller then runs
	/// loadShow.
	/// </summary>
	public static bool openShowDialog()
	{
		OpenFileDialog dialog = new OpenFileDialog();
		dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
		dialog.Filter = StringDecoder.DecryptString(-580137181);
		if (dialog.ShowDialog() == DialogResult.OK)
		{
			AppController.OpenProjectFile(dialog.FileName);
			return true;
		}
		return false;
	}

	/// <summary>
	/// A Yes answer opens the fixture manager as a separate window parented to this form; any other
	/// answer does nothing.
	/// </summary>
	private void askOpenFixtureManager()
	{
		MessageDialog.MessageResult result = MessageDialog.ShowMessage(StringDecoder.DecryptString(-580137242), StringDecoder.DecryptString(-580140214), StringDecoder.DecryptString(-580158109), StringDecoder.DecryptString(-580158103), string.Empty, MessageDialog.IconKind.Question);
		if (result == MessageDialog.MessageResult.Yes)
		{
			showFixtureManager();
		}
	}

	#region Event Handler
	/// <summary>
	/// After a successful new project it locks the project, reloads the UI and asks about the
	/// fixture manager. The fixtures window is shown in every case, even when the dialog was
	/// cancelled.
	/// </summary>
	private void mnuNew_Click(object sender, EventArgs e)
	{
		if (saveShowDialog())
		{
			AppController.ActiveProject().IsLocked = true;
			loadShow();
			showFixtures();
		}
		FormManager.ShowForm(__FormTypes.Fixtures, this);
	}

	private void mnuOpen_Click(object sender, EventArgs e)
	{
		if (openShowDialog())
		{
			loadShow();
		}
	}

	private void mnuSave_Click(object sender, EventArgs e)
	{
		AppController.SaveCurrentProject();
	}

	private void mnuShowSpectrum_Click(object sender, EventArgs e)
	{
		spectrum.Visible = mnuShowSpectrum.Checked;
		SettingsStore.StoreSetting(StringDecoder.DecryptString(-580137369), mnuShowSpectrum.Checked, StoreScope.User, AccessLevel.Normal);
	}

	private void mnuCueEdit_Click(object sender, EventArgs e)
	{
		FormManager.ShowForm(__FormTypes.CueEdit, this);
	}

	private void mnuCueListLibrary_Click(object sender, EventArgs e)
	{
		FormManager.ShowForm(__FormTypes.CueListLibrary, this);
	}

	private void mnuSubmasters_Click(object sender, EventArgs e)
	{
		FormManager.ShowFormWithCallback(__FormTypes.Submasters, this, new FormManager.FormInvokeHandler(formInvoked));
	}

	private void mnuSubkeys_Click(object sender, EventArgs e)
	{
		FormManager.ShowFormWithCallback(__FormTypes.Subkeys, this, new FormManager.FormInvokeHandler(formInvoked));
	}

	/// <summary>
	/// The cast assumes FormManager returns a FixturePageForm for this form type.
	/// </summary>
	private void mnuFixtures_Click(object sender, EventArgs e)
	{
		FixturePageForm page = (FixturePageForm)FormManager.ShowForm(__FormTypes.Fixtures, this);
		page.RefreshPage();
	}

	private void mnuMasters_Click(object sender, EventArgs e)
	{
		FormManager.ShowForm(__FormTypes.Masters, this);
	}

	private void mnuCustomPalettes_Click(object sender, EventArgs e)
	{
		FormManager.ShowForm(__FormTypes.CustomPals, this);
	}

	private void mnuTiming_Click(object sender, EventArgs e)
	{
		FormManager.ShowForm(__FormTypes.Timing, this);
	}

	private void showFixtureManager()
	{
		FixtureManagerForm manager = new FixtureManagerForm();
		manager.SetParentForm(this);
		manager.Show();
	}

	/// <summary>
	/// Without the Pro license it shows a message instead of the window.
	/// </summary>
	private void mnuMidiSubmasters_Click(object sender, EventArgs e)
	{
		if (AppController.LicenseGate.HasMode(AccessLevel2.Pro))
		{
			FormManager.ShowForm(__FormTypes.MidiSubmasters, this);
			return;
		}
		MessageDialog.ShowMessage(StringDecoder.DecryptString(-580137461), StringDecoder.DecryptString(-580137415), StringDecoder.DecryptString(-580161441), string.Empty, string.Empty);
	}

	/// <summary>
	/// Keeps the two override items mutually exclusive and pushes the chosen mode to the active
	/// project; it needs an active project.
	/// </summary>
	private void mnuOverrideHtp_Click(object sender, EventArgs e)
	{
		mnuOverrideHtp.Checked = true;
		mnuOverrideLtp.Checked = false;
		AppController.ActiveProject().SetOverrideMode(ShowData.OverrideMode.Htp);
	}

	private void mnuOverrideLtp_Click(object sender, EventArgs e)
	{
		mnuOverrideLtp.Checked = true;
		mnuOverrideHtp.Checked = false;
		AppController.ActiveProject().SetOverrideMode(ShowData.OverrideMode.Ltp);
	}

	/// <summary>
	/// Changes only the label of mnuCreateCueList, which is either the loaded or the not-loaded
	/// text.
	/// </summary>
	public void setShowLoaded(bool loaded)
	{
		if (loaded)
		{
			mnuCreateCueList.Text = StringDecoder.DecryptString(-580137491);
			return;
		}
		mnuCreateCueList.Text = StringDecoder.DecryptString(-580137593);
	}

	private void showIntensity(object sender, EventArgs e)
	{
		FormManager.ShowForm(__FormTypes.Intensity, this);
	}

	private void showMovement(object sender, EventArgs e)
	{
		FormManager.ShowForm(__FormTypes.Movement, this);
	}

	private void showColour(object sender, EventArgs e)
	{
		FormManager.ShowForm(__FormTypes.Col, this);
	}

	private void showGobo(object sender, EventArgs e)
	{
		FormManager.ShowForm(__FormTypes.Gobo, this);
	}

	private void showBeam(object sender, EventArgs e)
	{
		FormManager.ShowForm(__FormTypes.Beam, this);
	}

	private void showOther(object sender, EventArgs e)
	{
		FormManager.ShowForm(__FormTypes.Other, this);
	}

	private void showLamp(object sender, EventArgs e)
	{
		FormManager.ShowForm(__FormTypes.Lamp, this);
	}

	private void showShapeGen(object sender, EventArgs e)
	{
		FormManager.ShowForm(__FormTypes.ShapeGen, this);
	}

	private void highlight_Click(object sender, EventArgs e)
	{
		AppController.Show.ToggleHighlight();
	}

	/// <summary>
	/// Asks first and resets from the project's root group only on Yes.
	/// </summary>
	private void resetPalettes_Click(object sender, EventArgs e)
	{
		if (MessageBox.Show(StringDecoder.DecryptString(-580137574), StringDecoder.DecryptString(-580140214), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
		{
			AppController.Show.ResetGroup(AppController.ActiveProject().RootGroup);
		}
	}

	private void clearProgrammer_Click(object sender, EventArgs e)
	{
		AppController.Show.ClearAll();
	}

	private void release_Click(object sender, EventArgs e)
	{
		AppController.Show.ClearScene(false);
	}

	private void clearPreview_Click(object sender, EventArgs e)
	{
		AppController.Show.ClearPrimary();
	}

	/// <summary>
	/// When the programmer has levels, the user chooses: Cancel stops, Yes clears the programmer
	/// first, and No opens the chase window with the levels kept.
	/// </summary>
	private void mnuManualChase_Click(object sender, EventArgs e)
	{
		if (AppController.Show.ActiveState.LevelCount > 0)
		{
			MessageDialog.MessageResult result = MessageDialog.ShowMessage(StringDecoder.DecryptString(-580137634), StringDecoder.DecryptString(-580158364), StringDecoder.DecryptString(-580158109), StringDecoder.DecryptString(-580158103), StringDecoder.DecryptString(-580161352), MessageDialog.IconKind.Warning);
			if (result == MessageDialog.MessageResult.Cancel)
				return;
			if (result == MessageDialog.MessageResult.Yes)
			{
				clearProgrammer_Click(sender, e);
			}
		}
		FormManager.ShowForm(__FormTypes.ManualChase, this);
	}

	/// <summary>
	/// Each click creates a new progress window and keeps only the newest in progressForm.
	/// </summary>
	private void mnuProgress_Click(object sender, EventArgs e)
	{
		progressForm = new ProgressForm2();
		progressForm.MdiParent = this;
		progressForm.Show();
	}

	/// <summary>
	/// MdiChildren returns an array, so closing children inside the loop is fine; when no fixtures
	/// window exists, GetFormInstance's result matches no child and every child is closed.
	/// </summary>
	private void mnuCloseAllButFixtures_Click(object sender, EventArgs e)
	{
		Form fixtures = FormManager.GetFormInstance(__FormTypes.Fixtures);
		foreach (Form childForm in MdiChildren)
		{
			if (childForm != fixtures)
			{
				childForm.Close();
			}
		}
	}

	/// <summary>
	/// Keeps control surface windows open and closes every other MDI child.
	/// </summary>
	private void mnuCloseWindows_Click(object sender, EventArgs e)
	{
		foreach (Form childForm in MdiChildren)
		{
			if (!(childForm is ControlSurfaceBase))
			{
				childForm.Close();
			}
		}
	}

	/// <summary>
	/// Callback for windows opened with ShowFormWithCallback. On success with a FormHost sender, it
	/// shows an information message naming the form type unless a user setting suppresses it.
	/// Ticking the dialog's check box sets the Checked flag in the result, and that stores the
	/// suppress setting. On failure, a non-empty message is shown as a warning.
	/// </summary>
	private void formInvoked(object sender, string message, bool failed)
	{
		FormHost host = sender as FormHost;
		if (!failed)
		{
			if (host == null)
				return;

			if (!SettingsStore.GetBool(StringDecoder.DecryptString(-580137690), false, StoreScope.User)
				&& (MessageDialog.ShowMessage(StringDecoder.DecryptString(-580137670) + host.GetFormType().ToString() + StringDecoder.DecryptString(-580137747), StringDecoder.DecryptString(-580137905), StringDecoder.DecryptString(-580161441), string.Empty, string.Empty, StringDecoder.DecryptString(-580137892), MessageDialog.IconKind.Information) & MessageDialog.MessageResult.Checked) != 0)
			{
				SettingsStore.StoreSetting(StringDecoder.DecryptString(-580137690), true, StoreScope.User, AccessLevel.Normal);
				return;
			}
		}
		else if (message != string.Empty)
		{
			MessageDialog.ShowMessage(message, StringDecoder.DecryptString(-580137864), StringDecoder.DecryptString(-580161441), string.Empty, string.Empty, MessageDialog.IconKind.Warning);
		}
	}
	#endregion

	#region Status Bar
	public void showStatus(string text)
	{
		showStatusMessage(text, null);
	}

	/// <summary>
	/// An unknown key or a failed lookup leaves the icon null, so the text is still shown without
	/// an icon.
	/// </summary>
	public void showStatusWithIcon(string text, string iconKey)
	{
		Image icon = null;
		try
		{
			icon = imlStatus.Images[iconKey];
		}
		catch
		{
		}
		showStatusMessage(text, icon);
	}

	/// <summary>
	/// Builds the idle hint from the key name of the first hotkey bound to the Help action, or
	/// returns empty when there is none.
	/// </summary>
	private string getHelpHint()
	{
		if (AppController.ActiveProject() == null)
			return string.Empty;

		HotKeyBinding[] bindings = AppController.ActiveProject().FindHotkeysByAction(__HotKeyAction.Help);
		if (bindings == null || bindings.Length == 0)
			return string.Empty;

		return StringDecoder.DecryptString(-580137955) + KeyNames.GetKeyName(bindings[0].Key) + StringDecoder.DecryptString(-580137952);
	}

	/// <summary>
	/// From another thread it calls SetStatusUI through Invoke and waits for it. InvokeRequired is
	/// false before the window handle exists, so early calls reach the IsHandleCreated check, and
	/// their text gets a prefix.
	/// </summary>
	public void showStatusMessage(string text, Image icon)
	{
		if (this.InvokeRequired)
		{
			this.Invoke(m_dlgt_setStatus, new object[] { text, icon });
			return;
		}

		if (!this.IsHandleCreated)
		{
			SetStatusUI(StringDecoder.DecryptString(-580137921) + text, icon);
			return;
		}

		SetStatusUI(text, icon);
	}

	/// <summary>
	/// Each message starts the five-second timer that later restores the help hint.
	/// </summary>
	private void SetStatusUI(string text, Image icon)
	{
		lblStatus.Text = text;
		lblStatusIcon.Image = icon;
		m_tmrDispText.Start();
	}

	public bool isFlashVisible()
	{
		return indInputActivity.Visible;
	}

	/// <summary>
	/// Showing starts the timer that hides the indicator five seconds later; hiding leaves the
	/// timer alone.
	/// </summary>
	public void setFlashVisible(bool visible)
	{
		indInputActivity.Visible = visible;
		if (visible)
		{
			m_tmrIndicator.Start();
		}
	}

	public bool isIconOneVisible()
	{
		return indNoNet.Visible;
	}

	public void setIconOneVisible(bool visible)
	{
		indNoNet.Visible = visible;
	}

	public bool isIconTwoVisible()
	{
		return indNetActivity.Visible;
	}

	public void setIconTwoVisible(bool visible)
	{
		indNetActivity.Visible = visible;
	}

	public bool isIconThreeVisible()
	{
		return indMidiActivity.Visible;
	}

	public void setIconThreeVisible(bool visible)
	{
		indMidiActivity.Visible = visible;
	}

	/// <summary>
	/// True once MainForm_FormClosing has passed its confirmation and started shutting down.
	/// </summary>
	public bool isShutdown2()
	{
		return m_bShutdown;
	}

	public void updatePendingLabel()
	{
		indPending.Visible = pendingItems.Count > 0;
	}

	private void statusStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
	{
	}
	#endregion

	/// <summary>
	/// Only a close by the user asks for confirmation, and No cancels it. Any other close reason,
	/// or Yes, saves the window geometry, auto-saves if needed, sets the shutdown flag and closes
	/// the project, in that order.
	/// </summary>
	private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
	{
		if (e.CloseReason == CloseReason.UserClosing
			&& MessageDialog.ShowMessage(StringDecoder.DecryptString(-580144340), StringDecoder.DecryptString(-580144425), StringDecoder.DecryptString(-580158109), StringDecoder.DecryptString(-580158103), string.Empty, MessageDialog.IconKind.Warning) == MessageDialog.MessageResult.No)
		{
			e.Cancel = true;
			return;
		}

		int width, height;
		// When maximized or minimized, RestoreBounds gives the normal-state size, so the next
		// start gets a usable size; WindowState itself is stored as it is.
		if (WindowState == FormWindowState.Normal)
		{
			width = this.Width;
			height = this.Height;
		}
		else
		{
			width = RestoreBounds.Width;
			height = RestoreBounds.Height;
		}

		SettingsStore.StoreSetting(StringDecoder.DecryptString(-580140032), width, StoreScope.Local, AccessLevel.Normal);
		SettingsStore.StoreSetting(StringDecoder.DecryptString(-580140006), height, StoreScope.Local, AccessLevel.Normal);
		SettingsStore.StoreSetting(StringDecoder.DecryptString(-580139981), WindowState, StoreScope.Local, AccessLevel.Normal);

		AppController.AutoSaveIfNeeded();
		// Set before CloseProject so code running while the project closes can check isShutdown2.
		m_bShutdown = true;
		AppController.CloseProject();
	}

	private void MainForm_KeyDown(object sender, KeyEventArgs e)
	{
		queueKey(e.KeyCode, true);
	}

	private void MainForm_KeyUp(object sender, KeyEventArgs e)
	{
		queueKey(e.KeyCode, false);
	}

	/// <summary>
	/// Hands a key the window receives (KeyPreview) to the hot keys. They track the modifiers by
	/// their left and right keys, where the window's key events name them ControlKey, ShiftKey and
	/// Menu.
	/// </summary>
	private static void queueKey(Keys key, bool down)
	{
		if (key == Keys.ControlKey)
			key = Keys.LControlKey;
		else if (key == Keys.ShiftKey)
			key = Keys.LShiftKey;
		else if (key == Keys.Menu)
			key = Keys.LMenu;
		// Enabled carries the key state, true on down and false on up; both Shift keys arrive as
		// ShiftKey, so either one is queued as LShiftKey.
		AppController.QueueWork(new KeyBinding { Key = key, Enabled = down });
	}

	private void mnuPreviewLevels_Click(object sender, EventArgs e)
	{
		LevelManagerForm levels = new LevelManagerForm(AppController.Show.PrimaryState);
		levels.SetParentForm(this);
		levels.Show();
	}

	public ImageList getIconList()
	{
		return imlStatus;
	}

	private void addSeparator()
	{
		ButtonPainter.AdjustLastButtonMargin(pnlButtons);
	}

	/// <summary>
	/// The button is appended to pnlButtons through ButtonPainter and shares the form's tooltip.
	/// </summary>
	private ImageToggleButton addButton(string text, string imageName, EventHandler handler)
	{
		return ButtonPainter.CreateImageButton(pnlButtons, text, imageName, handler, toolTip);
	}

	private ImageToggleButton addButtonWithOptions(string text, string imageName, EventHandler handler, bool toggle, int width)
	{
		return ButtonPainter.CreateImageButtonWithOptions(pnlButtons, text, imageName, handler, toolTip, toggle, width);
	}

	private Image GetImage(string name)
	{
		return ButtonPainter.GetResourceImage(name);
	}

	private void indNetActivity_Click(object sender, EventArgs e)
	{
	}

	public string getHelpTopic()
	{
		return StringDecoder.DecryptString(-580144517);
	}

	/// <summary>
	/// The toolbar, command bar and status bar default to shown and the spectrum to hidden; the
	/// command bar also needs the Standard license even when its setting is true.
	/// </summary>
	public void restoreMenuState()
	{
		mnuShowToolbar.Checked = SettingsStore.GetBool(StringDecoder.DecryptString(-580137282), true, StoreScope.User);
		mnuShowCommandBar.Checked = SettingsStore.GetBool(StringDecoder.DecryptString(-580137396), true, StoreScope.User) && AppController.LicenseGate.HasMode(AccessLevel2.Standard);
		mnuShowSpectrum.Checked = SettingsStore.GetBool(StringDecoder.DecryptString(-580137369), false, StoreScope.User);
		mnuShowStatusBar.Checked = SettingsStore.GetBool(StringDecoder.DecryptString(-580137345), true, StoreScope.User);

		pnlButtons.Visible = mnuShowToolbar.Checked;
		pnlCommand.Visible = mnuShowCommandBar.Checked;
		spectrum.Visible = mnuShowSpectrum.Checked;
		statusStrip.Visible = mnuShowStatusBar.Checked;
	}

	/// <summary>
	/// Restricted uses the same menu text as Unlocked; any other state leaves the text unchanged.
	/// </summary>
	public void setPlaybackText(PlaybackState state)
	{
		switch (state)
		{
			case PlaybackState.Locked:
				mnuLockControl.Text = StringDecoder.DecryptString(-580144628);
				return;
			case PlaybackState.Unlocked:
			case PlaybackState.Restricted:
				mnuLockControl.Text = StringDecoder.DecryptString(-580144616);
				return;
			default:
				return;
		}
	}

	/// <summary>
	/// Wired to both Move and Resize, so the notification window is placed again whenever the main
	/// window moves or changes size.
	/// </summary>
	private void MainForm_LayoutChanged(object sender, EventArgs e)
	{
		if (notificationForm != null)
		{
			notificationForm.PositionWindow();
		}
	}

	private void mnuInputBindings_Click(object sender, EventArgs e)
	{
		FormManager.ShowFormWithCallback(__FormTypes.InputBindings, this, new FormManager.FormInvokeHandler(formInvoked));
	}

	private void mnuDiagnostics_Click(object sender, EventArgs e)
	{
		DiagnosticsForm diagnostics = new DiagnosticsForm();
		diagnostics.MdiParent = this;
		diagnostics.Show();
	}

	private void mnuKeepInBounds_Click(object sender, EventArgs e)
	{
		FormManager.KeepFormsInBounds();
	}

	/// <summary>
	/// Shows the report text from CheckProtectedFiles, with an information icon when the check
	/// reports valid and a warning icon otherwise.
	/// </summary>
	private void mnuCheckFiles_Click(object sender, EventArgs e)
	{
		OpenFileDialog dialog = new OpenFileDialog();
		dialog.Title = StringDecoder.DecryptString(-580144586);
		dialog.Filter = StringDecoder.DecryptString(-580144683);
		dialog.InitialDirectory = Application.StartupPath;
		if (dialog.ShowDialog() == DialogResult.OK)
		{
			bool valid = false;
			string result = AppController.LicenseGate.CheckProtectedFiles(out valid, dialog.FileName);
			MessageBoxIcon icon = valid ? MessageBoxIcon.Information : MessageBoxIcon.Warning;
			MessageBox.Show(result, StringDecoder.DecryptString(-580144663), MessageBoxButtons.OK, icon);
		}
	}

	/// <summary>
	/// Turns off the process-wide cross-thread check while components and the base form are
	/// disposed, then sets it to true afterwards, whatever its earlier value was.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		Control.CheckForIllegalCrossThreadCalls = false;
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
		Control.CheckForIllegalCrossThreadCalls = true;
	}

	#region Windows Form Designer generated code
	/// <summary>
	/// Creates the menus, status strip, panels and image lists, and wires most menu actions as
	/// inline handlers. mnuWindow is the MDI window list, IsMdiContainer makes this the parent of
	/// the child windows, and KeyPreview sends keys to MainForm_KeyDown and MainForm_KeyUp before
	/// the focused control. mnuArrange reuses mnuKeepInBounds_Click. mnuCreateCueList, sepShow5 and
	/// mnuDiagnostics start hidden. The imlStatus key order sets the indexes the constructor reads.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm4));
		this.menuStrip = new MenuStrip();
		this.mnuFile = new ToolStripMenuItem();
		this.mnuNew = new ToolStripMenuItem();
		this.mnuOpen = new ToolStripMenuItem();
		this.sepFile1 = new ToolStripSeparator();
		this.mnuSave = new ToolStripMenuItem();
		this.mnuSaveAs = new ToolStripMenuItem();
		this.mnuAutoSave = new ToolStripMenuItem();
		this.sepFile2 = new ToolStripSeparator();
		this.mnuPrint = new ToolStripMenuItem();
		this.mnuPrintPreview = new ToolStripMenuItem();
		this.mnuPageSetup = new ToolStripMenuItem();
		this.sepFile3 = new ToolStripSeparator();
		this.mnuExit = new ToolStripMenuItem();
		this.mnuShow = new ToolStripMenuItem();
		this.mnuFixtureManager = new ToolStripMenuItem();
		this.sepShow1 = new ToolStripSeparator();
		this.mnuOverrideMode = new ToolStripMenuItem();
		this.mnuOverrideHtp = new ToolStripMenuItem();
		this.mnuOverrideLtp = new ToolStripMenuItem();
		this.sepShow2 = new ToolStripSeparator();
		this.mnuKeyBindings = new ToolStripMenuItem();
		this.mnuInputBindings = new ToolStripMenuItem();
		this.sepShow3 = new ToolStripSeparator();
		this.mnuFixtures = new ToolStripMenuItem();
		this.mnuFixtureGroups = new ToolStripMenuItem();
		this.sepShow4 = new ToolStripSeparator();
		this.mnuGenerics = new ToolStripMenuItem();
		this.mnuMasters = new ToolStripMenuItem();
		this.mnuCommandLine = new FeatureMenuItem();
		this.sepShow5 = new ToolStripSeparator();
		this.mnuCreateCueList = new ToolStripMenuItem();
		this.sepShow6 = new ToolStripSeparator();
		this.mnuTiming = new FeatureMenuItem();
		this.sepShow7 = new ToolStripSeparator();
		this.mnuLiveStack = new ToolStripMenuItem();
		this.mnuOutputView = new ToolStripMenuItem();
		this.mnuPalettes = new ToolStripMenuItem();
		this.mnuIntensity = new ToolStripMenuItem();
		this.mnuMovement = new ToolStripMenuItem();
		this.mnuColour = new ToolStripMenuItem();
		this.mnuGobo = new ToolStripMenuItem();
		this.mnuBeam = new ToolStripMenuItem();
		this.mnuOther = new ToolStripMenuItem();
		this.mnuShapeGen = new ToolStripMenuItem();
		this.sepPalettes1 = new ToolStripSeparator();
		this.mnuHighlight = new ToolStripMenuItem();
		this.sepPalettes2 = new ToolStripSeparator();
		this.mnuLamp = new ToolStripMenuItem();
		this.mnuResetPalettes = new ToolStripMenuItem();
		this.mnuProgrammer = new ToolStripMenuItem();
		this.mnuClearProgrammer = new ToolStripMenuItem();
		this.mnuRecord = new FeatureMenuItem();
		this.sepProgrammer1 = new ToolStripSeparator();
		this.mnuRelease = new ToolStripMenuItem();
		this.mnuClearPreview = new ToolStripMenuItem();
		this.sepProgrammer2 = new ToolStripSeparator();
		this.mnuMergePreview = new ToolStripMenuItem();
		this.sepProgrammer3 = new ToolStripSeparator();
		this.mnuProgrammerLevels = new ToolStripMenuItem();
		this.mnuPreviewLevels = new ToolStripMenuItem();
		this.mnuLibrary = new ToolStripMenuItem();
		this.mnuStateLibrary = new ToolStripMenuItem();
		this.mnuCueLibrary = new ToolStripMenuItem();
		this.mnuCueListLibrary = new ToolStripMenuItem();
		this.mnuCustomPalettes = new FeatureMenuItem();
		this.mnuCues = new ToolStripMenuItem();
		this.mnuCueEdit = new FeatureMenuItem();
		this.mnuCueListEdit = new FeatureMenuItem();
		this.sepCues1 = new ToolStripSeparator();
		this.mnuManualChase = new FeatureMenuItem();
		this.mnuAutoChase = new FeatureMenuItem();
		this.mnuControl = new ToolStripMenuItem();
		this.mnuSubmasters = new ToolStripMenuItem();
		this.mnuSubkeys = new ToolStripMenuItem();
		this.mnuSetup = new ToolStripMenuItem();
		this.mnuUniverseManager = new ToolStripMenuItem();
		this.mnuMidiSubmasters = new ToolStripMenuItem();
		this.sepSetup1 = new ToolStripSeparator();
		this.mnuOptions = new ToolStripMenuItem();
		this.sepSetup2 = new ToolStripSeparator();
		this.mnuExternal = new ToolStripMenuItem();
		this.mnuLockControl = new ToolStripMenuItem();
		this.mnuDiagnostics = new ToolStripMenuItem();
		this.mnuTools = new ToolStripMenuItem();
		this.mnuFixtureEditor = new ToolStripMenuItem();
		this.sepTools1 = new ToolStripSeparator();
		this.mnuProgress = new ToolStripMenuItem();
		this.mnuWindow = new ToolStripMenuItem();
		this.mnuKeepInBounds = new ToolStripMenuItem();
		this.mnuToolbars = new ToolStripMenuItem();
		this.mnuShowToolbar = new ToolStripMenuItem();
		this.mnuShowCommandBar = new FeatureMenuItem();
		this.mnuShowSpectrum = new ToolStripMenuItem();
		this.mnuShowStatusBar = new ToolStripMenuItem();
		this.sepWindow1 = new ToolStripSeparator();
		this.mnuCloseAll = new ToolStripMenuItem();
		this.mnuCloseAllButFixtures = new ToolStripMenuItem();
		this.mnuCloseWindows = new ToolStripMenuItem();
		this.mnuArrange = new ToolStripMenuItem();
		this.mnuHelp = new ToolStripMenuItem();
		this.mnuHelpContents = new ToolStripMenuItem();
		this.sepHelp1 = new ToolStripSeparator();
		this.mnuAbout = new ToolStripMenuItem();
		this.mnuCheckFiles = new ToolStripMenuItem();
		this.statusStrip = new StatusStrip();
		this.lblStatusIcon = new ToolStripStatusLabel();
		this.lblStatus = new ToolStripStatusLabel();
		this.lblSpring = new ToolStripStatusLabel();
		this.indInputActivity = new ToolStripStatusLabel();
		this.indDispatch = new ToolStripStatusLabel();
		this.indOFFW = new ToolStripStatusLabel();
		this.indNoNet = new ToolStripStatusLabel();
		this.indNetActivity = new ToolStripStatusLabel();
		this.indMidiActivity = new ToolStripStatusLabel();
		this.indPending = new ToolStripStatusLabel();
		this.lblMode = new ToolStripStatusLabel();
		this.btnStartup = new ToolStripSplitButton();
		this.lblUnused = new ToolStripStatusLabel();
		this.toolTipMain = new System.Windows.Forms.ToolTip(this.components);
		this.bottomToolStripPanel = new ToolStripPanel();
		this.spectrum = new SpectrumDisplay();
		this.imlToolbar = new ImageList(this.components);
		this.imlMisc = new ImageList(this.components);
		this.leftToolStripPanel = new ToolStripPanel();
		this.rightToolStripPanel = new ToolStripPanel();
		this.bottomToolStripPanel2 = new ToolStripPanel();
		this.imlSmall = new ImageList(this.components);
		this.imlStatus = new ImageList(this.components);
		this.pnlButtons = new FlowLayoutPanel();
		this.pnlCommand = new Panel();
		this.txtCommand = new AutoSuggestTextBox();
		this.lblCommand = new Label();
		this.menuStrip.SuspendLayout();
		this.statusStrip.SuspendLayout();
		this.pnlCommand.SuspendLayout();
		this.SuspendLayout();
		// 
		// menuStrip
		// 
		this.menuStrip.Items.AddRange(new ToolStripItem[] {
			this.mnuFile,
			this.mnuShow,
			this.mnuPalettes,
			this.mnuProgrammer,
			this.mnuLibrary,
			this.mnuCues,
			this.mnuControl,
			this.mnuSetup,
			this.mnuTools,
			this.mnuWindow,
			this.mnuHelp});
		this.menuStrip.Location = new Point(0, 0);
		this.menuStrip.MdiWindowListItem = this.mnuWindow;
		this.menuStrip.Name = StringDecoder.DecryptString(-580144768);
		this.menuStrip.Padding = new Padding(7, 2, 0, 2);
		this.menuStrip.RenderMode = ToolStripRenderMode.Professional;
		this.menuStrip.Size = new Size(1628, 24);
		this.menuStrip.TabIndex = 0;
		this.menuStrip.Text = StringDecoder.DecryptString(-580144752);
		// 
		// mnuFile
		// 
		this.mnuFile.DropDownItems.AddRange(new ToolStripItem[] {
			this.mnuNew,
			this.mnuOpen,
			this.sepFile1,
			this.mnuSave,
			this.mnuSaveAs,
			this.mnuAutoSave,
			this.sepFile2,
			this.mnuPrint,
			this.mnuPrintPreview,
			this.mnuPageSetup,
			this.sepFile3,
			this.mnuExit});
		this.mnuFile.ImageTransparentColor = SystemColors.ActiveBorder;
		this.mnuFile.Name = StringDecoder.DecryptString(-580144736);
		this.mnuFile.Size = new Size(35, 20);
		this.mnuFile.Text = StringDecoder.DecryptString(-580138405);
		// 
		// mnuNew
		// 
		this.mnuNew.Image = (Image)resources.GetObject(StringDecoder.DecryptString(-580144719));
		this.mnuNew.ImageTransparentColor = Color.Black;
		this.mnuNew.Name = StringDecoder.DecryptString(-580144816);
		this.mnuNew.ShortcutKeys = Keys.Control | Keys.N;
		this.mnuNew.Size = new Size(222, 22);
		this.mnuNew.Text = StringDecoder.DecryptString(-580144779);
		this.mnuNew.Click += new EventHandler(this.mnuNew_Click);
		// 
		// mnuOpen
		// 
		this.mnuOpen.Image = (Image)resources.GetObject(StringDecoder.DecryptString(-580144774));
		this.mnuOpen.ImageTransparentColor = Color.Black;
		this.mnuOpen.Name = StringDecoder.DecryptString(-580144872);
		this.mnuOpen.ShortcutKeys = Keys.Control | Keys.O;
		this.mnuOpen.Size = new Size(222, 22);
		this.mnuOpen.Text = StringDecoder.DecryptString(-580144836);
		this.mnuOpen.Click += new EventHandler(this.mnuOpen_Click);
		// 
		// sepFile1
		// 
		this.sepFile1.Name = StringDecoder.DecryptString(-580144960);
		this.sepFile1.Size = new Size(219, 6);
		// 
		// mnuSave
		// 
		this.mnuSave.Image = (Image)resources.GetObject(StringDecoder.DecryptString(-580144922));
		this.mnuSave.ImageTransparentColor = Color.Black;
		this.mnuSave.Name = StringDecoder.DecryptString(-580145020);
		this.mnuSave.ShortcutKeys = Keys.Control | Keys.S;
		this.mnuSave.Size = new Size(222, 22);
		this.mnuSave.Text = StringDecoder.DecryptString(-580170819);
		this.mnuSave.Click += new EventHandler(this.mnuSave_Click);
		// 
		// mnuSaveAs
		// 
		this.mnuSaveAs.Name = StringDecoder.DecryptString(-580145000);
		this.mnuSaveAs.Size = new Size(222, 22);
		this.mnuSaveAs.Text = StringDecoder.DecryptString(-580144966);
		this.mnuSaveAs.Click += new EventHandler(delegate(object sender, EventArgs e)
		{
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			dialog.Filter = StringDecoder.DecryptString(-580137181);
			if (dialog.ShowDialog(this) == DialogResult.OK)
			{
				AppController.SaveProject(dialog.FileName);
			}
		});
		// 
		// mnuAutoSave
		// 
		this.mnuAutoSave.Name = StringDecoder.DecryptString(-580145077);
		this.mnuAutoSave.Size = new Size(222, 22);
		this.mnuAutoSave.Text = StringDecoder.DecryptString(-580145045);
		this.mnuAutoSave.Click += new EventHandler(delegate(object sender, EventArgs e)
		{
			AppController.SetAutoSave(!AppController.GetAutoSave());
			mnuAutoSave.Checked = AppController.GetAutoSave();
		});
		// 
		// sepFile2
		// 
		this.sepFile2.Name = StringDecoder.DecryptString(-580145030);
		this.sepFile2.Size = new Size(219, 6);
		// 
		// mnuPrint
		// 
		this.mnuPrint.Image = (Image)resources.GetObject(StringDecoder.DecryptString(-580145136));
		this.mnuPrint.ImageTransparentColor = Color.Black;
		this.mnuPrint.Name = StringDecoder.DecryptString(-580145091);
		this.mnuPrint.ShortcutKeys = Keys.Control | Keys.P;
		this.mnuPrint.Size = new Size(222, 22);
		this.mnuPrint.Text = StringDecoder.DecryptString(-580143152);
		this.mnuPrint.Click += new EventHandler(delegate(object sender, EventArgs e)
		{
			if (docToPrint == null)
			{
				docToPrint = PrintHelper.CreatePrintDocument(false);
			}
			PrintHelper.ShowPrintDialog(docToPrint);
		});
		// 
		// mnuPrintPreview
		// 
		this.mnuPrintPreview.Image = (Image)resources.GetObject(StringDecoder.DecryptString(-580143115));
		this.mnuPrintPreview.ImageTransparentColor = Color.Black;
		this.mnuPrintPreview.Name = StringDecoder.DecryptString(-580143205);
		this.mnuPrintPreview.Size = new Size(222, 22);
		this.mnuPrintPreview.Text = StringDecoder.DecryptString(-580143289);
		this.mnuPrintPreview.Click += new EventHandler(delegate(object sender, EventArgs e)
		{
			if (docToPrint == null)
			{
				docToPrint = PrintHelper.CreatePrintDocument(false);
			}
			PrintHelper.ShowPrintPreview(docToPrint);
		});
		// 
		// mnuPageSetup
		// 
		this.mnuPageSetup.Name = StringDecoder.DecryptString(-580143278);
		this.mnuPageSetup.Size = new Size(222, 22);
		this.mnuPageSetup.Text = StringDecoder.DecryptString(-580143248);
		this.mnuPageSetup.Click += new EventHandler(delegate(object sender, EventArgs e)
		{
			if (docToPrint == null)
			{
				docToPrint = PrintHelper.CreatePrintDocument(false);
			}
			PrintHelper.ShowPageSetup(docToPrint);
		});
		// 
		// sepFile3
		// 
		this.sepFile3.Name = StringDecoder.DecryptString(-580143346);
		this.sepFile3.Size = new Size(219, 6);
		// 
		// mnuExit
		// 
		this.mnuExit.Name = StringDecoder.DecryptString(-580143324);
		this.mnuExit.Size = new Size(222, 22);
		this.mnuExit.Text = StringDecoder.DecryptString(-580138383);
		this.mnuExit.Click += new EventHandler(delegate(object sender, EventArgs e)
		{
			Close();
		});
		// 
		// mnuShow
		// 
		this.mnuShow.DropDownItems.AddRange(new ToolStripItem[] {
			this.mnuFixtureManager,
			this.sepShow1,
			this.mnuOverrideMode,
			this.sepShow2,
			this.mnuKeyBindings,
			this.mnuInputBindings,
			this.sepShow3,
			this.mnuFixtures,
			this.mnuFixtureGroups,
			this.sepShow4,
			this.mnuGenerics,
			this.mnuMasters,
			this.mnuCommandLine,
			this.sepShow5,
			this.mnuCreateCueList,
			this.sepShow6,
			this.mnuTiming,
			this.sepShow7,
			this.mnuLiveStack,
			this.mnuOutputView});
		this.mnuShow.Name = StringDecoder.DecryptString(-580143304);
		this.mnuShow.Size = new Size(45, 20);
		this.mnuShow.Text = StringDecoder.DecryptString(-580143396);
		// 
		// mnuFixtureManager
		// 
		this.mnuFixtureManager.Name = StringDecoder.DecryptString(-580143392);
		this.mnuFixtureManager.Size = new Size(192, 22);
		this.mnuFixtureManager.Text = StringDecoder.DecryptString(-580143478);
		this.mnuFixtureManager.Click += new EventHandler(delegate(object sender, EventArgs e)
		{
			showFixtureManager();
		});
		// 
		// sepShow1
		// 
		this.sepShow1.Name = StringDecoder.DecryptString(-580143453);
		this.sepShow1.Size = new Size(189, 6);
		// 
		// mnuOverrideMode
		// 
		this.mnuOverrideMode.DropDownItems.AddRange(new ToolStripItem[] {
			this.mnuOverrideHtp,
			this.mnuOverrideLtp});
		this.mnuOverrideMode.Name = StringDecoder.DecryptString(-580143431);
		this.mnuOverrideMode.Size = new Size(192, 22);
		this.mnuOverrideMode.Text = StringDecoder.DecryptString(-580143516);
		// 
		// mnuOverrideHtp
		// 
		this.mnuOverrideHtp.Checked = true;
		this.mnuOverrideHtp.CheckState = CheckState.Checked;
		this.mnuOverrideHtp.Name = StringDecoder.DecryptString(-580143490);
		this.mnuOverrideHtp.Size = new Size(176, 22);
		this.mnuOverrideHtp.Text = StringDecoder.DecryptString(-580143582);
		this.mnuOverrideHtp.Click += new EventHandler(this.mnuOverrideHtp_Click);
		// 
		// mnuOverrideLtp
		// 
		this.mnuOverrideLtp.Name = StringDecoder.DecryptString(-580143558);
		this.mnuOverrideLtp.Size = new Size(176, 22);
		this.mnuOverrideLtp.Text = StringDecoder.DecryptString(-580143643);
		this.mnuOverrideLtp.Click += new EventHandler(this.mnuOverrideLtp_Click);
		// 
		// sepShow2
		// 
		this.sepShow2.Name = StringDecoder.DecryptString(-580126857);
		this.sepShow2.Size = new Size(189, 6);
		// 
		// mnuKeyBindings
		// 
		this.mnuKeyBindings.Name = StringDecoder.DecryptString(-580143628);
		this.mnuKeyBindings.Size = new Size(192, 22);
		this.mnuKeyBindings.Text = StringDecoder.DecryptString(-580143727);
		this.mnuKeyBindings.Click += new EventHandler(delegate(object sender, EventArgs e)
		{
			FormManager.ShowForm(__FormTypes.KeyBindings, this);
		});
		// 
		// mnuInputBindings
		// 
		this.mnuInputBindings.Name = StringDecoder.DecryptString(-580143699);
		this.mnuInputBindings.Size = new Size(192, 22);
		this.mnuInputBindings.Text = StringDecoder.DecryptString(-580143801);
		this.mnuInputBindings.Click += new EventHandler(this.mnuInputBindings_Click);
		// 
		// sepShow3
		// 
		this.sepShow3.Name = StringDecoder.DecryptString(-580143789);
		this.sepShow3.Size = new Size(189, 6);
		// 
		// mnuFixtures
		// 
		this.mnuFixtures.Name = StringDecoder.DecryptString(-580143766);
		this.mnuFixtures.Size = new Size(192, 22);
		this.mnuFixtures.Text = StringDecoder.DecryptString(-580143862);
		this.mnuFixtures.Click += new EventHandler(this.mnuFixtures_Click);
		// 
		// mnuFixtureGroups
		// 
		this.mnuFixtureGroups.Name = StringDecoder.DecryptString(-580143836);
		this.mnuFixtureGroups.Size = new Size(192, 22);
		this.mnuFixtureGroups.Text = StringDecoder.DecryptString(-580143921);
		this.mnuFixtureGroups.Click += new EventHandler(delegate(object sender, EventArgs e)
		{
			FormManager.ShowForm(__FormTypes.FixtGroups, this);
		});
		// 
		// sepShow4
		// 
		this.sepShow4.Name = StringDecoder.DecryptString(-580143911);
		this.sepShow4.Size = new Size(189, 6);
		// 
		// mnuGenerics
		// 
		this.mnuGenerics.Name = StringDecoder.DecryptString(-580143873);
		this.mnuGenerics.Size = new Size(192, 22);
		this.mnuGenerics.Text = StringDecoder.DecryptString(-580143963);
		this.mnuGenerics.Click += new EventHandler(delegate(object sender, EventArgs e)
		{
			FormManager.ShowForm(__FormTypes.Generics, this);
		});
		// 
		// mnuMasters
		// 
		this.mnuMasters.Name = StringDecoder.DecryptString(-580143942);
		this.mnuMasters.Size = new Size(192, 22);
		this.mnuMasters.Text = StringDecoder.DecryptString(-580144037);
		this.mnuMasters.Click += new EventHandler(this.mnuMasters_Click);
		// 
		// mnuCommandLine
		// 
		this.mnuCommandLine.SetRequiredFeature(AccessLevel2.Standard);
		this.mnuCommandLine.Name = StringDecoder.DecryptString(-580144020);
		this.mnuCommandLine.Size = new Size(192, 22);
		this.mnuCommandLine.Text = StringDecoder.DecryptString(-580144119);
		this.mnuCommandLine.SetCustomTooltip(string.Empty);
		this.mnuCommandLine.AddClickHandler(new EventHandler(delegate(object sender, EventArgs e)
		{
			FormManager.ShowForm(__FormTypes.CommandLine, this);
		}));
		// 
		// sepShow5
		// 
		this.sepShow5.Name = StringDecoder.DecryptString(-580127230);
		this.sepShow5.Size = new Size(189, 6);
		this.sepShow5.Visible = false;
		// 
		// mnuCreateCueList
		// 
		this.mnuCreateCueList.Name = StringDecoder.DecryptString(-580144091);
		this.mnuCreateCueList.Size = new Size(192, 22);
		this.mnuCreateCueList.Text = StringDecoder.DecryptString(-580137593);
		this.mnuCreateCueList.Visible = false;
		this.mnuCreateCueList.Click += new EventHandler(delegate(object sender, EventArgs e)
		{
			if (AppController.ActiveProject().GetCueList(0d) == null)
			{
				CueList cueList = AppController.ActiveProject().CreateCueList(0d);
				cueList.SetDisplayName(StringDecoder.DecryptString(-580137518));
				AppController.AutoSaveIfNeeded();
				setShowLoaded(true);
			}
		});
		// 
		// sepShow6
		// 
		this.sepShow6.Name = StringDecoder.DecryptString(-580142144);
		this.sepShow6.Size = new Size(189, 6);
		// 
		// mnuTiming
		// 
		this.mnuTiming.SetRequiredFeature(AccessLevel2.Pro);
		this.mnuTiming.Name = StringDecoder.DecryptString(-580142106);
		this.mnuTiming.Size = new Size(192, 22);
		this.mnuTiming.Text = StringDecoder.DecryptString(-580142207);
		this.mnuTiming.SetCustomTooltip(string.Empty);
		this.mnuTiming.AddClickHandler(new EventHandler(this.mnuTiming_Click));
		// 
		// sepShow7
		// 
		this.sepShow7.Name = StringDecoder.DecryptString(-580142181);
		this.sepShow7.Size = new Size(189, 6);
		// 
		// mnuLiveStack
		// 
		this.mnuLiveStack.Name = StringDecoder.DecryptString(-580142159);
		this.mnuLiveStack.Size = new Size(192, 22);
		this.mnuLiveStack.Text = StringDecoder.DecryptString(-580142256);
		this.mnuLiveStack.Click += new EventHandler(delegate(object sender, EventArgs e)
		{
			FormManager.ShowForm(__FormTypes.LiveStack, this);
		});
		// 
		// mnuOutputView
		// 
		this.mnuOutputView.Name = StringDecoder.DecryptString(-580142226);
		this.mnuOutputView.Size = new Size(192, 22);
		this.mnuOutputView.Text = StringDecoder.DecryptString(-580142328);
		this.mnuOutputView.Click += new EventHandler(delegate(object sender, EventArgs e)
		{
			FormManager.ShowForm(__FormTypes.OutputView, this);
		});
		// 
		// mnuPalettes
		// 
		this.mnuPalettes.DropDownItems.AddRange(new ToolStripItem[] {
			this.mnuIntensity,
			this.mnuMovement,
			this.mnuColour,
			this.mnuGobo,
			this.mnuBeam,
			this.mnuOther,
			this.mnuShapeGen,
			this.sepPalettes1,
			this.mnuHighlight,
			this.sepPalettes2,
			this.mnuLamp,
			this.mnuResetPalettes});
		this.mnuPalettes.ImageTransparentColor = Color.Transparent;
		this.mnuPalettes.Name = StringDecoder.DecryptString(-580142303);
		this.mnuPalettes.Size = new Size(53, 20);
		this.mnuPalettes.Text = StringDecoder.DecryptString(-580142398);
		// 
		// mnuIntensity
		// 
		this.mnuIntensity.Name = StringDecoder.DecryptString(-580142381);
		this.mnuIntensity.Size = new Size(172, 22);
		this.mnuIntensity.Text = StringDecoder.DecryptString(-580142351);
		this.mnuIntensity.Click += new EventHandler(this.showIntensity);
		// 
		// mnuMovement
		// 
		this.mnuMovement.Name = StringDecoder.DecryptString(-580142449);
		this.mnuMovement.Size = new Size(172, 22);
		this.mnuMovement.Text = StringDecoder.DecryptString(-580142417);
		this.mnuMovement.Click += new EventHandler(this.showMovement);
		// 
		// mnuColour
		// 
		this.mnuColour.Name = StringDecoder.DecryptString(-580142401);
		this.mnuColour.Size = new Size(172, 22);
		this.mnuColour.Text = StringDecoder.DecryptString(-580142511);
		this.mnuColour.Click += new EventHandler(this.showColour);
		// 
		// mnuGobo
		// 
		this.mnuGobo.Name = StringDecoder.DecryptString(-580142493);
		this.mnuGobo.Size = new Size(172, 22);
		this.mnuGobo.Text = StringDecoder.DecryptString(-580142585);
		this.mnuGobo.Click += new EventHandler(this.showGobo);
		// 
		// mnuBeam
		// 
		this.mnuBeam.Name = StringDecoder.DecryptString(-580142581);
		this.mnuBeam.Size = new Size(172, 22);
		this.mnuBeam.Text = StringDecoder.DecryptString(-580142545);
		this.mnuBeam.Click += new EventHandler(this.showBeam);
		// 
		// mnuOther
		// 
		this.mnuOther.Name = StringDecoder.DecryptString(-580142541);
		this.mnuOther.Size = new Size(172, 22);
		this.mnuOther.Text = StringDecoder.DecryptString(-580142628);
		this.mnuOther.Click += new EventHandler(this.showOther);
		// 
		// mnuShapeGen
		// 
		this.mnuShapeGen.Name = StringDecoder.DecryptString(-580142604);
		this.mnuShapeGen.Size = new Size(172, 22);
		this.mnuShapeGen.Text = StringDecoder.DecryptString(-580142691);
		this.mnuShapeGen.Click += new EventHandler(this.showShapeGen);
		// 
		// sepPalettes1
		// 
		this.sepPalettes1.Name = StringDecoder.DecryptString(-580142667);
		this.sepPalettes1.Size = new Size(169, 6);
		// 
		// mnuHighlight
		// 
		this.mnuHighlight.Name = StringDecoder.DecryptString(-580142772);
		this.mnuHighlight.Size = new Size(172, 22);
		this.mnuHighlight.Text = StringDecoder.DecryptString(-580142738);
		this.mnuHighlight.Click += new EventHandler(this.highlight_Click);
		// 
		// sepPalettes2
		// 
		this.sepPalettes2.Name = StringDecoder.DecryptString(-580142736);
		this.sepPalettes2.Size = new Size(169, 6);
		// 
		// mnuLamp
		// 
		this.mnuLamp.Name = StringDecoder.DecryptString(-580142825);
		this.mnuLamp.Size = new Size(172, 22);
		this.mnuLamp.Text = StringDecoder.DecryptString(-580142805);
		this.mnuLamp.Click += new EventHandler(this.showLamp);
		// 
		// mnuResetPalettes
		// 
		this.mnuResetPalettes.Name = StringDecoder.DecryptString(-580142785);
		this.mnuResetPalettes.Size = new Size(172, 22);
		this.mnuResetPalettes.Text = StringDecoder.DecryptString(-580129771);
		this.mnuResetPalettes.Click += new EventHandler(this.resetPalettes_Click);
		// 
		// mnuProgrammer
		// 
		this.mnuProgrammer.DropDownItems.AddRange(new ToolStripItem[] {
			this.mnuClearProgrammer,
			this.mnuRecord,
			this.sepProgrammer1,
			this.mnuRelease,
			this.mnuClearPreview,
			this.sepProgrammer2,
			this.mnuMergePreview,
			this.sepProgrammer3,
			this.mnuProgrammerLevels,
			this.mnuPreviewLevels});
		this.mnuProgrammer.Name = StringDecoder.DecryptString(-580142894);
		this.mnuProgrammer.Size = new Size(45, 20);
		this.mnuProgrammer.Text = StringDecoder.DecryptString(-580142859);
		// 
		// mnuClearProgrammer
		// 
		this.mnuClearProgrammer.Name = StringDecoder.DecryptString(-580142856);
		this.mnuClearProgrammer.Size = new Size(236, 22);
		this.mnuClearProgrammer.Text = StringDecoder.DecryptString(-580142944);
		this.mnuClearProgrammer.Click += new EventHandler(this.clearProgrammer_Click);
		// 
		// mnuRecord
		// 
		this.mnuRecord.SetRequiredFeature(AccessLevel2.Pro);
		this.mnuRecord.Name = StringDecoder.DecryptString(-580143037);
		this.mnuRecord.Size = new Size(236, 22);
		this.mnuRecord.Text = StringDecoder.DecryptString(-580142980);
		this.mnuRecord.SetCustomTooltip(string.Empty);
		this.mnuRecord.AddClickHandler(new EventHandler(delegate(object sender, EventArgs e)
		{
			TextInputDialog dialog = new TextInputDialog(StringDecoder.DecryptString(-580144477), StringDecoder.DecryptString(-580144570), string.Empty);
			dialog.ShowWithCallback(new TextInputDialog.ResultCallback(delegate(ActionArgs action, string text)
			{
				if (action == ActionArgs.Ok)
				{
					AppController.Show.Commit();
				}
			}), string.Empty);
		}));
		// 
		// sepProgrammer1
		// 
		this.sepProgrammer1.Name = StringDecoder.DecryptString(-580143066);
		this.sepProgrammer1.Size = new Size(233, 6);
		// 
		// mnuRelease
		// 
		this.mnuRelease.Name = StringDecoder.DecryptString(-580143044);
		this.mnuRelease.Size = new Size(236, 22);
		this.mnuRelease.Text = StringDecoder.DecryptString(-580141085);
		this.mnuRelease.Click += new EventHandler(this.release_Click);
		// 
		// mnuClearPreview
		// 
		this.mnuClearPreview.Name = StringDecoder.DecryptString(-580141064);
		this.mnuClearPreview.Size = new Size(236, 22);
		this.mnuClearPreview.Text = StringDecoder.DecryptString(-580141139);
		this.mnuClearPreview.Click += new EventHandler(this.clearPreview_Click);
		// 
		// sepProgrammer2
		// 
		this.sepProgrammer2.Name = StringDecoder.DecryptString(-580141248);
		this.sepProgrammer2.Size = new Size(233, 6);
		// 
		// mnuMergePreview
		// 
		this.mnuMergePreview.Name = StringDecoder.DecryptString(-580141209);
		this.mnuMergePreview.Size = new Size(236, 22);
		this.mnuMergePreview.Text = StringDecoder.DecryptString(-580141292);
		this.mnuMergePreview.Click += new EventHandler(delegate(object sender, EventArgs e)
		{
			AppController.Show.ActiveState.MergeStaticState(AppController.Show.PrimaryState);
			AppController.Show.ClearPrimary();
		});
		// 
		// sepProgrammer3
		// 
		this.sepProgrammer3.Name = StringDecoder.DecryptString(-580141251);
		this.sepProgrammer3.Size = new Size(233, 6);
		// 
		// mnuProgrammerLevels
		// 
		this.mnuProgrammerLevels.Name = StringDecoder.DecryptString(-580141357);
		this.mnuProgrammerLevels.Size = new Size(236, 22);
		this.mnuProgrammerLevels.Text = StringDecoder.DecryptString(-580141439);
		this.mnuProgrammerLevels.Click += new EventHandler(delegate(object sender, EventArgs e)
		{
			LevelManagerForm levels = new LevelManagerForm(AppController.Show.ActiveState);
			levels.SetParentForm(this);
			levels.Show();
		});
		// 
		// mnuPreviewLevels
		// 
		this.mnuPreviewLevels.Name = StringDecoder.DecryptString(-580141396);
		this.mnuPreviewLevels.Size = new Size(236, 22);
		this.mnuPreviewLevels.Text = StringDecoder.DecryptString(-580141479);
		this.mnuPreviewLevels.Click += new EventHandler(this.mnuPreviewLevels_Click);
		// 
		// mnuLibrary
		// 
		this.mnuLibrary.DropDownItems.AddRange(new ToolStripItem[] {
			this.mnuStateLibrary,
			this.mnuCueLibrary,
			this.mnuCueListLibrary,
			this.mnuCustomPalettes});
		this.mnuLibrary.Name = StringDecoder.DecryptString(-580141564);
		this.mnuLibrary.Size = new Size(59, 20);
		this.mnuLibrary.Text = StringDecoder.DecryptString(-580141533);
		// 
		// mnuStateLibrary
		// 
		this.mnuStateLibrary.Name = StringDecoder.DecryptString(-580141518);
		this.mnuStateLibrary.Size = new Size(163, 22);
		this.mnuStateLibrary.Text = StringDecoder.DecryptString(-580141602);
		this.mnuStateLibrary.Click += new EventHandler(delegate(object sender, EventArgs e)
		{
			FormManager.ShowForm(__FormTypes.StateLibrary, this);
		});
		// 
		// mnuCueLibrary
		// 
		this.mnuCueLibrary.Name = StringDecoder.DecryptString(-580141591);
		this.mnuCueLibrary.Size = new Size(163, 22);
		this.mnuCueLibrary.Text = StringDecoder.DecryptString(-580141673);
		this.mnuCueLibrary.Click += new EventHandler(delegate(object sender, EventArgs e)
		{
			FormManager.ShowForm(__FormTypes.CueLibrary, this);
		});
		// 
		// mnuCueListLibrary
		// 
		this.mnuCueListLibrary.Name = StringDecoder.DecryptString(-580141660);
		this.mnuCueListLibrary.Size = new Size(163, 22);
		this.mnuCueListLibrary.Text = StringDecoder.DecryptString(-580141746);
		this.mnuCueListLibrary.Click += new EventHandler(this.mnuCueListLibrary_Click);
		// 
		// mnuCustomPalettes
		// 
		this.mnuCustomPalettes.SetRequiredFeature(AccessLevel2.Pro);
		this.mnuCustomPalettes.Name = StringDecoder.DecryptString(-580141721);
		this.mnuCustomPalettes.Size = new Size(163, 22);
		this.mnuCustomPalettes.Text = StringDecoder.DecryptString(-580141823);
		this.mnuCustomPalettes.SetCustomTooltip(string.Empty);
		this.mnuCustomPalettes.AddClickHandler(new EventHandler(this.mnuCustomPalettes_Click));
		// 
		// mnuCues
		// 
		this.mnuCues.DropDownItems.AddRange(new ToolStripItem[] {
			this.mnuCueEdit,
			this.mnuCueListEdit,
			this.sepCues1,
			this.mnuManualChase,
			this.mnuAutoChase});
		this.mnuCues.Name = StringDecoder.DecryptString(-580141798);
		this.mnuCues.Size = new Size(52, 20);
		this.mnuCues.Text = StringDecoder.DecryptString(-580141765);
		// 
		// mnuCueEdit
		// 
		this.mnuCueEdit.SetRequiredFeature(AccessLevel2.Standard);
		this.mnuCueEdit.Name = StringDecoder.DecryptString(-580141876);
		this.mnuCueEdit.Size = new Size(188, 22);
		this.mnuCueEdit.Text = StringDecoder.DecryptString(-580141845);
		this.mnuCueEdit.SetCustomTooltip(string.Empty);
		this.mnuCueEdit.AddClickHandler(new EventHandler(this.mnuCueEdit_Click));
		// 
		// mnuCueListEdit
		// 
		this.mnuCueListEdit.SetRequiredFeature(AccessLevel2.Standard);
		this.mnuCueListEdit.Name = StringDecoder.DecryptString(-580141831);
		this.mnuCueListEdit.Size = new Size(188, 22);
		this.mnuCueListEdit.Text = StringDecoder.DecryptString(-580141916);
		this.mnuCueListEdit.SetCustomTooltip(string.Empty);
		this.mnuCueListEdit.AddClickHandler(new EventHandler(delegate(object sender, EventArgs e)
		{
			FormManager.ShowForm(__FormTypes.CueListEdit, this);
		}));
		// 
		// sepCues1
		// 
		this.sepCues1.Name = StringDecoder.DecryptString(-580141890);
		this.sepCues1.Size = new Size(185, 6);
		// 
		// mnuManualChase
		// 
		this.mnuManualChase.SetRequiredFeature(AccessLevel2.Basic);
		this.mnuManualChase.Name = StringDecoder.DecryptString(-580141996);
		this.mnuManualChase.Size = new Size(188, 22);
		this.mnuManualChase.Text = StringDecoder.DecryptString(-580141967);
		this.mnuManualChase.SetCustomTooltip(string.Empty);
		this.mnuManualChase.AddClickHandler(new EventHandler(this.mnuManualChase_Click));
		// 
		// mnuAutoChase
		// 
		this.mnuAutoChase.SetRequiredFeature(AccessLevel2.Basic);
		this.mnuAutoChase.Name = StringDecoder.DecryptString(-580142058);
		this.mnuAutoChase.Size = new Size(188, 22);
		this.mnuAutoChase.Text = StringDecoder.DecryptString(-580142017);
		this.mnuAutoChase.SetCustomTooltip(string.Empty);
		this.mnuAutoChase.AddClickHandler(new EventHandler(delegate(object sender, EventArgs e)
		{
			FormManager.ShowForm(__FormTypes.AutoChase, this);
		}));
		// 
		// mnuControl
		// 
		this.mnuControl.DropDownItems.AddRange(new ToolStripItem[] {
			this.mnuSubmasters,
			this.mnuSubkeys});
		this.mnuControl.Name = StringDecoder.DecryptString(-580148266);
		this.mnuControl.Size = new Size(61, 20);
		this.mnuControl.Text = StringDecoder.DecryptString(-580138425);
		// 
		// mnuSubmasters
		// 
		this.mnuSubmasters.Name = StringDecoder.DecryptString(-580148234);
		this.mnuSubmasters.Size = new Size(165, 22);
		this.mnuSubmasters.Text = StringDecoder.DecryptString(-580148336);
		this.mnuSubmasters.Click += new EventHandler(this.mnuSubmasters_Click);
		// 
		// mnuSubkeys
		// 
		this.mnuSubkeys.Name = StringDecoder.DecryptString(-580148311);
		this.mnuSubkeys.Size = new Size(165, 22);
		this.mnuSubkeys.Text = StringDecoder.DecryptString(-580148395);
		this.mnuSubkeys.Click += new EventHandler(this.mnuSubkeys_Click);
		// 
		// mnuSetup
		// 
		this.mnuSetup.DropDownItems.AddRange(new ToolStripItem[] {
			this.mnuUniverseManager,
			this.mnuMidiSubmasters,
			this.sepSetup1,
			this.mnuOptions,
			this.sepSetup2,
			this.mnuExternal,
			this.mnuLockControl,
			this.mnuDiagnostics});
		this.mnuSetup.Name = StringDecoder.DecryptString(-580148384);
		this.mnuSetup.Size = new Size(54, 20);
		this.mnuSetup.Text = StringDecoder.DecryptString(-580138385);
		// 
		// mnuUniverseManager
		// 
		this.mnuUniverseManager.Name = StringDecoder.DecryptString(-580148478);
		this.mnuUniverseManager.Size = new Size(205, 22);
		this.mnuUniverseManager.Text = StringDecoder.DecryptString(-580148438);
		this.mnuUniverseManager.Click += new EventHandler(delegate(object sender, EventArgs e)
		{
			FormManager.ShowForm(__FormTypes.UnivManager, this);
		});
		// 
		// mnuMidiSubmasters
		// 
		this.mnuMidiSubmasters.Name = StringDecoder.DecryptString(-580148543);
		this.mnuMidiSubmasters.Size = new Size(205, 22);
		this.mnuMidiSubmasters.Text = StringDecoder.DecryptString(-580148497);
		this.mnuMidiSubmasters.Click += new EventHandler(this.mnuMidiSubmasters_Click);
		// 
		// sepSetup1
		// 
		this.sepSetup1.Name = StringDecoder.DecryptString(-580126771);
		this.sepSetup1.Size = new Size(202, 6);
		// 
		// mnuOptions
		// 
		this.mnuOptions.Name = StringDecoder.DecryptString(-580179940);
		this.mnuOptions.Size = new Size(205, 22);
		this.mnuOptions.Text = StringDecoder.DecryptString(-580179907);
		this.mnuOptions.Click += new EventHandler(delegate(object sender, EventArgs e)
		{
			FormManager.ShowForm(__FormTypes.Options, this);
		});
		// 
		// sepSetup2
		// 
		this.sepSetup2.Name = StringDecoder.DecryptString(-580148607);
		this.sepSetup2.Size = new Size(202, 6);
		// 
		// mnuExternal
		// 
		this.mnuExternal.Name = StringDecoder.DecryptString(-580148569);
		this.mnuExternal.Size = new Size(205, 22);
		this.mnuExternal.Text = StringDecoder.DecryptString(-580148670);
		this.mnuExternal.Click += new EventHandler(delegate(object sender, EventArgs e)
		{
			AppController.LaunchExternalProcess();
		});
		// 
		// mnuLockControl
		// 
		this.mnuLockControl.Name = StringDecoder.DecryptString(-580148645);
		this.mnuLockControl.Size = new Size(205, 22);
		this.mnuLockControl.Text = StringDecoder.DecryptString(-580144616);
		this.mnuLockControl.Click += new EventHandler(delegate(object sender, EventArgs e)
		{
			FormManager.ShowForm(__FormTypes.LockControl, this);
		});
		// 
		// mnuDiagnostics
		// 
		this.mnuDiagnostics.Name = StringDecoder.DecryptString(-580148615);
		this.mnuDiagnostics.Size = new Size(205, 22);
		this.mnuDiagnostics.Text = StringDecoder.DecryptString(-580148711);
		this.mnuDiagnostics.Visible = false;
		this.mnuDiagnostics.Click += new EventHandler(this.mnuDiagnostics_Click);
		// 
		// mnuTools
		// 
		this.mnuTools.DropDownItems.AddRange(new ToolStripItem[] {
			this.mnuFixtureEditor,
			this.sepTools1,
			this.mnuProgress});
		this.mnuTools.Name = StringDecoder.DecryptString(-580148695);
		this.mnuTools.Size = new Size(44, 20);
		this.mnuTools.Text = StringDecoder.DecryptString(-580148788);
		// 
		// mnuFixtureEditor
		// 
		this.mnuFixtureEditor.Name = StringDecoder.DecryptString(-580148769);
		this.mnuFixtureEditor.Size = new Size(185, 22);
		this.mnuFixtureEditor.Text = StringDecoder.DecryptString(-580148742);
		this.mnuFixtureEditor.Click += new EventHandler(delegate(object sender, EventArgs e)
		{
			FixtureEditorForm2 editor = new FixtureEditorForm2();
			editor.SetParentForm(this);
			editor.Show();
		});
		// 
		// sepTools1
		// 
		this.sepTools1.Name = StringDecoder.DecryptString(-580148844);
		this.sepTools1.Size = new Size(182, 6);
		// 
		// mnuProgress
		// 
		this.mnuProgress.Name = StringDecoder.DecryptString(-580148822);
		this.mnuProgress.Size = new Size(185, 22);
		this.mnuProgress.Text = StringDecoder.DecryptString(-580148912);
		this.mnuProgress.Click += new EventHandler(this.mnuProgress_Click);
		// 
		// mnuWindow
		// 
		this.mnuWindow.DropDownItems.AddRange(new ToolStripItem[] {
			this.mnuKeepInBounds,
			this.mnuToolbars,
			this.sepWindow1,
			this.mnuCloseAll,
			this.mnuCloseAllButFixtures,
			this.mnuCloseWindows,
			this.mnuArrange});
		this.mnuWindow.Name = StringDecoder.DecryptString(-580148875);
		this.mnuWindow.Size = new Size(62, 20);
		this.mnuWindow.Text = StringDecoder.DecryptString(-580148989);
		// 
		// mnuKeepInBounds
		// 
		this.mnuKeepInBounds.Name = StringDecoder.DecryptString(-580148972);
		this.mnuKeepInBounds.Size = new Size(215, 22);
		this.mnuKeepInBounds.Text = StringDecoder.DecryptString(-580149049);
		this.mnuKeepInBounds.Click += new EventHandler(this.mnuKeepInBounds_Click);
		// 
		// mnuToolbars
		// 
		this.mnuToolbars.DropDownItems.AddRange(new ToolStripItem[] {
			this.mnuShowToolbar,
			this.mnuShowCommandBar,
			this.mnuShowSpectrum,
			this.mnuShowStatusBar});
		this.mnuToolbars.Name = StringDecoder.DecryptString(-580149032);
		this.mnuToolbars.Size = new Size(215, 22);
		this.mnuToolbars.Text = StringDecoder.DecryptString(-580149000);
		// 
		// mnuShowToolbar
		// 
		this.mnuShowToolbar.Checked = true;
		this.mnuShowToolbar.CheckOnClick = true;
		this.mnuShowToolbar.CheckState = CheckState.Checked;
		this.mnuShowToolbar.Name = StringDecoder.DecryptString(-580149112);
		this.mnuShowToolbar.Size = new Size(177, 22);
		this.mnuShowToolbar.Text = StringDecoder.DecryptString(-580149079);
		this.mnuShowToolbar.Click += new EventHandler(delegate(object sender, EventArgs e)
		{
			pnlButtons.Visible = mnuShowToolbar.Checked;
			SettingsStore.StoreSetting(StringDecoder.DecryptString(-580137282), mnuShowToolbar.Checked, StoreScope.User, AccessLevel.Normal);
		});
		// 
		// mnuShowCommandBar
		// 
		this.mnuShowCommandBar.Checked = true;
		this.mnuShowCommandBar.CheckOnClick = true;
		this.mnuShowCommandBar.CheckState = CheckState.Checked;
		this.mnuShowCommandBar.SetRequiredFeature(AccessLevel2.Standard);
		this.mnuShowCommandBar.Name = StringDecoder.DecryptString(-580149062);
		this.mnuShowCommandBar.Size = new Size(177, 22);
		this.mnuShowCommandBar.Text = StringDecoder.DecryptString(-580149160);
		this.mnuShowCommandBar.SetCustomTooltip(string.Empty);
		this.mnuShowCommandBar.AddClickHandler(new EventHandler(delegate(object sender, EventArgs e)
		{
			if (!AppController.LicenseGate.HasMode(AccessLevel2.Standard))
			{
				mnuShowCommandBar.Checked = false;
				pnlCommand.Visible = false;
				return;
			}
			pnlCommand.Visible = mnuShowCommandBar.Checked;
			SettingsStore.StoreSetting(StringDecoder.DecryptString(-580137396), mnuShowCommandBar.Checked, StoreScope.User, AccessLevel.Normal);
		}));
		// 
		// mnuShowSpectrum
		// 
		this.mnuShowSpectrum.CheckOnClick = true;
		this.mnuShowSpectrum.Name = StringDecoder.DecryptString(-580149131);
		this.mnuShowSpectrum.Size = new Size(177, 22);
		this.mnuShowSpectrum.Text = StringDecoder.DecryptString(-580149219);
		this.mnuShowSpectrum.Click += new EventHandler(this.mnuShowSpectrum_Click);
		// 
		// mnuShowStatusBar
		// 
		this.mnuShowStatusBar.Checked = true;
		this.mnuShowStatusBar.CheckOnClick = true;
		this.mnuShowStatusBar.CheckState = CheckState.Checked;
		this.mnuShowStatusBar.Name = StringDecoder.DecryptString(-580149197);
		this.mnuShowStatusBar.Size = new Size(177, 22);
		this.mnuShowStatusBar.Text = StringDecoder.DecryptString(-580147246);
		this.mnuShowStatusBar.Click += new EventHandler(delegate(object sender, EventArgs e)
		{
			statusStrip.Visible = mnuShowStatusBar.Checked;
			SettingsStore.StoreSetting(StringDecoder.DecryptString(-580137345), mnuShowStatusBar.Checked, StoreScope.User, AccessLevel.Normal);
		});
		// 
		// sepWindow1
		// 
		this.sepWindow1.Name = StringDecoder.DecryptString(-580147232);
		this.sepWindow1.Size = new Size(212, 6);
		// 
		// mnuCloseAll
		// 
		this.mnuCloseAll.Name = StringDecoder.DecryptString(-580147321);
		this.mnuCloseAll.Size = new Size(215, 22);
		this.mnuCloseAll.Text = StringDecoder.DecryptString(-580147289);
		this.mnuCloseAll.Click += new EventHandler(delegate(object sender, EventArgs e)
		{
			foreach (Form childForm in MdiChildren)
			{
				childForm.Close();
			}
		});
		// 
		// mnuCloseAllButFixtures
		// 
		this.mnuCloseAllButFixtures.Name = StringDecoder.DecryptString(-580147274);
		this.mnuCloseAllButFixtures.Size = new Size(215, 22);
		this.mnuCloseAllButFixtures.Text = StringDecoder.DecryptString(-580147354);
		this.mnuCloseAllButFixtures.Click += new EventHandler(this.mnuCloseAllButFixtures_Click);
		// 
		// mnuCloseWindows
		// 
		this.mnuCloseWindows.Name = StringDecoder.DecryptString(-580147454);
		this.mnuCloseWindows.Size = new Size(215, 22);
		this.mnuCloseWindows.Text = StringDecoder.DecryptString(-580147402);
		this.mnuCloseWindows.Click += new EventHandler(this.mnuCloseWindows_Click);
		// 
		// mnuArrange
		// 
		this.mnuArrange.Name = StringDecoder.DecryptString(-580147497);
		this.mnuArrange.Size = new Size(215, 22);
		this.mnuArrange.Text = StringDecoder.DecryptString(-580147458);
		this.mnuArrange.Click += new EventHandler(this.mnuKeepInBounds_Click);
		// 
		// mnuHelp
		// 
		this.mnuHelp.DropDownItems.AddRange(new ToolStripItem[] {
			this.mnuHelpContents,
			this.sepHelp1,
			this.mnuAbout,
			this.mnuCheckFiles});
		this.mnuHelp.Name = StringDecoder.DecryptString(-580147565);
		this.mnuHelp.Size = new Size(40, 20);
		this.mnuHelp.Text = StringDecoder.DecryptString(-580138409);
		// 
		// mnuHelpContents
		// 
		this.mnuHelpContents.Name = StringDecoder.DecryptString(-580147548);
		this.mnuHelpContents.ShortcutKeys = Keys.Control | Keys.F1;
		this.mnuHelpContents.Size = new Size(179, 22);
		this.mnuHelpContents.Text = StringDecoder.DecryptString(-580147644);
		this.mnuHelpContents.Click += new EventHandler(delegate(object sender, EventArgs e)
		{
			Console.WriteLine(StringDecoder.DecryptString(-580144546));
			Help.ShowHelp(this, AppController.Paths.GetScriptsFolder());
			Console.WriteLine(StringDecoder.DecryptString(-580144533));
		});
		// 
		// sepHelp1
		// 
		this.sepHelp1.Name = StringDecoder.DecryptString(-580147629);
		this.sepHelp1.Size = new Size(176, 6);
		// 
		// mnuAbout
		// 
		this.mnuAbout.Name = StringDecoder.DecryptString(-580147607);
		this.mnuAbout.Size = new Size(179, 22);
		this.mnuAbout.Text = StringDecoder.DecryptString(-580147700);
		this.mnuAbout.Click += new EventHandler(delegate(object sender, EventArgs e)
		{
			AboutDialog about = new AboutDialog();
			about.SetParentForm(this);
			about.Show();
		});
		// 
		// mnuCheckFiles
		// 
		this.mnuCheckFiles.Name = StringDecoder.DecryptString(-580147685);
		this.mnuCheckFiles.Size = new Size(179, 22);
		this.mnuCheckFiles.Text = StringDecoder.DecryptString(-580147655);
		this.mnuCheckFiles.Click += new EventHandler(this.mnuCheckFiles_Click);
		// 
		// statusStrip
		// 
		this.statusStrip.Items.AddRange(new ToolStripItem[] {
			this.lblStatusIcon,
			this.lblStatus,
			this.lblSpring,
			this.indInputActivity,
			this.indDispatch,
			this.indOFFW,
			this.indNoNet,
			this.indNetActivity,
			this.indMidiActivity,
			this.indPending,
			this.lblMode,
			this.btnStartup});
		this.statusStrip.Location = new Point(0, 1001);
		this.statusStrip.Name = StringDecoder.DecryptString(-580147753);
		this.statusStrip.Padding = new Padding(1, 0, 16, 0);
		this.statusStrip.Size = new Size(1628, 22);
		this.statusStrip.TabIndex = 2;
		this.statusStrip.Text = StringDecoder.DecryptString(-580147739);
		this.statusStrip.ItemClicked += new ToolStripItemClickedEventHandler(this.statusStrip_ItemClicked);
		// 
		// lblStatusIcon
		// 
		this.lblStatusIcon.AutoSize = false;
		this.lblStatusIcon.Name = StringDecoder.DecryptString(-580147725);
		this.lblStatusIcon.Size = new Size(20, 17);
		// 
		// lblStatus
		// 
		this.lblStatus.DisplayStyle = ToolStripItemDisplayStyle.Text;
		this.lblStatus.Name = StringDecoder.DecryptString(-580147835);
		this.lblStatus.Size = new Size(0, 17);
		// 
		// lblSpring
		// 
		this.lblSpring.Name = StringDecoder.DecryptString(-580147817);
		this.lblSpring.Size = new Size(1439, 17);
		this.lblSpring.Spring = true;
		// 
		// indInputActivity
		// 
		this.indInputActivity.Name = StringDecoder.DecryptString(-580147801);
		this.indInputActivity.Size = new Size(0, 17);
		this.indInputActivity.Visible = false;
		// 
		// indDispatch
		// 
		this.indDispatch.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.indDispatch.ImageAlign = ContentAlignment.BottomCenter;
		this.indDispatch.ImageTransparentColor = Color.Transparent;
		this.indDispatch.Name = StringDecoder.DecryptString(-580147785);
		this.indDispatch.Size = new Size(0, 17);
		this.indDispatch.Text = StringDecoder.DecryptString(-580147897);
		this.indDispatch.ToolTipText = StringDecoder.DecryptString(-580147893);
		this.indDispatch.Visible = false;
		// 
		// indOFFW
		// 
		this.indOFFW.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.indOFFW.ImageTransparentColor = Color.Transparent;
		this.indOFFW.Name = StringDecoder.DecryptString(-580147878);
		this.indOFFW.Size = new Size(0, 17);
		this.indOFFW.Text = StringDecoder.DecryptString(-580147852);
		this.indOFFW.Visible = false;
		// 
		// indNoNet
		// 
		this.indNoNet.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.indNoNet.Name = StringDecoder.DecryptString(-580147960);
		this.indNoNet.Size = new Size(0, 17);
		this.indNoNet.Text = StringDecoder.DecryptString(-580147940);
		this.indNoNet.Visible = false;
		// 
		// indNetActivity
		// 
		this.indNetActivity.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.indNetActivity.Name = StringDecoder.DecryptString(-580147934);
		this.indNetActivity.Size = new Size(0, 17);
		this.indNetActivity.Text = StringDecoder.DecryptString(-580147910);
		this.indNetActivity.Visible = false;
		this.indNetActivity.Click += new EventHandler(this.indNetActivity_Click);
		// 
		// indMidiActivity
		// 
		this.indMidiActivity.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.indMidiActivity.Name = StringDecoder.DecryptString(-580148013);
		this.indMidiActivity.Size = new Size(0, 17);
		this.indMidiActivity.Text = StringDecoder.DecryptString(-580147987);
		this.indMidiActivity.Visible = false;
		// 
		// indPending
		// 
		this.indPending.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.indPending.Name = StringDecoder.DecryptString(-580147976);
		this.indPending.Size = new Size(0, 17);
		this.indPending.Text = StringDecoder.DecryptString(-580148079);
		this.indPending.Visible = false;
		// 
		// lblMode
		// 
		this.lblMode.AutoSize = false;
		this.lblMode.BorderSides = ToolStripStatusLabelBorderSides.All;
		this.lblMode.BorderStyle = Border3DStyle.SunkenOuter;
		this.lblMode.DisplayStyle = ToolStripItemDisplayStyle.Text;
		this.lblMode.Margin = new Padding(0, 2, 0, 0);
		this.lblMode.Name = StringDecoder.DecryptString(-580148063);
		this.lblMode.Padding = new Padding(3, 1, 3, 1);
		this.lblMode.Size = new Size(120, 20);
		this.lblMode.Text = StringDecoder.DecryptString(-580166040);
		// 
		// btnStartup
		// 
		this.btnStartup.DisplayStyle = ToolStripItemDisplayStyle.Image;
		this.btnStartup.Image = (Image)resources.GetObject(StringDecoder.DecryptString(-580148033));
		this.btnStartup.ImageTransparentColor = Color.Magenta;
		this.btnStartup.Name = StringDecoder.DecryptString(-580148150);
		this.btnStartup.Size = new Size(32, 20);
		this.btnStartup.Text = StringDecoder.DecryptString(-580148133);
		this.btnStartup.ButtonClick += new EventHandler(delegate(object sender, EventArgs e)
		{
			showNotification();
		});
		// 
		// lblUnused
		// 
		this.lblUnused.Name = StringDecoder.DecryptString(-580148120);
		this.lblUnused.Size = new Size(38, 17);
		this.lblUnused.Text = StringDecoder.DecryptString(-580148211);
		// 
		// bottomToolStripPanel
		// 
		this.bottomToolStripPanel.Dock = DockStyle.Bottom;
		this.bottomToolStripPanel.Location = new Point(0, 1001);
		this.bottomToolStripPanel.Name = StringDecoder.DecryptString(-580148208);
		this.bottomToolStripPanel.Orientation = Orientation.Horizontal;
		this.bottomToolStripPanel.RowMargin = new Padding(3, 0, 0, 0);
		this.bottomToolStripPanel.Size = new Size(1628, 0);
		// 
		// spectrum
		// 
		this.spectrum.BackColor = Color.Black;
		this.spectrum.SetBarColor(Color.White);
		this.spectrum.Dock = DockStyle.Bottom;
		this.spectrum.Location = new Point(0, 970);
		this.spectrum.Name = StringDecoder.DecryptString(-580148171);
		this.spectrum.Size = new Size(1628, 31);
		this.spectrum.TabIndex = 4;
		this.spectrum.Visible = false;
		// 
		// imlToolbar
		// 
		this.imlToolbar.ColorDepth = ColorDepth.Depth32Bit;
		this.imlToolbar.ImageSize = new Size(16, 16);
		this.imlToolbar.TransparentColor = Color.Transparent;
		// 
		// imlMisc
		// 
		this.imlMisc.ImageStream = (ImageListStreamer)resources.GetObject(StringDecoder.DecryptString(-580146227));
		this.imlMisc.TransparentColor = Color.Transparent;
		this.imlMisc.Images.SetKeyName(0, StringDecoder.DecryptString(-580146208));
		this.imlMisc.Images.SetKeyName(1, StringDecoder.DecryptString(-580146190));
		this.imlMisc.Images.SetKeyName(2, StringDecoder.DecryptString(-580146302));
		this.imlMisc.Images.SetKeyName(3, StringDecoder.DecryptString(-580146285));
		this.imlMisc.Images.SetKeyName(4, StringDecoder.DecryptString(-580146270));
		this.imlMisc.Images.SetKeyName(5, StringDecoder.DecryptString(-580146253));
		// 
		// leftToolStripPanel
		// 
		this.leftToolStripPanel.Dock = DockStyle.Left;
		this.leftToolStripPanel.Location = new Point(0, 24);
		this.leftToolStripPanel.Name = StringDecoder.DecryptString(-580146366);
		this.leftToolStripPanel.Orientation = Orientation.Vertical;
		this.leftToolStripPanel.RowMargin = new Padding(0, 3, 0, 0);
		this.leftToolStripPanel.Size = new Size(0, 946);
		// 
		// rightToolStripPanel
		// 
		this.rightToolStripPanel.Dock = DockStyle.Right;
		this.rightToolStripPanel.Location = new Point(1628, 24);
		this.rightToolStripPanel.Name = StringDecoder.DecryptString(-580146340);
		this.rightToolStripPanel.Orientation = Orientation.Vertical;
		this.rightToolStripPanel.RowMargin = new Padding(0, 3, 0, 0);
		this.rightToolStripPanel.Size = new Size(0, 946);
		// 
		// bottomToolStripPanel2
		// 
		this.bottomToolStripPanel2.Dock = DockStyle.Bottom;
		this.bottomToolStripPanel2.Location = new Point(0, 970);
		this.bottomToolStripPanel2.Name = StringDecoder.DecryptString(-580146314);
		this.bottomToolStripPanel2.Orientation = Orientation.Horizontal;
		this.bottomToolStripPanel2.RowMargin = new Padding(3, 0, 0, 0);
		this.bottomToolStripPanel2.Size = new Size(1628, 0);
		// 
		// imlSmall
		// 
		this.imlSmall.ImageStream = (ImageListStreamer)resources.GetObject(StringDecoder.DecryptString(-580146432));
		this.imlSmall.TransparentColor = Color.Transparent;
		this.imlSmall.Images.SetKeyName(0, StringDecoder.DecryptString(-580146387));
		this.imlSmall.Images.SetKeyName(1, StringDecoder.DecryptString(-580146474));
		// 
		// imlStatus
		// 
		this.imlStatus.ImageStream = (ImageListStreamer)resources.GetObject(StringDecoder.DecryptString(-580146441));
		this.imlStatus.TransparentColor = Color.Transparent;
		this.imlStatus.Images.SetKeyName(0, StringDecoder.DecryptString(-580164307));
		this.imlStatus.Images.SetKeyName(1, StringDecoder.DecryptString(-580172388));
		this.imlStatus.Images.SetKeyName(2, StringDecoder.DecryptString(-580164314));
		this.imlStatus.Images.SetKeyName(3, StringDecoder.DecryptString(-580169344));
		this.imlStatus.Images.SetKeyName(4, StringDecoder.DecryptString(-580146551));
		this.imlStatus.Images.SetKeyName(5, StringDecoder.DecryptString(-580146531));
		this.imlStatus.Images.SetKeyName(6, StringDecoder.DecryptString(-580146515));
		this.imlStatus.Images.SetKeyName(7, StringDecoder.DecryptString(-580146619));
		// 
		// pnlButtons
		// 
		this.pnlButtons.Dock = DockStyle.Top;
		this.pnlButtons.Location = new Point(0, 24);
		this.pnlButtons.Margin = new Padding(0, 0, 0, 1);
		this.pnlButtons.Name = StringDecoder.DecryptString(-580169554);
		this.pnlButtons.Size = new Size(1628, 32);
		this.pnlButtons.TabIndex = 7;
		// 
		// pnlCommand
		// 
		this.pnlCommand.Controls.Add(this.txtCommand);
		this.pnlCommand.Controls.Add(this.lblCommand);
		this.pnlCommand.Dock = DockStyle.Bottom;
		this.pnlCommand.Location = new Point(0, 944);
		this.pnlCommand.Name = StringDecoder.DecryptString(-580146595);
		this.pnlCommand.Size = new Size(1628, 26);
		this.pnlCommand.TabIndex = 13;
		this.pnlCommand.Resize += new EventHandler(delegate(object sender, EventArgs e)
		{
			txtCommand.Left = lblCommand.Right + 3;
			txtCommand.Width = pnlCommand.Width - txtCommand.Left - 3;
		});
		// 
		// txtCommand
		// 
		this.txtCommand.BackColor = Color.White;
		this.txtCommand.HideSelection = false;
		this.txtCommand.SetAutoSuggest(true);
		this.txtCommand.Location = new Point(74, 2);
		this.txtCommand.Name = StringDecoder.DecryptString(-580179846);
		this.txtCommand.ReadOnly = true;
		this.txtCommand.Size = new Size(329, 22);
		this.txtCommand.TabIndex = 1;
		// 
		// lblCommand
		// 
		this.lblCommand.AutoSize = true;
		this.lblCommand.Location = new Point(3, 6);
		this.lblCommand.Name = StringDecoder.DecryptString(-580146584);
		this.lblCommand.Size = new Size(65, 14);
		this.lblCommand.TabIndex = 0;
		this.lblCommand.Text = StringDecoder.DecryptString(-580124867);
		// 
		// MainForm4
		// 
		this.AutoScaleDimensions = new SizeF(7F, 14F);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.SetClientSize(new Size(1628, 1023));
		this.Controls.Add(this.pnlCommand);
		this.Controls.Add(this.pnlButtons);
		this.Controls.Add(this.bottomToolStripPanel2);
		this.Controls.Add(this.rightToolStripPanel);
		this.Controls.Add(this.leftToolStripPanel);
		this.Controls.Add(this.spectrum);
		this.Controls.Add(this.bottomToolStripPanel);
		this.Controls.Add(this.statusStrip);
		this.Controls.Add(this.menuStrip);
		this.Icon = (Icon)resources.GetObject(StringDecoder.DecryptString(-580169666));
		this.IsMdiContainer = true;
		this.KeyPreview = true;
		this.MainMenuStrip = this.menuStrip;
		this.Name = StringDecoder.DecryptString(-580146565);
		this.SetRestoredSize(new Size(1632, 1047));
		this.Text = StringDecoder.DecryptString(-580140214);
		this.Shown += new EventHandler(this.MainForm_Shown);
		this.Move += new EventHandler(this.MainForm_LayoutChanged);
		this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
		this.KeyDown += new KeyEventHandler(this.MainForm_KeyDown);
		this.KeyUp += new KeyEventHandler(this.MainForm_KeyUp);
		this.Resize += new EventHandler(this.MainForm_LayoutChanged);
		this.menuStrip.ResumeLayout(false);
		this.menuStrip.PerformLayout();
		this.statusStrip.ResumeLayout(false);
		this.statusStrip.PerformLayout();
		this.pnlCommand.ResumeLayout(false);
		this.pnlCommand.PerformLayout();
		this.ResumeLayout(false);
		this.PerformLayout();
	}
	#endregion

	/// <summary>
	/// Signature of updateButtons, used with BeginInvoke in requestUpdate.
	/// </summary>
	private delegate void UpdateAction();
	public delegate void RefreshAction();
	/// <summary>
	/// Matches SetStatusUI so showStatusMessage can pass text and icon through Invoke.
	/// </summary>
	private delegate void StatusMessageHandler(string text, Image icon);
}
