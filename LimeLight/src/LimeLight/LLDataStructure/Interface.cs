using System;
using LimeLight.LLDataStructure;
using Sanford.Threading;

namespace LimeLight.LLDataStructure {
	public partial class Interface {
		public const int TraceVID = 8532;

		private object universeLock;
		private object hardwareLock = new object();
		private EventHandler channelChanged;
		private EventHandler outputUpdated;
		private EventHandler configurationChanged;

		protected long instance = -1;  // This is which instantiation of the particular type this interface represents, e.g. eth0, eth1, eth5 ... id=0,1,5
		/// <summary>
		/// An interface must generate a SysId, which is based on the interface type and the identifier.  The SysId's of an Interface are
		/// unique in the world of Interfaces, and are used to determine redundant hardware connections.  For example, if there are listed two serial ports, COM1 and COM1, it does not
		/// make sense - a hardware computer cannot handly two really connections, therefore these are identical once the interface type of the SysId are combined to make the string COM1
		/// </summary>
		protected string identifier = string.Empty;  // SysId = interfaceType + identifier

		public bool full = false; //don't ask
		protected bool syncHardwareUpdate = false;
		protected int keepAlive = 0;
		public Universe[] Universes = null;      //In sequential order from beginning of universe to the end.
		protected int univCount;  // If this number is > 0, the size of the Universes[] array will be statically set to this value
		public static int DefaultOutputRes = 50;

		private ThreadWorker outputLoopThread = null;
		private ThreadWorker outputThread = null;     // The thread the hardware data updating thread.
		private string name = string.Empty;

		private DateTime lastHardwareUpdate = new DateTime();
		private int deviceId = -1;

		protected string interfaceType = string.Empty;  // This is a static definition, e.g. Enttec Pro, COM, ...
		private int outputResolutionMs = DefaultOutputRes;

		public Interface(int universeCount, string name, long instance, Universe.AllocMode allocOwnChannelArrays) {
			this.name = name;
			this.instance = instance;
			if(instance >= 0)
				identifier = instance.ToString();
			else
				identifier = string.Empty;
			univCount = universeCount;   // If this number is > 0, the size of the Universes[] array will be statically set to this value
			if(univCount > 0)
				Universes = new Universe[univCount];
			// Each universe holds 512 channels and takes its position as its id.
			for(uint i=0; i < univCount; i++) {
				Universes[i] = new Universe(512, (int)i, this, allocOwnChannelArrays);
			}
		}

		public event System.EventHandler ChannelChanged {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { channelChanged += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { channelChanged -= value; }
		}
		
		public event System.EventHandler OutputUpdated {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { outputUpdated += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { outputUpdated -= value; }
		}

		public event System.EventHandler ConfigurationChanged {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { configurationChanged += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { configurationChanged -= value; }
		}

		/// <summary>
		/// The finalizer calls Disconnect, so overrides must tolerate running on the finalizer
		/// thread and after partial construction.
		/// </summary>
		~Interface() {
			Disconnect();
		}

		public void ZeroAllChannels() {
			if (UniverseCount > 0) {
				foreach (Universe u in Universes) {
					u.AllZero();
				}
			}
		}

		/// <summary>
		/// Starts a thread to output to the hardware - calls OnHardwareUpdate() (which the derived class must override) 
		/// for each universe.
		/// </summary>
		public virtual void StartOutput() {
			if( outputThread == null ) {
				outputThread = new ThreadWorker( new System.Threading.ThreadStart( delegate() {
					// Spreads roughly 10 ms across all universes, e.g. 4 universes sleep 2 ms
					// each; with more than 10 the integer result is 0, which the Max below raises
					// to 1 ms.
					int sleep = univCount != 0 ? 10 / univCount : 1;
					outputThread.RecordThreadId();
					while(true) {
						if(outputThread.WaitWhilePaused() == ThreadWorker.WaitResult.TerminationSignaled)
							break;
						if(UniverseCount == 0) {
							System.Threading.Thread.Sleep(1000);
							continue;
						}
						// In synced mode each pass waits for a PulseAll from OutputLoop or
						// UpdateOutput; a positive keepAlive caps the wait in milliseconds so
						// hardware still refreshes without pulses.
						if(syncHardwareUpdate) {
							lock (hardwareLock) {
								if (keepAlive > 0)
									System.Threading.Monitor.Wait(hardwareLock, keepAlive);
								else
									System.Threading.Monitor.Wait(hardwareLock);
							}
						}

						for (int i = 0; i < UniverseCount; i++) {
							// Recorded before each universe write, so it holds the time of the
							// most recent attempt.
							lastHardwareUpdate = DateTime.Now;
							OnHardwareUpdate(i);
							System.Threading.Thread.Sleep(Math.Max(sleep, 1));
						}
					}
					outputThread.MarkFinished();
					return;
				} ), this.ToString() + " #Ol");  //Ol = OutputLoop
				outputThread.SetPriority(System.Threading.ThreadPriority.AboveNormal);
				outputThread.Start();
			}
		}

		public override string ToString() {
			if (instance > -1) {
				// Instances are shown one-based, so instance 0 appears as name/1.
				return name + "/" + (instance + 1).ToString();
			} else {
				return name;
			}
		}
			
		public string Name {
			get { return name; }
		}

		public virtual string GetUniverseName(int idOnInterface) {
			return ToString() + "~" + (idOnInterface + 1).ToString();
		}

		public virtual string GetUniverseSysId(int idOnInterface) {
			// Uses the zero-based index, unlike GetUniverseName, which is one-based.
			return this.SysId + "/" + idOnInterface.ToString();
		}

		protected void createUniverseLock() {
			if (universeLock == null) {
				universeLock = new object();
			}
		}
		
		public object UniverseLock {
			get { return universeLock; }
		}

		/// <summary>
		/// Does nothing until createUniverseLock has run, so interfaces without the lock get no
		/// mutual exclusion.
		/// </summary>
		public void EnterUniverse() {
			if (universeLock != null) {
				System.Threading.Monitor.Enter(universeLock);
			}
		}

		public void ExitUniverse() {
			if (universeLock != null) {
				System.Threading.Monitor.Exit(universeLock);
			}
		}
		
		/// <summary>
		/// Notifies all registered listners that the configuration changed, and this interface's
		/// configuration is up-to-date
		/// </summary>
		protected void FireConfigChanged() {
			if(configurationChanged != null)
				configurationChanged(this, new EventArgs());
		}

		/// <summary>
		/// Updates the output - loop is terminated when the output loop thread is told to exit
		/// </summary>
		
		private void OutputLoop() {
			outputLoopThread.RecordThreadId();
			while(true) {
				if(outputLoopThread.WaitWhilePaused() == ThreadWorker.WaitResult.TerminationSignaled)
					break;
				AppController.ActiveProject().UpdateInvalidChannels();

				//make this interface as a whole update, opposed to each individual universes.
				if(syncHardwareUpdate) {
					lock (hardwareLock) {
						// Wakes the output thread for a whole-interface update instead of waiting
						// per universe.
						System.Threading.Monitor.PulseAll(hardwareLock);
					}
				}
				if(outputUpdated != null)
					outputUpdated(this, new EventArgs());

				System.Threading.Thread.Sleep(outputResolutionMs);
			}
			outputLoopThread.MarkFinished();
		}

		public void UpdateOutput(bool doHardwareOutput) {
			if(doHardwareOutput) {
				// Writes directly on the caller's thread for each static universe; otherwise the
				// output thread is only woken in synced mode.
				for(int i = 0; i < univCount; i++) {
					//make this interface as a whole update, opposed to each individual universes.
					OnHardwareUpdate(i);
				}
			} else if(syncHardwareUpdate) {
				//If it exists, notify any subscribers that an output update has occured
				lock(hardwareLock) {
					System.Threading.Monitor.PulseAll(hardwareLock);
				}
			}

			if(outputUpdated != null)
				outputUpdated(this, new EventArgs());
		}

		/// <summary>
		/// Returns the universe with the id specified, null if not it does not exist on the interface.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public Universe GetUniverse(int id) {
			if (Universes != null) {
				foreach (Universe u in Universes) {
					if(u.UniID == id)
						return u;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns true if the id specified is found in the universe, false if it is not.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public bool ContainsUniverse(int id) {
			return GetUniverse(id) != null;
		}

		public int GetUniverseIndex(int id) {
			int index = 0;
			foreach(Universe u in Universes) {
				if(u.UniID == id) {
					return index;
				}
				index++;
			}
			return -1; //does not exist
		}

		public int InterfaceID { //ID on system/device
			get { return deviceId; }
			set { deviceId = value; }
		}

		public string InterfaceType { //ID on system/device
			get { return interfaceType; }
		}

		/// <summary>
		/// April 12 - you can now select indiviual universes to update. Thus, make sure this
		///				   is a derived function only called once per Interface *INSTANTIATION* , not
		///				   for each universe.  For derived classes which dont allow individual specification, 
		///				   simply make sure size >= universeCount and just let it update anyway.
		/// Outputs the entire universe to hardware.  Derived classes must call this to output data, overide this
		/// function to update hardware accordingly.
		/// Called dynamically by OutputLoop()(or Timer if outputResolution > 1) event. Data is stored in the member
		/// array byte[] universe.
		/// The function is thread-safe
		/// Thread Guarantees:
		///   OutputLock
		///   StartExclusiveUniverseUsage after, EndExclusiveUniverseUsage before fading subinterpolations
		///   end of changing patch/universe channels
		/// </summary>
		public virtual void OnHardwareUpdate(int universeId) {
			//Override me...
		}
			
		/// <summary>
		/// Connect to the hardware
		/// </summary>
		public virtual void Connect() {
			//Override Me...
		}
			
		/// <summary>
		/// Disconnect from the hardware
		/// </summary>
		public virtual void Disconnect() {
			//Override Me...
		}

		/// <summary>
		/// Query if this device is connected to it's hardware (if any).
		/// </summary>
		public virtual bool IsConnected {
			get {
				return false;
			}
		}

		public virtual void RetryConnect() {
			//Override Me...
		}


		/// <summary>
		/// Interface specific locate is turned on, for identification of the device, if possible.
		/// </summary>
		public virtual void Locate(bool on) {
			//Override me...
		}

		/// <summary>
		/// Interface specific locate is stopped.
		/// </summary>
		public virtual void StopLocate() {
			//Override me...
		}

		/// <summary>
		/// Get all hardware-changable parameters for this device
		/// </summary>
		/// <returns></returns>
		public virtual ElementInfo[] GetParameters() {
			return null;
		}

		/// <summary>
		/// Set the hardware parameter id to be value.
		/// </summary>
		/// <param name="id">Byte id to edit - as specified in the device documentation</param>
		/// <param name="value">Value to edit, as above - 0-255</param>
		public virtual void SetParameter(int id, int value) { 
		}

		public virtual FirmwareStatus FirmwareUpdateCheck() {
			return FirmwareStatus.eUpdateCheckNotSupported;
		}

		public virtual FirmwareUpdateState UpdateFirmware() {
			return FirmwareUpdateState.eBootloaderUpdateFail;
		}

		/// <summary>
		/// What a firmware check of the interface found (AppController.CheckFirmwareUpdates offers
		/// an update only when one is available).
		/// </summary>
		public enum FirmwareStatus {
			eUpdateCheckNotSupported = 0,
			UpdateAvailable = 1,
		}

		/// <summary>
		/// The result of a firmware update: 0 is success, any other value a failure.
		/// </summary>
		public enum FirmwareUpdateState {
			eBootloaderUpdateFail = 1,
		}

		//the number of universes this method handles dynamically. That is, the universe count will scale
		//and univCount is undefined > 0.
		protected virtual int dynUnivCount {
			get {
				return 0;
			}
		}

		public virtual string SysId {
			get {
				// SysId is built by joining the type and identifier, so the type must be set and
				// contain no slash, which is the separator used in universe SysIds.
				if(this.interfaceType == string.Empty || this.interfaceType.Contains("/"))
					throw new LightingException("Error, interface type undefined for this interface. 1) Does not specify an interface type. 2) Type contains a '/'");

				if(this.identifier != string.Empty)
					return this.interfaceType + this.identifier;
				else 
					return this.interfaceType;

			}
		}

		/// <summary>
		/// The number of universes *reported* to be supported by this driver, which may be an unusual number because some derived classes
		/// such as the Enttec Pro, support a variable of universes per thread (protection band.)
		/// This value is u, where u > 0 indicates the size of the Universes[] array == the number of universes
		///                       u = 0 indicates almost nothing in terms of # of universes.  UniverseCount queried sets univCount = value returned by dynUnivCount
		///                       u < 0 indicates undefined and causes an area to report the UniverseCount supported.
		/// </summary>
		public int UniverseCount {
			get {
				// A positive univCount is returned as is; otherwise dynUnivCount is used.
				if (univCount > 0) {
					return univCount;
				}
				return dynUnivCount;
			}
		}
	}
}
