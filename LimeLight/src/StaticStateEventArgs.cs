using System;
using LimeLight.LLDataStructure;

/// <summary>
/// For recording which state indicator triggered an event
/// </summary>
public sealed class StaticStateEventArgs: EventArgs
{
	public StaticState State;
	public int Index;

	/// <summary>
	/// Holds the state and its position for event handlers.
	/// </summary>
	public StaticStateEventArgs(StaticState value_ss, int idx)
	{
		State = value_ss;
		Index = idx;
	}
}
