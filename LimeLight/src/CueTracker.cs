/*
 * Steps a cue list through its cues by driving a playback slot that fades from what this tracker
 * last output to the target cue. A go can come from Advance, GoTo, GoBack or GoNext, from the
 * list's control pulse, from the show stopping, or from a time source reaching a cue's offset.
 * Each go ends in StartPlayback, which loads a fresh slot and only then commits currentIndex. The
 * slot's start and hold-end callbacks decide whether the list holds, waits on a time offset or
 * follows on. UpdateOutput then refreshes allStates, which DataReady listeners and the
 * colour-stack query read; in tracking mode that state set is rebuilt from every cue up to the
 * committed one.
 */
using System;
using System.Runtime.CompilerServices;
using LimeLight;
using LimeLight.LLDataStructure;

public sealed class CueTracker : MeasureSetting, IStateSource, IColourStackSource {
	private ListStateEventHandler stateChanged;
	private EventHandler dataReady;
	protected EventHandler outputChangedHandler;
	private PulseGen controlPulse;
	private EventHandler pulseHandler;
	private EventHandler playStartedHandler;
	private bool waitingForTime;
	/// <summary>
	/// The cue after the target, set in OnCueStarted; a non-negative offset on it is the time at
	/// which the time source gives the next go.
	/// </summary>
	private CueBinding pendingCue;
	private TimeSourceClock timeSource;
	/// <summary>
	/// Set by the first tick after arming, so a go only comes on a later tick.
	/// </summary>
	private bool timeSourceArmed;
	/// <summary>
	/// currentIndex changes only at the end of StartPlayback; until then nextIndex holds the cue
	/// being faded to.
	/// </summary>
	protected int currentIndex;
	protected int nextIndex;
	public CueList cueList;
	protected PlaybackTrack playback;
	protected int playbackHandle;
	/// <summary>
	/// When set, the end of a hold stops the list instead of following on. A show play start sets
	/// it and StartPlayback clears it.
	/// </summary>
	protected bool needsRefresh;
	protected FixtureList allStates;
	protected PlayState playState;
	protected PlayState previousState;
	protected CueBinding currentCueItem;
	protected CueBinding nextCueItem;
	/// <summary>
	/// playbackRate stays within 0..1, and timeScale is its reciprocal, used to stretch fade and
	/// seed times.
	/// </summary>
	protected float playbackRate = 1f;
	protected float timeScale = 1f;
	/// <summary>
	/// -1 while not paused; otherwise it holds the slot that TogglePause suspended.
	/// </summary>
	private int pausedHandle = -1;
	protected bool loopEnabled = true;

	public CueTracker(CueList list, double level) : this(list, level, string.Empty) {
	}

	/// <summary>
	/// Takes settings, level and display name from the list, subscribes to show play start and
	/// stop, and hooks the list's control pulse.
	/// </summary>
	public CueTracker(CueList list, double level, string name) : base(level, name) {
		needsRefresh = false;
		cueList = list;
		SetSettings(cueList.GetSettings());
		elementName = StringDecoder.DecryptString(-580230752);
		base.SetLevel(cueList.GetLevel());
		base.SetDisplayName(cueList.GetDisplayName());
		// The state at show start is kept so that OnPlayStopped can tell whether the list was
		// running. Refresh is marked, so the next hold end stops the list instead of following on.
		playStartedHandler = new EventHandler((sender, e) => {
			previousState = playState;
			MarkRefresh();
		});
		ListenToPlay(true);
		allStates = new FixtureList();
		outputChangedHandler = new EventHandler((sender, e) => {
			notifyNewData();
		});
		pulseHandler = new EventHandler(OnPulseTrigger);
		RefreshControlPulse();
		cueList.TrackStateChanged += new BoolCallback(OnTrackStateChanged);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddStateListener(ListStateEventHandler handler) {
		stateChanged += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveStateListener(ListStateEventHandler handler) {
		stateChanged -= handler;
	}

	public override event EventHandler DataReady {
		[MethodImpl(MethodImplOptions.Synchronized)]
		add {
			dataReady += value;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove {
			dataReady -= value;
		}
	}

	/// <summary>
	/// Entering tracking mode gives the list a fresh tracking cue, whose slots BuildTrackingStates
	/// then enables up to the committed index.
	/// </summary>
	private void OnTrackStateChanged(bool tracking) {
		if (tracking) {
			cueList.TrackingModeCue = cueList.GetAsCue(-1d);
		}
	}

	~CueTracker() {
		cueList.TrackStateChanged -= new BoolCallback(OnTrackStateChanged);
		allStates.Disconnect();
	}

	/// <summary>
	/// When the show stops, the list advances unless it was already stopped at the last show start.
	/// </summary>
	private void OnPlayStopped(object sender, EventArgs e) {
		if (previousState != PlayState.Stopped) {
			Advance();
		}
	}

	/// <summary>
	/// A released tracker stops listening to the show's play start and stop, so a stop does not
	/// start it again; it listens again when its playback starts.
	/// </summary>
	private void ListenToPlay(bool listen) {
		// Handlers are removed before they are added, so repeated calls leave one subscription
		// each. A new delegate for the same method compares equal, which lets the removal match.
		// With no active project nothing changes.
		ShowData project = AppController.ActiveProject();
		if (project == null) {
			return;
		}
		project.RemovePlayStarted(playStartedHandler);
		project.RemovePlayStopped(new EventHandler(OnPlayStopped));
		if (listen) {
			project.AddPlayStarted(playStartedHandler);
			project.AddPlayStopped(new EventHandler(OnPlayStopped));
		}
	}

	public void RefreshControlPulse() {
		AttachControlPulse(null);
	}

	/// <summary>
	/// The handler is detached from the old pulse first, so it is never subscribed twice. A null
	/// pulse selects the list's own pulse generator.
	/// </summary>
	private void AttachControlPulse(PulseGen pulse) {
		if (controlPulse != null) {
			controlPulse.Trigger -= pulseHandler;
		}
		if (cueList != null) {
			if (pulse == null) {
				controlPulse = cueList.ControlPulseGen;
			} else {
				controlPulse = pulse;
			}
			if (controlPulse != null) {
				controlPulse.Trigger += pulseHandler;
			}
		}
	}

	public void SetControlPulse(PulseGen pulse) {
		AttachControlPulse(pulse);
	}

	public PulseGen GetControlPulse() {
		return controlPulse;
	}

	/// <summary>
	/// Looks up a time source clock in the active project by plugin name, returning null when none
	/// matches.
	/// </summary>
	public TimeSourceClock FindCueByName(string name) {
		foreach (TimeSourceClock clock in AppController.ActiveProject().GetTimeSources()) {
			if (clock.GetPluginName() == name) {
				return clock;
			}
		}
		return null;
	}

	public long GetCueTimeByName(string name) {
		TimeSourceClock clock = FindCueByName(name);
		if (clock != null) {
			return clock.GetCurrentTime();
		}
		// -1 means no time source has that name.
		return -1L;
	}

	private void OnPulseTrigger(object sender, EventArgs e) {
		// A pulse go passes false where Advance passes true.
		AdvanceWithFlag(false);
	}

	/// <summary>
	/// Returns the index after nextIndex, wrapping to 0: with 4 cues and nextIndex 3 it returns
	/// item 0.
	/// </summary>
	private CueBinding PeekNextCue() {
		int index = nextIndex + 1;
		if (index >= cueList.CueListSize) {
			index = 0;
		}
		return cueList.GetItem(index);
	}

	/// <summary>
	/// Runs when the slot's fade starts. The list reports Paused if the target holds or the
	/// following cue waits on a time offset, and Stopped otherwise. A non-negative offset hooks the
	/// tick handler of the named time source, so the next go comes from that clock.
	/// </summary>
	protected void OnCueStarted(object sender, TrackEventArgs e) {
		pendingCue = PeekNextCue();
		waitingForTime = pendingCue.GetOffset() >= 0L;
		if (e.Target.IsHolding() || waitingForTime) {
			if (waitingForTime) {
				timeSourceArmed = false;
				timeSource = FindCueByName(pendingCue.GetOffsetLabel());
				if (timeSource != null) {
					timeSource.AddTickHandler(new EventHandler(OnTimeSourceTick));
				}
			}
			playState = PlayState.Paused;
			if (stateChanged != null) {
				stateChanged(this, new StateChangedEventArgs2(playState, currentIndex, nextIndex));
			}
		} else {
			playState = PlayState.Stopped;
			if (stateChanged != null) {
				stateChanged(this, new StateChangedEventArgs2(playState, currentIndex, nextIndex));
			}
		}
		if (cueList.TrackingMode) {
			allStates = BuildTrackingStates();
		}
	}

	protected void OnCueEnded(object sender, TrackEventArgs e) {
		// A pending time offset leaves the go to OnTimeSourceTick. Otherwise the list follows on,
		// unless refresh was marked, in which case it reports Stopped.
		if (!waitingForTime) {
			if (!needsRefresh) {
				Advance();
				return;
			}
			playState = PlayState.Stopped;
			if (stateChanged != null) {
				stateChanged(this, new StateChangedEventArgs2(playState, currentIndex, nextIndex));
			}
		}
	}

	protected void OnCueDataReady(object sender, TrackEventArgs e) {
		notifyNewData();
	}

	/// <summary>
	/// The first tick only arms, and a later tick at or past the offset unhooks the handler and
	/// advances. With offset 5000, ticks at 4000 then 5200 arm and then go; a first tick already at
	/// 6000 still waits for one more. Ticks from a clock that is no longer the current time source
	/// just unhook it.
	/// </summary>
	private void OnTimeSourceTick(object sender, EventArgs e) {
		if (sender == timeSource) {
			if (timeSource.GetCurrentTime() >= pendingCue.GetOffset() && timeSourceArmed) {
				timeSourceArmed = false;
				timeSource.RemoveTickHandler(new EventHandler(OnTimeSourceTick));
				Advance();
				return;
			}
			timeSourceArmed = true;
			return;
		}
		((TimeSourceClock)sender).RemoveTickHandler(new EventHandler(OnTimeSourceTick));
	}

	public override void notifyNewData() {
		base.notifyNewData();
		if (dataReady != null) {
			dataReady(this, new EventArgs());
		}
	}

	/// <summary>
	/// Both ends are read under a lock on the current item, so StartPlayback cannot swap them
	/// mid-update. Exceptions are logged and allStates is kept.
	/// </summary>
	public override void UpdateOutput() {
		try {
			if (currentCueItem != null) {
				lock (currentCueItem) {
					// When both ends share a level and the same element name, checked against
					// constants, the nested source's states are passed through directly instead of
					// faded.
					if (currentCueItem.GetLevel() == nextCueItem.GetLevel()) {
						if (currentCueItem.GetElementName() == StringDecoder.DecryptString(-580173404) && nextCueItem.GetElementName() == StringDecoder.DecryptString(-580173404) && currentCueItem.GetResolvedSource().GetDataReadyFlag().TestAndClear()) {
							currentCueItem.GetResolvedSource().UpdateOutput();
							allStates = ((CueTracker)currentCueItem.GetResolvedSource()).GetAllStates();
							return;
						}
						if (currentCueItem.GetElementName() == StringDecoder.DecryptString(-580173439) && nextCueItem.GetElementName() == StringDecoder.DecryptString(-580173439) && currentCueItem.GetResolvedSource().GetDataReadyFlag().TestAndClear()) {
							currentCueItem.GetResolvedSource().UpdateOutput();
							allStates = ((Cue)currentCueItem.GetResolvedSource()).GetAllStates();
							return;
						}
					}
					// Otherwise each end whose source reported new data is reloaded into the slot,
					// and the scaled keyframe is reapplied only if either end changed.
					bool changed = false;
					if (currentCueItem.GetResolvedSource().GetDataReadyFlag().TestAndClear()) {
						currentCueItem.GetResolvedSource().UpdateOutput();
						playback.LoadFrom(((IStateSource)currentCueItem.GetResolvedSource()).GetAllStates(), cueList.TrackingMode);
						changed = true;
					}
					if (nextCueItem.GetResolvedSource().GetDataReadyFlag().TestAndClear()) {
						nextCueItem.GetResolvedSource().UpdateOutput();
						playback.LoadTo(((IStateSource)nextCueItem.GetResolvedSource()).GetAllStates());
						changed = true;
					}
					if (changed) {
						playback.ApplyKeyframe(ScaleTimeCode(nextCueItem.GetSettings()), nextCueItem.GetChildren());
						playback.Commit();
					}
				}
			}
			if (playback == null) {
				return;
			}
			// An idle slot in tracking mode shows the accumulated tracking states. Otherwise fade
			// output replaces allStates only when there is some.
			if (!playback.IsActive() && cueList.TrackingMode) {
				allStates = BuildTrackingStates();
			} else {
				FixtureList states = playback.GetOutput();
				if (states != null) {
					allStates = states;
				}
			}
		} catch (Exception e) {
			AppController.LogException(LogDetail.Fine, this, StringDecoder.DecryptString(-580240034), e);
		}
	}

	/// <summary>
	/// With 5 cues and committed index 2, slots 4 and 3 are disabled and slots 2, 1 and 0 are
	/// enabled, so the output combines cues 0 to 2.
	/// </summary>
	private FixtureList BuildTrackingStates() {
		int last = cueList.CueListSize - 1;
		for (int i = last; i > GetCommittedIndex(); i--) {
			cueList.TrackingModeCue.SetSlotEnabled(i, false);
		}
		for (int i = GetCommittedIndex(); i >= 0; i--) {
			cueList.TrackingModeCue.SetSlotEnabled(i, true);
		}
		cueList.TrackingModeCue.UpdateOutput(false);
		return cueList.TrackingModeCue.GetAllStates();
	}

	public void Advance() {
		AdvanceWithFlag(true);
	}

	public void AdvanceWithFlag(bool flag) {
		// At the end the list wraps to 0 only if looping is on and the list is not empty. With 4
		// cues and currentIndex 3, nextIndex 4 becomes a go to 0; with looping off nothing plays.
		nextIndex = currentIndex + 1;
		if (nextIndex >= cueList.CueListSize) {
			if (loopEnabled && cueList.CueListSize > 0) {
				GoToWithFlag(0, flag);
			}
		} else {
			GoToWithFlag(nextIndex, flag);
		}
	}

	public void GoTo(int index) {
		GoToWithFlag(index, true);
	}

	public void GoToWithFlag(int index, bool flag) {
		StartPlayback(index, flag, false);
	}

	/// <summary>
	/// flag is passed to ApplyKeyframe. skipTiming snaps the cue in with level 0 and a zero-length
	/// keyframe.
	/// </summary>
	public void StartPlayback(int index, bool flag, bool skipTiming) {
		try {
			needsRefresh = false;
			if (index < cueList.CueListSize) {
				ListenToPlay(true);
				// Any running fade is stopped before a new slot replaces it.
				if (GetPlayStatus() != PlayState.Stopped) {
					playback.Stop();
				}
				nextIndex = index;
				// Handlers come off the old ends before the items are replaced, so stale sources
				// stop triggering notifyNewData. A nested tracker at the old current end is marked
				// for refresh.
				if (currentCueItem != null && nextCueItem != null) {
					lock (currentCueItem) {
						if (currentCueItem.GetResolvedSource().GetElementName() == StringDecoder.DecryptString(-580230752)) {
							((CueTracker)currentCueItem.GetResolvedSource()).MarkRefresh();
						}
						currentCueItem.GetResolvedSource().DataReady -= outputChangedHandler;
						nextCueItem.GetResolvedSource().DataReady -= outputChangedHandler;
					}
				}
				// currentIndex still points at the committed cue, so the fade runs from it to the
				// target.
				currentCueItem = cueList.GetItem(currentIndex);
				nextCueItem = cueList.GetItem(nextIndex);
				currentCueItem.PlayIfStopped();
				// The target is played only when its level or element name differs from the
				// current item's, so the same source is not started twice.
				if (nextCueItem.GetLevel() != currentCueItem.GetLevel() || nextCueItem.GetElementName() != currentCueItem.GetElementName()) {
					nextCueItem.Play();
				}
				playbackHandle = AppController.Show.GetSceneIndex().AllocateSlot();
				playback = AppController.Show.GetSceneIndex().GetSlot(playbackHandle);
				playback.AddHandlerOnStarted(new TrackEventHandler(OnCueStarted));
				playback.AddHandlerHoldFinished(new TrackEventHandler(OnCueEnded));
				playback.AddDataReadyHandler(new TrackEventHandler(OnCueDataReady));
				if (currentCueItem.GetResolvedSource().GetDataReadyFlag().TestAndClear()) {
					currentCueItem.GetResolvedSource().UpdateOutput();
				}
				if (!skipTiming) {
					playback.SetSnapLevel(nextCueItem.GetSettings().GetAngle());
				} else {
					playback.SetSnapLevel(0f);
				}
				// The fade starts from allStates, which is this tracker's last output, rather than
				// from the committed cue alone.
				playback.LoadFrom(allStates, cueList.TrackingMode);
				if (nextCueItem.GetResolvedSource().GetDataReadyFlag().TestAndClear()) {
					nextCueItem.GetResolvedSource().UpdateOutput();
				}
				playback.LoadTo((MeasureSetting)nextCueItem.GetResolvedSource());
				if (!skipTiming) {
					playback.ApplyKeyframe(ScaleTimeCode(nextCueItem.GetSettings()), nextCueItem.GetChildren(), flag);
				} else {
					playback.ApplyKeyframe(new Keyframe(0L), nextCueItem.GetChildren(), flag);
				}
				playback.Commit();
			}
			AppController.Show.GetSceneIndex().ActivateSlot(playbackHandle);
			// The target is committed only once its slot is active.
			currentIndex = nextIndex;
			playState = PlayState.Playing;
			currentCueItem.GetResolvedSource().DataReady += outputChangedHandler;
			nextCueItem.GetResolvedSource().DataReady += outputChangedHandler;
			if (stateChanged != null) {
				stateChanged(this, new StateChangedEventArgs2(playState, currentIndex, nextIndex));
			}
			notifyNewData();
		} catch (Exception e) {
			AppController.Log(LogDetail.Important, this, StringDecoder.DecryptString(-580240089) + e.Message, StringDecoder.DecryptString(-580240077) + e.Source);
		}
	}

	/// <summary>
	/// Releases nested member trackers first, then stops listening to the show, so a show stop can
	/// no longer advance this list. The slot is stopped and its handlers are removed.
	/// </summary>
	public void Release() {
		foreach (CueTracker member in cueList.MemberCLCs) {
			member.Release();
		}
		ListenToPlay(false);
		if (playback == null) {
			return;
		}
		playback.Stop();
		playback.RemoveHandlerOnStarted(new TrackEventHandler(OnCueStarted));
		playback.RemoveHandlerHoldFinished(new TrackEventHandler(OnCueEnded));
		playback.RemoveDataReadyHandler(new TrackEventHandler(OnCueDataReady));
	}

	/// <summary>
	/// With timeScale 2 (rate 0.5), a duration of 3000 becomes 6000 and a seed of 400 becomes 800;
	/// a seed of 0 or less is copied unchanged. An infinite scale, from rate 0, clones the keyframe
	/// unscaled.
	/// </summary>
	protected Keyframe ScaleTimeCode(Keyframe source) {
		Keyframe scaled;
		if (!float.IsInfinity(timeScale)) {
			scaled = new Keyframe(source);
			scaled.SetDuration((long)(timeScale * source.GetDuration()));
			if (source.GetSeed() > 0L) {
				scaled.SetSeed((long)(timeScale * source.GetSeed()));
			} else {
				scaled.SetSeed(source.GetSeed());
			}
		} else {
			scaled = source.Clone();
		}
		return scaled;
	}

	public void MarkRefresh() {
		needsRefresh = true;
	}

	public object GetCurrentItem() {
		return cueList.GetItem(currentIndex);
	}

	public int GetCommittedIndex() {
		return currentIndex;
	}

	public int GetTargetIndex() {
		return nextIndex;
	}

	public PlayState GetPlayStatus() {
		if (playback != null) {
			if (playback.IsActive()) {
				return PlayState.Playing;
			}
			if (playback.IsHolding()) {
				return PlayState.Paused;
			}
			return PlayState.Stopped;
		}
		return PlayState.Stopped;
	}

	public CueEntry GetState(int index) {
		return allStates.GetItem(index);
	}

	/// <summary>
	/// Always logs and throws; states can only be read by position.
	/// </summary>
	public CueEntry GetState(Fixture fixture, string channel) {
		AppController.LogNormal(this, StringDecoder.DecryptString(-580240190));
		throw new LightingException(StringDecoder.DecryptString(-580240133));
	}

	public int StateCount {
		get {
			return allStates.GetCount();
		}
	}

	public FixtureList GetAllStates() {
		return allStates;
	}

	public void GoBack(bool withTiming) {
		// From cue 0 this wraps to the last cue. Without timing the cue snaps in.
		int index = GetCommittedIndex() - 1;
		if (index == -1) {
			index = cueList.CueListSize - 1;
		}
		StartPlayback(index, false, !withTiming);
	}

	/// <summary>
	/// Like AdvanceWithFlag, but the cue snaps in with no timing and passes false for the flag.
	/// </summary>
	public void GoNext() {
		nextIndex = currentIndex + 1;
		if (nextIndex >= cueList.CueListSize) {
			if (loopEnabled && cueList.CueListSize > 0) {
				StartPlayback(0, false, true);
			}
		} else {
			StartPlayback(nextIndex, false, true);
		}
	}

	/// <summary>
	/// Returns true when it has just paused. Pausing suspends the slot through EnableSlot, and
	/// resuming lifts that through DisableSlot. The slot itself keeps running.
	/// </summary>
	public bool TogglePause() {
		if (pausedHandle >= 0) {
			AppController.Show.GetSceneIndex().DisableSlot(playbackHandle);
			pausedHandle = -1;
			if (stateChanged != null) {
				stateChanged(this, new StateChangedEventArgs2(PlayState.Playing, currentIndex, nextIndex));
			}
			return false;
		}
		pausedHandle = playbackHandle;
		AppController.Show.GetSceneIndex().EnableSlot(playbackHandle);
		if (stateChanged != null) {
			stateChanged(this, new StateChangedEventArgs2(PlayState.Paused, currentIndex, nextIndex));
		}
		return true;
	}

	public string GetCurrentName() {
		return cueList.GetItem(currentIndex).GetElementName();
	}

	public void SetLooping(bool loop) {
		loopEnabled = loop;
	}

	public bool IsLooping() {
		return loopEnabled;
	}

	/// <summary>
	/// Rates are clamped to 0..1: a rate of 0.25 gives timeScale 4, so a fade of 2000 lasts 8000. A
	/// rate of 0 gives an infinite timeScale, since float division by zero does not throw.
	/// </summary>
	public void SetPlaybackRate(float rate) {
		if (rate > 1f) {
			playbackRate = 1f;
		} else if (rate < 0f) {
			playbackRate = 0f;
		} else {
			playbackRate = rate;
		}
		timeScale = 1f / playbackRate;
	}

	public float GetPlaybackRate() {
		return playbackRate;
	}

	public void ClearOnStop() {
	}

	public void ClearStateListeners() {
		// Drops every state listener at once.
		stateChanged = null;
	}

	protected void RaiseStateChanged(StateChangedEventArgs2 args) {
		if (stateChanged != null) {
			stateChanged(this, args);
		}
	}

	public override string PresentableClassName {
		get {
			return StringDecoder.DecryptString(-580239991);
		}
	}

	public ColourStack[] GetCompleteColourStacks() {
		return allStates.GetColourStacks();
	}
}
