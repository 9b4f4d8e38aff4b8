using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

/// <summary>
/// The program's Art-Net link over UDP (port 6454) on one local address. It sends ArtDmx packets
/// built in caller-owned buffers, polls the network with ArtPoll (on connect, every few seconds and
/// on request), reports each node that answers with an ArtPollReply to the port handlers, and
/// tells the message handlers what it sent and heard.
/// </summary>
public sealed class ArtNetTransport
{
	public const int Port = 6454;
	private const ushort OpPoll = 0x2000;
	private const ushort OpPollReply = 0x2100;
	private const ushort OpDmx = 0x5000;
	private const byte ProtocolVersion = 14;
	private const int PollIntervalMs = 3000;
	private static readonly byte[] PacketId = Encoding.ASCII.GetBytes("Art-Net\0");

	/// <summary>
	/// One ArtDmx packet: header and the 512 levels of one universe.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public unsafe struct ArtDmxPacket
	{
		public fixed byte ID[8];
		public ushort OpCode;
		public byte ProtVerHi;
		public byte ProtVerLo;
		public byte Sequence;
		public byte Physical;
		public byte SubUni;
		public byte Net;
		public byte LengthHi;
		public byte Length;
		public fixed byte Data[512];
	}

	/// <summary>
	/// Called for each node that reports its DMX ports: its address, its number of output
	/// universes and its short name.
	/// </summary>
	public delegate void ArtDMXDelegate(IPAddress address, byte universeCount, string name);

	/// <summary>
	/// A line of the transport's log.
	/// </summary>
	public sealed class MessageArgs : EventArgs
	{
		public readonly string Message;

		public MessageArgs(string message)
		{
			Message = message;
		}
	}

	private readonly IPAddress localAddress;
	private readonly object sync = new object();
	private Socket socket;
	private Thread receiveThread;
	private volatile bool running;
	private byte sequence;
	private ArtDMXDelegate portHandlers;
	private EventHandler messageHandlers;

	public ArtNetTransport()
		: this(IPAddress.Any)
	{
	}

	public ArtNetTransport(IPAddress ip)
	{
		localAddress = ip;
	}

	public void AddPortForEvent(ArtDMXDelegate handler)
	{
		lock (sync)
		{
			portHandlers += handler;
		}
	}

	public void AddMessageHandler(EventHandler handler)
	{
		lock (sync)
		{
			messageHandlers += handler;
		}
	}

	public void RemoveMessageHandler(EventHandler handler)
	{
		lock (sync)
		{
			messageHandlers -= handler;
		}
	}

	/// <summary>
	/// Opens the socket on the local address, starts listening and polls the network.
	/// </summary>
	public void Connect()
	{
		lock (sync)
		{
			if (socket != null)
			{
				return;
			}
			Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			try
			{
				s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
				s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);
				s.ReceiveTimeout = PollIntervalMs;
				s.Bind(new IPEndPoint(localAddress, Port));
			}
			catch (SocketException e)
			{
				s.Close();
				Report("Art-Net: cannot open " + localAddress + ": " + e.Message);
				return;
			}
			socket = s;
			running = true;
			receiveThread = new Thread(new ThreadStart(ReceiveLoop));
			receiveThread.IsBackground = true;
			receiveThread.Name = "Art-Net " + localAddress;
			receiveThread.Start();
		}
		Report("Art-Net: listening on " + localAddress + ":" + Port);
		SendPoll();
	}

	/// <summary>
	/// Stops listening and closes the socket.
	/// </summary>
	public void Close()
	{
		Socket s;
		Thread t;
		lock (sync)
		{
			running = false;
			s = socket;
			t = receiveThread;
			socket = null;
			receiveThread = null;
		}
		if (s != null)
		{
			s.Close();
		}
		if (t != null && t != Thread.CurrentThread)
		{
			t.Join(PollIntervalMs + 1000);
		}
	}

	/// <summary>
	/// Drops the link: nothing is sent or received until Connect.
	/// </summary>
	public void Disconnect()
	{
		bool wasOpen = IsRunning();
		Close();
		if (wasOpen)
		{
			Report("Art-Net: disconnected from " + localAddress);
		}
	}

	public bool IsRunning()
	{
		return running && socket != null;
	}

	/// <summary>
	/// Makes the buffer an ArtDmx packet for the given universe, with all 512 levels at 0.
	/// </summary>
	public unsafe void AddUniverse(IntPtr buffer, byte universe)
	{
		ArtDmxPacket* packet = (ArtDmxPacket*)buffer;
		for (int i = 0; i < 8; i++)
		{
			packet->ID[i] = PacketId[i];
		}
		packet->OpCode = OpDmx;
		if (!BitConverter.IsLittleEndian)
		{
			packet->OpCode = (ushort)((OpDmx >> 8) | ((OpDmx & 0xFF) << 8));
		}
		packet->ProtVerHi = 0;
		packet->ProtVerLo = ProtocolVersion;
		packet->Sequence = 0;
		packet->Physical = universe;
		packet->SubUni = universe;
		packet->Net = 0;
		packet->LengthHi = 512 >> 8;
		packet->Length = 512 & 0xFF;
		for (int i = 0; i < 512; i++)
		{
			packet->Data[i] = 0;
		}
	}

	/// <summary>
	/// Sends the ArtDmx packet in the buffer to the node, with the next sequence number.
	/// </summary>
	/// <returns>whether the packet went out</returns>
	public unsafe bool Send(IPAddress node, IntPtr buffer)
	{
		Socket s = socket;
		if (s == null || buffer == IntPtr.Zero)
		{
			return false;
		}
		int size = sizeof(ArtDmxPacket);
		byte[] data = new byte[size];
		lock (sync)
		{
			sequence = (byte)(sequence == 255 ? 1 : sequence + 1);
			((ArtDmxPacket*)buffer)->Sequence = sequence;
		}
		Marshal.Copy(buffer, data, 0, size);
		try
		{
			s.SendTo(data, new IPEndPoint(node, Port));
			return true;
		}
		catch (SocketException e)
		{
			Report("Art-Net: send to " + node + " failed: " + e.Message);
			return false;
		}
		catch (ObjectDisposedException)
		{
			return false;
		}
	}

	/// <summary>
	/// Broadcasts an ArtPoll, so the nodes on the network answer with an ArtPollReply.
	/// </summary>
	public void SendPoll()
	{
		SendPoll(true);
	}

	private void SendPoll(bool report)
	{
		Socket s = socket;
		if (s == null)
		{
			Report("Art-Net: not connected, no poll sent");
			return;
		}
		byte[] poll = new byte[14];
		Array.Copy(PacketId, poll, 8);
		poll[8] = OpPoll & 0xFF;
		poll[9] = OpPoll >> 8;
		poll[10] = 0;
		poll[11] = ProtocolVersion;
		// TalkToMe: send an ArtPollReply whenever the node's conditions change.
		poll[12] = 0x02;
		poll[13] = 0;
		IPAddress target = GetBroadcastAddress();
		try
		{
			s.SendTo(poll, new IPEndPoint(target, Port));
			if (report)
			{
				Report("Art-Net: ArtPoll sent to " + target);
			}
		}
		catch (SocketException e)
		{
			Report("Art-Net: ArtPoll to " + target + " failed: " + e.Message);
		}
		catch (ObjectDisposedException)
		{
		}
	}

	/// <summary>
	/// The address the setting LIMELIGHT_ARTNET_TARGET (an environment variable) names, where one
	/// is set: the polls go there instead, so a desk on a test machine can keep them on that
	/// machine. Else the broadcast address of the local address's network, or the limited
	/// broadcast when the network is not known.
	/// </summary>
	private IPAddress GetBroadcastAddress()
	{
		IPAddress target;
		if (IPAddress.TryParse(Environment.GetEnvironmentVariable("LIMELIGHT_ARTNET_TARGET") ?? string.Empty, out target))
		{
			return target;
		}
		if (localAddress.Equals(IPAddress.Any))
		{
			return IPAddress.Broadcast;
		}
		foreach (System.Net.NetworkInformation.NetworkInterface adapter in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
		{
			foreach (System.Net.NetworkInformation.UnicastIPAddressInformation info in adapter.GetIPProperties().UnicastAddresses)
			{
				if (info.Address.Equals(localAddress) && info.IPv4Mask != null)
				{
					byte[] address = localAddress.GetAddressBytes();
					byte[] mask = info.IPv4Mask.GetAddressBytes();
					if (address.Length != 4 || mask.Length != 4)
					{
						continue;
					}
					for (int i = 0; i < 4; i++)
					{
						address[i] = (byte)(address[i] | ~mask[i]);
					}
					return new IPAddress(address);
				}
			}
		}
		return IPAddress.Broadcast;
	}

	private void ReceiveLoop()
	{
		byte[] data = new byte[1024];
		DateTime lastPoll = DateTime.Now;
		while (running)
		{
			Socket s = socket;
			if (s == null)
			{
				break;
			}
			EndPoint from = new IPEndPoint(IPAddress.Any, 0);
			int length;
			try
			{
				length = s.ReceiveFrom(data, ref from);
			}
			catch (SocketException e)
			{
				if (e.SocketErrorCode != SocketError.TimedOut && e.SocketErrorCode != SocketError.WouldBlock && e.SocketErrorCode != SocketError.ConnectionReset)
				{
					if (running)
					{
						Report("Art-Net: receive failed: " + e.Message);
					}
					break;
				}
				length = 0;
			}
			catch (ObjectDisposedException)
			{
				break;
			}
			if (length > 0)
			{
				Handle(data, length);
			}
			if ((DateTime.Now - lastPoll).TotalMilliseconds >= PollIntervalMs)
			{
				lastPoll = DateTime.Now;
				SendPoll(false);
			}
		}
		running = false;
	}

	private void Handle(byte[] data, int length)
	{
		if (length < 10)
		{
			return;
		}
		for (int i = 0; i < 8; i++)
		{
			if (data[i] != PacketId[i])
			{
				return;
			}
		}
		int opCode = data[8] | (data[9] << 8);
		if (opCode == OpPollReply && length >= 174)
		{
			IPAddress node = new IPAddress(new byte[] { data[10], data[11], data[12], data[13] });
			string name = Encoding.ASCII.GetString(data, 26, 18).Split('\0')[0];
			byte ports = data[173];
			Report("Art-Net: ArtPollReply from " + node + " \"" + name + "\", " + ports + " port(s)");
			ArtDMXDelegate handlers;
			lock (sync)
			{
				handlers = portHandlers;
			}
			if (handlers != null)
			{
				handlers(node, ports, name);
			}
		}
	}

	private void Report(string message)
	{
		EventHandler handlers;
		lock (sync)
		{
			handlers = messageHandlers;
		}
		if (handlers != null)
		{
			handlers(this, new MessageArgs(message));
		}
	}
}
