using System;

/// <summary>
/// Event data of a CueTracker state change: the new play state and the current and next cue
/// indices.
/// </summary>
public sealed class StateChangedEventArgs2 : EventArgs
{
	public PlayState ChangeType;
	public int Index;
	public int NextIndex;

	public StateChangedEventArgs2(PlayState changeType, int index, int nextIndex)
	{
		ChangeType = changeType;
		Index = index;
		NextIndex = nextIndex;
	}
}
