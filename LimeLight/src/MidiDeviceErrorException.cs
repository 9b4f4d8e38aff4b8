using System;

/// <summary>
/// Exception thrown for errors of a MIDI device.
/// </summary>
public class MidiDeviceErrorException : Sanford.Multimedia.DeviceException
{
	/// <summary>
	/// Initializes a new instance of the MidiDeviceErrorException class.
	/// </summary>
	/// <param name="deviceId">
	/// The device id for the Multimedia MIDI device.
	/// </param>
	public MidiDeviceErrorException(int deviceId) : base(deviceId)
	{
	}
} // MidiDeviceErrorException
