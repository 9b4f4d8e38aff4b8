using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

using System.Collections.Generic;

using LimeLight.LLDataStructure;
using System.Data;
using Sanford.Multimedia;

namespace LimeLight.LLDataStructure
{
    /// <summary>
    /// A list of lightcues that can be selected from as a group
    /// </summary>
    public class CueList : MeasureSetting, IFreshCopyable, ISlotReferencer, IDataTableManager
    {
        /// <summary>
        /// Class tag for general cuelists clcs or csls
        /// </summary>
        public static readonly string ClassTagStatic = StringDecoder.DecryptString(-580173404);
        /// <summary>
        /// Class tag to identify manual chases with cuelists
        /// </summary>
        public static readonly string ClassTagStaticChase = StringDecoder.DecryptString(-580150134);

        // The CueList accepts control pulses and runs its current Cue list item
        PulseGen controlPulseGen;
        public Cue TrackingModeCue;
        private BoolCallback _trackStateChanged;

        /// This is the list of all CLCs being used by this cuelist - in case someone
        /// deletes some CLCs, we'll need to know where the CLCs can be found for deletion
        public List<CueTracker> MemberCLCs;

        // Indexes to the CueList 
        private List<CueBinding> _cuelist;
        private bool DataRowLock;
        private bool StateLock;
        private DataTable _cueDataTable;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="newId"></param>
        public CueList(double newId)
            : this(newId, "CueList" + newId)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="newId"></param>
        /// <param name="newName"></param>
        public CueList(double newId, string newName)
            : base(newId, newName)
        {
            elementName = ClassTagStatic;
            _cuelist = new List<CueBinding>();
            MemberCLCs = new List<CueTracker>();
            StateLock = false;
        }

        /// <summary>
        /// Create a cuelist from its XML representation
        /// </summary>
        /// <param name="node"></param>
        public CueList(XmlNode node, float showVersion)
            : base(0)
        {
            _cuelist = new List<CueBinding>();
            MemberCLCs = new List<CueTracker>();
            LoadFromNode(node, showVersion);
        }

        /// <summary>
        /// Add a new item to end of list
        /// </summary>
        /// <param name="newItem"></param>
        public void AddItem(Fixture2 newItem)
        {
            AddItem(newItem, _cuelist.Count);
        }

        /// <summary>
        /// Add a new item to a specified position
        /// </summary>
        /// <param name="newItem"></param>
        /// <param name="listPos"></param>
        public CueBinding AddItem(Fixture2 newItem, int listPos)
        {
            CueBinding importedSS = null;

            if (newItem is CueBinding)
            {
                importedSS = (CueBinding)newItem;
                // An existing binding is reduced to its source item, so the new binding wraps the
                // real item and not another binding; the old binding's settings are copied over
                // below.
                newItem = importedSS.GetResolvedSource();
            }

            //  create a new CueBinding for the item
            CueBinding newSlotSel = new CueBinding(newItem, this);
            if (importedSS != null)
            {
                newSlotSel.GetPropertyBag().SetTime(importedSS.GetPropertyBag().GetTime());
                newSlotSel.GetPropertyBag().SetSpeed(importedSS.GetPropertyBag().GetSpeed());
                newSlotSel.GetPropertyBag().SetRate(importedSS.GetPropertyBag().GetRate());
                newSlotSel.GetPropertyBag().SetOffset(importedSS.GetPropertyBag().GetOffset());
                newSlotSel.GetPropertyBag().SetDuration(importedSS.GetPropertyBag().GetDuration());
                newSlotSel.GetPropertyBag().SetWeight(importedSS.GetPropertyBag().GetWeight());
                newSlotSel.GetPropertyBag().SetStrength(importedSS.GetPropertyBag().GetStrength());
                newSlotSel.GetPropertyBag().SetAngle(importedSS.GetPropertyBag().GetAngle());
                newSlotSel.GetPropertyBag().SetSeed(importedSS.GetPropertyBag().GetSeed());
                newSlotSel.SetOffsetLabel(importedSS.GetOffsetLabel());
                newSlotSel.SetOffset(importedSS.GetOffset());
                if (importedSS.GetChildren() != null)
                {
                    // The fade level children are cloned, so edits on the new binding do not
                    // change the binding it was copied from.
                    newSlotSel.SetChildren((FadeLevelList)importedSS.GetChildren().Clone());
                }
            }


            // insert it into the cuelist array
            _cuelist.Insert(listPos, newSlotSel);

            if (TrackingMode)
            {
                // In tracking mode the tracking cue gets the same item at the same position, so
                // TrackingModeCue must already be set before TrackingMode is turned on, or this
                // throws NullReferenceException.
                TrackingModeCue.AddItem(newItem, listPos);
            }
            UpdateMemberCLCs(newItem);

            // update the position numbers of all the items after this point
            UpdateSubsequentItemPositions(listPos + 1);

            if (_cueDataTable != null)
            {
                lock (_cueDataTable)
                {
                    DataRowLock = true;
                    // Runs with DataRowLock set, so DataTableRowChanged ignores the RowChanged
                    // event this insert raises; without it the Add case would call AddItem again
                    // and insert the same item twice.
                    _cueDataTable.Rows.InsertAt(newSlotSel.FindRow(_cueDataTable), listPos);
                    DataRowLock = false;
                }
            }

            return newSlotSel;
        }

        /// <summary>
        /// Collects trackers reached through this item: the item itself if it is a CueTracker, plus
        /// every tracker a Cue reports. Adding the same tracker twice keeps both entries.
        /// </summary>
        private void UpdateMemberCLCs(Fixture2 b)
        {
            if (b is CueTracker)
            {
                MemberCLCs.Add((CueTracker)b);
            }

            if (b is Cue)
            {
                List<CueTracker> ll = ((Cue)b).MemberCLCS();
                if (ll.Count > 0)
                {
                    MemberCLCs.AddRange(ll);
                }
            }
        }

        /// <summary>
        /// Remove the item at the specified position
        /// </summary>
        /// <param name="listPos"></param>
        public void RemoveItem(int listPos)
        {
            // Must run while the item is still in _cuelist, because it looks the item up by
            // position.
            UpdateMemberCLCsForRemoval(listPos);

            _cuelist.RemoveAt(listPos);
            UpdateSubsequentItemPositions(listPos);
            RemoveTableRow(listPos);
        }

        /// <summary>
        /// Removes the table row of the item that was at the position, if a table is kept.
        /// </summary>
        private void RemoveTableRow(int listPos)
        {
            if (_cueDataTable != null)
            {
                lock (_cueDataTable)
                {
                    DataRowLock = true;
                    // Assumes the table rows are in the same order as _cuelist, so row listPos is
                    // the row of the removed item.
                    _cueDataTable.Rows.RemoveAt(listPos);
                    DataRowLock = false;
                }
            }
        }

        private void UpdateMemberCLCsForRemoval(int b)
        {
            // Reads the element name before anything is removed; callers must call this before
            // _cuelist.RemoveAt, or the wrong item, or none, is checked.
            string classtype = _cuelist[b].GetElementName();

            try
            {
                // Both the cuelist tag and the manual chase tag mark an item whose resolved source
                // is a CueTracker, so the cast is expected to succeed.
                if ((classtype == ClassTagStatic) || (classtype == ClassTagStaticChase))
                {
                    // it it was a CLC, remove it from the CLC list
                    MemberCLCs.Remove((CueTracker)_cuelist[b].GetResolvedSource());
                }

                if (classtype == LimeLight.LLDataStructure.Cue.ClassTagStatic)
                {
                    // if it's a Cue, remove it's CLC-list members
                    Cue tempCue = (_cuelist[b].GetResolvedSource() as Cue);
                    if (tempCue != null)
                    {
                        List<CueTracker> ll = tempCue.MemberCLCS();
                        if (ll.Count > 0)
                        {
                            foreach (CueTracker i in ll)
                            {
                                MemberCLCs.Remove(i);
                            }
                        }
                    }
                }
            }
            catch (ArgumentOutOfRangeException aoorx)
            {
                AppController.LogException(LogDetail.Normal, this, "UpdateMemberCLCsForRemoval() indexing problem", aoorx);
            }
        }

        /// <summary>
        /// Remove all items with this type tag and ID
        /// </summary>
        /// <param name="classType"></param>
        /// <param name="id"></param>
        public void RemoveItemId(string classType, double id)
        {
            int i = 0;
            int smallestIdx = -1;

            // if it's a CLC, remove it from the CLC list
            if ((classType == ClassTagStatic) || (classType == ClassTagStaticChase))
            {
                // Walks backwards so RemoveAt does not shift entries that have not been checked
                // yet; every tracker whose level equals id is removed, duplicates included.
                for (int k = MemberCLCs.Count - 1; k >= 0; k--)
                {
                    CueTracker ilc = MemberCLCs[k];
                    if (ilc.GetLevel() == id)
                    {
                        MemberCLCs.RemoveAt(k);
                    }
                }
            }

            // FindByNameAndValue searches this snapshot; each match is removed from both the
            // snapshot and _cuelist, so the index it returns stays valid for both.
            ArrayList ar = new ArrayList(_cuelist);
            while (Fixture2.FindByNameAndValue(ref ar, classType, id, ref i))
            {
                if (classType == LimeLight.LLDataStructure.Cue.ClassTagStatic)
                {
                    // if it's a Cue, remove it's CLC-list members
                    Cue tempCue = (_cuelist[i].GetResolvedSource() as Cue);
                    if (tempCue != null)
                    {
                        List<CueTracker> ll = tempCue.MemberCLCS();
                        if (ll.Count > 0)
                        {
                            foreach (CueTracker l in ll)
                            {
                                MemberCLCs.Remove(l);
                            }
                        }
                    }
                }
                // Only the first match is kept, so renumbering starts from the earliest point that
                // can have moved.
                if (smallestIdx < 0)
                {
                    smallestIdx = i;
                }
                _cuelist.RemoveAt(i);
                ar.RemoveAt(i);
                RemoveTableRow(i);
            }
            if (smallestIdx >= 0)
            {
                UpdateSubsequentItemPositions(smallestIdx);
            }
        }

        /// <summary>
        /// Set an item in the list to a new value
        /// </summary>
        /// <param name="idx"></param>
        /// <param name="itm"></param>
        public void SetItem(int idx, CueBinding itm)
        {
            // Replaces the binding only; MemberCLCs, positions and the data table are left
            // unchanged.
            _cuelist[idx] = itm;
        }

        /// <summary>
        /// Given a start point, update the list positions of all subsequent
        /// list items
        /// </summary>
        /// <param name="pos"></param>
        private void UpdateSubsequentItemPositions(int pos)
        {
            // update the following items to have the correct position numbers
            for (int i = pos; i < _cuelist.Count; i++)
            {
                _cuelist[i].NotifyIndexChanged();
            }
        }

        /// <summary>
        /// Retrieve a specific item from the list
        /// </summary>
        /// <param name="listPos"></param>
        /// <returns></returns>
        public CueBinding GetItem(int listPos)
        {
            if (listPos < _cuelist.Count)
            {
                return _cuelist[listPos];
            }
            return null;
        }

        /// <summary>
        /// Position 0 wraps round to the last item; a position at or past the end gives null, and
        /// so does a negative one.
        /// </summary>
        public CueBinding GetPreviousItem(int listPos)
        {
            if (listPos < _cuelist.Count)
            {
                if (listPos > 0)
                {
                    return _cuelist[listPos - 1];
                }
                else if (listPos == 0)
                {
                    // On a one item list this returns the same item that was asked about.
                    return _cuelist[_cuelist.Count - 1];
                }
            }
            return null;
        }

        /// <summary>
        /// Number of items currently in the list
        /// </summary>
        public int CueListSize
        {
            get
            {
                return _cuelist.Count;
            }
        }

        /// <summary>
        /// Clone this CueList
        /// </summary>
        /// <returns></returns>
        public CueList Clone()
        {
            // The clone starts with id 0; CloneToNew gives it a fresh cue list number from the
            // active project.
            CueList temp = new CueList(0);

            //copy the base attribs
            base.CopyTo(temp);

            // copy the individual list items
            for (int i = 0; i < CueListSize; i++)
            {
                // AddItem receives each binding, so the clone gets new bindings to the same
                // sources with all settings copied, not shared bindings.
                temp.AddItem(GetItem(i));
            }
            return temp;
        }

        public Fixture2 CloneToNew()
        {
            // The new number comes from the active project, so cloning with no open project is
            // refused.
            if (AppController.ActiveProject() == null)
            {
                throw new InvalidOperationException(
                    "Can't clone a member without a ShowPatch");
            }
            CueList tempCL = Clone();
            tempCL.SetLevel(AppController.ActiveProject().GetNextCueListNumber());
            return tempCL;
        }

        public Cue GetAsCue(double id)
        {
            Cue tempCue = new Cue(id, base.GetDisplayName() + "_AsCue");
            foreach (CueBinding ss in _cuelist)
            {
                tempCue.AddItem(ss);
            }
            return tempCue;
        }

        public void UpdateSlotReferences()
        {
            foreach (CueBinding ss in _cuelist)
            {
                ss.RefreshFromSource();
            }
        }

        public int IndexOf(CueBinding ss)
        {
            return _cuelist.IndexOf(ss);
        }

        #region Save/Load
        /// <summary>
        /// Save the cuelist to the show file
        /// </summary>
        ///
        public int SaveToFile(XmlTextWriter saveFile)
        {
            // Write out a header for this Light Cue
            WriteSettings(saveFile);

            // Tracking mode is stored as an attribute of the list element; LoadFromNode reads the
            // same "Tracking" name back.
            saveFile.WriteAttributeString("Tracking", StateLock.ToString());
            saveFile.WriteStartElement("CueItems");

            // save the list of light cues
            for (int i = 0; i < _cuelist.Count; i++)
            {
                _cuelist[i].WriteXml(saveFile);
            }

            // Close the XML attribute node that we left open
            saveFile.WriteEndElement();

            // Write out an XML footer for this light cue
            WriteXmlElementEnd(saveFile);

            return 0;
        } // SaveToFile

        /// <summary>
        /// Load information from an XML node
        /// </summary>
        public bool LoadFromNode(XmlNode node, float showVersion)
        {
            // A missing "CueItems" element makes the loop throw NullReferenceException, which is
            // caught and turned into a false return.
            if (ReadSettings(node, showVersion))
            {
                try
                {
                    //Load Odd element attribs
                    XmlNode xn = node.Attributes.GetNamedItem("Tracking");
                    if ((xn != null) && Boolean.TryParse(xn.InnerText, out bool bVal))
                    {
                        // Setting the property, not the field, also raises TrackStateChanged
                        // during loading.
                        TrackingMode = bVal;
                    }

                    // Load cuelist items
                    XmlElement listNode = (XmlElement)node["CueItems"];

                    // Now go through the nodes with the individual
                    // light channel listings
                    foreach (XmlNode listCombinationNode in listNode.ChildNodes)
                    {
                        CueBinding newListSelect = new CueBinding(listCombinationNode, this);
                        _cuelist.Add(newListSelect);

                    }
                    return true;
                }
                catch (NullReferenceException)
                {
                    return false;
                }
            }
            return false;
        } // LoadFromNode

        // Sometimes we need to make sure that a given show has everything
        // referenced from other shows - pulled in and set to what's located in the show
        public void Populate(ShowData currentShow)
        {
            for (int i = 0; i < _cuelist.Count; i++)
            {
                if (!_cuelist[i].LoadFromProvider(currentShow))
                {
                    // The index is stepped back after a removal so the item that moves into this
                    // slot is checked too; items whose source cannot be found in the show are
                    // dropped.
                    _cuelist.RemoveAt(i--);
                }
            }
            // Rebuilds MemberCLCs from the items that are left, because loading from XML does not
            // fill it.
            foreach (CueBinding ss in _cuelist)
            {
                UpdateMemberCLCs(ss.GetResolvedSource());
            }
        }
        #endregion

        #region Properties

        /// A string that will be used to describe this to a user
        public override string PresentableClassName
        {
            get
            {
                return "Cue List";
            }
        }

        /// Gets/Sets the PulseGen that is relayed to any items in a cuelist
        public PulseGen ControlPulseGen
        {
            get
            {
                return controlPulseGen;
            }
            set
            {
                controlPulseGen = value;
            }
        }

        /// Adds the string '_TK' to be displayed alongside the DisplayName to indicate that the TK flag 
        /// is turned on
        public override string DisplayName
        {
          get
          {
            if (TrackingMode)
            {
              return base.DisplayName + "_TK";
            }

            return base.DisplayName;
          }
        }

        public void IsManualChase(bool isManChase)
        {
            if (isManChase)
                elementName = ClassTagStaticChase;
            else
                elementName = ClassTagStatic;
        }


        /// <summary>
        /// Gets/Sets the TrackingMode
        /// </summary>
        public bool TrackingMode
        {
            get
            {
                return StateLock;
            }
            set
            {
                // The handler copy is read after StateLock is set, so subscribers always see the
                // new value.
                StateLock = value;
                if (_trackStateChanged != null)
                    _trackStateChanged(StateLock);
            }
        }

        public event BoolCallback TrackStateChanged
        {
            add
            {
                _trackStateChanged += value;
            }
            remove
            {
                _trackStateChanged -= value;
            }
        }
        #endregion

        #region DataTable
        public DataTable GetDataTable()
        {
            if (_cueDataTable == null)
            {
                // The table is built once and cached; further calls return the same table until
                // StopDataTableManagement clears it.
                _cueDataTable = new DataTable(GetElementName());
                lock (_cueDataTable)
                {
                    _cueDataTable.Columns.Add(StringDecoder.DecryptString(-580178418), typeof(int));
                    _cueDataTable.Columns.Add(StringDecoder.DecryptString(-580185371));
                    _cueDataTable.Columns.Add(StringDecoder.DecryptString(-580253766));
                    _cueDataTable.Columns.Add(StringDecoder.DecryptString(-580185289));
                    _cueDataTable.Columns.Add(StringDecoder.DecryptString(-580178636), typeof(long));
                    _cueDataTable.Columns.Add(StringDecoder.DecryptString(-580178789), typeof(long));
                    _cueDataTable.Columns.Add(StringDecoder.DecryptString(-580178868), typeof(long));
                    _cueDataTable.Columns.Add(StringDecoder.DecryptString(-580185396));
                    _cueDataTable.Columns.Add(StringDecoder.DecryptString(-580185392), typeof(long));

                    foreach (CueBinding ss in _cuelist)
                    {
                        _cueDataTable.Rows.Add(ss.FindRow(_cueDataTable));
                    }
                    _cueDataTable.RowChanged += new DataRowChangeEventHandler(DataTableRowChanged);
                    // RowDeleting goes to the same handler, which tells the cases apart by
                    // e.Action.
                    _cueDataTable.RowDeleting += new DataRowChangeEventHandler(DataTableRowChanged);
                }
            }
            return _cueDataTable;
        }

        private void DataTableRowChanged(object sender, DataRowChangeEventArgs e)
        {
            // Edits made by this class set DataRowLock around their table changes; only edits from
            // outside, such as a bound grid, are written back into _cuelist here.
            if (!DataRowLock)
            {
                switch (e.Action)
                {
                    case DataRowAction.Add:
                        try
                        {
                            // The "Type" column holds an item reference string that the active
                            // project resolves into a member; a row whose ListPos is past the end
                            // makes AddItem throw ArgumentOutOfRangeException, which is swallowed
                            // so the row stays in the table with no list item.
                            Fixture2 newMember = AppController.ActiveProject().ParseItemReference((String)e.Row[StringDecoder.DecryptString(-580185371)]);
                            int newOffset = (int)e.Row[StringDecoder.DecryptString(-580178418)];
                            // The table is detached while AddItem runs, so AddItem does not insert
                            // a second row for the row that was added from outside.
                            DataTable managedTable = _cueDataTable;
                            _cueDataTable = null;
                            CueBinding newSelector;
                            try
                            {
                                newSelector = AddItem(newMember, newOffset);
                            }
                            finally
                            {
                                _cueDataTable = managedTable;
                            }

                            // Column names and setters do not match one to one: Speed goes to the
                            // second long, CFadePercent to the first, Enabled to the third,
                            // GroupType to the offset label and ComboType to the offset.
                            newSelector.SetSecondLong((long)e.Row[StringDecoder.DecryptString(-580178636)]);
                            newSelector.SetFirstLong((long)e.Row[StringDecoder.DecryptString(-580178789)]);
                            newSelector.SetThirdLong((long)e.Row[StringDecoder.DecryptString(-580178868)]);
                            newSelector.SetOffsetLabel((string)e.Row[StringDecoder.DecryptString(-580185396)]);
                            newSelector.SetOffset((long)e.Row[StringDecoder.DecryptString(-580185392)]);
                        }
                        catch (ArgumentOutOfRangeException) { }
                        break;

                    case DataRowAction.Change:
                        try
                        {
                            int offset = (int)e.Row[StringDecoder.DecryptString(-580178418)];
                            // ListPos is taken as the index into _cuelist, so the table rows and
                            // the list must stay in the same order for edits to reach the right
                            // binding.
                            CueBinding theSelector = _cuelist[offset];
                            // isSuspended is set only while the custom name changes, so the
                            // binding can hold back its own reaction to the rename until it is
                            // cleared again.
                            theSelector.isSuspended = true;
                            // The FadeType column carries the item's custom name, not a fade type.
                            theSelector.SetCustomName((string)e.Row[StringDecoder.DecryptString(-580185289)]);
                            theSelector.isSuspended = false;
                        }
                        catch (ArgumentOutOfRangeException aoorx)
                        {
                            AppController.TryLog(this, "Change of unidentified table", aoorx.Message);
                        }
                        break;
                    case DataRowAction.Commit:
                        try
                        {
                            // first select the member in question
                            int offset = (int)e.Row[StringDecoder.DecryptString(-580178418)];
                            CueBinding theSelector = _cuelist[offset];

                            // then make the change
                            theSelector.SetCustomName((string)e.Row[StringDecoder.DecryptString(-580185289)]);
                            // The custom name is set before RefreshFromSource, and the speed,
                            // crossfade, enabled and offset values after it, so those row values
                            // are applied last and are the ones left on the binding.
                            theSelector.RefreshFromSource();
                            theSelector.SetSecondLong((long)e.Row[StringDecoder.DecryptString(-580178636)]);
                            theSelector.SetFirstLong((long)e.Row[StringDecoder.DecryptString(-580178789)]);
                            theSelector.SetThirdLong((long)e.Row[StringDecoder.DecryptString(-580178868)]);
                            theSelector.SetOffsetLabel((string)e.Row[StringDecoder.DecryptString(-580185396)]);
                            theSelector.SetOffset((long)e.Row[StringDecoder.DecryptString(-580185392)]);
                        }
                        catch (ArgumentOutOfRangeException) { }
                        break;
                    case DataRowAction.Delete:
                        try
                        {
                            // This runs in RowDeleting, before the row is gone, so its ListPos can
                            // still be read; the entry is then removed from MemberCLCs before the
                            // list item is taken out.
                            int offset = (int)e.Row[StringDecoder.DecryptString(-580178418)];
                            UpdateMemberCLCsForRemoval(offset);
                            _cuelist.RemoveAt(offset);
                            UpdateSubsequentItemPositions(offset);
                        }
                        catch (ArgumentOutOfRangeException) { }
                        break;
                    default:
                        break;
                }
            }
        }

        public void StopDataTableManagement()
        {
            // Only drops the reference; the old table still holds its handlers, so edits made to
            // it later still reach this list.
            _cueDataTable = null;
        }

        private EventHandler _dataTableUpdated;
        public event EventHandler DataTableUpdated
        {
            add
            {
                _dataTableUpdated += value;
            }
            remove
            {
                _dataTableUpdated -= value;
            }
        }

        #endregion
    } // CueList

    public class DataReadyFlag
    {
        private bool _isReady = false;

        public DataReadyFlag()
        {
            Clear();
        }

        public DataReadyFlag(bool startsSet)
        {
            if (startsSet)
                Set();
            else
                Clear();
        }

        /// <summary>
        /// Reads and clears the flag under one lock, so when two threads test at once only one of
        /// them sees true.
        /// </summary>
        public bool TestAndClear()
        {
            bool result;

            lock (this)
            {
                if (_isReady)
                {
                    _isReady = false;
                    return true;
                }
                result = false;
            }
            return result;
        }

        public void Set()
        {
            lock (this)
            {
                _isReady = true;
            }
        }

        public void Clear()
        {
            lock (this)
            {
                _isReady = false;
            }
        }
    }
}
