using System;
using System.Runtime.InteropServices;

#region MIDI Input Exceptions

/// <summary>
/// Represents a MIDI input exception.
/// </summary>
public sealed class MidiInException : MidiDeviceErrorException
{
	#region Native Methods

	[DllImport("winmm.dll")]
	private static extern int midiInGetErrorText(int mmrException,
		System.Text.StringBuilder errorText, int sizeOfErrorText);

	#endregion

	/// <summary>
	/// The capacity bounds the text the native call may write.
	/// </summary>
	private System.Text.StringBuilder errorText = new System.Text.StringBuilder(128);

	/// <summary>
	/// Initializes a new instance of the
	/// <see cref="MidiInException"/> class.
	/// </summary>
	/// <param name="errorCode">
	/// Error code describing the exception.
	/// </param>
	public MidiInException(int errorCode) : base(errorCode)
	{
		// The text is looked up once at construction; the return code is not checked, so an
		// unknown code leaves the text empty.
		midiInGetErrorText(errorCode, errorText, errorText.Capacity);
	}

	#region Exception Members

	/// <summary>
	/// Gets a message that describes the current exception.
	/// </summary>
	/// <returns>
	/// The error message that explains the reason for the exception.
	/// </returns>
	public override string Message
	{
		get
		{
			// Message comes from the native text plus appended parts, not from the base class.
			return errorText.ToString();
		}
	}

	#endregion

	#region Methods

	/// <summary>
	/// Concatenates all of the messages together.
	/// </summary>
	/// <param name="message">Message to concatenate.</param>
	public void AppendText(string message)
	{
		// The buffer is set at construction, so this only matters if something clears it.
		if (errorText == null)
		{
			errorText = new System.Text.StringBuilder(128);
		}

		errorText.Append(message);
	}

	#endregion
}
#endregion
