/*
 * Event data that exposes one FixtureSetting through a readonly public field.
 */
using System;

public sealed class StateEventArgs2 : EventArgs
{
	public readonly FixtureSetting State;

	public StateEventArgs2(FixtureSetting state)
	{
		this.State = state;
	}
}
