using System;
using System.Runtime.InteropServices;

/// <summary>
/// Represents a MIDI output exception: the error code a winmm midiOut call returned, with the
/// text winmm gives for it.
/// </summary>
public sealed class ControlException : MidiDeviceErrorException
{
	[DllImport("winmm.dll")]
	private static extern int midiOutGetErrorText(int errCode,
		System.Text.StringBuilder errMsg, int sizeOfErrMsg);

	private System.Text.StringBuilder errorText = new System.Text.StringBuilder(128);

	/// <summary>
	/// Initializes a new instance of the ControlException class.
	/// </summary>
	/// <param name="errorCode">
	/// Error code describing the exception.
	/// </param>
	public ControlException(int errorCode) : base(errorCode)
	{
		midiOutGetErrorText(errorCode, errorText, errorText.Capacity);
	}

	/// <summary>
	/// Gets a message that describes the current exception.
	/// </summary>
	public override string Message
	{
		get
		{
			return errorText.ToString();
		}
	}
}
