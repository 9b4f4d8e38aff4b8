/*
 * ShowData holds one lighting show in memory and reads and writes it as a single XML document. It
 * keeps fixtures with a global index of their channel and colour attributes, interfaces and the
 * universes they carry, timeline items (static states, cues and cue lists), faders, scenes,
 * fixture groups, hotkeys, pulse generators and a grid of slot levels. Most collections are
 * ArrayLists kept sorted, so lookups by id use a binary search: an add inserts at the complement
 * of a failed search and replaces the entry on a hit. Callers learn of changes through delegate
 * fields that the synchronized Add/Remove pairs register. LoadFile first turns every top-level
 * node into list entries, then runs resolve passes in a fixed order, because later items refer to
 * earlier ones by id or attribute position.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using LimeLight;
using System.Threading;
using LimeLight.GUI;
using LimeLight.LLDataStructure;

public sealed partial class ShowData
{
    /// <summary>
    /// Element, attribute and message texts used throughout. LoadFile compares node names against
    /// them exactly. GetTimelineList and GetItemByTypeAndNumber use them to pick a list, and
    /// FindItem returns them as the category of a match. Each is read once, when the type is first
    /// used.
    /// </summary>
    private static readonly string StaticStateTag = StringDecoder.DecryptString(-580130210);
    private static readonly string CueTag = StringDecoder.DecryptString(-580173439);
    private static readonly string CueListTag = StringDecoder.DecryptString(-580173404);
    private static readonly string FixtureGroupTag = StringDecoder.DecryptString(-580243905);
    private static readonly string FixtureTag = StringDecoder.DecryptString(-580180310);
    private static readonly string NoMatchMessage = StringDecoder.DecryptString(-580159745);
    private static readonly string FixtureGroupListTag = StringDecoder.DecryptString(-580240923);
    private static readonly string ExecutorTag = StringDecoder.DecryptString(-580150134);
    private static readonly string FaderTag = StringDecoder.DecryptString(-580138491);
    private static readonly string MasterTag = StringDecoder.DecryptString(-580240314);
    private static readonly string ShortcutTag = StringDecoder.DecryptString(-580250112);
    private static readonly string SettingsTag = StringDecoder.DecryptString(-580156971);
    private static readonly string FormTag = StringDecoder.DecryptString(-580159415);
    private static readonly string PulseGenTag = StringDecoder.DecryptString(-580249152);
    private static readonly string SlotsTag = StringDecoder.DecryptString(-580248267);
    private static readonly string SubPageTag = StringDecoder.DecryptString(-580248379);
    private static readonly string HotkeyMapTag = StringDecoder.DecryptString(-580248368);
    private static readonly string LastGroupIdTag = StringDecoder.DecryptString(-580247815);
    private static readonly string RootTag = StringDecoder.DecryptString(-580247820);
    private static readonly string CreatorVersionAttr = StringDecoder.DecryptString(-580166079);
    private static readonly string SysInfoAttr = StringDecoder.DecryptString(-580162531);
    private static readonly string HeaderComment = StringDecoder.DecryptString(-580247846);
    private static readonly string XmlFilterExt = StringDecoder.DecryptString(-580250778);
    private static readonly string XmlBrowseTitle = StringDecoder.DecryptString(-580247591);
    private static readonly string DllBrowseTitle = StringDecoder.DecryptString(-580247595);
    private static readonly string BrowseButton = StringDecoder.DecryptString(-580158109);
    private static readonly string DefaultButton = StringDecoder.DecryptString(-580158103);
    private static readonly string ConfirmButton = StringDecoder.DecryptString(-580161441);
    private static readonly string DeclineButton = StringDecoder.DecryptString(-580161352);
    private static readonly string LoadProgressTitle = StringDecoder.DecryptString(-580248208);
    private static readonly string LoadProgressMessage = StringDecoder.DecryptString(-580248291);
    /// <summary>
    /// Captions passed to the progress dialog as each kind of node is read, and again during the
    /// resolve passes that follow.
    /// </summary>
    private static readonly string ProgSubControls = StringDecoder.DecryptString(-580248343);
    private static readonly string ProgStaticStates = StringDecoder.DecryptString(-580248447);
    private static readonly string ProgCues = StringDecoder.DecryptString(-580248575);
    private static readonly string ProgCueLists = StringDecoder.DecryptString(-580254731);
    private static readonly string ProgFaders = StringDecoder.DecryptString(-580254844);
    private static readonly string ProgFixtures = StringDecoder.DecryptString(-580254831);
    private static readonly string ProgScenes = StringDecoder.DecryptString(-580254816);
    private static readonly string ProgFixtureGroups = StringDecoder.DecryptString(-580254905);
    private static readonly string ProgShortcuts = StringDecoder.DecryptString(-580254896);
    private static readonly string ProgSettings = StringDecoder.DecryptString(-580254880);
    private static readonly string ProgForms = StringDecoder.DecryptString(-580254969);
    private static readonly string ProgPulseGens = StringDecoder.DecryptString(-580254959);
    private static readonly string ProgHotStates = StringDecoder.DecryptString(-580254936);
    private static readonly string ProgPalettes = StringDecoder.DecryptString(-580255030);
    private static readonly string ProgSlots = StringDecoder.DecryptString(-580254999);
    private static readonly string ProgUserStrings = StringDecoder.DecryptString(-580255093);
    private static readonly string ProgSubPages = StringDecoder.DecryptString(-580255050);
    private static readonly string ProgHotkeyMaps = StringDecoder.DecryptString(-580255159);
    private static readonly string ProgPaletteLinks = StringDecoder.DecryptString(-580255291);
    private static readonly string ProgSubControlCheck = StringDecoder.DecryptString(-580255257);
    private static readonly string ProgSubPageSetup = StringDecoder.DecryptString(-580255325);
    /// <summary>
    /// Pieces of the message logged when cues or cue lists are dropped for lack of a licence mode;
    /// the mode name goes between the prefix and the suffix.
    /// </summary>
    private static readonly string DiscardPrefix = StringDecoder.DecryptString(-580248430);
    private static readonly string DiscardCueSuffix = StringDecoder.DecryptString(-580248393);
    private static readonly string DiscardCueListSuffix = StringDecoder.DecryptString(-580248556);
    private static readonly string SerializationEncoding = StringDecoder.DecryptString(-580255298);
    private static readonly string BadFixtureIdMessage = StringDecoder.DecryptString(-580255548);
    private static readonly string AutoSaveKey = StringDecoder.DecryptString(-580255503);

    /// <summary>
    /// Multicast handlers filled by the synchronized Add/Remove methods below. Each raise site
    /// checks for null first, so raising an event that has no subscribers is a no-op.
    /// </summary>
    private EventHandler interfacesChanged;
    private EventHandler groupsChanged;
    private EventHandler playStarted;
    private EventHandler playStopped;
    private CueSelectedCallback timelineItemAdded;
    private CueSelectedCallback timelineItemRemoved;
    private FixturePairCallback timelineItemReplaced;
    private FixturePairCallback itemChanged;
    private FixtureCallback fixtureAdded;
    private FixtureCallback fixtureRemoved;
    private FixtureCallback fixtureModified;
    private FrameEventHandler channelRemoved;
    private StatusCallback fileRequested;
    /// <summary>
    /// Cached result of NextGroupForFixture: the groups that contain groupSearchFixture, plus the
    /// position of the next one to hand out.
    /// </summary>
    private ArrayList groupSearchResults = new ArrayList();
    private bool autoUpdate = true;
    /// <summary>
    /// Added to by AddInterface only. GetTotalUniverseCount counts afresh instead of reading this
    /// field.
    /// </summary>
    private int totalUniverseCount;
    private int groupSearchIndex;
    private LimeLight.LLDataStructure.Fixture groupSearchFixture;
    public string FilePath;
    /// <summary>
    /// Groups bursts of RootGroup member changes. Each change starts the timer, and the tick stops
    /// it before queueing a single position refresh, so the refresh runs at most once per 500 ms
    /// interval that ends in a tick.
    /// </summary>
    private System.Windows.Forms.Timer groupRefreshTimer = new System.Windows.Forms.Timer();
    private LimeLight.GUI.fixtureDisplay.__FixtDispLayout displayLayout;
    public bool layoutChanged;
    private bool removalCancelled;
    private DataChangedHandler dataChanged;
    public bool ShowAddresses;
    private bool isLoading;
    public bool IsLocked;
    /// <summary>
    /// Twenty on/off flags, written as "hs" entries by WriteHotStates and read back by
    /// LoadHotStates by their id attribute.
    /// </summary>
    public bool[] ConfigFlags = new Boolean[20];
    private int lastGroupId;
    /// <summary>
    /// Forty label slots. Indices 0 to 19 are reached through GetSlotLabel and SetSlotLabel, and 20
    /// to 39 through the Alt variants, which add 20 to the index.
    /// </summary>
    private readonly string[] userStrings;
    /// <summary>
    /// One past the highest slot column known to hold a level. It is raised by SetLevel,
    /// SetSlotLevel and ApplySubControlLevels and handed out by NextSlotIndex.
    /// </summary>
    private int nextSlotIndex;
    private System.Threading.Timer refreshTimer;

    /// <summary>
    /// The timeline lists, faders, scenes and pulse generators are ordered by each item's GetLevel
    /// value, which serves as its number. Fixtures, fixture groups and hotkeys are ordered by their
    /// own comparison, which BinarySearch relies on.
    /// </summary>
    private ArrayList staticStates;
    private ArrayList pendingItems;
    private ArrayList cues;
    private ArrayList cueLists;
    private ArrayList faders;
    private ArrayList fixtures;
    /// <summary>
    /// Global attribute index: an attribute's Position is its index here, and that same number is
    /// its row in levels. Entries are only ever appended, so positions stay stable.
    /// </summary>
    private List<Channel> channelAttributes = new List<Channel>();
    private List<ColourCell> colourAttributes = new List<ColourCell>();
    private ArrayList pulseGens;
    private ArrayList fixtureGroups;
    private ArrayList fixtureDefinitions;
    private ArrayList hotkeys;
    /// <summary>
    /// Twenty-one entries, filled in document order by LoadSlots and written back by SaveMacros,
    /// which skips null entries.
    /// </summary>
    private DisplayGroup[] displayGroups = new DisplayGroup[21];
    /// <summary>
    /// Indexed by logical universe id from 0 to universeCount-1. Each entry holds every physical
    /// universe whose UniID equals that id, and is rebuilt by RebuildUniverses.
    /// </summary>
    private Universe[][] universes;
    /// <summary>
    /// Keyed by IdNamePair.Id. The constructor places an entry under key 0, and LoadFile skips any
    /// node with id 0, so that key is never taken from a file.
    /// </summary>
    private Dictionary<long, IdNamePair> layouts = new Dictionary<long, IdNamePair>();
    /// <summary>
    /// Written by SaveToFile2 through an XmlSerializer for each object's runtime type. LoadFile
    /// appends the loaded hotkey maps and sub pages here, and AddControlMap appends new maps.
    /// </summary>
    private List<object> extraObjects = new List<object>();
    private List<SubPageControl> subPages = new List<SubPageControl>();
    private List<HotkeyControlMap> hotkeyMaps = new List<HotkeyControlMap>();
    /// <summary>
    /// Taken from the creator-version attribute of the root element and passed to every item
    /// constructor during the load, so those constructors can read older layouts.
    /// </summary>
    private float fileVersion = 1f;
    private ArrayList scenes;
    private ArrayList interfaces;
    private List<ControlGroup> presets;
    private ArrayList timeSources;
    private ArrayList slotSettings = new ArrayList();
    private ArrayList slotCache = new ArrayList();
    /// <summary>
    /// levels[attribute position, slot column]. The value -1 means the attribute has no level in
    /// that slot, which is why every cell is reset right after allocation.
    /// </summary>
    private float[,] levels;
    public LimeLight.LLDataStructure.fixtureGroup RootGroup;
    public FixtureDisplayState TargetSelector;
    private AccessLevel2 accessLevel;

    public ShowData(AccessLevel2 b)
    {
        accessLevel = b;
        staticStates = new ArrayList();
        pendingItems = new ArrayList();
        cues = new ArrayList();
        cueLists = new ArrayList();
        faders = new ArrayList();
        fixtures = new ArrayList();
        interfaces = new ArrayList();
        presets = new List<ControlGroup>();
        scenes = new ArrayList();
        pulseGens = new ArrayList();
        fixtureGroups = new ArrayList();
        fixtureDefinitions = new ArrayList();
        hotkeys = new ArrayList();
        timeSources = new ArrayList();

        // 10001 rows by 1000 columns of 4-byte floats is 10,010,000 cells, about 40 MB, allocated
        // for every instance, including the one Clone creates.
        levels = new float[10001, 1000];

        userStrings = new String[40];
        // New float arrays hold 0, which would read as a real level, so each column is filled with
        // -1 before anything reads the grid.
        ResetAllLevels();

        RootGroup = new LimeLight.LLDataStructure.fixtureGroup(0.0, "Global fixture group"); //This is the static fixture group
        // Each change to the setup filter calls OnSettingsFilterChanged, which calls
        // ApplySettings.
        SettingsStore.AddSourceTwoChanged(new FilterCallback(OnSettingsFilterChanged));

        // Reserves layout key 0 for this entry. LoadFile never adds a node under that key.
        IdNamePair stateControl = new IdNamePair("Global Mixer State");
        stateControl.Id = 0; layouts.Add(0, stateControl);

        InitFadeCurves();

        // Starting the timer, rather than refreshing at once, lets a run of membership changes
        // share the one refresh queued by OnGroupRefreshTick.
        RootGroup.MembersChanged += new EventHandler(delegate(object sender, EventArgs e) { groupRefreshTimer.Start(); });
        groupRefreshTimer.Interval = 500;
        groupRefreshTimer.Tick += new EventHandler(OnGroupRefreshTick);

        // The first position update runs on a thread-pool thread, so construction does not wait
        // for it.
        WaitCallback cb = new WaitCallback(RootGroup.UpdatePosFromScreen);
        ThreadPool.QueueUserWorkItem(cb);
    }

    /// <summary>
    /// Written as the creator-version attribute of every saved file.
    /// </summary>
    public static float Version = 1.1f;

    /// <summary>
    /// Synchronized locks the instance for each Add/Remove call, so two threads subscribing at once
    /// cannot lose a handler during the delegate combine.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddInterfacesChanged(EventHandler b)
    {
        interfacesChanged += b;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveInterfacesChanged(EventHandler b)
    {
        interfacesChanged -= b;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddGroupsChanged(EventHandler b)
    {
        groupsChanged += b;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveGroupsChanged(EventHandler b)
    {
        groupsChanged -= b;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddPlayStarted(EventHandler b)
    {
        playStarted += b;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemovePlayStarted(EventHandler b)
    {
        playStarted -= b;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddPlayStopped(EventHandler b)
    {
        playStopped += b;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemovePlayStopped(EventHandler b)
    {
        playStopped -= b;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddTimelineItemAdded(CueSelectedCallback b)
    {
        timelineItemAdded += b;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveTimelineItemAdded(CueSelectedCallback b)
    {
        timelineItemAdded -= b;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddTimelineItemRemoved(CueSelectedCallback b)
    {
        timelineItemRemoved += b;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveTimelineItemRemoved(CueSelectedCallback b)
    {
        timelineItemRemoved -= b;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddTimelineItemReplaced(FixturePairCallback b)
    {
        timelineItemReplaced += b;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveTimelineItemReplaced(FixturePairCallback b)
    {
        timelineItemReplaced -= b;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddItemChanged(FixturePairCallback b)
    {
        itemChanged += b;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveItemChanged(FixturePairCallback b)
    {
        itemChanged -= b;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddFixtureAdded(FixtureCallback b)
    {
        fixtureAdded += b;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveFixtureAdded(FixtureCallback b)
    {
        fixtureAdded -= b;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddFixtureRemoved(FixtureCallback b)
    {
        fixtureRemoved += b;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveFixtureRemoved(FixtureCallback b)
    {
        fixtureRemoved -= b;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddFixtureModified(FixtureCallback b)
    {
        fixtureModified += b;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveFixtureModified(FixtureCallback b)
    {
        fixtureModified -= b;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddChannelRemoved(FrameEventHandler b)
    {
        channelRemoved += b;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveChannelRemoved(FrameEventHandler b)
    {
        channelRemoved -= b;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddFileRequested(StatusCallback b)
    {
        fileRequested += b;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveFileRequested(StatusCallback b)
    {
        fileRequested -= b;
    }

    /// <summary>
    /// Sets every slot column back to -1 in every row that ResetLevelColumn covers.
    /// </summary>
    private void ResetAllLevels()
    {
        // GetLength(1) is 1000, so every slot column is visited.
        for (int i = 0; i < levels.GetLength(1); i++)
        {
            ResetLevelColumn(i);
        }
    }

    private void ResetLevelColumn(int col)
    {
        for (int i = 0; i < 10000; i++)
            levels[i, col] = -1f;
    }

    /// <summary>
    /// Stopping the timer first makes each burst of member changes yield one queued refresh instead
    /// of one every 500 ms.
    /// </summary>
    private void OnGroupRefreshTick(object sender, EventArgs e)
    {
        groupRefreshTimer.Stop();
        WaitCallback cb = new WaitCallback(RootGroup.UpdatePosFromScreen);
        ThreadPool.QueueUserWorkItem(cb);
    }

    /// <summary>
    /// Shapes are added per scene in scene-list order, but within each scene from the last index
    /// down. A scene holding three shapes adds shape 2, then 1, then 0.
    /// </summary>
    public ArrayList CollectSceneSteps() //Creates a flat ArrayList of the shapes of all scenes
    {
        ArrayList outList = new ArrayList();
        for (int fixtGroupId = 0; fixtGroupId < scenes.Count; fixtGroupId++)
        {
            FixtureGroup2 currFixtGroup = (FixtureGroup2)scenes[fixtGroupId];
            int fixtCount = currFixtGroup.CountShapes();
            while (fixtCount-- > 0)
                outList.Add(currFixtGroup.GetShapeAt(fixtCount));
        }
        return outList;
    }

    /// <summary>
    /// Passes null to SetExtraItems on every scene. Scenes stay in the list.
    /// </summary>
    public void ClearScenes()
    {
        foreach (FixtureGroup2 currFixtGroup in scenes)
            currFixtGroup.SetExtraItems(null);
    }

    /// <summary>
    /// Returns the end of the highest-reaching fixture on the universe, i.e. the lowest address
    /// past every fixture there. A fixture at 1 with 4 channels and one at 10 with 6 give 16. A
    /// universe with no fixtures gives 0.
    /// </summary>
    public int GetUsedChannels(int universeId)
    {
        int minNextAddress = 0;
        foreach (Fixture fix in fixtures)
        {
            if (fix.FixtUniverse == universeId)
            {
                if (fix.BaseAddress + fix.ChanCount > minNextAddress)
                    minNextAddress = fix.BaseAddress + fix.ChanCount;
            }
        }
        return minNextAddress;
    }

    public int GetInterfaceCount()
    {
        return interfaces.Count; // Return the number of interfaces
    }

    /// <summary>
    /// Unlike DisconnectInterfaces, this also empties the list, so interface ids and GetInterface
    /// indices start again from 0 on the next AddInterface.
    /// </summary>
    public void DisconnectAllInterfaces()
    {
        for (int i = 0; i < interfaces.Count; i++)
        {
            ((LimeLight.LLDataStructure.Interface)interfaces[i]).Disconnect();
            interfaces[i] = null;
        }
        interfaces.Clear();
    }

    //Adds a router to the configuration structure
    public void AddInterface(LimeLight.LLDataStructure.Interface inter)
    {
        // The new id equals the list count before the add, so interfaces added in turn get 0, 1, 2
        // and so on, and the id matches the index GetInterface uses.
        inter.InterfaceID = interfaces.Count; //Assign an ID to be used when locating a router
        // A configuration change on any interface is forwarded to interfacesChanged subscribers
        // through OnInterfaceConfigurationChanged.
        inter.ConfigurationChanged += new EventHandler(OnInterfaceConfigurationChanged);
        totalUniverseCount += inter.UniverseCount;
        interfaces.Add(inter);
    }

    public LimeLight.LLDataStructure.Interface GetInterface(int interfaceIndex) //Gets the interface at a given interface address
    {
        return (LimeLight.LLDataStructure.Interface)interfaces[interfaceIndex];
    }

    /// <summary>
    /// Linear search by id. Returns null when no interface carries it.
    /// </summary>
    public LimeLight.LLDataStructure.Interface FindInterfaceById(int uniqueId) //Gets the interface with the given ID
    {
        foreach (LimeLight.LLDataStructure.Interface inter in interfaces)
            if (inter.InterfaceID == uniqueId)
                return inter;
        return null;
    }

    public int InterfaceCount() // Count of INTERFACES
    {
        return interfaces.Count;
    }

    /// <summary>
    /// Re-raises the change with this ShowData as sender, so subscribers do not need to know which
    /// interface fired.
    /// </summary>
    private void OnInterfaceConfigurationChanged(object sender, EventArgs e) //Some properties of a setup have changed
    {
        if (interfacesChanged != null)
            interfacesChanged(this, new EventArgs());
    }

    public void StartAllOutput()  //Tells all the LLDataStructure.Interfaces to start a thread to begin outputting
    {
        foreach (LimeLight.LLDataStructure.Interface currInter in interfaces)
            currInter.StartOutput();
    }

    public void DisconnectInterfaces() //Disconnects from all LLDataStructure.Interfaces
    {
        foreach (LimeLight.LLDataStructure.Interface currInter in interfaces)
            currInter.Disconnect();
    }

    public void ZeroAllInterfaceChannels() //Sets all channel values in all LLDataStructure.Interfaces to 0
    {
        foreach (LimeLight.LLDataStructure.Interface currInter in interfaces)
            currInter.ZeroAllChannels();
    }

    /// <summary>
    /// Acts only when the licence lacks the entitlement. Universes of every interface the licence
    /// does not allow get UniID -1, which no logical id from 0 upward matches, so the rebuild
    /// leaves them out of every universe.
    /// </summary>
    public void ResetUniverseAssignments()
    {
        if (!AppController.LicenseGate.HasEntitlement())
        {
            //Unassign all universe ID's
            foreach (LimeLight.LLDataStructure.Interface inter in interfaces)
            {
                if (!AppController.LicenseGate.IsInterfaceUsable(inter))
                {
                    foreach (LimeLight.LLDataStructure.Universe uni in inter.Universes)
                        uni.UniID = -1;
                }
            }
            RebuildUniverses(); // Rebuild our details from the configuration.
        }
    }

    //###########################################################################################
    //Firmware Management
    //###########################################################################################

    public void ClearPresets()
    {
        presets.Clear();
    }

    /// <summary>
    /// A preset whose Name matches one already held is ignored, so the first one added under a name
    /// wins.
    /// </summary>
    public void AddPreset(ControlGroup fw)
    {
        bool concurrentFirmware = false;
        foreach (ControlGroup listFirmware in presets)
        {
            if (fw.Name == listFirmware.Name)
            {
                concurrentFirmware = true;
                break;
            }
        }

        if (!concurrentFirmware)
        {
            presets.Add(fw);
        }
    }

    //###########################################################################################
    //Universe Management
    //###########################################################################################

    public int GetTotalUniverseCount() // Gets the count of all of the universes available on all interfaces
    {
        int universeCount = 0;
        foreach (LimeLight.LLDataStructure.Interface inter in interfaces)
        {
            universeCount += inter.UniverseCount;
        }
        return universeCount;
    }

    /// <summary>
    /// Counts universes across interfaces in list order. With two interfaces carrying 2 and 4
    /// universes, index 3 is the second universe of the second interface. Interfaces whose
    /// Universes is null add nothing, and an index past the end gives null.
    /// </summary>
    public LimeLight.LLDataStructure.Universe GetUniverseAt(int universeIndex) // Returns a universe based on an index across all configured devices
    {
        int curIndex = 0;
        foreach (LimeLight.LLDataStructure.Interface currInterface in interfaces)
        {
            if (currInterface.Universes != null)
            {
                foreach (LimeLight.LLDataStructure.Universe currUniverse in currInterface.Universes)
                {
                    if (universeIndex == curIndex++)
                    {
                        return currUniverse;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Every interface receives Locate. Only the one whose id matches gets true, so the others are
    /// told to stop.
    /// </summary>
    public void LocateInterface(int uniqueInterfaceId)
    {
        foreach (LimeLight.LLDataStructure.Interface uni in interfaces)
            uni.Locate(uni.InterfaceID == uniqueInterfaceId); // Invokes TRUE if IDs are equal
    }

    public void StopLocateAll()
    {
        foreach (LimeLight.LLDataStructure.Interface uni in interfaces)
            uni.StopLocate();
    }

    // Sets the number of universes available to devices
    public void SetUniverseCount(int maxPhysicalUniverses)
    {
        universeCount = maxPhysicalUniverses;
    }

    public void SetUniverseCountAndRebuild(int maxPhysicalUniverses)
    {
        System.Console.WriteLine("maxPU reset by ");
        universeCount = maxPhysicalUniverses;
        RebuildUniverses();
    }

    public int GetUniverseCount()
    {
        return universeCount;
    }

    public LimeLight.LLDataStructure.Universe GetFirstUniverse(int universe)
    {
        LimeLight.LLDataStructure.Universe[] uniArray = GetUniversesById(universe);
        if (uniArray != null)
            return uniArray[0];
        return null;
    }

    /// <summary>
    /// Returns null outside 0 to universeCount-1. After RebuildUniverses every in-range entry holds
    /// at least one universe.
    /// </summary>
    public LimeLight.LLDataStructure.Universe[] GetUniversesById(int universe)
    {
        if ((universe >= 0) && (universe < universeCount))
        {
            return universes[universe];
        }
        else
        {
            return null;
        }
    }

    // Collects all physical universes assigned to the given universe ID
    private Universe[] CollectUniverses(int universe)
    {
        ArrayList univArray = new ArrayList();
        for (int i = 0; i < InterfaceCount(); i++)
        {
            LimeLight.LLDataStructure.Interface inter = GetInterface(i);
            inter.EnterUniverse();
            try
            {
                if (inter.SysId == "LimeNode")
                {
                    Console.WriteLine("pi number of unis" + inter.UniverseCount);
                }
                if (inter.UniverseCount > 0)
                {
                    foreach (Universe uni in inter.Universes)
                    {
                        if (uni.UniID == universe)
                        {
                            univArray.Add(uni);
                        }
                    }
                }
            }
            finally
            {

                // Paired with EnterUniverse above. Without it the interface would stay entered
                // after an exception.
                inter.ExitUniverse();
            }
        }

        if (univArray.Count > 0)
        {
            Universe[] outArray = new Universe[univArray.Count];
            for (int i = 0; i < univArray.Count; i++)
            {
                outArray[i] = (Universe)univArray[i];
            }
            return outArray;
        }
        return null;
    }

    // This returns a composite human readable string consisting of the main UniverseSysId
    // followed by the number of other ITEMS found in that UniverseID on the device 
    public string GetUniverseLabel(int universeId)
    {
        Universe[] uniArray = GetUniversesById(universeId); // this picks out the correct universe (all for each 'super' Uni)
        string s = "Universe " + (universeId + 1).ToString() + " Not in use";

        if (uniArray != null && uniArray.Length > 0)
        {

            s = uniArray[0].ToString();

            if (uniArray.Length > 1)
            {
                int remain = uniArray.Length - 1;
                s = s + " + " + remain.ToString() + " other Universe" + ((remain == 1) ? string.Empty : "s");
            }
        }

        return s;
    }

    // This returns a Universe based on the ID
    public Universe FindUniverseBySysId(string uniSysId)
    {
        int firstSpaceIndex = uniSysId.IndexOf(' ');

        string interSysId = uniSysId;

        if (firstSpaceIndex >= 0)
        {
            interSysId = uniSysId.Substring(0, firstSpaceIndex);
            uniSysId.Substring(firstSpaceIndex + 1);
        }

        // Search for the first interface with a matching ID
        for (int i = 0; i < InterfaceCount(); i++)
        {
            LimeLight.LLDataStructure.Interface interf = GetInterface(i);
            if (interf.SysId == interSysId)
            {
                // Held across the scan. The finally still releases the interface when the return
                // inside the loop leaves early.
                interf.EnterUniverse();
                try
                {
                    // Go through the universes and find the first one with a matching ID
                    if (interf.Universes != null)
                    {
                        foreach (Universe univ in interf.Universes)
                        {
                            if (interf.GetUniverseSysId(univ.IDOnInterface) == uniSysId)
                            {
                                return univ;
                            }
                        }
                    }
                }
                finally
                {
                    interf.ExitUniverse();
                }
            }
        }
        return null; // failure
    }

    /// <summary>
    /// Skipped while isLoading is set. LoadFile populates every fixture after reading the nodes, so
    /// channel outputs are worked out once against the complete setup.
    /// </summary>
    public void UpdateInvalidChannels() //Rebuilds the channel outputs in assigned fixtures - for when change in interface is made
    {
        if (isLoading)
            return;

        foreach (Fixture fixt in fixtures)
        {
            fixt.UpdateInvalidChannelOutputs();
        }
    }

    //###########################################################################################
    //Fixture management
    //###########################################################################################

    public LimeLight.LLDataStructure.Fixture CreateFixture(string newFixtureFileFull) // Adds a fixture with no address to the list and returns that fixture
    {
        return CreateFixtureAt(newFixtureFileFull, -1); // add with no address
    }

    // This function will attempt to add a fixture with a particular base address and return the resulting fixture
    public Fixture CreateFixtureAt(string newFixtureFileFull, int baseAddr)
    {
        Fixture ret = null;

        try
        {
            ret = new Fixture(newFixtureFileFull, baseAddr);
        }
        catch (PluginException rexc)
        {
            ErrorReporter.ReportException(rexc);
        }

        if (ret != null)
        {
            // AddFixture keeps the list in comparison order, and FindFixtureById searches it by an
            // int id, so the last entry holds the highest id. With ids 0, 1 and 4 the new fixture
            // gets 5. An empty list gives 0.
            ret.FixtureId = (fixtures.Count == 0) ? 0 : ((Fixture)fixtures[fixtures.Count - 1]).FixtureId + 1;
            AddFixture(ret);
        }

        return ret;
    }

    /// <summary>
    /// A fixture matches when the address falls in [BaseAddress, BaseAddress + ChanCount). For base
    /// 10 with 6 channels, addresses 10 to 15 match and 16 does not. The first match in list order
    /// wins.
    /// </summary>
    public LimeLight.LLDataStructure.Fixture FindFixtureAtAddress(int pbaddress, int puid)
    {
        foreach (LimeLight.LLDataStructure.Fixture fixt in fixtures)
        {
            if (fixt.FixtUniverse == puid)
            {
                if ((pbaddress == fixt.BaseAddress) || ((pbaddress > fixt.BaseAddress) && (pbaddress < (fixt.BaseAddress + fixt.ChanCount))))
                    return fixt;
            }
        }
        return null;
    }

    // This adds the fixture in question, but sorted by id
    public void AddFixture(LimeLight.LLDataStructure.Fixture fixt) //Specifically adds the given fixture
    {
        try
        {
            // An invalid fixture type is refused with a warning before the list is touched.
            if (!fixt.FixtureType.isValid)
            {
                string txt = "Fixture type handler not yet written.";
                MessageBox.Show(txt, "LimeLight", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            int itemLocIndex = fixtures.BinarySearch(fixt); // Get the potential location of this item
            if (itemLocIndex >= 0) return;  //If the BinarySearch returns >0 the item is in the list
            //else bitwise complement to get the location of the next highest item
            fixtures.Insert(~itemLocIndex, fixt);
            fixt.Populate(this);
            RegisterAttributes(fixt);
            if (fixtureAdded != null)
                fixtureAdded(new FixtureEventArgs(fixt));
        }
        catch (Exception e)
        {
            // Any failure from Populate, registration or a subscriber is logged and shown, but the
            // fixture may already be in the list by then.
            AppController.Log(LimeLight.LogDetail.Normal, this, e.Message, "LimeLightSettings.AddFixtureSorted - Unable to add fixture." + fixt.ToString());
            MessageBox.Show(e.Message, "Alert", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Attributes with Position -1 get the next free global index and are appended. Those already
    /// positioned are skipped. If the list holds 40 channels and the fixture brings 6 new ones,
    /// they receive 40 to 45. Capacity is reserved up front, then trimmed.
    /// </summary>
    private void RegisterAttributes(LimeLight.LLDataStructure.Fixture fixt)
    {
        // Add the attributes to global lists, get the global index right / consistent
        int globalAttributeCount = channelAttributes.Count;
        channelAttributes.Capacity = globalAttributeCount + fixt.Attributes.Length;
        foreach (Channel currAttribute in fixt.Attributes)
        {
            if (currAttribute.Position == -1)
            {
                // New to this fixture
                currAttribute.Position = globalAttributeCount++;
                channelAttributes.Add(currAttribute);
            }
        }

        channelAttributes.TrimExcess();
        // Colour attributes follow the same scheme in their own list with their own numbering, and
        // are only touched when the fixture has any.
        if (fixt.ColAttribCount > 0)
        {
            globalAttributeCount = colourAttributes.Count;
            colourAttributes.Capacity = globalAttributeCount + fixt.ColAttribCount;
            foreach (ColourCell currAttribute in fixt.ColourAttributes)
            {
                if (currAttribute.Position == -1)
                {
                    // New to this fixture
                    currAttribute.Position = globalAttributeCount++;
                    colourAttributes.Add(currAttribute);
                }
            }
            colourAttributes.TrimExcess();
        }
    }

    public LimeLight.LLDataStructure.Fixture GetFixtureByIndex(int fixtIndex) //Gets the fixture in the list with the given index number
    {
        return (Fixture)fixtures[fixtIndex];
    }

    /// <summary>
    /// BinarySearch with an int relies on the fixture comparison accepting an int id. An
    /// ArgumentOutOfRangeException from the search is logged and gives null.
    /// </summary>
    public LimeLight.LLDataStructure.Fixture FindFixtureById(int uniqueId)
    {
        try
        {
            int itemLocIndex = fixtures.BinarySearch(uniqueId);
            if (itemLocIndex < 0) return null;
            return (Fixture)fixtures[itemLocIndex];
        }
        catch (ArgumentOutOfRangeException e)
        {
            AppController.TryLog(this, e.Message, "LimeLightSettings.sucheFixtur: Unii gedriekt wert bei " + uniqueId.ToString());
            return null;
        }
    }

    /// <summary>
    /// Follows BinarySearch: a negative result is the complement of where a fixture with that id
    /// would be inserted.
    /// </summary>
    public int IndexOfFixtureId(int uniqueId)
    {
        return fixtures.BinarySearch(uniqueId);
    }

    /// <summary>
    /// Linear search by exact DisplayName. The first match in id order is returned.
    /// </summary>
    public LimeLight.LLDataStructure.Fixture FindFixtureByName(string displayName)
    {
        foreach (Fixture fixt in fixtures)
        {
            if (fixt.DisplayName == displayName)
            {
                return fixt;
            }
        }
        return null;
    }

    public int FixtureCount() //Gets the count of all fixtures
    {
        return fixtures.Count;
    }

    /// <summary>
    /// Removes by reference. The removal is passed on to the fixtures form and to fixtureRemoved
    /// subscribers, then an auto save may follow.
    /// </summary>
    public void RemoveFixture(LimeLight.LLDataStructure.Fixture fixt)
    {
        fixtures.Remove(fixt);
        FormHost fixtForm = FormManager.GetOrCreateForm(__FormTypes.Fixtures, false);
        if (fixtForm != null)
            ((FixturePageForm)fixtForm.GetForm()).ShowFixture(fixt); // hack to make it update if it is shown, but not build the form if not already visible
        if (fixtureRemoved != null)
            fixtureRemoved(new FixtureEventArgs(fixt));
        AppController.AutoSaveIfNeeded();
    }

    /// <summary>
    /// Successive calls with the same fixture cycle through the groups that contain it. For groups
    /// A and B the calls return A, B, A, and so on. Null is returned when the fixture is in no
    /// group.
    /// </summary>
    public LimeLight.LLDataStructure.fixtureGroup NextGroupForFixture(LimeLight.LLDataStructure.Fixture fixt)
    {
        // A different fixture rebuilds the list. For the same fixture the list is a snapshot, so
        // groups added later are only seen after ResetGroupCycle or a call for another fixture.
        if (fixt != groupSearchFixture) //The fixture is new
        {
            //Reset the fixture to search and the index to zero
            groupSearchFixture = fixt;
            groupSearchIndex = 0;
            groupSearchResults.Clear();
            foreach (LimeLight.LLDataStructure.fixtureGroup currGroup in fixtureGroups)
            {
                if (currGroup.getFixture(groupSearchFixture.FixtureId) != null)
                {
                    groupSearchResults.Add(currGroup);
                }
            }
        }

        //Now either move to the next group containg the fixture, or return null since no new data has been found
        if (groupSearchResults.Count > 0)
        {
            LimeLight.LLDataStructure.fixtureGroup retVal = (LimeLight.LLDataStructure.fixtureGroup)groupSearchResults[groupSearchIndex];

            //Increment the fixtureGroup hitcounter, resetting it if we run past the end of the list
            groupSearchIndex++;
            if (groupSearchIndex >= groupSearchResults.Count)
                groupSearchIndex = 0;

            return retVal;
        }
        return null;
    }

    /// <summary>
    /// Clearing groupSearchFixture makes the next NextGroupForFixture call rebuild, even for the
    /// same fixture.
    /// </summary>
    public void ResetGroupCycle()
    {
        groupSearchIndex = 0;
        groupSearchFixture = null;
        groupSearchResults.Clear();
    }

    //###########################################################################################
    //Fixture Type XML Management
    //###########################################################################################

    public FixtureDefinition GetOrCreateFileEntry(string forType, string rootNode)
    {
        foreach (FixtureDefinition currDoc in fixtureDefinitions)
        {
            if (currDoc.GetOriginalPath() == forType)
            {
                return currDoc;
            }
        }

        // Create a new document
        FixtureDefinition newDoc = new FixtureDefinition();
        newDoc.AddConfigDirectoryMissing(new StatusCallback(OnFileRequested));
        newDoc.AddFileMissing(new StatusCallback(OnFileRequested));
        newDoc.AddImageDirectoryMissing(new StatusCallback(OnFileRequested));
        newDoc.SetFilePaths(forType, rootNode);
        fixtureDefinitions.Add(newDoc);
        return newDoc;
    }

    /// <summary>
    /// The answer goes back through fileArgs.notes. When the user picks the standard choice or
    /// cancels the file dialog, notes is left as it was.
    /// </summary>
    private void OnFileRequested(StatusEventArgs fileArgs)
    {
        // detailText equal to XmlFilterExt marks a folder request, which picks the folder title
        // and, below, a folder browser. Any other detailText is used as the file dialog filter.
        string title = (fileArgs.detailText == XmlFilterExt) ? XmlBrowseTitle : DllBrowseTitle;

        MessageDialog.MessageResult drChoice = MessageDialog.ShowMessage(fileArgs.primaryText + " is part of LimeLight.  Would you like to browse for your own " + title, "Choose Standard or Custom", BrowseButton, DefaultButton, string.Empty);
        if (drChoice == MessageDialog.MessageResult.Yes)
        {
            if (fileArgs.detailText == XmlFilterExt)
            {
                FolderBrowserDialog browse = new FolderBrowserDialog();
                browse.ShowNewFolderButton = false;
                browse.Description = fileArgs.secondaryText;
                browse.ShowDialog(FormManager.GetMainWindow());
                fileArgs.notes = browse.SelectedPath; //Assign the information to the recipient's property
            }
            else
            {
                OpenFileDialog browse = new OpenFileDialog();
                browse.Title = fileArgs.secondaryText;
                browse.Filter = fileArgs.detailText;
                browse.Multiselect = false;

                if (browse.ShowDialog(FormManager.GetMainWindow()) == DialogResult.OK)
                {
                    FileInfo incomingFileInfo = new FileInfo(browse.FileName);
                    DirectoryInfo supportDirectory = new DirectoryInfo(AppController.Paths.GetFixturesFolder());

                    // make sure the dll is in the Support Files folder to make finding it simple
                    if (string.Compare(
                        Path.GetFullPath(incomingFileInfo.DirectoryName).TrimEnd('\\'),
                        Path.GetFullPath(supportDirectory.FullName).TrimEnd('\\'), StringComparison.InvariantCultureIgnoreCase) != 0)
                    {
                        drChoice = MessageDialog.ShowMessage(incomingFileInfo.Name + " is not in the LimeLight Support Files folder.\n\nWould you like copy it to the LimeLight Support Files folder?", "DLL Not in Support Files Folder", ConfirmButton, DeclineButton, string.Empty);

                        if (drChoice == MessageDialog.MessageResult.Yes)
                        {
                            String supportFolderName = supportDirectory.FullName;
                            if (!supportFolderName.EndsWith(Path.DirectorySeparatorChar.ToString()))
                            {
                                supportFolderName += Path.DirectorySeparatorChar.ToString();
                            }
                            String copyToFileName = supportFolderName + incomingFileInfo.Name;

                            try
                            {
                                // Overwrites a file of the same name in the support folder. Only a
                                // successful copy points notes at the copy. A failed copy leaves
                                // notes unchanged and shows the error.
                                incomingFileInfo.CopyTo(copyToFileName, true);
                                fileArgs.notes = copyToFileName;
                            }
                            catch (Exception e)
                            {
                                MessageDialog.ShowMessage("Unable to copy file!\n" + e.Message, "ERROR", ConfirmButton, string.Empty, string.Empty);
                            }
                        }
                    }
                    else
                    {
                        fileArgs.notes = browse.FileName; //Assign the information to the recipient's property
                    }
                }
            }
        }
    }

    /// <summary>
    /// The loop does not stop at the first hit, so the last entry with that path is the one
    /// removed. It is kept while any fixture still uses the path.
    /// </summary>
    public void RemoveFileEntry(string xmlFileLocation)
    {
        FixtureDefinition holderToRemove = null;
        foreach (FixtureDefinition currDoc in fixtureDefinitions)
        {
            if (currDoc.GetFilePath() == xmlFileLocation)
            {
                holderToRemove = currDoc;
            }
        }

        if (holderToRemove != null)
        {
            foreach (Fixture fixt in fixtures)
            {
                if (fixt.FixtureFileFull == holderToRemove.GetFilePath()) //Still has a fixture using this file
                {
                    // strictly only remove if no fixtures still referencing this XML.
                    return;
                }
            }
            fixtureDefinitions.Remove(holderToRemove);
        }
    }

    //###########################################################################################
    //PulseGenerator management
    //###########################################################################################

    private void LoadPulseGen(XmlNode node, float versCompat)
    {
        LimeLight.LLDataStructure.PulseGen currPulseGen = new LimeLight.LLDataStructure.PulseGen(node, versCompat);
        pulseGens.Add(currPulseGen);
    }

    //###########################################################################################
    //fixtureGroup management
    //###########################################################################################

    public void AddFixtureGroup(LimeLight.LLDataStructure.fixtureGroup grp)
    {
        InsertFixtureGroup(grp);
        AppController.AutoSaveIfNeeded();
        if (groupsChanged != null)
            groupsChanged(this, new EventArgs());
    }

    //Creates a new fixtureGroup from XML node
    private void LoadFixtureGroup(XmlNode node)
    {
        // Read with the file's version, then inserted like any other group.
        LimeLight.LLDataStructure.fixtureGroup newGroup = new LimeLight.LLDataStructure.fixtureGroup(node, fileVersion);
        InsertFixtureGroup(newGroup);
    }

    /// <summary>
    /// Keeps fixtureGroups in comparison order for GetFixtureGroupByNumber. A group equal to one
    /// already held is ignored.
    /// </summary>
    private void InsertFixtureGroup(LimeLight.LLDataStructure.fixtureGroup grp)
    {
        int itemLocIndex = fixtureGroups.BinarySearch(grp); //Find the index to
        if (itemLocIndex >= 0) return; //Exit if item already exists
        fixtureGroups.Insert(~itemLocIndex, grp); //Insert the item in the correct position
    }

    //###########################################################################################
    //Internal Fader management
    //###########################################################################################

    private void StoreItem(ArrayList list, Fixture2 item)
    {
        int itemLocIndex = 0;

        if (!Fixture2.BinarySearchByValue(ref list, item.GetLevel(), ref itemLocIndex))
        {
            list.Insert(itemLocIndex, item);
            if (timelineItemAdded != null)
                timelineItemAdded(new CueSelectedEventArgs(item));
        }
        else
        {
            Fixture2 oldFader = (Fixture2)list[itemLocIndex];
            list[itemLocIndex] = item;
            oldFader.MarkDataReady();
            if (timelineItemReplaced != null)
                timelineItemReplaced(new FixturePairEventArgs(oldFader, item)); //Cue, CueList or StaticState changed according to the list
        }
        AppController.AutoSaveIfNeeded();
    }

    /// <summary>
    /// The element name selects the list. Items of any other type are ignored.
    /// </summary>
    public void UpdateTimelineItem(Fixture2 item)
    {
        //Find the list the item is from
        ArrayList list = GetTimelineList(item.GetElementName());
        if (list != null)
            StoreItem(list, item);
    }

    /// <summary>
    /// The list that holds the items of a static state, cue or cue list tag; null for any other.
    /// </summary>
    private ArrayList GetTimelineList(string listType)
    {
        ArrayList list = null;
        if (listType == StaticStateTag)
            list = staticStates;
        else if (listType == CueTag)
            list = cues;
        else if (listType == CueListTag)
            list = cueLists;
        return list;
    }

    /// <summary>
    /// Asks for the item's new name, starting from its present one, and gives it that name on OK.
    /// The change is sent on, so the open libraries show the new name.
    /// </summary>
    public void RenameItem(Fixture2 item)
    {
        string name;
        // Dialog texts come from StringDecoder. The present display name is the starting text, and
        // only OK applies the change.
        TextInputDialog dialog = new TextInputDialog(StringDecoder.DecryptString(-580126392), StringDecoder.DecryptString(-580167220), item.GetDisplayName());
        if (dialog.ShowInputDialog(out name) == ActionArgs.OK)
        {
            item.SetDisplayName(name);
            SendItemChange(new FixturePairEventArgs(item, item));
        }
    }

    /// <summary>
    /// Every reference is purged from faders, hotkeys, cues and cue lists before the item itself
    /// goes. Unknown list types return before anything is touched.
    /// </summary>
    public void RemoveTimelineItem(string listType, double id)
    {
        ArrayList list = GetTimelineList(listType);

        if (list == null)
            return;

        RemoveFromFaders(listType, id); //Remove the item from blocks
        RemoveFromHotkeys(listType, id); //Remove the item from hotkeys
        RemoveFromCues(listType, id); //Remove the item from cues
        RemoveFromCueLists(listType, id); //Remove the item from cuelists

        int itemLocIndex = 0;
        if (Fixture2.BinarySearchByValue(ref list, id, ref itemLocIndex))
        {
            Fixture2 item = (Fixture2)list[itemLocIndex];
            // Subscribers are told before RemoveAt, so they still find the item in its list while
            // they handle the event.
            if (timelineItemRemoved != null)
                timelineItemRemoved(new CueSelectedEventArgs(item)); // This is a remove
            list.RemoveAt(itemLocIndex);
            item.MarkDataReady();
            AppController.AutoSaveIfNeeded();
        }
    }

    private void RemoveFromCueLists(string type, double id)
    {
        foreach (LimeLight.LLDataStructure.CueList cl in cueLists) // going through all cuelists
        {
            cl.RemoveItemId(type, id);
        }
    }

    private void RemoveFromCues(string type, double id)
    {
        foreach (LimeLight.LLDataStructure.Cue qu in cues) // going through all cues
        {
            qu.RemoveItemId(type, id);
        }
    }

    /// <summary>
    /// Removes every hotkey whose first parameter is the given item. The key-bindings form is
    /// reloaded only if something was removed.
    /// </summary>
    private void RemoveFromHotkeys(string type, double id)
    {
        int i = -1;
        bool changed = false;
        while (++i < hotkeys.Count)
        {
            Fixture2 state = ((HotKeyBinding)hotkeys[i]).GetFirstParameter() as Fixture2;
            if (state != null && state.GetElementName() == type && state.GetLevel() == id)
            {
                hotkeys.RemoveAt(i);
                // Steps back so the loop's pre-increment lands on the element that moved into the
                // freed slot.
                i--;
                changed = true;
            }
        }

        if (changed)
        {
            FormHost kbForm = FormManager.GetOrCreateForm(__FormTypes.KeyBindings, false);
            if (kbForm != null)
                ((SettingsForm)kbForm.GetForm()).ClearAndReload();
        }
    }

    /// <summary>
    /// A fader bound to the item is zeroed, unbound and removed from the fader list.
    /// </summary>
    private void RemoveFromFaders(string type, double id)
    {
        int i = -1;
        while (++i < faders.Count)
        {
            if (((Fader)faders[i]).GetSource() != null && ((Fader)faders[i]).GetSource().GetElementName() == type && ((Fader)faders[i]).GetSource().GetLevel() == id)
            {
                //Remove the item from the block
                ((Fader)faders[i]).SetLevel(0f, PayloadEventArgs.ChangeMode.None);
                ((Fader)faders[i]).SetSource(null);
                // RemoveTimedEvent finds the fader by its level and removes it, which shifts the
                // list. The i-- that follows keeps the scan on the element now at this index.
                RemoveTimedEvent((Fader)faders[i]);
                i--;
            }
        }
    }

    //Creates a static state and adds it to the list
    public LimeLight.LLDataStructure.StaticState CreateStaticState(double id)
    {
        LimeLight.LLDataStructure.StaticState currStaticState = new LimeLight.LLDataStructure.StaticState(id);

        AddStaticState(currStaticState);

        return currStaticState;
    }

    public void AddStaticState(LimeLight.LLDataStructure.StaticState sState)
    {
        StoreItem(staticStates, sState);
    }

    public void RemoveStaticState(double id)
    {
        RemoveTimelineItem(StaticStateTag, id);
    }

    //Creates a cue and adds it to the list
    public LimeLight.LLDataStructure.Cue CreateCue(double id)
    {
        LimeLight.LLDataStructure.Cue currCue = new LimeLight.LLDataStructure.Cue(id);
        AddCue(currCue);
        return currCue;
    }

    public void AddCue(LimeLight.LLDataStructure.Cue cue)
    {
        StoreItem(cues, cue);
    }

    public void RemoveCue(double id)
    {
        RemoveTimelineItem(CueTag, id);
    }

    //Creates a cue list and adds it to the list
    public LimeLight.LLDataStructure.CueList CreateCueList(double id)
    {
        LimeLight.LLDataStructure.CueList newCList = new LimeLight.LLDataStructure.CueList(id);
        AddCueList(newCList);
        return newCList;
    }

    public void AddCueList(LimeLight.LLDataStructure.CueList cueL)
    {
        StoreItem(cueLists, cueL);
    }

    public void RemoveCueList(double id)
    {
        RemoveTimelineItem(CueListTag, id);
    }

    //Creates a fader and adds it to the list of faders
    public Fader CreateTimedEvent(double id)
    {
        Fader goButt = new Fader(id);
        AddTimedEvent(goButt);
        return goButt;
    }

    //Adds a fader to the list of faders
    public void AddTimedEvent(Fader blck)
    {
        int squarifiedIndex = (int)(blck.GetLevel() < 0 ? Math.Ceiling(blck.GetLevel()) : Math.Floor(blck.GetLevel()));
        if (squarifiedIndex < MinTime)
            MinTime = squarifiedIndex;
        if (squarifiedIndex > MaxTime)
            MaxTime = squarifiedIndex;
        int itemLocIndex = 0;
        if (!Fixture2.BinarySearchByValue(ref faders, blck.GetLevel(), ref itemLocIndex))
            faders.Insert(itemLocIndex, blck);
        else
            faders[itemLocIndex] = blck;
        AppController.AutoSaveIfNeeded();
    }

    /// <summary>
    /// Found by level, so whichever fader sits at that level is removed, not necessarily this
    /// instance. Null is ignored.
    /// </summary>
    public void RemoveTimedEvent(Fader blck)
    {
        if (blck == null)
            return;
        int itemLocIndex = 0;
        if (Fixture2.BinarySearchByValue(ref faders, blck.GetLevel(), ref itemLocIndex))
            faders.RemoveAt(itemLocIndex);
        AppController.AutoSaveIfNeeded();
    }

    public PulseGen CreatePulseGen(double id)
    {
        LimeLight.LLDataStructure.PulseGen newPulseGen = new LimeLight.LLDataStructure.PulseGen(id);
        AddPulseGen(newPulseGen);
        return newPulseGen;
    }

    /// <summary>
    /// Kept ordered by number. A pulse generator with a number already in use overwrites that
    /// entry.
    /// </summary>
    public void AddPulseGen(LimeLight.LLDataStructure.PulseGen pGen)
    {
        int itemLocIndex = 0;
        if (!Fixture2.BinarySearchByValue(ref pulseGens, pGen.GetLevel(), ref itemLocIndex))
            pulseGens.Insert(itemLocIndex, pGen);
        else
            pulseGens[itemLocIndex] = pGen;
        AppController.AutoSaveIfNeeded();
    }

    /// <summary>
    /// Only the first scene with the number is removed. Each of its shapes is shut down, and every
    /// fixture the scene has a shape for drops its attributes for that scene's number.
    /// </summary>
    public void RemoveScene(double id, bool askUser)
    {
        //Get the fixture group
        int itemLocIndex = 0;
        FixtureGroup2 fixtGrp = null;

        while (itemLocIndex < scenes.Count)
        {
            FixtureGroup2 currFixtGrp = (FixtureGroup2)scenes[itemLocIndex];
            if (currFixtGrp.GetLevel() == id)
            {
                scenes.RemoveAt(itemLocIndex);
                fixtGrp = currFixtGrp;
                break;
            }
            itemLocIndex++;
        }

        if (fixtGrp == null)
            return;

        itemLocIndex = 0;
        while (itemLocIndex < fixtGrp.CountShapes())
        {
            FixtureEffectController effect = fixtGrp.GetShapeAt(itemLocIndex);
            effect.Shutdown();
            itemLocIndex++;
        }

        foreach (Fixture f in fixtures)
        {
            if (fixtGrp.FindShape(f) != null)
            {
                f.RemoveShapeGenAttribs(fixtGrp.GetLevel());
            }
        }
    }

    //###########################################################################################
    //Keyboard shortcut management
    //###########################################################################################

    /// <summary>
    /// Add a shortcut or overwrite it if the key sequence is already used.
    /// </summary>
    /// <param name="shortcut">The shortcut to add</param>
    public void AddHotkey(HotKeyBinding shortcut)
    {
        // The binding comparison orders hotkeys by key, so at most one binding exists per key
        // sequence and FindHotkey can search with a Keys value.
        int itemLocIndex = hotkeys.BinarySearch(shortcut);
        if (itemLocIndex < 0) //If the BinarySearch returns >0 the item is in the list
        {
            hotkeys.Insert(~itemLocIndex, shortcut); //If not perform a bitwise complement to get the location of the next highest item
            return;
        }
        //If we exit the previous if already, assign to the existing space
        hotkeys[itemLocIndex] = shortcut;
    }

    /// <summary>
    /// Gets a shortcut from the given key sequence
    /// </summary>
    public HotKeyBinding FindHotkey(Keys key)
    {
        int itemLocIndex = hotkeys.BinarySearch(key);
        if (itemLocIndex >= 0) //If the BinarySearch returns >0 the item is in the list
            return (HotKeyBinding)hotkeys[itemLocIndex]; //Return the data at that location
        else return null;
    }

    /// <summary>
    /// Gets a 0 or more shortcuts
    /// </summary>
    public HotKeyBinding[] FindHotkeys(__HotKeyAction action, __ControledItemType behaviour, object data)
    {
        ArrayList temp = new ArrayList();
        foreach (HotKeyBinding binding in hotkeys)
        {
            if (binding.Action == action && binding.ItemType == behaviour && binding.GetFirstParameter() == data)
            {
                temp.Add(binding);
            }
        }
        return (HotKeyBinding[])temp.ToArray(typeof(HotKeyBinding));
    }

    /// <summary>
    /// Gets a 0 or more shortcuts
    /// </summary>
    public HotKeyBinding[] FindHotkeysByAction(__HotKeyAction action)
    {
        ArrayList temp = new ArrayList();
        foreach (HotKeyBinding binding in hotkeys)
        {
            if (binding.Action == action)
            {
                temp.Add(binding);
            }
        }
        return (HotKeyBinding[])temp.ToArray(typeof(HotKeyBinding));
    }

    /// <summary>
    /// Remove the shortcut sequence held by this shortcut
    /// </summary>
    public void RemoveHotkey(HotKeyBinding shortcut)
    {
        // The same key path as RemoveHotkeyKey, with the flag false.
        RemoveHotkeyKey(shortcut.Key, false);
    }

    /// <summary>
    /// Remove the shortcut sequence for this key
    /// </summary>
    public void RemoveHotkeyByKey(Keys key)
    {
        RemoveHotkeyKey(key, false);
    }

    /// <summary>
    /// Remove the shortcut sequence held by this shortcut
    /// </summary>
    public void RemoveHotkeyAndRefresh(HotKeyBinding shortcut, bool isChecked)
    {
        RemoveHotkeyKey(shortcut.Key, isChecked);
    }

    /// <summary>
    /// Remove the shortcut sequence for this key
    /// </summary>
    public void RemoveHotkeyKey(Keys key, bool isChecked)
    {
        int itemLocIndex = hotkeys.BinarySearch(key);
        if (itemLocIndex >= 0) //If the BinarySearch returns >0 the item is in the list
        {
            HotKeyBinding rem = (HotKeyBinding)hotkeys[itemLocIndex];
            hotkeys.RemoveAt(itemLocIndex);
            FormHost kbForm = FormManager.GetOrCreateForm(__FormTypes.KeyBindings, false);
            if (kbForm != null)
                ((SettingsForm)kbForm.GetForm()).RemoveBinding(rem);
        }
    }

    //###########################################################################################
    //Index based shortcuts
    //###########################################################################################

    public fixtureGroup GetFixtureGroupByNumber(double id)
    {
        // Searches with a double, so the group comparison has to accept a number as well as a
        // group.
        int itemLocIndex = fixtureGroups.BinarySearch(id);
        if (itemLocIndex < 0) return null; //If the BinarySearch returns >0 the item is in the list
        return (fixtureGroup)fixtureGroups[itemLocIndex]; //Return the data at that location
    }

    public int IndexOfFixtureGroup(double id)
    {
        return fixtureGroups.BinarySearch(id);
    }

    public fixtureGroup FindGroupByName(string groupName)
    {
        return FindGroupByNameCase(groupName, true);
    }

    /// <summary>
    /// Only the group names are lowered when caseSensitive is false, so callers must pass groupName
    /// in lower case for that mode. FindGroupByName uses the exact comparison.
    /// </summary>
    public fixtureGroup FindGroupByNameCase(string groupName, bool caseSensitive)
    {
        foreach (fixtureGroup group in fixtureGroups)
        {
            if (((caseSensitive) ? group.GetDisplayName() : group.GetDisplayName().ToLower()) == groupName)
                return group;
        }
        return null;
    }

    public fixtureGroup GetFixtureGroupAt(int index)
    {
        return (fixtureGroup)fixtureGroups[index]; //Return the data at that location
    }

    public int FixtureGroupCount()
    {
        return fixtureGroups.Count;
    }

    public void RemoveFixtureGroup(fixtureGroup grp)
    {
        fixtureGroups.Remove(grp);
    }

    //###########################################################################################
    //Other
    //###########################################################################################

    public StaticState GetStaticState(double id)
    {
        int itemLocIndex = 0;
        if (!Fixture2.BinarySearchByValue(ref staticStates, id, ref itemLocIndex))
            return null;
        else
            return (LimeLight.LLDataStructure.StaticState)staticStates[itemLocIndex];
    }

    public StaticState FindStaticStateByName(string searchName)
    {
        foreach (LimeLight.LLDataStructure.StaticState sCon in staticStates)
        {
            if (sCon.GetDisplayName() == searchName)
            {
                return sCon;
            }
        }
        return null;
    }

    public Cue GetCue(double id)
    {
        int itemLocIndex = 0;
        if (!Fixture2.BinarySearchByValue(ref cues, id, ref itemLocIndex))
            return null;
        else
            return (LimeLight.LLDataStructure.Cue)cues[itemLocIndex];
    }

    public LimeLight.LLDataStructure.Cue FindCueByName(string searchName)
    {
        foreach (LimeLight.LLDataStructure.Cue q in cues)
        {
            if (q.GetDisplayName() == searchName)
            {
                return q;
            }
        }
        return null;
    }

    public LimeLight.LLDataStructure.CueList GetCueList(double id)
    {
        int itemLocIndex = 0;
        if (!Fixture2.BinarySearchByValue(ref cueLists, id, ref itemLocIndex))
            return null;
        else
            return (LimeLight.LLDataStructure.CueList)cueLists[itemLocIndex];
    }

    public LimeLight.LLDataStructure.CueList FindCueListByName(string searchName)
    {
        foreach (LimeLight.LLDataStructure.CueList cl in cueLists)
        {
            if (cl.GetDisplayName() == searchName)
            {
                return cl;
            }
        }
        return null;
    }

    /// <summary>
    /// Maps a type tag to its lookup. An unknown tag, or a number not present, gives null.
    /// </summary>
    public Fixture2 GetItemByTypeAndNumber(string type, double id)
    {
        if (type == StaticStateTag) return GetStaticState(id);
        if (type == CueTag) return GetCue(id);
        if (type == CueListTag) return GetCueList(id);
        if (type == FixtureGroupTag) return GetFixtureGroupByNumber(id);
        return null;
    }

    /// <summary>
    /// The first character picks the kind and the rest is the number: "C12" is cue 12, "L3.5" is
    /// cue list 3.5, "S1" is static state 1. Input shorter than two characters, an unparsable
    /// number or any other letter gives null.
    /// </summary>
    public Fixture2 ParseItemReference(string info)
    {
        if (info.Length < 2)
            return null;
        double id = 0;
        if (double.TryParse(info.Substring(1), out id))
        {
            switch (info[0])
            {
                case 'C':
                    return GetCue(id);
                case 'L':
                    return GetCueList(id);
                case 'S':
                    return GetStaticState(id);
            }
        }
        return null;
    }

    /// <summary>
    /// Searches the setup for a fixture/group/static state/cue/cuelist with a name
    /// that matches the target string.
    /// </summary>
    /// <param name="target">Target setup name to search for.</param>
    /// <param name="isMatchCase">Determines whether the setup name's string name must match case.</param>
    /// <param name="setupCategory">Category of the item found.</param>
    /// <param name="searchIn">Configure this method to search for one or more options.</param>
    /// <returns>Setup item that matches the target name. Null if no match found.</returns>
    public object FindItem(string target, bool isMatchCase, out string setupCategory, ref SearchScope searchIn)
    {
        if (isMatchCase == false)
        {
            target = target.ToLower();
        }


        if ((searchIn & SearchScope.Fixtures) != 0)
        {
            foreach (LimeLight.LLDataStructure.Fixture fixture in fixtures)
            {
                if ((isMatchCase ? fixture.DisplayName : fixture.DisplayName.ToLower()) == target
                    || (isMatchCase ? fixture.ToString() : fixture.ToString().ToLower()) == target)
                {
                    setupCategory = FixtureTag;
                    searchIn = SearchScope.Fixtures;
                    return fixture;
                }
            }
        }
        if ((searchIn & SearchScope.FixtureGroups) != 0)
        {
            foreach (LimeLight.LLDataStructure.fixtureGroup fixtureGroup in fixtureGroups)
            {
                if ((isMatchCase ? fixtureGroup.GetDisplayName() : fixtureGroup.GetDisplayName().ToLower()) == target
                    || (isMatchCase ? fixtureGroup.ToString() : fixtureGroup.ToString().ToLower()) == target)
                {
                    setupCategory = FixtureGroupTag;
                    searchIn = SearchScope.FixtureGroups;
                    return fixtureGroup;
                }
            }
        }
        if ((searchIn & SearchScope.StaticStates) != 0)
        {
            foreach (StaticState stateing in staticStates)
            {
                if ((isMatchCase ? stateing.GetDisplayName() : stateing.GetDisplayName().ToLower()) == target)
                {
                    setupCategory = StaticStateTag;
                    searchIn = SearchScope.StaticStates;
                    return stateing;
                }
            }
        }

        if ((searchIn & SearchScope.Cues) != 0)
        {
            foreach (LimeLight.LLDataStructure.Cue cue in cues)
            {
                if ((isMatchCase ? cue.GetDisplayName() : cue.GetDisplayName().ToLower()) == target)
                {
                    setupCategory = CueTag;
                    searchIn = SearchScope.Cues;
                    return cue;
                }
            }
        }


        if ((searchIn & SearchScope.CueLists) != 0)
        {
            foreach (LimeLight.LLDataStructure.CueList cueList in cueLists)
            {
                if ((isMatchCase ? cueList.GetDisplayName() : cueList.GetDisplayName().ToLower()) == target)
                {
                    setupCategory = CueListTag;
                    searchIn = SearchScope.CueLists;
                    return cueList;
                }
            }
        }

        setupCategory = NoMatchMessage;
        searchIn = SearchScope.None;
        return null;
    }

    /// <summary>
    /// Checks every category in the same order as FindItem, but matches display names only.
    /// </summary>
    public object FindItemByName(string target, bool isMatchCase, out string setupCategory)
    {
        if (isMatchCase == false)
        {
            target = target.ToLower();
        }

        foreach (Fixture fixture in fixtures)
        {
            if ((isMatchCase ? fixture.DisplayName : fixture.DisplayName.ToLower()) == target)
            {
                setupCategory = FixtureTag;
                return fixture;
            }
        }
        foreach (LimeLight.LLDataStructure.fixtureGroup fixtureGroup in fixtureGroups)
        {
            if ((isMatchCase ? fixtureGroup.GetDisplayName() : fixtureGroup.GetDisplayName().ToLower()) == target)
            {
                setupCategory = FixtureGroupTag;
                return fixtureGroup;
            }
        }
        foreach (StaticState stateing in staticStates)
        {
            if ((isMatchCase ? stateing.GetDisplayName() : stateing.GetDisplayName().ToLower()) == target)
            {
                setupCategory = StaticStateTag;
                return stateing;
            }
        }
        foreach (LimeLight.LLDataStructure.Cue cue in cues)
        {
            if ((isMatchCase ? cue.GetDisplayName() : cue.GetDisplayName().ToLower()) == target)
            {
                setupCategory = CueTag;
                return cue;
            }
        }
        foreach (LimeLight.LLDataStructure.CueList cueList in cueLists)
        {
            if ((isMatchCase ? cueList.GetDisplayName() : cueList.GetDisplayName().ToLower()) == target)
            {
                setupCategory = CueListTag;
                return cueList;
            }
        }
        setupCategory = NoMatchMessage;
        return null;
    }

    /// <summary>
    /// Binary search by level. Null when no fader has it.
    /// </summary>
    public Fader GetTimedEvent(double id)
    {
        int itemLocIndex = 0;
        if (!Fixture2.BinarySearchByValue(ref faders, id, ref itemLocIndex))
            return null;
        else
            return (Fader)faders[itemLocIndex];
    }

    /// <summary>
    /// Linear scan, which finds pulse generators whether they came from LoadPulseGen or
    /// AddPulseGen.
    /// </summary>
    public LimeLight.LLDataStructure.PulseGen GetPulseGen(double id)
    {
        foreach (LimeLight.LLDataStructure.PulseGen currPulseGen in pulseGens)
        {
            if (currPulseGen.GetLevel() == id)
            {
                return currPulseGen;
            }
        }
        return null;
    }

    /// <summary>
    /// Index 0 to 19 reads the first half of userStrings. GetSlotLabelAlt adds 20, so alternate
    /// label 3 is entry 23.
    /// </summary>
    public string GetSlotLabel(int index)
    {
        if (userStrings != null)
        {
            return userStrings[index]; //If we have a value (on initialisation, we might not) return the value
        }
        return string.Empty; //If we didn't, return a default message
    }

    public string GetSlotLabelAlt(int index)
    {
        if (userStrings != null)
        {
            return userStrings[index + 20]; //If we have a value (on initialisation, we might not) return the value
        }
        return string.Empty; //If we didn't, return a default message
    }

    public void SetSlotLabel(int index, string text)
    {
        userStrings[index] = text;
    }

    public void SetSlotLabelAlt(int index, string text)
    {
        userStrings[index + 20] = text;
    }

    /// <summary>
    /// Elements are written in a fixed order: timeline items, faders, fixtures, scenes, groups,
    /// hotkeys, pulse generators, the last group id, then hot states, labels, slot levels,
    /// settings, forms, palettes, slots, layouts and extra objects. LoadFile goes by element name,
    /// so the order does not matter for reading. Returns 0 when it finishes.
    /// </summary>
    public int SaveToFile2(string fil)
    {
        XmlTextWriter localWriter = new XmlTextWriter(fil, null);
        localWriter.Formatting = System.Xml.Formatting.Indented;

        localWriter.WriteStartDocument();
        localWriter.WriteComment(HeaderComment);
        localWriter.WriteStartElement(RootTag);
        localWriter.WriteAttributeString(CreatorVersionAttr, Version.ToString());
        // The licence object adds the show's mode to the root element. LoadFile reads it back
        // through ParseMode.
        AppController.LicenseGate.WriteMode(localWriter, accessLevel);

        int num;
        for (num = 0; num < staticStates.Count; num++) //For every control
        {
            ((LimeLight.LLDataStructure.StaticState)staticStates[num]).SaveToFile(localWriter); //Get a writer to write off item
        }

        for (num = 0; num < cues.Count; num++) //For every control
        {
            ((LimeLight.LLDataStructure.Cue)cues[num]).SaveToFile(localWriter); //Get a writer to write off item
        }
        for (num = 0; num < cueLists.Count; num++) //For every control
        {
            ((LimeLight.LLDataStructure.CueList)cueLists[num]).SaveToFile(localWriter); //Get a writer to write off item
        }
        for (num = 0; num < faders.Count; num++) //For every control
        {
            ((Fader)faders[num]).WriteXml(localWriter); //Get a writer to write off item
        }
        for (num = 0; num < fixtures.Count; num++) //For every control
        {
            ((LimeLight.LLDataStructure.Fixture)fixtures[num]).SaveInstanceToFile(localWriter); //Get a writer to write off item
        }
        for (num = 0; num < scenes.Count; num++) //For every control
        {
            ((FixtureGroup2)scenes[num]).Save(localWriter);
        }
        for (num = 0; num < fixtureGroups.Count; num++) //For every control
        {
            ((LimeLight.LLDataStructure.fixtureGroup)fixtureGroups[num]).SaveToFile(localWriter); //Get a writer to write off item
        }
        for (num = 0; num < hotkeys.Count; num++)
        {
            ((HotKeyBinding)hotkeys[num]).WriteXml(localWriter);
        }

        foreach (LimeLight.LLDataStructure.PulseGen currPulseGen in pulseGens)
            currPulseGen.SaveToFile(localWriter);

        localWriter.WriteElementString(LastGroupIdTag, lastGroupId.ToString());

        WriteHotStates(localWriter);
        WriteUserStrings(localWriter);
        WriteSubControls(localWriter);
        WriteSettings(localWriter);
        FormManager.SaveForms(localWriter);
        WritePalettes(localWriter);
        SaveMacros(localWriter);
        WriteLayouts(localWriter);

        // Subpage saving
        XmlSerializer xmls;
        // Each object is serialized under the root it gets from its own type. The hotkey maps and
        // sub pages placed here during a load are what bring those sections back on the next load.
        foreach (object currObject in extraObjects)
        {
            xmls = new XmlSerializer(currObject.GetType());
            xmls.Serialize(localWriter, currObject);
        }

        localWriter.WriteEndElement();
        localWriter.WriteEndDocument();
        localWriter.Close();
        return 0; //We exited without issue
    }

    /// <summary>
    /// All 40 labels are written, with their index as id, so LoadUserStrings can put each back in
    /// place.
    /// </summary>
    private void WriteUserStrings(XmlTextWriter sw)
    {
        sw.WriteStartElement("CStateWrapper");
        for (byte b = 0; b < 40; b++) //Save the userDataStrings
        {
            sw.WriteStartElement("cs");
            sw.WriteAttributeString("id", b.ToString());
            sw.WriteAttributeString("name", userStrings[b]);
            sw.WriteEndElement();
        }
        sw.WriteEndElement();
    }

    private void WriteLayouts(XmlTextWriter sw)
    {
        foreach (IdNamePair stateControl in layouts.Values)
        {
            stateControl.WriteXml(sw);
        }
    }

    /// <summary>
    /// Stores each selected channel's Position rather than the channel. LoadPalettes reads the
    /// numbers back and LoadFile turns them into channels once every fixture's attributes are
    /// registered. Every entry must be a Channel at save time, or the foreach cast fails.
    /// </summary>
    private void WritePalettes(XmlTextWriter sw) //Save the palettes
    {
        sw.WriteStartElement("CPalettes");
        foreach (Channel current in SelectedItems)
        {
            sw.WriteElementString("i", current.Position.ToString());
        }
        sw.WriteEndElement();
    }

    /// <summary>
    /// All 20 flags are written with their index, as "True" or "False" from bool.ToString, which
    /// bool.Parse reads back.
    /// </summary>
    private void WriteHotStates(XmlTextWriter sw) //Save the hotstate values
    {
        sw.WriteStartElement("CHotStates");
        for (int i = 0; i < 20; i++) //For every hot state
        {
            sw.WriteStartElement("hs");
            sw.WriteAttributeString("id", i.ToString());
            sw.WriteAttributeString("state", ConfigFlags[i].ToString());
            sw.WriteEndElement();
        }
        sw.WriteEndElement();
    }

    /// <summary>
    /// Only slots with settings are written. For each, every attribute row whose level differs from
    /// -1 is stored by fixture id and attribute title rather than by position, so positions may
    /// differ after a reload. Values are written in hex form via Span.
    /// </summary>
    private void WriteSubControls(XmlTextWriter sw)
    {
        sw.WriteStartElement("CSubControl");
        for (int i = 0; i < 999; i++)
        {
            ChannelGroup subCont = GetSlotSettings(i);
            if (subCont != null)
            {
                sw.WriteStartElement("sc");
                sw.WriteAttributeString("scid", i.ToString());
                sw.WriteAttributeString("name", subCont.channelName);
                sw.WriteAttributeString("order", subCont.groupKey.ToString());
                for (int j = 0; j < 10000; j++)
                {
                    if (levels[j, i] != -1f)
                    {
                        sw.WriteStartElement("CAttribInfo");
                        // Assumes each row with a level belongs to a registered attribute, since
                        // the lookup result is used without a null check.
                        Channel tempAttr = GetChannelAttribute(j);
                        sw.WriteElementString("fixtId", tempAttr.GetTarget().FixtureId.ToString()); //Fixture ID
                        sw.WriteElementString("attName", tempAttr.GetTitle()); //Attribute name
                        float tmpVal = levels[j, i];
                        sw.WriteElementString("cVal", Span.SingleToHexString(tmpVal));
                        sw.WriteEndElement();
                    }
                }
                sw.WriteEndElement();
            }
        }
        sw.WriteEndElement();
    }

    /// <summary>
    /// Same as LoadFile without the progress dialog.
    /// </summary>
    public bool LoadFromFile(string fileName)
    {
        return LoadFile(fileName, false);
    }

    //Opens an XML document from filename, suppressing saves while loading
    public bool LoadFile(string fileName, bool unDialog)
    {
        FilePath = fileName;
        int i;
        ProgressForm3 progDia = null;
        ErrorReporter.ClearErrors();
        // Saving stays suppressed for the whole load. Each exit path below, early, failed or
        // complete, lifts it again.
        AppController.SetSaveSuppressed(true); //Lock the document so as to avoid multiple openings
        isLoading = true;

        // Only sub pages are cleared. The other lists keep their contents, and loaded items go
        // through the usual add methods, which replace or ignore entries at numbers already in
        // use.
        subPages.Clear();

        try
        {
            //Load the document
            XmlDocument doci = new XmlDocument();
            // With no resolver the document loads without fetching external entities or DTDs.
            doci.XmlResolver = null;
            doci.Load(fileName);
            XmlElement rootElem = doci.DocumentElement;
            // The root name is compared ignoring case. Any other root returns false before any
            // node is read.
            if (rootElem.Name.ToLower() != RootTag.ToLower())
            {
                ErrorReporter.LogMessage("LoadFile.1: Not a LimeLight document (LLsetup section)", string.Empty);
                AppController.SetSaveSuppressed(false);
                isLoading = false;
                AppController.Log(LimeLight.LogDetail.Important, this, "Is not a LimeLight settings xml document", "At LimeLightSettings.sLoad - Second test");
                return false;
            }

            foreach (XmlAttribute currAttr in rootElem.Attributes)
            {
                accessLevel = AccessLevel2.Setup;
                string attrName = currAttr.Name.ToLower();
                if (attrName == CreatorVersionAttr)
                {
                    // float.TryParse sets fileVersion to 0 when it fails, and that 0 is then
                    // passed to every item constructor.
                    if (!float.TryParse(currAttr.InnerText, out fileVersion))
                    {
                        ErrorReporter.LogMessage("LoadFile: Error in 'versionMade' XML contents.  Reset to LimeLight version settings.", string.Empty);
                        AppController.Log(LimeLight.LogDetail.Important, this, "Bad version attribute in XML", "LimeLightSettings.sLoad");
                    }
                }
                else if (attrName == SysInfoAttr)
                {
                    accessLevel = AppController.LicenseGate.ParseMode(currAttr);
                }
            }

            //Get a nodeList of all child nodes of the document
            XmlNodeList allNodes = rootElem.ChildNodes;
            // progDia exists only when unDialog is true. Every ReportProgress below is guarded by
            // the same flag.
            if (unDialog)
                progDia = new ProgressForm3(LoadProgressTitle, LoadProgressMessage, allNodes.Count);

            i = 0;
            foreach (XmlNode currNode in allNodes) //For every node in the document
            {
                string nodeName = currNode.Name; //Depending on the name, add an item of the correct type to the list
                if (nodeName == MasterTag)
                {
                    // Entry 0 is skipped because the constructor already holds that key.
                    // Dictionary.Add throws on a repeated id, and the general catch below rethrows
                    // it.
                    IdNamePair cont = new IdNamePair(currNode);
                    if (cont.Id != 0)
                        layouts.Add(cont.Id, cont);
                }
                else if (nodeName == "CSubControl")
                {
                    LoadSubControls(currNode);
                    if (unDialog) progDia.ReportProgress(i, ProgSubControls);
                }
                else if (nodeName == StaticStateTag)
                {
                    AddStaticState(new LimeLight.LLDataStructure.StaticState(currNode, fileVersion));
                    if (unDialog) //Update the progress bar
                        progDia.ReportProgress(i, ProgStaticStates);
                }
                else if (nodeName == CueTag)
                {
                    // Cues, and cue lists below, are kept only when the licence has StandAlone
                    // mode. Otherwise each one is dropped and logged with the mode name.
                    if (AppController.LicenseGate.HasMode(AccessLevel2.StandAlone))
                    {
                        AddCue(new LimeLight.LLDataStructure.Cue(currNode, fileVersion));
                    }
                    else
                    {
                        ErrorReporter.LogMessage(DiscardPrefix + AppController.LicenseGate.GetModeName(accessLevel) + DiscardCueSuffix, string.Empty);
                    }
                    if (unDialog) //Update the progress bar
                        progDia.ReportProgress(i, ProgCues);
                }
                else if (nodeName == CueListTag)
                {
                    if (AppController.LicenseGate.HasMode(AccessLevel2.StandAlone))
                    {
                        AddCueList(new LimeLight.LLDataStructure.CueList(currNode, fileVersion));
                    }
                    else
                    {
                        ErrorReporter.LogMessage(DiscardPrefix + AppController.LicenseGate.GetModeName(accessLevel) + DiscardCueListSuffix, string.Empty);
                    }
                    if (unDialog) //Update the progress bar
                        progDia.ReportProgress(i, ProgCueLists);
                }
                else if (nodeName == ExecutorTag)
                {
                    // Executor nodes are read as cue lists with no licence check.
                    // GetNextCueListNumber looks at both tags.
                    AddCueList(new LimeLight.LLDataStructure.CueList(currNode, fileVersion));
                    if (unDialog) //Update the progress bar
                        progDia.ReportProgress(i, ProgCueLists);
                }
                else if (nodeName == FaderTag)
                {
                    AddTimedEvent(new Fader(currNode, fileVersion));
                    if (unDialog) //Update the progress bar
                        progDia.ReportProgress(i, ProgFaders);
                }
                else if (nodeName == FixtureTag)
                {
                    // A fixture whose plugin fails is reported and skipped, and the load goes on
                    // with the rest.
                    try  //Add the fixture
                    {
                        AddFixture(new LimeLight.LLDataStructure.Fixture(currNode));
                    }
                    catch (PluginException re)
                    {
                        ErrorReporter.ReportException(re);
                    }
                    if (unDialog) //Update the progress bar
                        progDia.ReportProgress(i, ProgFixtures);
                }
                else if (nodeName == FixtureGroupListTag)
                {
                    AddScene(new FixtureGroup2(currNode, fileVersion));
                    if (unDialog) //Update the progress bar
                        progDia.ReportProgress(i, ProgScenes);
                }
                else if (nodeName == FixtureGroupTag)
                {
                    LoadFixtureGroup(currNode);
                    if (unDialog) //Update the progress bar
                        progDia.ReportProgress(i, ProgFixtureGroups);
                }
                else if (nodeName == ShortcutTag)
                {
                    AddHotkey(new HotKeyBinding(currNode));
                    if (unDialog) //Update the progress bar
                        progDia.ReportProgress(i, ProgShortcuts);
                }
                else if (nodeName == SettingsTag)
                {
                    SettingsStore.LoadFromXml(currNode, StoreScope.Setup);
                    if (unDialog) //Update the progress bar
                        progDia.ReportProgress(i, ProgSettings);
                }
                else if (nodeName == FormTag)
                {
                    FormManager.LoadForm(currNode);
                    if (unDialog) //Update the progress bar
                        progDia.ReportProgress(i, ProgForms);
                }
                else if (nodeName == PulseGenTag)
                {
                    if (unDialog) //Update the progress bar
                        progDia.ReportProgress(i, ProgPulseGens);
                    LoadPulseGen(currNode, fileVersion);
                }
                else if (nodeName == "CHotStates")
                {
                    if (unDialog) //Update the progress bar
                        progDia.ReportProgress(i, ProgHotStates);
                    LoadHotStates(currNode);
                }
                else if (nodeName == "CPalettes")
                {
                    if (unDialog) //Update the progress bar
                        progDia.ReportProgress(i, ProgPalettes);
                    LoadPalettes(currNode);
                }
                else if (nodeName == SlotsTag)
                {
                    if (unDialog) //Update the progress bar
                        progDia.ReportProgress(i, ProgSlots);
                    LoadSlots(currNode);
                }
                else if (nodeName == "CStateWrapper")
                {
                    if (unDialog) //Update the progress bar
                        progDia.ReportProgress(i, ProgUserStrings);
                    LoadUserStrings(currNode);
                }
                else if (nodeName == SubPageTag)
                {
                    if (unDialog) //Update the progress bar
                        progDia.ReportProgress(i, ProgSubPages);
                    LoadSubPage(currNode);
                }
                else if (nodeName == LastGroupIdTag)
                {
                    ParseLastGroupId(currNode.InnerText);
                }
                else if (nodeName == HotkeyMapTag)
                {
                    if (unDialog) //Update the progress bar
                        progDia.ReportProgress(i, ProgHotkeyMaps);
                    LoadHotkeyMap(currNode);
                }
                // Counts every child node, including ones no branch handles, so progress tracks
                // allNodes.Count.
                i++;
            }
        }
        catch (XmlException e)
        {
            ErrorReporter.LogMessage("LoadFile: An XML problem was detected - The error details follow:\n ", e.Message);
            AppController.SetSaveSuppressed(false);
            isLoading = false;
            AppController.Log(LimeLight.LogDetail.Important, this, e.Message, "LimeLightSettings.sLoad - Max exception");
            return false;
        }
        catch (Exception)
        {
            AppController.SetSaveSuppressed(false);
            isLoading = false;
            throw;
        }

        // The dialog is reused for the ten resolve steps that follow.
        if (unDialog)
        {
            progDia.SetMessage("Checking Setup");
            progDia.Reset(10);
        }
        if (unDialog)
            progDia.ReportProgress(0, ProgFixtures);
        // isLoading is still set here, so UpdateInvalidChannels calls during Populate return at
        // once.
        for (i = 0; i < fixtures.Count; i++) //For each fixture
        {
            ((LimeLight.LLDataStructure.Fixture)fixtures[i]).Populate(this);
        }

        isLoading = false;

        if (unDialog)
            progDia.ReportProgress(1, ProgSubControls);

        // Must follow the node loop and fixture population: it finds fixtures by id and attributes
        // by name, and writes at their registered positions.
        ApplySubControlLevels();

        if (unDialog)
            progDia.ReportProgress(2, ProgStaticStates);

        for (i = 0; i < staticStates.Count; i++) //For each StaticState
        {
            ((LimeLight.LLDataStructure.StaticState)staticStates[i]).Populate(this);
        }

        if (unDialog)
            progDia.ReportProgress(3, ProgCues);

        for (i = 0; i < cues.Count; i++) //For each Cue
        {
            ((LimeLight.LLDataStructure.Cue)cues[i]).Populate(this);
        }

        if (unDialog)
            progDia.ReportProgress(4, ProgCueLists);

        for (i = 0; i < cueLists.Count; i++) //For each CueList
        {
            ((LimeLight.LLDataStructure.CueList)cueLists[i]).Populate(this);
        }

        if (unDialog)
            progDia.ReportProgress(5, ProgFaders);

        for (i = 0; i < faders.Count; i++) //For each Block
        {
            ((Fader)faders[i]).SetDataSource(this);
        }

        // One timestamp for all pulse generators, so they start in step.
        DateTime pulseSync = DateTime.Now;
        for (i = 0; i < pulseGens.Count; i++) //For each PulseGen, once all are loaded
        {
            ((LimeLight.LLDataStructure.PulseGen)pulseGens[i]).populate(pulseSync);
        }

        if (unDialog)
            progDia.ReportProgress(6, ProgScenes);
        for (i = 0; i < scenes.Count; i++) //For each fixture group
        {
            ((FixtureGroup2)scenes[i]).OnLoaded(this);
        }

        if (unDialog)
            progDia.ReportProgress(7, ProgShortcuts);
        for (i = 0; i < hotkeys.Count; i++)
        {
            ((HotKeyBinding)hotkeys[i]).ResolveParameters(this);
        }
        // Adding each map to extraObjects is what writes it out on the next save.
        foreach (HotkeyControlMap hotKeyControlMap in hotkeyMaps)
        {
            hotKeyControlMap.UpdateControlCount();
            hotKeyControlMap.Populate(this);
            AddExtraObject(hotKeyControlMap);
        }

        if (unDialog)
            progDia.ReportProgress(8, ProgPaletteLinks);

        // This converts ints to channel objects
        for (i = 0; i < SelectedItems.Count; i++)
        {
            if (SelectedItems[i] is int)
                SelectedItems[i] = GetChannelAttribute((int)SelectedItems[i]);
        }

        if (unDialog)
            progDia.ReportProgress(9, ProgSubControlCheck);

        // When the setup setting is on, every fader is reset after its data source is attached.
        if (SettingsStore.GetBool("Setup.BlockWidthSync", false, StoreScope.Setup))
        {
            foreach (Fader block in GetTimedEventList())
                block.Reset();
        }

        // Read with HoldCtrl as the default when the setup holds no value.
        selectionMode = (SelectionMode)SettingsStore.GetEnum("FixtureGroupToggling", typeof(SelectionMode), SelectionMode.HoldCtrl, StoreScope.Setup);
        secondarySelectionMode = (SelectionMode)SettingsStore.GetEnum("SelectMultiMouseMode", typeof(SelectionMode), SelectionMode.HoldCtrl, StoreScope.Setup);

        if (unDialog)
            progDia.ReportProgress(10, ProgSubPageSetup);

        // setup Subpage Controls
        foreach (SubPageControl subPageControl in subPages)
        {
            subPageControl.UpdateControlCount();
            AppController.AttachSubPage(subPageControl);
            AddExtraObject(subPageControl);
        }

        if (unDialog)
            progDia.Close();
        AppController.SetSaveSuppressed(false);
        return true;
    }

    /// <summary>
    /// The node's XML is turned back into bytes in SerializationEncoding and read by an
    /// XmlSerializer for the map type. A node that does not fit the type throws, and LoadFile
    /// rethrows it.
    /// </summary>
    private void LoadHotkeyMap(XmlNode aText)
    {
        byte[] bytesH = Encoding.GetEncoding(SerializationEncoding).GetBytes(aText.OuterXml);
        using (MemoryStream sW = new MemoryStream(bytesH))
        {
            //Do the serialization into the designated object
            XmlSerializer i = new XmlSerializer(typeof(HotkeyControlMap));
            HotkeyControlMap node = (HotkeyControlMap)i.Deserialize(sW);
            hotkeyMaps.Add(node);
        }
    }

    public void CheckHotkeyParents()
    {
        foreach (HotkeyControlMap menuMap in hotkeyMaps)
        {
            menuMap.CheckForParent();
        }
    }

    /// <summary>
    /// Text that does not parse sets the counter to 0. NextLoadId pre-increments, so the next id
    /// after 7 is 8.
    /// </summary>
    private void ParseLastGroupId(string t)
    {
        int lastGroupExists = -1;
        if (int.TryParse(t, out lastGroupExists))
        {
            lastGroupId = lastGroupExists;
        }
        else
        {
            lastGroupId = 0;
        }
    }

    /// <summary>
    /// Same round trip as LoadHotkeyMap, for sub pages. They are attached only at the end of
    /// LoadFile.
    /// </summary>
    private void LoadSubPage(XmlNode aText)
    {
        byte[] bytesH = Encoding.GetEncoding(SerializationEncoding).GetBytes(aText.OuterXml);
        using (MemoryStream sW = new MemoryStream(bytesH))
        {
            //Do the serialization into the designated object
            XmlSerializer i = new XmlSerializer(typeof(SubPageControl));
            SubPageControl node = (SubPageControl)i.Deserialize(sW);
            subPages.Add(node);
        }
    }

    /// <summary>
    /// Each "cs" id must lie from 0 to 39. A missing attribute, a bad number or an id out of range
    /// throws, and LoadFile rethrows it.
    /// </summary>
    private void LoadUserStrings(XmlNode ir)
    {
        foreach (XmlNode tNx in ir.ChildNodes) //For every entry in the USER text string list
        {
            if (tNx.Name == "cs")
            {
                userStrings[int.Parse(tNx.Attributes["id"].Value)]
                    = tNx.Attributes["name"].Value; //Assign the user text string global name
            }
        }
    }

    /// <summary>
    /// Binds Ctrl+F1 to help. AddHotkey replaces any binding already on that key.
    /// </summary>
    public void AddHelpHotkey()
    {
        HotKeyBinding help = new HotKeyBinding(Keys.F1 | Keys.Control, true);
        help.Action = __HotKeyAction.Help;
        AddHotkey(help);
    }

    /// <summary>
    /// Stores plain ints. LoadFile turns them into channels after all fixtures are registered.
    /// </summary>
    private void LoadPalettes(XmlNode node)
    {
        foreach (XmlNode insideNode in node.ChildNodes) //For every entry in the palette list
        {
            if (insideNode.Name == "i")
                SelectedItems.Add(int.Parse(insideNode.InnerText));
        }
    }

    /// <summary>
    /// Ids must lie from 0 to 19. Parse failures throw through LoadFile's general catch.
    /// </summary>
    private void LoadHotStates(XmlNode n) //Load the hot states
    {
        foreach (XmlNode idde in n.ChildNodes) //For every node in the slot
        {
            if (idde.Name == "hs")
            {
                ConfigFlags[int.Parse(idde.Attributes["id"].Value)] = bool.Parse(idde.Attributes["state"].Value);
            }
        }
    }

    /// <summary>
    /// Fills displayGroups in node order and stops once all 21 are set, so extra nodes are ignored.
    /// </summary>
    private void LoadSlots(XmlNode node)
    {
        //Build the array of slots
        int iterator = 0;

        try
        {
            AppController.LogMessage(LogDetail.Fine, this, "slotae Start");

            foreach (XmlNode insideNode in node) //For every node in the slot
            {
                displayGroups[iterator++] = new DisplayGroup(insideNode);
                if (iterator >= displayGroups.Length)
                    break; //Ensure this process does not exceed the amount of slots
            }
        }
        catch (XmlException xe)
        {
            // On a conversion error the entry that failed and all later ones are given default
            // groups, and the user is told.
            AppController.Log(LogDetail.Important, this, xe.Message + " at #" + xe.LineNumber.ToString(), "Conversion Error");
            MessageBox.Show("Hotstates have been reset to defaults as it failed to convert them to the correct format. Please ensure you catch a reading from the hotstates you used before updating this setup.");
            //if failed, assign defaults
            for (; iterator < displayGroups.Length; iterator++)
                displayGroups[iterator] = new DisplayGroup(iterator - 1);
        }
    }

    /// <summary>
    /// Written at the document root under SlotsTag, which LoadFile passes to LoadSlots. Null
    /// entries are left out.
    /// </summary>
    public void SaveMacros(XmlTextWriter wr) //Save the slots
    {
        wr.WriteStartElement(SlotsTag);
        for (int i = 0; i < displayGroups.Length; i++)
        {
            if (displayGroups[i] != null)
                displayGroups[i].Save(wr);
        }

        wr.WriteEndElement();
    }

    /// <summary>
    /// Replaces the slot settings with those in the node. Levels are not written here: each member
    /// keeps a fixture id, attribute name and value until ApplySubControlLevels can resolve them.
    /// </summary>
    private void LoadSubControls(XmlNode node) //Load the sub controls
    {
        // Firstly, set aside any old sub controls
        slotSettings.Clear();

        foreach (XmlNode subNode in node.ChildNodes)
        {
            int groupId = -1;
            string groupName = String.Empty;
            long groupKey = -1;

            if (subNode.Name == "sc")
            {
                foreach (XmlAttribute attrib in subNode.Attributes)
                {
                    // int.TryParse writes 0 when it fails, so an unreadable scid gives slot 0, not
                    // the -1 set above. A bad "order" value throws from long.Parse.
                    if (attrib.Name == "scid")
                        int.TryParse(attrib.InnerText, out groupId);
                    else if (attrib.Name == "name")
                        groupName = attrib.InnerText;
                    else if (attrib.Name == "order")
                        groupKey = long.Parse(attrib.InnerText);
                }
                ArrayList members = new ArrayList();
                foreach (XmlNode attribNode in subNode.ChildNodes)      // each stored attribute value of this sub control
                {
                    if (attribNode.Name == "CAttribInfo")
                    {
                        int fixtureId = -1;
                        string attribName = string.Empty;
                        float attribValue = 0;
                        foreach (XmlNode valueNode in attribNode)
                        {
                            if (string.Equals(valueNode.Name, "fixtId", StringComparison.OrdinalIgnoreCase))
                            {
                                // A fixture ID that cannot be parsed stops the load with a
                                // LightingException. LoadFile clears its loading state and
                                // rethrows it, so this one reaches the caller.
                                if (!int.TryParse(valueNode.InnerText, out fixtureId))
                                    throw new LightingException(BadFixtureIdMessage);
                            }
                            else if (string.Equals(valueNode.Name, "attName", StringComparison.OrdinalIgnoreCase))
                            {
                                attribName = valueNode.InnerText;
                            }
                            else if (string.Equals(valueNode.Name, "cVal", StringComparison.OrdinalIgnoreCase))
                            {
                                // The text is read according to fileVersion. If reading fails,
                                // attribValue is whatever TryParseByVersion leaves in it.
                                Span.TryParseByVersion(valueNode.InnerText, fileVersion, out attribValue);
                            }
                        }
                        members.Add(new LabelledValue(fixtureId, attribName, attribValue));
                    }
                }

                ChannelGroup subControl = new ChannelGroup(groupId, groupName, members, groupKey);

                // sorted insert into list w/ order
                int itemLocIndex = slotSettings.BinarySearch(subControl); //If the BinarySearch returns >0 the item is in the list
                if (itemLocIndex < 0)
                {
                    slotSettings.Insert(~itemLocIndex, subControl); //If not perform a bitwise complement to get the location of the next highest item
                }
                else
                {
                    //If we exit the previous if already, assign to the existing space
                    slotSettings[itemLocIndex] = subControl;
                }
            }
        }
    }

    /// <summary>
    /// Each stored member is looked up by fixture id and attribute name, and its value lands at
    /// [attribute position, slot id]. Members whose fixture or attribute is gone are skipped.
    /// </summary>
    private void ApplySubControlLevels() //Assigns values to attributes saved in the sub controls
    {
        foreach (ChannelGroup subControl in slotSettings)
        {
            if (subControl.members != null)
            {
                foreach (LabelledValue eachAttribute in subControl.members)
                {
                    LimeLight.LLDataStructure.Fixture findFixture = FindFixtureById(eachAttribute.Index);
                    if (findFixture != null)
                    {
                        Channel changeAttribute = findFixture.GetAttrib(eachAttribute.Label, false);
                        if (changeAttribute != null)
                        {
                            levels[changeAttribute.Position, subControl.channelId] = eachAttribute.Weight;
                            if (subControl.channelId >= nextSlotIndex)
                                nextSlotIndex = subControl.channelId + 1;
                        }
                    }
                }

                // Once cleared, a second call finds no members and changes nothing.
                subControl.members = null; //Eliminate the data to save memory as the file is loaded
            }
        }
    }

    #region Saving and Loading code

    /// <summary>
    /// Gives the item at the index its new level and moves it to where that level sorts, so the
    /// list stays in order for the binary searches.
    /// </summary>
    private static void MoveToLevel(ArrayList list, int index, double level)
    {
        Fixture2 moved = (Fixture2)list[index];
        list.RemoveAt(index);
        moved.SetLevel(level);
        Fixture2.BinarySearchByValue(ref list, level, ref index);
        list.Insert(index, moved);
    }

    /// <summary>
    /// Moves the item of the specified type from one id to another.
    /// </summary>
    /// <param name="type">The type of object to be moved.</param>
    /// <param name="id">The id of the object to be moved</param>
    /// <param name="Link">The destination id for the given object.</param>
    /// <returns>Returns true if the item was successfully moved, false if it
    /// wasn't able to make the requested adjustment.</returns>
    public bool MoveItemTime(string type, double id, double Link)
    {
        int itemLocIndex = -1;

        if (type == StaticStateTag)
        {
            if (Fixture2.BinarySearchByValue(ref staticStates, Link, ref itemLocIndex))
                return false; //The link already exists somewhere
            if (Fixture2.BinarySearchByValue(ref staticStates, id, ref itemLocIndex))
                MoveToLevel(staticStates, itemLocIndex, Link);
            else return false; //Couldn't find the object
        }
        else if (type == CueTag)
        {
            if (Fixture2.BinarySearchByValue(ref cues, Link, ref itemLocIndex))
                return false; //The link already exists somewhere
            if (Fixture2.BinarySearchByValue(ref cues, id, ref itemLocIndex))
                MoveToLevel(cues, itemLocIndex, Link);
            else return false; //Couldn't find the object
        }
        else if (type == CueListTag)
        {
            if (Fixture2.BinarySearchByValue(ref cueLists, Link, ref itemLocIndex))
                return false; //The link already exists somewhere
            if (Fixture2.BinarySearchByValue(ref cueLists, id, ref itemLocIndex))
                MoveToLevel(cueLists, itemLocIndex, Link);
            else return false; //Couldn't find the object
        }
        else
        {
            return false; //Unacceptable type
        }

        foreach (Cue curCue in cues)
        {
            curCue.UpdateSlotReferences();
        }

        foreach (CueList curCueList in cueLists)
        {
            curCueList.UpdateSlotReferences();
        }

        foreach (Fader currentFader in faders)
        {
            currentFader.UpdateSlotReferences();
        }

        AppController.AutoSaveIfNeeded();
        return true;
    }

    /// <summary>
    /// Loads the settings node
    /// </summary>
    private void LoadSettings(XmlNode node)
    {
        SettingsStore.LoadFromXml(node, StoreScope.Setup);
        SettingsStore.AddSourceTwoChanged(new FilterCallback(OnSettingsFilterChanged));
    }

    //Saves the settings
    private void WriteSettings(XmlTextWriter x)
    {
        SettingsStore.SaveToXml(x, StoreScope.Setup);
    }

    /// <summary>
    /// Returns the stored auto save option of the setup.
    /// </summary>
    public bool GetAutoSaveFlag()
    {
        return SettingsStore.GetBool(AutoSaveKey, true, StoreScope.Setup); //Default true
    }

    /// <summary>
    /// Case-insensitive. Any text other than small or medium gives Big.
    /// </summary>
    private LimeLight.GUI.fixtureDisplay.__FixtDispLayout ParseLayout(string lay)
    {
        switch (lay.ToLower())
        {
            case "small":
                return LimeLight.GUI.fixtureDisplay.__FixtDispLayout.Small;
            case "medium":
                return LimeLight.GUI.fixtureDisplay.__FixtDispLayout.Medium;
            default:
                return LimeLight.GUI.fixtureDisplay.__FixtDispLayout.Big;
        }
    }

    /// <summary>
    /// True only for "smooth" in any case.
    /// </summary>
    private bool IsSmooth(string jump)
    {
        if (jump.ToLower() == "smooth") return true;
        return false;
    }

    #endregion Saving and Loading code

    #region Methods to return saved items

    public object[] GetStaticStates()
    {
        return Fixture2.GetDistinctNames(staticStates, true);
    }

    public object[] GetCues()
    {
        return Fixture2.GetDistinctNames(cues, true);
    }

    public object[] GetCueLists()
    {
        return Fixture2.GetDistinctNames(cueLists, true);
    }

    public Dictionary<long, IdNamePair>.ValueCollection GetLayoutValues()
    {
        return layouts.Values;
    }

    /// <summary>
    /// These getters return the live collections, not copies. A caller that adds to them must keep
    /// the order the binary searches depend on, and no events or auto saves follow.
    /// </summary>
    public ArrayList GetStaticStateList()
    {
        return staticStates;
    }

    public ArrayList GetCueCollection()
    {
        return cues;
    }

    public ArrayList GetCueListCollection()
    {
        return cueLists;
    }

    public ArrayList GetPulseGenList()
    {
        return pulseGens;
    }

    public ArrayList GetTimedEventList()
    {
        return faders;
    }

    public ArrayList GetHotkeyList()
    {
        return hotkeys;
    }

    public List<HotkeyControlMap> GetHotkeyMapList()
    {
        return hotkeyMaps;
    }

    /// <summary>
    /// A new hotkey map joins the maps read from the file, and is saved with the extra objects as
    /// those are.
    /// </summary>
    public void AddControlMap(HotkeyControlMap map)
    {
        hotkeyMaps.Add(map);
        AddExtraObject(map);
    }

    public void AddExtraObject(object item)
    {
        extraObjects.Add(item);
    }

    public ArrayList GetTimeSources()
    {
        return timeSources;
    }

    public List<ControlGroup> GetControlGroups()
    {
        return presets;
    }

    public DisplayGroup[] GetMacros()
    {
        return displayGroups;
    }

    #endregion

    #region Sub Control methods

    /// <summary>
    /// fId is an attribute position and scId a slot column. -1 means no level.
    /// </summary>
    public float GetLevel(int fId, int scId)
    {
        return levels[fId, scId];
    }

    public float GetLevelForSlot(int fId, ChannelGroup subCont)
    {
        return GetLevel(fId, subCont.channelId);
    }

    /// <summary>
    /// Each call puts a new ChannelGroup in the slot's settings, so anything held there before is
    /// lost. Setting slot 7 grows nextSlotIndex to 8 if it was lower.
    /// </summary>
    public ChannelGroup SetSlotLevel(int fId, int scId, float attrVal, string name)
    {
        // update the variable holding the subcontrol count
        if (scId >= nextSlotIndex)
        {
            nextSlotIndex = scId + 1;
        }

        levels[fId, scId] = attrVal;
        int itemLocIndex = slotSettings.BinarySearch(scId);
        ChannelGroup sCont = new ChannelGroup(scId, name);

        if (itemLocIndex < 0)
            slotSettings.Insert(~itemLocIndex, sCont);
        else
        {
            //If we exit the previous if already, assign to the existing space
            slotSettings[itemLocIndex] = sCont;
        }

        return sCont;
    }

    /// <summary>
    /// Like SetSlotLevel, but leaves the slot settings alone.
    /// </summary>
    public void SetLevel(int fId, int scId, float attrVal)
    {
        // update the variable holding the subcontrol count
        if (scId >= nextSlotIndex)
        {
            nextSlotIndex = scId + 1;
        }
        levels[fId, scId] = attrVal;
    }

    public void SetSlotSettings(ChannelGroup scont)
    {
        int itemLocIndex = slotSettings.BinarySearch(scont.channelId); //If the BinarySearch returns >0 the item is in the list
        if (itemLocIndex < 0)
        {
            slotSettings.Insert(~itemLocIndex, scont); //If not perform a bitwise complement to get the location of the next highest item
        }
        else
        {
            //If we exit the previous if already, assign to the existing space
            slotSettings[itemLocIndex] = scont;
        }
    }

    /// <summary>
    /// Hands out the current value, then advances it: at 5 it returns 5 and the next call returns
    /// 6.
    /// </summary>
    public int NextSlotIndex()
    {
        return nextSlotIndex++;
    }

    public string GetSlotName(int i)
    {
        ChannelGroup val = GetSlotSettings(i);
        if (val == null)
            return null;
        else
            return val.channelName;
    }

    public ChannelGroup GetSlotSettings(int id)
    {
        int itemLocIndex = slotSettings.BinarySearch(id); //If the BinarySearch returns >0 the item is in the list
        if (itemLocIndex >= 0)
            return (ChannelGroup)slotSettings[itemLocIndex]; //Return the data at that location
        else return null;
    }

    #endregion
    #region Control State methods

    public long AddLayout(IdNamePair obja)
    {
        // An id of zero or below is replaced by GetNextLayoutKey.
        if (obja.Id <= 0) obja.Id = GetNextLayoutKey();

        // It is left to the caller to make sure this is a valid new Id
        layouts.Add(obja.Id, obja); return obja.Id;
    }

    /// <summary>
    /// Throws ArgumentException rather than returning null when the id is missing.
    /// </summary>
    public string GetLayoutName(long lookupIndex)
    {
        IdNamePair val = null;
        if (layouts.TryGetValue(lookupIndex, out val))
            return val.Name;

        throw new ArgumentException("Unable to find control state object with given ID");
    }

    public IdNamePair GetLayout(long lookupIndex)
    {
        IdNamePair val = null;
        if (layouts.TryGetValue(lookupIndex, out val))
            return val;

        throw new ArgumentException("Unable to find control state object with given ID");
    }

    /// <summary>
    /// Lists the slot columns in which the attribute at fId has a level of 0 or more. A negative
    /// position gives an empty list.
    /// </summary>
    public ArrayList GetChannelsWithLevel(int fId)
    {
        ArrayList ret = new ArrayList();

        if (fId < 0)
            return ret;

        int numSubControls = levels.GetLength(1);
        for (int i = 0; i < numSubControls; i++)
        {
            if (levels[fId, i] >= 0)
                ret.Add(i);
        }
        return ret;
    }

    #endregion

    public ArrayList GetSlotSettingsList()
    {
        return slotSettings;
    }

    /// <summary>
    /// Linear search by channel id. Nothing is added when no entry has that id.
    /// </summary>
    public void ReplaceSlotSettings(int id, ChannelGroup sC)
    {
        for (int i = 0; i < slotSettings.Count; i++)
        {
            if (((ChannelGroup)slotSettings[i]).channelId == id)
            {
                slotSettings[i] = sC;
                break;
            }
        }
    }

    /// <summary>
    /// Subscribers are told first, then the column is reset to -1 and its settings dropped.
    /// nextSlotIndex is not lowered.
    /// </summary>
    public void RemoveChannel(int id, RemovalReason reason)
    {
        if (channelRemoved != null)
            channelRemoved(this, new FrameEventArgs(id, reason));
        ResetLevelColumn(id);

        int itemLocIndex = slotSettings.BinarySearch(id);
        if (itemLocIndex >= 0)
            slotSettings.RemoveAt(itemLocIndex);
    }

    public void AddItemToList(FixtureBase caster)
    {
        FixtureBase[] heck = new FixtureBase[] { caster };
        AddItemsToList(heck, 0);
    }

    /// <summary>
    /// The kind of casters[0] picks the channel or colour list, so every element from castStart on
    /// should be of that kind. Entries with a negative Position are appended and numbered from the
    /// list's count.
    /// </summary>
    public void AddItemsToList(FixtureBase[] casters, int castStart)
    {
        System.Collections.IList tempAttributeList = null;

        if (casters[0] is Channel)
            tempAttributeList = channelAttributes;
        else if (casters[0] is ColourCell)
            tempAttributeList = colourAttributes;

        if (tempAttributeList != null)
        {
            // Counting first means the lock is taken only when something will be appended.
            int numNewItems = 0;

            for (int i = castStart; i < casters.Length; i++)
            {
                if (casters[i].Position < 0)
                    numNewItems++;
            }

            if (numNewItems > 0)
                lock (tempAttributeList)
                {
                    int attribCount = tempAttributeList.Count;
                    for (int i = castStart; i < casters.Length; i++)
                    {
                        if (casters[i].Position < 0)
                        {
                            casters[i].Position = attribCount++;
                            tempAttributeList.Add(casters[i]);
                        }
                    }
                }
        }
    }

    public void OnBlankRefresh(int i)
    {
    }

    //Gets an attribute
    public Channel GetChannelAttribute(int filt)
    {
        if (channelAttributes == null) return null;
        lock (channelAttributes)
        {
            if ((filt < 0) || (filt >= channelAttributes.Count))
                return null;
            return channelAttributes[filt];
        }
    }

    public ColourCell GetColourAttribute(int filt)
    {
        lock (colourAttributes)
        {
            if ((filt < 0) || (filt >= colourAttributes.Count))
                return null;
            return colourAttributes[filt];
        }
    }

    /// <summary>
    /// Reads Count under the same lock AddItemsToList takes.
    /// </summary>
    public int GetChannelAttributeCount()
    {
        if (channelAttributes != null)
            lock (channelAttributes)
            {
                return channelAttributes.Count;
            }
        return 0;
    }

    public int GetColourAttributeCount()
    {
        if (colourAttributes != null)
            lock (colourAttributes)
            {
                return colourAttributes.Count;
            }
        return 0;
    }

    #region Scenes

    /// <summary>
    /// Puts the group at a given index
    /// </summary>
    public int AddScene(FixtureGroup2 grp)
    {
        int itemLocIndex = 0;
        if (!Fixture2.BinarySearchByValue(ref scenes, grp.GetLevel(), ref itemLocIndex))
            scenes.Insert(itemLocIndex, grp);
        else
            scenes[itemLocIndex] = grp;

        return itemLocIndex;
    }

    /// <summary>
    /// Gets a group by it's ID with binary search
    /// </summary>
    /// <returns>Returns null if the group does not exist</returns>
    public FixtureGroup2 GetScene(double id)
    {
        int itemLocIndex = 0;
        if (Fixture2.BinarySearchByValue(ref scenes, id, ref itemLocIndex))
            return (FixtureGroup2)scenes[itemLocIndex]; //Return the data at that location
        return null;
    }

    /// <summary>
    /// Gets a group by it's index in the scene list
    /// </summary>
    public FixtureGroup2 GetSceneAt(int curPos)
    {
        return (FixtureGroup2)scenes[curPos];
    }

    /// <summary>
    /// Gets the count of scenes
    /// </summary>
    public int SceneCount()
    {
        return scenes.Count;
    }

    #endregion

    #region Time sources

    /// <summary>
    /// Each default reads a setup-scope setting and falls back to the literal shown when the setup
    /// has none.
    /// </summary>
    public float GetDefaultFadeTime()
    {
        return SettingsStore.GetFloat("Speed.BPMMin", 3f, StoreScope.Setup);
    }

    public float GetDefaultDelay()
    {
        return SettingsStore.GetFloat("Speed.BPMDefault", 0f, StoreScope.Setup);
    }

    public float GetDefaultMaxLevel()
    {
        return SettingsStore.GetFloat("Speed.BPMMax", 100f, StoreScope.Setup);
    }

    public float GetDefaultFadeSpeed()
    {
        return SettingsStore.GetFloat("Speed.bpmTapModeMin", 3f, StoreScope.Setup);
    }

    public float GetDefaultFadeStep()
    {
        return SettingsStore.GetFloat("Speed.BPMTapModeMax", 3f, StoreScope.Setup);
    }

    /// <summary>
    /// Passes every settings filter change on to ApplySettings.
    /// </summary>
    private void OnSettingsFilterChanged(FilterEventArgs changedItem)
    {
        ApplySettings();
    }

    private void ApplySettings()
    {
    }

    #endregion

    /// <summary>
    /// Pre-increment: with lastGroupId at 7 this returns 8 and stores 8, which SaveToFile2 writes
    /// out.
    /// </summary>
    public int NextLoadId()
    {
        return ++lastGroupId;
    }

    /// <summary>
    /// The next whole number above the highest in use: a highest of 3.5 gives 4, and 4 gives 5.
    /// </summary>
    public double GetNextStaticStateNumber()
    {
        double maxa = Fixture2.GetMaxValueByName(ref staticStates, StaticStateTag);
        return Math.Floor(maxa + 1);
    }

    public double GetNextCueNumber()
    {
        double maxa = Fixture2.GetMaxValueByName(ref cues, CueTag);
        return Math.Floor(maxa + 1);
    }

    /// <summary>
    /// Cue lists may have come from either tag, so the higher maximum of the two is used.
    /// </summary>
    public double GetNextCueListNumber()
    {
        double maxa = Fixture2.GetMaxValueByName(ref cueLists, CueListTag);
        double maxb = Fixture2.GetMaxValueByName(ref cueLists, ExecutorTag);
        maxa = Math.Max(maxa, maxb);
        return Math.Floor(maxa + 1);
    }

    public double GetNextSceneNumber()
    {
        double maxa = Fixture2.GetMaxValueByName(ref scenes, FixtureGroupListTag);
        return Math.Floor(maxa + 1);
    }

    public double GetNextPulseGenNumber()
    {
        double maxa = Fixture2.GetMaxValueByName(ref pulseGens, PulseGenTag);
        return Math.Floor(maxa + 1);
    }

    public double GetNextFixtureGroupNumber()
    {
        double maxa = Fixture2.GetMaxValueByName(ref fixtureGroups, FixtureGroupTag);
        return Math.Floor(maxa + 1);
    }

    /// <summary>
    /// One more than the number of layouts, counting key 0. With keys 0 and 1 this gives 3.
    /// </summary>
    public long GetNextLayoutKey()
    {
        return layouts.Count + 1;
    }

    //
    // Speed and Visibility settings

    public delegate void DataChangedHandler(TrackItemEventArgs p0);

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddDataChanged(DataChangedHandler b)
    {
        dataChanged += b;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveDataChanged(DataChangedHandler b)
    {
        dataChanged -= b;
    }

    /// <summary>
    /// Builds the event argument only when someone is subscribed.
    /// </summary>
    private void NotifyDataChanged(double val, TrackItem set)
    {
        if (dataChanged != null)
        {
            TrackItemEventArgs nia = new TrackItemEventArgs(set, val);
            dataChanged(nia);
        }
    }

    /// <summary>
    /// The new master level is passed on through the master cue's notifyNewData.
    /// </summary>
    public void SetMasterLevel(float val)
    {
        masterLevel = val;
        AppController.Show.GetMasterCue().notifyNewData();
    }

    public float GetMasterLevel()
    {
        return masterLevel;
    }

    public void SetSpeedLevel(float val)
    {
        speedLevel = val;
        AppController.Show.NotifyActiveItems();
    }

    public float GetSpeedLevel()
    {
        return speedLevel;
    }

    public void SetPrimaryRate(float val)
    {
        primaryRate = val;
        AppController.Show.PrimaryState.StateMaster = val;
    }

    public float GetPrimaryRate()
    {
        return primaryRate;
    }

    public void SetSecondaryRate(float val)
    {
        secondaryRate = val;
        AppController.Show.ActiveState.StateMaster = val;
    }

    public float GetSecondaryRate()
    {
        return secondaryRate;
    }

    public void SetGridLevel(float val)
    {
        gridLevel = val;
        AppController.Show.GetMasterCue().notifyNewData();
    }

    public float GetGridLevel()
    {
        return gridLevel;
    }

    /// <summary>
    /// Pan, tilt and zoom each raise dataChanged with a TrackItem kind before the master cue is
    /// notified.
    /// </summary>
    public void SetPanLevel(float val)
    {
        panLevel = val;
        NotifyDataChanged(panLevel, TrackItem.StateMaster);
        AppController.Show.GetMasterCue().notifyNewData();
    }

    public float GetPanLevel()
    {
        return panLevel;
    }

    public void SetTiltLevel(float val)
    {
        tiltLevel = val;
        NotifyDataChanged(tiltLevel, TrackItem.Colour);
        AppController.Show.GetMasterCue().notifyNewData();
    }

    public float GetTiltLevel()
    {
        return tiltLevel;
    }

    public void SetZoomLevel(float val)
    {
        zoomLevel = val;
        NotifyDataChanged(zoomLevel, TrackItem.ShapeIntensity);
        AppController.Show.GetMasterCue().notifyNewData();
    }

    public float GetZoomLevel()
    {
        return zoomLevel;
    }

    private void InitFadeCurves()
    {
    }

    /// <summary>
    /// Applies the flag to each fixture that has a display.
    /// </summary>
    public void SetShowAddresses(bool vish)
    {
        ShowAddresses = vish;
        foreach (LimeLight.LLDataStructure.Fixture crfixt in fixtures)
        {
            if (crfixt.disp != null)
                crfixt.disp.ShowAddress = vish;
        }
    }

    /// <summary>
    /// Rebuilds the list from the router's time source plugins, one clock per plugin.
    /// </summary>
    public void RefreshTimeSources()
    {
        timeSources.Clear();
        foreach (LLPluginBase.ILLTimeSourcePlugin plugin in AppController.Router.TimeSourcePlugins)
        {
            timeSources.Add(new TimeSourceClock(plugin));
        }
    }

    #region Play Control

    private delegate void ToggleStateHandler(bool foldz);
    private bool isPlaying;

    /// <summary>
    /// The event is chosen by the state before the flip. The main window is then updated through
    /// Invoke, which runs the change on the window's thread with the new state.
    /// </summary>
    public void TogglePlay()
    {
        if (!isPlaying)
        {
            if (playStarted != null)
                playStarted(this, new EventArgs());
        }
        else
        {
            if (playStopped != null)
                playStopped(this, new EventArgs());
        }
        isPlaying = !isPlaying;
        if (FormManager.GetMainWindow() != null)
            FormManager.GetMainWindow().Invoke(new ToggleStateHandler(delegate(bool b) { FormManager.GetMainWindow().setIconTwoVisible(b); }), isPlaying);
    }

    #endregion

    #region Copy and Paste

    /// <summary>
    /// The copy starts as a new empty show. When b is given, it gets a new list holding the same
    /// interface objects and a new preset list holding the same presets. Nothing else is carried
    /// over.
    /// </summary>
    public static ShowData Clone(ShowData b, AccessLevel2 owner)
    {
        ShowData newfile = new ShowData(owner);
        if (b != null)
        {
            newfile.interfaces = (ArrayList)b.interfaces.Clone();
            newfile.presets = new List<ControlGroup>(b.presets);
        }
        return newfile;
    }

    public AccessLevel2 GetFileFormat()
    {
        return accessLevel;
    }

    #endregion

    /// <summary>
    /// Both halves must be set, even for a rename, where item is passed as both. Otherwise a
    /// LightingException is thrown.
    /// </summary>
    public void SendItemChange(FixturePairEventArgs e)
    {
        if (e.second != null && e.first != null)
        {
            if (itemChanged != null)
                itemChanged(e);
        }
        else throw new LightingException();
    }

    public override string ToString()
    {
        if (FilePath == null || FilePath == String.Empty)
            return "{No name assigned}";
        else return FilePath;
    }

    /// <summary>
    /// GetElementsByTagName searches descendants at any depth, so the first match in document order
    /// is used, not only direct children.
    /// </summary>
    public static string GetElementText(XmlElement from, string child)
    {
        XmlNodeList nl = from.GetElementsByTagName(child);
        if (nl.Count > 0)
            return nl[0].InnerText;
        else return string.Empty;
    }

    public static bool HasElement(XmlElement from, string child)
    {
        XmlNodeList nl = from.GetElementsByTagName(child);
        return nl.Count > 0;
    }

    /// <summary>
    /// How the programmer's levels meet the playback: Override (latest takes precedence, Ltp) or
    /// Include (highest takes precedence, Htp), the BindingTarget of the same name
    /// (GetOverrideState). Until one is set the mode is neither, and the state is Off.
    /// </summary>
    public enum OverrideMode
    {
        Override = 1,
        Include = 2,
        Ltp = Override,
        Htp = Include,
    }

    /// <summary>
    /// Starts at 0, which is neither member, so GetOverrideState reports Off until a mode is set.
    /// </summary>
    OverrideMode overrideMode;
    public void SetOverrideMode(OverrideMode frz)
    {
        overrideMode = frz;
    }

    public OverrideMode GetOverrideMode()
    {
        return overrideMode;
    }

    public FixtureAttribApplier.BindingTarget GetOverrideState()
    {
        // Ltp and Htp share values with Override and Include, so they fall into the same cases.
        switch (overrideMode)
        {
            case OverrideMode.Include:
                return FixtureAttribApplier.BindingTarget.Include;
            case OverrideMode.Override:
                return FixtureAttribApplier.BindingTarget.Override;
            default:
                return FixtureAttribApplier.BindingTarget.Off;
        }
    }

    // Selection methods
    public enum SelectionMode
    {
        Toggle, HoldCtrl
    }

    /// <summary>
    /// Read from settings at the end of LoadFile, and written back to settings by the setters
    /// below.
    /// </summary>
    SelectionMode selectionMode = SelectionMode.HoldCtrl;
    SelectionMode secondarySelectionMode = SelectionMode.HoldCtrl;

    public void SetSelectionMode(SelectionMode p)
    {
        selectionMode = p;
        SettingsStore.StoreSetting("FixtureGroupToggling", selectionMode, StoreScope.Setup, AccessLevel.Write);
    }

    public SelectionMode GetSelectionMode()
    {
        return selectionMode;
    }

    public void SetSecondarySelectionMode(SelectionMode p)
    {
        secondarySelectionMode = p;
        SettingsStore.StoreSetting("SelectMultiMouseMode", secondarySelectionMode, StoreScope.Setup, AccessLevel.Write);
    }

    public SelectionMode GetSecondarySelectionMode()
    {
        return secondarySelectionMode;
    }

    /// <summary>
    /// AddTimedEvent widens these bounds to cover every fader level it sees.
    /// </summary>
    public int MaxTime = 1;
    public int MinTime = -1;
    private int universeCount = 1;
    public System.Collections.ArrayList SelectedItems = new ArrayList();

    float masterLevel = 1f, speedLevel = 1f, primaryRate = 1f, secondaryRate = 1f, gridLevel = 1f, panLevel = 1f, tiltLevel = 1f, zoomLevel = 1f;

    /// <summary>
    /// Steps run in order: gather each logical universe's physical universes, fill gaps with a
    /// 512-channel placeholder, refresh each universe's fixture list and zero it, then point each
    /// fixture at its universes. Fixtures with a universe id outside the range get null. Exceptions
    /// are logged and not rethrown.
    /// </summary>
    public void RebuildUniverses()
    {
        //Rebuild the universe array so each configured universe holds all the physical universes assigned to it
        try
        {
            Console.WriteLine("Setup.RebuildUniverses Reconfiguring");

            // rearrange the array to now only contain the configured number of universes
            universes = new Universe[universeCount][];

            // go through each super universe, merging all physical universes with the
            // same attached id into the super's array
            for (Int32 u = 0; u < universeCount; u++)
            {
                universes[u] = CollectUniverses(u);
            }

            // anything null is now a bogus empty universe (with no channels).
            for (Int32 i = 0; i < universeCount; i++)
            {
                if (universes[i] == null)
                {
                    // The placeholder takes the logical id, so later lookups still get a universe
                    // for it.
                    universes[i] = new Universe[] { new Universe(512, 0, null, Universe.AllocMode.settingUniNoStateChange) };
                    universes[i][0].UniID = i;
                }
            }

            for (Int32 i = 0; i < universeCount; i++)                                      // reset the data arrays
            {
                if (universes[i] != null)
                {
                    for (int j = 0; j < universes[i].Length; j++)
                    {
                        universes[i][j].UpdateAssignedFixtures(); // set up the list of fixtures that use this universe.
                        universes[i][j].AllZero();
                    }
                }
            }

            // update all the fixtures with the new union of their assigned universes
            foreach (Fixture fix in fixtures)
            {
                //update invalid channels so indexing outside valid ranges doesn't occur.
                if (fix.FixtUniverse >= 0 && fix.FixtUniverse < universeCount)
                {
                    fix.PhysicalUniverses = universes[fix.FixtUniverse];
                    fix.InvalidateChannels();
                }
                else
                {
                    fix.PhysicalUniverses = null;
                }
            }
            AppController.Show.NotifyNewData(); // Update our live monitoring object
        }
        catch (Exception e)
        {
            AppController.LogException(LogDetail.Fine, "Error Reconfiguring number of PhysG.Universes", "Fixtur.uLUn() in Setup v5995", e);
        }
    }

    // The show's log entries.
    public int LogCount()
    {
        return pendingItems.Count;
    }

    /// <summary>
    /// Index access into the same list LogCount counts. Out-of-range indices throw from ArrayList.
    /// </summary>
    public object GetLog(int i)
    {
        return pendingItems[i];
    }

    /// <summary>
    /// Told when the safe-mode splash closes: the main window's start-up button, shown with the
    /// splash, is hidden.
    /// </summary>
    public void OnHide()
    {
        FormManager.GetMainWindow().hideStartupButton();
    }
}
