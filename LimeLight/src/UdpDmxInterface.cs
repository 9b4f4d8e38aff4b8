/*
 * Output interface that broadcasts one universe of levels as UDP datagrams. The socket opens
 * during construction and is dropped after the first send error.
 */
using System.Net;
using System.Net.Sockets;
using LimeLight;
using LimeLight.LLDataStructure;

internal sealed class UdpDmxInterface : Interface
{
	public UdpDmxInterface(int nPort, string ip) : base(nPort, ip, -1L, Universe.AllocMode.subnet512)
	{
		interfaceType = StringDecoder.DecryptString(-580235337);
		syncHardwareUpdate = true;
		keepAlive = 100;

		RetryConnect();
	}

	public override void Disconnect()
	{
		if (this.socket != null)
		{
			this.socket.Close();
			this.socket = null;
		}
	}

	public override string GetUniverseName(int index)
	{
		return this.ToString();
	}

	public override void OnHardwareUpdate(int index)
	{
		if (this.socket != null)
		{
			// The packet is a 3-byte fixed header followed by 512 levels from Universes[0], 515
			// bytes in all.
			byte[] array = new byte[515];
			array[0] = 68;
			array[1] = 77;
			array[2] = 88;
			for (int i = 0; i < 512; i++)
			{
				array[i + 3] = this.Universes[0].GetLevel(i);
			}
			try
			{
				this.socket.SendTo(array, this.ipep);
			}
			catch (SocketException ex)
			{
				AppController.TryLog(this, ex.Message, StringDecoder.DecryptString(-580235335));
				try
				{
					this.socket.Close();
				}
				catch
				{
				}
				// A null socket makes later updates do nothing until RetryConnect creates a new
				// one.
				this.socket = null;
			}
		}
	}

	public override void RetryConnect()
	{
		// Sends to the IPv4 limited broadcast address, which requires the Broadcast socket option
		// set below.
		this.socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
		this.ipep = new IPEndPoint(IPAddress.Broadcast, 5463);
		this.socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
	}

	private Socket socket;

	private IPEndPoint ipep;
}
