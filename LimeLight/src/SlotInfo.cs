/*
 * Plain value record whose Reset zeroes the numbers and assigns a fresh Handle.
 */
using System;

public struct SlotInfo
{
	public int Index;
	public int Level;
	public int Version;
	public object Handle;
	
	public void Reset()
	{
		Index = 0;
		Level = 0;
		Version = 0;
		Handle = new object();
	}
}
