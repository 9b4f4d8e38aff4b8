/*
 * A fader strip that binds to a project Fader, found by a numeric key built from its channel and
 * priority. It mirrors that fader's level on the meter and header, and pushes slider moves back to
 * it. Reset and ReloadChannel do the rebinding: they unhook the old fader's listeners, look up the
 * new one, attach level, output and flag listeners, and refresh the buttons. Level notifications
 * from other threads are marshalled to UpdateLevel, and a 750 ms timer restores the header after
 * it briefly shows a number. When no activated handler is attached, a header click commits a
 * pending drag payload or sub-page split. Cue sources get extra DownButton behaviour driven by the
 * CueTracker's play status.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using LimeLight.LLDataStructure;

public sealed partial class SubPageLevelSlider : FaderControl, IChannelControl
{
	private EventHandler contentChanged;
	private EventHandler activated;
	private EventHandler valueChanged;
	private string pageTitle = string.Empty;
	/// <summary>
	/// Set in ReloadChannel when the source's element name matches either of two decoded names;
	/// gates every CueTracker cast in this class.
	/// </summary>
	private bool isCueSource;
	/// <summary>
	/// Together with channel, forms the lookup key returned by GetValueDouble.
	/// </summary>
	private int priority;
	private int channel;
	/// <summary>
	/// Currently bound fader; null when the project has no timed event for the key or that event
	/// has no source.
	/// </summary>
	private Fader fader;
	/// <summary>
	/// Non-null only while a numeric level is on the header; the tick handler stops it and sets it
	/// back to null.
	/// </summary>
	private System.Windows.Forms.Timer levelDisplayTimer;
	private SubPageLevelSlider.enmSubDispMode displayMode;
	private ShowData dataSource;
	/// <summary>
	/// Last level seen by ApplyStatus; the numeric display is shown only when the level differs
	/// from this.
	/// </summary>
	private float lastLevel;
	private StateIndicator.ColorScheme colorScheme;
	private string statusText;
	private System.Drawing.Color stripColour;
	private ItemBinder.CellState cellState;
	/// <summary>
	/// Pending split, created by LoadSubPage only while no fader is bound, and consumed by a header
	/// click.
	/// </summary>
	private SubPageLevelSlider.SubPageSplitter splitter;
	private Fader lastFader;
	private Fixture2 dragPayload;
	private LimeLight.LLDataStructure.SubPageControl subPage;
	/// <summary>
	/// Result of the last BeginInvoke, kept so that at most one UpdateLevel is queued at a time.
	/// </summary>
	private IAsyncResult pendingUpdate;
	private SubPageLevelSlider.UpdateCallback updateCallback;
	private int highlightIndex;
	private bool enabled;
	/// <summary>
	/// Trackers that already have a state listener; HashSet.Add returns false for a repeat, so each
	/// tracker gets one listener across any number of reloads.
	/// </summary>
	private HashSet<CueTracker> cueTrackers = new HashSet<CueTracker>();
	/// <summary>
	/// Synchronized locks the instance for the call, so concurrent add and remove calls on these
	/// handler fields cannot lose a combination.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddContentChanged(EventHandler handler)
	{
		this.contentChanged = (EventHandler)Delegate.Combine(this.contentChanged, handler);
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveContentChanged(EventHandler handler)
	{
		this.contentChanged = (EventHandler)Delegate.Remove(this.contentChanged, handler);
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddActivated(EventHandler handler)
	{
		this.activated = (EventHandler)Delegate.Combine(this.activated, handler);
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveActivated(EventHandler handler)
	{
		this.activated = (EventHandler)Delegate.Remove(this.activated, handler);
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddChangedListener(EventHandler handler)
	{
		this.valueChanged = (EventHandler)Delegate.Combine(this.valueChanged, handler);
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveChangedListener(EventHandler handler)
	{
		this.valueChanged = (EventHandler)Delegate.Remove(this.valueChanged, handler);
	}
	public SubPageLevelSlider()
	{
		// Cached once so OnLevelChanged passes the same delegate to every BeginInvoke.
		this.updateCallback = new SubPageLevelSlider.UpdateCallback(this.UpdateLevel);
		this.Header.Text = StringDecoder.DecryptString(-580229232);
		this.DownButton.AddClickHandler(new EventHandler(this.OnDownButtonClick));
		// Attached activated handlers take precedence; only without them does a click commit a
		// drag payload or split.
		this.Header.AddClickHandler(delegate(object sender, EventArgs e)
		{
			if (this.activated != null)
			{
				this.activated(this, e);
			}
			else
			{
				if (this.dragPayload != null)
				{
					// Input stays locked while committing and is released at the end of the
					// non-activated path, whichever branches ran.
					this.SetInputLocked(true);
					ItemBinder.AssignDropped(this, ref this.dragPayload);
					this.Theme.OnActiveChanged(true);
				}
				if (this.splitter != null && this.splitter.HasTarget())
				{
					this.SetInputLocked(true);
					// The strip's own key is passed so the new page fader takes this slot; Reset
					// then rebinds the strip to it.
					this.splitter.BuildSubPages(this.GetValueDouble());
					this.Reset();
					AppController.AutoSaveIfNeeded();
					this.Theme.OnActiveChanged(true);
				}
				this.SetInputLocked(false);
			}
		});
		this.UpButton.AddClickHandler(new EventHandler(this.OnUpButtonClick));
		this.DownButton.AddChangedHandler(new EventHandler(this.OnDownButtonToggled));
		// Applies the current display-mode setting once before subscribing to later changes.
		this.OnSettingsChanged(new FilterEventArgs(true, AccessLevel.llSettingAll));
		SettingsStore.AddSourceOneChanged(new FilterCallback(this.OnSettingsChanged));
		// With channel and priority both 0, the first binding uses key 0.0.
		this.Reset();
	}
	private void OnSettingsChanged(FilterEventArgs args)
	{
		if (args.Matches(StringDecoder.DecryptString(-580155557)))
		{
			// Falls back to Percent when the user-scope setting is absent.
			this.displayMode = (SubPageLevelSlider.enmSubDispMode)SettingsStore.GetEnum(StringDecoder.DecryptString(-580155557), typeof(SubPageLevelSlider.enmSubDispMode), SubPageLevelSlider.enmSubDispMode.Percent, StoreScope.User);
		}
	}
	public void SubscribeDisplayMode()
	{
		SettingsStore.RemoveSourceOneChanged(new FilterCallback(this.OnSettingsChanged));
	}
	public Fader GetSource()
	{
		return this.fader;
	}
	public ItemBinder.CellState GetMode()
	{
		return this.cellState;
	}
	protected override void OnFadeInRequested()
	{
		if (this.fader != null)
		{
			// Fade-in targets full level 1 and fade-out targets 0, both tagged as fades.
			this.fader.GoWithReason(1f, Fader.FadeCommand.FadeIn, PayloadEventArgs.ChangeMode.Fade);
		}
	}
	protected override void OnFadeOutRequested()
	{
		if (this.fader != null)
		{
			this.fader.GoWithReason(0f, Fader.FadeCommand.FadeOut, PayloadEventArgs.ChangeMode.Fade);
		}
	}
	private void OnDownButtonToggled(object sender, EventArgs e)
	{
		// Selection follows the DownButton's Full state; the main window is asked to update only
		// when selecting.
		if (this.fader == null || this.fader.GetSource() == null)
		{
			return;
		}
		if (this.DownButton.GetState2() == StateChangeNotifier.ColorScheme.Full)
		{
			this.fader.SetSelected(true);
			FormManager.GetMainWindow().requestUpdate();
			return;
		}
		this.fader.SetSelected(false);
	}
	private void OnDownButtonClick(object sender, EventArgs e)
	{
		// For a cue source, a play status of 0 advances the cue and shows the running text in
		// lime; any other status marks a refresh and shows the idle look.
		if (this.isCueSource)
		{
			this.DownButton.SetState(StatusColourBar.StripState.Highlighted);
			if (((CueTracker)this.fader.GetSource()).GetPlayStatus() == 0)
			{
				((CueTracker)this.fader.GetSource()).Advance();
				this.DownButton.Text = StringDecoder.DecryptString(-580228731);
				this.DownButton.SetStripColour(ButtonPainter.StatePalette.LimeStateColor);
			}
			else
			{
				((CueTracker)this.fader.GetSource()).MarkRefresh();
				this.ShowCueIdle();
			}
		}
	}
	private void OnUpButtonClick(object sender, EventArgs e)
	{
		if (this.fader != null)
		{
			this.fader.SetSelected(!this.fader.IsSelected());
		}
		this.UpdateUpButton();
	}
	private void ShowCueIdle()
	{
		this.DownButton.Text = StringDecoder.DecryptString(-580135519);
		// Idle look: blue at zero level, red otherwise.
		if (this.GetLevel() == 0f)
		{
			this.DownButton.SetStripColour(ButtonPainter.ColorPalette.BlueColor);
			return;
		}
		this.DownButton.SetStripColour(ButtonPainter.ColorPalette.RedColor);
	}
	protected override void OnStatusChanged(ItemEventArgs2 args)
	{
		if (this.fader == null)
		{
			return;
		}
		this.ApplyStatus(args);
	}
	private void ApplyStatus(ItemEventArgs2 args)
	{
		// Fade-kind changes run as fades using the args' target command; other non-remote changes
		// go straight to the fader, and remote changes are not pushed back.
		if (args != null && args.Source == VerticalScrollBar.ScrollChangeKind.Fade)
		{
			this.fader.Go(this.GetLevel(), args.Target);
		}
		else
		{
			if (args != null && args.Source != VerticalScrollBar.ScrollChangeKind.Remote)
			{
				this.fader.Go(this.GetLevel(), Fader.FadeCommand.Direct);
			}
		}
		if (this.lastLevel != this.GetLevel())
		{
			this.lastLevel = this.GetLevel();
			// A numeric readout appears only for local changes that actually moved the level;
			// otherwise the state colours still refresh.
			if (args.Source != VerticalScrollBar.ScrollChangeKind.Remote)
			{
				this.UpdateLevelDisplay(true);
			}
		}
		else
		{
			this.UpdateLevelDisplay(false);
		}
		// Dropping a cue source to zero marks its tracker for refresh.
		if (this.isCueSource && this.GetLevel() == 0f)
		{
			((CueTracker)this.fader.GetSource()).MarkRefresh();
		}
	}
	public void LoadSubPage(string pageName, LimeLight.LLDataStructure.StaticState state, Fader restChannel)
	{
		if (this.fader == null)
		{
			// A split is only prepared for an empty slot, but the header enters Learning mode
			// either way.
			this.splitter = new SubPageLevelSlider.SubPageSplitter(pageName, state, restChannel);
		}
		this.SetMode(ItemBinder.CellState.Learning);
	}
	public void SetDragPayload(Fixture2 payload)
	{
		this.dragPayload = payload;
		this.SetMode(ItemBinder.CellState.Learning);
	}
	public void SetMode(ItemBinder.CellState mode)
	{
		// Every mode change rebinds the header, so the binder sees the new state immediately.
		this.cellState = mode;
		this.RefreshBinding();
	}
	private void RefreshBinding()
	{
		ItemBinder.Bind(this, this.Header);
	}
	public void Clear()
	{
		this.dragPayload = null;
		this.splitter = null;
		this.SetMode(ItemBinder.CellState.Normal);
	}
	public void SetPageTitle(string title)
	{
		this.pageTitle = title;
		// Cue sources lock the strip and show cue text; others are unlocked with a blank
		// DownButton.
		if (this.isCueSource)
		{
			this.DownButton.Text = StringDecoder.DecryptString(-580185945);
			this.Locked = true;
		}
		else
		{
			this.Locked = false;
			this.DownButton.Text = string.Empty;
		}
		this.RefreshBinding();
	}
	public void RefreshDisplay()
	{
		this.RefreshBinding();
	}
	public void SetDataSource(ShowData source)
	{
		this.dataSource = source;
		this.RefreshBinding();
	}
	public ShowData GetDataSource()
	{
		return this.dataSource;
	}
	protected override void OnDragEnter(DragEventArgs e)
	{
		// Any drag is accepted as a move and highlighted; leave and drop restore the parent's
		// colour.
		e.Effect = DragDropEffects.Move;
		base.BackColor = ButtonPainter.GetBorderMidColor();
	}
	protected override void OnDragLeave(EventArgs e)
	{
		base.BackColor = base.Parent.BackColor;
	}
	protected override void OnDragDrop(DragEventArgs e)
	{
		Fixture2 dropped = ItemBinder.ExtractDragObject(e);
		ItemBinder.AssignDropped(this, ref dropped);
		base.BackColor = base.Parent.BackColor;
	}
	public double GetValueDouble()
	{
		// Channel is the integer part and priority the hundredths, rounded to 2 places; channel 3,
		// priority 5 gives 3.05. Priorities of 100 or more carry over, so channel 3, priority 100
		// gives 4.0.
		return Math.Round((double)this.channel + (double)this.priority / 100.0, 2);
	}
	public void SetPriority(int value)
	{
		this.priority = value;
		// Changing either half of the key rebinds the strip to a different fader.
		this.Reset();
	}
	public int GetPriority()
	{
		return this.priority;
	}
	public void SetChannel(int value)
	{
		this.channel = value;
		this.Reset();
	}
	public int GetChannel()
	{
		return this.channel;
	}
	public void Reset()
	{
		// Control.Invoke blocks until ReloadChannel has run on the main window's thread.
		if (this.InvokeRequired)
		{
			SubPageLevelSlider.UpdateCallback callback = new SubPageLevelSlider.UpdateCallback(this.ReloadChannel);
			FormManager.GetMainWindow().Invoke(callback);
			return;
		}
		this.ReloadChannel();
	}
	public void ReloadChannel()
	{
		// Listeners are removed before swapping, so the old fader stops driving this strip.
		// Delegates built from the same method and target compare equal for removal.
		if (this.fader != null)
		{
			this.fader.RemoveLevelListener(new PayloadEventHandler(this.OnLevelChanged));
			this.fader.RemoveOutputChanged(new EventHandler(this.OnOutputChanged));
			this.fader.RemoveFlagChanged(new EventHandler(this.OnFlagChanged));
			this.Meter.SetIndicatorVisible(false);
			this.Meter.SetIndicatorRatio(0f);
		}
		this.fader = AppController.ActiveProject().GetTimedEvent(this.GetValueDouble());
		if (this.fader != null && this.fader.GetSource() != null)
		{
			this.isCueSource = (this.fader.GetSource().GetElementName() == StringDecoder.DecryptString(-580230752));
			if (!this.isCueSource && this.fader.GetSource().GetElementName() == StringDecoder.DecryptString(-580150134))
			{
				this.isCueSource = true;
			}
			if (this.isCueSource && this.cueTrackers.Add((CueTracker)this.fader.GetSource()))
			{
				((CueTracker)this.fader.GetSource()).AddStateListener(new LimeLight.LLDataStructure.ListStateEventHandler(delegate(object sender, StateChangedEventArgs2 e)
				{
					if (this.fader == null)
					{
						return;
					}
					if (this.fader.GetSource() is CueTracker && (object)this.fader.GetSource() == sender)
					{
						if (((CueTracker)sender).GetPlayStatus() != 0)
						{
							this.DownButton.Text = StringDecoder.DecryptString(-580228731);
							this.DownButton.SetStripColour(ButtonPainter.ColorPalette.RedColor);
						}
						else
						{
							this.ShowCueIdle();
						}
					}
				}));
			}
			this.SetPageTitle(this.fader.GetSource().GetDisplayName());
			this.fader.AddLevelListener(new PayloadEventHandler(this.OnLevelChanged));
			this.fader.AddOutputChanged(new EventHandler(this.OnOutputChanged));
			this.fader.AddFlagChanged(new EventHandler(this.OnFlagChanged));
			this.SetLevel(this.fader.GetCurrentLevel());
			// The new fader reports to this strip's theme surface.
			this.fader.controlSurface = this.Theme;
		}
		else
		{
			// Also reached when a fader exists but has no source; the fader is then dropped and
			// the strip shows level 0.
			this.RefreshDisplay();
			this.SetLevel(0f);
			this.fader = null;
			this.isCueSource = false;
		}
		// The shared refresh runs after either branch; contentChanged fires last, once the strip
		// reflects the new binding.
		this.ApplyZeroLevelState();
		this.UpdateCueText();
		this.UpdateUpButton();
		this.Silence();
		if (this.contentChanged != null)
		{
			this.contentChanged(this, new EventArgs());
		}
	}
	public void SetSubPage(LimeLight.LLDataStructure.SubPageControl control)
	{
		this.subPage = control;
	}
	public LimeLight.LLDataStructure.SubPageControl GetSubPage()
	{
		return this.subPage;
	}
	private void UpdateCueText()
	{
		// For non-cue sources, any text set by SetPageTitle is left untouched.
		if (this.fader == null || this.fader.GetSource() == null)
		{
			this.DownButton.Text = string.Empty;
			return;
		}
		if (this.fader.GetSource() is CueTracker)
		{
			if (((CueTracker)this.fader.GetSource()).GetPlayStatus() != 0)
			{
				this.DownButton.Text = StringDecoder.DecryptString(-580228727);
				return;
			}
			this.DownButton.Text = StringDecoder.DecryptString(-580185945);
		}
	}
	private void UpdateUpButton()
	{
		// Highlighted only when a bound fader is selected and the level is non-zero.
		if (this.fader == null || this.GetLevel() == 0f || !this.fader.IsSelected())
		{
			this.UpButton.SetState(StatusColourBar.StripState.Normal);
			this.UpButton.SetState(StateChangeNotifier.ColorScheme.Normal);
			return;
		}
		this.UpButton.SetStripColour(ButtonPainter.ColorPalette.LimeColor);
		this.UpButton.SetState(StatusColourBar.StripState.Highlighted);
		this.UpButton.SetState(StateChangeNotifier.ColorScheme.Full);
	}
	private void OnFlagChanged(object sender, EventArgs e)
	{
		this.UpdateUpButton();
	}
	private void UpdateLevelDisplay(bool showValue)
	{
		// At zero the DownButton returns to Normal; above zero it shows Partial unless a toggle
		// has made it Full.
		if (this.GetLevel() == 0f)
		{
			if (this.DownButton.GetState2() != StateChangeNotifier.ColorScheme.Normal)
			{
				this.DownButton.SetState(StatusColourBar.StripState.Normal);
				this.DownButton.SetState(StateChangeNotifier.ColorScheme.Normal);
			}
		}
		else
		{
			if (this.DownButton.GetState2() != StateChangeNotifier.ColorScheme.Full)
			{
				this.DownButton.SetState(StateChangeNotifier.ColorScheme.Partial);
			}
		}
		if (showValue)
		{
			float scale = 100f;
			if (this.displayMode == SubPageLevelSlider.enmSubDispMode.DmxValue)
			{
				scale = 255f;
			}
			// Truncates: level 0.5 gives 50 in Percent mode (plus a suffix), and 127 in DmxValue
			// mode, from 127.5.
			string text = ((int)(this.GetLevel() * scale)).ToString();
			if (this.displayMode == SubPageLevelSlider.enmSubDispMode.Percent)
			{
				text += StringDecoder.DecryptString(-580175285);
			}
			ItemBinder.BindWithText(this, this.Header, text);
			if (this.levelDisplayTimer == null)
			{
				this.levelDisplayTimer = new System.Windows.Forms.Timer();
				// Each new readout restarts the timer, so the header reverts 750 ms after the last
				// change.
				this.levelDisplayTimer.Interval = 750;
				this.levelDisplayTimer.Tick += new EventHandler(this.OnLevelDisplayTimerTick);
				this.levelDisplayTimer.Start();
			}
			else
			{
				this.levelDisplayTimer.Stop();
				this.levelDisplayTimer.Start();
			}
		}
		else
		{
			// Without a readout, the header is rebound only when no timed readout is showing, so a
			// readout is not cut short.
			if (this.levelDisplayTimer == null || !this.levelDisplayTimer.Enabled)
			{
				ItemBinder.Bind(this, this.Header);
			}
		}
		if (this.subPage != null)
		{
			// Every display update also sends the level to the attached sub-page control.
			this.subPage.SendTalkbackLevel(this.fader);
		}
	}
	private void OnLevelDisplayTimerTick(object sender, EventArgs e)
	{
		if (this.levelDisplayTimer == null)
		{
			return;
		}
		// Nulling the timer makes the next readout create a new one.
		this.levelDisplayTimer.Stop();
		this.RefreshBinding();
		this.levelDisplayTimer = null;
	}
	private void ApplyZeroLevelState()
	{
		// At zero the DownButton is reset, and the header turns red only when a sourced fader is
		// bound.
		if (this.GetLevel() == 0f)
		{
			this.DownButton.SetState(StatusColourBar.StripState.Normal);
			if (this.fader != null && this.fader.GetSource() != null)
			{
				this.Header.BackColor = ButtonPainter.StatePalette.RedStateColor;
			}
		}
	}
	private void OnOutputChanged(object sender, EventArgs e)
	{
		// Output changes re-title the strip, or clear it to zero if the fader lost its source.
		if (this.fader != null && this.fader.GetSource() != null)
		{
			this.SetPageTitle(this.fader.GetSource().GetDisplayName());
			return;
		}
		this.RefreshDisplay();
		this.SetLevel(0f);
	}
	private void OnLevelChanged(object sender, PayloadEventArgs e)
	{
		if (this.InvokeRequired)
		{
			// Notifications arriving while an update is queued are dropped, because UpdateLevel
			// reads the fader's live values when it runs.
			if (this.pendingUpdate == null || this.pendingUpdate.IsCompleted)
			{
				this.pendingUpdate = this.BeginInvoke(this.updateCallback);
			}
		}
		else
		{
			this.UpdateLevel();
		}
	}
	private void UpdateLevel()
	{
		if (this.fader != null)
		{
			float targetLevel = this.fader.GetTargetLevel();
			this.fader.GetTargetLevel();
			// A target above -1 makes the slider show that target while the meter indicator tracks
			// the current level. Otherwise the indicator hides and the slider shows the current
			// level.
			if (targetLevel > -1f)
			{
				this.SetLevel(targetLevel);
				this.Meter.SetIndicatorVisible(true);
				this.Meter.SetIndicatorRatio(this.fader.GetCurrentLevel());
			}
			else
			{
				this.Meter.SetIndicatorVisible(false);
				this.SetLevel(this.fader.GetCurrentLevel());
			}
			this.UpdateLevelDisplay(false);
		}
	}
	public Fader GetChannelForLevel()
	{
		// Fresh lookup by key; it does not change the bound fader.
		return AppController.ActiveProject().GetTimedEvent(this.GetValueDouble());
	}
	public void SetLevel2(float level)
	{
		if (this.fader != null)
		{
			// Sets the level directly and announces it as a manual change.
			this.fader.Go(level, Fader.FadeCommand.Direct);
			this.fader.RaiseLevelChanged(PayloadEventArgs.ChangeMode.Manual);
		}
	}
	public float GetLevel2()
	{
		if (this.fader != null)
		{
			return this.fader.GetCurrentLevel();
		}
		// -1 signals that no fader is bound.
		return -1f;
	}
	public void AssignTarget(PulseSequenceForm target)
	{
		this.Theme = target;
		Fader channelFader = this.GetChannelForLevel();
		if (channelFader != null)
		{
			// Looks up the fader afresh so it gets the new theme even if this strip is not yet
			// bound to it.
			channelFader.controlSurface = this.Theme;
		}
	}
	public PulseSequenceForm GetTarget()
	{
		return this.Theme;
	}
	public int GetHighlightIndex()
	{
		return this.highlightIndex;
	}
	public void SetHighlightIndex(int index)
	{
		this.highlightIndex = index;
		// Index 0 gives a green meter; any other index gives orange-red.
		if (this.highlightIndex == 0)
		{
			this.SetMeterColor(ButtonPainter.GetGreenColor());
		}
		else
		{
			this.SetMeterColor(System.Drawing.Color.OrangeRed);
		}
	}
	public void Update()
	{
		// Toggles both flags, so two calls restore the original look.
		this.DownButton.SetActive(!this.DownButton.GetActive());
		this.Header.SetHighlighted(!this.Header.IsHighlighted());
	}
	/// <summary>
	/// Fixed layout: meter on top, header below it, then the up and down buttons, in a 48 by 306
	/// control.
	/// </summary>
	private void InitializeComponent()
	{
		base.SuspendLayout();
		this.Meter.Size = new System.Drawing.Size(30, 191);
		this.Header.Location = new System.Drawing.Point(0, 197);
		this.UpButton.Location = new System.Drawing.Point(6, 241);
		this.DownButton.Location = new System.Drawing.Point(6, 275);
		base.Name = StringDecoder.DecryptString(-580228707);
		base.Size = new System.Drawing.Size(48, 306);
		base.ResumeLayout(false);
	}
	public Color GetColour()
	{
		return base.BackColor;
	}
	public void SetColour(System.Drawing.Color colour)
	{
		base.BackColor = colour;
	}
	public bool IsEnabled()
	{
		return this.enabled;
	}
	public void SetEnabled(bool value)
	{
		this.enabled = value;
	}
	protected void RaiseValueChanged()
	{
		if (this.valueChanged != null)
		{
			this.valueChanged(this, new EventArgs());
		}
	}
	/// <summary>
	/// Holds the inputs for one split: the page name to extract, the state to split, and the fader
	/// that receives the remainder.
	/// </summary>
	private sealed class SubPageSplitter
	{
		public string pageName;
		public StaticState sourceState;
		public Fader restChannel;
		public SubPageSplitter(string pageName, StaticState sourceState, Fader restChannel)
		{
			this.pageName = pageName;
			this.sourceState = sourceState;
			this.restChannel = restChannel;
		}
		public bool HasTarget()
		{
			// A split can proceed only when both the page name and the source state are set.
			return this.pageName != null && this.sourceState != null;
		}
		public void BuildSubPages(double channel)
		{
			// The page state takes the next free number n and the rest state n + 1; both copy the
			// source's tag.
			double number = AppController.ActiveProject().GetNextStaticStateNumber();
			LimeLight.LLDataStructure.StaticState pageState = new LimeLight.LLDataStructure.StaticState(number, this.sourceState.GetDisplayName() + StringDecoder.DecryptString(-580159515) + this.pageName);
			LimeLight.LLDataStructure.StaticState restState = new LimeLight.LLDataStructure.StaticState(number + 1.0, this.sourceState.GetDisplayName() + StringDecoder.DecryptString(-580228620));
			pageState.SetTag(this.sourceState.GetTag());
			restState.SetTag(this.sourceState.GetTag());
			Fader pageFader = new Fader(channel);
			pageFader.SetSource(pageState);
			// Each setting goes to the page state when its attribute's cached category equals
			// pageName, and to the rest state otherwise. Categories A, B, A split on A put two
			// settings on the page and one in the rest.
			foreach (FixtureSetting current in this.sourceState)
			{
				if (AppController.Cache.ResolveEntry(current.AttribName).category == this.pageName)
				{
					pageState.AddLevel(current);
					pageFader.AddTag(current.AttribName);
				}
				else
				{
					restState.AddLevel(current);
				}
			}
			AppController.ActiveProject().AddStaticState(pageState);
			AppController.ActiveProject().AddStaticState(restState);
			// The page fader, tagged with each moved attribute, is added at this strip's key, and
			// restChannel's source is switched to the remainder.
			AppController.ActiveProject().AddTimedEvent(pageFader);
			this.restChannel.SetSource(restState);
		}
	}
	/// <summary>
	/// Signature used with Invoke and BeginInvoke to run updates on the UI thread.
	/// </summary>
	private delegate void UpdateCallback();
	[InternalMarker]
	public enum enmSubDispMode
	{
		Percent,
		DmxValue
	}
}
