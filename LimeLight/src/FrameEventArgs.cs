/*
 * Event data pairing a universe id with a RemovalReason, stored in public fields.
 */
using System;

public sealed class FrameEventArgs : EventArgs
{
	public int UniverseId;

	public RemovalReason Frame;

	public FrameEventArgs(int universeId, RemovalReason frame)
	{
		UniverseId = universeId;
		Frame = frame;
	}
}
