/*
 * Provides a small window for building a cue list one cue at a time from the live show output,
 * then playing it back and saving it into the active project. The constructor builds the controls
 * and either wraps a passed-in list or makes a new one. LoadCueList then binds a CueTracker to the
 * list and points previewLS at the show's active state. Before moving, navigation and insert
 * buttons call StoreCurrentCue, which copies that live output and the shared timing keyframe into
 * the current cue; they then shift cue_position and load the new current cue into the output. A
 * play toggle hands the tracker to the show as a cue entry, and SaveCueList renames, relevels and
 * registers every cue with the project.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using LLDataStructure = LimeLight.LLDataStructure;

public sealed partial class CueListPlayerForm : CustomFrameForm
{
	private System.ComponentModel.IContainer components;
	private ImageToggleButton btnTapTempo;
	private ImageToggleButton btnPrevCue;
	private ImageToggleButton btnNextCue;
	private ImageToggleButton btnGo;
	private ImageToggleButton btnInsert;
	private System.Windows.Forms.TextBox cueNumberTxtBx;
	private ImageToggleButton btnLoad;
	private ImageToggleButton btnGoBack;
	private ImageToggleButton btnSave;
	private ImageToggleButton btnRemove;
	private ImageToggleButton btnWait;
	/// <summary>
	/// Drop-down opened by btnLoad; its first three items select the playback mode that decides
	/// what the output holds when a new cue is added.
	/// </summary>
	private System.Windows.Forms.ContextMenuStrip waitMenu;
	private System.Windows.Forms.ToolStripMenuItem menuRemove;
	private System.Windows.Forms.ToolStripMenuItem menuRemoveAndUnTime;
	private System.Windows.Forms.ToolStripMenuItem menuUnTime;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
	private System.Windows.Forms.ToolStripMenuItem menuRestart;
	/// <summary>
	/// Drop-down opened by btnWait, holding the cue-timing, save-defaults and help items.
	/// </summary>
	private System.Windows.Forms.ContextMenuStrip menuCueTiming;
	private System.Windows.Forms.ToolStripMenuItem menuEditTiming;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
	private System.Windows.Forms.ToolStripMenuItem menuHelp0;
	private System.Windows.Forms.ToolStripMenuItem menuSaveDefaults;
	/// <summary>
	/// The list being edited. When a list is passed to the public LoadCueList, this holds a clone
	/// of it, so the caller's list is left untouched until SaveCueList registers this one.
	/// </summary>
	private LLDataStructure.CueList cuelist;
	/// <summary>
	/// Drives playback over cuelist and reports index changes through OnCueStateChanged. It is
	/// rebuilt every time a list is loaded.
	/// </summary>
	private CueTracker cueTracker;
	/// <summary>
	/// Taken from AppController.Show.ActiveState when a list is loaded. Cues are stored from it and
	/// shown into it, so editing this state is how the window reads and writes the live output.
	/// </summary>
	private LLDataStructure.StaticState previewLS;
	/// <summary>
	/// Show entry returned by AddCueFromItem when playback starts. It is removed from the show
	/// again when playback stops or the form closes.
	/// </summary>
	private CueBinding cuechaser;
	/// <summary>
	/// Index of the current cue. It is -1 only while an empty list is being loaded, and LoadCueList
	/// then adds a first cue at index 0.
	/// </summary>
	private int cue_position;
	/// <summary>
	/// Integer part of the project's next static state number. GetCueLevel adds a fractional step
	/// per index to it, which keeps every cue of this list between two whole numbers.
	/// </summary>
	private long baseLevel;
	/// <summary>
	/// Set only by the save-and-close handler, so that FormClosing does not ask a second time.
	/// </summary>
	private bool canclose;
	/// <summary>
	/// True while the tracker is running as a show entry; UpdatePlayState disables editing controls
	/// while it is set.
	/// </summary>
	private bool playing;
	/// <summary>
	/// Set by SetPlaybackMode; AddANewCue reads it to choose between clearing the output, keeping
	/// it, or restoring the captured snapshot.
	/// </summary>
	private PlaybackMode playbackMode;
	/// <summary>
	/// Cached delegate so RefreshCueNumber can marshal itself onto the UI thread with BeginInvoke.
	/// </summary>
	private RefreshHandler refreshHandler;
	/// <summary>
	/// Slider window from ShowTimingSettings; btnWaitRemove_Click uses its disposed state to toggle
	/// it open or closed.
	/// </summary>
	private TipForm editSettings;
	/// <summary>
	/// Rate that ApplyTimingSettings turns into the keyframe's seed as 60000 divided by this value;
	/// the default 120 gives 500.
	/// </summary>
	private float tempTPM = 120f;
	/// <summary>
	/// Fraction of the seed used as cue time and duration; 0.5 of a 500 seed gives 250.
	/// </summary>
	private float tempClickRatio = 0.5f;
	/// <summary>
	/// Chains to the main constructor with no list, which creates a new list and loads stored
	/// defaults.
	/// </summary>
	public CueListPlayerForm ()
		: this (null)
	{
	}

	#region Constructors/Destructors

	/// <summary>
	/// Holds the output captured by CaptureSnapshot; AddANewCue merges it into a new cue's output
	/// in Snapshot mode.
	/// </summary>
	private LLDataStructure.StaticState previewer = new LLDataStructure.StaticState (0d);
	/// <summary>
	/// One timing template shared by all cues. ApplyTiming copies it into each cue binding, so a
	/// change here reaches a cue only when that cue is stored or the list is rewritten.
	/// </summary>
	private Keyframe timing = new Keyframe ();

	public CueListPlayerForm (LLDataStructure.CueList _cuelist) : base (1)
	{
		// Created before LoadCueList runs, because LoadCueList refreshes the cue number, and a
		// call arriving off the UI thread needs this delegate for BeginInvoke.
		refreshHandler = new RefreshHandler (this.RefreshCueNumber);

		InitializeComponent ();

		this.Icon = ButtonPainter.GetResourceIcon ("VTiming_Icon.ico");

		SetButtonImages ();
		if (_cuelist == null)
		{
			cuelist = new LLDataStructure.CueList (0d, "Visual Timing");

			// Defaults are loaded only for a new list. A list passed in keeps the timing fields at
			// their initial values, the same 120 and 0.5 that apply when nothing is stored.
			SetDefaults ();
		}
		else
			cuelist = _cuelist;

		// Applied to both new and passed-in lists before the tracker is built over the list.
		cuelist.IsManualChase (true);

		// Binds the tracker, captures the live output and shows the first cue, or adds one if the
		// list is empty.
		LoadCueList ();
	}

	/// <summary>
	/// Disposes the container that owns both context menus, then lets the base form dispose the
	/// controls.
	/// </summary>
	protected override void Dispose (bool disposing)
	{
		if (disposing && (this.components != null))
		{
			this.components.Dispose ();
		}
		base.Dispose (disposing);
	}

	#region Designer Code
	// Required method for Designer support - do not modify
	// the contents of this method with the code editor
	private void InitializeComponent () 
	{
		this.components = new System.ComponentModel.Container ();
		this.btnSave = new ImageToggleButton ();
		this.btnPrevCue = new ImageToggleButton ();
		this.btnGo = new ImageToggleButton ();
		this.btnTapTempo = new ImageToggleButton ();
		this.btnInsert = new ImageToggleButton ();
		this.cueNumberTxtBx = new System.Windows.Forms.TextBox ();
		this.btnNextCue = new ImageToggleButton ();
		this.btnGoBack = new ImageToggleButton ();
		this.btnRemove = new ImageToggleButton ();
		this.btnLoad = new ImageToggleButton ();
		this.btnWait = new ImageToggleButton ();
		this.waitMenu = new System.Windows.Forms.ContextMenuStrip (this.components);
		this.menuRemove = new System.Windows.Forms.ToolStripMenuItem ();
		this.menuRemoveAndUnTime = new System.Windows.Forms.ToolStripMenuItem ();
		this.menuUnTime = new System.Windows.Forms.ToolStripMenuItem ();
		this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator ();
		this.menuRestart = new System.Windows.Forms.ToolStripMenuItem ();
		this.menuCueTiming = new System.Windows.Forms.ContextMenuStrip (this.components);
		this.menuEditTiming = new System.Windows.Forms.ToolStripMenuItem ();
		this.menuSaveDefaults = new System.Windows.Forms.ToolStripMenuItem ();
		this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator ();
		this.menuHelp0 = new System.Windows.Forms.ToolStripMenuItem ();
		this.waitMenu.SuspendLayout ();
		this.menuCueTiming.SuspendLayout ();
		this.SuspendLayout ();
		// 
		// btnSave
		// 
		this.btnSave.BackColor = System.Drawing.Color.Transparent;
		// Same text id that UpdatePlayState restores when playback stops, because this button is
		// the play/stop toggle.
		this.btnSave.SetContentBounds (new System.Drawing.Rectangle (3, 2, 64, 26));
		this.btnSave.SetFocusOnClick (true);
		this.btnSave.ForeColor = System.Drawing.Color.Transparent;
		this.btnSave.SetDisplayStyle (ImageToggleButton.DisplayStyle.Normal);
		this.btnSave.SetSourceName (string.Empty);
		this.btnSave.SetTransparencyKey (System.Drawing.Color.Transparent);
		this.btnSave.Location = new System.Drawing.Point (154, 10);
		this.btnSave.Margin = new System.Windows.Forms.Padding (1, 1, 4, 1);
		this.btnSave.Name = "btnSave";
		this.btnSave.SetExternalToolTip (null);
		this.btnSave.Size = new System.Drawing.Size (70, 30);
		this.btnSave.TabIndex = 9;
		this.btnSave.Text = StringDecoder.DecryptString (-580145310);
		this.btnSave.AddClickHandler (new System.EventHandler (this.btnSave_Click));
		// 
		// btnPrevCue
		// 
		this.btnPrevCue.BackColor = System.Drawing.Color.Transparent;
		this.btnPrevCue.SetContentBounds (new System.Drawing.Rectangle (3, 2, 28, 26));
		this.btnPrevCue.SetFocusOnClick (true);
		this.btnPrevCue.ForeColor = System.Drawing.Color.Transparent;
		this.btnPrevCue.SetDisplayStyle (ImageToggleButton.DisplayStyle.Normal);
		this.btnPrevCue.SetSourceName (string.Empty);
		this.btnPrevCue.SetTransparencyKey (System.Drawing.Color.Transparent);
		this.btnPrevCue.Location = new System.Drawing.Point (46, 10);
		this.btnPrevCue.Margin = new System.Windows.Forms.Padding (1);
		this.btnPrevCue.Name = "btnPrevCue";
		this.btnPrevCue.SetExternalToolTip (null);
		this.btnPrevCue.Size = new System.Drawing.Size (34, 30);
		this.btnPrevCue.TabIndex = 8;
		this.btnPrevCue.Text = StringDecoder.DecryptString (-580145287);
		this.btnPrevCue.SetImageLayout (ImageLabel.ImageLayout2.Center);
		// This handler steps forward through the list and wraps to the first cue.
		this.btnPrevCue.AddClickHandler (new System.EventHandler (this.btnPrevCue_Click_1));
		// 
		// btnGo
		// 
		this.btnGo.BackColor = System.Drawing.Color.Transparent;
		this.btnGo.SetContentBounds (new System.Drawing.Rectangle (3, 2, 28, 26));
		this.btnGo.SetFocusOnClick (true);
		this.btnGo.ForeColor = System.Drawing.Color.Transparent;
		this.btnGo.SetDisplayStyle (ImageToggleButton.DisplayStyle.Normal);
		this.btnGo.SetSourceName (string.Empty);
		this.btnGo.SetTransparencyKey (System.Drawing.Color.Transparent);
		this.btnGo.Location = new System.Drawing.Point (10, 10);
		this.btnGo.Margin = new System.Windows.Forms.Padding (1);
		this.btnGo.Name = "btnGo";
		this.btnGo.SetExternalToolTip (null);
		this.btnGo.Size = new System.Drawing.Size (34, 30);
		this.btnGo.TabIndex = 7;
		this.btnGo.Text = StringDecoder.DecryptString (-580145381);
		this.btnGo.SetImageLayout (ImageLabel.ImageLayout2.Center);
		// This handler steps backward through the list and wraps to the last cue.
		this.btnGo.AddClickHandler (new System.EventHandler (this.btnGo_Click));
		// 
		// btnTapTempo
		// 
		this.btnTapTempo.BackColor = System.Drawing.Color.Transparent;
		this.btnTapTempo.SetContentBounds (new System.Drawing.Rectangle (3, 2, 64, 58));
		this.btnTapTempo.SetFocusOnClick (true);
		this.btnTapTempo.ForeColor = System.Drawing.Color.Transparent;
		this.btnTapTempo.SetDisplayStyle (ImageToggleButton.DisplayStyle.Normal);
		this.btnTapTempo.SetSourceName (string.Empty);
		this.btnTapTempo.SetTransparencyKey (System.Drawing.Color.Transparent);
		this.btnTapTempo.Location = new System.Drawing.Point (384, 10);
		this.btnTapTempo.Margin = new System.Windows.Forms.Padding (5, 1, 1, 1);
		this.btnTapTempo.Name = "btnTapTempo";
		this.btnTapTempo.SetExternalToolTip (null);
		this.btnTapTempo.Size = new System.Drawing.Size (70, 62);
		this.btnTapTempo.TabIndex = 6;
		this.btnTapTempo.Text = StringDecoder.DecryptString (-580145465);
		this.btnTapTempo.SetImageLayout (ImageLabel.ImageLayout2.Top);
		// This handler stores the current cue, saves the list and closes the window.
		this.btnTapTempo.AddClickHandler (new System.EventHandler (this.btnTapTempo_Click));
		// 
		// btnInsert
		// 
		this.btnInsert.BackColor = System.Drawing.Color.Transparent;
		this.btnInsert.SetContentBounds (new System.Drawing.Rectangle (3, 2, 64, 26));
		this.btnInsert.SetFocusOnClick (true);
		this.btnInsert.ForeColor = System.Drawing.Color.Transparent;
		this.btnInsert.SetDisplayStyle (ImageToggleButton.DisplayStyle.Normal);
		this.btnInsert.SetSourceName (string.Empty);
		this.btnInsert.SetTransparencyKey (System.Drawing.Color.Transparent);
		this.btnInsert.Location = new System.Drawing.Point (10, 42);
		this.btnInsert.Margin = new System.Windows.Forms.Padding (1);
		this.btnInsert.Name = "btnInsert";
		this.btnInsert.SetExternalToolTip (null);
		this.btnInsert.Size = new System.Drawing.Size (70, 30);
		this.btnInsert.TabIndex = 0;
		this.btnInsert.Text = StringDecoder.DecryptString (-580160409);
		this.btnInsert.SetImageLayout (ImageLabel.ImageLayout2.Left);
		this.btnInsert.SetToolTipText (StringDecoder.DecryptString (-580145435));
		// This handler appends a new cue at the end of the list.
		this.btnInsert.AddClickHandler (new System.EventHandler (this.btnInsert_Click));
		// 
		// cueNumberTxtBx
		// 
		this.cueNumberTxtBx.BackColor = System.Drawing.SystemColors.Window;
		this.cueNumberTxtBx.Location = new System.Drawing.Point (82, 14);
		this.cueNumberTxtBx.Margin = new System.Windows.Forms.Padding (1);
		this.cueNumberTxtBx.Name = "cueNumberTxtBx";
		// Shows position and count as "current/total"; the initial text stays until the first
		// SetCueNumberText call.
		this.cueNumberTxtBx.ReadOnly = true;
		this.cueNumberTxtBx.Size = new System.Drawing.Size (70, 22);
		this.cueNumberTxtBx.TabIndex = 26;
		this.cueNumberTxtBx.TabStop = false;
		this.cueNumberTxtBx.Text = "1/1";
		this.cueNumberTxtBx.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		// 
		// btnNextCue
		// 
		this.btnNextCue.BackColor = System.Drawing.Color.Transparent;
		this.btnNextCue.SetContentBounds (new System.Drawing.Rectangle (3, 2, 64, 26));
		this.btnNextCue.SetFocusOnClick (true);
		this.btnNextCue.ForeColor = System.Drawing.Color.Transparent;
		this.btnNextCue.SetDisplayStyle (ImageToggleButton.DisplayStyle.Normal);
		this.btnNextCue.SetSourceName (string.Empty);
		this.btnNextCue.SetTransparencyKey (System.Drawing.Color.Transparent);
		this.btnNextCue.Location = new System.Drawing.Point (82, 42);
		this.btnNextCue.Margin = new System.Windows.Forms.Padding (1);
		this.btnNextCue.Name = "btnNextCue";
		this.btnNextCue.SetExternalToolTip (null);
		this.btnNextCue.Size = new System.Drawing.Size (70, 30);
		this.btnNextCue.TabIndex = 1;
		this.btnNextCue.Text = StringDecoder.DecryptString (-580145512);
		this.btnNextCue.SetImageLayout (ImageLabel.ImageLayout2.Left);
		this.btnNextCue.SetToolTipText (StringDecoder.DecryptString (-580145490));
		// This handler inserts a new cue at the current position, pushing the current cue one
		// place later.
		this.btnNextCue.AddClickHandler (new System.EventHandler (this.NextCue_Click));
		// 
		// btnGoBack
		// 
		this.btnGoBack.BackColor = System.Drawing.Color.Transparent;
		this.btnGoBack.SetContentBounds (new System.Drawing.Rectangle (3, 2, 64, 26));
		this.btnGoBack.SetFocusOnClick (true);
		this.btnGoBack.ForeColor = System.Drawing.Color.Transparent;
		this.btnGoBack.SetDisplayStyle (ImageToggleButton.DisplayStyle.Normal);
		this.btnGoBack.SetSourceName (string.Empty);
		this.btnGoBack.SetTransparencyKey (System.Drawing.Color.Transparent);
		this.btnGoBack.Location = new System.Drawing.Point (154, 42);
		this.btnGoBack.Margin = new System.Windows.Forms.Padding (1, 1, 4, 1);
		this.btnGoBack.Name = "btnGoBack";
		this.btnGoBack.SetExternalToolTip (null);
		this.btnGoBack.Size = new System.Drawing.Size (70, 30);
		this.btnGoBack.TabIndex = 2;
		this.btnGoBack.Text = StringDecoder.DecryptString (-580185772);
		this.btnGoBack.SetImageLayout (ImageLabel.ImageLayout2.Left);
		this.btnGoBack.SetToolTipText (StringDecoder.DecryptString (-580145569));
		// This handler removes the current cue, and it refuses when only one cue is left.
		this.btnGoBack.AddClickHandler (new System.EventHandler (this.btnGoBack_Click));
		// 
		// btnRemove
		// 
		this.btnRemove.BackColor = System.Drawing.Color.Transparent;
		this.btnRemove.SetContentBounds (new System.Drawing.Rectangle (3, 2, 64, 26));
		this.btnRemove.SetFocusOnClick (true);
		this.btnRemove.ForeColor = System.Drawing.Color.Transparent;
		this.btnRemove.SetDisplayStyle (ImageToggleButton.DisplayStyle.Normal);
		this.btnRemove.SetSourceName (string.Empty);
		this.btnRemove.SetTransparencyKey (System.Drawing.Color.Transparent);
		this.btnRemove.Location = new System.Drawing.Point (233, 10);
		this.btnRemove.Margin = new System.Windows.Forms.Padding (5, 1, 1, 1);
		this.btnRemove.Name = "btnRemove";
		this.btnRemove.SetExternalToolTip (null);
		this.btnRemove.Size = new System.Drawing.Size (70, 30);
		this.btnRemove.TabIndex = 3;
		this.btnRemove.Text = StringDecoder.DecryptString (-580145659);
		this.btnRemove.SetImageLayout (ImageLabel.ImageLayout2.Left);
		this.btnRemove.SetToolTipText (StringDecoder.DecryptString (-580145655));
		// This handler opens the timing slider window, or closes it if it is already open.
		this.btnRemove.AddClickHandler (new System.EventHandler (this.btnWaitRemove_Click));
		// 
		// btnLoad
		// 
		this.btnLoad.BackColor = System.Drawing.Color.Transparent;
		this.btnLoad.SetContentBounds (new System.Drawing.Rectangle (3, 2, 136, 26));
		this.btnLoad.SetFocusOnClick (true);
		this.btnLoad.ForeColor = System.Drawing.Color.Transparent;
		this.btnLoad.SetDisplayStyle (ImageToggleButton.DisplayStyle.DropDown);
		this.btnLoad.SetSourceName (string.Empty);
		this.btnLoad.SetTransparencyKey (System.Drawing.Color.Transparent);
		this.btnLoad.Location = new System.Drawing.Point (233, 42);
		this.btnLoad.Margin = new System.Windows.Forms.Padding (5, 1, 4, 1);
		this.btnLoad.Name = "btnLoad";
		this.btnLoad.SetExternalToolTip (null);
		this.btnLoad.Size = new System.Drawing.Size (142, 30);
		this.btnLoad.TabIndex = 5;
		this.btnLoad.Text = StringDecoder.DecryptString (-580145614);
		this.btnLoad.SetImageLayout (ImageLabel.ImageLayout2.Left);
		this.btnLoad.SetToolTipText (StringDecoder.DecryptString (-580145725));
		// Opens waitMenu below the button; the button's image is replaced by the selected mode's
		// image in SetPlaybackMode.
		this.btnLoad.AddClickHandler (new System.EventHandler (this.btnLoad_Click));
		// 
		// btnWait
		// 
		this.btnWait.BackColor = System.Drawing.Color.Transparent;
		this.btnWait.SetContentBounds (new System.Drawing.Rectangle (3, 2, 64, 26));
		this.btnWait.SetFocusOnClick (true);
		this.btnWait.ForeColor = System.Drawing.Color.Transparent;
		this.btnWait.SetDisplayStyle (ImageToggleButton.DisplayStyle.DropDown);
		this.btnWait.SetSourceName (string.Empty);
		this.btnWait.SetTransparencyKey (System.Drawing.Color.Transparent);
		this.btnWait.Location = new System.Drawing.Point (305, 10);
		this.btnWait.Margin = new System.Windows.Forms.Padding (1);
		this.btnWait.Name = "btnWait";
		this.btnWait.SetExternalToolTip (null);
		this.btnWait.Size = new System.Drawing.Size (70, 30);
		this.btnWait.TabIndex = 4;
		this.btnWait.Text = StringDecoder.DecryptString (-580145788);
		this.btnWait.SetImageLayout (ImageLabel.ImageLayout2.Left);
		this.btnWait.SetToolTipText (StringDecoder.DecryptString (-580145783));
		// Opens menuCueTiming below the button.
		this.btnWait.AddClickHandler (new System.EventHandler (this.btnWait_Click));
		// 
		// waitMenu
		// 
		this.waitMenu.Items.AddRange (new System.Windows.Forms.ToolStripItem [] {
        this.menuRemove,
        this.menuRemoveAndUnTime,
        this.menuUnTime,
        this.toolStripSeparator1,
        this.menuRestart});
		this.waitMenu.Name = "waitMenu";
		this.waitMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
		this.waitMenu.Size = new System.Drawing.Size (286, 98);
		// 
		// menuRemove
		// 
		this.menuRemove.Name = "menuRemove";
		this.menuRemove.Size = new System.Drawing.Size (285, 22);
		this.menuRemove.Text = "Cue Pauser";
		// The three mode items each pass their position in the menu (0, 1, 2) to RaiseValueChanged
		// before switching to the matching mode.
		this.menuRemove.Click += new System.EventHandler (
			delegate (object aSender, EventArgs aArgs)
			{
				RaiseValueChanged (0, 0);
				SetPlaybackMode (PlaybackMode.Blank);
			}
		);
		// 
		// menuRemoveAndUnTime
		// 
		this.menuRemoveAndUnTime.Name = "menuRemoveAndUnTime";
		this.menuRemoveAndUnTime.Size = new System.Drawing.Size (285, 22);
		this.menuRemoveAndUnTime.Text = "Cue Pauser + UnSet Timing on this cue";
		this.menuRemoveAndUnTime.Click += new System.EventHandler (
			delegate (object aSender, EventArgs aArgs)
			{
				RaiseValueChanged (0, 1);
				SetPlaybackMode (PlaybackMode.KeepOutput);
			}
		);
		// 
		// menuUnTime
		// 
		this.menuUnTime.Name = "menuUnTime";
		this.menuUnTime.Size = new System.Drawing.Size (285, 22);
		this.menuUnTime.Text = "UnSet Timing on this Cue";
		this.menuUnTime.Click += new System.EventHandler (
			delegate (object aSender, EventArgs aArgs)
			{
				RaiseValueChanged (0, 2);
				SetPlaybackMode (PlaybackMode.Snapshot);
				// In Snapshot mode the current output is captured straight away, so the next added
				// cue has something to restore.
				CaptureSnapshot ();
			}
		);
		// 
		// toolStripSeparator1
		// 
		this.toolStripSeparator1.Name = "toolStripSeparator1";
		this.toolStripSeparator1.Size = new System.Drawing.Size (282, 6);
		// 
		// menuRestart
		// 
		this.menuRestart.Name = "menuRestart";
		this.menuRestart.Size = new System.Drawing.Size (285, 22);
		this.menuRestart.Text = "Automatically Restart Timing Without Pause";
		this.menuRestart.Click += new System.EventHandler (
			delegate (object aSender, EventArgs aArgs)
			{
				// Recaptures the snapshot without changing the mode. UpdatePlayState disables this
				// item during playback.
				CaptureSnapshot ();
			}
		);
		// 
		// menuCueTiming
		// 
		this.menuCueTiming.Items.AddRange (new System.Windows.Forms.ToolStripItem [] {
        this.menuEditTiming,
        this.menuSaveDefaults,
        this.toolStripSeparator2,
        this.menuHelp0});
		this.menuCueTiming.Name = "menuCueTiming";
		this.menuCueTiming.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
		this.menuCueTiming.Size = new System.Drawing.Size (271, 76);
		// 
		// menuEditTiming
		// 
		this.menuEditTiming.Name = "menuEditTiming";
		this.menuEditTiming.Size = new System.Drawing.Size (270, 22);
		this.menuEditTiming.Text = "Cue Timing Settings";
		// Despite its text, the handler inserts a cue at the current position while keeping the
		// live output.
		this.menuEditTiming.Click += new System.EventHandler (this.menuEditTiming_Click);
		// 
		// menuSaveDefaults
		// 
		this.menuSaveDefaults.Name = StringDecoder.DecryptString (-580152352);
		this.menuSaveDefaults.Size = new System.Drawing.Size (270, 22);
		this.menuSaveDefaults.Text = StringDecoder.DecryptString (-580152440);
		// Persists the current timing values; SetDefaults reads them back only when the window is
		// opened with a new list.
		this.menuSaveDefaults.Click += new System.EventHandler (
			delegate (object aSender, EventArgs aArgs)
			{
				SaveTimingState ();
			}
		);
		// 
		// toolStripSeparator2
		// 
		this.toolStripSeparator2.Name = "toolStripSeparator2";
		this.toolStripSeparator2.Size = new System.Drawing.Size (267, 6);
		// 
		// menuHelp0
		// 
		this.menuHelp0.Name = "menuHelp0";
		this.menuHelp0.Size = new System.Drawing.Size (270, 22);
		this.menuHelp0.Text = "Visual Timing Help";
		this.menuHelp0.Click += new System.EventHandler (this.menuHelp0_Click);
		// 
		// CueListPlayerForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF (7F, 14F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.SetClientSize (new System.Drawing.Size (494, 97));
		this.Controls.Add (this.btnWait);
		this.Controls.Add (this.btnLoad);
		this.Controls.Add (this.btnRemove);
		this.Controls.Add (this.btnGoBack);
		this.Controls.Add (this.btnNextCue);
		this.Controls.Add (this.cueNumberTxtBx);
		this.Controls.Add (this.btnSave);
		this.Controls.Add (this.btnPrevCue);
		this.Controls.Add (this.btnGo);
		this.Controls.Add (this.btnTapTempo);
		this.Controls.Add (this.btnInsert);
		this.SetBorderStyle (System.Windows.Forms.FormBorderStyle.FixedDialog);
		this.MaximizeBox = false;
		this.Name = "VisualTimingForm";
		this.Text = "Visual Timing";
		// Runs on every close. The prompt is limited to user and MDI closes, but removing the show
		// entry applies to any close that is not cancelled.
		this.FormClosing += new System.Windows.Forms.FormClosingEventHandler (
			delegate (object sender, System.Windows.Forms.FormClosingEventArgs e)
			{
				// canclose is set by the save-and-close button, which has already saved. This
				// skips the prompt; playback is still stopped below.
				if (!canclose && (e.CloseReason == CloseReason.UserClosing || e.CloseReason == CloseReason.MdiFormClosing))
				{
					// A Yes, No or Cancel style prompt; only the Yes and Cancel results are tested
					// below, so any other result closes without saving.
					MessageDialog.MessageResult result = MessageDialog.ShowMessage ("Do you want to save this Cue list?", "Save Cue List",
						StringDecoder.DecryptString (-580158109), StringDecoder.DecryptString (-580158103),
						StringDecoder.DecryptString (-580161352), MessageDialog.IconKind.Question);

					if (result == MessageDialog.MessageResult.Cancel)
					{
						e.Cancel = true;
						return;
					}

					// A save whose dialog returns neither Yes nor No keeps the window open, so the
					// user can't lose the list by declining inside that dialog.
					if (result == MessageDialog.MessageResult.Yes && !SaveCueList ())
						e.Cancel = true;
				}

				// Removes the playback entry so the show stops chasing this list once the window
				// is gone.
				if (!e.Cancel)
					if (cuechaser != null)
						AppController.Show.RemoveCueEntry (cuechaser);
			}
		);
		this.waitMenu.ResumeLayout (false);
		this.menuCueTiming.ResumeLayout (false);
		this.ResumeLayout (false);
		this.PerformLayout ();

	}
	#endregion
	#endregion

	/// <summary>
	/// Loads normal images and, for the buttons that UpdatePlayState disables, the disabled images.
	/// The three mode item images are the same ones SetPlaybackMode later puts on btnLoad.
	/// </summary>
	private void SetButtonImages ()
	{
		btnGo.SetImage (ButtonPainter.GetResourceImage ("depress_go.bmp"));
		btnPrevCue.SetImage (ButtonPainter.GetResourceImage ("previous.bmp"));
		btnSave.SetImage (ButtonPainter.GetResourceImage ("save.bmp"));
		btnInsert.SetImage (ButtonPainter.GetResourceImage ("add_two.bmp"));
		btnNextCue.SetImage (ButtonPainter.GetResourceImage ("next.bmp"));
		btnGoBack.SetImage (ButtonPainter.GetResourceImage ("goback.bmp"));
		btnRemove.SetImage (ButtonPainter.GetResourceImage ("wait_a_bit.bmp"));
		btnTapTempo.SetImage (ButtonPainter.GetResourceImage ("click.bmp"));

		btnGo.SetDisabledImage (ButtonPainter.GetResourceImage (StringDecoder.DecryptString (-580152464)));
		btnPrevCue.SetDisabledImage (ButtonPainter.GetResourceImage (StringDecoder.DecryptString (-580152573)));
		btnInsert.SetDisabledImage (ButtonPainter.GetResourceImage (StringDecoder.DecryptString (-580152553)));
		btnNextCue.SetDisabledImage (ButtonPainter.GetResourceImage (StringDecoder.DecryptString (-580152549)));
		btnGoBack.SetDisabledImage (ButtonPainter.GetResourceImage (StringDecoder.DecryptString (-580152529)));

		menuRemove.Image = ButtonPainter.GetResourceImage (StringDecoder.DecryptString (-580138553));
		menuRemoveAndUnTime.Image = ButtonPainter.GetResourceImage (StringDecoder.DecryptString (-580152525));
		menuUnTime.Image = ButtonPainter.GetResourceImage (StringDecoder.DecryptString (-580152519));
		menuRestart.Image = ButtonPainter.GetResourceImage (StringDecoder.DecryptString (-580157516));
		menuEditTiming.Image = ButtonPainter.GetResourceImage ("add_two.bmp");
		menuHelp0.Image = ButtonPainter.GetResourceImage (StringDecoder.DecryptString (-580138596));
	}

	#region Settings

	/// <summary>
	/// Reads the stored timing values, using 120, 0.5 and 0 when nothing is stored, and rebuilds
	/// the keyframe from them. The cue position value sets both speed and angle, which matches
	/// slider channel 2 in ShowTimingSettings.
	/// </summary>
	private void SetDefaults ()
	{
		tempTPM = SettingsStore.GetFloat (StringDecoder.DecryptString (-580152628), 120f, StoreScope.General);
		tempClickRatio = SettingsStore.GetFloat (StringDecoder.DecryptString (-580152614), 0.5f, StoreScope.General);

		float position = SettingsStore.GetFloat (StringDecoder.DecryptString (-580152588), 0f, StoreScope.General);
		timing.SetSpeed (position);
		timing.SetAngle (position);

		ApplyTimingSettings ();
	}

	/// <summary>
	/// Writes the same three keys that SetDefaults reads. The position is taken from the keyframe's
	/// angle, because no separate field holds it.
	/// </summary>
	private void SaveTimingState ()
	{
		SettingsStore.StoreSetting (StringDecoder.DecryptString (-580152628), tempTPM, StoreScope.General, AccessLevel.User);
		SettingsStore.StoreSetting (StringDecoder.DecryptString (-580152614), tempClickRatio, StoreScope.General, AccessLevel.User);
		SettingsStore.StoreSetting (StringDecoder.DecryptString (-580152588), timing.GetAngle (), StoreScope.General, AccessLevel.User);
	}

	/// <summary>
	/// Derives seed, time and duration from the two fields. For example, a rate of 200 gives a seed
	/// of 300 and, with ratio 0.25, a time and duration of 75. The slider keeps the rate between 1
	/// and 200, so the division never hits zero.
	/// </summary>
	private void ApplyTimingSettings ()
	{
		timing.SetSeed ((long)(60000f / tempTPM));

		// Truncated to a whole number, so a ratio of 0 gives a zero duration.
		long duration = (long)(timing.GetSeed () * tempClickRatio);
		timing.SetTime (duration);
		timing.SetDuration (duration);
	}

	/// <summary>
	/// Builds a new slider window every time it is called. The constructor's bar is channel 0 and
	/// the two added bars are channels 1 and 2. The ratio and position bars work in percent and are
	/// divided by 100 on the way back.
	/// </summary>
	private void ShowTimingSettings ()
	{
		editSettings = new TipForm ("Edit Timings Settings", 1f, 200f, tempTPM, 1, "Timing Settings", 0.1f);
		editSettings.AddBar ("Click Ratio", 0f, 100f, tempClickRatio * 100f, 0, "Percentage", 1f);
		editSettings.AddBar ("Current Cue", 0f, 100f, timing.GetAngle () * 100f, 0, "Percentage", 1f);

		// Placed just under btnRemove, the button that toggles this window.
		editSettings.Location = PointToScreen (new Point (btnRemove.Left, btnRemove.Bottom));

		editSettings.AddScrollListener (new ChannelLevelEventHandler (
			delegate (object Sender, ChannelLevelEventArgs e)
			{
				switch (e.GetChannel ())
				{
					case 0:
						tempTPM = e.GetLevel ();
						ApplyTimingSettings ();
						break;
					case 1:
						tempClickRatio = e.GetLevel () / 100f;
						ApplyTimingSettings ();
						break;
					case 2:
						float position = e.GetLevel () / 100f;
						timing.SetSpeed (position);
						timing.SetAngle (position);
						break;
				}

				// Every slider move pushes the keyframe into all cues, not only the current one.
				RewriteCuelist ();
			}
		));

		editSettings.Show ();
	}

	#endregion

	/// <summary>
	/// Resets the size on every resize, so the frame cannot be resized and the client size set in
	/// InitializeComponent is overridden.
	/// </summary>
	protected override void OnResize (EventArgs e)
	{
		Size = new Size (468, 106);

		base.OnResize (e);
	}

	/// <summary>
	/// The first argument must be a boxed int; unboxing any other type throws InvalidCastException
	/// before the cast to the enum.
	/// </summary>
	public override void HandleHostMessage (object[] args)
	{
		SetPlaybackMode ((PlaybackMode)(int)args [0]);
	}

	private void menuHelp0_Click (object sender, EventArgs e)
	{
		Help.ShowHelp (FormManager.GetMainWindow (), AppController.Paths.GetScriptsFolder (), HelpNavigator.TopicId, "60");
	}

	#region Cue List Stuff
	/// <summary>
	/// Works on a clone so edits stay local until saved. The parameterless overload then rebuilds
	/// the tracker and resets the position.
	/// </summary>
	public void LoadCueList (LLDataStructure.CueList newList)
	{
		cuelist = newList.Clone ();
		cueTracker = new CueTracker (cuelist, cuelist.GetLevel ());

		LoadCueList ();
	}

	/// <summary>
	/// Shared by the constructor and the public overload. It leaves a list with at least one cue,
	/// because an empty list gets a new cue at index 0.
	/// </summary>
	private void LoadCueList ()
	{
		cueTracker = new CueTracker (cuelist, cuelist.GetLevel ());
		cueTracker.AddStateListener (new LLDataStructure.ListStateEventHandler (OnCueStateChanged));

		previewLS = AppController.Show.ActiveState;
		// Clears the show output, so editing starts from a blank output.
		AppController.Show.ClearAll ();

		if (cuelist.CueListSize > 0)
		{
			cue_position = 0;
			ShowCurrentCue ();
		}
		else
		{
			// Set to -1 so that AddANewCue's renumbering loop starts at index 0 and then sets the
			// position to the new cue.
			cue_position = -1;
			AddANewCue (0, false);
		}

		// Read after any first cue is added. Later cues and SaveCueList use this value.
		baseLevel = (long)Math.Floor (AppController.ActiveProject ().GetNextStaticStateNumber ());
	}

	/// <summary>
	/// May be raised off the UI thread, which is why the refresh goes through RefreshCueNumber. A
	/// change type of 0 is ignored and the position is left as it is.
	/// </summary>
	private void OnCueStateChanged (object sender, StateChangedEventArgs2 e)
	{
		if ((int)e.ChangeType != 0)
		{
			cue_position = e.Index;
			RefreshCueNumber ();
		}
	}

	/// <summary>
	/// Must run before cue_position changes, because it writes the live output into the cue at the
	/// current index. Timing is applied to every cue, but the contents are replaced only when the
	/// source is a StaticState.
	/// </summary>
	private void StoreCurrentCue ()
	{
		CueBinding binding = cuelist.GetItem (cue_position);
		ApplyTiming (binding, timing);

		LLDataStructure.StaticState state = binding.GetResolvedSource () as LLDataStructure.StaticState;
		if (state == null)
			return;

		// Clearing before merging makes the cue an exact copy of the output, not a union of old
		// and new contents.
		state.Clear ();
		state.MergeStaticState (previewLS);
		state.MarkAttrMaps ();
	}

	/// <summary>
	/// Named with a fixed prefix and a one-based number, e.g. index 2 gives number 3. SaveCueList
	/// later matches that prefix to rename the cue.
	/// </summary>
	private LLDataStructure.StaticState CreateCueState (int index)
	{
		LLDataStructure.StaticState state = new LLDataStructure.StaticState (GetCueLevel (index),
			StringDecoder.DecryptString (-580152692) + (index + 1).ToString ());
		state.SetTag (StringDecoder.DecryptString (-580152672));
		return state;
	}

	/// <summary>
	/// Spaces cues by 0.0001. With baseLevel 12, index 3 gives 12.0003, and index 9999 gives
	/// 12.9999; index 10000 would reach 13.
	/// </summary>
	private double GetCueLevel (int index)
	{
		return baseLevel + index / 10000d;
	}

	/// <summary>
	/// Returns true when the dialog returns Yes or No and the list was written to the project, and
	/// false otherwise. Yes also clears the show output afterwards.
	/// </summary>
	private bool SaveCueList ()
	{
		StaticStateEditDialog2.SetModel (AppController.ActiveProject ());
		DialogResult result = StaticStateEditDialog2.Show (cuelist);

		if (result == DialogResult.Yes || result == DialogResult.No)
		{
			// Rereads the next free number here, so the saved cues get levels above whatever the
			// project holds at save time.
			baseLevel = (long)Math.Floor (AppController.ActiveProject ().GetNextStaticStateNumber ());
			// Suppresses saving while states are added one by one, then triggers a single
			// auto-save at the end.
			AppController.SetSaveSuppressed (true);

			for (int i = 0; i < cuelist.CueListSize; i++)
			{
				CueBinding binding = cuelist.GetItem (i);
				// Only cues still carrying the default name prefix are relevelled and renamed
				// after the list's name; cues with other names keep their level and name.
				if (binding.GetResolvedSource ().GetDisplayName ().StartsWith (StringDecoder.DecryptString (-580152761)))
				{
					binding.GetResolvedSource ().SetLevel (GetCueLevel (i));
					binding.GetResolvedSource ().SetDisplayName (cuelist.GetDisplayName () + StringDecoder.DecryptString (-580152750) + (i + 1).ToString ());
					binding.GetResolvedSource ().SetTag (cuelist.GetDisplayName () + StringDecoder.DecryptString (-580152732));
				}

				binding.RefreshFromSource ();
				AppController.ActiveProject ().AddStaticState ((LLDataStructure.StaticState)cuelist.GetItem (i).GetResolvedSource ());
			}

			AppController.ActiveProject ().AddCueList (cuelist);

			if (result == DialogResult.Yes)
				AppController.Show.ClearAll ();

			AppController.SetSaveSuppressed (false);
			AppController.AutoSaveIfNeeded ();
			return true;
		}

		return false;
	}

	private void AddANewCue (int index, bool keepOutput)
	{
		CueBinding added = cuelist.AddItem (CreateCueState (index), index);
		ApplyTiming (added, timing);

		// Renumbers from the cue after the old position to the end, before cue_position moves. For
		// example, with 3 cues at position 1, inserting at 1 gives 4 cues, and indices 2 and 3 get
		// levels base+0.0002 and base+0.0003 and numbers 3 and 4.
		for (int i = cue_position + 1; i < cuelist.CueListSize; i++)
		{
			CueBinding binding = cuelist.GetItem (i);
			// The project is asked to move the item first; the level is set directly only when
			// that move returns false.
			if (!AppController.ActiveProject ().MoveItemTime (binding.GetResolvedSource ().GetElementName (),
				binding.GetResolvedSource ().GetLevel (), GetCueLevel (i)))
			{
				binding.GetResolvedSource ().SetLevel (GetCueLevel (i));
			}

			binding.GetResolvedSource ().SetDisplayName (StringDecoder.DecryptString (-580152692) + (i + 1).ToString ());
			binding.RefreshFromSource ();
		}

		// For a normal add, Blank and Snapshot modes clear the output, KeepOutput leaves it, and
		// Snapshot then merges the captured state. With keepOutput true all of this is skipped.
		if (!keepOutput)
		{
			if (playbackMode != PlaybackMode.KeepOutput)
				previewLS.Clear ();

			if (playbackMode == PlaybackMode.Snapshot)
				previewLS.MergeStaticState (previewer);
		}

		cue_position = index;
		RefreshCueNumber ();
	}

	/// <summary>
	/// Refuses to remove the last remaining cue, so the list is never left empty. Removing the last
	/// index wraps the position to 0.
	/// </summary>
	private void RemoveCurrentCue ()
	{
		if (cuelist.CueListSize > 1)
		{
			cuelist.RemoveItem (cue_position);
			if (cue_position >= cuelist.CueListSize)
				cue_position = 0;

			ShowCurrentCue ();
			return;
		}

		MessageDialog.ShowMessage (StringDecoder.DecryptString (-580152713), StringDecoder.DecryptString (-580164248),
			StringDecoder.DecryptString (-580161441), string.Empty, string.Empty, MessageDialog.IconKind.Question);
	}

	/// <summary>
	/// Marshals to the UI thread when called from the tracker's thread, and otherwise updates the
	/// text directly.
	/// </summary>
	private void RefreshCueNumber ()
	{
		if (this.InvokeRequired)
		{
			this.BeginInvoke (refreshHandler);
			return;
		}

		SetCueNumberText ();
	}

	private void SetCueNumberText ()
	{
		cueNumberTxtBx.Text = (cue_position + 1).ToString () + StringDecoder.DecryptString (-580152770) + cuelist.CueListSize.ToString ();
	}

	/// <summary>
	/// Replaces the output with the current cue's contents. The merge runs only for sources whose
	/// element name matches the static-state name, so any other source leaves the output empty.
	/// </summary>
	private void ShowCurrentCue ()
	{
		Fixture2 source = cuelist.GetItem (cue_position).GetResolvedSource ();

		previewLS.Clear ();
		if (source.GetElementName () == StringDecoder.DecryptString (-580130210))
			previewLS.MergeStaticState ((LLDataStructure.StaticState)source);

		RefreshCueNumber ();
	}

	/// <summary>
	/// Called after every slider change, so all cues share one timing.
	/// </summary>
	private void RewriteCuelist ()
	{
		for (int i = 0; i < cuelist.CueListSize; i++)
		{
			CueBinding binding = cuelist.GetItem (i);
			ApplyTiming (binding, timing);
		}
	}

	/// <summary>
	/// Copies the keyframe's values into the binding's own property bag and then resyncs it, so
	/// later changes to the keyframe don't reach the binding until it is applied again.
	/// </summary>
	private void ApplyTiming (CueBinding binding, Keyframe keyframe)
	{
		binding.GetPropertyBag ().CopyFrom (keyframe);
		binding.Resync ();
	}

	/// <summary>
	/// Copies the show's current output into previewer, clearing it first so that older captures
	/// don't mix in.
	/// </summary>
	private void CaptureSnapshot ()
	{
		previewer.Clear ();
		previewer.MergeStaticState (AppController.Show.ActiveState);
	}

	/// <summary>
	/// Updates the mode, btnLoad's image, and which mode item is checked, so exactly one item is
	/// checked for each of the three modes.
	/// </summary>
	private void SetPlaybackMode (PlaybackMode mode)
	{
		playbackMode = mode;

		switch (playbackMode)
		{
			case PlaybackMode.Blank:
				btnLoad.SetImage (ButtonPainter.GetResourceImage (StringDecoder.DecryptString (-580138553)));
				break;
			case PlaybackMode.KeepOutput:
				btnLoad.SetImage (ButtonPainter.GetResourceImage (StringDecoder.DecryptString (-580152525)));
				break;
			case PlaybackMode.Snapshot:
				btnLoad.SetImage (ButtonPainter.GetResourceImage (StringDecoder.DecryptString (-580152519)));
				break;
		}

		menuRemove.Checked = playbackMode == PlaybackMode.Blank;
		menuRemoveAndUnTime.Checked = playbackMode == PlaybackMode.KeepOutput;
		menuUnTime.Checked = playbackMode == PlaybackMode.Snapshot;
	}

	/// <summary>
	/// Swaps the play/stop button's text and image and disables navigation, insertion and the two
	/// timing items while playing. Their images switch to the disabled variants, because they are
	/// plain menu items.
	/// </summary>
	private void UpdatePlayState ()
	{
		if (playing)
		{
			btnSave.Text = StringDecoder.DecryptString (-580185984);
			btnSave.SetImage (ButtonPainter.GetResourceImage (StringDecoder.DecryptString (-580178584)));
		}
		else
		{
			btnSave.Text = StringDecoder.DecryptString (-580145310);
			btnSave.SetImage (ButtonPainter.GetResourceImage ("save.bmp"));
		}

		btnGo.Enabled = !playing;
		btnPrevCue.Enabled = !playing;
		btnInsert.Enabled = !playing;
		btnNextCue.Enabled = !playing;
		btnGoBack.Enabled = !playing;
		menuRestart.Enabled = !playing;
		menuEditTiming.Enabled = !playing;

		menuRestart.Image = ButtonPainter.GetResourceImage (playing ? StringDecoder.DecryptString (-580152957) : StringDecoder.DecryptString (-580157516));
		menuEditTiming.Image = ButtonPainter.GetResourceImage (playing ? StringDecoder.DecryptString (-580152553) : "add_two.bmp");
	}
	#endregion

	#region Button Stuff
	private void btnPrevCue_Click_1 (object sender, EventArgs e)
	{
		// Stores before moving so that the output edited for this cue is not lost when the next
		// cue replaces it.
		StoreCurrentCue ();

		cue_position++;
		if (cue_position >= cuelist.CueListSize)
			cue_position = 0;

		ShowCurrentCue ();
	}

	private void btnGo_Click (object sender, EventArgs e)
	{
		StoreCurrentCue ();

		// Wraps to the last cue when stepping back from index 0.
		cue_position--;
		if (cue_position < 0)
			cue_position = cuelist.CueListSize - 1;

		ShowCurrentCue ();
	}

	private void btnInsert_Click (object sender, EventArgs e)
	{
		StoreCurrentCue ();
		// Appends at the end, which makes the new cue current.
		AddANewCue (cuelist.CueListSize, false);
	}

	private void btnLoad_Click (object sender, EventArgs e)
	{
		waitMenu.Show (btnLoad, new Point (0, btnLoad.Height));
	}

	/// <summary>
	/// Toggles playback. Starting stores the cue, clears the output, adds the tracker to the show
	/// and jumps to the cue after the current one, wrapping to 0. Stopping removes the entry and
	/// shows the current cue again. The playing flag flips in both branches.
	/// </summary>
	private void btnSave_Click (object sender, EventArgs e)
	{
		if (!playing)
		{
			StoreCurrentCue ();
			previewLS.Clear ();

			cuechaser = AppController.Show.AddCueFromItem (cueTracker, true);

			cue_position++;
			if (cue_position >= cuelist.CueListSize)
				cue_position = 0;

			// The tracker reports its index back through OnCueStateChanged, which keeps
			// cue_position and the counter in step during playback.
			cueTracker.GoToWithFlag (cue_position, true);
		}
		else if (cuechaser != null)
		{
			cueTracker.MarkRefresh ();
			AppController.Show.RemoveCueEntry (cuechaser);
			ShowCurrentCue ();
		}

		playing = !playing;
		UpdatePlayState ();
	}

	private void NextCue_Click (object sender, EventArgs e)
	{
		StoreCurrentCue ();
		// Inserts at the current index, so the new cue becomes current and the old one moves one
		// place later.
		AddANewCue (cue_position, false);
	}

	private void btnGoBack_Click (object sender, EventArgs e)
	{
		RemoveCurrentCue ();
	}

	private void btnWaitRemove_Click (object sender, EventArgs e)
	{
		// A closed TipForm is disposed, so checking disposal lets one button both open a fresh
		// window and close an open one.
		if (editSettings == null || editSettings.Disposing || editSettings.IsDisposed)
		{
			ShowTimingSettings ();
			return;
		}

		editSettings.Close ();
	}

	private void btnWait_Click (object sender, EventArgs e)
	{
		menuCueTiming.Show (btnWait, new Point (0, btnWait.Height));
	}

	/// <summary>
	/// Sets canclose before Close so that FormClosing skips its prompt. The window closes whatever
	/// SaveCueList returns.
	/// </summary>
	private void btnTapTempo_Click (object sender, EventArgs e)
	{
		StoreCurrentCue ();

		canclose = true;
		SaveCueList ();

		Close ();
	}

	/// <summary>
	/// Passes true so AddANewCue leaves the output as it is, and the next StoreCurrentCue copies it
	/// into the new cue.
	/// </summary>
	private void menuEditTiming_Click (object sender, EventArgs e)
	{
		StoreCurrentCue ();
		AddANewCue (cue_position, true);
	}
	#endregion

	/// <summary>
	/// Signature used for RefreshCueNumber when it is posted through BeginInvoke.
	/// </summary>
	private delegate void RefreshHandler ();
}
