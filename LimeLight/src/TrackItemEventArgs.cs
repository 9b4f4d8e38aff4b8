using System;

/// <summary>
/// Tells the show's data-changed listeners which effect level changed and its new value.
/// </summary>
public sealed class TrackItemEventArgs : EventArgs
{
	public TrackItem target;
	public double value;

	public TrackItemEventArgs(TrackItem target, double value)
	{
		this.target = target;
		this.value = value;
	}
}
