/*
 * Event data holding an address, a level and a universe number, set once by the constructor and
 * exposed as public fields.
 */
using System;

public sealed class FixtureLevelEventArgs : EventArgs
{
	public int Address;

	public float Level;

	public int Universe;

	public FixtureLevelEventArgs(int address, float level, int universe)
	{
		Address = address;
		Level = level;
		Universe = universe;
	}
}
