/*
 * Event arguments carrying a single float, set by the constructor.
 */
using System;

public sealed class ValueChangedEventArgs : EventArgs
{
	public float Value;

	public ValueChangedEventArgs(float value)
	{
		this.Value = value;
	}
}
