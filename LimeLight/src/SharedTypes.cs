/*
 * Declares the delegates, interfaces and plain structs that other parts of the program share;
 * nothing here holds state or runs logic. Several structs fix their memory layout with
 * StructLayout or MarshalAs so they can cross into unmanaged code or read the same bytes in more
 * than one shape. Explicit-layout structs overlay words, single bytes and fixed buffers on shared
 * offsets, while the sequential ones marshal strings and arrays inline at fixed sizes. Many
 * interfaces expose listener registration as Add and Remove method pairs taking EventHandler, so
 * each implementer decides how handlers are stored.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

/// <summary>
/// Structs default to sequential layout, so the fields marshal in declaration order: two shorts, an
/// int, the inline Label buffer, then Flags.
/// </summary>
public struct VersionInfo2
{
	public short Major;
	public short Minor;
	public int Revision;
	/// <summary>
	/// Marshalled as an inline 32-character buffer; longer strings are cut short when marshalled.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string Label;
	public int Flags;
}

/// <summary>
/// AbzEventHandler takes the same sender and ObjectIndexEventArgs, but the two are distinct
/// delegate types, so an instance of one cannot be assigned to the other without wrapping it.
/// </summary>
public delegate void ObjectIndexEventHandler(object sender, ObjectIndexEventArgs e);

public delegate void FilterCallback(FilterEventArgs args);

/// <summary>
/// Nothing in the interface ties GetCount to the length of the array GetBytes returns; each
/// implementer sets that relation.
/// </summary>
public interface IDataBlock
{
	byte[] GetBytes();
	int GetCount();
	MessageKind GetHeader();
}

public delegate void ChannelLevelEventHandler(object sender, ChannelLevelEventArgs e);

public delegate void StateChangedEventHandler(object sender, StateChangedEventArgs e);

public delegate void ItemEventHandler2(object sender, ItemEventArgs2 e);

/// <summary>
/// Attach pairs a Fixture2 with a ChannelInfo; how the pair is stored and what GetItems returns is
/// left to the implementer.
/// </summary>
public interface IFixtureList
{
	void Attach(Fixture2 fixture, ChannelInfo channel);
	ArrayList GetItems();
	bool IsActive();
}

public struct FormEntry
{
	public LimeLight.GUI.__FormTypes FormType;
	public string Title;
	public AccessLevel2 Panel;
	public ConditionFlags Context;
	public bool IsVisible;
}

/// <summary>
/// The update listeners are plain EventHandler delegates added and removed through methods rather
/// than a C# event.
/// </summary>
public interface IDataTableSource
{
	DataRow FindRow(DataTable table);
	void RefreshTable();
	void AddUpdateListener(EventHandler handler);
	void RemoveUpdateListener(EventHandler handler);
}

public struct KeyBinding
{
	public Keys Key;
	public bool Enabled;
}

/// <summary>
/// Four Add and Remove listener pairs share the EventHandler signature, so a handler cannot tell
/// which kind of change fired from its arguments alone.
/// </summary>
public interface IStatusNotifier
{
	void AddStatusListener(EventHandler handler);
	void RemoveStatusListener(EventHandler handler);
	void AddModeListener(EventHandler handler);
	void RemoveModeListener(EventHandler handler);
	void AddLevelListener(EventHandler handler);
	void RemoveLevelListener(EventHandler handler);
	void AddSelectionListener(EventHandler handler);
	void RemoveSelectionListener(EventHandler handler);
	bool IsReady();
	int GetPriority();
}

/// <summary>
/// Both words overlay the four Bytes: LowWord takes bytes 0-1 and HighWord bytes 2-3.
/// </summary>
[StructLayout(LayoutKind.Explicit, Pack = 1)]
internal unsafe struct PackedCell
{
	/// <summary>
	/// On little-endian hardware, writing 0x1234 to LowWord stores 0x34 in Bytes[0] and 0x12 in
	/// Bytes[1]; the byte order follows the machine.
	/// </summary>
	[FieldOffset(0)]
	public ushort LowWord;
	[FieldOffset(2)]
	public ushort HighWord;
	[FieldOffset(0)]
	public fixed byte Bytes[4];
}

public delegate void TimestampEventHandler(object sender, TimestampEventArgs e);

/// <summary>
/// Most values come as get and set pairs; GetDefaultLevel, GetWeight and ConvertLevel are read-only
/// here, and Reset and Apply take no arguments.
/// </summary>
public interface IChannelSettings
{
	int GetMinLevel();
	void SetMinLevel(int level);
	int GetMaxLevel();
	void SetMaxLevel(int level);
	int GetDefaultLevel();
	int ConvertLevel(int level);
	float GetGain();
	void SetGain(float gain);
	float GetScale();
	void SetScale(float scale);
	float GetBias();
	void SetBias(float bias);
	float GetWeight();
	Channel GetCurve();
	void SetCurve(Channel curve);
	string GetLabel();
	void SetLabel(string label);
	void Reset();
	void Apply();
}

/// <summary>
/// Offers two lookups for a FixtureSetting, by position or by fixture plus a name.
/// </summary>
internal interface ILevelSource
{
	FixtureSetting GetLevel(int index);
	FixtureSetting GetLevel(LimeLight.LLDataStructure.Fixture fixture, string name);
	int LevelCount { get; }
}

public delegate void ChangeEventHandler(object sender, ChangeEventArgs e);

/// <summary>
/// Buffer is an unmanaged pointer; whatever it points to must stay valid while the struct is in
/// use.
/// </summary>
internal unsafe struct PointerTriple
{
	/// <summary>
	/// The three EdgeRect values are held inline in the struct, while Buffer only points elsewhere.
	/// </summary>
	public EdgeRect First;
	public EdgeRect Second;
	public EdgeRect Third;
	public NativeWindowInfo* Buffer;
}

public interface IRefreshable
{
	void Refresh();
}

public struct TypeBinding
{
	public Type BoundType;
	public string BindingName;
	public StoreScope Target;
}

public delegate void ValueChangedEventHandler(object sender, ValueChangedEventArgs e);

public interface IValueProvider
{
	double GetValue();
}

/// <summary>
/// AbkAction, AbkNotifier and AbkListener all take one StringRecord, yet they are separate delegate
/// types and do not convert into one another.
/// </summary>
public delegate void AbkAction(StringRecord record);

internal struct IntPair
{
	public int X;
	public int Y;
}

/// <summary>
/// Word covers bytes 0-1, and LowByte and HighByte sit at bytes 2 and 3, the same four bytes
/// Overlay spans.
/// </summary>
[StructLayout(LayoutKind.Explicit, Pack = 1)]
internal unsafe struct PackedSlot
{
	/// <summary>
	/// Word does not overlap LowByte or HighByte, so writing Word leaves them unchanged; only
	/// Overlay sees all four bytes.
	/// </summary>
	[FieldOffset(0)]
	public ushort Word;
	[FieldOffset(2)]
	public byte LowByte;
	[FieldOffset(3)]
	public byte HighByte;
	[FieldOffset(0)]
	public fixed byte Overlay[4];
}

public delegate void FixturePairCallback(FixturePairEventArgs args);

public delegate void ControlChangedEventHandler(object sender, ControlChangedEventArgs e);

public delegate void AbkNotifier(StringRecord record);

public delegate void PairStatusHandler(CustomFrameForm form, FlagEventArgs e);

public interface IDisplaySettings
{
	void SetOriginX(int x);
	int GetOriginX();
	void SetOriginY(int y);
	int GetOriginY();
	void SetShown(bool shown);
	bool IsShown();
	void SetBounds(Size size);
	Size GetBounds();
}

public delegate void StateCallback2(StateEventArgs2 args);

/// <summary>
/// Mirrors ILevelSource's two lookups but returns CueEntry values and adds GetAllStates for the
/// whole set at once.
/// </summary>
internal interface IStateSource
{
	CueEntry GetState(int index);
	CueEntry GetState(LimeLight.LLDataStructure.Fixture fixture, string name);
	int StateCount { get; }
	FixtureList GetAllStates();
}

/// <summary>
/// Configure takes two unnamed flags; nothing in the interface fixes its order relative to Start
/// and Stop.
/// </summary>
public interface IToggleable
{
	void Start();
	void Configure(bool first, bool second);
	void Stop();
}

public delegate void CueSelectedCallback(CueSelectedEventArgs args);

/// <summary>
/// Pack 1 with Payload at offset 1 leaves the uint unaligned, so the struct takes 5 bytes.
/// </summary>
[StructLayout(LayoutKind.Explicit, Pack = 1)]
public struct TaggedValue
{
	/// <summary>
	/// Tag alone is byte 0 and Payload fills bytes 1 to 4, so the two fields never share a byte.
	/// </summary>
	[FieldOffset(0)]
	public byte Tag;
	[FieldOffset(1)]
	public uint Payload;
}

public delegate void StatusCallback(StatusEventArgs args);

public delegate void SelectionEventHandler(object sender, SelectionEventArgs e);

public struct NamedCount
{
	public int Count;
	public string Name;
}

/// <summary>
/// TailField's 34 bytes span the 2-byte Header plus the 32-byte BodyField, so the record can be
/// read as one byte run.
/// </summary>
[StructLayout(LayoutKind.Explicit, Pack = 1)]
public unsafe struct PackedRecord
{
	/// <summary>
	/// TailField[0] and TailField[1] are Header's two bytes, and BodyField[0] is the same byte as
	/// TailField[2].
	/// </summary>
	[FieldOffset(0)]
	public ushort Header;
	[FieldOffset(2)]
	public fixed byte BodyField[32];
	[FieldOffset(0)]
	public fixed byte TailField[34];
}

public delegate void SelectionEventHandler3(object sender, SelectionEventArgs3 e);

public delegate void FixtureCallback(FixtureEventArgs args);

internal interface IColourStackSource
{
	LimeLight.LLDataStructure.ColourStack[] GetCompleteColourStacks();
}

internal interface IFixtureLookup
{
	FixtureGroup2 GetFixtureAt(int index);
	FixtureGroup2 FindFixture(LimeLight.LLDataStructure.Fixture fixture, int index, string name);
	int GetFixtureCount();
}

public delegate void BoolChangedEventHandler(object sender, BoolChangedEventArgs e);

/// <summary>
/// GetDataTable returns the managed table, and DataTableUpdated is a real event, unlike the
/// method-based listener pairs elsewhere in this file.
/// </summary>
public interface IDataTableManager
{
	DataTable GetDataTable();
	void StopDataTableManagement();
	/// <summary>
	/// Raised when the managed table changes; handlers should detach before
	/// StopDataTableManagement.
	/// </summary>
	event EventHandler DataTableUpdated;
}

public delegate void EventArgsHandler(object sender, EventArgs e);

public delegate void LevelChangedEventHandler2(object sender, LevelChangedEventArgs2 e);

public delegate void AbzEventHandler(object sender, ObjectIndexEventArgs e);

/// <summary>
/// Most properties come as Set and Get method pairs, and three Add and Remove pairs cover fixture,
/// mode and spec changes.
/// </summary>
internal interface IFixtureSettings
{
	void SetId(int id);
	int GetId();
	void SetTitle(string title);
	string GetTitle();
	void SetWidth(float width);
	float GetWidth();
	void SetHeight(float height);
	float GetHeight();
	void SetFixture(LimeLight.LLDataStructure.Fixture fixture);
	LimeLight.LLDataStructure.Fixture GetFixture();
	void SetMode(FixtureAttribApplier.BindingTarget mode);
	FixtureAttribApplier.BindingTarget GetMode();
	void SetIntensity(float intensity);
	float GetIntensity();
	void SetLabel(string label);
	string GetLabel();
	void SetSpec(DimmerControl.DisplayMode spec);
	DimmerControl.DisplayMode GetSpec();
	void SetCaption(string caption);
	string GetCaption();
	void SetSize(Size size);
	Size GetSize();
	void SetLocation(Point location);
	Point GetLocation();
	void SetVisible(bool visible);
	bool IsVisible();
	void Reset();
	void Apply();
	void AddFixtureChangedListener(EventHandler handler);
	void RemoveFixtureChangedListener(EventHandler handler);
	void AddModeChangedListener(EventHandler handler);
	void RemoveModeChangedListener(EventHandler handler);
	void AddSpecChangedListener(EventHandler handler);
	void RemoveSpecChangedListener(EventHandler handler);
}

public struct NamedTarget
{
	public string Name;
	public StoreScope Target;
}

/// <summary>
/// Starts with the same two shorts and int as VersionInfo2, then adds four shorts for the edges
/// before Flags.
/// </summary>
public struct ExtendedInfo
{
	public short Major;
	public short Minor;
	public int Build;
	/// <summary>
	/// Fixed at 32 characters inline, as in VersionInfo2.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string Label;
	public short Left;
	public short Top;
	public short Right;
	public short Bottom;
	public int Flags;
}

public delegate void FloatCallback(float value);

public delegate void TrackEventHandler(object sender, TrackEventArgs e);

/// <summary>
/// Binds a name to a fixtureGroup; copying the struct copies the reference to the group, not the
/// group itself.
/// </summary>
public struct GroupBinding
{
	public string Name;
	public LimeLight.LLDataStructure.fixtureGroup Group;
}

public delegate void PayloadEventHandler(object sender, PayloadEventArgs e);

public delegate void ItemChangedEventHandler2(object sender, ItemChangedEventArgs2 e);

public delegate void BoolCallback(bool value);

internal interface IObjectArrayProvider
{
	NamedIndex[] GetObjects();
}

/// <summary>
/// Packed with no padding between the point, the anchor and the handle.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct PointAnchor
{
	/// <summary>
	/// With Pack 1 the Handle begins right after Anchor, so its offset depends on the size of the
	/// Anchor enum's underlying type.
	/// </summary>
	public Point Position;
	public NotificationForm.AnchorMode Anchor;
	public IntPtr Handle;
}

public delegate void ColourChangedEventHandler(object sender, ColourChangedEventArgs e);

/// <summary>
/// Handle and ParentHandle are pointer-sized, so the struct's size differs between 32-bit and
/// 64-bit processes.
/// </summary>
internal struct NativeWindowInfo
{
	public IntPtr Handle;
	public IntPtr ParentHandle;
	public int X;
	public int Y;
	public int Width;
	public int Height;
	public uint Flags;
}

public delegate void CoordinateEventHandler(object sender, CoordinateEventArgs e);

internal struct NamedIndex
{
	public string Name;
	public int Index;
}

/// <summary>
/// Holds five IntPair values inline, which makes ten ints in a row with no references.
/// </summary>
internal struct IntPairSet
{
	public IntPair Primary;
	public IntPair Secondary;
	public IntPair Tertiary;
	public IntPair Quaternary;
	public IntPair Quinary;
}

internal interface ISlotHandler
{
	void Detach();
	void Attach(ItemBinder.CellState state);
}

public delegate void FrameEventHandler(object sender, FrameEventArgs e);

/// <summary>
/// Items is an ArrayList reference, so copies of this struct share and can change the same list.
/// </summary>
public struct ItemGroup2
{
	public GroupOwner Owner;
	public string Label;
	public ArrayList Items;
}

/// <summary>
/// Like NativeWindowInfo, the two IntPtr fields make the layout depend on the process's pointer
/// size.
/// </summary>
internal struct NativeHeader
{
	public IntPtr Handle;
	public int Width;
	public int Height;
	public int Depth;
	public int Stride;
	public IntPtr Data;
	public int Count;
	public int Flags;
	/// <summary>
	/// Marshalled as exactly four inline ints; the array must hold four elements when marshalled.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
	public int[] Slots;
}

/// <summary>
/// Besides channel, priority, colour and enabled state, an implementer can hold a SubPageControl
/// through SetSubPage and GetSubPage.
/// </summary>
public interface IChannelControl
{
	double GetValueDouble();
	Fader GetSource();
	ItemBinder.CellState GetMode();
	void Reset();
	void SetChannel(int channel);
	int GetChannel();
	void SetPriority(int priority);
	int GetPriority();
	void Clear();
	Color GetColour();
	void SetColour(Color colour);
	void SetEnabled(bool enabled);
	bool IsEnabled();
	void AddChangedListener(EventHandler handler);
	void RemoveChangedListener(EventHandler handler);
	void SetSubPage(LimeLight.LLDataStructure.SubPageControl subPage);
	LimeLight.LLDataStructure.SubPageControl GetSubPage();
	void Update();
	void SetMode(ItemBinder.CellState mode);
}

public interface IPresetSource
{
	VersionInfo GetPreset();
	void Load();
}

public interface INamed
{
	string GetName();
}

public delegate void AbkListener(StringRecord record);

public delegate void BoundsEventHandler(object sender, BoundsEventArgs e);

public struct FloatQuad
{
	public float Left;
	public float Top;
	public float Right;
	public float Bottom;
}

public interface IAttributeSource
{
	Channel GetAttrib(string name);
	Channel GetAttrib(int index);
	int GetAttribCount();
}

public delegate void ZjEventHandler(object sender, KeyArgs e);

public delegate void PageEventHandler(object sender, PageEventArgs e);

public interface IFreshCopyable
{
	Fixture2 CloneToNew();
}

/// <summary>
/// Items is an array reference, so copying the struct shares one Mapping array between the copies.
/// </summary>
public struct ColourGroup
{
	public Color Colour;
	public Mapping[] Items;
}

/// <summary>
/// Size is a long, so values above the int range fit without overflow.
/// </summary>
public struct StringRecord
{
	public string Name;
	public string Path;
	public string Version;
	public long Size;
}

public delegate void ImageEventHandler(object sender, ImageEventArgs e);

internal interface ISlotReferencer
{
	void UpdateSlotReferences();
}

public delegate void SelectionEventHandler2(object sender, SelectionEventArgs2 e);

public delegate void ImageEventHandler2(object sender, ImageEventArgs2 e);
