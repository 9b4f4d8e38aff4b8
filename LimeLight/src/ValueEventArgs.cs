/*
 * Carries one int to event handlers, read with GetValue.
 */
using System;

public sealed class ValueEventArgs : EventArgs
{
	private int value;
	public ValueEventArgs(int value)
	{
		this.value = value;
	}
	public int GetValue()
	{
		return this.value;
	}
}
