/*
 * Opens a winmm MIDI output device with a function callback, sends short messages, and closes the
 * device on disposal. It shares the base class's deviceHandle and syncRoot lock. When running
 * status is enabled, it remembers the last value from GetCount and sends a shortened message on
 * repeats. Reset, long messages, control messages and toggling the feature all clear that memory,
 * so the next short message is sent in full.
 */
using System;
using System.Runtime.InteropServices;

public sealed class MidiOutput : OutputDeviceList
{
	/// <summary>
	/// The winmm CALLBACK_FUNCTION flag passed to midiOutOpen, telling the driver the callback
	/// argument is a function.
	/// </summary>
	private const int CallbackFunction = 0x30000;

	/// <summary>
	/// Holding the delegate in a field keeps it alive while the native side holds a pointer to it.
	/// </summary>
	private OutputDeviceList.ShortMessageCallback callback;

	private bool runningStatusEnabled;

	private int runningStatus;

	[DllImport("winmm.dll", EntryPoint = "midiOutOpen")]
	private static extern int MidiOutOpen(ref int handle, int deviceId, OutputDeviceList.ShortMessageCallback proc, int instance, int flags);

	[DllImport("winmm.dll", EntryPoint = "midiOutClose")]
	private static extern int MidiOutClose(int handle);

	public MidiOutput(int deviceId) : base(deviceId)
	{
		callback = new OutputDeviceList.ShortMessageCallback(HandleMessage);
		// Tries the open up to three times. After a result of 4 it calls midiOutReset on the
		// device id and retries. Results 0 and 7 end the constructor, and any other result left
		// after the third try is thrown as a ControlException.
		int result = 1;
		byte attempt = 0;
		do
		{
			result = MidiOutOpen(ref deviceHandle, deviceId, callback, 0, CallbackFunction);
			if (result == 4)
			{
				OutputDeviceList.midiOutReset(deviceId);
			}
			if (result == 0 || result == 7)
			{
				return;
			}
		}
		while (attempt++ < 2);
		throw new ControlException(result);
	}

	protected override void Dispose(bool disposing)
	{
		// An explicit dispose resets and closes under the lock and throws if the close fails. The
		// finalizer path resets and closes without checking results.
		if (disposing)
		{
			lock (syncRoot)
			{
				Reset();
				int result = MidiOutClose(Handle);
				if (result != 0)
				{
					throw new ControlException(result);
				}
			}
		}
		else
		{
			OutputDeviceList.midiOutReset(Handle);
			MidiOutClose(Handle);
		}
		base.Dispose(disposing);
	}

	public override void Close()
	{
		if (IsDisposed)
		{
			return;
		}
		Dispose(true);
	}

	public override void Reset()
	{
		if (IsDisposed)
		{
			throw new ObjectDisposedException(GetType().Name);
		}
		runningStatus = 0;
		base.Reset();
	}

	public override void Send(ChannelMessageValue message)
	{
		if (IsDisposed)
		{
			throw new ObjectDisposedException(GetType().Name);
		}
		lock (syncRoot)
		{
			// If GetCount matches the remembered value, only GetValue shifted right by 8 bits is
			// sent, dropping the low byte. For example, 0x004090 is sent as 0x40. Otherwise the
			// full value is sent and remembered.
			if (runningStatusEnabled)
			{
				if (message.GetCount() == runningStatus)
				{
					SendRaw(message.GetValue() >> 8);
				}
				else
				{
					SendRaw(message.GetValue());
					runningStatus = message.GetCount();
				}
			}
			else
			{
				SendRaw(message.GetValue());
			}
		}
	}

	public override void SendLong(TransferMessage message)
	{
		// Cleared so the next short message after a long one is sent in full.
		runningStatus = 0;
		base.SendLong(message);
	}

	public override void Send(ControlMessage message)
	{
		if (IsDisposed)
		{
			throw new ObjectDisposedException(GetType().Name);
		}
		runningStatus = 0;
		base.Send(message);
	}

	public bool IsRunningStatusEnabled()
	{
		return runningStatusEnabled;
	}

	/// <summary>
	/// Changing the mode clears the remembered value so no shortened message follows the switch.
	/// </summary>
	public void SetRunningStatus(bool enabled)
	{
		runningStatusEnabled = enabled;
		runningStatus = 0;
	}
}
