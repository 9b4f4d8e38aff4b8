using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Data;
using LLPluginBase;

namespace LimeLight.LLDataStructure {
    /// <summary>
    /// Holds an ordered stack of CueBinding slots and keeps three things in step: the stack, the
    /// merged states in these_states, and the optional DataTable dt, whose rows follow stack
    /// positions one to one.
    /// </summary>
    public class Cue : MeasureSetting, IStateSource, IFreshCopyable, IColourStackSource, ISlotReferencer, IDataTableManager {
        public static readonly string ClassTagStatic = StringDecoder.DecryptString(-580173439);
        /// <summary>
        /// Add notification of recently updated data
        /// </summary>
        public override event EventHandler DataReady;
        public event EventHandler StackOrderChanged;
        public event EventHandler ItemLiveStateChanged;
        public ListStateEventHandler clcListStateChanged;
        /// <summary>
        /// Holds CueBinding objects only. Elsewhere in this class every item is cast to CueBinding.
        /// </summary>
        private ArrayList stack;
        private FixtureList these_states;
        /// <summary>
        /// Set while this class changes dt itself, so dataRowManager does not apply the same change
        /// to the stack a second time.
        /// </summary>
        private bool batchDataTableEdit = false;
        private DataTable dt;
        /// <summary>
        /// Constructor to create Cue from master engine.
        /// </summary>
        /// <param name="newId">id of the new cue</param>
        public Cue(double newId) : this(newId, @"Cue " + newId) {
        }
        private bool autoUpdate = true;

        /// <summary>
        /// Constructor to create named Cue from master engine.
        /// </summary>
        /// <param name="newId">id of the new cue</param>
        /// <param name="newName">name of the new cue</param>
        public Cue(double newId, string newName) : base(newId, newName) {
            elementName = ClassTagStatic;
            stack = new ArrayList();
            these_states = new FixtureList();
            clcListStateChanged = new ListStateEventHandler(onListStateChanged);
            // Runs over an empty stack, so these_states starts initialised with zero states.
            recalcAutoDataStructures();

        }

        /// <summary>
        /// Constructor to create cue from a file
        /// </summary>
        /// <param name="node">XmlNode file to load from</param>
        /// <param name="showVersion">version number of the show that were loading from</param>
        [SuppressMessage(@"Microsoft.Performance", @"CA1806:DoNotIgnoreMethodResults",
            MessageId = @"System.Single.TryParse(System.String,System.Single@)",
            Justification = @"If the file is readable by LimeLight, these calls will not return False even if we cant parse the contents")]
        public Cue(XmlNode node, float showVersion) : base(0) {
            stack = new ArrayList();
            these_states = new FixtureList();
            clcListStateChanged = new ListStateEventHandler(onListStateChanged);
            recalcAutoDataStructures();
            LoadFromNode(node, showVersion);
        }
        #region constructors
        /// <summary>
        /// clears the allocated memory for this class.  Done in C# with a destructor
        /// </summary>
        ~Cue() {
            // Runs on the finalizer thread at an unpredictable time, and only if these_states is
            // non-null.
            these_states.Disconnect();
        }
        /// <summary>
        /// Creates a new cue reference, duplicating all internal parameters, timing, etc.
        /// </summary>
        /// <returns>The new reference to the LL Engine</returns>
        public Fixture2 CloneToNew() {
            // Both the new cue's number and the resolving of sources during the merge depend on
            // the active project.
            if (AppController.ActiveProject() == null) {
                throw new InvalidOperationException(@"Cue must be loaded by LL engine to run CloneToNew");
            }
            Cue cue = new Cue(0);
            CopyTo(cue);
            // Copies the slot sources, not the bindings, so the clone gets new CueBinding objects
            // that point at the same sources.
            cue.MergeCue(this);
            cue.SetLevel(AppController.ActiveProject().GetNextCueNumber());
            return cue;
        }
        #endregion
        /// <summary>
        /// Adds a clc, cue, or other data source to the end of the stack
        /// </summary>
        /// <param name="newItem">the new item to add to the cue</param>
        /// <returns>returns the data structure added</returns>
        /// <seealso cref="CueBinding"/>
        public CueBinding AddItem(Fixture2 newItem) {
            return AddItem(newItem, 0);
        }
        /// <summary>
        /// Adds a clc, cue, or other data source to the specified spot on the stack
        /// </summary>
        /// <param name="newItem">the new item to add to the cue</param>
        /// <param name="stackPos">position on the stack to add item</param>
        /// <returns>returns the data structure added</returns>
        public CueBinding AddItem(Fixture2 newItem, int stackPos) {
            CueBinding dsw = new CueBinding(newItem, this);
            stack.Insert(stackPos, dsw);
            dsw.DataReady += listSlotChanged;
            dsw.AddEnabledChangedHandler(checkSlotInputs);
            // Slots after the insert point have shifted down by one, so they are told their index
            // changed.
            updateFromPosition(stackPos + 1);
            trackCLCalpha(newItem);
            if (dt != null) {
                lock (dt) {
                    batchDataTableEdit = true;
                    // The new row goes at the same position as the slot. The flag keeps
                    // dataRowManager from treating it as a user edit and adding the item again.
                    dt.Rows.InsertAt(dsw.FindRow(dt), stackPos);
                    batchDataTableEdit = false;
                }
            }
            notifyNewData();
            if (StackOrderChanged != null) {
                StackOrderChanged(this, new EventArgs());
            }
            return dsw;
        }

        /// <summary>
        /// Flattens CueTracker sources from nested cues, depth first. A cue that contains itself,
        /// directly or through others, would recurse without end.
        /// </summary>
        public List<CueTracker> MemberCLCS() {
            var CLCList = new List<CueTracker>();
            foreach (CueBinding w in stack) {
                Fixture2 d = w.GetResolvedSource();
                if (d is CueTracker) {
                    CLCList.Add((CueTracker)d);
                }
                if (d is Cue) {
                    CLCList.AddRange(((Cue)d).MemberCLCS());
                }
            }
            return CLCList;
        }


        /// <summary>
        /// calls all handlers with updated data
        /// </summary>
        public override void notifyNewData() {
            base.notifyNewData();
            if (DataReady != null) {
                DataReady(this, new EventArgs());
            }
        }
        /// <summary>
        /// Sets up things like handlers for choosers when a new item is added to the stack
        /// </summary>
        /// <param name="data">new data item added</param>
        private Fixture2 subscribeToNewSlot(Fixture2 data) {
            if (data.GetElementName() == StringDecoder.DecryptString(-580230752)) {
                return new CueTracker((CueList)data, data.GetLevel());
            }
            return data;
        }

        /// <summary>
        /// The cast assumes any item with the CLC element name is a CueTracker; other types named
        /// that way would throw here.
        /// </summary>
        private void trackCLCalpha(Fixture2 data) {
            if (data.GetElementName() == StringDecoder.DecryptString(-580230752)) {
                ((CueTracker)data).AddStateListener(clcListStateChanged);
            }
        }

        /// <summary>
        /// Removes this cue's listener from every CLC slot. The stack itself is not changed.
        /// </summary>
        private void clearCLCSubs() {
            for (int i = 0; i < stack.Count; i++) {
                removeSlotSub(i);
            }
        }
        private void removeSlotSub(int i) {
            if (((CueBinding)stack[i]).GetElementName() == StringDecoder.DecryptString(-580230752)) {
                ((CueTracker)((CueBinding)stack[i]).GetResolvedSource()).
                    RemoveStateListener(clcListStateChanged);
            }
        }

        /// <summary>
        /// A CLC changed state, so the merged output and anything that shows stack order have to
        /// refresh.
        /// </summary>
        void onListStateChanged(object sender, EventArgs e) {
            if (StackOrderChanged != null) {
                StackOrderChanged(this, new EventArgs());
            }
            notifyNewData();
        }

        /// <summary>
        /// Deletes a clc, cue, or other data source out of the specified spot on the stack
        /// </summary>
        /// <param name="slot">Slot reference for deletion</param>
        public void RemoveItem(CueBinding slot) {
            int index = stack.IndexOf(slot);
            if (index >= 0) {
                RemoveItem(index);
            }
        }
        /// <summary>
        /// Deletes a clc, cue, or other data source out of the specified spot on the stack
        /// </summary>
        /// <param name="stackPos">Stack position to remove</param>
        public void RemoveItem(int stackPos) {
            RemoveItem(stackPos, true);
        }
        /// <summary>
        /// final false lets Clear remove many slots and send one notification at the end.
        /// </summary>
        private void RemoveItem(int stackPos, bool final) {
            // Runs before the removal and indexes stack directly, so an index out of range throws
            // here before the guarded RemoveAt is reached.
            removeSlotSub(stackPos);
            try {
                stack.RemoveAt(stackPos);
            } catch (ArgumentOutOfRangeException exep) {
                AppController.LogException(LogDetail.Normal, this,@"Cue Reports Warning Message", exep);
            }
            updateFromPosition(stackPos);
            if (dt != null) {
                lock (dt) {
                    batchDataTableEdit = true;
                    // Kept at the same index as the stack so the rows stay aligned with slot
                    // positions.
                    dt.Rows.RemoveAt(stackPos);
                    batchDataTableEdit = false;
                }
            }
            if (final) {
                notifyNewData();
                if (StackOrderChanged != null) {
                    StackOrderChanged(this, new EventArgs());
                }
            }
        }
        /// <summary>
        /// Deletes a clc, cue, or other data source by type.
        /// </summary>
        /// <param name="classType">Data type to remove</param>
        /// <param name="id">Data type id to remove</param>
        public void RemoveItemId(string classType, double id) {
            var tempX = 0;
            var firstIndex = -1;
            // Finds and removes one match per pass until none are left. tempX is passed by
            // reference, so the search can resume from the last position it found.
            while (Fixture2.FindByNameAndValue(ref stack, classType, id, ref tempX)) {
                if (firstIndex < 0) {
                    firstIndex = tempX;
                }
                RemoveItem(tempX);
            }
            if (DataReady != null) {
                DataReady(this, new EventArgs());
            }
            if (StackOrderChanged != null) {
                StackOrderChanged(this, new EventArgs());
            }

            // Each RemoveItem already updated indexes, so this extra pass starting at the first
            // removed position is redundant but harmless.
            if (firstIndex >= 0) {
                updateFromPosition(firstIndex);
            }
        }

        /// <summary>
        /// Clears the entire stack
        /// </summary>
        public void Clear() {
            while (stack.Count > 0) {
                RemoveItem(0, false);
            }
            notifyNewData();
            if (StackOrderChanged != null) {
                StackOrderChanged(this, new EventArgs());
            }

        }
        /// <summary>
        /// Internal method to propagate updated stack positions for changes in the stack
        /// </summary>
        /// <param name="startPos">Start position in the stack to propagate</param>
        private void updateFromPosition(int startPos) {
            for (int x = startPos; x < stack.Count; x++) {
                ((CueBinding)stack[x]).NotifyIndexChanged();
            }
        }
        /// <summary>
        /// Moves an item from one position in the stack to another
        /// </summary>
        /// <param name="fromIndex">Start index for stack movement</param>
        /// <param name="toIndex">Destination index for stack movement</param>
        public void MoveItem(int fromIndex, int toIndex) {
            CueBinding temp = (CueBinding)stack[fromIndex];
            stack.RemoveAt(fromIndex);
            stack.Insert(toIndex, temp);
            if (dt != null) {
                lock (dt) {
                    batchDataTableEdit = true;
                    // The row moves with its slot; a removed row holds no data, so the slot
                    // gets a new one.
                    dt.Rows.RemoveAt(fromIndex);
                    temp.ReleaseRow();
                    dt.Rows.InsertAt(temp.FindRow(dt), toIndex);
                    batchDataTableEdit = false;
                }
            }
            updateFromPosition(Math.Min(fromIndex, toIndex));
            notifyNewData();
            if (StackOrderChanged != null) {
                StackOrderChanged(this, new EventArgs());
            }
        }
        /// <summary>
        /// Returns the CueBinding at the requested position, calls things like LoadToChooser
        /// </summary>
        /// <param name="stackPos">Position into the stack to access</param>
        /// <returns>CueBinding at the requested position</returns>
        public CueBinding GetItem(int stackPos) {
            return (CueBinding)stack[stackPos];
        }

        public void SetItem(int stackPos, CueBinding itm) {
            stack[stackPos] = itm;
        }
        /// <summary>
        /// Merges another cue into the end of this cue
        /// </summary>
        /// <param name="addCue">Cue to add to this one</param>
        public void MergeCue(Cue addCue) {
            MergeCue(addCue, 0);
        }
        /// <summary>
        /// Merges another cue into this one at the given location
        /// </summary>
        /// <param name="addCue">Cue to add to this one</param>
        /// <param name="stackPos">Stack position to add to</param>
        public void MergeCue(Cue addCue, int stackPos) {
            int i;
            var temp = autoUpdate;
            // autoUpdate is restored after the loop even though AddItem never reads it; this
            // section restores it only on a normal exit, not if AddItem throws.
            autoUpdate = false;
            for (i = 0; i < addCue.StackSize(); i++) {
                AddItem(addCue.GetItem(i).GetResolvedSource(), i + stackPos);
            }
            autoUpdate = temp;
            notifyNewData();
            if (StackOrderChanged != null) {
                StackOrderChanged(this, new EventArgs());
            }
        }

        internal void StartAllSlots() {
            foreach(CueBinding w in stack){
                w.Play();
            }
        }
        /// <summary>
        /// Despite the name this calls PlayIfStopped, so slots that are not playing get started.
        /// </summary>
        internal void StopAllSlots() {
            foreach (CueBinding w in stack) {
                w.PlayIfStopped();
            }
        }
        internal void ResetAllSlots() {
            foreach(CueBinding w in stack){
                w.Stop();
            }
        }
        /// <summary>
        /// Returns the number of items in the stack
        /// </summary>
        /// <returns>Cue stack size (aka how many cues/clcs)</returns>
        public int StackSize() {
            return stack.Count;
        }
        /// <summary>
        /// Collects levels from every slot in stack order. includeDisables is passed through to
        /// each source, and this method does no filtering of its own.
        /// </summary>
        public override FixtureSetting[] GetAllLevels(bool includeDisables) {
            var blah = new ArrayList();
            for (var i = 0; i < stack.Count; i++) {
                var levels = ((CueBinding)stack[i]).GetResolvedSource().GetAllLevels(includeDisables);
                if (levels != null) {
                    blah.AddRange(levels);
                }
            }
            var imDoingLiterallyEverything = new FixtureSetting[blah.Count];
            var j = 0;
            foreach (var l in blah) {
                imDoingLiterallyEverything[j] = (FixtureSetting)l;
                j++;
            }
            return imDoingLiterallyEverything;
        }
        /// <summary>
        /// Returns the state at the requested index in the StateList
        /// </summary>
        /// <param name="index">Index of the state to return</param>
        /// <returns>State at index.  will return empty if requesting bogus index</returns>
        public CueEntry GetState(int index) {
            return these_states.GetItem(index);
        }
        /// <summary>
        /// Always throws, whatever is passed in.
        /// </summary>
        public CueEntry GetState(Fixture fixture, string attribute) {
            throw new LightingException("Deprecated-ish and rethink with use within execution mode");
        }
        public int StateCount {
            get {
                return these_states.GetCount();
            }
        }

        public FixtureList GetAllStates() {
            return these_states;
        }


        /// <summary>
        /// Returns a complete colour stack for each channel.
        /// </summary>
        /// <returns></returns>
        public ColourStack[] GetCompleteColourStacks() {
            var output = new ColourStack[AppController.ActiveProject().GetColourAttributeCount()];

            // Iterates over a shallow copy so a slot added or removed during the loop cannot break
            // the enumeration. Changes made by other threads can still throw, which the catch
            // below logs.
            var stackClone = (ArrayList)stack.Clone();
            try {
                foreach (CueBinding wrap in stackClone) {
                    Fixture2 dc = wrap.GetResolvedSource();
                    ColourStack[] stacks = null;
                    if(dc is IColourStackSource) {
                        stacks = ((IColourStackSource)dc).GetCompleteColourStacks();
                    } else {
                        // A source that is not an IColourStackSource is cast to IStateSource and
                        // throws InvalidCastException if it is neither.
                        var states = ((IStateSource)dc).GetAllStates();
                        stacks = states.GetColourStacks();
                    }
                    if (stacks != null) {
                        for (var i = 0; i < Math.Min(output.Length, stacks.Length); i++) {
                            if (output[i] == null) {
                                output[i] = new ColourStack(i);
                            }
                            if (stacks[i] != null) {
                                output[i].Add(stacks[i]);
                            }
                        }
                    }
                }
            } catch (InvalidOperationException exp) {
                AppController.LogException(LogDetail.Normal, this, @"There was a problem accessing collection during getCompleteColourStacks", exp);
            }

            return output;


        }

        private Fixture2 recursiveCLCGetter(Fixture2 c) {
            if (c is CueBinding) {
                return ((CueBinding)c).GetResolvedSource();
            }
            return c;
        }
        private void recalcAutoDataStructures() {
            recalcAutoDataStructures(false);
        }

        /// <summary>
        /// invert false merges slots from top to bottom and invert true from bottom to top. How
        /// these_states resolves overlapping values decides which end wins.
        /// </summary>
        private void recalcAutoDataStructures(bool invert) {
            // Notifications stay off while the list is rebuilt, so listeners never see it half
            // filled.
            these_states.SetNotify(false);
            CueBinding tempWrap;
            Fixture2 tempData;
            int i;
            var tempstatecount = 0;
            for (var x = 0; x < stack.Count; x++) {
                tempWrap = (CueBinding)stack[x];
                tempData = recursiveCLCGetter(tempWrap.GetResolvedSource());
                if (tempWrap.IsEnabled()) {
                    // Only enabled slots whose data-ready flag was set recompute, and the flag is
                    // cleared here. Disabled slots still count toward tempstatecount.
                    if (tempData.GetDataReadyFlag().TestAndClear()) {
                        tempData.UpdateOutput();
                    }

                }
                tempstatecount += ((IStateSource)tempData).StateCount;
            }
            // Sized for every slot's states, disabled ones included; Trim afterwards drops the
            // space that was not used.
            these_states.Initialize(tempstatecount);
            if(!invert) {
                for (var x = 0; x < stack.Count; x++) {
                    tempWrap = (CueBinding)stack[x];
                    tempData = recursiveCLCGetter(tempWrap.GetResolvedSource());
                    i = 0;
                    if (tempWrap.IsEnabled()) {
                        // Each enabled slot begins its own layer of slots in these_states.
                        these_states.StartNewSlots();
                        for (i = 0; i < ((IStateSource)tempData).StateCount; i++) {
                            these_states.Update(((IStateSource)tempData).GetState(i));
                        }
                    }
                }
            } else {
                for (var x = stack.Count - 1; x >= 0; x--) {
                    tempWrap = (CueBinding)stack[x];
                    tempData = recursiveCLCGetter(tempWrap.GetResolvedSource());
                    i = 0;
                    if (tempWrap.IsEnabled()) {
                        these_states.StartNewSlots();
                        for (i = 0; i < ((IStateSource)tempData).StateCount; i++) {
                            these_states.Update(((IStateSource)tempData).GetState(i));
                        }
                    }
                }
            }

            these_states.Trim();
            these_states.SetNotify(true);
        }

        public override void UpdateOutput() {
            UpdateOutput(false);
        }

        public void UpdateOutput(bool invert) {
            recalcAutoDataStructures(invert);
            //passing back a ref to your own class that might change seems a little precarious
            if (GetLevel() > 0) {
                these_states.SetColourStacks(GetCompleteColourStacks());
            }
        }
        /// <summary>
        /// Sets an slot as enabled or disabled. Disabled slots are skipped in cue playback.
        /// </summary>
        /// <param name="slot">Stack position to enable/disable</param>
        /// <param name="enabled">If true slot is enabled, if false slot is disabled</param>
        public void SetSlotEnabled(int slot, bool enabled) {
            // Out-of-range indexes at or above StackSize are ignored. A negative index throws from
            // the ArrayList indexer.
            if (slot >= stack.Count)
                return;
            CueBinding dsw = stack[slot] as CueBinding;
            if (dsw == null)
                throw new ArgumentOutOfRangeException(@"The indication of the selected object in the cue is bad");
            dsw.SetEnabled(enabled);
        }


        /// <summary>
        /// Event handler for a slot in the stack.  When method is called it is because a slot notified this cue that
        /// its enabled state has been updated.  
        /// </summary>
        /// <param name="obj">Reference to Slot</param>
        /// <param name="e">Unused event arguments</param>
        [SuppressMessage(@"Microsoft.Usage", @"CA1806:DoNotIgnoreMethodResults",
            MessageId = @"System.Int32.TryParse(System.String,System.Int32@)",
            Justification = @"I know that this should not fail as the value has already been checked")]
        private void checkSlotInputs(object obj, EventArgs e) {
            // A slot's enabled state changed, so the merged output is stale.
            notifyNewData();
            var ss = (CueBinding)obj;
            // index can be -1 when the slot is not found; the row update is then skipped, but the
            // event still carries -1.
            var index = ss.GetIndex();
            if (dt != null && index >= 0) {
                lock (dt) {
                    var dr = dt.Rows[index];
                    dr[StringDecoder.DecryptString(-580178414)] = ss.IsEnabled();
                }
            }
            if (ItemLiveStateChanged != null) {
                ItemLiveStateChanged(this, new IndexEventArgs(index));
            }
        }
        private void listSlotChanged(object sender, EventArgs e) {
            notifyNewData();
        }

        public void UpdateSlotReferences() {
            foreach (CueBinding wrap in stack) {
                wrap.RefreshFromSource();
            }
        }
        public int IndexOf(CueBinding ss) {
            return stack.IndexOf(ss);
        }
        /// <summary>
        /// Saves the CLC out to file
        /// </summary>
        /// <param name="saveFile">XmlTextWriter file to save to</param>
        /// <returns>ignore</returns>
        public int SaveToFile(XmlTextWriter saveFile) {
            WriteSettings(saveFile);
            saveFile.WriteStartElement(@"CueStack");
            for (var i = 0; i < stack.Count; i++) {
                ((CueBinding)stack[i]).WriteXml(saveFile);
            }
            saveFile.WriteEndElement();
            WriteXmlElementEnd(saveFile);
            return 0;
        }
        /// <summary>
        /// Loads the CLC back in from file
        /// </summary>
        /// <param name="node">File element to load from</param>
        /// <param name="showVersion">Show version of the show being loaded from</param>
        /// <returns>True on success</returns>
        public bool LoadFromNode(XmlNode node, float showVersion) {
            XmlNode stackNode;
            if (ReadSettings(node, showVersion)) {
                try {
                    stackNode = node[@"CueStack"];
                    foreach (XmlNode childNode in stackNode) {
                        stack.Add(new CueBinding(childNode, this));
                    }
                } catch (NullReferenceException) {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Call after LoadFromNode. It resolves each slot against the show and hooks up the same
        /// handlers that AddItem does.
        /// </summary>
        public void Populate(ShowData currentShow) {
            for (var i = 0; i < stack.Count; i++) {
                ((CueBinding)stack[i]).LoadFromProvider(currentShow);
                ((CueBinding)stack[i]).GetSourceWithoutResolve().DataReady += listSlotChanged;
                ((CueBinding)stack[i]).AddEnabledChangedHandler(checkSlotInputs);
                trackCLCalpha(((CueBinding)stack[i]).GetResolvedSource());
            }

            notifyNewData();


        }


        public bool AutoUpdate {
            get {
                return autoUpdate;
            }
            set {
                autoUpdate = value;
            }
        }

        /// <summary>
        /// Presented data class name
        /// </summary>
        public override string PresentableClassName {
            get {
                return @"Cue";
            }
        }
        /// <summary>
        /// Add this to the referenced datatable
        /// </summary>
        public DataTable GetDataTable() {
            if (dt == null) {
                dt = new DataTable(GetElementName());
                lock (dt) {
                    dt.Columns.Add(StringDecoder.DecryptString(-580178418), typeof(int));
                    dt.Columns.Add(StringDecoder.DecryptString(-580185371));
                    dt.Columns.Add(StringDecoder.DecryptString(-580185289));
                    dt.Columns.Add(StringDecoder.DecryptString(-580178414), typeof(bool));
                    dt.Columns.Add(StringDecoder.DecryptString(-580178393), typeof(bool));
                    foreach (CueBinding wrap in stack) {
                        dt.Rows.Add(wrap.FindRow(dt));
                    }
                    dt.RowChanged += dataRowManager;
                    dt.RowDeleting += dataRowManager;
                }
            }
            return dt;

        }


        /// <summary>
        /// Mirrors user edits to the table into the stack. Out-of-range positions are swallowed
        /// silently.
        /// </summary>
        private void dataRowManager(object sender, DataRowChangeEventArgs e) {
            if (batchDataTableEdit) {
                return;
            }
            switch (e.Action) {
                case DataRowAction.Add:
                    try {
                        Fixture2 dat = AppController.ActiveProject().ParseItemReference((string)e.Row[StringDecoder.DecryptString(-580185371)]);
                        int stackPos = (int)e.Row[StringDecoder.DecryptString(-580178418)];
                        // AddItem inserts another row itself under batchDataTableEdit, so the
                        // table gets a row of its own for the same slot alongside the user's new
                        // row.
                        CueBinding wrap = AddItem(dat, stackPos);
                        wrap.SetEnabled((bool)e.Row[StringDecoder.DecryptString(-580178414)]);
                    } catch (ArgumentOutOfRangeException) { }
                    return;
                case DataRowAction.Commit:
                    try {
                        var stackPos = (int)e.Row[StringDecoder.DecryptString(-580178418)];
                        var wrap = (CueBinding)stack[stackPos];
                        wrap.GetResolvedSource().SetDisplayName((string)e.Row[StringDecoder.DecryptString(-580185289)]);
                        wrap.RefreshFromSource();
                        wrap.SetEnabled((bool)e.Row[StringDecoder.DecryptString(-580178414)]);
                    } catch (ArgumentOutOfRangeException) { }
                    break;
                case DataRowAction.Delete:
                    try {
                        var stackPos = (int)e.Row[StringDecoder.DecryptString(-580178418)];
                        // Removes straight from the stack without RemoveItem, so the CLC listener
                        // stays attached and no change notifications are sent.
                        stack.RemoveAt(stackPos);
                        updateFromPosition(stackPos);
                    } catch (ArgumentOutOfRangeException) { }
                    break;
            }
        }
        /// <summary>
        /// Only drops this cue's reference to the table. The handlers stay attached to the
        /// DataTable object.
        /// </summary>
        public void StopDataTableManagement() {
            dt = null;
        }
        public event EventHandler DataTableUpdated;
        }
}
