using System;

#region Event Argument Objects
/// <summary>Stores an object and its position.</summary>
public sealed class ObjectIndexEventArgs : System.EventArgs
{
	/// <summary>Specifies the object.</summary>
	public object Item;
	/// <summary>Specifies the position.</summary>
	public int Position;

	/// <summary>Initializes a new instance of ObjectIndexEventArgs</summary>
	/// <param name="item"></param>
	/// <param name="position"></param>
	public ObjectIndexEventArgs(object item, int position)
	{
		// Position is stored as given, with no range check.
		Item     = item;
		Position = position;
	}
}
#endregion

#region Buffers
/// <summary>
/// Stores a byte buffer with the time it was taken.
/// </summary>
internal sealed class TimestampedBuffer
{
	/// <summary>Specifies the time.</summary>
	public DateTime Timestamp;
	/// <summary>Specifies the data.</summary>
	public byte[] Data;

	/// <summary>Initializes a new instance of TimestampedBuffer</summary>
	/// <param name="timestamp"></param>
	/// <param name="size"></param>
	public TimestampedBuffer(DateTime timestamp, int size)
	{
		Timestamp = timestamp;
		// The buffer is allocated zero-filled with the given size.
		Data      = new byte[size];
	}
}
#endregion
