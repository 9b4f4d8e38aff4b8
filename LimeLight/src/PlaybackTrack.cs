/*
 * Builds per-fixture fade transitions from a starting and a target lighting state, runs them step
 * by step and then counts down an optional hold. The usual order is LoadFrom, LoadTo,
 * ApplyKeyframe and Commit; each later stage re-runs the earlier one from stored data when that
 * stage's loaded flag is clear, and Commit clears those flags. Commit copies the pending
 * transitions into the running fades under the output lock, and GetOutput reads them into a reused
 * output list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using LimeLight;
using LimeLight.LLDataStructure;

/// <summary>
/// Fades the fixtures of one playback from a starting state to a target state.
/// </summary>
public sealed class PlaybackTrack
{
	#region Variables
	#region Events
	private TrackEventHandler _onStarted;
	private TrackEventHandler _onFadeFinished;
	private TrackEventHandler _onHoldFinished;
	private TrackEventHandler _onDataReady;
	#endregion
	private bool _suspended;
	private long _fadeCount;
	private FadeTransition[] _fades;
	private bool _started;
	private bool _running;
	private bool _holding;
	private long _holdTime;
	private long _totalTime;
	private long _holdTicks;
	private long _remainingHoldTicks;
	private FixtureList _output;
	private List<CueEntry> _fromEntries;
	private List<CueEntry> _toEntries;
	private FadeLevelList _fadeLevels;
	private Keyframe _keyframe;
	private bool _useHold;
	private bool _fromLoaded;
	private bool _toLoaded;
	private bool _keyframeLoaded;
	private long _pendingCount;
	private FadeTransition[] _pending;
	private ColourStack[] _fromStacks;
	private ColourStack[] _toStacks;
	private ColourStack[] _blendedStacks;
	/// <summary>
	/// Serves only as the lock shared by Commit and GetOutput, so the fade array is not replaced
	/// while output is read.
	/// </summary>
	private Fixture2 _outputLock;
	private float _snapLevel;
	private DateTime _startTime;
	private object _stackLock = new object();
	private int _index = -1;
	#endregion

	#region Initialization
	public PlaybackTrack(int index)
	{
		ReinitArraySize(ref this._pending, ref this._pendingCount, 0L);
		this._outputLock = new Fixture2((double)index, StringDecoder.DecryptString(-580251793));
		lock (this._outputLock)
		{
			this._output = new FixtureList();
		}
		this._index = index;
	}

	~PlaybackTrack()
	{
		this._output.Disconnect();
	}
	#endregion

	#region Events
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddHandlerOnStarted(TrackEventHandler value)
	{ _onStarted += value; }
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveHandlerOnStarted(TrackEventHandler value)
	{ _onStarted -= value; }

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddHandlerFadeFinished(TrackEventHandler value)
	{ _onFadeFinished += value; }
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveHandlerFadeFinished(TrackEventHandler value)
	{ _onFadeFinished -= value; }

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddHandlerHoldFinished(TrackEventHandler value)
	{ _onHoldFinished += value; }
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveHandlerHoldFinished(TrackEventHandler value)
	{ _onHoldFinished -= value; }

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddDataReadyHandler(TrackEventHandler value)
	{ _onDataReady += value; }
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveDataReadyHandler(TrackEventHandler value)
	{ _onDataReady -= value; }

	public void RaiseStarted()
	{
		if (this._onStarted != null)
			this._onStarted(this, new TrackEventArgs(this));
	}
	public void RaiseFadeFinished()
	{
		if (this._onFadeFinished != null)
			this._onFadeFinished(this, new TrackEventArgs(this));
	}
	public void RaiseHoldFinished()
	{
		if (this._onHoldFinished != null)
			this._onHoldFinished(this, new TrackEventArgs(this));
	}
	#endregion

	#region Array Handling
	/// <summary>
	/// Resizes a transition array, keeping the existing entries.
	/// </summary>
	public void ReinitArraySize(ref FadeTransition[] array, ref long length, long newLength)
	{
		// Entries up to the smaller length are kept and new slots are default: 3 to 5 keeps three
		// and adds two defaults, 5 to 2 keeps the first two. A new length of zero sets the array
		// to null.
		if (length == newLength)
			return;

		if (newLength == 0L)
		{
			array = null;
			length = 0L;
			return;
		}

		FadeTransition[] resized = new FadeTransition[newLength];
		long kept = Math.Min(newLength, length);
		for (long i = 0L; i < kept; i++)
			resized[i] = array[i];
		for (long i = kept; i < newLength; i++)
			resized[i] = default(FadeTransition);

		array = resized;
		length = newLength;
	}

	public FadeTransition this[int index]
	{
		get { return this._fades[index]; }
		set { this._fades[index] = value; }
	}

	public int GetFadeCount()
	{
		return this._fades.GetLength(0);
	}

	public void ClearPending()
	{
		// Without this, later loads append to the existing pending transitions instead of starting
		// fresh.
		this._pending = null;
		this._pendingCount = 0L;
	}

	private long FindPending(int fixtureId, long from, long to)
	{
		// Searches only the half-open range from..to and returns -1 when the fixture is not there.
		for (long i = from; i < to; i++)
		{
			if (this._pending[i].FixtureId == fixtureId)
				return i;
		}
		return -1L;
	}
	#endregion

	#region Running
	/// <summary>
	/// Advances every fade by one step.
	/// </summary>
	public void Step()
	{
		AppController.LogMessage(LogDetail.Debug, this, StringDecoder.DecryptString(-580251784));
		long finished = 0L;
		for (long i = 0L; i < this._fadeCount; i++)
		{
			// A completed blend is pinned to its end point and level, so overshoot from the last
			// step never reaches the output.
			if (this._fades[i].BlendAmount >= 1f)
			{
				this._fades[i].CurrentPosition = this._fades[i].EndPoint;
				this._fades[i].CurrentLevel = this._fades[i].EndLevel;
			}
			else if (this._fades[i].BlendStart >= this._fades[i].MinLevel)
			{
				// A fade moves only once BlendStart has reached its MinLevel threshold.
				float start = this._fades[i].CurrentPosition.Start;
				start += this._fades[i].StepVector.Start;
				// For curves other than Direct the start wraps into 0..1, so 0.95 plus a step of
				// 0.1 becomes 0.05.
				if (this._fades[i].Curve != FadeCurve.Direct)
				{
					if (start > 1f)
						start--;
					else if (start < 0f)
						start++;
				}
				this._fades[i].CurrentPosition.Start = start;
				this._fades[i].CurrentPosition.SetLength(this._fades[i].CurrentPosition.GetLength() + this._fades[i].StepVector.GetLength());
				this._fades[i].CurrentLevel += this._fades[i].LevelStep;
				this._fades[i].BlendAmount += this._fades[i].FadeStep;
				if (this._fades[i].BlendAmount >= 1f)
				{
					this._fades[i].CurrentPosition = this._fades[i].EndPoint;
					this._fades[i].CurrentLevel = this._fades[i].EndLevel;
				}
			}

			// A fade counts as finished only on a step that begins with BlendStart at 1 or more,
			// one step after its progress reaches 1.
			if (this._fades[i].BlendStart < 1f)
				this._fades[i].BlendStart += this._fades[i].ProgressStep;
			else
				finished++;
		}

		if (this._fadeCount > 0L)
			BlendStacks();

		AppController.LogMessage(LogDetail.Debug, this, StringDecoder.DecryptString(-580251874));
		// With no fades, finished is 0 and equals the count, so an empty track finishes on its
		// first step; the hold begins only if the hold time is zero or more.
		if (finished >= this._fadeCount)
		{
			this._running = false;
			if (this._holdTime >= 0L)
				this._holding = true;
			RaiseFadeFinished();
		}
		AppController.LogMessage(LogDetail.Debug, this, StringDecoder.DecryptString(-580251845));
	}

	private void BlendStacks()
	{
		// Only indices present in both stack arrays are blended, and the new array is built inside
		// the lock so GetOutput never reads it half-filled.
		int count = Math.Min(this._fromStacks.Length, this._toStacks.Length);
		lock (this._stackLock)
		{
			this._blendedStacks = new ColourStack[count];
			for (int i = 0; i < count; i++)
				this._blendedStacks[i] = ColourStack.LayerStacks(this._toStacks[i], this._fromStacks[i], this._fades);
		}
	}

	/// <summary>
	/// Counts down the hold after the fade.
	/// </summary>
	public void HoldTick()
	{
		AppController.LogMessage(LogDetail.Debug, this, StringDecoder.DecryptString(-580251948));
		// With a hold of 3 ticks the third call ends the hold; a hold of 0 ends on the first call.
		this._remainingHoldTicks--;
		if (this._remainingHoldTicks <= 0L)
		{
			this._holding = false;
			if (this._onHoldFinished != null)
				this._onHoldFinished(this, new TrackEventArgs(this));
		}
		AppController.LogMessage(LogDetail.Debug, this, StringDecoder.DecryptString(-580251921));
	}

	/// <summary>
	/// Tells the data-ready listeners that a step made new output.
	/// </summary>
	public void Update()
	{
		if (this._onDataReady != null)
			this._onDataReady(this, new TrackEventArgs(this));
	}

	public void SetSnapLevel(float level)
	{
		this._snapLevel = level;
	}

	public void Start()
	{
		this._startTime = DateTime.Now;
		// ApplyKeyframe later uses this start time to work out how far the fade has run.
		if (this._holdTime >= 0L)
			this._remainingHoldTicks = this._holdTicks;
		this._started = true;
		this._holding = false;
		this._running = true;
		RaiseStarted();
	}

	public void Stop()
	{
		this._running = false;
		this._holding = false;
	}
	#endregion

	#region Loading
	public void LoadFrom(MeasureSetting setting, bool fullLevel)
	{
		// Throws InvalidCastException if the setting does not implement IStateSource.
		IStateSource source = (IStateSource)(object)setting;
		LoadFrom(source.GetAllStates(), fullLevel);
	}

	public void LoadFrom(FixtureList list, bool fullLevel)
	{
		List<CueEntry> entries = list.GetAllItems();
		LoadFrom(entries, list.GetColourStacks(), fullLevel);
	}

	public void LoadFrom(List<CueEntry> entries, ColourStack[] stacks, bool fullLevel)
	{
		// Once the track has started and stopped running, further starting states are ignored.
		if (this._started && !this._running)
			return;

		// New transitions go after the existing pending ones; duplicates are checked only against
		// those earlier entries, not within this batch.
		long first = this._pendingCount;
		ReinitArraySize(ref this._pending, ref this._pendingCount, this._pendingCount + entries.Count);
		long skipped = 0L;
		for (long i = first; i < this._pendingCount; i++)
		{
			// With nothing pending and cue indices 5, -1, 7: slot 0 gets 5, -1 is skipped, 7 is
			// built in slot 2 and moved to slot 1, and the array is trimmed to two.
			CueEntry entry = entries[(int)(i - first)];
			if (entry.GetCueIndex() > -1)
			{
				Channel channel = AppController.ActiveProject().GetChannelAttribute(entry.GetCueIndex());
				if (FindPending(entry.GetCueIndex(), 0L, first) < 0L)
				{
					this._pending[i] = default(FadeTransition);
					this._pending[i].FixtureId = entry.GetCueIndex();
					this._pending[i].StartPoint = entry.GetFixture();
					this._pending[i].StartLevel = 1f;
					this._pending[i].EndPoint = entry.GetFixture();
					// Starting fixtures begin at full level and either stay up or fade to zero,
					// depending on fullLevel.
					this._pending[i].EndLevel = fullLevel ? 1 : 0;
					this._pending[i].Curve = entry.isAvailable;
					if (channel != null)
						this._pending[i].Active = channel.GetBlendMode() == AttribLevelType.Intensity;
					if (this._pending[i].Mode == LimeLight.LLOutputManager.FadeMode.Fade)
					{
						this._pending[i].MinLevel = entry.startLevel;
						this._pending[i].ElapsedTime = entry.endLevel;
					}
					else
					{
						this._pending[i].MinLevel = entry.GetHoldTime();
						this._pending[i].ElapsedTime = entry.GetHoldTime();
					}
					if (skipped > 0L)
						this._pending[i - skipped] = this._pending[i];
				}
				else
				{
					skipped++;
				}
			}
			else
			{
				skipped++;
			}
		}
		// Shrinking drops trailing slots, which are the unfilled ones since kept entries are moved
		// forward over skipped ones.
		ReinitArraySize(ref this._pending, ref this._pendingCount, this._pendingCount - skipped);

		// Null stack slots stay null in the copy, and the stacks themselves are shared by
		// reference.
		this._fromStacks = new ColourStack[stacks.Length];
		for (int i = 0; i < stacks.Length; i++)
		{
			if (stacks[i] != null)
				this._fromStacks[i] = stacks[i];
		}
		this._fromEntries = entries;
		this._fromLoaded = true;
	}

	public void LoadTo(MeasureSetting setting)
	{
		IStateSource source = (IStateSource)(object)setting;
		LoadTo(source.GetAllStates());
	}

	public void LoadTo(FixtureList list)
	{
		List<CueEntry> entries = list.GetAllItems();
		LoadTo(entries, list.GetColourStacks());
	}

	public void LoadTo(List<CueEntry> entries, ColourStack[] stacks)
	{
		// The rebuild uses fullLevel false, and it throws if no starting state was ever loaded.
		if (!this._fromLoaded)
		{
			if (this._fromEntries == null)
				throw new LightingException(StringDecoder.DecryptString(-580252027));
			LoadFrom(this._fromEntries, this._fromStacks, false);
		}

		long existing;
		long first = this._pendingCount;
		ReinitArraySize(ref this._pending, ref this._pendingCount, this._pendingCount + entries.Count);
		long merged = 0L;
		long next = first;
		for (long i = 0L; i < entries.Count; i++)
		{
			CueEntry entry = entries[(int)i];
			if (entry.GetCueIndex() > -1)
			{
				Channel channel = AppController.ActiveProject().GetChannelAttribute(entry.GetCueIndex());
				// A fixture already pending from the starting state is retargeted in place; a
				// fixture only in the target gets a new transition rising from 0 to full.
				if ((existing = FindPending(entry.GetCueIndex(), 0L, first)) < 0L)
				{
					this._pending[next] = default(FadeTransition);
					this._pending[next].FixtureId = entry.GetCueIndex();
					this._pending[next].StartPoint = entry.GetFixture();
					this._pending[next].StartLevel = 0f;
					this._pending[next].EndPoint = entry.GetFixture();
					this._pending[next].EndLevel = 1f;
					this._pending[next].Curve = entry.isAvailable;
					if (channel != null)
					{
						this._pending[next].Active = channel.GetBlendMode() == AttribLevelType.Intensity;
					}
					else
					{
						string message = StringDecoder.DecryptString(-580252081) + entry.GetCueIndex().ToString() + StringDecoder.DecryptString(-580252042);
						AppController.LogMessage(LogDetail.Normal, this, message);
					}
					if (this._pending[next].Mode == LimeLight.LLOutputManager.FadeMode.Fade)
					{
						this._pending[next].MinLevel = entry.startLevel;
						this._pending[next].ElapsedTime = entry.endLevel;
					}
					else
					{
						this._pending[next].MinLevel = entry.GetHoldTime();
						this._pending[next].ElapsedTime = entry.GetHoldTime();
					}
					next++;
				}
				else
				{
					this._pending[existing].EndPoint = entry.GetFixture();
					this._pending[existing].EndLevel = 1f;
					if (this._pending[existing].Mode == LimeLight.LLOutputManager.FadeMode.Fade)
					{
						this._pending[existing].MinLevel = entry.startLevel;
						this._pending[existing].ElapsedTime = entry.endLevel;
					}
					else
					{
						this._pending[existing].MinLevel = entry.GetHoldTime();
						this._pending[existing].ElapsedTime = entry.GetHoldTime();
					}
					merged++;
				}
			}
			else
			{
				merged++;
			}
		}
		// New transitions fill slots from next onward without gaps, so removing the merged count
		// trims exactly the unused tail: with pending 5, 7 and targets 7, 9, 7 merges, 9 lands in
		// slot 2, and four slots shrink to three.
		ReinitArraySize(ref this._pending, ref this._pendingCount, this._pendingCount - merged);

		this._toStacks = new ColourStack[stacks.Length];
		for (int i = 0; i < stacks.Length; i++)
		{
			if (stacks[i] != null)
				this._toStacks[i] = stacks[i];
		}
		this._toEntries = entries;
		this._toLoaded = true;
	}

	/// <summary>
	/// Moves the pending transitions into the running fades.
	/// </summary>
	public void Commit()
	{
		// Re-applies the stored keyframe, levels and hold flag, which also rebuilds the earlier
		// stages if needed, and throws if no keyframe was ever applied.
		if (!this._keyframeLoaded)
		{
			if (this._keyframe == null)
				throw new LightingException(StringDecoder.DecryptString(-580252139));
			ApplyKeyframe(this._keyframe, this._fadeLevels, this._useHold);
		}

		AppController.LogMessage(LogDetail.Debug, this, StringDecoder.DecryptString(-580252201));
		// On a 500 ms timeout the method returns before the try block, so the loaded flags stay
		// set and the pending transitions remain for a later attempt.
		if (!Monitor.TryEnter(this._outputLock, 500))
		{
			AppController.Log(LogDetail.Normal, this, StringDecoder.DecryptString(-580252287), StringDecoder.DecryptString(-580252244));
			return;
		}
		try
		{
			// Sizing first gives the lock below a non-null array; with no pending transitions and
			// no fades it stays null and nothing is copied.
			if (this._fades == null)
				ReinitArraySize(ref this._fades, ref this._fadeCount, this._pendingCount);

			if (this._fades != null)
			{
				lock (this._fades)
				{
					ReinitArraySize(ref this._fades, ref this._fadeCount, this._pendingCount);
					for (int i = 0; i < this._pendingCount; i++)
					{
						this._fades[i] = this._pending[i];
						// An unstarted track calls Start on each fade and a running track calls
						// Recalculate, both with the poll interval; a started but stopped track
						// gets plain copies.
						if (!this._started)
							this._fades[i].Start(AppController.Show.GetSceneIndex().GetPollInterval());
						else if (this._running)
							this._fades[i].Recalculate(AppController.Show.GetSceneIndex().GetPollInterval());
					}
				}
			}
		}
		finally
		{
			Monitor.Exit(this._outputLock);
			AppController.LogMessage(LogDetail.Debug, this, StringDecoder.DecryptString(-580252338));
			// Clearing the flags makes the next commit rebuild its stages from the stored entries,
			// stacks and keyframe.
			this._fromLoaded = false;
			this._toLoaded = false;
		}
	}

	public void ApplyKeyframe(Keyframe keyframe, FadeLevelList levels)
	{
		ApplyKeyframe(keyframe, levels, true);
	}

	public void ApplyKeyframe(Keyframe keyframe, FadeLevelList levels, bool useHold)
	{
		// The longer of duration and keyframe time is used: a duration of 2000 and a time of 3000
		// give 3000.
		long duration = keyframe.GetDuration();
		if (keyframe.GetTime() > duration)
			duration = keyframe.GetTime();

		if (!this._toLoaded)
		{
			if (this._toEntries == null)
				throw new LightingException(StringDecoder.DecryptString(-580252305));
			LoadTo(this._toEntries, this._toStacks);
		}

		float progress = -1f;
		// Once started, progress is the fraction of the duration already elapsed, so 1500 ms of
		// 3000 gives 0.5, and it becomes each BlendStart so a re-commit resumes partway.
		if (this._started)
		{
			TimeSpan elapsed = DateTime.Now - this._startTime;
			double milliseconds = elapsed.TotalMilliseconds;
			progress = (float)(milliseconds / duration);
		}

		this._fadeLevels = levels;
		for (int i = 0; i < this._pendingCount; i++)
		{
			if (this._pending[i].IsReversed())
				this._pending[i].DurationTicks = keyframe.GetTime();
			else
				this._pending[i].DurationTicks = keyframe.GetDuration();

			if (progress >= 0f)
				this._pending[i].BlendStart = progress;

			bool found = false;
			if (levels != null)
			{
				int position;
				// The fade mode is looked up by fixture id first and then by channel title;
				// without a match the channel decides below.
				if ((position = levels.BinarySearch(this._pending[i].FixtureId)) >= 0)
				{
					this._pending[i].Mode = levels.GetAt(position).GetFadeMode();
					found = true;
				}
				else
				{
					Channel channel = AppController.ActiveProject().GetChannelAttribute(this._pending[i].FixtureId);
					if (channel != null)
					{
						if ((position = levels.BinarySearch(channel.GetTitle())) >= 0)
						{
							this._pending[i].Mode = levels.GetAt(position).GetFadeMode();
							found = true;
						}
					}
				}
			}

			if (!found)
			{
				Channel channel = AppController.ActiveProject().GetChannelAttribute(this._pending[i].FixtureId);
				// Fade is chosen only for an intensity channel with IsFlagOne set; with no channel
				// the mode is left as it was.
				if (channel != null)
					this._pending[i].Mode = (channel.IsFlagOne() && channel.GetBlendMode() == AttribLevelType.Intensity)
						? LimeLight.LLOutputManager.FadeMode.Fade
						: LimeLight.LLOutputManager.FadeMode.Snap;
			}

			// Snapping transitions take the snap level as both thresholds, so SetSnapLevel has to
			// be called before this.
			if (this._pending[i].Mode == LimeLight.LLOutputManager.FadeMode.Snap)
			{
				this._pending[i].MinLevel = this._snapLevel;
				this._pending[i].ElapsedTime = this._snapLevel;
			}
		}

		if (keyframe.GetSeed() >= 0L && useHold)
		{
			// Integer division rounds down: a seed of 5000, a duration of 3000 and a poll interval
			// of 25 give a hold of 2000 and 80 ticks. A seed below the duration gives a negative
			// hold, so Step never enters the hold.
			this._holdTime = keyframe.GetSeed() - duration;
			this._totalTime = keyframe.GetSeed();
			this._holdTicks = this._holdTime / AppController.Show.GetSceneIndex().GetPollInterval();
		}
		else
		{
			this._holdTime = -1L;
			this._totalTime = -1L;
			this._holdTicks = 0L;
		}

		this._keyframe = keyframe;
		this._useHold = useHold;
	}
	#endregion

	#region Output
	/// <summary>
	/// Gets the current state of the fixtures on this track.
	/// </summary>
	public FixtureList GetOutput()
	{
		// Once finished or stopped, the target state comes back as a new list instead of the fade
		// output.
		if (this._started && !this._running)
			return new FixtureList(this._toEntries, this._toStacks);

		// TryEnter without a timeout fails at once while Commit holds the lock, and null is
		// returned, so callers must allow for null; otherwise the same _output instance is
		// refilled on every call.
		if (Monitor.TryEnter(this._outputLock))
		{
			try
			{
				this._output.Initialize((int)this._fadeCount);
				for (int i = 0; i < this._fadeCount; i++)
				{
					Channel channel = AppController.ActiveProject().GetChannelAttribute(this._fades[i].FixtureId);
					// Only fixtures whose channel exists and has a negative owner index are
					// written.
					if (channel != null && channel.GetOwnerIndex() < 0)
					{
						this._output.CreateFull(this._fades[i].FixtureId, this._fades[i].CurrentPosition, this._fades[i].CurrentLevel,
							this._fades[i].MinLevel, this._fades[i].ElapsedTime, this._snapLevel,
							this._fades[i].MinLevel, this._fades[i].ElapsedTime, this._snapLevel);
					}
				}

				lock (this._stackLock)
				{
					// Before the first blend the starting stacks are shown; mixers are cloned so
					// the output does not share them with the blended stacks.
					if (this._blendedStacks == null)
						this._blendedStacks = this._fromStacks;

					if (this._blendedStacks != null)
					{
						for (int i = 0; i < this._blendedStacks.Length; i++)
						{
							if (this._output.GetColourStacks()[i] == null)
								this._output.GetColourStacks()[i] = new ColourStack(i);

							if (this._blendedStacks[i] != null)
							{
								this._output.GetColourStacks()[i].Clear();
								foreach (ColourMixer mixer in this._blendedStacks[i])
									this._output.GetColourStacks()[i].Add(mixer.Clone());
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this._outputLock);
			}
			return this._output;
		}
		return null;
	}
	#endregion

	#region Properties
	public bool IsSuspended()
	{
		return this._suspended;
	}
	public void SetSuspended(bool value)
	{
		this._suspended = value;
	}
	public bool IsActive()
	{
		return !this._suspended && this._running;
	}
	public bool IsHolding()
	{
		return this._holding;
	}
	public long GetHoldTime()
	{
		return this._holdTime;
	}
	public long GetTotalTime()
	{
		return this._totalTime;
	}
	public bool IsFinished()
	{
		// True after Start once the fade has ended and any hold has run out, or after Stop.
		return !this._running && !this._holding && this._started;
	}
	#endregion
}
