using System;
using System.Collections;
using System.Xml;

namespace LimeLight.LLDataStructure
{
	/// <summary>
	/// Used to keep track of static state in the shows.
	/// </summary>
	public class StaticState : MeasureSetting, System.Collections.IEnumerable, ILevelSource, IStateSource
    {
        public const String ClassTagStatic = "SState";

        public override event EventHandler DataReady;
        public event EventHandler Cleared;
        public event EventHandler LevelsChanged;
        public event EventHandler StateMerged;

        // List representing those attribute levels stored within this stored static state.
        // Each item stored in the list is an attribute level, a specific
        // instance of an attribute's value.
        private System.Collections.Generic.List<CueEntry> levels;

        // List of the attribute maps that apply to this static state
        private System.Collections.Generic.List<FixtureGroup2> attribMaps;

        // List of the layered states time spans
        private ArrayList customTimeSpans;

        // Current fixture state of this static state
        private FixtureList fixtureState;

        //Saving information for static state:
        private int mirroredFixtInt = -1;
        private int mirroredGInt = -1;
        /// <summary>
        /// The mirroring rules form a fixed 100-slot array filled from the front. The first null
        /// slot ends the list in every loop that reads it.
        /// </summary>
        private ChannelSetting[] autoLEDFixts = new ChannelSetting[100];

        // Flag used to determine if the DataReady event is fired automatically or not
        private bool autoUpdate = true;
        /// <summary>
        /// The master scales only Scroller channels in UpdateOutput. A value of 1 skips the cloning
        /// path entirely.
        /// </summary>
        private float stateMaster = 1;

        // Group and fixture used for mirroring
        private fixtureGroup mirroredGroup;
        private Fixture mirroredFixture;

        public StaticState(double newId) : this(newId, "State " + newId) { }

        public StaticState(double newId, string newName)
            : base(newId, newName)
        {
            InitClass();
        }

        public StaticState(System.Xml.XmlNode node, float showVersion)
            : base(0)
        {
            InitClass();
            LoadFromNode(node, showVersion);
        }

        private void InitClass()
        {
            // elementName is set before levels and buffers exist, because the XML constructor
            // reads them straight afterwards.
            this.elementName = StringDecoder.DecryptString(-580130210);

            this.levels = new System.Collections.Generic.List<CueEntry>();
            this.attribMaps = new System.Collections.Generic.List<FixtureGroup2>();
            this.customTimeSpans = new ArrayList();

            this.fixtureState = new FixtureList();
        }

        /// <summary>
        /// Adds a fixture/attribute pair to the current static state.
        /// </summary>
        /// <param name="fixture">Fixture to add to the static state.</param>
        /// <param name="attribute">Attribute to add to the static state.</param>
        /// <param name="level">Level to set the attribute to.</param>
        public FixtureSetting AddLevel(Fixture fixture, string attribute, Span level)
        {
            return AddLevel(fixture, attribute, level, 1);
        }

        #region Mirroring

        /// <summary>
        /// Mirrored Fixture to apply the rules to all fixtures in
        /// mirrored group.
        /// </summary>
        public Fixture mirroredFixt
        {
            get { return this.mirroredFixture; }
            set
            {
                this.mirroredFixture = value;
                UpdateMirrorings();
            }
        }

        public fixtureGroup GroupMirrored
        {
            get { return this.mirroredGroup; }
            set
            {
                if (this.mirroredGroup != null)
                    this.mirroredGroup.MembersChanged -= new System.EventHandler(MirrorGroupMemberChanged);

                this.mirroredGroup = value;
                // Assigning null here would throw, because the subscription runs unconditionally.
                this.mirroredGroup.MembersChanged += new System.EventHandler(MirrorGroupMemberChanged);
                UpdateMirrorings();
            }
        }

        /// <summary>
        /// Update the mirroring rules and apply them to all
        /// the fixtures in mirrored group based on the mirrored
        /// fixture rules.
        /// </summary>
        private void UpdateMirrorings()
        {
            //Set Mirrored rules for Auto LED fixture
            if (this.mirroredGroup != null && this.mirroredFixture != null)
            {
                //populate attribute rules based on the mirrored fixture
                foreach (FixtureSetting loopAttribLev in this.levels)
                {
                    // The mirrored fixture's levels become rules by attribute name.
                    if (loopAttribLev.FixtureId == this.mirroredFixture.FixtureId)
                        this.UpdateAttribRules(loopAttribLev.AttribName, loopAttribLev.GetFixture(), loopAttribLev.scale);
                }

                ClearMirroring();
            }
        }

        /// <summary>
        /// Clear mirroring levels in levels that is a direct attribute
        /// of mirroring group fixtures.
        /// </summary>
        private void ClearMirroring()
        {
            ArrayList loopDelete = new ArrayList();

            // Locked levels are the ones produced by mirroring. All of them are dropped and
            // rebuilt so that removed group members lose theirs.
            foreach (FixtureSetting loopAttribLev in this.levels)
            {
                if (loopAttribLev.IsLocked == true)
                    // delete if it's direct mirroring attribute level
                    loopDelete.Add(loopAttribLev);
            }

            // Deleting is done in a second pass because removing from levels inside its own
            // foreach would throw.
            foreach (FixtureSetting loopRemove in loopDelete)
                this.levels.Remove(loopRemove);


            //set new mirroring rule
            FixtureSetting newMirroratrribLev;
            foreach (ChannelSetting loopMirroredFixtAttrib in this.autoLEDFixts)
            {
                if (loopMirroredFixtAttrib == null)
                    break;

                foreach (FixtureItem loopGroupMember in this.mirroredGroup)
                {
                    newMirroratrribLev = new FixtureSetting(
                        loopGroupMember.Fixture,
                        loopMirroredFixtAttrib.name,
                        loopMirroredFixtAttrib.position,
                        loopMirroredFixtAttrib.fadeTime,
                        true);

                    // The public AddLevel runs scroller updates and fires the change events for
                    // every group member and rule.
                    AddLevel(newMirroratrribLev);
                }
            }
        }

        private void MirrorGroupMemberChanged(object sender, System.EventArgs e)
        {
            ClearMirroring();
        }
        #endregion
        private void UpdateAttribRules(string attrib, Span level, float alpha)
        {
            bool found = false;
            int i = 0;

            // serch the mirroring attrib if it already was defined
            for (; i < this.autoLEDFixts.Length; i++)
            {
                // The first empty slot ends the search, and i is left pointing at it, ready for an
                // append.
                if (this.autoLEDFixts[i] == null)
                    break;

                // An attribute name already present overwrites that rule, so the array holds one
                // rule per name.
                if (this.autoLEDFixts[i].name == attrib)
                {
                    //update mirroring 
                    this.autoLEDFixts[i].position = level;
                    this.autoLEDFixts[i].fadeTime = alpha;
                    found = true;
                    break;
                }
            }

            // When all 100 slots are full, i equals the array length and this store throws
            // IndexOutOfRangeException.
            if (!found)
            {
                // create new mirroring attrib and add it at the end.
                this.autoLEDFixts[i] = new ChannelSetting();
                this.autoLEDFixts[i].fadeTime = alpha;
                this.autoLEDFixts[i].position = level;
                this.autoLEDFixts[i].name = attrib;
            }
        }

        /// <summary>
        /// Force the static state to refresh Layering behaviours.
        /// </summary>
        public void MarkAttrMaps()
        {
            Channel attr;
            double attrID;
            FixtureGroup2 layerMap;

            foreach (FixtureSetting loopLevel in this.levels)
            {
                attr = AppController.ActiveProject().GetChannelAttribute(loopLevel.GetIndex());
                // Only prefixed attributes take part in layering. Their numeric prefix selects the
                // scene whose map is marked persisted.
                if (attr != null && attr.IsPrefixed())
                {
                    attrID = Channel.ParseNumericPrefix(loopLevel.AttribName);
                    layerMap = AppController.ActiveProject().GetScene(attrID);
                    if (layerMap != null)
                        layerMap.IsPersisted = true;// Mark this attribute to use attribute layerd mapping
                }
            }
        }

        /// <summary>
        /// Adds a fixture/attribute pair to the current static state.
        /// </summary>
        /// <param name="fixture">Fixture to add to the static state.</param>
        /// <param name="attribute">Attribute to add to the static state.</param>
        /// <param name="level">Level to set the attribute to.</param>
        /// <param name="Apha">Alpha value to apply to level change before merge.</param>
        public FixtureSetting AddLevel(Fixture fixture, string attribute, Span level, float Apha)
        {
            FixtureSetting newLevel;

            // Create and add the attribute/value relationship to the array
            newLevel = new FixtureSetting(fixture, attribute, level, Apha);
            AddLevel(newLevel);

            return newLevel;
        }

        /// <summary>
        /// Adds an attribute level to the current static state.
        /// </summary>
        /// <param name="newAttrLev">Attribute level to add to the static state.</param>
        public void AddLevel(FixtureSetting newAttrLev) { AddLevel(newAttrLev, true); }
        private void AddLevel(FixtureSetting newAttrLev, bool UpdateAttribRule)
        {
            int index = 0;

            // Update mirroring rule for LED attribute
            if (this.mirroredFixture != null && newAttrLev.FixtureId == this.mirroredFixture.FixtureId)
                UpdateAttribRules(newAttrLev.AttribName, newAttrLev.GetFixture(), newAttrLev.scale);

            // Remove redundant fixture/attribute pairs
            System.Threading.Monitor.Enter(this.levels);
            try
            {
                // On a miss the index is the sorted insertion point. On a hit the existing level
                // for the pair is replaced, keeping one entry per pair.
                if (!SearchLevelIndex(newAttrLev.FixtureId, newAttrLev.AttribName, ref index))
                    this.levels.Insert(index, newAttrLev);
                else
                    this.levels[index] = newAttrLev;
            }
            finally
            {
                System.Threading.Monitor.Exit(this.levels);
            }

            //now generate output for all the channels of ScrollWheel or Channels with DMXOffSet
            if (UpdateAttribRule && newAttrLev.GetFixture().Start != -2)
            {
                UpdateChannelScrollers(newAttrLev);

                if (this.LevelsChanged != null)
                    this.LevelsChanged(this, new EventArgs());
            }

            // Update embedded output value
            notifyNewData();
        }

        private void UpdateChannelScrollers(FixtureSetting attribLev)
        {
            Channel attr = AppController.ActiveProject().GetChannelAttribute(attribLev.GetIndex());
            if (attr == null)
                return;

            ArrayList scrollerAttribs = null;

            // Collect the attributes sharing the channel of this attribute
            if (attr.Index < 0)
                scrollerAttribs = new ArrayList();
            else
                scrollerAttribs = attr.GetTarget().GetAllAttribsFromChannel(attr.Index);

            attr.GetTarget().AddOppositeMixAttribs(attr, scrollerAttribs);

            // now auto-setup the channels for scrollwheel offsets
            foreach (Channel channel in scrollerAttribs)
            {
                // skip the direct source of this attribute (Avoid duplicates)
                if (channel == attr)
                    continue;

                // Create a copy of the current attribute level but with a new attribute
                this.AddLevel(
                    new FixtureSetting(channel.GetTarget(), channel.GetTitle(), new Span(-2)), false);
            }
        }
        
        /// <summary>
        /// Removes the specified static state level from this instance.
        /// </summary>
        /// <param name="index">Index of the static state level to remove.</param>
        public void RemoveLevel(int index)
        {
            this.levels.RemoveAt(index);
            notifyNewData();
            if (this.LevelsChanged != null)
                this.LevelsChanged(this, new EventArgs());
        }

        /// <summary>
        /// Removes the specified fixture/attribute level from the current static state.
        /// </summary>
        /// <param name="fixture">Fixture portion of the pair to remove.</param>
        /// <param name="attribute">Attribute portion of the pair to remove.</param>
        public bool RemoveLevel(Fixture fixture, string attribute)
        {
            int index = 0;

            // Search out the attribute pair
            // Attributes should be stored in an ordered list so we can exploit binary search logic
            if (SearchLevelIndex(fixture.FixtureId, attribute, ref index))
            {
                FixtureSetting temp = (FixtureSetting)this.levels[index];
                int AttrChannel = AppController.ActiveProject().GetChannelAttribute(temp.GetIndex()).Index;
                // An attribute on a shared channel removes every level of this fixture on that
                // channel, so its scroller placeholders go with it.
                if (AttrChannel < 0)
                {
                    // Deletes the pair associated with the current fixture and attribute.
                    RemoveLevel(index);
                    return true;
                }
                else
                    return RemoveLevel(fixture, AttrChannel);
            }

            // Did not find an the attribute pair
            return false;
        }

        public bool RemoveLevel(Fixture fixture, int channel)
        {
            bool found = false;
            for (int i = 0; i < this.levels.Count; i++)
            {
                FixtureSetting loopLevel = (FixtureSetting)this.levels[i];
                // Fixtures are compared by reference, not by id.
                if (loopLevel.Fixture == fixture && AppController.ActiveProject().GetChannelAttribute(loopLevel.GetIndex()).Index == channel)
                {
                    this.levels.RemoveAt(i);
                    // Steps back so the element shifted into slot i is still checked.
                    i--;
                    found = true;
                }
            }

            notifyNewData();
            if (this.LevelsChanged != null)
                this.LevelsChanged(this, new EventArgs());

            return found;
        }

        public bool RemoveLevel(FixtureSetting toRemove)
        {
            bool ret = true;
            try { this.levels.Remove(toRemove); }
            catch
            {
                AppController.LogMessage(LogDetail.Important, this, "Error running StaticState.RemoveLevel(AttrLev toRemove)");
                ret = false;
            }
     
            notifyNewData();
            if (this.LevelsChanged != null)
                this.LevelsChanged(this, new EventArgs());

            return ret;
        }

        /// <summary>
        /// Combines the current static state with a different static state by adding
        /// the levels of the specified state to this one.
        /// </summary>
        /// <param name="addState">Static state to add to the current level.</param>
        public void MergeStaticState(StaticState addState)
        {
            // Levels are added without updating scrollers or raising LevelsChanged for each one.
            for (int i = 0; i < addState.LevelCount; i++)
                this.AddLevel(addState.GetLevel(i), false);

            if (LevelsChanged != null)
                LevelsChanged(this, new EventArgs());

            if (this.StateMerged != null)
                this.StateMerged(this, new EventArgs());
        }

        /// <summary>
        /// Gets the fixture/attribute pair at the specified index.
        /// </summary>
        /// <param name="index">Index of the attribute level to retrieve.</param>
        /// <returns>Attribute level at the specified index.</returns>
        public FixtureSetting GetLevel(int index)
        {
            return (FixtureSetting)this.levels[index];
        }

        /// <summary>
        /// Gets the fixture/attribute pair given a fixture and attribute.
        /// This function will run a binary search on the IDs and Attributes of
        /// all fixture/attribute pairs to find the pair that matches the specified fixture
        /// and attribute.
        /// </summary>
        /// <param name="fixture">Fixture portion of specified fixture/attribute pair.</param>
        /// <param name="attribute">Attribute portion of specified fixture/attribute pair.</param>
        /// <returns>Fixture/Attribute pair matching the fixture and attribute parameters if one is
        /// found, otherwise null reference is returned.</returns>
        public FixtureSetting GetLevel(Fixture fixture, string attribute)
        {
            int index = 0;
            if (!SearchLevelIndex(fixture.FixtureId, attribute, ref index))
                return null;

            return (FixtureSetting)this.levels[index];
        }

        /// <summary>
        /// Gets the number of fixture/attribute pairs contained in the current static state.
        /// </summary>
        public int LevelCount
        {
            get { return this.levels.Count; }
        }

        public override FixtureSetting[] GetAllLevels(bool includeDisables)
        {
            ArrayList NewList = new ArrayList();
            int disableDuplicateCount = 0;

            // Count manually and repopulate
            for (int i = 0; i < this.levels.Count; i++)
            {
                FixtureSetting level = (FixtureSetting)this.levels[i];

                // Placeholder levels with start -2 are counted out so the result holds only real
                // levels.
                if (!includeDisables && level.GetFixture().Start == -2)
                    disableDuplicateCount++;
                else
                    NewList.Add(level);
            }

            // The size is recounted from the total minus the skipped entries, which equals
            // NewList.Count.
            FixtureSetting[] ret = new FixtureSetting[this.levels.Count - disableDuplicateCount];
            int index = 0;
            foreach (FixtureSetting list_level in NewList)
                ret[index++] = list_level;

            return ret;
        }

        /// <summary>
        /// Removes all fixture/attribute pairs from this instance.
        /// </summary>
        public void Clear()
        {
            this.levels.Clear();
            // The mirroring rules and the mirrored fixture and group are kept, so mirroring can
            // rebuild levels later.
            this.attribMaps.Clear();
            notifyNewData();
            if (this.Cleared != null)
                this.Cleared(this, new EventArgs());
            if (this.LevelsChanged != null)
                this.LevelsChanged(this, new EventArgs());
        }

        #region Output information

        /// <summary>
        /// This function is only available for sequence use, and should only be called in the output
        /// update thread.
        /// </summary>
        public CueEntry GetState(int index)
        {
            CueEntry ret;

            FixtureList FState;
            // The buffer reference is captured in one step, so Exit releases the same object even
            // if fixtureState is reassigned in between.
            System.Threading.Monitor.Enter(FState = this.fixtureState);
            try
            {
                ret = this.fixtureState.GetItem(index);
            }
            finally
            {
                System.Threading.Monitor.Exit(FState);
            }
            
            return ret;
        }

        /// <summary>
        /// Returns the reference to the currently cached state of the specified fixture/attribute.  If
        /// either the fixture or attribute isn't found in the current static state, the empty state is
        /// returned.
        /// </summary>
        /// <param name="fixture">Fixture portion of fixture/attribute pair to search for</param>
        /// <param name="attribute">Attribute portion of fixture/attribute pair to search for</param>
        /// <returns>Reference to cached state residing in the output value chain.</returns>
        public CueEntry GetState(Fixture fixture, string attribute)
        {
            int index = 0;
            if (!SearchLevelIndex(fixture.FixtureId, attribute, ref index))
                return CueEntry.Empty;

            // This returns the level's cached render, not the entry in the output buffer.
            return ((FixtureSetting)this.levels[index]).GetCachedRender();
        }

        /// <summary>
        /// This function is only available for sequence use, and should only be called in the output
        /// update thread.
        /// </summary>
        public int StateCount
        {
            get { return this.fixtureState.GetCount(); }
        }

        /// <summary>
        /// This returns the live buffer. Callers reading it should hold its monitor as UpdateOutput
        /// does.
        /// </summary>
        public FixtureList GetAllStates() { return this.fixtureState; }
   
        /// <summary>
        /// Updates the current output value of this given state based on changes that were made.
        /// </summary>
        public override void UpdateOutput()
        {
            // Just copy cached fixture values into our outgoing output buffer
            FixtureList NState;
            System.Threading.Monitor.Enter(NState = this.fixtureState);
            try
            {
                // Reset to zero-length of the array and refill it from the cache
                this.fixtureState.Initialize(this.levels.Count);

                // At master 1 the cached renders are placed directly, without cloning.
                if (this.stateMaster == 1)
                {
                    // Add in the references entry by entry
                    for (int i = 0; i < this.levels.Count; i++)
                    {
                        if (this.levels[i] != null)
                        {
                            CueEntry ds = ((FixtureSetting)this.levels[i]).GetCachedRender();
                            this.fixtureState.Place(ds);
                        }
                    }
                }
                else//LED/Scrollers Master override
                {
                    for (int i = 0; i < this.levels.Count; i++)
                    {
                        FixtureSetting dz = (FixtureSetting)this.levels[i];
                        Channel Cattrib = AppController.ActiveProject().GetChannelAttribute(dz.GetIndex());

                        // Clone the outgoing level so the original is left untouched
                        CueEntry outLevel = dz.GetCachedRender().CloneWithSubscription();

                        //mask LED and Scroller state with master value
                        if (Cattrib.GetBlendMode() == AttribLevelType.Scroller)
                        {
                            if (this.stateMaster != 0)
                                outLevel.scale = this.stateMaster;
                            else//mean black!!
                                outLevel.scale = 0;
                        }

                        this.fixtureState.Place(outLevel);
                    }
                }

                // Trims the buffer to the number of entries placed; in the master-1 path the null
                // levels are skipped.
                this.fixtureState.Trim();
            }
            finally
            {
                System.Threading.Monitor.Exit(NState);
            }
        }

        /// <summary>
        /// Notifies the rest of the program that this static state has new values to be dispatched.
        /// </summary>
        public override void notifyNewData()
        {
            base.notifyNewData();

            // With AutoUpdate off, DataReady is held back. Setting AutoUpdate to true again fires
            // it once.
            if (this.autoUpdate && this.DataReady != null)
                this.DataReady(this, new EventArgs());
        }

        #endregion

        /// <summary>
        /// LED/Scrollers State Mastering
        /// </summary>
        public float StateMaster
        {
            get { return this.stateMaster; }
            set
            {
                this.stateMaster = value;

                //Force output update
                notifyNewData();
            }
        }

        public FixtureSetting AddAphaLayer(FixtureSetting attrLevLayer)
        {
            int index = 0;
            // Here the list is changed without taking its lock, unlike AddLevel.
            if (!SearchLevelIndex(attrLevLayer.FixtureId, attrLevLayer.AttribName, ref index))
            {
                this.levels.Insert(index, attrLevLayer);
                if (this.autoUpdate && this.DataReady != null)
                    this.DataReady(this, new EventArgs());

                return attrLevLayer;
            }
            else//apply Layer behaviour
            {
                FixtureSetting attr = (FixtureSetting)this.levels[index];
                Span attrLev = attr.GetFixture();
                // Lengths add up weighted by the layer alpha. For example, 2 + 4 × 0.5 = 4.
                attrLev.SetLength(attrLev.GetLength() + attrLevLayer.GetFixture().GetLength() * attrLevLayer.scale);
                if (attrLevLayer.GetFixture().Start > -1)
                {
                    float temp1, temp2;
                    // Alpha compositing over a partly transparent base. With base start 100 at
                    // scale 0.5 and layer start 200 at 0.5: temp2 = 0.25, start = 0.5 × 100 + 0.25
                    // × 200 = 100, and scale becomes 0.75.
                    if (attr.scale < 1)
                    {
                        temp1 = 1 - attr.scale;
                        temp2 = temp1 * attrLevLayer.scale;
                        attrLev.Start = attr.scale * attr.GetFixture().Start + temp2 * attrLevLayer.GetFixture().Start;
                        attr.scale = attr.scale + temp2;
                    }
                    else if (attr.GetFixture().Start == -1)
                    {
                        attrLev.Start = attrLevLayer.scale * attrLevLayer.GetFixture().Start;
                        attr.scale = attrLevLayer.scale;
                    }

                    attr.SetFixture(attrLev);
                }

                notifyNewData();
                return attr;
            }
        }

        /// <summary>
        /// Gets or sets the autoupdate flag that determines if calls to notifyNewData should actually cause the DataReady event to fire.
        /// </summary>
        public bool AutoUpdate
        {
            get { return autoUpdate; }
            set
            {
                this.autoUpdate = value;
                if (this.autoUpdate && this.DataReady != null)
                    this.DataReady(this, new EventArgs());
            }
        }
        

        public void ReIndexAttributeIds()
        {
            // Re-index each attribute
            foreach (FixtureSetting level in this.levels)
            {
                if (level.Fixture != null)
                    level.SetIndex(level.Fixture.GetAttrib(level.AttribName).Position);
            }
        }

        #region INamedListItem Members

        public override string PresentableClassName
        {
            get { return "Static State"; }
        }

        #endregion


        public System.Collections.IEnumerator GetEnumerator()
        {
            return levels.GetEnumerator();
        }


        /// <summary>
        /// Runs a binary search on the specified container looking for the specified
        /// fixture and attribute.  If the search fails, the local variable Index is
        /// set to the location where the value would have been - otherwise it will be
        /// set to the index where the fixture and attribute were found successfully.
        /// </summary>
        /// <param name="fixture">The fixture portion of the fixture/attribute pair
        /// to search.</param>
        /// <param name="attribute">The attribute portion of the fixture/attribute pair
        /// to search.</param>
        /// <returns>Boolean value indicating if the specified fixture/attribute pair
        /// was found.</returns>
        private bool SearchLevelIndex(int fixture, string attribute, ref int Index)
        {
            int mid = 0;
            int hind = this.levels.Count - 1;
            int lind = 0;

            try
            {
                while (lind <= hind)
                {
                    // Written as lind + (hind - lind) / 2 so the midpoint never overflows.
                    mid = ((hind - lind) / 2) + lind;
                    if (((FixtureSetting)this.levels[mid]).FixtureId == fixture)
                    {
                        // Attribute names are tested for equality first. Ordinal CompareTo only
                        // orders the rest.
                        if (((FixtureSetting)this.levels[mid]).AttribName == attribute)
                        {
                            Index = mid;
                            return true;
                        }
                        else if (((FixtureSetting)this.levels[mid]).AttribName.CompareTo(attribute) > 0)
                        {
                            hind = mid - 1;
                            // Index always tracks the current lower bound, so after a miss it
                            // holds the sorted insertion point.
                            Index = hind + 1;
                        }
                        else
                        {
                            lind = mid + 1;
                            Index = lind;
                        }
                    }
                    else if (((FixtureSetting)this.levels[mid]).FixtureId > fixture)
                    {
                        hind = mid - 1;
                        Index = hind + 1;
                    }
                    else
                    {
                        lind = mid + 1;
                        Index = lind;
                    }
                }

                return false;
            }
            catch (NullReferenceException)
            {
                AppController.LogNormal(this, "Error searching combined levels for fixture/attribute pairs.");

                // Get rid of all the null entries.
                for (int i = 0; i < this.levels.Count; i++)
                {
                    // Removing without stepping back skips the entry after each removed null, so
                    // consecutive nulls can survive.
                    if (this.levels[i] == null)
                        this.levels.RemoveAt(i);
                }

                return false;
            }
        }

        #region saving / loading data
        /// <summary>
        /// Writes the associated levels and attributes to the XML file provided.
        /// </summary>
        /// <param name="saveFile">XML file to save the data to.</param>
        /// <returns>Integer error code; 0 on success.</returns>
        public int SaveToFile(System.Xml.XmlTextWriter saveFile)
        {
            // Save all of the class tag var members
            this.WriteSettings(saveFile);

            // Iterate the levels and save them all
            int i = 0;
            for (; i < this.levels.Count; i++)
                ((FixtureSetting)this.levels[i]).WriteXml(saveFile);

            i = 0;
            ChannelSetting autoFixt;
            // Only the filled prefix of the rule array is written, up to the first null or the
            // array's end.
            while (i < this.autoLEDFixts.Length && (autoFixt = this.autoLEDFixts[i++]) != null)
                autoFixt.WriteXml(saveFile);

           
            // The mirror link is saved by id and group number. Populate resolves them, because the
            // objects do not exist yet while a file is loading.
            if (mirroredFixt != null && mirroredGroup != null)
            {
                saveFile.WriteElementString("MFixtureColor", this.mirroredFixt.FixtureId.ToString());
                saveFile.WriteElementString("MGroupColor", this.mirroredGroup.GetLevel().ToString());
            }

            // Save off the vars we've just written to the file
            this.WriteXmlElementEnd(saveFile);

            return 0;
        }

        /// <summary>
        /// Populates the class from an XML definition loaded from a file.
        /// </summary>
        /// <param name="node">Node from the XmlDoc containing the definition.</param>
        /// <param name="showVersion">The file's version.</param>
        /// <returns>Boolean value indicating failure or success of the operation.</returns>
        public bool LoadFromNode(System.Xml.XmlNode node, float showVersion)
        {
            int i = 0;

            // Parse out the data from the core class
            if (this.ReadSettings(node, showVersion))
            {
                try
                {
                    // Run through the elements in our node and grab the values from the XML form
                    foreach (System.Xml.XmlNode cNode in node.ChildNodes)
                    {
                        // The level and rule elements are named as FixtureSetting.WriteXml and
                        // ChannelSetting.WriteXml write them.
                        string cName = cNode.Name.ToLower();
                        if (cName == StringDecoder.DecryptString(-580240540).ToLower())
                        {
                            // Loaded levels skip scroller expansion here. Populate rebuilds
                            // the placeholders once fixtures can be resolved.
                            this.AddLevel(new FixtureSetting(cNode, showVersion), false);
                        }
                        else if (cName == StringDecoder.DecryptString(-580250434).ToLower())
                        {
                            // Rules load in file order into consecutive slots, keeping the
                            // array filled from the front.
                            this.autoLEDFixts[i++] = new ChannelSetting(cNode, showVersion);
                        }
                        else if (cName == "mfixturecolor")
                        {
                            // A failed parse sets the id to 0, not -1.
                            Int32.TryParse(cNode.InnerText, out this.mirroredFixtInt);
                        }
                        else if (cName == "mgroupcolor")
                        {
                            Int32.TryParse(cNode.InnerText, out this.mirroredGInt);
                        }
                    }
                }
                catch (NullReferenceException NRE)
                {
                    AppController.TryLog(this, "Error loading static state (check for null group...)", NRE.Message);
                    // A partial load is still reported as success. The levels read before the
                    // failure are kept.
                    return true;
                }

                return true;
            }

            return false;
        }
        #endregion

        /// <summary>
        /// Tags the attributes in the specified fixture ownership tree so it is easily identifiable
        /// on the fade screen.
        /// </summary>
        /// <param name="target">fixture ownership tree to root out and palette.</param>
        public void PaletteMe(ChannelGroup target, bool addName)
        {
            for(int j = this.levels.Count, i = 0; i < j; i++) {
                FixtureSetting loopLevel = (FixtureSetting)this.levels[i];
                AppController.ActiveProject().SetLevel(loopLevel.GetIndex(), target.channelId, loopLevel.GetFixture().GetEnd());
            }

            if (addName)
                AppController.ActiveProject().SetSlotSettings(target);

            AppController.AutoSaveIfNeeded();
        }


        public void Populate(ShowData currentShow)
        {
            try
            {

                //Populate ScrollerOverriden Fixture  
                for (int i = 0; i < this.levels.Count; i++)
                {
                    FixtureSetting dz = (FixtureSetting)this.levels[i];
                    dz.Rebind(currentShow);

                    if (dz.GetFixture().Start != -2)
                        UpdateChannelScrollers(dz);
                }

                // Assigning through the property runs UpdateMirrorings. It does nothing yet
                // because the group is still unset.
                mirroredFixt = currentShow.FindFixtureById(this.mirroredFixtInt);
                // The group field is assigned through the property, which already subscribes
                // MembersChanged when the group is not null. The explicit subscription below adds
                // a second handler.
                mirroredGroup = currentShow.GetFixtureGroupByNumber(this.mirroredGInt);
                if (mirroredGroup != null)
                    mirroredGroup.MembersChanged += new System.EventHandler(MirrorGroupMemberChanged);
            }
            catch (Exception e)
            {
                AppController.LogException(LogDetail.Normal, this, "Attempted to load a scroller corrupt object", e);
                System.Windows.Forms.MessageBox.Show("There were some scrollers that are corrupt in this file.  They were not opened.  You should run a trim/delete test to eliminate them in the future.  Please refer to our user manual.", "ShowDesigner - " + GetDisplayName());
            }
        }

        /// <summary>
        /// Returns a clone of this static state.
        /// NOTE: This DOES NOT hook up to any output chains, and the clones ID will need to
        /// be changed if you decide you like the clone better than the original!
        /// </summary>
        /// <returns>Clone of this static state.</returns>
        public StaticState Clone()
        {
            // The clone keeps the same id and name as this state.
            StaticState Clone = new StaticState(this.GetLevel(), this.GetDisplayName());
            Clone.SetTag(this.GetTag());
            Clone.SetSettings(this.GetSettings());

            // StaticState Specific
            Clone.mirroredFixtInt = this.mirroredFixtInt;
            Clone.mirroredGInt = this.mirroredGInt;
            // The rule objects, levels and maps are shared with the original. Only the containers
            // are new, so editing a level in either state changes both.
            Clone.autoLEDFixts = new ChannelSetting[this.autoLEDFixts.Length];
            for (int i = 0; i < this.autoLEDFixts.Length; i++)
                Clone.autoLEDFixts[i] = this.autoLEDFixts[i];
            
            foreach (FixtureSetting level in this.levels)
                Clone.levels.Add(level);

            foreach (FixtureGroup2 loopMap in this.attribMaps)
                Clone.attribMaps.Add(loopMap);

            foreach (Span loopSpan in this.customTimeSpans)
                Clone.customTimeSpans.Add(loopSpan);

            Clone.autoUpdate = this.autoUpdate;
            Clone.stateMaster = this.stateMaster;
            Clone.mirroredGroup = this.mirroredGroup;
            // The clone takes the mirrored group without subscribing to its MembersChanged.
            Clone.mirroredFixture = this.mirroredFixture;

            Clone.notifyNewData();
            return Clone;
        }

        /// <summary>
        /// Disconnects the fixture state buffer when this static state is collected.
        /// </summary>
        ~StaticState()
        {
            // Runs on the finalizer thread whenever the state is collected.
            this.fixtureState.Disconnect();
        }
    }
}
