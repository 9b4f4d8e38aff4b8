/*
 * Displays a channel grid under a toolbar of read-only boxes that mirror the selected cell. A
 * selection change fills every box at once, while a level change updates only the level box. Show
 * processing notices take one of two paths, chosen by the refresh-rate setting: they either
 * refresh the grid directly, or set a flag that the timer tick consumes. The constructor registers
 * the settings hook and the show hook, and Dispose removes both before the components are
 * released.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

/// <summary>
/// Shows the selected channel cell's universe, start channel, fixture, label and level in read-only
/// boxes above the grid.
/// </summary>
public sealed class PlotForm : CustomFrameForm
{
	private System.ComponentModel.IContainer components;
	private ChannelGridPanel _ctlStripings;
	private FlowLayoutPanel _fltPanelStriping;
	private ImageToggleButton _btnHelp;
	private Label _lblUniverse;
	private TextBox _txtUniverse;
	private Label _lblStart;
	private TextBox _txtStart;
	private Label _lblFixtureID;
	private TextBox _txtFixtureID;
	private Label _lblAreaCode;
	private TextBox _txtAreaCode;
	private Label _lblCount;
	private TextBox _txtCount;
	/// <summary>
	/// Set by show notices and cleared by each tick that finds it set. It is only used when
	/// _intUIHz is positive.
	/// </summary>
	private bool _blfTimerRefreshFlag;
	/// <summary>
	/// Refresh rate in ticks per second, read from user settings. Zero or less switches to
	/// refreshing on every notice.
	/// </summary>
	private int _intUIHz;
	private System.Windows.Forms.Timer _timerRefresh = new System.Windows.Forms.Timer();

	public PlotForm()
	{
		Icon = ButtonPainter.GetResourceIcon(StringDecoder.DecryptString(-580138461));

		InitializeComponent();

		_btnHelp.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580138614)));

		// The settings hook runs before the first read, so a later change to the refresh-rate
		// setting reaches the timer through RefreshConfig.
		SettingsStore.AddSourceOneChanged(RefreshConfig);
		_timerRefresh.Tick += new System.EventHandler(timerRefresh_Tick);

		// Data-change notices only set a flag while the timer runs, so bursts of changes cost one
		// grid refresh per tick.
		AppController.Show.AddProcessedHandler(new TimestampEventHandler(RefreshData_CmnSeq));

		RefreshConfig_AppConfig();
	}

	protected override void Dispose(bool disposing)
	{
		// The timer is stopped and the hooks are let go before disposal, so no tick or change
		// reaches the grid after its handle is gone.
		_timerRefresh.Stop();
		SettingsStore.RemoveSourceOneChanged(RefreshConfig);
		// The null-conditional call lets disposal go ahead when no show is loaded. A new delegate
		// instance still removes the hook, because delegates compare equal by target and method.
		AppController.Show?.RemoveProcessedHandler(new TimestampEventHandler(RefreshData_CmnSeq));

		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlotForm));
		_ctlStripings = new ChannelGridPanel();
		_fltPanelStriping = new FlowLayoutPanel();
		_btnHelp = new ImageToggleButton();
		_lblUniverse = new Label();
		_txtUniverse = new TextBox();
		_lblStart = new Label();
		_txtStart = new TextBox();
		_lblFixtureID = new Label();
		_txtFixtureID = new TextBox();
		_lblAreaCode = new Label();
		_txtAreaCode = new TextBox();
		_lblCount = new Label();
		_txtCount = new TextBox();
		_fltPanelStriping.SuspendLayout();
		SuspendLayout();
		// 
		// _ctlStripings
		// 
		_ctlStripings.Dock = DockStyle.Fill;
		_ctlStripings.Location = new System.Drawing.Point(0, 31);
		_ctlStripings.Name = "_ctlStripings";
		_ctlStripings.Size = new System.Drawing.Size(794, 552);
		_ctlStripings.TabIndex = 0;
		_ctlStripings.AddSelectionChanged(new System.EventHandler(_ctlStripings_SelectedStripingChanged));
		_ctlStripings.AddLevelChanged(new System.EventHandler(_ctlStripings_LevelChanged));
		// 
		// _fltPanelStriping
		// 
		_fltPanelStriping.Controls.Add(_btnHelp);
		_fltPanelStriping.Controls.Add(_lblUniverse);
		_fltPanelStriping.Controls.Add(_txtUniverse);
		_fltPanelStriping.Controls.Add(_lblStart);
		_fltPanelStriping.Controls.Add(_txtStart);
		_fltPanelStriping.Controls.Add(_lblFixtureID);
		_fltPanelStriping.Controls.Add(_txtFixtureID);
		_fltPanelStriping.Controls.Add(_lblAreaCode);
		_fltPanelStriping.Controls.Add(_txtAreaCode);
		_fltPanelStriping.Controls.Add(_lblCount);
		_fltPanelStriping.Controls.Add(_txtCount);
		_fltPanelStriping.Dock = DockStyle.Top;
		_fltPanelStriping.Location = new System.Drawing.Point(0, 0);
		_fltPanelStriping.Name = "_fltPanelStriping";
		_fltPanelStriping.Size = new System.Drawing.Size(794, 31);
		_fltPanelStriping.TabIndex = 1;
		// 
		// _btnHelp
		// 
		_btnHelp.BackColor = System.Drawing.Color.Transparent;
		_btnHelp.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
		_btnHelp.SetFocusOnClick(true);
		_btnHelp.ForeColor = System.Drawing.Color.Transparent;
		_btnHelp.SetDisplayStyle(ImageToggleButton.DisplayStyle.Horizontal);
		_btnHelp.SetSourceName(string.Empty);
		_btnHelp.SetTransparencyKey(System.Drawing.Color.Transparent);
		_btnHelp.Location = new System.Drawing.Point(1, 1);
		_btnHelp.Margin = new System.Windows.Forms.Padding(1, 1, 0, 1);
		_btnHelp.Name = "_btnHelp";
		_btnHelp.SetExternalToolTip(null);
		_btnHelp.Size = new System.Drawing.Size(30, 30);
		_btnHelp.TabIndex = 0;
		_btnHelp.Text = StringDecoder.DecryptString(-580156971);
		_btnHelp.SetImageLayout(ImageLabel.ImageLayout2.Zoom);
		_btnHelp.AddClickHandler(new System.EventHandler(_btnHelp_Click));
		// 
		// _lblUniverse
		// 
		_lblUniverse.AutoSize = true;
		_lblUniverse.Location = new System.Drawing.Point(34, 8);
		_lblUniverse.Margin = new System.Windows.Forms.Padding(3, 8, 0, 0);
		_lblUniverse.Name = "_lblUniverse";
		_lblUniverse.Size = new System.Drawing.Size(57, 14);
		_lblUniverse.TabIndex = 2;
		_lblUniverse.Text = "全域編號：";
		// 
		// _txtUniverse
		// 
		_txtUniverse.Location = new System.Drawing.Point(91, 4);
		_txtUniverse.Margin = new System.Windows.Forms.Padding(0, 4, 0, 3);
		_txtUniverse.Name = "_txtUniverse";
		_txtUniverse.ReadOnly = true;
		_txtUniverse.Size = new System.Drawing.Size(40, 22);
		_txtUniverse.TabIndex = 1;
		// 
		// _lblStart
		// 
		_lblStart.AutoSize = true;
		_lblStart.Location = new System.Drawing.Point(134, 8);
		_lblStart.Margin = new System.Windows.Forms.Padding(3, 8, 0, 0);
		_lblStart.Name = "_lblStart";
		_lblStart.Size = new System.Drawing.Size(54, 14);
		_lblStart.TabIndex = 4;
		_lblStart.Text = "起始索引：";
		// 
		// _txtStart
		// 
		_txtStart.Location = new System.Drawing.Point(188, 4);
		_txtStart.Margin = new System.Windows.Forms.Padding(0, 4, 0, 3);
		_txtStart.Name = "_txtStart";
		_txtStart.ReadOnly = true;
		_txtStart.Size = new System.Drawing.Size(40, 22);
		_txtStart.TabIndex = 3;
		// 
		// _lblFixtureID
		// 
		_lblFixtureID.AutoSize = true;
		_lblFixtureID.Location = new System.Drawing.Point(231, 8);
		_lblFixtureID.Margin = new System.Windows.Forms.Padding(3, 8, 0, 0);
		_lblFixtureID.Name = "_lblFixtureID";
		_lblFixtureID.Size = new System.Drawing.Size(48, 14);
		_lblFixtureID.TabIndex = 6;
		_lblFixtureID.Text = "燈具編號：";
		// 
		// _txtFixtureID
		// 
		_txtFixtureID.Location = new System.Drawing.Point(279, 4);
		_txtFixtureID.Margin = new System.Windows.Forms.Padding(0, 4, 0, 3);
		_txtFixtureID.Name = "_txtFixtureID";
		_txtFixtureID.ReadOnly = true;
		_txtFixtureID.Size = new System.Drawing.Size(120, 22);
		_txtFixtureID.TabIndex = 5;
		// 
		// _lblAreaCode
		// 
		_lblAreaCode.AutoSize = true;
		_lblAreaCode.Location = new System.Drawing.Point(402, 8);
		_lblAreaCode.Margin = new System.Windows.Forms.Padding(3, 8, 0, 0);
		_lblAreaCode.Name = "_lblAreaCode";
		_lblAreaCode.Size = new System.Drawing.Size(58, 14);
		_lblAreaCode.TabIndex = 8;
		_lblAreaCode.Text = "區域代碼：";
		// 
		// _txtAreaCode
		// 
		_txtAreaCode.Location = new System.Drawing.Point(460, 4);
		_txtAreaCode.Margin = new System.Windows.Forms.Padding(0, 4, 0, 3);
		_txtAreaCode.Name = "_txtAreaCode";
		_txtAreaCode.ReadOnly = true;
		_txtAreaCode.Size = new System.Drawing.Size(120, 22);
		_txtAreaCode.TabIndex = 7;
		// 
		// _lblCount
		// 
		_lblCount.AutoSize = true;
		_lblCount.Location = new System.Drawing.Point(583, 8);
		_lblCount.Margin = new System.Windows.Forms.Padding(3, 8, 0, 0);
		_lblCount.Name = "_lblCount";
		_lblCount.Size = new System.Drawing.Size(39, 14);
		_lblCount.TabIndex = 10;
		_lblCount.Text = "連續數：";
		// 
		// _txtCount
		// 
		_txtCount.Location = new System.Drawing.Point(622, 4);
		_txtCount.Margin = new System.Windows.Forms.Padding(0, 4, 0, 3);
		_txtCount.Name = "_txtCount";
		_txtCount.ReadOnly = true;
		_txtCount.Size = new System.Drawing.Size(40, 22);
		_txtCount.TabIndex = 9;
		// 
		// StripingForm
		// 
		AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
		AutoScaleMode = AutoScaleMode.Font;
		SetClientSize(new System.Drawing.Size(794, 583));
		Controls.Add(_ctlStripings);
		Controls.Add(_fltPanelStriping);
		Name = "StripingForm";
		Text = "條碼串聯清單";
		_fltPanelStriping.ResumeLayout(false);
		_fltPanelStriping.PerformLayout();
		ResumeLayout(false);
	}

	private void RefreshConfig(FilterEventArgs reciever)
	{
		// Only a change to the refresh-rate key reloads the timer. Other settings changes are
		// ignored.
		if (reciever.Matches(StringDecoder.DecryptString(-580156412)))
		{
			RefreshConfig_AppConfig();
		}
	}

	private void RefreshConfig_AppConfig()
	{
		_intUIHz = SettingsStore.GetInt(StringDecoder.DecryptString(-580156412), 3, StoreScope.User);

		// A rate of zero or less means refresh on every notice instead of on the timer. With the
		// default of 3, the interval is 1000 / 3 = 333 ms.
		if (_intUIHz > 0)
		{
			// Rates above 1000 give an interval of 0 by integer division.
			_timerRefresh.Interval = 1000 / _intUIHz;

			// Start is skipped when the timer is already running, so a rate change only adjusts
			// the interval.
			if (!_timerRefresh.Enabled)
			{
				_timerRefresh.Start();
			}
		}
		else
		{
			_timerRefresh.Stop();
		}
	}

	private void timerRefresh_Tick(object sender, System.EventArgs e)
	{
		if (_blfTimerRefreshFlag)
		{
			try
			{
				_ctlStripings.RefreshView();
			}
			catch (InvalidOperationException excErr)
			{
				AppController.TryLog(this, StringDecoder.DecryptString(-580156385), excErr.Message);
			}

			// The flag is cleared even when the refresh fails, so a failing refresh is not retried
			// until a new notice arrives.
			_blfTimerRefreshFlag = false;
		}
	}

	private void RefreshData_CmnSeq(object sender, System.EventArgs e)
	{
		if (_intUIHz <= 0)
		{
			// This runs on whichever thread raised the notice.
			_ctlStripings.RefreshView();
		}
		else
		{
			_blfTimerRefreshFlag = true;
		}
	}

	private void _ctlStripings_LevelChanged(object sender, System.EventArgs e)
	{
		// Level changes may arrive off the UI thread, so the text box update is marshalled with
		// BeginInvoke.
		BeginInvoke(new MethodInvoker(delegate
		{
			// The cell is read when the queued delegate runs, so the box shows the selection at
			// that moment, not the one current when the change was raised.
			ChannelGridPanel.ChannelCell objItem = _ctlStripings.GetSelectedCell();

			if (objItem != null)
			{
				_txtCount.Text = objItem.GetLevel().ToString();
			}
		}));
	}

	private void _ctlStripings_SelectedStripingChanged(object sender, System.EventArgs e)
	{
		ChannelGridPanel.ChannelCell objItem = _ctlStripings.GetSelectedCell();

		if (objItem != null)
		{
			// Universe and channel indexes are zero-based internally and shown one-based, so UniID
			// 0 and channelIndex 0 display as 1 and 1.
			_txtUniverse.Text = StringDecoder.DecryptString(-580189922) + (objItem.universe.UniID + 1).ToString();
			_txtStart.Text = (objItem.channelIndex + 1).ToString();
			// The fixture lookup uses the zero-based indexes, not the one-based values shown in
			// the boxes.
			LimeLight.LLDataStructure.Fixture objFixture = AppController.ActiveProject().FindFixtureAtAddress(objItem.channelIndex, objItem.universe.UniID);
			// An empty box means no fixture was found at that address.
			_txtFixtureID.Text = (objFixture == null) ? (string.Empty) : (objFixture.ToString());
			_txtAreaCode.Text = objItem.label;
			_txtCount.Text = objItem.GetLevel().ToString();
		}
		else
		{
			// With no selection, every box is cleared so stale values from the last cell are not
			// left showing.
			_txtUniverse.Text = string.Empty;
			_txtStart.Text = string.Empty;
			_txtFixtureID.Text = string.Empty;
			_txtAreaCode.Text = string.Empty;
			_txtCount.Text = string.Empty;
		}
	}

	private void _btnHelp_Click(object sender, System.EventArgs e)
	{
		DelayDialog dlgHelp = new DelayDialog();
		// The help dialog gets this form's parent form and is shown without blocking.
		dlgHelp.SetParentForm(GetParentForm());
		dlgHelp.Show();
	}
}
