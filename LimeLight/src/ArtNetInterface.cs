using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LimeLight.LLDataStructure;
using System.Net;
using System.Net.Sockets;
using System.Collections;
using System.Diagnostics;

//-------------------------------------------------------------------------------------

/// <summary>
/// A configurator for the Generic ArtNet interface.
/// </summary>
internal sealed partial class ArtNetInterface : Interface
{
	//-------------------------------------------------------------------------------------

	ArtNetTransport transport;

	int universeCount;

	ArrayList nodes = new ArrayList();
	Stopwatch sendWatch = new Stopwatch();

	//-------------------------------------------------------------------------------------

	/// <summary>
	/// Creates a new Generic ArtNet configurator.
	/// </summary>
	public ArtNetInterface(string subSysId, IPAddress ip)
		: base(-1, subSysId, -1L, Universe.AllocMode.DMX512)
	{
		//-------------------------------------------------------
		// LimeLight setup
		//-------------------------------------------------------
		interfaceType = StringDecoder.DecryptString(-580237307);
		syncHardwareUpdate = true;
		keepAlive = 100;
		createUniverseLock();

		//-------------------------------------------------------
		// ArtNet setup
		//-------------------------------------------------------
		transport = new ArtNetTransport(ip);
		// Incoming DMX events from the transport are routed to dmxEventAction.
		transport.AddPortForEvent(new ArtNetTransport.ArtDMXDelegate(dmxEventAction));

		//-------------------------------------------------------
		RetryConnect();
	}

	//-------------------------------------------------------------------------------------

	~ArtNetInterface()
	{
		transport.Disconnect();
	}

	//-------------------------------------------------------------------------------------

	unsafe void BuildLightPads()
	{
		// Every change to Universes happens inside this lock; the finally block always releases
		// it, including on the early return.
		EnterUniverse();

		try
		{
			//----------------------------------------------------------
			// Check if we have anything to do
			int UniverseCount = 0;
			foreach (NodeEndpoint Spec in nodes)
			{
				if (Spec != null) UniverseCount += Spec.Count;
			}

			// With no universes at all the array is cleared, and the finally block still logs the
			// zero count.
			if (UniverseCount == 0)
			{
				Universes = null;
				universeCount = 0;
				return;
			}
			//----------------------------------------------------------
			Int32[] DiffTable = null;

			List<Universe> U = new List<Universe>();

			//----------------------------------------------------------
			// Find out how many there *were* first, keeping those still in range
			if (Universes != null)
			{
				// Indexed in step with the foreach over nodes, so null entries still take a slot
				// to keep positions aligned.
				DiffTable = new Int32[nodes.Count];
				int count = 0;

				foreach (NodeEndpoint Spec in nodes)
				{
					if (Spec == null)
					{
						DiffTable[count] = 0;
					}
					else
					{
						int oldCount = 0;

						foreach (Universe univ in Universes)
						{
							UniverseBinding data = (univ.InterfaceSpecificData as UniverseBinding);
							// Address matching is by reference, not value, so a node only keeps
							// its old universes while its Spec holds the same IPAddress instance.
							if (data != null && (object)data.Node.Address == (object)Spec.Address)
							{
								oldCount++;
								// Universes whose ID is now at or past the node's count are
								// dropped from the new list; the rest keep their existing buffers.
								if (univ.IDOnInterface < Spec.Count)
								{
									U.Add(univ);
								}
							}
						}

						// Positive means new universes to add; zero or negative adds none.
						// Example: old 2, now 4 gives 2, built as IDs 2 and 3.
						DiffTable[count] = Spec.Count - oldCount;
					}
					count++;
				}
			}

			// Prepare universes for adding -
			// If it's the same, just OK it
			// If it's greater than old amount, add the difference.
			// Subtract old amount by new amount, we should be left with
			// a value indicating how many need to be added per index.

			int index = 0;
			foreach (NodeEndpoint Spec in nodes)
			{
				if (Spec != null)
				{
					// With no previous universes every universe of the node is new; otherwise only
					// the difference from DiffTable is built.
					int numberOfUniverses = (DiffTable == null) ? Spec.Count : DiffTable[index];

					if (numberOfUniverses > 0)
					{
						// Allocate new ones
						for (int count = numberOfUniverses; count > 0; count--)
						{
							// Counting down builds the highest missing IDs in ascending order.
							// Example: Count 4, two missing, count 2 then 1 gives IDs 2 then 3.
							int universeID = Spec.Count - count;    // Universe ID being built

							// Allocate the universe
							Universe Univ = new Universe(512, universeID, this, Universe.AllocMode.DMX512);
							UniverseBinding DataBlock = new UniverseBinding(Spec, universeID);

							DataBlock.AllocateBuffer();

							Univ.InterfaceSpecificData = DataBlock;

							// The universe ID is cast to byte, which holds because Count is a byte
							// and IDs run below it.
							transport.AddUniverse(DataBlock.GetBufferPointer(), (byte)universeID);

							// Levels are written straight into the unmanaged buffer, so the
							// binding must outlive the universe that points into it.
							Univ.SetLevelPointerBlock(0, DataBlock.LightPad(), 512);

							U.Add(Univ);
						}//for universes
					}//if #Universes > 0
				}
				index++;
			}//foreach spec

			Universes = U.ToArray();
			universeCount = Universes.Length;
		}
		finally
		{
			ExitUniverse();
			Console.WriteLine(StringDecoder.DecryptString(-580237304) + universeCount.ToString());
		}

		// Runs outside the lock and is skipped when the list is emptied, because the early return
		// leaves the method before this line.
		FireConfigChanged();
	}
	//-------------------------------------------------------------------------------------
	/// <summary>
	/// Disconnect and drop all send/receive users.
	/// </summary>
	public override void Disconnect()
	{
		transport.Disconnect();
	}

	public override void OnHardwareUpdate(int Index)
	{
		if (IsConnected && Universes != null)
		{
			UniverseBinding BuffData = Universes[Index].InterfaceSpecificData as UniverseBinding;

			if (BuffData != null)
			{
				// A successful send restarts the timer; failures only disconnect once eight
				// seconds have passed since the last success.
				if (transport.Send(BuffData.Node.Address, BuffData.GetBufferPointer()))
				{
					sendWatch.Reset(); sendWatch.Start(); // Reset and Start the stopwatch, sent ok
				}
				else
				{
					// If nothing has ever been sent the stopwatch never started, so elapsed stays
					// zero and repeated failures do not disconnect.
					if (sendWatch.ElapsedMilliseconds >= 8000) Disconnect();
				}
			}
		}
	}

	//-------------------------------------------------------------------------------------

	/// <summary>
	/// Disconnect and reconnect the interface, dropping all sockets.
	/// </summary>
	public override void RetryConnect()
	{
		// Known nodes are forgotten before the transport restarts, so they must be discovered
		// again.
		nodes.Clear();
		transport.Close();
		transport.Connect();
	}

	//-------------------------------------------------------------------------------------

	/// <summary>
	/// A node reported its DMX ports: a new node, or a known one whose universe count or name
	/// changed, rebuilds the universes. A known node keeps its NodeEndpoint, so its universes keep
	/// their buffers.
	/// </summary>
	void dmxEventAction(IPAddress address, byte universeCount, string name)
	{
		foreach (NodeEndpoint Spec in nodes)
		{
			if (Spec != null && Spec.Equals(address))
			{
				if (Spec.Count == universeCount && Spec.Name == name)
				{
					return;
				}
				Spec.Count = universeCount;
				Spec.Name = name;
				BuildLightPads();
				return;
			}
		}
		nodes.Add(new NodeEndpoint(address, universeCount, name));
		BuildLightPads();
	}

	//-------------------------------------------------------------------------------------

	/// <summary>
	/// How many universes can be allocated?
	/// </summary>
	protected override int dynUnivCount { get { return universeCount; } }

	//-------------------------------------------------------------------------------------

	/// <summary>
	/// Whether or not the interface is connected.
	/// </summary>
	public override bool IsConnected
	{
		get
		{
			if (transport == null) return false;
			return transport.IsRunning();
		}
	}

	//-------------------------------------------------------------------------------------

	public ArtNetTransport GetDriver()
	{
		return transport;
	}

	public override string GetUniverseName(int Index)
	{
		String A = StringDecoder.DecryptString(-580235268);

		//If the universe given is WITHIN this interfaces universe storage...
		if (Universes[Index].InterfaceSpecificData is UniverseBinding)
		{
			UniverseBinding N2 = (UniverseBinding)Universes[Index].InterfaceSpecificData;
			// The universe number is shown one-based here, while the system ID below stays
			// zero-based.
			A += N2.Node.Name + StringDecoder.DecryptString(-580159724) + N2.Node.Address.ToString() + StringDecoder.DecryptString(-580235380) + (N2.Index + 1).ToString();
		}
		else
		{
			A += StringDecoder.DecryptString(-580235364);
		}
		return A;
	}

	public override string GetUniverseSysId(int Index)
	{
		String A = SysId + StringDecoder.DecryptString(-580159515);

		//If the universe given is WITHIN this interfaces universe storage...
		if (Universes[Index].InterfaceSpecificData is UniverseBinding)
		{
			UniverseBinding N2 = (UniverseBinding)Universes[Index].InterfaceSpecificData;
			A += N2.Node.Address.ToString() + StringDecoder.DecryptString(-580161729) + N2.Index.ToString();
		}
		else
		{
			A += Index.ToString();
		}
		return A;
	}

	//-------------------------------------------------------------------------------------

	private sealed partial class UniverseBinding
	{
		public NodeEndpoint Node;
		public int Index;

		IntPtr BuiltPacket = IntPtr.Zero;

		public UniverseBinding(NodeEndpoint node, int index)
		{
			Node = node;
			Index = index;
		}

		~UniverseBinding()
		{
			FreeBuffer();
		}

		/// <summary>
		/// Checks for a unit ip
		/// </summary>
		/// <param name="Addy">IP to search for.</param>
		/// <param name="Universe">Universe to search for.</param>
		/// <returns>True if the ip and universe match.</returns>
		public Boolean Matches(IPAddress Addy, Int32 Universe)
		{
			// Compares by value, unlike the reference check used when rebuilding universes.
			return Addy.Equals(Node.Address) && Index == Universe;
		}

		//Unmanaged memory!
		public IntPtr AllocateBuffer()
		{
			// Sized to one ArtDmxPacket; this memory is freed only through FreeBuffer.
			return BuiltPacket = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ArtNetTransport.ArtDmxPacket)));
		}

		public void FreeBuffer()
		{
			// Leaves the pointer unchanged after freeing.
			if (BuiltPacket != IntPtr.Zero) Marshal.FreeHGlobal(BuiltPacket);
		}

		public IntPtr GetBufferPointer()
		{
			return BuiltPacket;
		}

		/// <summary>
		/// The 512 levels inside the packet buffer.
		/// </summary>
		public unsafe byte* LightPad()
		{
			return ((ArtNetTransport.ArtDmxPacket*)BuiltPacket)->Data;
		}
	}

	/// <summary>
	/// A Universe IP specifier
	/// </summary>
	private sealed class NodeEndpoint
	{
		public IPAddress Address;
		/// <summary>
		/// Being a byte, this caps a node at 255 universes.
		/// </summary>
		public Byte Count;  //Interface universe limit is 255 at MOST.
		public String Name;

		public NodeEndpoint()
		{

		}

		public NodeEndpoint(IPAddress Ip, Byte Univ, String ipD)
		{
			Address = Ip;
			Count = Univ;
			Name = ipD;
		}

		/// <summary>
		/// Equal to another endpoint or to a bare IPAddress with the same address; Name and Count
		/// are ignored.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is NodeEndpoint)
				return ((NodeEndpoint)obj).Address.Equals(Address);

			if (obj is IPAddress)
				return ((IPAddress)obj).Equals(Address);

			return false;
		}
	}
}
//-------------------------------------------------------------------------------------
