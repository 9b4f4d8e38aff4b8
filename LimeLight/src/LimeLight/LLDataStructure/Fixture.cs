using System;
using System.Collections;
using System.Collections.Generic;
using LimeLight;
using LimeLight.GUI;
using System.Xml;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;

using System.Management; 
using LimeLight.LLShapeGen; 



namespace LimeLight.LLDataStructure
{
    /// <summary>
    /// Represents a fixture object
    /// </summary>
    public class Fixture: IComparable, IAttributeSource
    {
		/// <summary>
		/// Current class tag value
		/// </summary>
		public const string ClassTagStatic = "fixture";

		/// <summary>
        /// An event that is fired when any attribute within the
        /// fixture is altered, not including mouse selecting and
        /// deselecting.
        /// </summary>
        public event EventHandler AttribChanged;

        /// <summary>
        /// Variable that contains information about whether the XML and
        /// text descriptions of this fixture have been loaded.
        /// </summary>
        private bool loaded = false;
        /// <summary>
        /// Intensity level saved while blacked out, -4 when not blacked out
        /// </summary>
        private float resetBlackOutVal = -(4);
        /// <summary>
        /// Intensity level saved while flashing, -4 when not flashing
        /// </summary>
        private float flashResetVal = -(4);

        private ChannelPanel channelController;

        /// <summary>
        /// The dips in the fixture.
        /// </summary>
        public LLDipPanel Dips;

		private FixtureDefinition fixtureType;

		private Channel[] fixtureAttribs;
		private ColourCell[] colourAttribs;
		private ColourStack colourStack;
		private ChainEntry[] channels;
		private string displayName = string.Empty;
		private string fixtureFilePath = string.Empty;
		private string fixtureFile = string.Empty;
		private int fixtureId;
		private int universe;
		private int baseAddress;
		private int posX = -1;
		private int posY = -1;
		private int pageIndex;
		private int zOrderTemp = -1;
		private StaticState locateState;
		private StaticState defaultState;

        /// <summary>This is this fixture's display object</summary>
        public fixtureDisplay disp;

        /// <summary>The interface to which this fixture is attached</summary>
        public Interface FixtInterface;
        private ArrayList shapeGens = new ArrayList();

		private bool invertX;
		private bool invertY;
		private bool swapXY;

		/// <summary>
		/// Handler for attribute changes
		/// </summary>
		public EventHandler AttribChangedEventHandler;

		/// <summary>
		/// Shape steps of this fixture
		/// </summary>
		public ShapeStep[] steps;

		/// <summary>
		/// Whether the fixture has a gobo attribute
		/// </summary>
		public bool HasGobo;

		/// <summary>
		/// The universes the fixture outputs to
		/// </summary>
		public Universe[] PhysicalUniverses;

        /// <summary>
        /// Loads a fixture from the specified file.
        /// </summary>
        /// <param name="fixFile">fixFile.</param>
        public Fixture(string fixFile): this(
            fixFile, -1)
        {
            
        }

        /// <summary>
        /// Loads a fixture from the specified file.
        /// </summary>
        /// <param name="fixFile">fixFile.</param>
        /// <param name="universeId">The universeId.</param>
        public Fixture(string fixFile, int universeId)
        {
            // The fixture file name is kept on its own and also joined to the fixtures folder;
            // ReloadFixture reads the joined path.
            fixtureFile = fixFile;
			fixtureFilePath = AppController.Paths.GetFixturesFolder() + fixFile;
            
            FixtUniverse = universeId;
            
            disp = null;

            //load initial values
            ReloadFixture();

            

            loaded = true;

            setEventHandlers();

            if (IsGeneric)
            {
                // Generic fixtures get page -1, which GetPage maps to the first entry of the
                // project's macro list.
                pageIndex = -1;
            }		
		}



		/// <summary>
		/// Load from xml node
		/// </summary>
		/// <param name="node">Xml node to load from</param>
		public Fixture (XmlNode node)
		{
			// This path never calls setEventHandlers and does not set the universe through
			// FixtUniverse; LoadFromNode fills every field from the XML.
			LoadFromNode(node);
		}

		private void AddMasterAttribLevels(
			ShapeSettings settings,
			string mapId)
		{
			// Every shape attribute for one map shares this prefix; RemoveShapeGenAttribs rebuilds
			// the same prefix to find them again.
			string prefix = StringDecoder.DecryptString(-580177851) + mapId + StringDecoder.DecryptString(-580159507);

			// This local shadows the field and points at defaultState, so every level below goes
			// into the default state, not the locate state.
			StaticState locateState = defaultState;
			// Passing true creates the attribute if it is missing, so each lookup here always
			// returns a non-null attribute.
			Channel attrib = this.GetAttrib(
				prefix + StringDecoder.DecryptString(-580245932),
				true);

			// Two map ids start at a level of 2.0; every other id starts at 0.
			if (mapId == StringDecoder.DecryptString(-580241068) || mapId == StringDecoder.DecryptString(-580241061))
            {
				locateState.AddLevel(
					this,
					attrib.GetTitle(),
					new Span(2.0f));
            }
            else
            {
				locateState.AddLevel(
					this,
					attrib.GetTitle(),
					new Span(0.0f));
            }
			attrib = GetAttrib(
				prefix + StringDecoder.DecryptString(-580153438),
				true);
			locateState.AddLevel(
				this,
				attrib.GetTitle(),
				new Span(settings.GetFirstWeight()));

			attrib = GetAttrib(
				prefix + StringDecoder.DecryptString(-580153418),
				true);
			locateState.AddLevel(
				this,
				attrib.GetTitle(),
				new Span(settings.GetSecondWeight()));

			attrib = GetAttrib(
				prefix + StringDecoder.DecryptString(-580152223),
				true);
			locateState.AddLevel(
				this,
				attrib.GetTitle(),
				new Span(settings.GetAlphaStart()));

			attrib = GetAttrib(
				prefix + StringDecoder.DecryptString(-580152205),
				true);
			locateState.AddLevel(
				this,
				attrib.GetTitle(),
				new Span(settings.GetAlphaEnd()));

			attrib = GetAttrib(
				prefix + StringDecoder.DecryptString(-580153414),
				true);

			locateState.AddLevel(
				this,
				attrib.GetTitle(),
				new Span(settings.GetOffsetX()));

			attrib = GetAttrib(
				prefix + StringDecoder.DecryptString(-580153515),
				true);
			locateState.AddLevel(
				this,
				attrib.GetTitle(),
				new Span(settings.GetOffsetY()));

			attrib = GetAttrib(
				prefix + StringDecoder.DecryptString(-580153504),
				true);
			locateState.AddLevel(
				this,
				attrib.GetTitle(),
				new Span(settings.GetScale()));

			attrib = GetAttrib(
				prefix + StringDecoder.DecryptString(-580153477),
				true);
			locateState.AddLevel(
				this,
				attrib.GetTitle(),
				new Span(settings.GetThreshold()));

			// The show can be absent during loading, so the locate refresh only runs when one
			// exists.
			if (AppController.Show != null)
			{
			    AppController.Show.LoadFixtureLevels();
			}
		}

		/// <summary>
		/// Adds a new shapegen to this fixture
		/// </summary>
		/// <param name="attribMap">The attribMap to shapegen with</param>
		/// <returns>The shapeGen Created</returns>
		public FixtureEffectController AddShapeGen (
			FixtureGroup2 attribMap) 
		{
			 // created a default positioner and imgMgr that follow the fixture
			 ShapeSettings defaults = new ShapeSettings(attribMap.Mode);
			// Only non-default custom data is copied over; otherwise the new settings keep the
			// defaults for the map's mode.
			if (!attribMap.CustomData.IsDefault)
			{
				defaults.EnterAction =
					attribMap.CustomData.StartAction;
				defaults.LeaveAction =
					attribMap.CustomData.EndAction;
				defaults.Rank =
					attribMap.CustomData.FadeIn;
				
				FixtureStepPair defaultPos = attribMap.FindShapeRecord(this);

				if (defaultPos != null)
				{
					defaults.SetSteps(defaultPos.steps);
				}
			}
			FixtureEffectController gen = AddShapeGen(
				attribMap,
				defaults);

			// The pulse generator is attached after the controller is built and registered, so it
			// is set on the finished object.
			gen.SetPulseGenerator(attribMap.GetPulseGenerator());
			return gen;	
		}
		
		/// <summary>
		/// Creates a new shape generator and adds it to this fixture
		/// </summary>
		/// <param name="attribMap">attribMap.</param>
		/// <param name="defaults">defaults.</param>
		public FixtureEffectController AddShapeGen(
			FixtureGroup2 attribMap,
			ShapeSettings defaults)
		{
			defaults.Anchor = attribMap;
			
			// Tell fixture to use master poser
			int oldLens = fixtureAttribs.Length;
			AddMasterAttribLevels(
				defaults,
				attribMap.GetLevel().ToString());

			// Recache attribs because we made some
			AppController.ActiveProject().AddItemsToList(fixtureAttribs, oldLens);


            FixtureEffectController gen = new FixtureEffectController(this,
                attribMap, defaults);
			// The controller is stored locally and also registered with the map; GetPlayback
			// indexes this local list in the order of adding.
			shapeGens.Add(gen);
			attribMap.AddShape(gen);
			return gen;
		}

		/// <summary>
		/// Adds a new master shapegen to the fixture
		/// </summary>
		/// <param name="attribMap">The attribMap to shapegen with</param>
		public void addMasterShape (
			FixtureGroup2 attribMap)
		{

			int oldLens = fixtureAttribs.Length;

			var defaults = new ShapeSettings(attribMap.Mode);
			AddMasterAttribLevels(
				defaults,
				attribMap.GetKindName());
			AppController.ActiveProject().AddItemsToList(fixtureAttribs, oldLens);
		}


		/// <summary>
		/// Clears the ShapeGenAttribs for the specified attribMap
		/// </summary>
		/// <param name="attribMapId">id of the attribMap</param>
		public void RemoveShapeGenAttribs (
			double attribMapId)
		{
			// This must build the same prefix as AddMasterAttribLevels, or the attributes made
			// there are never matched.
			string prefix = StringDecoder.DecryptString(-580177851) + attribMapId.ToString() + StringDecoder.DecryptString(-580159507);
			// foreach holds the array it started with, so RemoveAttrib can swap in a shorter array
			// during the loop without breaking the walk.
			foreach (Channel attrib in this.fixtureAttribs)
			{
				if (attrib.GetTitle().StartsWith(prefix))
				{
					RemoveAttrib(attrib);
				}
			}
		}
		
		/// <summary>
		/// Adds a shape attribute to the fixture
		/// </summary>
		/// <param name="attrib">attrib.</param>
		private void AddShapeAttrib(
			Channel attrib)
		{
			// Index -1 marks an attribute that is not tied to any output channel;
			// UpdateInvalidChannelOutputs skips negative indices.
			attrib.Index = -1;
			attrib.SetKind(AttributeKeys.GetShapeKind());

			AddAttribNoMasters(attrib);
		}
		
		/// <summary>
		/// Adds an attrib without creating new masters
		/// </summary>
		/// <param name="attrib">attrib.</param>
		private void AddAttribNoMasters(
			Channel attrib)
		{
			// Hooking runs before the duplicate check, so an attribute whose title is already
			// present is still given this fixture as target and a change handler.
			this.HookAttrib(attrib);

			if (attrib.GetSource() != null
					&& attrib.GetSource().GetFrameKind()
					== AttributeGroup.PaletteFrameKind.Gobo)
			{
				HasGobo = true;
			}

			// The copy and the duplicate check share one pass: the first title match returns and
			// the old array is left as it was.
			int index = 0;
			Channel[] newAttribs
				= new Channel[fixtureAttribs.Length + 1];
			for(; index < fixtureAttribs.Length
					; index++)
			{
				if (fixtureAttribs[index].GetTitle()
						== attrib.GetTitle())
				{
					// prevent duplication
					return;
				}
				newAttribs[index] = fixtureAttribs[index];
			}
			int oldLen = fixtureAttribs.Length;

			// The new attribute always goes last, so the attributes that were there keep their
			// indices.
			newAttribs[oldLen] =
				attrib;
			this.fixtureAttribs = newAttribs;
			// oldLen is the index of the single new entry, so only that entry is passed on to the
			// project list.
			AppController.ActiveProject().AddItemsToList(fixtureAttribs, oldLen);
		}

		/// <summary>
		/// Removes an attrib while recaching appropriately
		/// </summary>
		/// <param name="attrib">attrib.</param>
		private void RemoveAttrib(
			Channel attrib)
		{
			// Only an attribute whose target is this fixture may be removed here; any other
			// throws.
			if (attrib.GetTarget() != this)
			{
                throw new LightingException(
					StringDecoder.DecryptString(-580245914));
            }
			long index;
			// The new array is one entry shorter and is only used if the attribute is found;
			// otherwise fixtureAttribs is left as it was.
			Channel[] newAttribs
				= new Channel[fixtureAttribs.Length - 1];
			bool found = false;
			long newIndex = 0;
			for(index = 0
				; index < fixtureAttribs.Length
				; index++)
			{
				if (fixtureAttribs[index] == attrib)
				{
					found = true;
				}
				else
				{
					newAttribs[newIndex++] = fixtureAttribs[index];
				}
			}
			if (found)
			{
				fixtureAttribs = newAttribs;

				// The project is told the attribute's old position so it can refresh what showed
				// it.
				AppController.ActiveProject().OnBlankRefresh(attrib.Position);
			}
		} 
		
		/// <summary>
		/// Sets up event handlers to listen to child elements
		/// </summary>
		private void setEventHandlers ()
		{
			
		}





		/// <summary>
		/// If the Fixture XML and CSV files are loaded, this variable will be true, otherwise, false.
		///</summary>
		public bool Loaded
		{
			get
			{
				return loaded;
			}
		}
		
		/// <summary>
		/// Calls the fixture database and reloads data defined in Xml file. Any overrides are then set in their correct place
		/// </summary>
		public void ReloadFixture()
		{
			// Fixture type
			fixtureType = AppController.ActiveProject().GetOrCreateFileEntry(
				fixtureFilePath,
				fixtureFile);
			//Default DisplayName To FixtureType
			if (displayName == string.Empty) 
				displayName = fixtureType.GetTitle();

			// Locate state
			locateState = new StaticState(0);
			// Both states start empty on every reload; LoadStaticStates and the shape code fill
			// them afterwards.
			defaultState = new StaticState(0);

			// Channel
			channels = new ChainEntry[fixtureType.GetSlots().Count];
			int chanIdx = 0;                // global chan idx
			foreach (ChainEntry template in fixtureType.GetSlots())
			{
				channels[chanIdx++] = template.Clone();
			}

			// Attrib
			fixtureAttribs = new Channel[fixtureType.GetAttributes().Length];
			chanIdx = 0;
			foreach (Channel oldAttrib in fixtureType.GetAttributes())
			{
				fixtureAttribs[chanIdx++] = oldAttrib.Clone();
			}
			
			// The colour stacks are built for this fixture instance, not taken from the type.
			colourAttribs = fixtureType.BuildFixtureStacks(this);

			// Hook up all the attribs
			HookAllAttribs();
		}



		/// <summary>
		/// Applies the stored axis settings to the attributes
		/// </summary>
		private void ApplyAxisSettings()
		{
			// The property setters are used on purpose, because they push the stored flags onto
			// the pan, tilt and position attributes.
			InvertX = invertX;
			InvertY = invertY;
			SwapXY = swapXY;
		}

		/// <summary>
		/// Load fixture settings from overrides
		/// </summary>
		private void LoadStaticStates()
		{
            try
            {
                foreach (Channel attribInfoInFix in fixtureAttribs)
                {
                    // EndIndex gives the locate level and StartIndex the default level for each
                    // attribute.
                    SetStateFromAttrib(attribInfoInFix, attribInfoInFix.EndIndex, locateState);
                    SetStateFromAttrib(attribInfoInFix, attribInfoInFix.StartIndex, defaultState);
                }

                //if it's locate overrides, there's a high chance we'd need to update locate
                if (AppController.Show != null)
                {
                    AppController.Show.LoadFixtureLevels();
                }
            }
            catch (System.Exception ex)
            {
                // A failure while loading overrides is logged and loading goes on, so one bad
                // attribute does not stop the fixture.
                AppController.Log(
                        LogDetail.Normal,
                        this,
                        StringDecoder.DecryptString(-580246100),
                        ex.Message);
            }
		}

		/// <summary>
		/// Sets specified static state to the parameter defined in the attribute
		/// </summary>
		/// <param name="attrib">attrib.</param>
		/// <param name="index">index.</param>
		/// <param name="state">state.</param>
		private void SetStateFromAttrib(
			Channel attrib,
			int index,
			StaticState state)
		{
			// A negative index means the attribute sets no level for this state.
			if (index >= 0) // index is set
			{
				float param;
				//is the parameter defined within the attrib?
				if ((param = attrib.GetValueAt(index)) >= 0)
				{
					//yes
					state.AddLevel(this, attrib.GetTitle(), new Span(param));
				}
				else
				{	// not. go for broke and 
					//try find one that is defined 
					//(it will corerspond to the same channel and index).
					Channel firstAttrib = GetFirstAttribFromChannel(attrib.Index, index);
					if (firstAttrib != null)
					{
						if ((param = firstAttrib.GetValueAt(index)) >= 0)
						{     //yup!
							state.AddLevel(this, firstAttrib.GetTitle(), new Span(param));
						}
					}
				}
			}
		}

		/// <summary>
		/// Hooks display up to attrib
		/// </summary>
		/// <param name="attrib">attrib.</param>
		private void HookAttrib(
			Channel attrib)
		{
			attrib.SetTarget (this);

			attrib.AddChangedHandler (delegate (object sender, EventArgs evnt)
			    {
			        // The event arguments are cast to ItemSelectedEventArgs, so the handler needs
			        // changes to be raised with that type.
			        Channel attr = ((ItemSelectedEventArgs)evnt).Fixture;
                    double ownerId;
                    
                    // The numeric prefix of the title selects the path: a positive prefix is the
                    // id of the owning scene, 0 does nothing, and a negative prefix means a master
                    // attribute.
                    if ((ownerId = attr.GetNumericPrefix()) >= 0)
                    {
                        // Normal attrib
                        if (ownerId > 0)
                        {
                            // Owned by a shapegen
                            FixtureGroup2 attribMap = AppController.ActiveProject().GetScene(ownerId);
                            if (attribMap != null)
                            {
                                // Passing true asks for the fixture's shape on this map; its
                                // result is used at once without a null check.
                                var gen = attribMap.GetShape(this, true);

                                gen.ApplyParameter(attr.GetPlainName(), attr.GetOutputValue(),
                                    ((ItemSelectedEventArgs)evnt).Selection);
                                //if we've an intensity shapegen with no value, remove it, for good measure

                                if (attr.GetPlainName() == StringDecoder.DecryptString(-580245932)
                                        && attr.GetOutputValue() == 0)
                                {
                                    //blackout parameter
                                    StaticState useState;
									useState = attribMap.GetStaticState();   //get it's state

									useState.RemoveLevel(this, attribMap.PrimaryAttribute);
									useState.RemoveLevel(this, attribMap.SecondaryAttribute);
									useState.RemoveLevel(this, attribMap.TertiaryAttribute);
                                }
							}
						}
                    }
                    else
                    {
                        // Master attribute has changed
                        if (AttribChanged != null)
                        {
                            // AttribChanged is only raised for master attributes; changes to
                            // shape-owned attributes go to the shape and raise nothing here.
                            AttribChanged(this,
                                evnt);
                        }
                    }
			    });
			// Links and operations are rebuilt after the target is set, so they can see this
			// fixture.
			attrib.RebuildLinks();
			attrib.RefreshOperations();
		}

		/// <summary>
		/// Hooks display up to all attribs
		/// </summary>
		private void HookAllAttribs()
		{
			for (int i = 0; i < fixtureAttribs.Length; i++)
			{
				HookAttrib(fixtureAttribs[i]);
			}
		}


        /// <summary>
        /// Returns true only if BlackOut is enabled and also all intensity attributes on the fixture
		/// report needing blacking out
        /// </summary>
        public bool BlackOut
        {
            set
            {
                foreach (Channel attrib in fixtureAttribs)
                {
                    // Only attributes in Generic blend mode are blacked out or restored; all
                    // others are left as they are.
                    if (attrib.GetBlendMode() == AttribLevelType.Generic)
                    {
                        if (value)
                        {
                            // -4 marks "not blacked out". Only the first Generic attribute's value
                            // is saved, and on release every Generic attribute gets that one value
                            // back.
                            if (resetBlackOutVal == -4)
                            {
                                resetBlackOutVal = attrib.GetValue();
                            }
                            // Setting blackout twice keeps the first saved value, because the save
                            // only happens while the sentinel is -4.
                            attrib.SetLevelDirect(0);
                        }
                        else
                        {
                            attrib.SetLevelDirect(resetBlackOutVal);
                            // Releasing when not blacked out sends -4 straight to the attributes
                            // before the sentinel is reset.
                        }
                    }
                }
                if (!value)
                {
                    resetBlackOutVal = -4;
                }
            }
            get
            {
                return resetBlackOutVal != -4;
            }
        }

		/// <summary>
		/// Returns true only if flash is enabled and also all intensity attributes on the fixture
		/// report needing blacking out
		/// </summary>
		public bool Flash
		{
			set
			{
				foreach (Channel attrib in fixtureAttribs)
				{
					if (attrib.GetBlendMode() == AttribLevelType.Generic)
					{
                        if (value)
                        {
                            // Flash uses the same -4 sentinel rule as BlackOut; only the first
                            // Generic attribute's value is saved and then restored to all of them.
                            if (flashResetVal == -4)
                            {
                                flashResetVal = attrib.GetValue();
                            }
                            // Flashed attributes go to the project's grid level, not to a fixed
                            // full level.
                            attrib.SetLevelDirect(AppController.ActiveProject().GetGridLevel());
                        }
                        else
                        {
                            attrib.SetLevelDirect(flashResetVal);
                        }
					}
				}
				if (!value)
				{
					flashResetVal = -4;
				}
			}
			get
			{
				return flashResetVal != -4;
			}
		}

	
		/// <summary>
		/// Returns the first attribute in this fixture that is
		/// a generic intensity attribute. There is no guarantee
		/// that fixtures will have only one generic intensity
		/// attribute, so this method is obsolete.
		/// </summary>
		/// <returns></returns>
		public Channel GetFirstGenericAttrib()
		{
			for (int i = 0; i < fixtureAttribs.Length; i++)
			{
				if (fixtureAttribs[i].GetBlendMode() == AttribLevelType.Generic)
				{
					return fixtureAttribs[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the specified attribute in this fixture via
		/// its name. No guarantees about what will happen
		/// if you have multiple attributes with the same
		/// name.
		/// </summary>
		/// <returns></returns>
		public Channel GetAttrib(string attribName)
		{
			return this.GetAttrib(attribName, false);
		}

		/// <summary>
		/// Gets array of the colour attributes on this fixture
		/// </summary>
		public ColourCell[] ColourAttributes
		{
			get
			{
				return colourAttribs;				
			}
		}

		/// <summary>
		/// Gets the number of colour attributes on this fixture
		/// </summary>
		public int ColAttribCount
		{
			get
			{
				if (colourAttribs != null)
				{
					return colourAttribs.Length;
				}
				else
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// Gets the ColourStack associated with this fixture
		/// </summary>
		public ColourStack ColourStack
		{
			get
			{
				return colourStack;
			}
			set
			{
				colourStack = value;
			}
		}

		/// <summary>
		/// Gets the first attribute of the specified type
		/// within the fixture
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public Channel GetFirstOfType(NameValuePair type)
		{
			int tracker = 0;
            
			// A local tracker starts the search at index 0 and throws away the index it finds.
			return this.GetFirstOfType(
				type,
				ref tracker);
		}

		/// <summary>
		/// Gets the index of the first
		/// attribute of the specified type
		/// within the fixture. This is
		/// required when there are multiple
		/// attributes of the same type and you
		/// want to go through them all
		/// </summary>
		/// <param name="type"></param>
		/// <param name="startIndex"></param>
		/// <returns></returns>
		public Channel GetFirstOfType(
			NameValuePair type,
			ref int startIndex)
		{
			Channel attrib;
			for(int index = startIndex
					; index < fixtureAttribs.Length
					; index++)
			{
				attrib = fixtureAttribs[index];
				if (attrib.GetKind() == type)
				{
					// startIndex is moved to the matching index, so a caller must add 1 before
					// calling again to go past this match.
					startIndex = index;
					return attrib;
				}
			}

			return null;
		}

		/// <summary>
		/// Gets an attribute of the specified type
		/// and name
		/// </summary>
		/// <param name="type"></param>
		/// <param name="name"></param>
		/// <returns></returns>
		public Channel GetNamedAttribByType(
			NameValuePair type,
			string name)
		{
			int tracker = 0;
			Channel attrib = null;
			// The name match ignores case.
			name = name.ToLower();
			do
			{
				attrib = this.GetFirstOfType(
					type,
					ref tracker);
				if (attrib == null)
				{
					break;
				}
				else if (attrib.GetTitle().ToLower() == name)
				{
					return attrib;
				}

				// The tracker moves past the current match so the next call searches from the
				// following attribute.
				tracker++;
			}
			while (attrib != null);

			return null;
		}


        /// <summary>
        /// Gets the specified attribute in this fixture via
        /// its name
        /// </summary>
        /// <param name="attribStart">The name or part of the name to find in the attribute</param>
        public Channel GetAttribByStart(string attribStart)
        {
            // Matching is by title prefix in lower case (the caller lowers the text), so the
            // first attribute in array order whose lower-case title starts with the text wins.
            for (int l = 0; l < fixtureAttribs.Length; l++)
            {
                if (fixtureAttribs[l] != null
                        && fixtureAttribs[l].GetTitle().ToLower().StartsWith(attribStart))
                {
                    // Each lookup records the array index as SortOrder and adds the attribute to
                    // the project list if it has no position yet.
                    fixtureAttribs[l].SortOrder = l;
                    if (fixtureAttribs[l].Position < 0)
                    {
                        AppController.ActiveProject().AddItemToList(fixtureAttribs[l]);
                    }
                    return fixtureAttribs[l];
                }
            }

            return null;
        }
		/// <summary>
		/// Gets the specified attribute in this fixture via
		/// its name. Use createIfMissing to make the attrib
		/// up if it is not normally present.
		/// </summary>
		/// <param name="attribName"></param>
		/// <param name="createIfMissing"></param>
		/// <returns></returns>
		public Channel GetAttrib(
			string attribName,
			bool createIfMissing)
		{
			for (int i = 0; i < fixtureAttribs.Length; i++)
			{
				// Null entries are skipped here, though most other loops in this class do not
				// check for them.
				if (fixtureAttribs[i] == null)
					continue;
				if (fixtureAttribs[i].GetTitle() == attribName)
				{
					// SortOrder and project registration are refreshed on every hit, as in
					// GetAttribByStart.
					fixtureAttribs[i].SortOrder = i;
					if (fixtureAttribs[i].Position < 0)
					{
						AppController.ActiveProject().AddItemToList(fixtureAttribs[i]);
					}
					return fixtureAttribs[i];
				}
			}
			if (createIfMissing)
			{
				Channel attrib = new Channel();
				attrib.SetTitle(
					attribName);
				attrib.SetTarget(
					this);

				if (attrib.GetTitle()[0] == '\u00ac')
				{
					AddShapeAttrib(
						attrib);
					
				}
				else
				{
					// Index -2 marks a created attribute that is not a shape and has no output
					// channel.
					attrib.Index = -(2);
					AddAttribNoMasters(
						attrib);
				}
                
				return attrib;
			}
			return null;
		}

		/// <summary>
		/// Returns the number of attributes within a fixture
		/// </summary>
		/// <returns></returns>
		public int GetAttribCount()
		{
			return this.AttribCount;
		}

		/// <summary>
		/// Gets the attribute at the specified index
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public Channel GetAttrib(int index)
		{
            if (index >= 0 && index < fixtureAttribs.Length)
            {
                return fixtureAttribs[index];
            }
			return null;
		}

		/// <summary>
		/// Gets the colour attrib at the specified
		/// index
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public ColourCell GetColAttrib(int index)
		{
			if (index >= 0 && index < colourAttribs.Length)
			{
				return colourAttribs[index];
			}
			return null;
		}

		/// <summary>
		/// Gets the colour attrib with the specified wheel
		/// ID
		/// </summary>
		/// <param name="wheelId"></param>
		/// <returns></returns>
		public ColourCell GetColAttribByWheelId(
			string wheelId)
		{
			// Wheel ids are matched against each colour cell's label, by exact string.
			foreach(ColourCell colAttrib in colourAttribs)
			{
				if (colAttrib.GetLabel() == wheelId)
				{
					return colAttrib;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets first channel level matching channel number specified
		/// </summary>
		/// <param name="chan"></param>
		/// <returns></returns>
		public int GetChannelLevel(int chan)
		{
			for (int l = 0; l < fixtureAttribs.Length; l++)
			{
				// The first attribute on the channel that is also supported wins; 0 is returned
				// when none is found.
				if (fixtureAttribs[l].Index == chan && fixtureAttribs[l].IsSupported())
				{
					return fixtureAttribs[l].GetStepIndex();
				}
			}
			return 0;
		}


		/// <summary>
		/// Gets all the attributes of the specified
		/// colour wheel
		/// </summary>
		/// <param name="wheelId"></param>
		/// <returns></returns>
		public ArrayList GetAllColMixAttribsOnWheel(
			string wheelId)
		{
			ArrayList parts = new ArrayList();
			foreach(Channel attrib in fixtureAttribs)
			{
                if (attrib.GetOwner() != null 
                        && attrib.GetOwner().GetLabel() == wheelId)
                {
                    parts.Add(attrib);
                }
			}
			return parts;
		}

		/// <summary>
		/// Gets the highest-sorted attribute that corresponds
		/// to the specified channel and level.
		/// </summary>
		/// <param name="chan"></param>
		/// <param name="level"></param>
		/// <returns></returns>
		public Channel GetFirstAttribFromChannel(int chan, int level)
		{
			
			// Array order decides which attribute counts as first.
			foreach (Channel attrib in fixtureAttribs)
			{
				if (attrib.Index == chan 
					&& attrib.HasLevelAt(level))
				{
					return attrib;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets all the attributes that correspond to the
		/// specified channel and level.
		/// </summary>
		/// <param name="chan"></param>
		/// <param name="level"></param>
		/// <returns></returns>
		public ArrayList GetAllAttribsFromChannel (int chan, int level) {
			ArrayList attribs = new ArrayList();
			foreach (Channel attrib in fixtureAttribs)
			{
				if (attrib.Index == chan
					&& attrib.HasLevelAt(level))
				{
					attribs.Add(attrib);
				}
			}
			return attribs;
		}

        /// <summary>
        /// Gets all the attributes that correspond to the
        /// specified channel and level.
        /// </summary>
        /// <param name="chan"></param>
        /// <returns></returns>
        public ArrayList GetAllAttribsFromChannel(int chan)
        {
            ArrayList attribs = new ArrayList();
            foreach (Channel attrib in fixtureAttribs)
            {
                if (attrib.Index == chan)
                {
                    attribs.Add(attrib);
                }
            }
            return attribs;
        }

        /// <summary>
		/// Returns array list with all attrib groups for a certain editor form
		/// </summary>
		/// <param name="form">The attrib editor form to find for</param>
		/// <returns>ArrayList of attribute prototypes</returns>
		public ArrayList GetAttribGroupsForForm (AttributeGroup.PaletteFrameKind form)
		{
			ArrayList attribs = new ArrayList();

			foreach (AttributeGroup proto in fixtureType.GetNodeEntries ())
			{
				if (proto.GetFrameKind() == form)
				{
					attribs.Add(proto);
				}
			}

			return attribs;
		}


		/// <summary>
		/// Gets whether the fixture has a colour mixing attribute
		/// </summary>
		public bool HasColourMix
		{
			get
			{
				return this.ColourAttributes != null
					&& this.ColourAttributes.Length > 0;
			}
		}

		/// <summary>
		/// Gets an ArrayList of the attributes that make up
		/// the most similar colour to that specified.
		/// </summary>
		/// <param name="inColor"></param>
		/// <returns></returns>
		public ArrayList GetNearestColour(
			System.Drawing.Color inColor)
		{
			return GetNearestColour(
				inColor,
				ColourStack.__ColSpace.none);
		}

		/// <summary>
		/// Gets an ArrayList of the attributes that make up
		/// the most similar colour to that specified.
		/// </summary>
		/// <param name="inColor"></param>
		/// <param name="forceColourSpace">Use ColourStack.Colspace.None for normal behaviour</param>
		/// <returns></returns>
		public ArrayList GetNearestColour(
			System.Drawing.Color inColor,
			ColourStack.__ColSpace forceColourSpace)
		{
			// The first candidate always sets closestSoFar, so a distance of 0 or more shows that
			// at least one candidate was found.
			bool firstIteration = true;
			float closestSoFar = -1;
			ColourGroup bestPoint = new ColourGroup();
			bestPoint.Items = null;
			bestPoint.Colour = Color.White;
			
			ArrayList mixAttribs = new ArrayList();

			HsvColor targRgb = new HsvColor(inColor);

			// The mixing path is used only when the fixture has colour cells and the project's
			// auto-save flag is set; otherwise it falls back to palette combinations.
			if (HasColourMix
					&& AppController.ActiveProject().GetAutoSaveFlag ())
			{       
				// colmix style wheel. There's no reason a
				// fixture wouldn't have only one such
				// attribute, so we can just use the first
				// in the list.
				ColourCell colAttrib = this.ColourAttributes[0];
				
				// Get the constituent attributes
				ArrayList attrExActList =
					this.GetAllColMixAttribsOnWheel(
						colAttrib.GetLabel());

				// Forcible colour space?
				ColourStack.__ColSpace useColSpace
					= forceColourSpace == ColourStack.__ColSpace.none
						? colAttrib.GetColourSpace()
						: forceColourSpace;
				
				switch (useColSpace)
				{
					// Nothing set.. use RGB
					case ColourStack.__ColSpace.none:
					case ColourStack.__ColSpace.rgb:
					
						// Each part gets the matching target fraction, so red takes the red share
						// of the target; parts that belong to another space add nothing.
						foreach (Channel part in attrExActList)
						{
							switch (part.GetColourMix())
							{
								case __colMixPart.Red:
									mixAttribs.Add(
										new ColourEntry(
											part,
											targRgb.GetRedFraction()));

									break;

								case __colMixPart.Green:
									mixAttribs.Add(
										new ColourEntry(
											part,
											targRgb.GetGreenFraction()));

									break;

								case __colMixPart.Blue:
									mixAttribs.Add(
										new ColourEntry(
											part,
											targRgb.GetBlueFraction()));

									break;
							}
						}
						break;

					case ColourStack.__ColSpace.Cmy:
						
						// CMY parts take the inverse RGB fractions, so a red fraction of 0.25
						// gives cyan a share of 0.75, if the inverse is 1 minus the fraction.
						foreach (Channel part in attrExActList)
						{
							switch (part.GetColourMix())
							{
								case __colMixPart.Cyan:
									mixAttribs.Add(new ColourEntry(
										part,
										targRgb.GetInverseRedFraction()));

									break;

								case __colMixPart.Magenta:
									mixAttribs.Add(new ColourEntry(
										part,
										targRgb.GetInverseGreenFraction()));

									break;

								case __colMixPart.Yellow:
									mixAttribs.Add(new ColourEntry(
										part,
										targRgb.GetInverseBlueFraction()));

									break;
							}
						}
						break;

					case ColourStack.__ColSpace.Hsl:
					
						// The lightness part takes the HSV value fraction.
						foreach (Channel part in attrExActList)
						{
							switch (part.GetColourMix())
							{
								case __colMixPart.Hue:
									mixAttribs.Add(new ColourEntry(
										part,
										targRgb.GetHueFraction()));

									break;

								case __colMixPart.Saturation:
									mixAttribs.Add(new ColourEntry(
										part,
										targRgb.GetSaturationFraction()));

									break;

								case __colMixPart.Lightness:
									mixAttribs.Add(new ColourEntry(
										part,
										targRgb.GetValueFraction()));

									break;
							}
						}
						break;
				}
				return mixAttribs;
			}
			else
			{                                               //no wheel: get all colours
				ArrayList customPals = GetAllColourPaletteAttribs();
				
				//find ALL possible assemble possibilities (current algorithm is O(n!))
				ArrayList availDescents
					= BuildDescents(customPals);

				// find the closest one
				foreach (ColourGroup testPoint in availDescents)
				{
					float testVal
						= targRgb.DistanceTo(
							testPoint.Colour);

					if (firstIteration || testVal < closestSoFar)
					{
						closestSoFar = testVal;
						bestPoint = testPoint;
						firstIteration = false;
					}
				}

				// With no candidates at all, for example when one attribute has no palette
				// entries, nothing is added and the method returns null.
				if (closestSoFar >= 0)
				{
					// Add them
					for (int attrNum = 0;
						attrNum < customPals.Count;
						attrNum++)
					{
						Channel attr = (Channel)customPals[attrNum];
						// Attributes past the length of the chosen path get no entry.
						if (attrNum < bestPoint.Items.Length)
						{
							Mapping gl = bestPoint.Items[attrNum];
							// Entries whose palette type is scroll (0) take the level at their third
							// channel; all others take the level at their first channel.
							mixAttribs.Add(new ColourEntry(
								attr,
								attr.GetValueAt(
									gl.Value.GetPaletteType()
										== __palType.scroll
									? gl.Key.GetThirdChannel()
									: gl.Key.GetFirstChannel())));
						}
					}
					return mixAttribs;
				}
			}
			return null;
		}


		/// <summary>
		/// Get all intensity and generic attributes that are in the current colour palette
		/// </summary>
		/// <returns></returns>
		public ArrayList GetAllColourPaletteAttribs()
		{
			ArrayList allPaletteA
				= GetAttribsOfType(
					AttributeKeys.GetPaletteKind());
			ArrayList palTapes = new ArrayList();
			foreach (Channel attrib in allPaletteA)
			{
				// Only palette attributes whose title ends with a fixed suffix are taken.
				if (attrib.GetTitle().EndsWith(StringDecoder.DecryptString(-580189585)))
				{
					palTapes.Add(attrib);
				}
			}
			return palTapes;
		}

		/// <summary>
		/// Builds an array of descents from the specified array of
		/// attributes
		/// </summary>
		/// <param name="allPaletteA"></param>
		/// <returns></returns>
		private ArrayList BuildDescents(
			ArrayList allPaletteA)
		{
			Mapping gl;

            ArrayList allPermsList = new ArrayList();

            foreach (Channel pAt in allPaletteA)
            {
                ArrayList pAL = null;
                // Attributes with no sources are left out of the list, so the paths are sized to
                // the attributes that have sources.
                if (pAt.GetSourceCount() > 0)
                {
                    pAL = new ArrayList();
                    // Element 0 of each list is the attribute itself; its palette entries follow
                    // from element 1, which is why AddDescents starts at 1.
                    pAL.Add(pAt);
                    allPermsList.Add(pAL);
                   
                    for (int palInp = 0; palInp < pAt.GetSourceCount(); palInp++)
                    {
                        LevelTrack cpt = pAt.GetSourceAt(palInp);

                        foreach (ColorSwatch lc in cpt)
                        {
                            gl = new Mapping(lc, cpt);

                            pAL.Add(gl);

                        }
                        
                    }
                }
            }

			//find ALL the parameter assemble-descents
			ArrayList allDescents
				= new ArrayList();

            AddDescents(allPermsList, 0, new ColourGroup(), allDescents);

			return allDescents;
		}

		/// <summary>
		/// Steps recursively through the palette entries of each
		/// attribute, adding every complete combination together
		/// with its resulting colour to the list of descents
		/// </summary>
		/// <param name="allPermsList">Per attribute: the attribute followed by its palette entries</param>
		/// <param name="currCent">The attribute to step through</param>
		/// <param name="idrPrePath">The path built so far</param>
		/// <param name="allDescents">The list receiving complete paths</param>
		private void AddDescents(
			ArrayList allPermsList,
			int currCent,
			ColourGroup idrPrePath,
			ArrayList allDescents)
		{
			// An empty list of attributes yields no paths.
			if (currCent < allPermsList.Count)
			{
				ArrayList permSet = (ArrayList)allPermsList[currCent];

				// the first entry is the attribute itself
				for (int pselected = 1; pselected < permSet.Count; pselected++)
				{
					Mapping gl = (Mapping)permSet[pselected];

					//add point description
					if (idrPrePath.Items == null)
					{
						// The path array is made once at the full attribute count and cloned at
						// each later choice, so each choice writes into its own copy of the array.
						idrPrePath.Items = new Mapping[allPermsList.Count];
					}
					else
					{
						idrPrePath.Items = (Mapping[])idrPrePath.Items.Clone();
					}
					idrPrePath.Items[currCent] = gl;

					// Each level picks one entry per attribute, so a full path holds one entry for
					// every attribute.
					if (currCent + 1 < allPermsList.Count)
					{
						//have more attributes to step, step recursively.
						AddDescents(allPermsList, currCent + 1, idrPrePath, allDescents);
					}
					else
					{
						//this is the last step: work out the resulting colour
						HsvColor col = new HsvColor(Color.White);

						foreach (Mapping c in idrPrePath.Items)
						{
							col.Modulate(
								c.Key.GetDisplayColor());
						}
						idrPrePath.Colour = col.ToColor();

						allDescents.Add(idrPrePath);
					}
				}
			}
		}

		/// <summary>
		/// Gets all attributes of the specified type, returning an ArrayList.
		/// So if you wanted all the ones that are set to None, check the ArrayList's
		/// Count property.
		/// </summary>
		/// <param name="type">type.</param>
		private ArrayList GetAttribsOfType(NameValuePair type)
		{
			ArrayList tAttribsList2 = new ArrayList();

			for (int attrib = 0; attrib < fixtureAttribs.Length; attrib++)
			{
				Channel checkAttrib = fixtureAttribs[attrib];
				if (checkAttrib.GetKind() == type)
				{
					tAttribsList2.Add(checkAttrib);
				}
			}

			return tAttribsList2;
		}

		/// <summary>
		/// Gets all custom palettes that reference the fixture
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public ArrayList GetAllCustomPalettesForType (NameValuePair type)
		{
			ArrayList attribs = GetAttribsOfType(type);

			ArrayList cPalettes = new ArrayList();
			
			foreach (Channel attrib in attribs)
			{
				ArrayList palRefs
					= AppController.ActiveProject().GetChannelsWithLevel(
						attrib.Position);

				foreach (int pRef in palRefs)
				{
					// A negative result from BinarySearch is the bitwise complement of the
					// insertion point; ~ind turns it back so the list stays sorted.
					int ind = cPalettes.BinarySearch(pRef);
					if (ind < 0)
					{
						ChannelGroup cPal
							= AppController.ActiveProject().GetSlotSettings(
								pRef);
						if (cPal != null)
						{
							cPalettes.Insert(~ind, cPal);
						}
					}
				}

			}

			return cPalettes;
		}



		/// <summary>
		/// Recalculates output values for channels that are marked as invalid. This is usefull
		/// for eg. should the user alter the centre point of a channel. The whole fixture isn't
		/// always marked as changed in that case (this would) cause all shapegens to recalc, but
		/// can then specifically specify that the channel that was alterred is flagged as changed.
		/// </summary>
		public void UpdateInvalidChannelOutputs()
		{
			try
            {      //enumerate entire attributes
                foreach (Channel attr in this.fixtureAttribs)
                {
                    //is attribute mapped on a channel mapping that doesn't include fine?
                    if (attr.Index >= 0
                            && attr.GetValue() != -(2))
                    {
                        //if 0, it has no value.
                        if (this.channels.Length > 0)
                        {
                            // The coarse byte goes first as output 0; each fine byte after it is
                            // output 1 up to the byte map length.
                            UpdateChannelOutput(attr,
                                    0);

                            if (attr.GetByteMap() != null)
                            {
                                for (int fin = 1;
                                        fin <= attr.GetByteMap().Length;
                                        fin++)
                                {           //map value to channel
                                    UpdateChannelOutput(attr,
                                        fin);
                                }
                            }
                        }
                    }
                }
            }
			catch (IndexOutOfRangeException e)
			{
			    // A bad index is taken to mean a broken fixture file; it is logged and shown, and
			    // the channels not yet updated are skipped.
			    AppController.LogNormal(this,
					e.ToString());
				FormManager.GetMainWindow().ShowError(
					StringDecoder.DecryptString(-580246177)
						+ FixtureFileName,
					StringDecoder.DecryptString(-580164307));
			}
		}

		/// <summary>
		/// Recalculates the output values of the specified attribute
		/// in relation to the channel to which it references.
		/// The specified fine parameter is simply so we know which
		/// of said channels' outputs to update.
		/// </summary>
		/// <param name="attr">The attribute to recalculate the output value of.</param>
		/// <param name="fine">The fine channel number to update. 0 is coarse, 1 and above corresponds
		/// to a fine channel.</param>
		private void UpdateChannelOutput (
			Channel attr,
			int fine)
		{
			int chan = attr.Index;
			if (fine > 0)
			{       //support for 16-bit fine channels
               // For fine bytes the channel comes from the byte map: output 1 uses map entry 0,
               // output 2 uses entry 1.
               chan = attr.GetByteMap()[fine-1];
            }
            ChainEntry channelInfoInFix = channels[chan];

            // Only channels flagged since the last send are written, and testing clears the flag,
            // so a channel goes out once for each time it is invalidated.
            if (channelInfoInFix.readyFlag.TestAndClear())
            {       //test if flagged as updated since last iter of level transmission
                channelInfoInFix.flags = attr.GetByteAt(fine);              //set levels
                
                //tell all universes about it as well:
                if (PhysicalUniverses != null)
                {
                    foreach (Universe univ in PhysicalUniverses)
                    {
                        // The universe address is the base address plus the channel offset: base
                        // 100 and channel 3 write address 103.
                        univ.SetLevel(
                            this.baseAddress + chan,        //address
                            channelInfoInFix.flags);                      //level
                    }
                }
            }
		}

		/// <summary>
		/// Flags every coarse channel; the fine channels in each index chain are still flagged
		/// because each one is also in this loop.
		/// </summary>
		public void InvalidateChannels()
		{
			for (int a = 0; a < channels.Length; a++)
			{
				InvalidateChannel(
					a,
					false);
			}
		}

		/// <summary>
		/// Marks the specified channel as invalid/updated.
		/// </summary>
		/// <param name="channel"></param>
		/// <param name="includeFine"></param>
		public void InvalidateChannel(
			int channel,
			bool includeFine)
		{
			// Only the upper bound is checked; a negative channel number throws.
			if (channel < channels.Length)
			{
				channels[channel].readyFlag.Set();

				if (includeFine
						&& channels[channel].indexChain != null
						&& channels[channel].indexChain.Length > 0)
				{
					// The index chain lists the fine channels of this channel, which share its
					// update.
					foreach (int fin in channels[channel].indexChain)
					{
						channels[fin].readyFlag.Set();
					}
				}
			}
		}

		/// <summary>
		/// Writes the fixture instance to the specified XML node.
		/// </summary>
		/// <param name="saveFile"></param>
		/// <returns></returns>
		public int SaveInstanceToFile(XmlTextWriter saveFile)
		{
			saveFile.WriteStartElement(
				StringDecoder.DecryptString(-580180310));
			saveFile.WriteAttributeString(
				StringDecoder.DecryptString(-580161849),
				this.fixtureId.ToString());        //write the position in the array list.

			saveFile.WriteElementString(
				StringDecoder.DecryptString(-580172828),
				this.FixtureFileName.ToString());             //write the fixture file name

			saveFile.WriteElementString(
				StringDecoder.DecryptString(-580246160),
				this.universe.ToString());                 //write the fixture's universe number
			saveFile.WriteElementString(
				StringDecoder.DecryptString(-580246267),
				this.baseAddress.ToString());                 //write the fixture's base address

            // Axis flags are written as empty elements and only when true; on load, the element
            // being present means true.
            if (this.invertX)
            {
				saveFile.WriteElementString(
					StringDecoder.DecryptString(-580246262),
					string.Empty);            //flip actual control X axis

			}
            if (this.invertY)
            {
				saveFile.WriteElementString(
					StringDecoder.DecryptString(-580246241),
					string.Empty);            //flip actual control Y axis

			}
            if (this.swapXY)
            {
				saveFile.WriteElementString(
					StringDecoder.DecryptString(-580246236),
					string.Empty);            //flip actual control X and Y axis

			}
			saveFile.WriteElementString(
				StringDecoder.DecryptString(-580179046),
				this.posX.ToString());             //write the fixture's X
			saveFile.WriteElementString(
				StringDecoder.DecryptString(-580147063),
				this.posY.ToString());             //write the fixture's Y
			saveFile.WriteElementString(
				StringDecoder.DecryptString(-580246217),
				this.pageIndex.ToString());        //write the fixture's Page
			saveFile.WriteElementString(
				StringDecoder.DecryptString(-580246212),
				this.DisplayName);       //write the fixture's name
	
						saveFile.WriteEndElement();

			// The return value is always 0.
			return 0;
		}

		/// <summary>
		/// Loads the fixture from the specified XML node.
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		public bool LoadFromNode(
			XmlNode node)
		{
			// The display name is cleared first so that ReloadFixture fills it from the type title
			// when the file has no name.
			displayName = string.Empty;
			XmlElement xmlElem =
				(XmlElement)node;

			string localName;

			// A missing or bad value leaves 0, since TryParse sets its out value to 0 when it
			// fails.
			Int32.TryParse(
				xmlElem.GetAttribute(
						StringDecoder.DecryptString(-580161849)),
					out fixtureId);
			fixtureFile =
				ShowData.GetElementText(
					xmlElem,
					StringDecoder.DecryptString(-580172828));
			displayName =
				ShowData.GetElementText(
					xmlElem,
					StringDecoder.DecryptString(-580246212));

			localName =
				ShowData.GetElementText(
					xmlElem,
					StringDecoder.DecryptString(-580246160));
			// The universe is read from a second element name when the first is empty, and then
			// from a fixed default.
			if (localName == string.Empty)
			{
				localName =
					ShowData.GetElementText(
					 xmlElem,
					 StringDecoder.DecryptString(-580246323));
				if (localName == string.Empty)
				{
					localName =
						StringDecoder.DecryptString(-580178644);
				}
			}
			Int32.TryParse(
				localName,
				out universe);

			Int32.TryParse(
				ShowData.GetElementText(
					xmlElem,
					StringDecoder.DecryptString(-580246267)),
				out baseAddress);

			// Positions that cannot be read become -1 and the page becomes 0, unlike the ids and
			// addresses, which become 0.
			if (!Int32.TryParse(
					ShowData.GetElementText(
						xmlElem,
						StringDecoder.DecryptString(-580179046)),
					out posX))
			{
				posX = -1;
			}
			if (!Int32.TryParse(
					ShowData.GetElementText(
						xmlElem,
						StringDecoder.DecryptString(-580147063)),
					out posY))
			{
				posY = -1;
			}
			if (!Int32.TryParse(
					ShowData.GetElementText(
						xmlElem,
						StringDecoder.DecryptString(-580246217)),
					out pageIndex))
			{
				pageIndex = 0;
			}

			invertX =
				ShowData.HasElement(
					xmlElem,
					StringDecoder.DecryptString(-580246262));
			invertY =
				ShowData.HasElement(
					xmlElem,
					StringDecoder.DecryptString(-580246241));
			swapXY =
				ShowData.HasElement(
					xmlElem,
					StringDecoder.DecryptString(-580246236));

			// The path must be rebuilt before the reload, because the fixture file name has just
			// changed.
			fixtureFilePath = AppController.Paths.GetFixturesFolder() + fixtureFile;
			ReloadFixture();

			loaded = true;
			return true;
		}

		/*
		 * -----------------------
		 * Persistence Procedures
		 * ----------------------
		 */

		/// <summary>
		/// Loads in any overrides from the current show file.
		/// </summary>
		/// <param name="currentShow"></param>
		public void Populate(
			ShowData currentShow)
		{
            // The axis flags come first so that the attributes hold their inverted or swapped form
            // before the static states are read from them.
            ApplyAxisSettings();

            LoadStaticStates();
			setEventHandlers();
		}


		/// <summary>
		/// Gets or sets the universe number the fixture is assigned to.
		/// May not correspond to an actual universe object index
		/// </summary>
		public int FixtUniverse
		{
			get
			{
				return this.universe;
			}
			set
			{
				this.universe = value;
			}
		}

		/// <summary>
		/// Obtains a reference to the type that this fixture
		/// is an instance of. You'd need this if you want to
		/// update a fixture type's files (fixture type contents
		/// can be editted by the fixture builder). Be warned any fixtures with the same
		/// type will also be affected by any alterations to the
		/// type
		/// </summary>
		/// <returns></returns>
		public FixtureDefinition FixtureType
		{
			get
			{
				return fixtureType;
			}
		}


		/// <summary>
		/// Gets a list of all the multi-axis controls on this fixture
		/// </summary>
		public ArrayList MultiAxisControls
		{
			get
			{
				return this.fixtureType.channels;
			}
		}

		/// <summary>
		/// Assigns all the channels to the specified interface
		/// channel to be send to the actual fixture hardware.
		/// </summary>
		/// <param name="chanFrm"></param>
		public void AssignChannelController(ChannelPanel chanFrm)
		{
			this.channelController = chanFrm;

			// Channel a gets strip a of the panel, so the panel must have at least as many strips
			// as the fixture has channels.
			for (int a = 0; a < channels.Length; a++)
			{				
				channels[a].owner = chanFrm.GetStrip(a);
			}
		}

		/// <summary>
		/// Removes the channel controller so we
		/// don't try write to channels any more.
		/// </summary>
		public void RemoveChannelController()
		{
            if (this.channelController != null)
            {
                // Clearing each owner stops UpdateChannelController from reaching a panel that is
                // gone.
                foreach (ChainEntry fct in channels)
                {
                    fct.owner = null;
                }

                this.channelController = null;
            }
		}

        /// <summary>
        /// Update the channel controller for a specific channel
        /// </summary>
        /// <param name="channel">Zero based channel on fixture</param>
        public void UpdateChannelController (int channel) {
            // Only the upper bound is checked; a negative channel throws.
            if (channel < channels.Length && channels[channel].owner != null)
            {
                channels[channel].owner.Apply(); //call child object to record data. :-) 
            }
		}

		/// <summary>
		/// Property for accessing the attribute attrib groups of this fixture.
		/// </summary>
		public ArrayList AttribGroups
		{
			get
			{
				return fixtureType.GetNodeEntries();
			}
		}








		/// <summary>
		/// Exposes the cached attributes of this fixture.
		/// The attributes acessed here will be the default attributes of the fixture type
		/// </summary>
		public Channel[] Attributes
		{
			get
			{
				return fixtureAttribs;
			}
		}

		/// <summary>
		/// Gets a reference to the static state that is
		/// used for parameter levels referenced from the
		/// locate operations. Note that that one, adding a level to it's
		/// static state will mean it will be permanently used,
		/// including locate mode is not.
		/// </summary>
		public StaticState LocateState
		{
			get
			{
                return this.locateState;
            }
		}

		/// <summary>
		/// Gets a reference to the static state that holds
		/// the default parameter levels of this fixture
		/// </summary>
		public StaticState DefaultState
		{
			get
			{
				return this.defaultState;
			}
		}

		/// <summary>
		/// Obtains the full filename or the cfx file in its
		/// current state
		/// </summary>
		public string FixtureFileFull
		{
			get
			{
				return this.fixtureType.GetFilePath();
			}
		}

		/// <summary>
		/// Obtains the current filename of the cfx file
		/// in its current state
		/// </summary>
		public string FixtureFileName
		{
			get
			{
				return this.fixtureType.GetFileName();
			}
		}

		/// <summary>
		/// Selects this fixture
		/// </summary>
		public void Select()
		{
			this.Selected = true;
		}

		/// <summary>
		/// Empties selection
		/// </summary>
		public void Deselect()
		{
			// Whether mselected = true or false, deslect it
			this.Selected = false;
		}
		
		/// <summary>
		/// Makes this fixture the most-selected fixture
		/// </summary>
		public void SelectMost ()
		{
			this.Selected = true;
			// The root group tracks the most-selected fixture by fixture id.
			AppController.ActiveProject().RootGroup.makeMostSel(this.fixtureId);
		}

		/// <summary>
		/// Gets/Sets whether this fixture is selected
		/// </summary>
		public bool Selected
		{
			get
			{
				// Selection is held only in the project's root group; this fixture keeps no
				// selected flag of its own.
				return AppController.ActiveProject().RootGroup.getFixture(this.fixtureId) != null;
			}
			set
			{
				if (value)
				{
					FixtureItem prepos = new FixtureItem();
					prepos.Fixture = this;
					// The item is placed one unit below and right of the fixture's stored
					// position.
					prepos.SetX (posX + 1);
					prepos.SetY (posY + 1);

					AppController.ActiveProject().RootGroup.addWithPos(
						prepos);
				}
				else
				{
					AppController.ActiveProject().RootGroup.removeFixture(
						fixtureId);
				}
				// disp may be null before a display is attached.
				if (disp != null)
					disp.EndMove();
			}
		}

		/// <summary>
		/// Gets whether this fixture is the most-selected fixture
		/// </summary>
		public bool IsMostSelected
		{
			get
			{
				return AppController.ActiveProject().RootGroup.mostSelFixture == this;
			}
		}


		/// <summary>
		/// Gets/Sets the X position
		/// </summary>
		public int X
		{
			get
			{
				return posX;
			}
			set
			{
				posX = value;	
			}
		}

		/// <summary>
		/// Gets/Sets the Y position
		/// </summary>
		public int Y
		{
			get
			{
				return posY;
			}
			set
			{
				posY = value;	
			}
		}

		/// <summary>
		/// Gets/Sets the page that the fixture is placed on
		/// </summary>
		public int Page
		{
			get
			{
				return pageIndex;
			}
			set
			{
				pageIndex = value;
			}
		}

        public DisplayGroup GetPage()
        {
            // Page -1 is valid and maps to list index 0; each page n maps to index n + 1.
            if (pageIndex >= -1)
            {
                return AppController.ActiveProject().GetMacros()[pageIndex + 1];
            }
            return null;
        }

		/// <summary>
		/// Returns the playback with the specified ID
		/// </summary>
		/// <param name="pbId"></param>
		/// <returns></returns>
		public SyncHub GetPlayback (
			int pbId)
        {
            // The id is a position in this fixture's shape list, in the order of adding; the entry
            // is cast and not checked.
            return (SyncHub)this.shapeGens[pbId];
		}

		/// <summary>
		/// Returns the number of attributes within a fixture
		/// </summary>
		public int AttribCount
		{
			get
			{
				return this.fixtureAttribs.Length;
			}
		}

		/// <summary>
		/// Returns the number of channels within a fixture
		/// </summary>
		public int ChanCount
		{
			get
			{
                if (channels == null)
                {
                    AppController
                            .LogMessage(
                        LogDetail.Important, this,
                            StringDecoder.DecryptString(-580246318));
                    // A missing channel array is logged and reported as one channel, not zero.
                    return 1;
                }
                return channels.Length;
			}
		}

		/// <summary>
		/// Property for getting the fixture name
		/// </summary>
		public string FixtureTypeName
		{
			get
			{
				return fixtureType.GetTitle();
			}
		}

		/// <summary>
		/// Gets/Sets the name of the fixture. DisplayName is
		/// the name used through the desktop and the manager
		/// screen. The full name is "manufacturer copyright
		/// fixture" which is the name of the actual fixture within
		/// the light library
		/// </summary>
		public string DisplayName
		{
			get
			{
				return this.displayName;
			}
			set
			{
				this.displayName = value;
			}
		}

		/// <summary>
		/// Property for getting the manufacturer name
		/// </summary>
		public string Manufacturer
		{
			get
			{
                return this.fixtureType.GetCategory();
			}
		}

		/// <summary>
		/// Gets fixtureId
		/// </summary>
		public int FixtureId
		{
			get
			{
				return this.fixtureId;
			}
			set
			{
				this.fixtureId = value;
			}
		}

		/// <summary>
		/// Gets the address of the fixture
		/// </summary>
		public int BaseAddress
		{
			get
			{
				return this.baseAddress;
			}
			set
			{
				this.baseAddress = value;
			}
		}
		/// <summary>
		/// Obtains the string filename of the fixture symbol image representing it
		/// </summary>
		public string FixtImage
		{
			get
			{
                return this.fixtureType.GetImageName();
			}
		}

		/// <summary>
		/// Obtains the enumeration which indicates where the symbol image came from
		/// </summary>
		public FixtureDefinition.__ImageSource FixtImageSource
		{
			get
			{
				return fixtureType.GetImageSource();
			}
		}

		public Image Image
		{
			get
			{
				return fixtureType.GetImage();
			}
		}


		/// <summary>
		/// Overrides built in ToString Method
		/// </summary>
		public override string ToString()
		{
			// The shown id is one-based: fixture id 0 is shown as 1.
			return (fixtureId + 1).ToString()
				+ StringDecoder.DecryptString(-580159515)
				+ this.DisplayName;
		}

		/// <summary>
		/// Gets the display name of the fixture.
		/// </summary>
		public string DisplayNameWithId
		{
			get
			{
				return (fixtureId + 1).ToString()
					+ StringDecoder.DecryptString(-580159515)
					+ this.DisplayName;
			}
		}



		/// <summary>
		/// Returns true if the fixture is defined as a generic
		/// fixture within the fixture file.
		/// </summary>
		public bool IsGeneric
		{
			get
			{
				// IsGeneric is true when the fixture type has frames.
				return fixtureType.HasFrames();
			}
		}

		/// <summary>
		/// Exposes any channel definitions for these fixture
		/// </summary>
		public ChainEntry[] Channels
		{
			get
			{
                return this.channels;
            }
		}

		/// <summary>
		/// Gets or sets the current z order of this fixture
		/// within its page. 0 is hidden behind all other
		/// fixtures and AttribCount-1 is in front of them all.
		/// 
		/// If this fixture does not currently belong to a page,
		/// it will return -1 or ignore the input,
		/// because it doesn't have a z-order.
		/// </summary>
		public int ZOrder
		{
			get
			{
				DisplayGroup page = GetPage();
				if (page != null)
				{
					return page.IndexOfFixture(
						this);
				}
				else
				{
					return -1;
				}
			}
			set
			{
				DisplayGroup page = GetPage();
				if (page != null)
				{
					// The page does the reordering; value 0 is the back and count - 1 is the
					// front.
					page.MoveFixture(
						this,
						value);
				}
				else
				{
					// Temporarily multiselected fixtures don't have z-orders
					return;
				}
			}
		}

		/// <summary>
		/// Places this fixture in front of all other fixtures on the same page
		/// </summary>
		public void BringToFront()
		{
			DisplayGroup page = GetPage();
			if (page != null)
			{
				// The front is the last index, so a page with 5 fixtures takes ZOrder 4.
				ZOrder = page.GetFixtureCount() - 1;
			}
		}

		/// <summary>
		/// Places this fixture at the back of all other fixtures on the same page
		/// </summary>
		public void SendToBack ()
		{
			// With no page the setter ignores this.
			ZOrder = 0;
		}


		/// <summary>
		/// Resets temp vars for z-order after completing a drag
		/// </summary>
		public void RefreshZOrder()
		{
			zOrderTemp = ZOrder;
		}




		/// <summary>
		/// Gets whether this fixture has the invert X option available in MVC
		/// </summary>
		public bool InvertXAvailable
		{
            get
            {
                foreach (Channel attrib in fixtureAttribs)
                {
                    if (attrib.IsPanChannel())
                    {
                        return true;
                    }
                }
                return false;
            }
		}

		/// <summary>
		/// Gets whether this fixture has the invert Y option available in MVC
		/// </summary>
		public bool InvertYAvailable
		{
            get
            {
                foreach (Channel attrib in fixtureAttribs)
                {
                    if (attrib.IsTiltChannel())
                    {
                        return true;
                    }
                }
                return false;
            }
		}

		/// <summary>
		/// Gets whether this fixture has the Swap XY option available in MVC
		/// </summary>
		public bool SwapXYAvailable
		{
            get
            {
                foreach (Channel attrib in fixtureAttribs)
                {
                    // Swap is only offered when a position attribute that can tilt is laid out on
                    // an axis positioner.
                    if (attrib.GetKind() == AttributeKeys.GetPositionKind() 
                            && attrib.CanTilt())
                    {
                        // shapeable attrib
                        foreach (AttributeEditorBase posedOn in attrib.GetLayers())
                        {
                            if (posedOn is SortableItem3)
                            {
                                // and it's on an axis
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
		}


		public bool InvertX
		{
			get
			{
                return invertX;
            }
			set
			{
				invertX = value;

				// Update direct operations
				foreach (Channel attrib in fixtureAttribs)
				{
					// Only pan attributes take the inversion flag; tilt is handled by InvertY.
					if (attrib.IsPanChannel())
					{
						attrib.SetMaster(
							invertX);
					}
				}
			}
		}

		public bool InvertY
		{
			get
			{
                return invertY;
            }
			set
			{
				invertY = value;

				// Update direct operations
				foreach (Channel attrib in fixtureAttribs)
				{
					if (attrib.IsTiltChannel())
					{
						attrib.SetMaster(
							invertY);
					}
				}
			}
		}

		public bool SwapXY
		{
			get
			{
                return swapXY;
            }
			set
			{
				swapXY = value;

				// Unlike invert X and Y, shapeables
				// look after themselves for swapping.
				// find them.
				ArrayList axisPosers
					= new ArrayList();

				// Every axis positioner on any position attribute is collected, whether or not it
				// can tilt.
				foreach (Channel attrib in fixtureAttribs)
				{
                    if (attrib.GetKind() == AttributeKeys.GetPositionKind())
                    {
                        // and it's shapeable
                        foreach (AttributeEditorBase posedOn in attrib.GetLayers())
                        {
                            if (posedOn is SortableItem3)
                            {
                                // Remember the positioner for later
                                axisPosers.Add(posedOn);
                            }
                        }
                    }
				}

				// Force all shapeables to recalc
				// before reordering, because this
				// could cause them to change shape if
				// it crosses a singularity.
				foreach (SortableItem3 axisPos in axisPosers)
				{
					Channel attr
						= axisPos.ResolveTargetFor(this);

                    if (attr != null)
                    {
                        attr.CopyFromSource();
                    }
                }

				if (swapXY)
				{
					// re-sort
					axisPosers.Sort();

					SortableItem3 context = null;

					// find adjacent in the 2D generators
					foreach (SortableItem3 apr in axisPosers)
					{
						// Positioners are paired two by two on a matching Key, and their target
						// values are swapped; one without a partner is left as it is.
						if (context == null)
						{
							context = apr;
						}
						else if (apr.Key == context.Key)
						{
							Channel.SwapValues(
								apr.ResolveTargetFor(
									this),
								context.ResolveTargetFor(
									this));
							context = null;
						}
						else
						{
							context = apr;
						}
					}
				} // else don't need to do more because axisPosers set to
				// None will just send the point and forget to 2D
			}
		}

		/// <summary>
		/// Forces the specified channel to output in the
		/// given channel output mode
		/// </summary>
		/// <param name="channel"></param>
		/// <param name="mode"></param>
		public void SetChannelMode(
			int channel,
			FixtureAttribApplier.BindingTarget mode)
		{
			if (channel < channels.Length)
			{
				channels[channel].SetItemInfo(
					mode);
			}
		}

		/// <summary>
		/// Gets the current channel output mode of the
		/// specified channel
		/// </summary>
		/// <param name="channel"></param>
		/// <returns></returns>
		public FixtureAttribApplier.BindingTarget GetChannelMode(
			int channel)
		{
			if (channel < channels.Length)
			{
				return channels[channel].GetItemInfo();
			}
			return FixtureAttribApplier.BindingTarget.Off;
		}

		/// <summary>
		/// Determines each channel's mode and palette type
		/// from attributes and colpal overrides.
		/// </summary>
		public void GetModesFromBuilderAndOverride()
		{
			// Reset channel data..
			foreach (ChainEntry chanMoe in channels)
			{
				chanMoe.SetItemInfo(FixtureAttribApplier.BindingTarget.Off);
				chanMoe.source = ChannelPanelControl.DataSource2.None;
			}
			
			// Reset attrib data..
			foreach (Channel attrMod in fixtureAttribs)
			{
				// Only prefixed attributes and those with no channel are reset here; others keep
				// their current mode and palette type.
				if (attrMod.IsPrefixed()
						|| attrMod.Index < 0)
				{
					attrMod.SetChannelMode2(FixtureAttribApplier.BindingTarget.Off);
					attrMod.SetPalType(ChannelPanelControl.DataSource2.None);
				}
			}

			// Override..
			Channel attrib;
			// One colour space is kept per colour cell; the first override to set it binds later
			// mix overrides on that wheel to the same space.
			ColourStack.__ColSpace[] detectedSpace
				= new ColourStack.__ColSpace[colourAttribs.Length];
			for (int palPass = 0;
				palPass < 2; // Pass 0 contains attrib overrides and would have
								// priority over 1 which is any local palOverrides
				palPass++)
			{
				StaticState searchState;
				if (palPass == 0)
				{
					searchState =
						AppController.Show.PrimaryState;
				}
				else
				{
					searchState =
						AppController.Show.ActiveState;
				}
				foreach (FixtureSetting pvalnd in searchState)
				{
					if (pvalnd.Fixture == this)
					{
						attrib
							= AppController.ActiveProject().GetChannelAttribute (
								pvalnd.GetIndex());

						if (attrib != null)
						{
							// Overrides from pass 0 (the primary state) set Override and those from
							// pass 1 (the active state) set Include; both passes write to the same
							// attributes, pass 0 first.
							FixtureAttribApplier.BindingTarget destMode = palPass == 0
								? FixtureAttribApplier.BindingTarget.Override
								: FixtureAttribApplier.BindingTarget.Include;

							// Set mode from palette
							if (!attrib.IsGobo())
							{
								// Non-colour mix attribute
								attrib.SetChannelMode2(destMode);
							}
							else if (attrib.GetOwner() != null)
							{
								// There's a wheel access specified
								// This can happen in theory (albeit rarely),
								// when a builder creates a new
								// fixture type, and imports some mixed
								// chans, leaving the said attributes heading
								// towards the menu option to assign them..

								if (pvalnd.GetFixture().Start != -2f)
								{
									// Not a false value..
									
									// Need to match the attribute to its
									// custom pallete's attr tag
									int idx = 0;
									// The attribute's owner is found by reference among this
									// fixture's colour cells.
									for (; idx < colourAttribs.Length; idx++)
									{
										if (colourAttribs[idx] == attrib.GetOwner())
										{
											break;
										}
									}

									// There should be a known colMix object for it,
									// otherwise it's not linked..
									if (idx >= colourAttribs.Length)
									{
										AppController.LogMessage(
											LogDetail.Important,
											this,
											StringDecoder.DecryptString(-580246281));
									}

									// Allow this only if the attribute has
									// no preset as of yet or it has one which is
									// consistent
									else if (detectedSpace[idx] == ColourStack.__ColSpace.none
										|| detectedSpace[idx] == attrib.GetColourSpace())
									{
										attrib.SetChannelMode2(destMode);

										// May be explicit colour space set via overrides..
										if (detectedSpace[idx] == ColourStack.__ColSpace.none)
										{
											detectedSpace[idx] = attrib.GetColourSpace();
										}
									}
								}
							}
							else
							{
								// A mix attr has no wheel access
								AppController.LogMessage(
									LogDetail.Important,
									this,
									StringDecoder.DecryptString(-580246413));
							}

							// Set numeric or colour space
							if (pvalnd.GetFixture().Start != -2f)
							{
								// Not a false value..
								attrib.SetPalType(
									(pvalnd.subscriptionId < 0)
									? ChannelPanelControl.DataSource2.Numeric
									: ChannelPanelControl.DataSource2.Colour);
							}
						}
					}
				}
			}
		} // get modes from builder

		/// <summary>
		/// Sets the palette mode for the specified channel
		/// </summary>
		/// <param name="channel"></param>
		/// <param name="pType"></param>
		public void SetChannelPalType(
			int channel,
			ChannelPanelControl.DataSource2 pType)
		{
			if (channel < channels.Length)
			{
				channels[channel].source = pType;
			}
		}

		/// <summary>
		/// Gets the palette mode for the specified channel
		/// </summary>
		/// <param name="channel"></param>
		/// <returns></returns>
		public ChannelPanelControl.DataSource2 GetChannelPalType(
			int channel)
		{
			if (channel < channels.Length)
			{
				return channels[channel].source;
			}
			return ChannelPanelControl.DataSource2.None;
		}

		/// <summary>
		/// Obtains the name of the specified channel
		/// </summary>
		/// <param name="chan"></param>
		/// <returns></returns>
		public string GetChannelName(
			int chan)
		{
			if (chan < channels.Length)
			{
				return channels[chan].label;
			}
			
			// Channels past the end get a generated one-based name: channel 7 gets the prefix
			// followed by 8.
			return StringDecoder.DecryptString(-580241218) + (chan + 1);
		}


        /// <summary>
        /// Obtains a list of all attributes that have custom palette set for a particular palette number
        /// </summary>
        /// <param name="palN">Palette number to match to</param>
        /// <returns>List of zero -> attribs</returns>
        public List <FixtureSetting> AttribsWithPallets(
            int palN)
        {
            var attribsWithPals =
                new List <FixtureSetting>();


            foreach (Channel attrib in fixtureAttribs)
            {
                float palAssoc = -1;
                // Only levels above 0 count as palette links; each becomes a setting with weight
                // 1.0.
                if ((palAssoc = AppController.ActiveProject()
                    .GetLevel(attrib.Position, palN)) > 0)
                {
                    attribsWithPals.Add(
                        new FixtureSetting(
                            this,
                            attrib.GetTitle(),
                            new Span(palAssoc),
                            1.0f));
                }
            }


            return attribsWithPals;
        }

		/// <summary>
		/// Goes through specified attrib and adds constituent
		/// colour mixing attributes to specified list
		/// </summary>
		/// <param name="attrib"></param>
		/// <param name="parts"></param>
		internal void AddOppositeMixAttribs (Channel attrib, ArrayList parts)
		{
            if (attrib.IsGobo())
			{
				ArrayList affectedAttrib =
					GetAllColMixAttribsOnWheel(
						AttributeKeys.GetGroupKey(
							attrib.GetTitle()));

				// Parts from the other colour spaces on the same wheel are collected, so an RGB
				// part collects the CMY and HSL parts.
				switch (attrib.GetColourMix())
				{
					case __colMixPart.Red:
					case __colMixPart.Green:
					case __colMixPart.Blue:
						foreach (Channel mixedAttrib in affectedAttrib)
						{
                            if ((mixedAttrib.GetColourMix() != __colMixPart.Red)
                                    && (mixedAttrib.GetColourMix() != __colMixPart.Green)
                                    && (mixedAttrib.GetColourMix() != __colMixPart.Blue))
                            {
                                parts.Add(mixedAttrib);
                            }
						}
						break;

					case __colMixPart.Cyan:
					case __colMixPart.Magenta:
					case __colMixPart.Yellow:
						foreach (Channel mixedAttrib in affectedAttrib)
						{
                            if ((mixedAttrib.GetColourMix() != __colMixPart.Cyan)
                                    && (mixedAttrib.GetColourMix() != __colMixPart.Magenta)
                                    && (mixedAttrib.GetColourMix() != __colMixPart.Yellow))
                            {
                                parts.Add(mixedAttrib);
                            }
						}
						break;

					case __colMixPart.Hue:
					case __colMixPart.Saturation:
					case __colMixPart.Lightness:
						foreach (Channel mixedAttrib in affectedAttrib)
						{
                            if ((mixedAttrib.GetColourMix() != __colMixPart.Hue)
                                    && (mixedAttrib.GetColourMix() != __colMixPart.Saturation)
                                    && (mixedAttrib.GetColourMix() != __colMixPart.Lightness))
                            {
                                parts.Add(mixedAttrib);
                            }
						}
						break;
				}
            }
		}

		/// <summary>
		/// Compares one fixture to another base on order
		/// selection.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
        public int CompareTo(object obj)
        {
            if (obj is Fixture)
            {
                // Ordering is by fixture id. Comparing with a plain int compares it against the
                // id, and any other type throws.
                return this.FixtureId
                    - ((Fixture)obj).FixtureId;
            }
            else if (obj is int)
            {
                return this.FixtureId
                    - (int)obj;
            }
            else
            {
                throw new LightingException(
                    StringDecoder.DecryptString(-580244513));
            }
        }

		/// <summary>
		/// Compares one fixture to another based on their
		/// addresse. Used to order the fixtures before they
		/// go into the send manager.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public int CompareByAddress(object obj)
		{
			Fixture objAsFix
				= obj as Fixture;
			if (objAsFix == null)
			{
				// A non-fixture sorts before this one.
				return 1;
			}
			return
				this.BaseAddress - objAsFix.BaseAddress;
		}

        /// <summary>
        /// Fixture comparer by address
        /// </summary>
        public sealed class FixtureAddressComparer
            : System.Collections.Generic.IComparer<Fixture>
        {
            /// <summary>
            /// Compare
            /// </summary>
            /// <param name="f1"></param>
            /// <param name="f2"></param>
            /// <returns></returns>
            public int Compare(Fixture f1, Fixture f2)
            {
                // f2 null gives 1, while f1 null throws.
                return f1.CompareByAddress(f2);
            }
        }
    } // fixture
} // ns
