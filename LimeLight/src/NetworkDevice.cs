using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using LimeLight.LLDataStructure;

/// <summary>
/// A LimeLight network node (SysId "LimeNode"): found on the network through an Art-Net poll, and
/// fed with one ArtDmx packet per universe. Discover lists the nodes that answer; a node counts as
/// connected while its Art-Net link runs.
/// </summary>
public sealed class NetworkDevice : Interface
{
	/// <summary>
	/// The interface type, and the short name a node answers a poll with.
	/// </summary>
	public const string NodeType = "LimeNode";

	/// <summary>
	/// How long Discover listens for answers to its poll.
	/// </summary>
	private const int DiscoverWaitMs = 1500;

	private readonly IPAddress address;
	private readonly ArtNetTransport transport;
	private readonly IntPtr[] packets;

	private unsafe NetworkDevice(IPAddress address, byte universeCount)
		: base(universeCount, NodeType, -1L, Universe.AllocMode.No)
	{
		this.address = address;
		interfaceType = NodeType;
		syncHardwareUpdate = true;
		keepAlive = 100;
		createUniverseLock();
		transport = new ArtNetTransport();
		packets = new IntPtr[universeCount];
		for (int i = 0; i < universeCount; i++)
		{
			packets[i] = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ArtNetTransport.ArtDmxPacket)));
			transport.AddUniverse(packets[i], (byte)i);
			Universes[i].SetLevelPointerBlock(0, ((ArtNetTransport.ArtDmxPacket*)packets[i])->Data, 512);
		}
		RetryConnect();
	}

	~NetworkDevice()
	{
		transport.Disconnect();
		foreach (IntPtr packet in packets)
		{
			Marshal.FreeHGlobal(packet);
		}
	}

	/// <summary>
	/// Polls the network and returns a device for every node that answers as a LimeLight node.
	/// </summary>
	public static List<NetworkDevice> Discover()
	{
		List<KeyValuePair<IPAddress, byte>> found = new List<KeyValuePair<IPAddress, byte>>();
		ArtNetTransport probe = new ArtNetTransport();
		probe.AddPortForEvent(new ArtNetTransport.ArtDMXDelegate(delegate(IPAddress node, byte universeCount, string name)
		{
			if (name != NodeType)
			{
				return;
			}
			lock (found)
			{
				foreach (KeyValuePair<IPAddress, byte> known in found)
				{
					if (known.Key.Equals(node))
					{
						return;
					}
				}
				found.Add(new KeyValuePair<IPAddress, byte>(node, universeCount));
			}
		}));
		probe.Connect();
		Thread.Sleep(DiscoverWaitMs);
		probe.Disconnect();

		List<NetworkDevice> devices = new List<NetworkDevice>();
		lock (found)
		{
			foreach (KeyValuePair<IPAddress, byte> node in found)
			{
				devices.Add(new NetworkDevice(node.Key, node.Value));
			}
		}
		return devices;
	}

	/// <summary>
	/// The node's network address, which names it among the nodes.
	/// </summary>
	public string GetSerialNumber()
	{
		return address.ToString();
	}

	public override void OnHardwareUpdate(int universeId)
	{
		if (IsConnected && universeId >= 0 && universeId < packets.Length)
		{
			transport.Send(address, packets[universeId]);
		}
	}

	public override void Connect()
	{
		transport.Connect();
	}

	public override void Disconnect()
	{
		transport.Disconnect();
	}

	public override void RetryConnect()
	{
		transport.Close();
		transport.Connect();
	}

	public override bool IsConnected
	{
		get { return transport != null && transport.IsRunning(); }
	}

	public override string GetUniverseName(int idOnInterface)
	{
		return ToString() + " " + address + "~" + (idOnInterface + 1).ToString();
	}
}
