/*
 * Fader is a level control that fades its current level toward a target and passes on a source
 * fixture's states, scaled by that level. Go and GoWithReason either jump at once through
 * JumpToLevel or call CalculateStep, which sets a per-step increment and schedules the fader. Each
 * Step call then moves currentLevel until it reaches the target. SetLevel and ApplyLevel register
 * the fader with the show, notify step listeners, start the source when the level rises from zero,
 * and raise DataReady. UpdateOutput rebuilds the states list from the source bound through a
 * CueBinding. Listener lists are changed under a lock on the instance.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Xml;
using LimeLight.LLDataStructure;

public sealed partial class Fader : Fixture2, IStateSource, IColourStackSource, ISlotReferencer
{
	private EventHandler dataReady;

	private PayloadEventHandler stepListeners;

	private PayloadEventHandler levelListeners;

	private EventHandler outputChanged;

	private EventHandler flagChanged;

	private EventHandler sourceDataReadyHandler;

	private EventHandler sourceRefreshedHandler;

	public int sequenceIndex = -1;

	/// <summary>
	/// SetLevel reads this flag to decide whether to register the fader with the show or unregister
	/// it.
	/// </summary>
	public bool isRegistered;

	public bool isFlagged;

	public ControlSurfaceBase controlSurface;

	public IChannelControl label;

	/// <summary>
	/// Link to the source fixture, or null when there is none; UpdateOutput sets it to null once
	/// the source no longer resolves.
	/// </summary>
	private CueBinding binding;

	/// <summary>
	/// Entry names whose scale is multiplied by the level; AddTag skips duplicates, but ReadXml2
	/// adds without checking.
	/// </summary>
	private ArrayList tags;

	/// <summary>
	/// Output states, rebuilt from the source on every UpdateOutput while locked.
	/// </summary>
	private FixtureList states;

	private float currentLevel;

	private float targetLevel;

	/// <summary>
	/// Level read from XML; Reset fades or jumps back to it.
	/// </summary>
	private float savedLevel;

	private bool hasColour;

	private Color colour;

	private bool selected;

	/// <summary>
	/// These four times divide the step distance in CalculateStep; a zero time makes GoWithReason
	/// jump instead of fading.
	/// </summary>
	private long upTime;

	private long downTime;

	private long upStepTime;

	private long downStepTime;

	/// <summary>
	/// These default to true, but ReadXml2 clears both and sets each again only if its element is
	/// present.
	/// </summary>
	private bool normalizeUp = true;

	private bool normalizeDown = true;

	private float stepSize;

	private bool blackout;

	private bool holdLevel;

	/// <summary>
	/// Level that Down and StepDown return to.
	/// </summary>
	private float lastLevel;

	private FadeState fadeState;

	private bool running;

	public Fader(double brightness)
		: this(brightness, StringDecoder.DecryptString(-580253339) + brightness)
	{
	}

	public Fader(double brightness, string name)
		: base(brightness, name)
	{
		// InitializeFields creates tags, so it must run before the default tag is added.
		InitializeFields();
		tags.Add(StringDecoder.DecryptString(-580182781));
		UpdateTiming();
	}

	public Fader(XmlNode nodeFromFile, float version)
		: base(0.0)
	{
		// Fields are created first because ReadXml2 adds to tags.
		InitializeFields();
		ReadXml2(nodeFromFile, version);
		UpdateTiming();
	}

	public override event EventHandler DataReady
	{
		add
		{
			lock (this)
			{
				dataReady = (EventHandler)Delegate.Combine(dataReady, value);
			}
		}
		remove
		{
			lock (this)
			{
				dataReady = (EventHandler)Delegate.Remove(dataReady, value);
			}
		}
	}

	public void AddStepListener(PayloadEventHandler listener)
	{
		lock (this)
		{
			stepListeners = (PayloadEventHandler)Delegate.Combine(stepListeners, listener);
		}
	}

	public void RemoveStepListener(PayloadEventHandler listener)
	{
		lock (this)
		{
			stepListeners = (PayloadEventHandler)Delegate.Remove(stepListeners, listener);
		}
	}

	public void AddLevelListener(PayloadEventHandler listener)
	{
		lock (this)
		{
			levelListeners = (PayloadEventHandler)Delegate.Combine(levelListeners, listener);
		}
	}

	public void RemoveLevelListener(PayloadEventHandler listener)
	{
		lock (this)
		{
			levelListeners = (PayloadEventHandler)Delegate.Remove(levelListeners, listener);
		}
	}

	public void AddOutputChanged(EventHandler handler)
	{
		lock (this)
		{
			outputChanged = (EventHandler)Delegate.Combine(outputChanged, handler);
		}
	}

	public void RemoveOutputChanged(EventHandler handler)
	{
		lock (this)
		{
			outputChanged = (EventHandler)Delegate.Remove(outputChanged, handler);
		}
	}

	public void AddFlagChanged(EventHandler handler)
	{
		lock (this)
		{
			flagChanged = (EventHandler)Delegate.Combine(flagChanged, handler);
		}
	}

	public void RemoveFlagChanged(EventHandler handler)
	{
		lock (this)
		{
			flagChanged = (EventHandler)Delegate.Remove(flagChanged, handler);
		}
	}

	public bool HasColour()
	{
		return hasColour;
	}

	public void SetHasColour(bool value)
	{
		hasColour = value;
	}

	public Color GetColour()
	{
		return colour;
	}

	public void SetColour(Color value)
	{
		colour = value;
	}

	private void InitializeFields()
	{
		elementName = StringDecoder.DecryptString(-580138491);
		tags = new ArrayList();
		// The handlers are stored in fields so that DetachSource removes the same delegate
		// instances it added; a new lambda would not match for Delegate.Remove.
		sourceDataReadyHandler = OnSourceDataReady;
		sourceRefreshedHandler = delegate
		{
			if (outputChanged != null)
			{
				outputChanged(this, new EventArgs());
			}
		};
		states = new FixtureList();
	}

	~Fader()
	{
		states.Disconnect();
	}

	public bool IsRunning()
	{
		return running;
	}

	private void UpdateTiming()
	{
	}

	/// <summary>
	/// Moves currentLevel by stepSize and clamps it to the target once the sum meets or passes it.
	/// For example, 0.9 + 0.2 against a target of 1 sets exactly 1 and stops the fade. A finished
	/// Up, or a Held state, becomes Held; any other finished fade becomes None. Level listeners are
	/// told on every step.
	/// </summary>
	public void Step()
	{
		float num = currentLevel + stepSize;
		if ((stepSize >= 0f && num >= targetLevel) || (stepSize < 0f && num <= targetLevel))
		{
			SetLevel(targetLevel, PayloadEventArgs.ChangeMode.Fade);
			running = false;
			if (fadeState == FadeState.Up || fadeState == FadeState.Held)
			{
				fadeState = FadeState.Held;
			}
			else
			{
				fadeState = FadeState.None;
			}
		}
		else
		{
			SetLevel(num, PayloadEventArgs.ChangeMode.Fade);
		}
		RaiseLevelChanged(PayloadEventArgs.ChangeMode.Fade);
	}

	/// <summary>
	/// The step is distance × 100 / time, so without normalising a fade takes time/100 steps. For
	/// example, 0→0.5 with time 200 gives 0.25 per step. Normalising divides by |distance|, which
	/// keeps the sign but makes the size 100/time whatever the distance, giving 0.5 here.
	/// </summary>
	private void CalculateStep()
	{
		// A NaN level would make every later step NaN, so it restarts from 0.
		if (float.IsNaN(currentLevel))
		{
			currentLevel = 0f;
		}
		float num = targetLevel - currentLevel;
		float num2 = num * 100f;
		switch (fadeState)
		{
		case FadeState.Up:
			stepSize = num2 / upTime;
			if (normalizeUp && num != 0f)
			{
				// A zero distance is not divided, so the step stays zero and the fade ends at
				// once.
				stepSize /= Math.Abs(num);
			}
			running = true;
			break;
		case FadeState.Down:
			stepSize = num2 / downTime;
			if (normalizeUp && num != 0f)
			{
				stepSize /= Math.Abs(num);
			}
			running = true;
			break;
		case FadeState.StepUp:
			stepSize = num2 / upStepTime;
			if (normalizeDown && num != 0f)
			{
				stepSize /= Math.Abs(num);
			}
			running = true;
			break;
		case FadeState.StepDown:
			stepSize = num2 / downStepTime;
			if (normalizeDown && num != 0f)
			{
				stepSize /= Math.Abs(num);
			}
			running = true;
			break;
		default:
			running = false;
			break;
		}
		// The fader is scheduled only while a fade is running.
		if (running)
		{
			AppController.Show.GetSceneIndex().ScheduleItem(this);
		}
	}

	/// <summary>
	/// A lost source resets the states. Otherwise the source is refreshed first if its data-ready
	/// flag was set. Each source state is copied with CloneWithSubscription, so the source's own
	/// entry is not scaled. States whose channel attribute is not found are dropped. A scaled level
	/// of 0 stops the binding instead. Colour stacks are then blended in, with currentLevel as
	/// alpha.
	/// </summary>
	public override void UpdateOutput()
	{
		if (binding != null)
		{
			Fixture2 source = binding.GetResolvedSource();
			if (source == null)
			{
				binding = null;
				states.Reset();
			}
			else
			{
				FixtureList obj = states;
				lock (obj)
				{
					if (source.GetDataReadyFlag().TestAndClear())
					{
						source.UpdateOutput();
					}
					// Example: currentLevel 0.8 with a project speed level of 0.5 gives 0.4. A
					// tagged intensity entry of scale 1 becomes 0.4, while a tagged entry on any
					// other channel uses the raw 0.8.
					float num = ScaleLevel(currentLevel);
					states.Initialize(((IStateSource)source).StateCount);
					for (int i = 0; i < ((IStateSource)source).StateCount; i++)
					{
						CueEntry entry = ((IStateSource)source).GetState(i);
						if (num > 0f)
						{
							Channel channel = AppController.ActiveProject().GetChannelAttribute(entry.GetCueIndex());
							if (channel != null)
							{
								entry = entry.CloneWithSubscription();
								if (channel.GetBlendMode() == AttribLevelType.Intensity)
								{
									if (num < 1f && HasTag(entry.name))
									{
										entry.scale = entry.scale * num;
									}
								}
								else if (currentLevel < 1f && HasTag(entry.name))
								{
									entry.scale = entry.scale * currentLevel;
								}
								states.Place(entry);
							}
						}
						else
						{
							binding.Stop();
						}
					}
					states.Trim();
					ColourStack[] array = null;
					if (source is IStateSource)
					{
						array = ((IStateSource)GetSource()).GetAllStates().GetColourStacks();
					}
					// When the source is also an IColourStackSource, its complete stacks replace
					// those from its states.
					if (source is IColourStackSource)
					{
						array = ((IColourStackSource)GetSource()).GetCompleteColourStacks();
					}
					for (int j = 0; j < array.Length; j++)
					{
						if (array[j] != null)
						{
							if (states.GetColourStacks()[j] == null)
							{
								states.GetColourStacks()[j] = new ColourStack(j);
							}
							states.GetColourStacks()[j].AddWithAlpha(array[j], tags, currentLevel);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Multiplies by the project's speed level, so 0.6 × 0.5 gives 0.3. A speed level of 0, or
	/// blackout, gives 0, and a speed level of 1 returns the level unchanged.
	/// </summary>
	public float ScaleLevel(float level)
	{
		float num = AppController.ActiveProject().GetSpeedLevel();
		if (num == 1f && !blackout)
		{
			return level;
		}
		if (num == 0f || blackout)
		{
			return 0f;
		}
		return level * num;
	}

	/// <summary>
	/// Only for sources with either of two element names, which are cast to CueTracker. With hold
	/// on, the playback rate follows currentLevel; with hold off, it is reset to 1.
	/// </summary>
	private void ApplyPlaybackRate()
	{
		if (binding != null && binding.GetResolvedSource() != null && (binding.GetElementName() == StringDecoder.DecryptString(-580173404) || binding.GetElementName() == StringDecoder.DecryptString(-580150134)))
		{
			if (holdLevel)
			{
				((CueTracker)binding.GetResolvedSource()).SetPlaybackRate(currentLevel);
			}
			else
			{
				((CueTracker)binding.GetResolvedSource()).SetPlaybackRate(1f);
			}
		}
	}

	/// <summary>
	/// Removes only the handlers; binding itself is kept, so callers replace or reuse it.
	/// </summary>
	private void DetachSource()
	{
		if (binding != null)
		{
			binding.DataReady -= sourceDataReadyHandler;
			binding.RemoveRefreshedHandler(sourceRefreshedHandler);
		}
	}

	public void SetUpTime(long value)
	{
		upTime = value;
		UpdateTiming();
	}

	public long GetUpTime()
	{
		return upTime;
	}

	public void SetDownTime(long value)
	{
		downTime = value;
		UpdateTiming();
	}

	public long GetDownTime()
	{
		return downTime;
	}

	public void SetUpStepTime(long value)
	{
		upStepTime = value;
		UpdateTiming();
	}

	public long GetUpStepTime()
	{
		return upStepTime;
	}

	public void SetDownStepTime(long value)
	{
		downStepTime = value;
		UpdateTiming();
	}

	public long GetDownStepTime()
	{
		return downStepTime;
	}

	public void SetNormalizeDown(bool value)
	{
		normalizeDown = value;
	}

	public bool GetNormalizeDown()
	{
		return normalizeDown;
	}

	public void SetNormalizeUp(bool value)
	{
		normalizeUp = value;
	}

	public bool GetNormalizeUp()
	{
		return normalizeUp;
	}

	public bool IsBlackout()
	{
		return blackout;
	}

	public void SetBlackout(bool value)
	{
		blackout = value;
		// Raising new data lets consumers recompute output under the new blackout state.
		notifyNewData();
	}

	public float GetCurrentLevel()
	{
		return currentLevel;
	}

	public float GetTargetLevel()
	{
		// Returns -1 when fadeState shares no bit with the four fading states, for example when
		// Held or None.
		if ((fadeState & (FadeState.Up | FadeState.Down | FadeState.StepUp | FadeState.StepDown)) != 0)
		{
			return targetLevel;
		}
		return -1f;
	}

	public FadeState GetFadeState()
	{
		return fadeState;
	}

	public void SetSource(Fixture2 output)
	{
		// The old binding's handlers are removed before the new binding replaces it, so the old
		// source no longer triggers this fader.
		DetachSource();
		if (output != null)
		{
			binding = new CueBinding(output, this);
			binding.DataReady += sourceDataReadyHandler;
			binding.AddRefreshedHandler(sourceRefreshedHandler);
		}
		else
		{
			binding = null;
		}
		notifyNewData();
		if (outputChanged != null)
		{
			outputChanged(this, new EventArgs());
		}
	}

	public Fixture2 GetSource()
	{
		if (binding != null)
		{
			return binding.GetResolvedSource();
		}
		return null;
	}

	public void SetHoldLevel(bool value)
	{
		holdLevel = value;
		ApplyPlaybackRate();
	}

	public bool GetHoldLevel()
	{
		return holdLevel;
	}

	public void SetPulseGen(PulseGen obj)
	{
		CueTracker tracker = GetSource() as CueTracker;
		if (tracker != null)
		{
			tracker.SetControlPulse(obj);
		}
	}

	public PulseGen GetPulseGen()
	{
		CueTracker tracker = GetSource() as CueTracker;
		if (tracker != null)
		{
			return tracker.GetControlPulse();
		}
		return null;
	}

	[SpecialName]
	public override string GetDisplayName()
	{
		// The prefix depends on the sign of GetLevel, and the number is shown as an absolute
		// value. The source's name is added only when the source resolves.
		string text = ((GetLevel() < 0.0) ? StringDecoder.DecryptString(-580253334) : StringDecoder.DecryptString(-580253339));
		if (binding == null || binding.GetResolvedSource() == null)
		{
			return text + Math.Abs(GetLevel()).ToString(StringDecoder.DecryptString(-580227084));
		}
		return text + Math.Abs(GetLevel()).ToString(StringDecoder.DecryptString(-580227084)) + StringDecoder.DecryptString(-580189703) + binding.GetResolvedSource().GetDisplayName();
	}

	[SpecialName]
	public override void SetDisplayName(string value)
	{
		base.SetDisplayName(value);
	}

	public FixtureList GetStates()
	{
		return states;
	}

	public bool IsSelected()
	{
		return selected;
	}

	public void SetSelected(bool value)
	{
		selected = value;
		if (flagChanged != null)
		{
			flagChanged(this, new EventArgs());
		}
		// Asks the main window to redraw, if one exists, so the new selection shows.
		if (FormManager.GetMainWindow() != null)
		{
			FormManager.GetMainWindow().requestUpdate();
		}
	}

	public void AddTag(string fixturePath)
	{
		if (!tags.Contains(fixturePath))
		{
			tags.Add(fixturePath);
		}
	}

	public void RemoveTag(string fixturePath)
	{
		if (tags.Contains(fixturePath))
		{
			tags.Remove(fixturePath);
		}
	}

	public void ClearTags()
	{
		tags.Clear();
	}

	/// <summary>
	/// Collects distinct attribute names in first-seen order, using a linear search for each level.
	/// It needs a non-null binding.
	/// </summary>
	public string[] GetLevelNames()
	{
		Fixture2 source = binding.GetResolvedSource();
		FixtureSetting[] array = source.GetAllLevels(false);
		ArrayList arrayList = new ArrayList();
		if (array != null)
		{
			foreach (FixtureSetting level in array)
			{
				bool flag = false;
				foreach (string text in arrayList)
				{
					if (text == level.AttribName)
					{
						flag = true;
						break;
					}
				}
				if (!flag)
				{
					arrayList.Add(level.AttribName);
				}
			}
		}
		string[] result = new string[arrayList.Count];
		int index = 0;
		foreach (string name in arrayList)
		{
			result[index] = name;
			index++;
		}
		return result;
	}

	/// <summary>
	/// Uses ordinal string equality against each stored tag.
	/// </summary>
	public bool HasTag(string fixturePath)
	{
		for (int i = 0; i < tags.Count; i++)
		{
			if ((string)tags[i] == fixturePath)
			{
				return true;
			}
		}
		return false;
	}

	public override string ToString()
	{
		return GetDisplayName();
	}

	/// <summary>
	/// currentLevel is set before step listeners run, so they see the new value. A ControlException
	/// from a listener makes the result false, but the level stays changed. A rise from ≤0 to &gt;0
	/// starts the source playing.
	/// </summary>
	private bool ApplyLevel(float level, PayloadEventArgs.ChangeMode mode)
	{
		float previous = currentLevel;
		bool result = true;
		currentLevel = level;
		try
		{
			if (stepListeners != null)
			{
				stepListeners(this, new PayloadEventArgs(mode));
			}
		}
		catch (ControlException)
		{
			result = false;
		}
		if (previous <= 0f && currentLevel > 0f && binding != null)
		{
			binding.Play();
		}
		ApplyPlaybackRate();
		notifyNewData();
		return result;
	}

	public bool Go(float level, FadeCommand command)
	{
		return GoWithReason(level, command, PayloadEventArgs.ChangeMode.Direct);
	}

	/// <summary>
	/// Down acts only while Up or Held and goes back to lastLevel, ignoring level. Up targets level
	/// × grid level; for example 0.5 × 2 gives 1.0, and a jump ends Held. StepUp and StepDown work
	/// like Down and Up without the grid or Held. Any other command picks its direction by
	/// comparing level with currentLevel, and stops when they are equal. Only the Up and Down paths
	/// raise the level-changed event here.
	/// </summary>
	public bool GoWithReason(float level, FadeCommand command, PayloadEventArgs.ChangeMode mode)
	{
		bool result = true;
		if (command == FadeCommand.Down)
		{
			if (fadeState == FadeState.Up || fadeState == FadeState.Held)
			{
				if (downTime == 0)
				{
					result = JumpToLevel(lastLevel, mode, false);
				}
				else
				{
					fadeState = FadeState.Down;
					targetLevel = lastLevel;
					CalculateStep();
				}
			}
			RaiseLevelChanged(mode);
		}
		else if (command == FadeCommand.Up)
		{
			if (upTime == 0)
			{
				result = JumpToLevel(level * AppController.ActiveProject().GetGridLevel(), mode, true);
			}
			else
			{
				fadeState = FadeState.Up;
				targetLevel = level * AppController.ActiveProject().GetGridLevel();
				CalculateStep();
			}
			RaiseLevelChanged(mode);
		}
		else if (command == FadeCommand.StepUp)
		{
			if (upStepTime == 0)
			{
				// An instant StepUp stores the level before the jump, so StepDown returns to it.
				lastLevel = currentLevel;
				result = JumpToLevel(level, mode, false);
			}
			else
			{
				fadeState = FadeState.StepUp;
				targetLevel = level;
				lastLevel = level;
				CalculateStep();
			}
		}
		else if (command == FadeCommand.StepDown)
		{
			if (downStepTime == 0)
			{
				result = JumpToLevel(lastLevel, mode, false);
			}
			else
			{
				fadeState = FadeState.StepDown;
				targetLevel = lastLevel;
				CalculateStep();
			}
		}
		else if (level > currentLevel)
		{
			if (upStepTime == 0)
			{
				lastLevel = level;
				result = JumpToLevel(level, mode, false);
			}
			else
			{
				fadeState = FadeState.StepUp;
				targetLevel = level;
				lastLevel = level;
				CalculateStep();
			}
		}
		else if (level < currentLevel)
		{
			if (downStepTime == 0)
			{
				result = JumpToLevel(level, mode, false);
				lastLevel = level;
			}
			else
			{
				fadeState = FadeState.StepDown;
				targetLevel = level;
				lastLevel = level;
				CalculateStep();
			}
		}
		else
		{
			running = false;
			fadeState = FadeState.None;
		}
		return result;
	}

	/// <summary>
	/// Cancels any running fade before setting the level; hold chooses Held instead of None.
	/// </summary>
	private bool JumpToLevel(float level, PayloadEventArgs.ChangeMode mode, bool hold)
	{
		running = false;
		bool result = SetLevel(level, mode);
		fadeState = hold ? FadeState.Held : FadeState.None;
		return result;
	}

	public bool SetLevel(float level, PayloadEventArgs.ChangeMode mode)
	{
		// Registers the fader with the show when the level goes above zero and unregisters it at
		// exactly zero; a negative level does neither.
		if (level > 0f && !isRegistered)
		{
			AppController.Show.RegisterActiveItem(this);
		}
		else if (level == 0f && isRegistered)
		{
			AppController.Show.UnregisterActiveItemById(GetLevel());
		}
		return ApplyLevel(level, mode);
	}

	public override void notifyNewData()
	{
		// The flag is set before the event is raised, so a consumer that handles the event can
		// test-and-clear it, as UpdateOutput does for its source.
		GetDataReadyFlag().Set();
		if (dataReady != null)
		{
			dataReady(this, new EventArgs());
		}
	}

	private void OnSourceDataReady(object sender, EventArgs e)
	{
		notifyNewData();
	}

	public void RaiseLevelChanged(PayloadEventArgs.ChangeMode mode)
	{
		if (levelListeners != null)
		{
			levelListeners(this, new PayloadEventArgs(mode));
		}
	}

	public CueEntry GetState(int index)
	{
		return states.GetItem(index);
	}

	public CueEntry GetState(Fixture fixture, string fixtureNarrowPath)
	{
		// Lookup by fixture and path always throws for a fader.
		throw new LightingException(StringDecoder.DecryptString(-580253316));
	}

	public int StateCount
	{
		get
		{
			return states.GetCount();
		}
	}

	public FixtureList GetAllStates()
	{
		return states;
	}

	public void UpdateSlotReferences()
	{
		if (binding != null)
		{
			binding.RefreshFromSource();
		}
	}

	/// <summary>
	/// Tags are written in full unless the source is one of the two element names that
	/// ApplyPlaybackRate also checks. For those, only the default tag and the hold flag are
	/// written. Times are written only when nonzero, and each normalise flag is an empty element
	/// whose presence means true. The level is written with the current culture, and ReadXml2 reads
	/// it back into savedLevel.
	/// </summary>
	public int WriteXml(XmlTextWriter xmlState)
	{
		WriteXmlElementStart(xmlState);
		if (binding != null)
		{
			xmlState.WriteStartElement(StringDecoder.DecryptString(-580253377));
			binding.WriteXml(xmlState);
			xmlState.WriteEndElement();
		}
		if (GetSource() != null)
		{
			if (GetSource().GetElementName() != StringDecoder.DecryptString(-580173404) && GetSource().GetElementName() != StringDecoder.DecryptString(-580150134))
			{
				for (int i = 0; i < tags.Count; i++)
				{
					xmlState.WriteElementString(StringDecoder.DecryptString(-580253504), (string)tags[i]);
				}
			}
			else
			{
				if (tags.Contains(StringDecoder.DecryptString(-580182781)))
				{
					xmlState.WriteElementString(StringDecoder.DecryptString(-580253504), StringDecoder.DecryptString(-580182781));
				}
				if (holdLevel)
				{
					xmlState.WriteElementString(StringDecoder.DecryptString(-580253483), string.Empty);
				}
			}
		}
		if (label != null && label.IsEnabled())
		{
			xmlState.WriteElementString(StringDecoder.DecryptString(-580253465), ColourToHex(label.GetColour()));
		}
		xmlState.WriteStartElement(StringDecoder.DecryptString(-580253449));
		xmlState.WriteAttributeString(StringDecoder.DecryptString(-580253448), currentLevel.ToString());
		xmlState.WriteEndElement();
		if (upTime != 0)
		{
			xmlState.WriteElementString(StringDecoder.DecryptString(-580253556), upTime.ToString());
		}
		if (downTime != 0)
		{
			xmlState.WriteElementString(StringDecoder.DecryptString(-580253538), downTime.ToString());
		}
		if (upStepTime != 0)
		{
			xmlState.WriteElementString(StringDecoder.DecryptString(-580253522), upStepTime.ToString());
		}
		if (downStepTime != 0)
		{
			xmlState.WriteElementString(StringDecoder.DecryptString(-580253519), downStepTime.ToString());
		}
		if (normalizeUp)
		{
			xmlState.WriteElementString(StringDecoder.DecryptString(-580253630), string.Empty);
		}
		if (normalizeDown)
		{
			xmlState.WriteElementString(StringDecoder.DecryptString(-580253614), string.Empty);
		}
		WriteXmlElementEnd(xmlState);
		return 0;
	}

	/// <summary>
	/// Writes R, G and B in that order with one format. HexToColour reads two hex characters per
	/// component, at offsets 0, 2 and 4.
	/// </summary>
	private string ColourToHex(Color c)
	{
		byte r = c.R;
		return r.ToString(StringDecoder.DecryptString(-580160565)) + c.G.ToString(StringDecoder.DecryptString(-580160565)) + c.B.ToString(StringDecoder.DecryptString(-580160565));
	}

	public bool ReadXml2(XmlNode nodeFromFile, float version)
	{
		// Presence of an element turns each flag on, so both start false.
		normalizeDown = false;
		normalizeUp = false;
		// Children are read only when the base element loads.
		if (ReadXml(nodeFromFile, version))
		{
			foreach (XmlNode xmlNode in nodeFromFile)
			{
				string name = xmlNode.Name;
				if (name == null)
				{
					continue;
				}
				if (name == StringDecoder.DecryptString(-580253377))
				{
					// Handlers are not attached here; SetDataSource attaches them later.
					binding = new CueBinding(xmlNode.FirstChild, this);
				}
				else if (name == StringDecoder.DecryptString(-580253504))
				{
					tags.Add(xmlNode.InnerText);
				}
				else if (name == StringDecoder.DecryptString(-580253483))
				{
					holdLevel = true;
				}
				else if (name == StringDecoder.DecryptString(-580253556))
				{
					// A failed parse leaves the time at 0, so that transition jumps.
					long.TryParse(xmlNode.InnerText, out upTime);
				}
				else if (name == StringDecoder.DecryptString(-580253538))
				{
					long.TryParse(xmlNode.InnerText, out downTime);
				}
				else if (name == StringDecoder.DecryptString(-580253522))
				{
					long.TryParse(xmlNode.InnerText, out upStepTime);
				}
				else if (name == StringDecoder.DecryptString(-580253519))
				{
					long.TryParse(xmlNode.InnerText, out downStepTime);
				}
				else if (name == StringDecoder.DecryptString(-580253630))
				{
					normalizeUp = true;
				}
				else if (name == StringDecoder.DecryptString(-580253614))
				{
					normalizeDown = true;
				}
				else if (name == StringDecoder.DecryptString(-580253449))
				{
					// The level is taken from the element's first attribute.
					float.TryParse(xmlNode.Attributes[0].Value, out savedLevel);
				}
				else if (name == StringDecoder.DecryptString(-580253465))
				{
					colour = HexToColour(xmlNode.InnerText);
					hasColour = true;
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// For example, "FF8000" gives 255, 128, 0. A text shorter than six characters, or one that is
	/// not hex, throws.
	/// </summary>
	private Color HexToColour(string c)
	{
		byte[] array = new byte[3];
		for (int i = 0; i <= 2; i++)
		{
			string hexValue = c.Substring(i * 2, 2);
			array[i] = byte.Parse(hexValue, NumberStyles.AllowHexSpecifier);
		}
		return Color.FromArgb(array[0], array[1], array[2]);
	}

	public void SetDataSource(ShowData liveInput)
	{
		// The handlers are removed before they are added again, so repeated calls do not subscribe
		// twice. Nothing happens when there is no binding.
		DetachSource();
		if (binding != null)
		{
			binding.LoadFromProvider(liveInput);
			binding.DataReady += sourceDataReadyHandler;
			binding.AddRefreshedHandler(sourceRefreshedHandler);
		}
	}

	public void Reset()
	{
		// Goes back to the level loaded from XML by the automatic path, so it fades or jumps
		// according to the step times.
		GoWithReason(savedLevel, FadeCommand.Auto, PayloadEventArgs.ChangeMode.Reset);
	}

	public ColourStack[] GetCompleteColourStacks()
	{
		// Returns the states list's own array, not a copy made here.
		return states.GetColourStacks();
	}
}
