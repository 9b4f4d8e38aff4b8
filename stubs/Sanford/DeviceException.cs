// Stand-in for the outside Sanford C# MIDI Toolkit (Sanford.Multimedia.DeviceException), which no
// package registry here serves: only the members LimeLight calls, written from its callers.
using System;

namespace Sanford.Multimedia
{
	/// <summary>
	/// An error reported by a multimedia device, carrying the device's error code.
	/// </summary>
	public abstract class DeviceException : Exception
	{
		private readonly int errorCode;

		protected DeviceException(int errorCode)
		{
			this.errorCode = errorCode;
		}

		/// <summary> The error code the device returned. </summary>
		public int ErrorCode
		{
			get { return errorCode; }
		}
	}
}
