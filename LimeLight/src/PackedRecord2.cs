/*
 * Packs a primary kind, a secondary byte and a tertiary byte into one int, and on Refresh turns
 * that int into a ControlMessage. The message comes from a process-wide synchronized cache keyed
 * by the packed value, so instances with equal packed values reuse one message.
 */
using LimeLight.GUI;
using LimeLight.LLDataStructure;
using System.Collections;

public sealed class PackedRecord2 : IRefreshable
{
	private int packed;

	private ControlMessage record;

	/// <summary>
	/// Static, so every instance shares it; entries stay until ClearCache runs.
	/// </summary>
	private static readonly Hashtable cache = Hashtable.Synchronized(new Hashtable());

	/// <summary>
	/// Starts with the primary kind set to TuneRequest (a message with no data bytes) in the low byte.
	/// </summary>
	public PackedRecord2()
	{
		this.SetPrimary(PrimaryKind.TuneRequest);
	}

	public PackedRecord2(ControlMessage message)
	{
		this.LoadFrom(message);
	}

	public void LoadFrom(ControlMessage message)
	{
		// Only the packed int is copied; record keeps its old value until Refresh runs.
		this.packed = message.GetValue();
	}

	public static void ClearCache()
	{
		PackedRecord2.cache.Clear();
	}

	public static int GetCacheCount()
	{
		return PackedRecord2.cache.Count;
	}

	/// <summary>
	/// Null until Refresh has run at least once.
	/// </summary>
	public ControlMessage GetRecord()
	{
		return this.record;
	}

	internal int GetPacked()
	{
		return this.packed;
	}

	internal void SetPacked(int value)
	{
		this.packed = value;
	}

	public PrimaryKind GetPrimary()
	{
		return (PrimaryKind)ChannelValueBase.GetLowByte(this.packed);
	}

	public void SetPrimary(PrimaryKind value)
	{
		this.packed = ChannelValueBase.SetLowByte(this.packed, (int)value);
	}

	public int GetSecondary()
	{
		return ChannelValueBase.GetHighByte(this.packed);
	}

	public void SetSecondary(int value)
	{
		this.packed = ChannelValueBase.SetHighByte(this.packed, value);
	}

	/// <summary>
	/// Reads the third byte, which SetTertiary writes.
	/// </summary>
	public int GetTertiary()
	{
		return ChannelValueBase.GetLowByte(ChannelValueBase.GetHighWord(this.packed));
	}

	public void SetTertiary(int value)
	{
		this.packed = ChannelValueBase.SetThirdByte(this.packed, value);
	}

	public void Refresh()
	{
		this.record = (ControlMessage)PackedRecord2.cache[this.packed];
		// A missing Hashtable key reads as null, which sends control to create and cache a new
		// message.
		if (this.record == null)
		{
			this.record = new ControlMessage(this.packed);
			PackedRecord2.cache.Add(this.packed, this.record);
		}
	}
}
