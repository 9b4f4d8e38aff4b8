// Stand-in for the outside Sanford C# MIDI Toolkit (Sanford.Multimedia.ErrorEventArgs), which no
// package registry here serves: only the members LimeLight calls, written from its callers.
using System;

namespace Sanford.Multimedia
{
	/// <summary>
	/// Event data for a device error: the exception that describes it.
	/// </summary>
	public class ErrorEventArgs : EventArgs
	{
		private readonly Exception error;

		public ErrorEventArgs(Exception error)
		{
			this.error = error;
		}

		public Exception Error
		{
			get { return error; }
		}
	}
}
