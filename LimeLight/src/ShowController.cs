/*
 * Keeps a stack of layered lighting states, the live cue, and drives a background worker that
 * turns it into output every frame. The primary and active states, a preset cue, an overlay cue
 * and a default state sit in the stack, along with items inserted while faders run, locked items
 * and cue trackers. Edits reach the stack through the level setters, the pending-state merge,
 * commit and palette helpers. Events from the two editable states recheck fixture modes and are
 * passed on to subscribers. The worker loop updates the live cue, channel values, colour cells,
 * timed items and interfaces each frame, then sleeps the rest of a fixed budget. Commit and
 * running-state changes are sent to the main window's thread through Control.Invoke.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;

/// <summary>
/// Holds the layered states that make up the live output and drives the output thread.
/// </summary>
public sealed partial class ShowController
{
    #region | Fields |

    private EventHandler _AnyChanged;
    private EventHandler _LevelsChanged;
    private TimestampEventHandler _Processed;
    private EventHandler _StateReset;
    /// <summary>
    /// _PendingState and _PendingList are set together by MergePendingState and cleared together by
    /// ClearScene(true) and OnCommitted. CommitSnapshot borrows the state's name, tag, settings and
    /// level, and chooses its dialog by whether the list is set.
    /// </summary>
    private LimeLight.LLDataStructure.StaticState _PendingState;
    private IFixtureList _PendingList;
    private PaletteChangedHandler _PaletteChanged;
    /// <summary>
    /// PrimaryState and ActiveState are cleared in place by Reset rather than replaced. This keeps
    /// the event subscriptions made in the constructor and lets InitialiseLiveCue put the same
    /// objects back in the live cue.
    /// </summary>
    public LimeLight.LLDataStructure.StaticState PrimaryState;
    public LimeLight.LLDataStructure.StaticState ActiveState;
    private LimeLight.LLDataStructure.Cue _PresetCue;
    private LimeLight.LLDataStructure.Cue _OverlayCue;
    /// <summary>
    /// DefaultState stays null until UpdateDefaultState first runs, which is why ReIndexAllStates
    /// and RemoveFixtureLevels test it before use.
    /// </summary>
    public LimeLight.LLDataStructure.StaticState DefaultState;
    /// <summary>
    /// _LiveCue is the stack the output thread reads every frame. It holds the four layers added by
    /// InitialiseLiveCue, the default state appended by UpdateDefaultState, and the items placed by
    /// InsertCueItem.
    /// </summary>
    private LimeLight.LLDataStructure.Cue _LiveCue;
    private PlaybackScheduler _Scheduler;
    private bool _Running;
    /// <summary>
    /// _RunningCueIds holds the run orders handed out by GetRunOrder, as doubles in descending
    /// order -1, -2, -3, possibly with gaps. Reset empties it.
    /// </summary>
    private ArrayList _RunningCueIds;
    /// <summary>
    /// _ActiveFaders keeps each registered fader at the position stored in its sequenceIndex.
    /// UnregisterActiveItem renumbers the faders after a removal to keep that true.
    /// </summary>
    private ArrayList _ActiveFaders;
    /// <summary>
    /// _LockedItems lists the items AddLockedItem placed in the live cue. It is also the lock
    /// object for every method that changes the list together with the locked bindings.
    /// </summary>
    private ArrayList _LockedItems;
    private PayloadEventHandler _StepListener;
    private ThreadWorker _OutputWorker;
    public TimedItemList TimedItems;
    /// <summary>
    /// Frame budget in milliseconds. OutputThreadLoop sleeps whatever part of it a frame did not
    /// use, and the constructor passes it to FrameRateMonitor.SetBudget.
    /// </summary>
    private int _RefreshControlTimeout = 25;

    #endregion

    public ShowController()
    {
        // The worker wraps OutputThreadLoop. That loop calls RecordThreadId and WaitWhilePaused on
        // _OutputWorker, so the field has to be assigned before Start.
        _OutputWorker = new ThreadWorker(new System.Threading.ThreadStart(OutputThreadLoop), StringDecoder.DecryptString(-580252482));
        _OutputWorker.SetBackground(true);

        _Scheduler = new PlaybackScheduler();
        TimedItems = new TimedItemList();

        // All four fixed layers are created with level 0.0. InsertCueItem relies on that zero
        // level to skip past them when it places new items.
        _LiveCue = new LimeLight.LLDataStructure.Cue(0.0, StringDecoder.DecryptString(-580252597));
        PrimaryState = new LimeLight.LLDataStructure.StaticState(0.0, StringDecoder.DecryptString(-580144209));
        ActiveState = new LimeLight.LLDataStructure.StaticState(0.0, StringDecoder.DecryptString(-580144188));
        _PresetCue = new LimeLight.LLDataStructure.Cue(0.0, StringDecoder.DecryptString(-580248627));
        _OverlayCue = new LimeLight.LLDataStructure.Cue(0.0, StringDecoder.DecryptString(-580248611));

        // Both editable states report clears, level changes and merges to the same handlers, so an
        // edit to either one rechecks fixture modes.
        PrimaryState.Cleared += new EventHandler(OnLiveData_Cleared);
        ActiveState.Cleared += new EventHandler(OnLiveData_Cleared);
        PrimaryState.LevelsChanged += new EventHandler(OnLiveData_LevelsChanged);
        ActiveState.LevelsChanged += new EventHandler(OnLiveData_LevelsChanged);
        PrimaryState.StateMerged += new EventHandler(OnLiveData_StateMerged);
        ActiveState.StateMerged += new EventHandler(OnLiveData_StateMerged);

        // InitialiseLiveCue adds PrimaryState, ActiveState, _PresetCue and _OverlayCue to the live
        // cue, so those must be created first.
        InitialiseLiveCue();

        _RunningCueIds = new ArrayList();
        _ActiveFaders = new ArrayList();
        _LockedItems = new ArrayList();

        // One listener is shared by every registered fader. A level above zero inserts the fader
        // into the live cue once, guarded by isRegistered. A level of zero or below removes it
        // through RemoveFaderFromCue, which also resets the flag. For example, a fader stepping
        // through 0.3, 0.6 and 0 is inserted at 0.3, left alone at 0.6 and removed at 0.
        _StepListener = new PayloadEventHandler((object sender, PayloadEventArgs args) =>
        {
            Fader fader = (Fader)sender;
            if (fader.GetCurrentLevel() > 0f)
            {
                if (!fader.isRegistered)
                {
                    InsertCueItem(fader);
                    fader.isRegistered = true;
                }
            }
            else
            {
                RemoveFaderFromCue(fader);
            }
        });

        // Start the output refresh thread for constant-refresh operations.
        FrameRateMonitor.SetBudget(_RefreshControlTimeout);
        // The worker is started last, so the loop finds the scheduler, timed items, live cue and
        // lists already built.
        _OutputWorker.Start();
    }

    #region | Event handler management |

    /// <summary>
    /// Synchronized locks on the ShowController instance, so subscription changes made from
    /// different threads do not lose each other's handlers.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddAnyChanged(EventHandler handler)
    {
        _AnyChanged += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveAnyChanged(EventHandler handler)
    {
        _AnyChanged -= handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddLevelsChanged(EventHandler handler)
    {
        _LevelsChanged += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveLevelsChanged(EventHandler handler)
    {
        _LevelsChanged -= handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddProcessedHandler(TimestampEventHandler handler)
    {
        _Processed += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveProcessedHandler(TimestampEventHandler handler)
    {
        _Processed -= handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddStateReset(EventHandler handler)
    {
        _StateReset += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveStateReset(EventHandler handler)
    {
        _StateReset -= handler;
    }

    #endregion

    /// <summary>
    /// Clears all state data and running items.
    /// </summary>
    public void Reset()
    {
        // The four layers are cleared in place and then re-added to an emptied live cue. That also
        // drops every other item the stack held, including the default state, and
        // UpdateDefaultState puts a default state back.
        PrimaryState.Clear();
        ActiveState.Clear();
        _PresetCue.Clear();
        _OverlayCue.Clear();

        InitialiseLiveCue();

        _RunningCueIds.Clear();
        _ActiveFaders.Clear();

        // The locked list is cleared under the same lock the locked-item methods use. The bindings
        // for those items already left the live cue in InitialiseLiveCue.
        lock (_LockedItems)
        {
            _LockedItems.Clear();
        }

        // The scheduler and timed-item list are replaced rather than cleared. References taken
        // earlier through GetSceneIndex or the TimedItems field still point at the old instances.
        _Scheduler = new PlaybackScheduler();
        TimedItems = new TimedItemList();
    }

    private void InitialiseLiveCue()
    {
        // Clearing first means repeated calls rebuild the same four-entry stack instead of adding
        // duplicates. The layers are added in the order primary, active, preset, overlay.
        _LiveCue.Clear();
        _LiveCue.AddItem((Fixture2)PrimaryState);
        _LiveCue.AddItem((Fixture2)ActiveState);
        _LiveCue.AddItem((Fixture2)_PresetCue);
        _LiveCue.AddItem((Fixture2)_OverlayCue);
    }

    #region | State change handlers |

    /// <summary>
    /// A merge changes which attributes are set, so fixture modes are recomputed and the refresh
    /// worker is told that a fixture changed.
    /// </summary>
    private void OnLiveData_StateMerged(object Sender, EventArgs e)
    {
        RecheckFixtureModes();
        FixtureRefreshWorker.MarkFixtureChanged();
    }

    /// <summary>
    /// The state's own sender and arguments are passed on, first to LevelsChanged subscribers and
    /// then to AnyChanged subscribers.
    /// </summary>
    private void OnLiveData_LevelsChanged(object Sender, EventArgs e)
    {
        RecheckFixtureModes();
        if (_LevelsChanged != null)
        {
            _LevelsChanged(Sender, e);
        }
        if (_AnyChanged != null)
        {
            _AnyChanged(Sender, e);
        }
    }

    private void OnLiveData_Cleared(object Sender, EventArgs e)
    {
        RecheckFixtureModes();
    }

    /// <summary>
    /// Updates the fixtures' mode list based on their builder parameters including the overridden parameters.
    /// </summary>
    private void RecheckFixtureModes()
    {
        // With no active project there are no fixtures to recheck, so nothing is done.
        if (GetProject() == null)
        {
            return;
        }

        // GetProject reads AppController.ActiveProject on each call. The count and each fixture
        // therefore come from whichever project is active at that moment.
        for (int i = 0; i < GetProject().FixtureCount(); i++)
        {
            LimeLight.LLDataStructure.Fixture fixture = GetProject().GetFixtureByIndex(i);
            fixture.GetModesFromBuilderAndOverride();
        }
    }

    #endregion

    #region | Fixture management |

    /// <summary>
    /// Runs ApplyFixture over every fixture of the active project, then rebuilds the default state
    /// so it reflects the fixtures' current default levels.
    /// </summary>
    public void ApplyAllFixtures()
    {
        for (int i = 0; i < GetProject().FixtureCount(); i++)
        {
            ApplyFixture(GetProject().GetFixtureByIndex(i));
        }
        UpdateDefaultState();
    }

    public void ApplyFixture(LimeLight.LLDataStructure.Fixture fixture)
    {
    }

    /// <summary>
    /// Updates reference data to new positions in all states.
    /// </summary>
    public void ReIndexAllStates()
    {
        // Exceptions are logged at Fine detail and swallowed. A failure part way through leaves
        // the states after that point not reindexed.
        try
        {
            ActiveState.ReIndexAttributeIds();
            PrimaryState.ReIndexAttributeIds();

            Fixture2 item;
            int index = 0;
            // Only preset items whose resolved source has the element name compared here are cast
            // to StaticState and reindexed. Other items in the preset cue are left as they are.
            for (; index < _PresetCue.StackSize(); index++)
            {
                item = _PresetCue.GetItem(index).GetResolvedSource();
                if (item.GetElementName() == StringDecoder.DecryptString(-580130210))
                {
                    ((LimeLight.LLDataStructure.StaticState)item).ReIndexAttributeIds();
                }
            }

            if (DefaultState != null)
            {
                DefaultState.ReIndexAttributeIds();
            }
        }
        catch (Exception e)
        {
            AppController.LogException(LimeLight.LogDetail.Fine, StringDecoder.DecryptString(-580252582), StringDecoder.DecryptString(-580252670), e);
        }
    }

    /// <summary>
    /// Removes any static state references to a fixture that will be deleted.
    /// </summary>
    public void RemoveFixtureLevels(LimeLight.LLDataStructure.Fixture f)
    {
        // Levels are matched by comparing their Fixture to f with ==. The same scan runs over the
        // active, primary and default states and over every static state stored in the active
        // project.
        foreach (FixtureSetting zlvl in ActiveState.GetAllLevels(true))
        {
            if (zlvl.Fixture == f)
            {
                ActiveState.RemoveLevel(zlvl);
            }
        }

        foreach (FixtureSetting zlvl in PrimaryState.GetAllLevels(true))
        {
            if (zlvl.Fixture == f)
            {
                PrimaryState.RemoveLevel(zlvl);
            }
        }

        if (DefaultState != null)
        {
            foreach (FixtureSetting zlvl in DefaultState.GetAllLevels(true))
            {
                if (zlvl.Fixture == f)
                {
                    DefaultState.RemoveLevel(zlvl);
                }
            }
        }

        foreach (LimeLight.LLDataStructure.StaticState ss in AppController.ActiveProject().GetStaticStateList())
        {
            foreach (FixtureSetting zlvl in ss.GetAllLevels(true))
            {
                if (zlvl.Fixture == f)
                {
                    ss.RemoveLevel(zlvl);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the default state from all fixtures and places it at the bottom of the live cue.
    /// </summary>
    public void UpdateDefaultState()
    {
        LimeLight.LLDataStructure.Fixture fixture;
        // The new default state gets level -1.0 and a fixed display name. That pair marks it at
        // the end of the live cue, so the next rebuild can find and replace it.
        LimeLight.LLDataStructure.StaticState state = new LimeLight.LLDataStructure.StaticState(-1.0, StringDecoder.DecryptString(-580250564));
        int i;
        // Each fixture's DefaultState is merged in turn, in fixture index order.
        for (i = 0; i < GetProject().FixtureCount(); i++)
        {
            fixture = GetProject().GetFixtureByIndex(i);
            state.MergeStaticState(fixture.DefaultState);
        }

        // After InitialiseLiveCue the stack holds at least the four fixed layers, so last is a
        // valid index.
        int last = _LiveCue.StackSize() - 1;
        Fixture2 lastItem = _LiveCue.GetItem(last).GetResolvedSource();
        // A last item is removed only if it has both level -1.0 and the default name. Any other
        // last item stays, so an old default is replaced instead of piling up.
        if (lastItem.GetLevel() == -1.0 && lastItem.GetDisplayName() == StringDecoder.DecryptString(-580250564))
        {
            _LiveCue.RemoveItem(last);
        }

        DefaultState = state;
        // Inserting at StackSize places the default state at the end of the stack, after
        // everything InsertCueItem has added before it.
        _LiveCue.AddItem((Fixture2)DefaultState, _LiveCue.StackSize());
    }

    #endregion

    #region | Live cue access |

    public LimeLight.LLDataStructure.Cue GetMasterCue()
    {
        return _LiveCue;
    }

    /// <summary>
    /// Inserts an item into the live cue above the fixed states.
    /// </summary>
    public CueBinding InsertCueItem(Fixture2 item)
    {
        // The scan starts at index 0, passes every item whose resolved source has level 0.0, and
        // inserts at the first non-zero one. With primary, active, preset and overlay (all 0.0)
        // followed by the default state (-1.0), the index stops at 4. The item then goes right
        // after the four layers and before the default. If there is no non-zero item, it is
        // appended at the end.
        int index = 0;
        for (; index < _LiveCue.StackSize(); index++)
        {
            Fixture2 existing = _LiveCue.GetItem(index).GetResolvedSource();
            if (existing.GetLevel() != 0.0)
            {
                break;
            }
        }
        return _LiveCue.AddItem(item, index);
    }

    public PlaybackScheduler GetSceneIndex()
    {
        return _Scheduler;
    }

    #endregion

    #region | Level setting |

    public void SetPrimaryLevel(LimeLight.LLDataStructure.Fixture g_Fixture, string AttributeName, Span Value)
    {
        // A Start of exactly -3 means remove this attribute's level from the primary state instead
        // of storing it. Any other span is added.
        if (Value.Start == -3.0F)
        {
            PrimaryState.RemoveLevel(g_Fixture, AttributeName);
            return;
        }
        PrimaryState.AddLevel(g_Fixture, AttributeName, Value);
    }

    public void SetActiveLevel(LimeLight.LLDataStructure.Fixture g_Fixture, string AttributeName, Span Value)
    {
        // The same -3 rule as SetPrimaryLevel, applied to the active state.
        if (Value.Start == -3.0F)
        {
            ActiveState.RemoveLevel(g_Fixture, AttributeName);
            return;
        }
        ActiveState.AddLevel(g_Fixture, AttributeName, Value);
    }

    public void SetPrimaryLevelInt(LimeLight.LLDataStructure.Fixture g_Fixture, string AttributeName, int timeOrder)
    {
        // Integer form of the setter: -3 removes the level, and any other value builds a
        // FixtureSetting from the fixture, attribute name and value.
        if (timeOrder == -3)
        {
            PrimaryState.RemoveLevel(g_Fixture, AttributeName);
            return;
        }
        FixtureSetting lv = new FixtureSetting(g_Fixture, AttributeName, timeOrder);
        PrimaryState.AddLevel(lv);
    }

    public void SetActiveLevelInt(LimeLight.LLDataStructure.Fixture g_Fixture, string AttributeName, int timeOrder)
    {
        // The same integer rule as SetPrimaryLevelInt, applied to the active state.
        if (timeOrder == -3)
        {
            ActiveState.RemoveLevel(g_Fixture, AttributeName);
            return;
        }
        FixtureSetting lv = new FixtureSetting(g_Fixture, AttributeName, timeOrder);
        ActiveState.AddLevel(lv);
    }

    /// <summary>
    /// Merges a state into the active state and remembers it until it is committed or cleared.
    /// </summary>
    public void MergePendingState(IFixtureList list, LimeLight.LLDataStructure.StaticState st)
    {
        // The state is merged into ActiveState and also kept, with the list it came from. A later
        // CommitSnapshot can then reuse its name, tag, settings and level, and OnCommitted can
        // attach the result to that list.
        _PendingState = st;
        _PendingList = list;
        ActiveState.MergeStaticState(st);
    }

    #endregion

    #region | Clear helpers |

    public void ClearAll()
    {
        // Passing true also forgets the pending state and list.
        ClearScene(true);
    }

    /// <summary>
    /// Clears the active state of all stored information.
    /// </summary>
    public void ClearScene(bool ResetPending)
    {
        // Every fader in the project's timed event list is deselected, so a later CommitSnapshot
        // does not pick them up.
        foreach (Fader fader in GetProject().GetTimedEventList())
        {
            fader.SetSelected(false);
        }

        // Palette types are reset while ActiveState still holds its levels; after Clear there
        // would be nothing to walk. Levels whose index has no channel in the project are skipped.
        foreach (FixtureSetting lv in ActiveState.GetLevels())
        {
            if (AppController.ActiveProject().GetChannelAttribute(lv.GetIndex()) != null)
            {
                AppController.ActiveProject().GetChannelAttribute(lv.GetIndex()).SetPalType(ChannelPanelControl.DataSource2.None);
            }
        }

        FixtureRefreshWorker.MarkFixtureChanged();
        FixtureRefreshWorker.MarkTypeChanged();
        FixtureRefreshWorker.RequestRefresh();

        ActiveState.Clear();

        // Callers that pass false keep the pending pair. CommitSnapshot does this after a Yes in
        // its dialog, so OnCommitted can still attach the new state.
        if (ResetPending)
        {
            _PendingList = null;
            _PendingState = null;
        }

        // StateReset subscribers get this controller as sender and empty arguments.
        if (_StateReset != null)
        {
            _StateReset(this, new EventArgs());
        }
    }

    public void ClearPrimary()
    {
        PrimaryState.Clear();
    }

    public void MoveLevelsToActive()
    {
        // Each primary level is added to ActiveState by index before PrimaryState is cleared, so
        // the levels move rather than being lost.
        for (int i = 0; i < PrimaryState.LevelCount; i++)
        {
            ActiveState.AddLevel(PrimaryState.GetLevel(i));
        }
        PrimaryState.Clear();
    }

    #endregion

    #region | Commit helpers |

    public void Commit()
    {
        // This takes the dialog path, so the level, name, tag and clear arguments passed here are
        // not used.
        CommitSnapshot(true, 0.0, string.Empty, string.Empty, true);
    }

    /// <summary>
    /// Records the selected faders and the active state into a new stored state.
    /// </summary>
    /// <param name="showDialog">Asks the user for the state's details.</param>
    /// <param name="level">Order of the new state when no dialog is shown.</param>
    /// <param name="name">Name of the new state when no dialog is shown.</param>
    /// <param name="tag">Tag of the new state when no dialog is shown.</param>
    /// <param name="clearAfter">Clears the scene after recording when no dialog is shown.</param>
    public void CommitSnapshot(bool showDialog, double level, string name, string tag, bool clearAfter)
    {
        ChannelInfo info = null;
        StaticStateEditDialog2.SetModel(AppController.ActiveProject());
        // The snapshot starts at level 0.0 and takes its name, tag and settings from the pending
        // state when there is one. The dialog or the arguments may overwrite them later.
        LimeLight.LLDataStructure.StaticState snapshot = new LimeLight.LLDataStructure.StaticState(0.0);
        if (_PendingState != null)
        {
            snapshot.SetDisplayName(_PendingState.GetDisplayName());
            snapshot.SetTag(_PendingState.GetTag());
            snapshot.SetSettings(_PendingState.GetSettings());
        }

        Channel channel;
        LimeLight.LLDataStructure.Fixture fixture;
        FixtureSetting setting;
        Span span;
        System.Windows.Forms.DialogResult result;

        // Only selected faders holding at least one state contribute. Each entry becomes a setting
        // on the channel its cue index points at.
        foreach (Fader fader in GetProject().GetTimedEventList())
        {
            if (fader.IsSelected() && fader.GetStates().GetCount() > 0)
            {
                foreach (CueEntry entry in fader.GetStates())
                {
                    channel = GetProject().GetChannelAttribute(entry.GetCueIndex());
                    fixture = channel.GetTarget();
                    setting = new FixtureSetting(fixture, entry.name, entry.GetFixture());
                    // If subscriptionId is negative, an intensity entry is stored as its start
                    // value times the entry's scale; for example 0.8 with scale 0.5 gives 0.4.
                    // Otherwise the subscription id is carried over. Entries on other channels
                    // keep their span unchanged.
                    if (channel.GetBlendMode() == AttribLevelType.Intensity)
                    {
                        if (entry.subscriptionId < 0)
                        {
                            span = new Span(entry.GetFixture().Start * entry.scale);
                            setting.SetFixture(span);
                        }
                        else
                        {
                            setting.subscriptionId = entry.subscriptionId;
                        }
                    }
                    snapshot.AddLevel(setting);
                }
            }
        }

        // The active state is merged after the fader levels, so the snapshot holds both.
        snapshot.MergeStaticState(ActiveState);

        if (showDialog)
        {
            result = System.Windows.Forms.DialogResult.OK;
            // With a pending list the preset picker is shown instead; it fills info and is given
            // the pending state's level. Without a pending list the plain edit dialog is used.
            if (_PendingList == null)
            {
                result = StaticStateEditDialog2.Show(snapshot);
            }
            else
            {
                result = StaticStateEditDialog2.ShowPresetPicker(snapshot, _PendingList.GetItems(), ref info, _PendingState.GetLevel());
            }

            // Any result other than Cancel saves the snapshot. Yes also clears the scene but keeps
            // the pending pair, and NotifyCommitted then attaches the new state. Cancel stores
            // nothing and leaves all state as it was.
            if (result != System.Windows.Forms.DialogResult.Cancel)
            {
                AppController.ActiveProject().AddStaticState(snapshot);
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    ClearScene(false);
                }
                AppController.Show.NotifyNewData();
                NotifyCommitted(snapshot, info);
                return;
            }
        }
        else
        {
            // This path overwrites whatever the pending state supplied. When clearAfter is true,
            // ClearAll forgets the pending pair before NotifyCommitted runs, so OnCommitted has
            // nothing to attach.
            snapshot.SetLevel(level);
            snapshot.SetDisplayName(name);
            snapshot.SetTag(tag);
            AppController.ActiveProject().AddStaticState(snapshot);
            if (clearAfter)
            {
                ClearAll();
            }
            AppController.Show.NotifyNewData();
            NotifyCommitted(snapshot, info);
        }
    }

    public void NotifyCommitted(Fixture2 item, ChannelInfo info)
    {
        // Without a main window nothing runs and the pending pair stays set. Control.Invoke runs
        // OnCommitted on the window's thread and waits for it to finish.
        if (FormManager.GetMainWindow() != null)
        {
            CommitCallback callback = new CommitCallback(OnCommitted);
            MainForm4 mainWindow = FormManager.GetMainWindow();
            mainWindow.Invoke(callback, new object[] { item, info });
        }
    }

    private void OnCommitted(Fixture2 item, ChannelInfo info)
    {
        // Attaching needs both halves of the pending pair. Both are cleared afterwards, so the
        // next commit starts fresh.
        if (_PendingList != null && _PendingState != null)
        {
            _PendingList.Attach(item, info);
            _PendingList = null;
            _PendingState = null;
        }
    }

    #endregion

    #region | Apply Palette helpers |

    public void ApplyPalette()
    {
        ApplyPaletteSelection(true, true, null);
    }

    public void ApplyPaletteSelection(bool showDialog, bool clearAfter, ChannelGroup existing)
    {
        ChannelGroup palette = null;
        int slot = -1;
        string slotName = string.Empty;
        IdNamePair layout = null;

        // An existing palette supplies the slot id, name and layout; otherwise the project is
        // asked for its next slot index.
        if (existing != null)
        {
            slot = existing.channelId;
            slotName = existing.channelName;
            layout = AppController.ActiveProject().GetLayout(existing.groupKey);
        }
        else
        {
            slot = AppController.ActiveProject().NextSlotIndex();
        }

        if (showDialog)
        {
            EntryDialog dialog = new EntryDialog(slot, slotName, layout);
            palette = dialog.ShowForResult();
            // A null result from the dialog returns before anything changes, and the scene is not
            // cleared.
            if (palette == null)
            {
                return;
            }
        }
        else
        {
            palette = existing;
        }

        // An existing palette replaces its slot's settings, is applied with false and is reported
        // as Updated. A new palette is applied with true and reported as Added.
        if (existing != null)
        {
            AppController.ActiveProject().ReplaceSlotSettings(existing.channelId, palette);
            AppController.Show.ActiveState.PaletteMe(palette, false);
            if (_PaletteChanged != null)
            {
                _PaletteChanged(palette, PaletteAction.Updated);
            }
        }
        else
        {
            AppController.Show.ActiveState.PaletteMe(palette, true);
            if (_PaletteChanged != null)
            {
                _PaletteChanged(palette, PaletteAction.Added);
            }
        }

        // ClearAll also forgets any pending state and list.
        if (clearAfter)
        {
            ClearAll();
        }
    }

    public void NotifyPaletteApplied(ChannelGroup palette)
    {
        if (_PaletteChanged != null)
        {
            _PaletteChanged(palette, PaletteAction.Added);
        }
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddPaletteHandler(PaletteChangedHandler handler)
    {
        _PaletteChanged += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemovePaletteHandler(PaletteChangedHandler handler)
    {
        _PaletteChanged -= handler;
    }

    #endregion

    public void NotifyNewData()
    {
        GetMasterCue().notifyNewData();
    }

    /// <summary>
    /// Briefly drops a group into the overlay cue at full level.
    /// </summary>
    public void AddGroupCue(LimeLight.LLDataStructure.fixtureGroup grp)
    {
        // The group state's display name is the one RemoveGroupCue looks for later.
        LimeLight.LLDataStructure.StaticState groupState = new LimeLight.LLDataStructure.StaticState(0.0, StringDecoder.DecryptString(-580252645));
        LimeLight.LLDataStructure.fixtureGroup clonegrp = grp.Clone();
        // An empty group does nothing. Otherwise each fixture that has the attribute named in that
        // lookup gets it set to 1.0.
        if (clonegrp.fixtureCount > 0)
        {
            Channel attribute;
            foreach (FixtureItem item in clonegrp)
            {
                attribute = item.Fixture.GetAttrib(StringDecoder.DecryptString(-580252625));
                if (attribute != null)
                {
                    groupState.AddLevel(item.Fixture, attribute.GetTitle(), new Span(1.0F));
                }
            }

            // The state sits in the overlay cue while SplashDialog is constructed, and
            // RemoveGroupCue takes it out straight afterwards.
            _OverlayCue.AddItem((Fixture2)groupState);
            new SplashDialog(StringDecoder.DecryptString(-580252610), StringDecoder.DecryptString(-580193319), 1000);
            RemoveGroupCue();
        }
    }

    private void RemoveGroupCue()
    {
        // An overlay item matches when both its element name and its display name equal those used
        // for the group state.
        for (int i = 0; i < _OverlayCue.StackSize(); i++)
        {
            CueBinding binding = _OverlayCue.GetItem(i);
            if (binding.GetResolvedSource().GetElementName() == StringDecoder.DecryptString(-580130210) && binding.GetResolvedSource().GetDisplayName() == StringDecoder.DecryptString(-580252645))
            {
                _OverlayCue.RemoveItem(i);
            }
        }
    }

    #region | Output thread |

    private void OutputThreadLoop()
    {
        _OutputWorker.RecordThreadId();
        // Each pass first waits while the worker is paused and leaves the loop when termination is
        // signalled. Output work is done only on passes where the live cue's ready flag was set,
        // and every pass then sleeps the rest of the frame budget.
        while (true)
        {
            if (_OutputWorker.WaitWhilePaused() == ThreadWorker.WaitResult.TerminationSignaled)
            {
                break;
            }

            DateTime start = DateTime.Now;
            int tRemaining;

            if (_LiveCue.GetDataReadyFlag().TestAndClear())
            {
                // Update the output of the main live cue
                try
                {
                    _LiveCue.UpdateOutput();
                }
                catch (Exception e)
                {
                    AppController.Log(LimeLight.LogDetail.Important, this, e.StackTrace, StringDecoder.DecryptString(-580193292) + e.Message);
                }

                try
                {
                    // Project scenes are cleared after the live cue output is updated and before
                    // channel values are written from it.
                    GetProject().ClearScenes();
                }
                catch (Exception e)
                {
                    AppController.Log(LimeLight.LogDetail.Important, this, e.StackTrace, StringDecoder.DecryptString(-580193374) + e.Message);
                }

                try
                {
                    CueEntry state;
                    Channel channel;
                    int i = 0;
                    // States with a negative cue index have no channel and are skipped, as are
                    // gobo channels. Each remaining channel gets its level from ComputeLevel,
                    // together with the full state list.
                    for (; i < _LiveCue.StateCount; i++)
                    {
                        state = _LiveCue.GetState(i);
                        if (state.GetCueIndex() >= 0)
                        {
                            channel = GetProject().GetChannelAttribute(state.GetCueIndex());
                            if (!channel.IsGobo())
                            {
                                channel.SetValue(ComputeLevel(state.GetFixture(), state.scale, channel), _LiveCue.GetAllStates());
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    AppController.Log(LimeLight.LogDetail.Important, this, e.StackTrace, StringDecoder.DecryptString(-580193456) + e.Message);
                }

                try
                {
                    // The stack array is indexed by colour attribute index. A null entry leaves
                    // that colour cell unchanged.
                    LimeLight.LLDataStructure.ColourStack[] cstacks = _LiveCue.GetCompleteColourStacks();
                    for (int i = 0; i < GetProject().GetColourAttributeCount(); i++)
                    {
                        if (cstacks[i] != null)
                        {
                            ColourCell cell = GetProject().GetColourAttribute(i);
                            cell.UpdateFromStack(cstacks[i]);
                        }
                    }
                }
                catch (Exception e)
                {
                    AppController.Log(LimeLight.LogDetail.Important, this, e.StackTrace, StringDecoder.DecryptString(-580193520) + e.Message);
                }

                try
                {
                    TimedItems.TickAll();
                }
                catch (Exception e)
                {
                    AppController.Log(LimeLight.LogDetail.Important, this, e.StackTrace, StringDecoder.DecryptString(-580193587) + e.Message);
                }

                try
                {
                    // Invalid channels are updated before each interface sends its output. The
                    // frame is counted only when all of that completes without an exception.
                    if (AppController.ActiveProject() != null)
                    {
                        AppController.ActiveProject().UpdateInvalidChannels();
                    }

                    for (int i = 0; i < GetProject().InterfaceCount(); i++)
                    {
                        LimeLight.LLDataStructure.Interface inter = GetProject().GetInterface(i);
                        inter.UpdateOutput(false);
                    }

                    FrameRateMonitor.CountFrame();
                }
                catch (Exception e)
                {
                    AppController.Log(LimeLight.LogDetail.Important, this, e.StackTrace, StringDecoder.DecryptString(-580193538) + e.Message);
                }

                try
                {
                    // Processed subscribers run on this output thread.
                    RaiseProcessed();
                }
                catch (Exception e)
                {
                    AppController.Log(LimeLight.LogDetail.Important, this, e.StackTrace, StringDecoder.DecryptString(-580193623) + e.Message);
                }
            }

            // Remaining time is the budget minus this pass's elapsed milliseconds. With the 25 ms
            // budget and 10 ms of work, the sample is 15 and the thread sleeps 15 ms. After 30 ms
            // of work the sample is -5, and the sleep is raised to 1 ms.
            tRemaining = _RefreshControlTimeout - DateTime.Now.Subtract(start).Milliseconds;
            FrameRateMonitor.RecordSample(tRemaining);

            if (tRemaining <= 0)
            {
                tRemaining = 1;
            }

            System.Threading.Thread.Sleep(tRemaining);
        }
        // Reached only after a termination signal breaks the loop.
        _OutputWorker.MarkFinished();
    }

    public void RaiseProcessed()
    {
        if (_Processed != null)
        {
            _Processed(this, new TimestampEventArgs());
        }
    }

    /// <summary>
    /// Computes the output level of a span, scaled and adjusted by the master level.
    /// </summary>
    public float ComputeLevel(Span span, float scale, Channel channel)
    {
        // A span starting at -2 returns -2, unscaled and without the master level. Otherwise the
        // span's end is multiplied by scale, with 1 and 0 handled directly; an end of 0.8 with
        // scale 0.5 gives 0.4 before the master level.
        if (span.Start != -2.0F)
        {
            if (scale == 1.0F)
            {
                return ApplyMasterLevel(span.GetEnd(), channel);
            }
            if (scale == 0.0F)
            {
                return 0.0F;
            }
            return ApplyMasterLevel(span.GetEnd() * scale, channel);
        }
        return -2.0F;
    }

    private float ApplyMasterLevel(float value, Channel channel)
    {
        // Only intensity channels are scaled by the project's master level. With master 0.5 the
        // 0.4 above becomes 0.2, while other channels keep 0.4.
        if (channel.GetBlendMode() == AttribLevelType.Intensity)
        {
            float master = AppController.ActiveProject().GetMasterLevel();
            if (master == 1.0F)
            {
                return value;
            }
            if (master == 0.0F)
            {
                return 0.0F;
            }
            return value * master;
        }
        return value;
    }

    #endregion

    #region | Cue items |

    public LimeLight.LLDataStructure.Cue GetPresetCue()
    {
        return _PresetCue;
    }

    /// <summary>
    /// Use this function to determine a unique order number for a cue.
    /// </summary>
    private double GetRunOrder()
    {
        // The loop finds the first gap in the sequence -1, -2, -3 and fills it, stopping at the
        // first position i whose entry is below -(i+1). From [-1, -3] it stops at i = 1 and
        // inserts -2. From [-1, -2] it runs off the end and adds -3, and an empty list gives -1.
        // Inserting at i keeps the descending order.
        int i = 0;
        double RunCueOrder = -1.0;
        for (i = 0; i < _RunningCueIds.Count; i++)
        {
            // RunCueOrder is reassigned inside the condition. When the loop ends without breaking,
            // it is set below to -(Count+1).
            if (((double)_RunningCueIds[i]) < (RunCueOrder = (-(i + 1))))
            {
                break;
            }
        }
        RunCueOrder = -(i + 1);
        _RunningCueIds.Insert(i, RunCueOrder);
        return RunCueOrder;
    }

    public CueBinding AddCueFromItem(CueTracker tracker, bool atBottom)
    {
        // A tracker goes either to index 0 or through InsertCueItem. Either way the binding gets a
        // run order from GetRunOrder as its level and a prefix on its display name.
        CueBinding binding = atBottom ? AppController.Show.GetMasterCue().AddItem((Fixture2)tracker, 0) : InsertCueItem(tracker);
        binding.SetLevel(GetRunOrder());
        binding.SetDisplayName(StringDecoder.DecryptString(-580193692) + binding.GetDisplayName());
        return binding;
    }

    public CueBinding AddCueItem(CueTracker tracker)
    {
        return AddCueFromItem(tracker, false);
    }

    public void RemoveCueEntry(CueBinding binding)
    {
        _LiveCue.RemoveItem(binding);
    }

    public CueBinding AddCueFromCue(LimeLight.LLDataStructure.Cue cue)
    {
        // Works like AddCueFromItem with atBottom false, but for a whole cue.
        CueBinding binding = InsertCueItem(cue);
        binding.SetLevel(GetRunOrder());
        binding.SetDisplayName(StringDecoder.DecryptString(-580193692) + binding.GetDisplayName());
        return binding;
    }

    public void DeleteCueEntry(CueBinding binding)
    {
        _LiveCue.RemoveItem(binding);
    }

    public void RemoveItemByKey(CueTracker tracker)
    {
        // Removes by element name and level, the same kind of key RemoveFaderFromCue uses for
        // faders.
        _LiveCue.RemoveItemId(tracker.GetElementName(), tracker.GetLevel());
    }

    #endregion

    #region | Active faders |

    public void RegisterActiveItem(Fader fader)
    {
        // ArrayList.Add returns the new item's position, which is stored as sequenceIndex so
        // UnregisterActiveItem can be called with it.
        int index = _ActiveFaders.Add(fader);
        fader.sequenceIndex = index;
        fader.AddStepListener(_StepListener);
    }

    public void UnregisterActiveItem(int index)
    {
        ((Fader)_ActiveFaders[index]).RemoveStepListener(_StepListener);
        // The listener is detached first, so the fader cannot reinsert itself after
        // RemoveFaderFromCue takes it out. RemoveAt then shifts later faders down one and the loop
        // renumbers them; removing index 1 of three gives the old third fader sequenceIndex 1.
        RemoveFaderFromCue((Fader)_ActiveFaders[index]);
        _ActiveFaders.RemoveAt(index);
        for (int i = 0; i < _ActiveFaders.Count; i++)
        {
            ((Fader)_ActiveFaders[i]).sequenceIndex = i;
        }
    }

    public void UnregisterActiveItemById(double id)
    {
        int index = 0;
        // When the search does not find id, nothing is unregistered.
        if (Fixture2.BinarySearchByValue(ref _ActiveFaders, id, ref index))
        {
            UnregisterActiveItem(index);
        }
    }

    public void NotifyActiveItems()
    {
        foreach (Fader fader in _ActiveFaders)
        {
            fader.notifyNewData();
        }
    }

    private void RemoveFaderFromCue(Fader fader)
    {
        // isRegistered skips faders the step listener never inserted. The binding is found by a
        // fixed element name and the fader's level.
        if (fader.isRegistered)
        {
            _LiveCue.RemoveItemId(StringDecoder.DecryptString(-580138491), fader.GetLevel());
            fader.isRegistered = false;
        }
    }

    #endregion

    /// <summary>
    /// Loads the fixtures' locate levels into the primary state according to the options.
    /// </summary>
    public void LoadFixtureLevels()
    {
        if (AppController.ActiveProject() == null)
        {
            return;
        }

        // One user setting decides whether the existing primary levels are cleared first or the
        // locate levels are added on top of them.
        if (SettingsStore.GetBool(OptionsForm.AlphaKey, OptionsForm.AlphaDefault, StoreScope.User))
        {
            PrimaryState.Clear();
        }

        for (int i = 0; i < GetProject().RootGroup.fixtureCount; i++)
        {
            for (int j = 0; j < GetProject().RootGroup.getFixtureAt(i).LocateState.LevelCount; j++)
            {
                FixtureSetting level = GetProject().RootGroup.getFixtureAt(i).LocateState.GetLevel(j);
                NameValuePair kind = AppController.ActiveProject().GetChannelAttribute(level.GetIndex()).GetKind();
                // Each locate level is routed by its channel's kind to one user setting. The first
                // two kinds, position, colour and everything else each have their own switch, and
                // the level is added to PrimaryState only when that switch is on.
                if (kind == AttributeKeys.FirstKind() || kind == AttributeKeys.SecondKind())
                {
                    if (SettingsStore.GetBool(OptionsForm.DeltaKey, OptionsForm.DeltaDefault, StoreScope.User))
                    {
                        PrimaryState.AddLevel(level);
                    }
                }
                else if (kind == AttributeKeys.GetPositionKind())
                {
                    if (SettingsStore.GetBool(OptionsForm.BetaKey, OptionsForm.BetaDefault, StoreScope.User))
                    {
                        PrimaryState.AddLevel(level);
                    }
                }
                else if (kind == AttributeKeys.GetColourKind())
                {
                    if (SettingsStore.GetBool(OptionsForm.GammaKey, OptionsForm.GammaDefault, StoreScope.User))
                    {
                        PrimaryState.AddLevel(level);
                    }
                }
                else if (SettingsStore.GetBool(OptionsForm.EpsilonKey, OptionsForm.EpsilonDefault, StoreScope.User))
                {
                    PrimaryState.AddLevel(level);
                }
            }
        }

        // The main window is asked to update once, after all fixtures are processed.
        FormManager.GetMainWindow().requestUpdate();
    }

    private ShowData GetProject()
    {
        return AppController.ActiveProject();
    }

    #region | Locked items |

    public void AddLockedItem(Fixture2 item, bool unused, object tag)
    {
        CueBinding binding;
        lock (_LockedItems)
        {
            // An item already in the list is skipped, so it is never inserted twice. Otherwise its
            // binding is tagged, recorded and started.
            if (!_LockedItems.Contains(item))
            {
                binding = InsertCueItem(item);
                binding.SetTag(tag);
                _LockedItems.Add(item);
                binding.Play();
            }
        }
    }

    public void RemoveLockedItem(Fixture2 item, bool unused)
    {
        int index;
        CueBinding binding;
        lock (_LockedItems)
        {
            for (index = 0; index < _LiveCue.StackSize(); index++)
            {
                binding = _LiveCue.GetItem(index);
                // && binds tighter than ||, so a binding matches when its resolved source is the
                // item, or when its element name is one of the two compared names and its
                // tracker's cueList is the item. Only the first match is removed, and the item
                // leaves _LockedItems even if no binding matched.
                if (binding.GetResolvedSource() == item
                    || (binding.GetElementName() == StringDecoder.DecryptString(-580173404) || binding.GetElementName() == StringDecoder.DecryptString(-580150134))
                    && ((CueTracker)binding.GetResolvedSource()).cueList == item)
                {
                    _LiveCue.RemoveItem(index);
                    break;
                }
            }
            _LockedItems.Remove(item);
        }
    }

    public void RemoveLockedByKey(object key, bool unused)
    {
        Fixture2 item;
        int index;
        CueBinding binding;
        lock (_LockedItems)
        {
            item = null;
            for (index = 0; index < _LiveCue.StackSize(); index++)
            {
                binding = _LiveCue.GetItem(index);
                // Keys are compared by reference, using the object == operator.
                if (binding.GetTag2() == key)
                {
                    item = binding.GetResolvedSource();
                    _LiveCue.RemoveItem(index);
                    break;
                }
            }

            if (item != null)
            {
                _LockedItems.Remove(item);
            }
        }
    }

    public void RemoveLockedByHandle(HotKeyBinding handle, bool unused)
    {
        Fixture2 item;
        int index;
        CueBinding binding;
        SourceWrapper wrapper;
        lock (_LockedItems)
        {
            item = null;
            for (index = 0; index < _LiveCue.StackSize(); index++)
            {
                binding = _LiveCue.GetItem(index);
                // Only bindings tagged with a SourceWrapper take part, and the first whose Item is
                // the handle is removed.
                wrapper = binding.GetTag2() as SourceWrapper;
                if (wrapper != null && wrapper.Item == handle)
                {
                    item = binding.GetResolvedSource();
                    // A locked cue list plays through its tracker; the list itself is what was locked.
                    if (item is CueTracker) item = ((CueTracker)item).cueList;
                    _LiveCue.RemoveItem(index);
                    break;
                }
            }

            if (item != null)
            {
                _LockedItems.Remove(item);
            }
        }
    }

    public void ClearLockedItems()
    {
        int index;
        CueBinding binding;
        SourceWrapper wrapper;
        lock (_LockedItems)
        {
            for (index = 0; index < _LiveCue.StackSize(); index++)
            {
                binding = _LiveCue.GetItem(index);
                wrapper = binding.GetTag2() as SourceWrapper;
                if (wrapper != null)
                {
                    // index-- makes up for RemoveItem shifting the next binding into the current
                    // position, so consecutive wrapped bindings are all visited. Each removed
                    // binding's wrapper is marked selected.
                    _LiveCue.RemoveItem(index--);
                    wrapper.IsSelected = true;
                }
            }
            _LockedItems.Clear();
        }
    }

    #endregion

    #region | Running state |

    public void SetRunning(bool running)
    {
        // Only a change of value does anything, so repeated calls with the same flag neither add a
        // second running state nor post another UI update.
        if (_Running != running)
        {
            _Running = running;
            LimeLight.LLDataStructure.StaticState runningState;
            Channel channel;
            CueBinding binding;
            if (_Running)
            {
                // Every channel whose plain name equals the compared name gets level 1.0 in a
                // state with a fixed display name, which the removal branch below matches.
                runningState = new LimeLight.LLDataStructure.StaticState(0.0, StringDecoder.DecryptString(-580193675));
                for (int i = 0; i < GetProject().GetChannelAttributeCount(); i++)
                {
                    channel = GetProject().GetChannelAttribute(i);
                    if (channel.GetPlainName() == StringDecoder.DecryptString(-580245932))
                    {
                        runningState.AddLevel(channel.GetTarget(), channel.GetTitle(), new Span(1.0F));
                    }
                }
                _OverlayCue.AddItem((Fixture2)runningState);
            }
            else
            {
                for (int i = 0; i < _OverlayCue.StackSize(); i++)
                {
                    binding = _OverlayCue.GetItem(i);
                    if (binding.GetResolvedSource().GetElementName() == StringDecoder.DecryptString(-580130210) && binding.GetResolvedSource().GetDisplayName() == StringDecoder.DecryptString(-580193675))
                    {
                        _OverlayCue.RemoveItem(i);
                    }
                }
            }

            // The icon is updated on the main window's thread through Invoke. Without a main
            // window the flag still changes, but no UI update is made.
            RunningChangedHandler callback = new RunningChangedHandler(OnRunningChanged);
            if (FormManager.GetMainWindow() != null)
            {
                MainForm4 mainWindow = FormManager.GetMainWindow();
                mainWindow.Invoke(callback, new object[] { _Running });
            }
        }
    }

    public bool IsRunning()
    {
        return _Running;
    }

    private void OnRunningChanged(bool running)
    {
        FormManager.GetMainWindow().setIconThreeVisible(running);
    }

    #endregion

    #region | Static cues |

    public void AddStaticCue(LimeLight.LLDataStructure.StaticState st)
    {
        // Static cues go into the overlay cue. RemoveStaticCue takes out the first binding whose
        // resolved source is the same object.
        _OverlayCue.AddItem((Fixture2)st);
    }

    public void RemoveStaticCue(LimeLight.LLDataStructure.StaticState st)
    {
        for (int i = 0; i < _OverlayCue.StackSize(); i++)
        {
            CueBinding binding = _OverlayCue.GetItem(i);
            if (binding.GetResolvedSource() == st)
            {
                _OverlayCue.RemoveItem(i);
                return;
            }
        }
    }

    #endregion

    /// <summary>
    /// Receives the palette and whether it was added or updated.
    /// </summary>
    public delegate void PaletteChangedHandler(ChannelGroup palette, PaletteAction action);

    /// <summary>
    /// This delegate and CommitCallback exist to pass OnRunningChanged and OnCommitted to
    /// Control.Invoke.
    /// </summary>
    private delegate void RunningChangedHandler(bool running);

    private delegate void CommitCallback(Fixture2 item, ChannelInfo info);
}
