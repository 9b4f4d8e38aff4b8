/*
 * Drives up to three channels of one fixture from waveform buffers, turning shape settings and
 * tempo into per-axis step periods and writing the sampled levels into the group's static state.
 * Parameters arrive through ApplyParameter, which updates the ShapeSettings and then either
 * recalculates the periods or rebuilds the group's extra items. UpdateState applies any requested
 * switch state, and UpdateRender, called per frame while running, advances each axis timer and
 * passes the values it reads to ApplyLevels. Project data changes, group link changes and pulse
 * generator tempo changes all feed back into the periods, and renderState holds the read positions
 * of all three axes.
 */
using System;
using System.Collections;
using LimeLight.LLDataStructure;

public sealed class FixtureEffectController
{
	/// <summary>
	/// Step direction per axis (1, -1 or 0, from SplitValue); it multiplies the step count handed
	/// to ReadAt.
	/// </summary>
	private int xDirection;
	private int yDirection;
	private int zDirection;
	/// <summary>
	/// Read positions shared by all axes: Index is used for x, Level for y and Version for z.
	/// </summary>
	private SlotInfo renderState;
	private TimeSpan xPeriod;
	private TimeSpan yPeriod;
	private TimeSpan zPeriod;
	/// <summary>
	/// Time at which each axis next advances; UpdateRender moves these forward by whole periods,
	/// and ShiftTimers moves them by the length of a pause.
	/// </summary>
	private DateTime xNext;
	private DateTime yNext;
	private DateTime zNext;
	private DateTime pauseTime;
	/// <summary>
	/// True only after a transition into Paused; it makes the next switch to Running shift the
	/// timers instead of resetting the render.
	/// </summary>
	private bool holding;
	/// <summary>
	/// ApplyParameter only writes requestedState; UpdateState copies it into currentState and runs
	/// the transition.
	/// </summary>
	private SyncHub.SwitchState currentState;
	private SyncHub.SwitchState requestedState;
	/// <summary>
	/// Step offset derived from the threshold (threshold × 600); UpdateRender applies the
	/// difference from lastThresholdOffset once and then catches up.
	/// </summary>
	private int thresholdOffset;
	private int lastThresholdOffset;
	private float lastThreshold;

	private Channel xChannel;
	private Channel yChannel;
	private Channel zChannel;
	private Channel enableChannel;
	private Fixture fixture;
	/// <summary>
	/// Start value for the last written levels, so the first ApplyLevels call sees a change unless
	/// a level equals exactly this value.
	/// </summary>
	private float lastX = -6.384f;
	private float lastY = -6.384f;
	private float lastZ = -6.384f;
	private FixtureGroup2 group;
	/// <summary>
	/// Once set by Shutdown, state requests from ApplyParameter are ignored.
	/// </summary>
	private bool shutDown;
	private PulseGen pulseGen;
	/// <summary>
	/// When true, y follows x: it shares the x period and is read in the same step as x.
	/// </summary>
	private bool linked;

	public ShapeSettings levelSource;
	public SyncHub effect;
	public bool[] activeSteps = new bool[600];
	public int totalSteps;
	public double tempoScale = 0.1;

	public FixtureEffectController(Fixture fixture, FixtureGroup2 group, ShapeSettings levelSource)
	{
		#region Init member variables
		this.fixture = fixture;
		this.group = group;
		this.levelSource = levelSource;

		linked = group.IsActive();
		#endregion

		#region Init timer, tracking how much time passes between level frames
		// All timers start at now, so the first running UpdateRender finds elapsed >= 0 on every
		// axis and reads at once.
		DateTime now = DateTime.Now;
		xNext = now;
		yNext = now;
		zNext = now;
		pauseTime = now;
		#endregion

		#region Init activeSteps list
		for (int i = 0; i < activeSteps.GetUpperBound(0); i++)
		{
			activeSteps[i] = false;
		}
		#endregion

		if (AppController.ActiveProject() != null)
		{
			// A change with target 0 recalculates the periods; any other change rebuilds the extra
			// items from every state of the master cue.
			AppController.ActiveProject().AddDataChanged(new ShowData.DataChangedHandler(delegate(TrackItemEventArgs args)
			{
				if ((int)args.target == 0)
				{
					RecalculatePeriods();
				}
				else
				{
					ApplyExtraItems(AppController.Show.GetMasterCue().GetAllStates());
				}
			}));
		}

		// Channels are bound last, after the fixture and group fields are set.
		BindChannels();
	}

	public bool IsHolding()
	{
		return holding;
	}

	public PulseGen GetPulseGenerator()
	{
		return pulseGen;
	}

	public void SetPulseGenerator(PulseGen generator)
	{
		// On first assignment the period is CurrentPeriod milliseconds as is; replacing the
		// generator or a BPM change multiplies it by tempoScale, e.g. 500 × 0.1 = 50 ms.
		if (pulseGen == null) // put in initial pulsegen value
		{
			pulseGen = generator;
			if (pulseGen != null)
			{
				pulseGen.BPMChanged += new EventHandler(OnBpmChanged);
				xPeriod = new TimeSpan(0, 0, 0, 0, (int)pulseGen.CurrentPeriod);
				yPeriod = xPeriod;
				zPeriod = xPeriod;
			}
		}
		else // update existing pulsegen value
		{
			// The old generator is unsubscribed before replacement; removing a new delegate works
			// because delegates compare equal by target and method.
			pulseGen.BPMChanged -= new EventHandler(OnBpmChanged);
			pulseGen = generator;
			if (pulseGen != null)
			{
				pulseGen.BPMChanged += new EventHandler(OnBpmChanged);
				xPeriod = new TimeSpan(0, 0, 0, 0, (int)(pulseGen.CurrentPeriod * tempoScale));
				yPeriod = xPeriod;
				zPeriod = xPeriod;
			}
		}
	}

	private void OnBpmChanged(object sender, EventArgs e)
	{
		xPeriod = new TimeSpan(0, 0, 0, 0, (int)(pulseGen.CurrentPeriod * tempoScale));
		yPeriod = xPeriod;
		zPeriod = xPeriod;
	}

	public FixtureGroup2 GetContext()
	{
		return group;
	}

	public SyncHub.SwitchState GetCurrentState()
	{
		return currentState;
	}

	public int GetFixtureId()
	{
		return fixture.FixtureId;
	}

	public Fixture GetFixture()
	{
		return fixture;
	}

	public SlotInfo GetRenderState()
	{
		return renderState;
	}

	/// <summary>
	/// resets the render state to its beginning
	/// </summary>
	public void ResetRender()
	{
		renderState.Reset();
		lastThreshold = 0.0f;
		lastThresholdOffset = 0;
	}

	public void ShiftTimers(DateTime time)
	{
		// Example: after a 2 s pause every next time moves 2 s later, so each axis resumes with
		// the time it had left when paused.
		TimeSpan paused = time - pauseTime;
		xNext += paused;
		yNext += paused;
		zNext += paused;
	}

	/// <summary>
	/// Sets the current settings for attributes
	/// </summary>
	/// <param name="key">name of the setting</param>
	/// <param name="value">value of the setting</param>
	/// <param name="fixtures">cue entries used for the extra items</param>
	public void ApplyParameter(string key, float value, FixtureList fixtures)
	{
		if (key == null)
			return;

		// This key sets the requested switch state; a change is only signalled to the effect, and
		// UpdateState applies it later.
		if (key == StringDecoder.DecryptString(-580245932))
		{
			if (shutDown) //override check
				return;

			requestedState = (SyncHub.SwitchState)(int)value;

			if (currentState != requestedState && effect != null)
				effect.SignalDataReady();
		}
		else if (key == StringDecoder.DecryptString(-580153438))
		{
			// Weights are scaled before the comparison, so an unchanged scaled value skips the
			// rebuild; with no effect attached the extra items are rebuilt regardless.
			ScaleWeight(ref value);

			if (levelSource.GetFirstWeight() != value || effect == null)
			{
				levelSource.SetFirstWeight(value);
				ApplyExtraItems(fixtures);
			}
		}
		else if (key == StringDecoder.DecryptString(-580153418))
		{
			ScaleWeight(ref value);

			if (levelSource.GetSecondWeight() != value || effect == null)
			{
				levelSource.SetSecondWeight(value);
				ApplyExtraItems(fixtures);
			}
		}
		else if (key == StringDecoder.DecryptString(-580152223))
		{
			// Outside Intensity mode this key sets only the start alpha; in Intensity mode it sets
			// both start and end, and the periods are recalculated if either one changed.
			if (group.Mode != EffectMode.Intensity)
			{
				if (levelSource.GetAlphaStart() != value)
				{
					levelSource.SetAlphaStart(value);
					RecalculatePeriods();
				}
			}
			else
			{
				bool changed = false;
				if (levelSource.GetAlphaStart() != value)
				{
					levelSource.SetAlphaStart(value);
					changed = true;
				}
				if (levelSource.GetAlphaEnd() != value)
				{
					levelSource.SetAlphaEnd(value);
					changed = true;
				}
				if (changed)
					RecalculatePeriods();
			}
		}
		else if (key == StringDecoder.DecryptString(-580152205))
		{
			// In Intensity mode the end alpha is ignored here, since the start key already sets
			// it.
			if (levelSource.GetAlphaEnd() != value && group.Mode != EffectMode.Intensity)
			{
				levelSource.SetAlphaEnd(value);
				RecalculatePeriods();
			}
		}
		else if (key == StringDecoder.DecryptString(-580153414))
		{
			if (levelSource.GetOffsetX() != value)
			{
				levelSource.SetOffsetX(value);
				ApplyExtraItems(fixtures);
			}
		}
		else if (key == StringDecoder.DecryptString(-580153515))
		{
			if (levelSource.GetOffsetY() != value)
			{
				levelSource.SetOffsetY(value);
				ApplyExtraItems(fixtures);
			}
		}
		else if (key == StringDecoder.DecryptString(-580153504))
		{
			if (levelSource.GetScale() != value)
			{
				levelSource.SetScale(value);
				ApplyExtraItems(fixtures);
			}
		}
		else if (key == StringDecoder.DecryptString(-580153477))
		{
			// The threshold is only stored; UpdateRender notices the change on its next running
			// frame.
			if (levelSource.GetThreshold() != value)
			{
				levelSource.SetThreshold(value);
			}
		}
	}

	/// <summary>
	/// scales a shape weight by the show's zoom or tilt level
	/// </summary>
	/// <param name="level">base value of the weight</param>
	private void ScaleWeight(ref float level)
	{
		// Intensity mode scales by the zoom level, every other mode by the tilt level; e.g. a
		// weight of 0.4 at level 2 becomes 0.8.
		if (group.Mode == EffectMode.Intensity)
		{
			if (AppController.ActiveProject().GetZoomLevel() != 1.0f)
				level = level * AppController.ActiveProject().GetZoomLevel();
		}
		else if (AppController.ActiveProject().GetTiltLevel() != 1.0f)
		{
			level = level * AppController.ActiveProject().GetTiltLevel();
		}
	}

	private void ScaleAlpha(ref float level)
	{
		try
		{
			// Scales around the midpoint 0.5: 0.8 at pan level 0.5 gives (0.3 × 0.5) + 0.5 = 0.65.
			if (AppController.ActiveProject().GetPanLevel() != 1.0f)
			{
				level = (level - 0.5f) * AppController.ActiveProject().GetPanLevel() + 0.5f;
			}
		}
		catch (NullReferenceException ex)
		{
			AppController.TryLog(this, ex.Message, StringDecoder.DecryptString(-580191657));
			level = 0.0f;
		}
	}

	/// <summary>
	/// calculates the x, y and z periods from the alpha settings
	/// </summary>
	private void RecalculatePeriods()
	{
		long xTicks, yTicks;
		float alphaStart = levelSource.GetAlphaStart();
		float alphaEnd = levelSource.GetAlphaEnd();

		// Both alphas are pan-scaled first, then split into a tick count and a direction.
		ScaleAlpha(ref alphaStart);
		ScaleAlpha(ref alphaEnd);

		SplitValue(alphaStart, out xTicks, out xDirection);
		SplitValue(alphaEnd, out yTicks, out yDirection);

		// z has no alpha of its own; it uses the direction and tick count of x.
		zDirection = xDirection;

		// Without an effect the divisor is 600. Example: 2500 ticks / 600 gives a period of 4
		// TimeSpan ticks.
		float interval = (effect == null) ? 600f : effect.GetInterval();

		xPeriod = new TimeSpan((long)(xTicks / interval));
		yPeriod = linked ? xPeriod : new TimeSpan((long)(yTicks / interval));
		zPeriod = new TimeSpan((long)(xTicks / interval));

		// Any tick count below the interval truncates to a period of 0 and throws; e.g. 500 / 600
		// = 0. This keeps UpdateRender from dividing by a zero period.
		if (xPeriod.Ticks <= 0 || yPeriod.Ticks <= 0 || zPeriod.Ticks <= 0)
			throw new LightingException(StringDecoder.DecryptString(-580191716));
	}

	/// <summary>
	/// looks up the fixture's channels and listens for group state changes
	/// </summary>
	private void BindChannels()
	{
		string xName, yName, zName;

		// The group supplies the attribute name for each axis; GetAttrib results may be null, and
		// later code checks every channel before use.
		group.GetAttributeNames(fixture.FixtureId, out xName, out yName, out zName);

		xChannel = fixture.GetAttrib(xName);
		yChannel = fixture.GetAttrib(yName);
		zChannel = fixture.GetAttrib(zName);

		// The enable channel name is built from the group level placed between two fixed strings;
		// ApplyLevels writes levels only while this channel is above 0.
		enableChannel = fixture.GetAttrib(StringDecoder.DecryptString(-580177851) + group.GetLevel().ToString() + StringDecoder.DecryptString(-580224319));

		group.AddStateChanged(new FixtureGroup2.StateChangedHandler(OnGroupStateChanged));
	}

	/// <summary>
	/// Switching the link changes the y period, so the periods are recalculated right away.
	/// </summary>
	private void OnGroupStateChanged(object sender, bool isLinked)
	{
		linked = isLinked;
		RecalculatePeriods();
	}

	public void UpdateState(DateTime time)
	{
		if (currentState != requestedState)
		{
			currentState = requestedState;

			// Stopping clears the remembered levels so the next run writes every axis again, and
			// it removes this fixture's entries from the static state.
			if (currentState == SyncHub.SwitchState.Stopped) // stopped
			{
				lastX = -6.384f;
				lastY = -6.384f;
				lastZ = -6.384f;

				StaticState state = group.GetStaticState();

				if (xChannel != null)
					state.RemoveLevel(fixture, xChannel.GetTitle());

				if (yChannel != null)
					state.RemoveLevel(fixture, yChannel.GetTitle());

				if (zChannel != null)
					state.RemoveLevel(fixture, zChannel.GetTitle());
			}

			// Both Paused and Stopped record the pause time, but only Paused sets holding; a later
			// Running then resumes from the shifted timers instead of restarting.
			if (currentState != SyncHub.SwitchState.Running)
			{
				pauseTime = time;
				holding = (currentState == SyncHub.SwitchState.Paused); //paused
			}
			else if (holding)
			{
				ShiftTimers(time);
			}
			else
			{
				// Running without a hold restarts the render from the beginning.
				ResetRender();
			}
		}
	}

	private void ApplyExtraItems(FixtureList fixtures)
	{
		// The matchers are only built when the group has none cached; once a list is set, later
		// calls do nothing.
		ArrayList matchers = group.GetExtraItems();
		if (matchers == null)
		{
			matchers = new ArrayList();
			string prefix = StringDecoder.DecryptString(-580177851) + group.GetLevel().ToString() + StringDecoder.DecryptString(-580159507);

			for (int i = 0; i < fixtures.GetCount(); i++)
			{
				CueEntry cue = fixtures.GetItem(i);
				if (cue.name.StartsWith(prefix))
				{
					Channel channel = AppController.ActiveProject().GetChannelAttribute(cue.GetCueIndex());
					Fixture target = channel.GetTarget();
					FixtureMatcher matcher = null;
					// There is one matcher per target fixture, matched by reference, so several
					// cue entries for the same fixture all add filters to the same matcher.
					foreach (FixtureMatcher candidate in matchers)
					{
						if (ReferenceEquals(candidate.Fixture, target))
						{
							matcher = candidate;
							break;
						}
					}
					if (matcher == null)
					{
						matcher = new FixtureMatcher(target);
						matchers.Add(matcher);
					}
					// The computed cue level goes through AdjustLevel, so it gets the same weight
					// or pan scaling as a live parameter.
					matcher.SetFilterFromKey(cue.name, AdjustLevel(AppController.Show.ComputeLevel(cue.GetFixture(), cue.scale, channel), cue.name));
				}
			}

			group.SetExtraItems(matchers);
			// The cached list is stored first, then the shape groups are synced.
			group.SyncShapeGroups();
		}
	}

	private float AdjustLevel(float level, string key)
	{
		// Weight attributes get the zoom or tilt scaling and alpha attributes the pan scaling; any
		// other attribute, or a key StripPrefix maps to null, comes back unchanged.
		string attribute = Channel.StripPrefix(key);
		if (attribute != null)
		{
			if (attribute == StringDecoder.DecryptString(-580153438) || attribute == StringDecoder.DecryptString(-580153418))
			{
				ScaleWeight(ref level);
			}
			else if (attribute == StringDecoder.DecryptString(-580152223) || attribute == StringDecoder.DecryptString(-580152205))
			{
				ScaleAlpha(ref level);
			}
		}
		return level;
	}

	/// <summary>
	/// converts float into a tick count and a direction (positive or negative)
	/// </summary>
	/// <param name="value"></param>
	/// <param name="ticks"></param>
	/// <param name="direction"></param>
	private void SplitValue(float value, out long ticks, out int direction)
	{
		// Example: a scaled value of -0.25 gives direction -1 and 2500 ticks; an infinite value
		// gives direction 0 and 100000 ticks.
		float scaled = EffectPreset.ToSignedScale(value);

		if (float.IsInfinity(scaled))
		{
			direction = 0;
			ticks = 100000;
		}
		else if (scaled < 0)
		{
			direction = -1;
			ticks = -(long)(scaled * 10000f);
		}
		else
		{
			direction = 1;
			ticks = (long)(scaled * 10000f);
		}
	}

	/// <summary>
	/// uses calculated attributes to message Fixture
	/// </summary>
	public void ApplyLevels(float x, float y, float z)
	{
		StaticState state = group.GetStaticState();
		if (state == null)
			return;

		// With the enable channel missing or at 0, every axis level is removed instead.
		if (enableChannel != null && enableChannel.GetValue() > 0)
		{
			// Only changed values are written. The group's flag for each axis picks the
			// one-argument Span over the two-argument form with -1.
			if (xChannel != null && x != lastX)
			{
				lastX = x;

				if (group.GetPrimaryFlag())
					state.AddLevel(fixture, xChannel.GetTitle(), new Span(lastX));
				else
					state.AddLevel(fixture, xChannel.GetTitle(), new Span(-1, lastX));
			}

			if (yChannel != null && y != lastY)
			{
				lastY = y;

				if (group.GetSecondaryFlag())
					state.AddLevel(fixture, yChannel.GetTitle(), new Span(lastY));
				else
					state.AddLevel(fixture, yChannel.GetTitle(), new Span(-1, lastY));
			}

			if (zChannel != null && z != lastZ)
			{
				lastZ = z;

				if (group.GetTertiaryFlag())
					state.AddLevel(fixture, zChannel.GetTitle(), new Span(lastZ));
				else
					state.AddLevel(fixture, zChannel.GetTitle(), new Span(-1, lastZ));
			}
		}
		else
		{
			if (xChannel != null)
				state.RemoveLevel(fixture, xChannel.GetTitle());

			if (yChannel != null)
				state.RemoveLevel(fixture, yChannel.GetTitle());

			if (zChannel != null)
				state.RemoveLevel(fixture, zChannel.GetTitle());
		}
	}

	/// <summary>
	/// generates attribute values for the given moment
	/// </summary>
	/// <param name="time"></param>
	/// <param name="binder"></param>
	/// <returns>whether any level changed</returns>
	public bool UpdateRender(DateTime time, ChannelBinder binder)
	{
		bool hadEffect = false;

		if (currentState == SyncHub.SwitchState.Running)
		{
			// The threshold becomes a step shift of threshold × 600; e.g. 0.5 gives 300.
			if (levelSource.GetThreshold() != lastThreshold) //factor percentage into speed index
			{
				lastThreshold = levelSource.GetThreshold();
				thresholdOffset = (int)(levelSource.GetThreshold() * 600f);
			}

			// The offset is non-zero only on the frame after a threshold change or a reset; e.g.
			// from 0 to 300 it is -300 once, then 0 once lastThresholdOffset catches up.
			int offset = lastThresholdOffset - thresholdOffset;

			float xLast = lastX;
			float yLast = lastY;
			float zLast = lastZ;

			TimeSpan elapsed;
			int periods;

			// The binder stays locked while all three channels are read and renderState is
			// advanced.
			lock (binder)
			{
				#region Change x value
				elapsed = time.Subtract(xNext);
				if (elapsed.TotalMilliseconds >= 0) //must be last + past rotate
				{
					// Example: elapsed 250 ms with a 100 ms period gives ceil(2.5) = 3 periods,
					// and xNext moves 300 ms, which puts it 50 ms past now.
					periods = (int)Math.Ceiling(elapsed.TotalMilliseconds / xPeriod.TotalMilliseconds);
					xNext = xNext.Add(new TimeSpan(0, 0, 0, 0, (int)(periods * xPeriod.TotalMilliseconds)));

					// totalSteps holds the signed x step count of the last advance.
					totalSteps = xDirection * (periods + offset);

					xLast = binder.GetXChannel().ReadAt(totalSteps, ref renderState.Index, ref renderState, levelSource.GetSteps(), WaveformBuffer.ReadMode.FractionOne);

					hadEffect = true;

					// When linked, y is read in step with x: its timer is aligned and its read
					// position is copied from the x index.
					if (linked && GetContext().SecondaryAttribute != string.Empty)
					{
						yNext = xNext;
						renderState.Level = renderState.Index;
						yLast = binder.GetYChannel().ReadAt(yDirection * (periods + offset), ref renderState.Level, ref renderState, levelSource.GetSteps(), WaveformBuffer.ReadMode.FractionTwo);
						hadEffect = true;
					}
				}
				#endregion

				#region Change y value
				elapsed = time.Subtract(yNext);
				// Unlinked y runs on its own timer, and only when the group has a secondary
				// attribute.
				if (!linked && elapsed.TotalMilliseconds >= 0 && GetContext().SecondaryAttribute != string.Empty)
				{
					periods = (int)Math.Ceiling(elapsed.TotalMilliseconds / yPeriod.TotalMilliseconds);
					yNext = yNext.Add(new TimeSpan(0, 0, 0, 0, (int)(periods * yPeriod.TotalMilliseconds)));

					yLast = binder.GetYChannel().ReadAt(yDirection * (periods + offset), ref renderState.Level, ref renderState, levelSource.GetSteps(), WaveformBuffer.ReadMode.FractionTwo);

					hadEffect = true;
				}
				#endregion

				#region Change z value
				// z needs a tertiary attribute; it uses the x direction and tick count from
				// RecalculatePeriods.
				elapsed = time.Subtract(zNext);
				if (elapsed.TotalMilliseconds >= 0 && GetContext().TertiaryAttribute != string.Empty)
				{
					periods = (int)Math.Ceiling(elapsed.TotalMilliseconds / zPeriod.TotalMilliseconds);
					zNext = zNext.Add(new TimeSpan(0, 0, 0, 0, (int)(periods * zPeriod.TotalMilliseconds)));

					zLast = binder.GetZChannel().ReadAt(zDirection * (periods + offset), ref renderState.Version, ref renderState, levelSource.GetSteps(), WaveformBuffer.ReadMode.FractionThree);

					hadEffect = true;
				}
				#endregion

				// Outside Intensity mode each flagged axis is offset by 0.5 after reading.
				if (GetContext().Mode != EffectMode.Intensity)
				{
					if (group.GetPrimaryFlag())
					{
						xLast += 0.5f;
					}

					if (group.GetSecondaryFlag())
					{
						yLast += 0.5f;
					}

					if (group.GetTertiaryFlag())
					{
						zLast += 0.5f;
					}
				}
			}

			if (hadEffect) // changes made
			{
				ApplyLevels(xLast, yLast, zLast);
			}

			// Recording the applied offset here makes the threshold shift happen only once.
			lastThresholdOffset = thresholdOffset;
		}

		return hadEffect;
	}

	/// <summary>
	/// check if two controllers are equivalent
	/// </summary>
	/// <param name="other"></param>
	/// <returns></returns>
	public bool MatchesSettings(FixtureEffectController other)
	{
		// Compares the group by reference and the five shape values by exact float equality; alpha
		// and threshold are not compared.
		return (group == other.group &&
			levelSource.GetFirstWeight() == other.levelSource.GetFirstWeight() &&
			levelSource.GetSecondWeight() == other.levelSource.GetSecondWeight() &&
			levelSource.GetOffsetX() == other.levelSource.GetOffsetX() &&
			levelSource.GetOffsetY() == other.levelSource.GetOffsetY() &&
			levelSource.GetScale() == other.levelSource.GetScale());
	}

	/// <summary>
	/// returns if group and shape settings are equivalent
	/// </summary>
	/// <param name="otherGroup"></param>
	/// <param name="settings"></param>
	/// <returns></returns>
	public bool MatchesContext(FixtureGroup2 otherGroup, ShapeSettings settings)
	{
		return (group == otherGroup &&
			levelSource.GetFirstWeight() == settings.GetFirstWeight() &&
			levelSource.GetSecondWeight() == settings.GetSecondWeight() &&
			levelSource.GetOffsetX() == settings.GetOffsetX() &&
			levelSource.GetOffsetY() == settings.GetOffsetY() &&
			levelSource.GetScale() == settings.GetScale());
	}

	/// <summary>
	/// stops the controller from sending messages for ever
	/// </summary>
	public void Shutdown()
	{
		// The stop is applied at once through UpdateState instead of waiting for a frame, and the
		// flag stops ApplyParameter from requesting another state.
		shutDown = true;
		requestedState = SyncHub.SwitchState.Stopped;
		UpdateState(DateTime.Now);

		if (effect != null)
		{
			effect.StopWorker();
			effect = null;
		}
	}

	public WaveformBuffer GetEffectRuntime()
	{
		return effect != null ? effect.GetEngineState() : null;
	}

	/// <summary>
	/// helps with debugging the levels
	/// 
	/// writes one line per sample with index, x, y and z level
	/// </summary>
	/// <param name="path"></param>
	public void ExportLevelsToFile(string path)
	{
		// The effect must be attached; the row count follows the x samples, and each line holds
		// the index and the three levels joined by the same separator.
		float[] panLevels = effect.Engine.GetXChannel().GetSamples();
		float[] tiltLevels = effect.Engine.GetYChannel().GetSamples();
		float[] zoomLevels = effect.Engine.GetZChannel().GetSamples();

		System.IO.TextWriter tw = new System.IO.StreamWriter(path);
		for (int i = 0; i < panLevels.Length; i++)
		{
			tw.WriteLine(i.ToString() + StringDecoder.DecryptString(-580125843) + panLevels[i].ToString() + StringDecoder.DecryptString(-580125843) + tiltLevels[i].ToString() + StringDecoder.DecryptString(-580125843) + zoomLevels[i].ToString());
		}
		tw.Close();
	}
}
