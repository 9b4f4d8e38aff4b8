using System;
using System.Runtime.InteropServices;

/// <summary>
/// One Windows MIDI In device: counts and describes the installed inputs, opens one, and hands each
/// channel message it receives to the handlers added through AddChannelMessageHandler, on the
/// queue's thread rather than inside the driver callback.
/// </summary>
public sealed class DeviceCounter : MidiDeviceBase
{
	/// <summary> Flag value passed to midiInOpen so that the delegate below receives device messages. </summary>
	private const int CallbackFunction = 0x30000;

	/// <summary> Result of a successful call. </summary>
	private const int MMSYSERR_NOERROR = 0;

	/// <summary> A short message has arrived; param1 holds it. </summary>
	private const int MIM_DATA = 0x3C3;

	/// <summary> Callback for the messages the device reports. </summary>
	private delegate void MidiInProc(int handle, int msg, int instance, int param1, int param2);

	[DllImport("winmm.dll")]
	private static extern int midiInOpen(ref int handle, int deviceId, MidiInProc proc, int instance, int flags);

	[DllImport("winmm.dll")]
	private static extern int midiInClose(int handle);

	[DllImport("winmm.dll")]
	private static extern int midiInStart(int handle);

	[DllImport("winmm.dll")]
	private static extern int midiInStop(int handle);

	[DllImport("winmm.dll")]
	private static extern int midiInReset(int handle);

	[DllImport("winmm.dll")]
	private static extern int midiInGetDevCaps(int deviceId, ref VersionInfo2 caps, int sizeOfCaps);

	[DllImport("winmm.dll")]
	private static extern int midiInGetNumDevs();

	/// <summary> The device handle, 0 until the device is open. </summary>
	private int deviceHandle;

	/// <summary> Kept in a field so the delegate stays alive while the native side still holds it. </summary>
	private MidiInProc callback;

	/// <summary> Runs the handlers off the driver's callback thread, in the order the messages came. </summary>
	private Sanford.Threading.DelegateQueue delegateQueue = new Sanford.Threading.DelegateQueue();

	private readonly object syncRoot = new object();

	private EventHandler<PayloadEventArgs2> channelMessageReceived;

	/// <summary>
	/// Opens the input device; a failure is thrown as MidiInException with the result code.
	/// </summary>
	public DeviceCounter(int deviceId) : base(deviceId)
	{
		callback = new MidiInProc(HandleMessage);
		int result = midiInOpen(ref deviceHandle, deviceId, callback, 0, CallbackFunction);
		if (result != MMSYSERR_NOERROR)
		{
			// Nothing was opened, so there is nothing for the finaliser to close.
			delegateQueue.Dispose();
			GC.SuppressFinalize(this);
			throw new MidiInException(result);
		}
	}

	~DeviceCounter()
	{
		Dispose(false);
	}

	/// <summary> Retrieves the number of MIDI In devices. </summary>
	public static int GetDeviceCount()
	{
		return midiInGetNumDevs();
	}

	/// <summary> Gets the capabilities (the name among them) of the MIDI In device with this id. </summary>
	public static VersionInfo2 GetDeviceCaps(int deviceId)
	{
		VersionInfo2 caps = new VersionInfo2();
		int result = midiInGetDevCaps(deviceId, ref caps, Marshal.SizeOf(caps));
		if (result != MMSYSERR_NOERROR)
		{
			throw new MidiInException(result);
		}
		return caps;
	}

	/// <summary> Adds a handler for the channel messages the device receives. </summary>
	public void AddChannelMessageHandler(EventHandler<PayloadEventArgs2> handler)
	{
		lock (syncRoot)
		{
			channelMessageReceived += handler;
		}
	}

	/// <summary> Starts receiving messages. </summary>
	public void StartRecording()
	{
		if (IsDisposed)
		{
			throw new ObjectDisposedException(GetType().Name);
		}
		int result = midiInStart(deviceHandle);
		if (result != MMSYSERR_NOERROR)
		{
			throw new MidiInException(result);
		}
	}

	/// <summary> Stops receiving messages; the device stays open. </summary>
	public void StopRecording()
	{
		if (IsDisposed)
		{
			throw new ObjectDisposedException(GetType().Name);
		}
		int result = midiInStop(deviceHandle);
		if (result != MMSYSERR_NOERROR)
		{
			throw new MidiInException(result);
		}
	}

	/// <summary> Stops receiving and returns any pending buffers to the application. </summary>
	public override void Reset()
	{
		if (IsDisposed)
		{
			throw new ObjectDisposedException(GetType().Name);
		}
		int result = midiInReset(deviceHandle);
		if (result != MMSYSERR_NOERROR)
		{
			throw new MidiInException(result);
		}
	}

	public override void Close()
	{
		if (IsDisposed)
		{
			return;
		}
		Dispose(true);
	}

	/// <summary>
	/// On the finaliser path the device is reset and closed without throwing; an explicit disposal
	/// throws a failed close as MidiInException.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			lock (syncRoot)
			{
				midiInReset(deviceHandle);
				int result = midiInClose(deviceHandle);
				if (result != MMSYSERR_NOERROR)
				{
					throw new MidiInException(result);
				}
			}
			delegateQueue.Dispose();
		}
		else
		{
			midiInReset(deviceHandle);
			midiInClose(deviceHandle);
		}
		base.Dispose(disposing);
	}

	public override int Handle
	{
		get { return deviceHandle; }
	}

	/// <summary>
	/// Called by the driver. A short message whose status byte is a channel command (80 to EF) is
	/// handed to the queue; the other messages are not used by the program.
	/// </summary>
	private void HandleMessage(int handle, int msg, int instance, int param1, int param2)
	{
		if (msg == MIM_DATA)
		{
			int status = param1 & 0xFF;
			if (status >= 0x80 && status < 0xF0)
			{
				delegateQueue.Post(new System.Threading.SendOrPostCallback(RaiseChannelMessage),
					new ChannelMessageValue(param1));
			}
		}
	}

	private void RaiseChannelMessage(object state)
	{
		EventHandler<PayloadEventArgs2> handler;
		lock (syncRoot)
		{
			handler = channelMessageReceived;
		}
		if (handler != null)
		{
			handler(this, new PayloadEventArgs2((ChannelMessageValue)state));
		}
	}
}
