/*
 * Pushes attribute values from the most-selected fixture out to every fixture in the active
 * project, keeps fixture panels and docked windows refreshed from a background thread, and
 * provides small dialogs and a plugin loader. FixtureAttribApplier resolves an attribute on the
 * most-selected fixture, then walks the root group. Fixtures built from the same fixture file get
 * the same attribute directly, and other fixtures get a same-named attribute or a nearest-colour
 * match. Every path ends in ApplyAttrib or ApplyPartialAttrib, which write primary and active
 * levels according to BindingTarget. FixtureRefreshWorker runs a polling thread guarded by a UI
 * timer, and shares static change flags and a locked list of toggleable forms with NotifyRefresh.
 */
using System;
using System.Collections;

/// <summary>
/// Stateless apart from the shared Random, so every call reads the current selection from the
/// active project's root group.
/// </summary>
public static class FixtureAttribApplier {
    /// <summary>
    /// One shared generator is used so that randomized calls across many fixtures in one pass each
    /// get a separate draw instead of repeated seeds.
    /// </summary>
    private static System.Random random = new System.Random();
    /// <summary>
    /// The attribute is chosen per fixture from the channel number and dmxValue, because one
    /// channel can carry different attributes at different DMX ranges. Fixtures of another file get
    /// the source attribute's kind and title resolved on the source, then copied.
    /// </summary>
    public static void ApplyToFixturesByChannel(int dmxValue, int channel, FixtureAttribApplier.BindingTarget mode) {
        LimeLight.LLDataStructure.Fixture sourceFixture = AppController.ActiveProject().RootGroup.mostSelFixture;
        if (sourceFixture == null) {
            return;
        }
        for (int index = 0; index < AppController.ActiveProject().RootGroup.fixtureCount; index++) {
            LimeLight.LLDataStructure.Fixture destFixture = AppController.ActiveProject().RootGroup.getFixtureAt(index);
            // Same fixture file means the same channel layout, so the channel number can be
            // resolved on the destination itself; the source fixture also passes this test and is
            // updated here.
            if (destFixture.FixtureFileFull == sourceFixture.FixtureFileFull) {
                Channel attrib = destFixture.GetFirstAttribFromChannel(channel, dmxValue);
                if (attrib != null) {
                    ApplyAttrib(attrib, attrib.GetValueAt(dmxValue), mode);
                }
            }
             else {
                Channel sourceAttrib = sourceFixture.GetFirstAttribFromChannel(channel, dmxValue);
                if (sourceAttrib != null) {
                    CopyChannelAttribToFixture(sourceAttrib.GetKind(), sourceFixture, sourceAttrib.GetTitle(), dmxValue, destFixture, mode);
                }
            }
        }
    }
    /// <summary>
    /// Each fixture gets its own random value in [0, 1); crossFade and channel are ignored.
    /// </summary>
    public static void ApplyNamedAttribRandomized(string attribName, FixtureAttribApplier.BindingTarget mode, NameValuePair pageType) {
        ApplyNamedAttrib(0f, -1, true, attribName, mode, pageType);
    }
    /// <summary>
    /// Passes the channel as a partial value, so ApplyPartialAttrib writes the integer instead of a
    /// float level.
    /// </summary>
    public static void ApplyNamedAttribAtChannel(int channel, string attribName, FixtureAttribApplier.BindingTarget mode, NameValuePair pageType) {
        ApplyNamedAttrib(0f, channel, false, attribName, mode, pageType);
    }
    /// <summary>
    /// Channel -1 selects the full-value path in ApplyAttribValue with crossFade as the level.
    /// </summary>
    public static void ApplyNamedAttribWithValue(float crossFade, string attribName, FixtureAttribApplier.BindingTarget mode, NameValuePair pageType) {
        ApplyNamedAttrib(crossFade, -1, false, attribName, mode, pageType);
    }
    /// <summary>
    /// Shared body of the three public wrappers: forChannel below 0 means a whole float value, 0 or
    /// more means a partial integer value; randomize overrides both with a fresh NextDouble per
    /// fixture.
    /// </summary>
    private static void ApplyNamedAttrib(float crossFade, int forChannel, bool randomize, string attribName, FixtureAttribApplier.BindingTarget mode, NameValuePair pageType) {
        Channel attrib;
        LimeLight.LLDataStructure.Fixture sourceFixture = AppController.ActiveProject().RootGroup.mostSelFixture;
        if (sourceFixture == null) {
            return;
        }
        attrib = sourceFixture.GetNamedAttribByType(pageType, attribName);
        if (attrib == null) {
            if (attribName[0] != '\u00AC') {
                return;
            }
            Channel candidate;
            // Every fixture in the group is queried, but only the result for the most-selected
            // fixture is kept in attrib.
            foreach (FixtureItem item in AppController.ActiveProject().RootGroup) {
                candidate = item.Fixture.GetAttrib(attribName, true);
                if (item.Fixture == AppController.ActiveProject().RootGroup.mostSelFixture) {
                    attrib = candidate;
                }
            }
            if (attrib == null) {
                return;
            }
        }
        attrib.GetTitle();
        {
            int index;
            // Loops by index over fixtureCount, and rereads mostSelFixture on every pass instead
            // of using sourceFixture.
            for (index = 0; index < AppController.ActiveProject().RootGroup.fixtureCount; index++) {
                LimeLight.LLDataStructure.Fixture destFixture = AppController.ActiveProject().RootGroup.getFixtureAt(index);
                if (destFixture.FixtureFileFull == AppController.ActiveProject().RootGroup.mostSelFixture.FixtureFileFull) {
                    Channel destAttrib = destFixture.GetNamedAttribByType(attrib.GetKind(), attrib.GetTitle());
                    if (!randomize) {
                        ApplyAttribValue(destAttrib, crossFade, forChannel, mode);
                    }
                     else {
                        ApplyAttrib(destAttrib, (float)FixtureAttribApplier.random.NextDouble(), mode);
                    }
                }
                 else if (!randomize) {
                    // Fixtures from another file go through CopyAttribToFixture with the caller's
                    // pageType, which may translate the attribute into a colour match.
                    CopyAttribToFixture(pageType, sourceFixture, attrib.GetTitle(), crossFade, forChannel, destFixture, mode);
                }
                 else {
                    // Random values always use the full-value path (channel -1), even if the same
                    // call would otherwise be partial.
                    CopyAttribToFixture(pageType, sourceFixture, attrib.GetTitle(), (float)FixtureAttribApplier.random.NextDouble(), -1, destFixture, mode);
                }
            }
        }
    }
    /// <summary>
    /// On the pars page with a whole value, gobo attributes are matched by name with two fallbacks,
    /// and other attributes are translated into the destination's nearest colours. Any other page,
    /// or a partial value, only matches an attribute of the same name.
    /// </summary>
    private static void CopyAttribToFixture(NameValuePair pageType, LimeLight.LLDataStructure.Fixture sourceFixture, string attribName, float crossFade, int forChannel, LimeLight.LLDataStructure.Fixture destFixture, FixtureAttribApplier.BindingTarget mode) {
        // Partial (channel) values skip the colour translation and fall through to the plain name
        // match below.
        if (pageType == AttributeKeys.GetParsKey() && forChannel < 0) {
            Channel sourceAttrib = sourceFixture.GetNamedAttribByType(AttributeKeys.GetParsKey(), attribName);
            if (sourceAttrib == null) {
                return;
            }
            if (sourceAttrib.IsGobo()) {
                Channel destAttrib = destFixture.GetNamedAttribByType(pageType, attribName);
                if (destAttrib == null) {
                    string parentName = System.String.Empty;
                    // When SplitSubAttrib returns a non-empty part, the destination is searched by
                    // the parent name that it sets through the out argument.
                    string subAttrib = AttributeKeys.SplitSubAttrib(attribName, out parentName);
                    if (subAttrib != System.String.Empty) {
                        destAttrib = destFixture.GetNamedAttribByType(pageType, parentName);
                    }
                     else {
                        // Rebuilds the name as the clean name, a separator string, then the rest
                        // of attribName after the clean name's length. This relies on GetCleanName
                        // returning a string no longer than attribName, or Substring throws.
                        string cleanName = AttributeKeys.GetCleanName(attribName);
                        destAttrib = destFixture.GetNamedAttribByType(pageType, cleanName + StringDecoder.DecryptString(-580252470) + attribName.Substring(cleanName.Length));
                    }
                }
                if (destAttrib != null) {
                    ApplyAttribValue(destAttrib, crossFade, forChannel, mode);
                    return;
                }
            }
             else {
                // crossFade picks a level range on the source; that range's index selects the
                // track and the colour swatch whose display colour is matched on the destination.
                AttributeEditorBase level = sourceAttrib.FindLevelFor(crossFade);
                if (level == null) {
                    return;
                }
                int levelIndex = level.GetIndexForValue(crossFade);
                LevelTrack track = sourceAttrib.FindSourceAt(levelIndex);
                if (track != null) {
                    ColorSwatch swatch = track.GetItemAtLevel(levelIndex);
                    System.Collections.ArrayList colours = destFixture.GetNearestColour(swatch.GetDisplayColor());
                    if (colours != null) {
                        foreach (ColourEntry colour in colours) {
                            // Each nearest-colour entry carries its own attribute and value, so
                            // one source colour may set several destination attributes.
                            ApplyAttrib(colour.Item, colour.Time, mode);
                        }
                    }
                }
            }
            // The pars page always returns here, so the name match below never runs for it with a
            // whole value.
            return;
        }
        {
            Channel destinationAttrib = destFixture.GetNamedAttribByType(pageType, attribName);
            if (destinationAttrib != null) {
                ApplyAttribValue(destinationAttrib, crossFade, forChannel, mode);
            }
        }
    }
    /// <summary>
    /// Same idea as CopyAttribToFixture, but driven by a raw DMX value. On the pars page the swatch
    /// at or before dmxValue is found and nearest colours are applied. Elsewhere the source's value
    /// at dmxValue is written to the same-named destination attribute.
    /// </summary>
    private static void CopyChannelAttribToFixture(NameValuePair pageType, LimeLight.LLDataStructure.Fixture sourceFixture, string attribName, int dmxValue, LimeLight.LLDataStructure.Fixture destFixture, FixtureAttribApplier.BindingTarget mode) {
        Channel sourceAttrib;
        LevelTrack track;
        ColorSwatch swatch;
        System.Collections.ArrayList colours;
        Channel attrib;
        float value;
        Channel destAttrib;
        if (pageType == AttributeKeys.GetParsKey()) {
            sourceAttrib = sourceFixture.GetNamedAttribByType(AttributeKeys.GetParsKey(), attribName);
            if (sourceAttrib == null) {
                return;
            }
            track = sourceAttrib.FindSourceAt(dmxValue);
            if (track != null) {
                // FindItemAtOrBefore takes the swatch whose start is at or below dmxValue, so
                // values between two swatches use the lower one.
                swatch = track.FindItemAtOrBefore(dmxValue);
                colours = destFixture.GetNearestColour(swatch.GetDisplayColor());
                if (colours != null) {
                    foreach (ColourEntry colour in colours) {
                        ApplyAttrib(colour.Item, colour.Time, mode);
                    }
                }
            }
        }
         else {
            attrib = sourceFixture.GetNamedAttribByType(pageType, attribName);
            if (attrib == null) {
                return;
            }
            // The value is computed on the source attribute and reused as-is on the destination,
            // so differing DMX ranges are not remapped.
            value = attrib.GetValueAt(dmxValue);
            destAttrib = destFixture.GetNamedAttribByType(pageType, attribName);
            if (destAttrib != null) {
                ApplyAttrib(destAttrib, value, mode);
            }
        }
    }
    /// <summary>
    /// Reads the current value of the named attribute on the most-selected fixture and writes it to
    /// every fixture that has an attribute of that name, whatever its fixture file.
    /// </summary>
    public static void ApplyNamedAttribFromSelected(string attribName, NameValuePair pageType, FixtureAttribApplier.BindingTarget mode) {
        Channel attrib;
        Channel destAttrib;
        LimeLight.LLDataStructure.Fixture sourceFixture = AppController.ActiveProject().RootGroup.mostSelFixture;
        if (sourceFixture == null) {
            return;
        }
        attrib = sourceFixture.GetNamedAttribByType(pageType, attribName);
        if (attrib == null) {
            return;
        }
        float value = 0f;
        // A negative Index means the attribute has no channel to read, so the value stays 0.
        if (attrib.Index >= 0) {
            int dmxValue = sourceFixture.GetChannelLevel(attrib.Index);
            AttributeEditorBase level = attrib.FindLevelAt(dmxValue);
            if (level != null) {
                // Converts the live DMX level back to the attribute's float value through the
                // level range found for it; with no range found the value is 0.
                value = level.GetValueForIndex(dmxValue);
            }
        }
        // The source is written first, then the loop, which also reaches the source again because
        // it visits every fixture.
        ApplyAttrib(attrib, value, mode);
        for (int index = 0; index < AppController.ActiveProject().RootGroup.fixtureCount; index++) {
            LimeLight.LLDataStructure.Fixture destFixture = AppController.ActiveProject().RootGroup.getFixtureAt(index);
            if ((destAttrib = destFixture.GetNamedAttribByType(pageType, attribName)) != null) {
                ApplyAttrib(destAttrib, value, mode);
            }
        }
    }
    /// <summary>
    /// Like ApplyNamedAttribFromSelected, but the attribute is whichever one the channel's current
    /// DMX level selects on the most-selected fixture, and it is matched on others by kind and
    /// title.
    /// </summary>
    public static void ApplyChannelAttrib(int channel, FixtureAttribApplier.BindingTarget mode) {
        LimeLight.LLDataStructure.Fixture sourceFixture = AppController.ActiveProject().RootGroup.mostSelFixture;
        if (sourceFixture == null) {
            return;
        }
        // Negative channels are rejected before GetChannelLevel is called with them.
        if (channel < 0) {
            return;
        }
        int dmxValue = sourceFixture.GetChannelLevel(channel);
        Channel attrib = sourceFixture.GetFirstAttribFromChannel(channel, dmxValue);
        if (attrib == null) {
            return;
        }
        AttributeEditorBase level = attrib.FindLevelAt(dmxValue);
        float value = 0f;
        if (level != null) {
            value = level.GetValueForIndex(dmxValue);
        }
        ApplyAttrib(attrib, value, mode);
        {
            Channel destAttrib;
            int index = 0;
            for (; index < AppController.ActiveProject().RootGroup.fixtureCount; index++) {
                LimeLight.LLDataStructure.Fixture destFixture = AppController.ActiveProject().RootGroup.getFixtureAt(index);
                if ((destAttrib = destFixture.GetNamedAttribByType(attrib.GetKind(), attrib.GetTitle())) != null) {
                    ApplyAttrib(destAttrib, value, mode);
                }
            }
        }
    }
    /// <summary>
    /// forChannel 0 or above routes to the integer path, where value is ignored and forChannel is
    /// written instead.
    /// </summary>
    public static void ApplyAttribValue(Channel attrib, float value, int forChannel, FixtureAttribApplier.BindingTarget mode) {
        if (forChannel < 0) {
            ApplyAttrib(attrib, value, mode);
            return;
        }
        ApplyPartialAttrib(attrib, forChannel, mode);
    }
    /// <summary>
    /// Writes value into one of the two show levels according to mode and puts Span(-3f) in the
    /// other: Off sets both to -3, Override puts value in the active level, Include puts it in the
    /// primary level. A null attrib is logged and ignored, so callers may pass unchecked lookups
    /// here.
    /// </summary>
    public static void ApplyAttrib(Channel attrib, float value, FixtureAttribApplier.BindingTarget mode) {
        if (attrib == null) {
            AppController.LogInfo(StringDecoder.DecryptString(-580252463), StringDecoder.DecryptString(-580252439), StringDecoder.DecryptString(-580252529), StringDecoder.DecryptString(-580252512) + value.ToString());
            return;
        }
        LimeLight.LLDataStructure.Fixture fixture = attrib.GetTarget();
        string name = attrib.GetTitle();
        switch (mode) {
            case FixtureAttribApplier.BindingTarget.Off:
                AppController.Show.SetPrimaryLevel(fixture, name, new Span(-3f));
                AppController.Show.SetActiveLevel(fixture, name, new Span(-3f));
                break;
            case FixtureAttribApplier.BindingTarget.Override:
                AppController.Show.SetPrimaryLevel(fixture, name, new Span(-3f));
                AppController.Show.SetActiveLevel(fixture, name, new Span(value));
                break;
            case FixtureAttribApplier.BindingTarget.Include:
                AppController.Show.SetPrimaryLevel(fixture, name, new Span(value));
                AppController.Show.SetActiveLevel(fixture, name, new Span(-3f));
                break;
        }
        // Mode and palette state are updated after the levels, and only Off clears the palette
        // type.
        attrib.SetChannelMode2(mode);
        attrib.SetPalType(mode == FixtureAttribApplier.BindingTarget.Off ? ChannelPanelControl.DataSource2.Off : ChannelPanelControl.DataSource2.On);
    }
    /// <summary>
    /// Integer counterpart of ApplyAttrib: forChannel is stored with SetPrimaryLevelInt or
    /// SetActiveLevelInt by the same mode table, and the palette type is set to Part rather than
    /// On. attrib must not be null here.
    /// </summary>
    private static void ApplyPartialAttrib(Channel attrib, int forChannel, FixtureAttribApplier.BindingTarget mode) {
        LimeLight.LLDataStructure.Fixture fixture = attrib.GetTarget();
        string name = attrib.GetTitle();
        switch (mode) {
            case FixtureAttribApplier.BindingTarget.Off:
                AppController.Show.SetPrimaryLevelInt(fixture, name, -3);
                AppController.Show.SetActiveLevelInt(fixture, name, -3);
                break;
            case FixtureAttribApplier.BindingTarget.Override:
                AppController.Show.SetPrimaryLevelInt(fixture, name, -3);
                AppController.Show.SetActiveLevelInt(fixture, name, forChannel);
                break;
            case FixtureAttribApplier.BindingTarget.Include:
                AppController.Show.SetPrimaryLevelInt(fixture, name, forChannel);
                AppController.Show.SetActiveLevelInt(fixture, name, -3);
                break;
        }
        attrib.SetChannelMode2(mode);
        attrib.SetPalType(mode == FixtureAttribApplier.BindingTarget.Off ? ChannelPanelControl.DataSource2.Off : ChannelPanelControl.DataSource2.Part);
    }
    /// <summary>
    /// Off clears both levels, Override drives only the active level, Include drives only the
    /// primary level.
    /// </summary>
    public enum BindingTarget : int {
        Off = 0,
        Override = 1,
        Include = 2,
    }
}
/// <summary>
/// Runs the fixture status refresh loop on a below-normal background thread, restarted by a UI
/// timer watchdog. It also owns static state used from the UI: change flags, the list of toggleable
/// forms, and the stack of docked windows.
/// </summary>
public sealed class FixtureRefreshWorker {
    /// <summary>
    /// Raised at the end of every NotifyRefresh; add and remove are synchronized on the instance.
    /// </summary>
    private System.EventHandler refreshed;
    private ThreadWorker worker;
    private FixtureDisplayState display;
    private System.Windows.Forms.Timer watchdogTimer;
    /// <summary>
    /// Set by RequestRefresh, passed to each channels form in NotifyRefresh, then cleared; volatile
    /// because the worker thread and the UI both touch it.
    /// </summary>
    private static volatile  bool refreshRequested;
    /// <summary>
    /// Heartbeat: the loop sets it true each pass and each timer tick sets it false, so a tick that
    /// finds it false means no pass ran in the last 1200 ms.
    /// </summary>
    private  bool alive = true;
    public FixtureRefreshWorker(FixtureDisplayState display) {
        this.display = display;
        refreshRequested = false;
        watchdogTimer = new System.Windows.Forms.Timer();
        // On a missed heartbeat the worker is only replaced if it is null or stopping, stopped or
        // aborted; a thread merely blocked or paused is left alone.
        watchdogTimer.Tick += new System.EventHandler((object sender, System.EventArgs args) => {
            if (!alive) {
                if (worker == null || worker.GetState() == System.Threading.ThreadState.AbortRequested || worker.GetState() == System.Threading.ThreadState.Aborted || worker.GetState() == System.Threading.ThreadState.StopRequested || worker.GetState() == System.Threading.ThreadState.Stopped) {
                    AppController.LogMessage(LimeLight.LogDetail.Important, StringDecoder.DecryptString(-580134359), StringDecoder.DecryptString(-580134344));
                    StartWorker();
                }
            }
            alive = false;
            return;
        } );
        watchdogTimer.Interval = 1200;
        watchdogTimer.Start();
        // The timer starts before the first worker, so the first tick can already judge the new
        // thread.
        StartWorker();
    }
    /// <summary>
    /// Set by CheckFixtureChange and MarkFixtureChanged when the selected fixture's type changes,
    /// and consumed by NotifyRefresh, which stops channel forms.
    /// </summary>
    private static LimeLight.LLDataStructure.DataReadyFlag typeChangedFlag = new LimeLight.LLDataStructure.DataReadyFlag();
    /// <summary>
    /// Set when the same-typed selection moves to another fixture, or by MarkTypeChanged, and
    /// consumed by NotifyRefresh.
    /// </summary>
    private static LimeLight.LLDataStructure.DataReadyFlag selectionChangedFlag = new LimeLight.LLDataStructure.DataReadyFlag();
    private static LimeLight.LLDataStructure.Fixture lastFixture = null;
    private static volatile  bool fixturesDirty = false;
    /// <summary>
    /// Shared between threads; every access locks the list object itself.
    /// </summary>
    private static System.Collections.Generic.List<IToggleable> toggleables = new System.Collections.Generic.List<IToggleable>();
    /// <summary>
    /// Windows docked by DockWindow, in top-to-bottom order; RestackWindows depends on this order.
    /// </summary>
    public static System.Collections.ArrayList stackedWindows = new System.Collections.ArrayList();
    /// <summary>
    /// Starts 1 wide, so docked windows are 1 pixel wide until the bounds are assigned.
    /// </summary>
    public static System.Drawing.Rectangle dockBounds = new System.Drawing.Rectangle(0, 0, 1, 1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddRefreshListener(System.EventHandler handler) {
        refreshed += handler;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveRefreshListener(System.EventHandler handler) {
        refreshed -= handler;
    }
    /// <summary>
    /// Stops the watchdog first so it cannot restart the worker after the stop signal.
    /// </summary>
    public  void  StopWorker() {
        watchdogTimer.Stop();
        worker.SignalStop();
        AppController.LogMessage(LimeLight.LogDetail.Normal, StringDecoder.DecryptString(-580134359), StringDecoder.DecryptString(-580134426));
    }
    public  void  RestartWorker() {
        StartWorker();
    }
    /// <summary>
    /// Thread body: every ~120 ms, unless paused or told to stop, it refreshes the status of each
    /// fixture on the visible page and posts the strip form's Start to the UI thread. Any fixture
    /// on the page whose id matches the most-selected id triggers NotifyRefresh on this thread.
    /// </summary>
    public  void  WorkerLoop() {
        // The loop keeps its own worker: StartWorker replaces the field, and the stop signal goes
        // to the worker this thread runs.
        ThreadWorker current = worker;
        current.RecordThreadId();
        FixtureStripForm stripForm;
        FixtureRefreshWorker.InvokeAction startAction;
        System.InvalidOperationException invalidOperation;
        try {
            while (true) {
                alive = true;
                // The returned id is discarded.
                System.AppDomain.GetCurrentThreadId();
                System.Threading.Thread.Sleep(120);
                // Blocks while the worker is paused; a termination signal ends the loop and stops
                // the watchdog so it does not restart the thread.
                if (current.WaitWhilePaused() == ThreadWorker.WaitResult.TerminationSignaled) {
                    watchdogTimer.Stop();
                    AppController.LogMessage(LimeLight.LogDetail.Normal, StringDecoder.DecryptString(-580134359), StringDecoder.DecryptString(-580134525));
                    break;
                }
                try {
                    if (display == null || !display.Visible) {
                        // When hidden, the extra sleep makes each pass take about 240 ms.
                        System.Threading.Thread.Sleep(120);
                    }
                     else {
                        foreach (LimeLight.LLDataStructure.Fixture fixture in display.GetCurrentPageList()) {
                            if (fixture != null && fixture.disp != null) {
                                // GetMostSelectedId returns -1 when it cannot be read, so the -1
                                // test keeps a fixture with id -1 from matching.
                                if (fixture.FixtureId == GetMostSelectedId() && GetMostSelectedId() != -1) {
                                    NotifyRefresh();
                                }
                                fixture.disp.UpdateStatusDisplay();
                            }
                        }
                        display.UpdateStatusDisplays();
                    }
                }
                 catch (System.InvalidOperationException ex) {
                    AppController.Log(LimeLight.LogDetail.Fine, this, ex.Message, StringDecoder.DecryptString(-580134469));
                }
                if (FormManager.initialized) {
                    stripForm = (FixtureStripForm)FormManager.GetFormInstance(LimeLight.GUI.__FormTypes.Generics);
                    if (stripForm != null) {
                        if (!stripForm.IsDisposed) {
                            if (!stripForm.Disposing) {
                                // The disposal checks are repeated just before BeginInvoke because
                                // the form lives on the UI thread and can start closing in
                                // between.
                                startAction = new FixtureRefreshWorker.InvokeAction(stripForm.Start);
                                if (!stripForm.IsDisposed) {
                                    if (!stripForm.Disposing) {
                                        stripForm.BeginInvoke(startAction);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
         catch (System.Exception ex) {
            invalidOperation = ex as System.InvalidOperationException;
            if (invalidOperation != null) {
                if (invalidOperation.Source.Contains(StringDecoder.DecryptString(-580135063)) && invalidOperation.Message.Contains(StringDecoder.DecryptString(-580134715))) {
                    System.Threading.Thread.Sleep(300);
                }
                 else {
                    AppController.Log(LimeLight.LogDetail.Important, this, StringDecoder.DecryptString(-580134712) + ex.Message, ex.Source + StringDecoder.DecryptString(-580134662) + ex.TargetSite);
                    StartWorker();
                }
            }
        }
        // Marks the worker this thread ran, not the field, which may already hold a newer worker.
        current.MarkFinished();
    }
    /// <summary>
    /// Replaces the worker field with a new thread. The old worker is only signalled to stop when
    /// display is non-null, and priority and background are set after Start.
    /// </summary>
    private  void  StartWorker() {
        if (worker != null && display != null) {
            worker.SignalStop();
        }
        worker = new ThreadWorker(new System.Threading.ThreadStart(WorkerLoop), StringDecoder.DecryptString(-580134770));
        worker.Start();
        worker.SetPriority(System.Threading.ThreadPriority.BelowNormal);
        worker.SetBackground(true);
        AppController.LogMessage(LimeLight.LogDetail.Normal, StringDecoder.DecryptString(-580134359), StringDecoder.DecryptString(-580134756));
    }
    /// <summary>
    /// Both flags are read and cleared at the start, so changes flagged during this pass are kept
    /// for the next one. Each channels form is stopped on a type change, then configured with the
    /// selection flag and the pending refresh request; listeners are raised last.
    /// </summary>
    public void NotifyRefresh() {
        bool typeChanged = typeChangedFlag.TestAndClear();
        bool selectionChanged = selectionChangedFlag.TestAndClear();
        try {
            int timeout = 60;
            int count = 0;
            // The lock is held briefly with a 60 ms timeout: once to read the count, then once per
            // item, so adding items is not blocked for the whole pass. If the first lock times
            // out, no form is touched but the event still fires.
            if (System.Threading.Monitor.TryEnter((object)toggleables, timeout)) {
                try {
                    count = toggleables.Count;
                }
                 finally {
                    System.Threading.Monitor.Exit((object)toggleables);
                }
                for (int index = 0; index < count; index++) {
                    // A timed-out lock skips that item only; DoEvents still runs for it.
                    if (System.Threading.Monitor.TryEnter((object)toggleables, timeout)) {
                        try {
                            FixtureChannelsForm channelsForm = toggleables[index] as FixtureChannelsForm;
                            if (channelsForm != null) {
                                if (typeChanged) {
                                    channelsForm.Stop();
                                }
                                channelsForm.Configure(selectionChanged, refreshRequested);
                            }
                        }
                         finally {
                            System.Threading.Monitor.Exit((object)toggleables);
                        }
                    }
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }
         catch (System.InvalidOperationException ex) {
            if (!ex.StackTrace.Contains(StringDecoder.DecryptString(-580134722))) {
                AppController.LogWithLevel(LimeLight.LogDetail.Important, StringDecoder.DecryptString(-580134359), StringDecoder.DecryptString(-580181571), ex.Message, StringDecoder.DecryptString(-580134818));
                throw new System.InvalidOperationException(ex.Message, ex);
            }
            AppController.LogWithLevel(LimeLight.LogDetail.Normal, StringDecoder.DecryptString(-580134359), StringDecoder.DecryptString(-580181571), ex.Message, StringDecoder.DecryptString(-580134796));
        }
        refreshRequested = false;
        if (refreshed != null) {
            refreshed(this, new System.EventArgs());
        }
    }
    /// <summary>
    /// Compares the most-selected fixture with the one seen last time. A different FixtureType,
    /// including a change to or from no selection, sets the type flag; the same type on a different
    /// fixture sets the selection flag. For example, moving between two fixtures of one type sets
    /// only the selection flag.
    /// </summary>
    public static  void  CheckFixtureChange() {
        LimeLight.LLDataStructure.Fixture fixture = AppController.ActiveProject().RootGroup.mostSelFixture;
        FixtureDefinition newType = null;
        FixtureDefinition oldType = null;
        if (fixture != null) {
            newType = fixture.FixtureType;
        }
        if (lastFixture != null) {
            oldType = lastFixture.FixtureType;
        }
        if (oldType != newType) {
            lastFixture = fixture;
            typeChangedFlag.Set();
            return;
        }
        if (lastFixture != fixture) {
            lastFixture = fixture;
            selectionChangedFlag.Set();
        }
    }
    public static  void  RefreshShapeGenerator() {
        FixtureListForm2 form = (FixtureListForm2)FormManager.GetFormInstance(LimeLight.GUI.__FormTypes.ShapeGen);
        if (form != null) {
            form.Stop();
        }
    }
    /// <summary>
    /// Sets typeChangedFlag, the flag NotifyRefresh uses to stop channel forms, and only when
    /// something is selected.
    /// </summary>
    public static  void  MarkFixtureChanged() {
        LimeLight.LLDataStructure.Fixture fixture = AppController.ActiveProject().RootGroup.mostSelFixture;
        if (fixture != null) {
            typeChangedFlag.Set();
        }
    }
    /// <summary>
    /// Sets selectionChangedFlag, not the type flag, and only when something is selected.
    /// </summary>
    public static  void  MarkTypeChanged() {
        LimeLight.LLDataStructure.Fixture fixture = AppController.ActiveProject().RootGroup.mostSelFixture;
        if (fixture != null) {
            selectionChangedFlag.Set();
        }
    }
    public static  void  RefreshFixtures() {
        FixturePageForm form = (FixturePageForm)FormManager.GetFormInstance(LimeLight.GUI.__FormTypes.Fixtures);
        if (form != null) {
            form.RefreshPage();
        }
    }
    public static  void  MarkFixturesDirty() {
        fixturesDirty = true;
    }
    public static  float GetSelectedAttribValue(string attribName) {
        LimeLight.LLDataStructure.Fixture fixture = AppController.ActiveProject().RootGroup.mostSelFixture;
        // A fixture without the attribute gives 0, as no selected fixture does.
        Channel attrib = fixture != null ? fixture.GetAttrib(attribName) : null;
        if (attrib != null) {
            return attrib.GetValue();
        }
        return 0f;
    }
    /// <summary>
    /// Stacks the window directly under the last docked window, or at the top edge for the first
    /// one, with left and width taken from dockBounds. Resizes and finished animations trigger
    /// RestackWindows so the windows below follow.
    /// </summary>
    public static  void  DockWindow(CustomFrameForm window) {
        if (stackedWindows.Count > 0) {
            window.Top = ((CustomFrameForm)stackedWindows[stackedWindows.Count - 1]).Bottom;
        }
         else {
            window.Top = 0;
        }
        window.Left = dockBounds.Left;
        window.SetExpandedWidth(dockBounds.Width);
        window.SetAnimated(true);
        window.SetSmoothResizing(true);
        window.SetAnchorEdge(CustomFrameForm.AnchorEdge.Left);
        stackedWindows.Add(window);
        window.AddAnimationFinished(new System.EventHandler(RestackWindows));
        window.Resize += new System.EventHandler(RestackWindows);
    }
    /// <summary>
    /// Moves every window after the sender so each top equals the previous window's bottom; for
    /// three windows, resizing the second moves only the third.
    /// </summary>
    private static  void  RestackWindows(object sender, System.EventArgs args) {
        int index = stackedWindows.IndexOf(sender);
        index++;
        for (; index < stackedWindows.Count; index++) {
            ((CustomFrameForm)stackedWindows[index]).Top = ((CustomFrameForm)stackedWindows[index - 1]).Bottom;
        }
    }
    /// <summary>
    /// Makes a single attempt: if the lock is not obtained within 3000 ms the item is not added and
    /// the method returns.
    /// </summary>
    public static  void  EnqueueItem(IToggleable item) {
        bool pending = true;
        while (pending) {
            if (System.Threading.Monitor.TryEnter((object)toggleables, 3000)) {
                toggleables.Add(item);
                System.Threading.Monitor.Exit((object)toggleables);
                pending = false;
            }
             else {
                pending = false;
            }
        }
    }
    /// <summary>
    /// Holds the list lock while docking, and casts each item to CustomFrameForm; each call adds
    /// the windows to stackedWindows again.
    /// </summary>
    public static  void  RedockAll() {
        System.Threading.Monitor.Enter((object)toggleables);
        foreach (CustomFrameForm window in toggleables) {
            DockWindow(window);
        }
        System.Threading.Monitor.Exit((object)toggleables);
    }
    public static  void  RequestRefresh() {
        refreshRequested = true;
    }
    /// <summary>
    /// A NullReferenceException while reading the project gives -1, which WorkerLoop treats as no
    /// selection.
    /// </summary>
    public  int GetMostSelectedId() {
        try {
            return AppController.ActiveProject().RootGroup.MostSelId;
        }
         catch (System.NullReferenceException) {
            return -1;
        }
    }
    private delegate void InvokeAction();
}
/// <summary>
/// Colour picker dialog: OK wraps the picked colour in a ColoredItem and passes it to the target
/// window's SetItem; Cancel only closes.
/// </summary>
public sealed class ValueInputDialog :  CustomFrameForm {
    private System.ComponentModel.IContainer components;
    private ColorWheelPicker colorPicker;
    private ImageToggleButton cancelButton;
    private ImageToggleButton okButton;
    private MainForm3 target;
    /// <summary>
    /// The picker is set to white here, after InitializeComponent has set it to black with a zeroed
    /// HSV model.
    /// </summary>
    public ValueInputDialog() {
        InitializeComponent();
        SetResizable(false);
        colorPicker.SetColor(System.Drawing.Color.White);
    }
    /// <summary>
    /// Only this constructor sets target, which the OK handler uses.
    /// </summary>
    public ValueInputDialog(MainForm3 target) :  this() {
        this.target = target;
    }
    protected override void Dispose(bool disposing) {
        if (disposing && components != null) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    /// <summary>
    /// Lays out a 252x327 picker above two 126-pixel buttons at y 332; OK builds a ColoredItem with
    /// value -1 and the picker's colour, calls target.SetItem, then closes.
    /// </summary>
    private void InitializeComponent() {
        HsvColor hsvColor = new HsvColor();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValueInputDialog));
        colorPicker = new ColorWheelPicker();
        cancelButton = new ImageToggleButton();
        okButton = new ImageToggleButton();
        this.SuspendLayout();
        colorPicker.Location = new System.Drawing.Point(-1, 0);
        colorPicker.Name = StringDecoder.DecryptString(-580129964);
        colorPicker.SetColor(System.Drawing.Color.FromArgb(0, 0, 0));
        hsvColor.SetAlpha(255);
        hsvColor.SetAlphaFraction(1f);
        hsvColor.SetBlue(0);
        hsvColor.SetBlueFraction(0f);
        hsvColor.SetInverseRed(255);
        hsvColor.SetInverseRedFraction(1f);
        hsvColor.SetGreen(0);
        hsvColor.SetGreenFraction(0f);
        hsvColor.SetHue(0);
        hsvColor.SetHueFraction(0f);
        hsvColor.SetInverseGreen(255);
        hsvColor.SetInverseGreenFraction(1f);
        hsvColor.SetRed(0);
        hsvColor.SetRedFraction(0f);
        hsvColor.SetSaturation(0);
        hsvColor.SetSaturationFraction(0f);
        hsvColor.SetValue(0);
        hsvColor.SetValueFraction(0f);
        hsvColor.SetInverseBlue(255);
        hsvColor.SetInverseBlueFraction(1f);
        colorPicker.SetColorModel(hsvColor);
        colorPicker.SetColorScale(ColorMixerPanel.ColorMixMode.Hue);
        colorPicker.Size = new System.Drawing.Size(252, 327);
        colorPicker.TabIndex = 0;
        cancelButton.BackColor = System.Drawing.Color.Transparent;
        cancelButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 120, 19));
        cancelButton.SetFocusOnClick(true);
        cancelButton.ForeColor = System.Drawing.Color.Transparent;
        cancelButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        cancelButton.SetSourceName(string.Empty);
        cancelButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        cancelButton.Location = new System.Drawing.Point(-1, 332);
        cancelButton.Name = StringDecoder.DecryptString(-580161368);
        cancelButton.SetExternalToolTip(null);
        cancelButton.Size = new System.Drawing.Size(126, 23);
        cancelButton.TabIndex = 1;
        cancelButton.Text = StringDecoder.DecryptString(-580170837);
        cancelButton.AddClickHandler(new System.EventHandler((object sender, System.EventArgs args) => {
            Close();
            return;
        } ));
        okButton.BackColor = System.Drawing.Color.Transparent;
        okButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 120, 19));
        okButton.SetFocusOnClick(true);
        okButton.ForeColor = System.Drawing.Color.Transparent;
        okButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        okButton.SetSourceName(string.Empty);
        okButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        okButton.Location = new System.Drawing.Point(125, 332);
        okButton.Name = StringDecoder.DecryptString(-580161461);
        okButton.SetExternalToolTip(null);
        okButton.Size = new System.Drawing.Size(126, 23);
        okButton.TabIndex = 2;
        okButton.Text = StringDecoder.DecryptString(-580129946);
        okButton.AddClickHandler(new System.EventHandler((object sender, System.EventArgs args) => {
            ColoredItem item = new ColoredItem(-1d);
            item.Tint = colorPicker.GetColor();
            target.SetItem(item);
            Close();
            return;
        } ));
        this.AutoScaleDimensions = new System.Drawing.SizeF(7f, 14f);
        SetClientSize(new System.Drawing.Size(248, 356));
        this.Controls.Add(okButton);
        this.Controls.Add(cancelButton);
        this.Controls.Add(colorPicker);
        MaximizeBox = false;
        MinimizeBox = false;
        this.Name = StringDecoder.DecryptString(-580129940);
        Text = StringDecoder.DecryptString(-580129928);
        this.ResumeLayout(false);
    }
}
/// <summary>
/// Finds assemblies in the export folder and keeps an initialized instance of each public,
/// non-abstract type that implements the named plugin interface.
/// </summary>
public sealed class PluginLoader {
    public System.Collections.ArrayList plugins = new System.Collections.ArrayList();
    public PluginLoader() {
        LoadPlugins();
    }
    /// <summary>
    /// Clears the list first, so each call rebuilds it from the files. If the export folder is
    /// missing, the export path flags are applied once and the folder is checked again; a second
    /// miss throws ProcessingException.
    /// </summary>
    public  void  LoadPlugins() {
        plugins.Clear();
        System.IO.DirectoryInfo folder = new System.IO.DirectoryInfo(AppController.Paths.GetExportFolder());
        if (!folder.Exists) {
            AppController.Paths.ApplyPathFlags(AppController.Paths.PathFlags.Export);
            folder = new System.IO.DirectoryInfo(AppController.Paths.GetExportFolder());
            if (!folder.Exists) {
                throw new ProcessingException(StringDecoder.DecryptString(-580193808));
            }
        }
        System.Reflection.Assembly assembly;
        foreach (System.IO.FileInfo file in folder.GetFiles(StringDecoder.DecryptString(-580193894))) {
            assembly = System.Reflection.Assembly.LoadFrom(file.FullName);
            foreach (System.Type type in assembly.GetTypes()) {
                // The interface lookup here discards its result.
                if (type.IsPublic && !type.IsAbstract) {
                    type.GetInterface(StringDecoder.DecryptString(-580193874), true);
                }
            }
            LoadPlugin(file);
        }
    }
    /// <summary>
    /// Each matching type is created through its parameterless constructor, cast to ILLChasePlugin,
    /// initialized, and stored with the file name. A ReflectionTypeLoadException is logged and
    /// turned into ProcessingException, leaving plugins from earlier files in the list.
    /// </summary>
    private  void  LoadPlugin(System.IO.FileInfo file) {
        System.Reflection.Assembly assembly = System.Reflection.Assembly.LoadFrom(file.FullName);
        try {
            System.Type pluginInterface;
            LLPluginBase.ILLChasePlugin plugin;
            foreach (System.Type type in assembly.GetTypes()) {
                if (type.IsPublic && !type.IsAbstract) {
                    // GetInterface with ignoreCase true matches the interface name without regard
                    // to case.
                    pluginInterface = type.GetInterface(StringDecoder.DecryptString(-580193874), true);
                    if (pluginInterface != null) {
                        plugin = (LLPluginBase.ILLChasePlugin)System.Activator.CreateInstance(assembly.GetType(type.ToString()));
                        ((LLPluginBase.ILLPlugin)plugin).Initialize();
                        plugins.Add(new PluginReference(file.Name, plugin));
                    }
                }
            }
        }
         catch (System.Reflection.ReflectionTypeLoadException) {
            AppController.LogMessage(LimeLight.LogDetail.Fine, this, StringDecoder.DecryptString(-580193972));
            throw new ProcessingException(StringDecoder.DecryptString(-580194017));
        }
    }
}
/// <summary>
/// Text prompt with up to three buttons that set Yes, No or Cancelled. The result and text reach
/// the caller through the return value of the modal call, or through callbacks run as the form
/// closes.
/// </summary>
public sealed class TextInputDialog :  CustomFrameForm {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TextBox inputTextBox;
    private System.Windows.Forms.Label promptLabel;
    private System.Windows.Forms.Button firstButton;
    private System.Windows.Forms.Button secondButton;
    private System.Windows.Forms.Button thirdButton;
    private object callbackData;
    private ActionArgs result;
    private TextInputDialog.ResultCallback resultCallback;
    private TextInputDialog.ResultWithDataCallback resultWithDataCallback;
    /// <summary>
    /// Chains with empty title, prompt and text, so the third button is hidden through UnsetText.
    /// </summary>
    public TextInputDialog() :  this(string.Empty, string.Empty, string.Empty) {
    }
    /// <summary>
    /// The third button gets UnsetText, so it is hidden; the other two get their decoded labels.
    /// </summary>
    public TextInputDialog(string title, string prompt, string initialText) :  this(title, prompt, initialText, StringDecoder.DecryptString(-580183620), StringDecoder.DecryptString(-580170837), UnsetText) {
    }
    private string promptText = string.Empty;
    private string titleText = string.Empty;
    private string initialText = string.Empty;
    private string firstButtonText = string.Empty;
    private string secondButtonText = string.Empty;
    private string thirdButtonText = string.Empty;
    /// <summary>
    /// Field initializers have already run, so these assignments replace the empty defaults before
    /// ApplyTexts reads them.
    /// </summary>
    public TextInputDialog(string title, string prompt, string initialText, string firstButtonText, string secondButtonText, string thirdButtonText) {
        titleText = title;
        promptText = prompt;
        this.initialText = initialText;
        this.firstButtonText = firstButtonText;
        this.secondButtonText = secondButtonText;
        this.thirdButtonText = thirdButtonText;
        InitializeComponent();
        ApplyTexts();
        TopMost = true;
        Focus();
    }
    /// <summary>
    /// Sentinel compared by value in ApplyTexts; a button given this text is hidden.
    /// </summary>
    public static string UnsetText = StringDecoder.DecryptString(-580126440);
    protected override void Dispose(bool disposing) {
        if (disposing && components != null) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    /// <summary>
    /// Enter in the text box closes the form without setting result, so result keeps its previous
    /// value. FormClosing calls both callbacks if both are set, passing the current result and
    /// text.
    /// </summary>
    private void InitializeComponent() {
        inputTextBox = new System.Windows.Forms.TextBox();
        promptLabel = new System.Windows.Forms.Label();
        firstButton = new System.Windows.Forms.Button();
        secondButton = new System.Windows.Forms.Button();
        thirdButton = new System.Windows.Forms.Button();
        this.SuspendLayout();
        inputTextBox.Location = new System.Drawing.Point(16, 42);
        inputTextBox.Name = StringDecoder.DecryptString(-580140348);
        inputTextBox.Size = new System.Drawing.Size(415, 22);
        inputTextBox.TabIndex = 0;
        inputTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler((object sender, System.Windows.Forms.KeyPressEventArgs args) => {
            if (args.KeyChar == '\r') {
                Close();
            }
            return;
        } );
        promptLabel.AutoSize = true;
        promptLabel.Location = new System.Drawing.Point(21, 16);
        promptLabel.Name = StringDecoder.DecryptString(-580161032);
        promptLabel.Size = new System.Drawing.Size(0, 14);
        promptLabel.TabIndex = 1;
        firstButton.Location = new System.Drawing.Point(359, 82);
        firstButton.Name = StringDecoder.DecryptString(-580140331);
        firstButton.Size = new System.Drawing.Size(71, 25);
        firstButton.TabIndex = 4;
        firstButton.UseVisualStyleBackColor = true;
        firstButton.Click += new System.EventHandler((object sender, System.EventArgs args) => {
            result = ActionArgs.Yes;
            Close();
            return;
        } );
        secondButton.Location = new System.Drawing.Point(283, 82);
        secondButton.Name = StringDecoder.DecryptString(-580140313);
        secondButton.Size = new System.Drawing.Size(71, 25);
        secondButton.TabIndex = 3;
        secondButton.UseVisualStyleBackColor = true;
        secondButton.Click += new System.EventHandler(SecondButton_Click);
        thirdButton.Location = new System.Drawing.Point(208, 82);
        thirdButton.Name = StringDecoder.DecryptString(-580140311);
        thirdButton.Size = new System.Drawing.Size(71, 25);
        thirdButton.TabIndex = 2;
        thirdButton.UseVisualStyleBackColor = true;
        thirdButton.Click += new System.EventHandler((object sender, System.EventArgs args) => {
            result = ActionArgs.Cancelled;
            Close();
            return;
        } );
        this.AutoScaleDimensions = new System.Drawing.SizeF(7f, 14f);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        SetClientSize(new System.Drawing.Size(480, 166));
        ControlBox = false;
        this.Controls.Add(thirdButton);
        this.Controls.Add(secondButton);
        this.Controls.Add(firstButton);
        this.Controls.Add(promptLabel);
        this.Controls.Add(inputTextBox);
        SetBorderStyle(System.Windows.Forms.FormBorderStyle.Fixed3D);
        MaximizeBox = false;
        MinimizeBox = false;
        this.Name = StringDecoder.DecryptString(-580140293);
        ShowIcon = false;
        Text = StringDecoder.DecryptString(-580140293);
        FormClosing += new System.Windows.Forms.FormClosingEventHandler((object sender, System.Windows.Forms.FormClosingEventArgs args) => {
            if (resultCallback != null) {
                resultCallback(result, inputTextBox.Text);
            }
            if (resultWithDataCallback != null) {
                resultWithDataCallback(result, inputTextBox.Text, callbackData);
            }
            return;
        } );
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    private void SecondButton_Click(object sender, System.EventArgs args) {
        result = ActionArgs.No;
        Close();
    }
    /// <summary>
    /// Hides any button whose label equals UnsetText, then copies every stored string into the
    /// controls.
    /// </summary>
    private void ApplyTexts() {
        if (firstButtonText == UnsetText) {
            firstButton.Visible = false;
        }
        if (secondButtonText == UnsetText) {
            secondButton.Visible = false;
        }
        if (thirdButtonText == UnsetText) {
            thirdButton.Visible = false;
        }
        firstButton.Text = firstButtonText;
        secondButton.Text = secondButtonText;
        thirdButton.Text = thirdButtonText;
        inputTextBox.Text = initialText;
        promptLabel.Text = promptText;
        Text = titleText;
        Icon = ButtonPainter.GetResourceIcon(StringDecoder.DecryptString(-580140404));
    }
    public ActionArgs GetResult() {
        return result;
    }
    public string GetInputText() {
        return inputTextBox.Text;
    }
    /// <summary>
    /// Modal: returns only after the form closes, with the result and the text read after closing.
    /// </summary>
    public ActionArgs ShowInputDialog(out string text) {
        StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        ShowDialog();
        text = inputTextBox.Text;
        return result;
    }
    /// <summary>
    /// Modeless: the text is set after Show and replaces initialText; the result comes only through
    /// callback when the form closes.
    /// </summary>
    public  void  ShowWithCallback(TextInputDialog.ResultCallback callback, string text) {
        resultCallback = callback;
        SetParentForm(FormManager.GetMainWindow());
        StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        base.Show();
        inputTextBox.Text = text;
        BringToFront();
    }
    /// <summary>
    /// Centres the dialog over the main window after showing it: a main window at Left 100 and 1000
    /// wide with a 480-wide dialog gives Left = 100 + (500 - 240) = 360. data is returned unchanged
    /// to callback.
    /// </summary>
    public  void  ShowCenteredOverParent(TextInputDialog.ResultWithDataCallback callback, string text, object data) {
        resultWithDataCallback = callback;
        callbackData = data;
        base.Show();
        inputTextBox.Text = text;
        Left = FormManager.GetMainWindow().Left + (FormManager.GetMainWindow().Width / 2 - this.Width / 2);
        Top = FormManager.GetMainWindow().Top + (FormManager.GetMainWindow().Height / 2 - this.Height / 2);
        BringToFront();
    }
    public delegate void ResultCallback(ActionArgs result, string text);
    public delegate void ResultWithDataCallback(ActionArgs result, string text, object data);
}
