/*
 * Event data holding a DateTime, which defaults to the current local time.
 */
using System;

public sealed class TimestampEventArgs : EventArgs
{
	public DateTime Timestamp;

	public TimestampEventArgs()
	{
		Timestamp = DateTime.Now;
	}

	public TimestampEventArgs(DateTime pTime)
	{
		Timestamp = pTime;
	}
}
