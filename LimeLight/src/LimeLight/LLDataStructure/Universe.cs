using System;
using System.Runtime.InteropServices;
using System.Collections;

// represents a DMX universe
// has an array of channel values
// if Allocating Own Channel Array
// then points to part of pooled array
// otherwise have allocated own
namespace LimeLight.LLDataStructure
{
	public partial class Universe
	{
		// --------------
		// Class Features

		// 512 channels
		private int nChannels;
		// If Universe responsible for allocating
		// channel array (possibly pooled externally)
		private AllocMode allocArray;
		// Unmanaged channel array
		private unsafe byte* chanArray;
		// This the structure containing pointer to alloc
		private IntPtr addrHolder;

		// pointers per channel, all pointing
		// at space in the same array
		public unsafe byte*[] pLevel;

		// zero level for unmanaged bands
		public unsafe byte* pZero;

		// Data flag for each block
		private DataReadyFlag[] dataReady;
		/// <summary>
		/// Set only by SetupBlockFlags; until then dataReady is null and block tracking is off.
		/// </summary>
		private int channelsPerBlock;

		/// <summary>
		/// Defaults to the enum's zero value for every channel until SetChannelController is
		/// called.
		/// </summary>
		private ControlSource[] channelController;
		private int id = -1;

		// ID on interface
		private int idOnInterface;

		// All from this universe...
		private ArrayList _assigned = new ArrayList();

		// Associated interface
		private Interface myInterface;

		// Interface Specific Data
		private object interfaceSpecificData;

		// monitorChannel changed suff
		public delegate void MonCallback();
		/// <summary>
		/// Invoked without a null check whenever the monitor channel is set.
		/// </summary>
		public MonCallback Callback;

		private int _monitorChannel = -1;

		// Default constructor
		public Universe()
			: this(512, -1, null, AllocMode.Yes)
		{

		}

		// Constructor
		public unsafe Universe(int channels, int idOnInterface, 
			Interface _parentIntf, AllocMode allocOwnChannelArray)
		{
			// Save number of channels in this Universe
			nChannels = channels;

			// Save param
			this.idOnInterface = idOnInterface;
			myInterface = _parentIntf;
			// With AllocMode.No no buffer is allocated, so every pLevel entry must be assigned
			// through SetLevelPointerBlock before any level is read or written.
			allocArray = allocOwnChannelArray;

			// Allocate level array
			pLevel = new byte*[nChannels];
			// With YesWithZero, byte 0 is the shared zero level and channel c lives at byte c + 1,
			// e.g. 512 channels take 513 bytes.
			if (allocArray != AllocMode.No)
			{
				// 
				// Allocate unmanaged channel array
				// Calculate extra data required
				int extraReqd = (allocOwnChannelArray == AllocMode.YesWithZero) ? 1 : 0;
				// Allocate the memory with room for the zero level
				addrHolder = Marshal.AllocHGlobal(nChannels + extraReqd);

				// Convert address from IntPtr to pointer
				chanArray = (byte*)addrHolder.ToPointer();

				// Save Zero address
				pZero = chanArray;

				// Assign pointers to address space for each channel
				for(int c = 0; c < channels; c++)
					pLevel[c] = &chanArray[c + extraReqd];
			}

			// Allocate array of channel controllers
			channelController = new ControlSource[nChannels];

			// Assume no Monitor Channel
			_monitorChannel = -1;
		}

		// Destructor
		unsafe ~Universe()
		{
			// release the levels array
			chanArray = null;
			// Runs in the finalizer; addrHolder is still IntPtr.Zero when nothing was allocated.
			Marshal.FreeHGlobal(addrHolder);
		}

		// 
		// Clear channel levels to 0%
		public unsafe void AllZero()
		{
			// Set all levels to 0%
			for(int b = 0; b < nChannels; b++)
				*pLevel[b] = 0;

			// Set zero level if any
			if (allocArray == AllocMode.YesWithZero)
				*pZero = 0;
		}

		// 
		// Set the level of a particular channel
		// to an output. Overloaded with and without
		// caller id. If called with no caller
		// then forces regardless of who's in control
		public void SetLevel(int channel, byte level)
		{
			// Writes only to channels whose controller equals FreeChannel, despite the comment
			// above.
			setLevel(channel, level, ControlSource.FreeChannel);
		}

		public void SetLevel(int channel, byte level, ControlSource caller)
		{
			// The write is dropped silently when the caller does not own the channel.
			setLevel(channel, level, caller);
		}
		private unsafe void setLevel(int channel, byte level, ControlSource caller)
		{
			// Set the channel level if this channel is being driven
			// externally. Otherwise lighting desk is controlling it
			// and can't be overwritten by bypass
			if (channelController[channel] == caller)
			{
				*pLevel[channel] = level;

				// Set block data waiting flag
				if (dataReady != null)
					dataReady[channel / channelsPerBlock].Set();

				// If this is Monitor Channel, fire a callback
				if(channel == _monitorChannel)
					TriggerMonitorCallback();
			}
		}

		// Get the level of a particular channel
		public unsafe byte GetLevel(int channel)
		{
			// No ownership check here; the raw level is returned whoever drives the channel.
			return *pLevel[channel];
		}

		public unsafe byte GetLevelExternal(int channel)
		{
			// Reads as 0 unless the channel is externally driven.
			if (channelController[channel] == ControlSource.External)
				return *pLevel[channel];
			else
				return 0;
		}

		// Set who's responsible for updating
		// the level of this channel
		public void SetChannelController(int channel, ControlSource controller)
		{
			channelController[channel] = controller;
		}

		public ControlSource GetChannelController(int channel)
		{
			return channelController[channel];
		}

		// Set up a block of channels from another pointer
		public unsafe void SetLevelPointerBlock(int firstChan, byte* firstAddr, int channelCount)
		{
			// Points channels at caller-owned memory; that memory must outlive this universe's use
			// of those channels.
			for(int c = 0; c < channelCount; c++)
				pLevel[firstChan + c] = &firstAddr[c];
		}

		// Set up data available bit flags
		public void SetupBlockFlags(int blockCount)
		{
			// Create clases
			dataReady = new DataReadyFlag[blockCount];
			// blockCount should divide nChannels evenly, or the channel / channelsPerBlock lookup
			// can index past the last flag.
			for(int i = 0; i < blockCount; i++)	
				dataReady[i] = new DataReadyFlag();

			// Save # Channels per block for quick calc
			channelsPerBlock = nChannels / blockCount;
		}

		// ---------
		// Id of Uni
		public int UniID
		{
			get { return id; }
			set { id = value; }
		}

		// Zero-based id on interface
		public int IDOnInterface
		{
			get { return idOnInterface; }
		}

		// -------------
		// Fixture Stuff
		public void AssignFixture(Fixture fixt, int address)
		{
			// The address argument is not stored, and adding the same fixture twice lists it
			// twice.
			_assigned.Add(fixt);
		}

		public bool RemoveFixture(Fixture fixt)
		{
			int idx;
			// Removes only the first match.
			if ((idx = _assigned.IndexOf(fixt)) >= 0)
			{
				_assigned.RemoveAt(idx);
				return true;
			}
			else
				return false;
		}

		// fixtures that are assigned to this universe
		public void UpdateAssignedFixtures()
		{
			_assigned.Clear();

			// An unnumbered universe is left with an empty list.
			if (id < 0)
				return;

			ShowData d = AppController.ActiveProject();
			for (int i = 0; i < d.FixtureCount(); i++)
			{
				Fixture f = d.GetFixtureByIndex(i);
				if (f.FixtUniverse == id)
					_assigned.Add(f);
			}
		}

		// unsorted
		public ArrayList Fixtures
		{
			get { return _assigned; }
		}

		// ------
		// Counts
		public int ChannelCount
		{
			get { return nChannels; }
		}

		public int DataCount
		{
			// Counts the leading zero byte when one was allocated.
			get { return nChannels + (allocArray == AllocMode.YesWithZero ? 1 : 0); }
		}

		// ----------
		// Overrides
		private string cName
		{
			get
			{
				if (myInterface != null)
					return myInterface.GetUniverseName(idOnInterface);
				else
					return "No Interface !!!!";
			}
		}

		public override string ToString()
		{
			return this.ToString(false);
		}

		public string ToString(bool hideUniId)
		{
			if (!hideUniId)
				return "U#" + (id + 1).ToString() + " @ \"" + cName;
			else
				return cName;
		}

		// --------------
		// Interface Stuff
		public int InterfaceId
		{
			get
			{
				if (myInterface == null)
					return -1;
				else
					return myInterface.InterfaceID;
			}
		}

		public Interface Interface
		{
			get { return myInterface; }
		}

		public string SysId
		{
			// Throws when there is no interface, unlike InterfaceId, which returns -1.
			get { return myInterface.GetUniverseSysId(idOnInterface); }
		}

		public object InterfaceSpecificData
		{
			get { return interfaceSpecificData; }
			set { interfaceSpecificData = value; }
		}

		// ---------
		// Data flag
		public bool DataReadyForBlock(int block)
		{
			// Without block flags every block always reports ready.
			if (dataReady == null)
				return true;
			else
				return dataReady[block].TestAndClear();
		}

		public void NotifyBlockDataReady(int block)
		{
			if (dataReady != null)
				dataReady[block].Set();
		}

		// -------------------
		// Monitor Channel API
		public int MonitorChannel
		{
			get { return _monitorChannel; }
			set { _monitorChannel = value; }
		}

		// Fired whenever the level of the monitor channel is set

		public void TriggerMonitorCallback()
		{
			Callback();
		}
	}
}
