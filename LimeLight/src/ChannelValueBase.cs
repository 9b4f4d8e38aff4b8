/*
 * Packs small integer fields into one int. SetLowByte, SetHighByte and SetThirdByte range-check a
 * part and return a new packed value with that byte replaced. The Get helpers read fields back
 * out. GetBytes serialises the stored packed field for derived types, which supply the header.
 */
using System;


public abstract class ChannelValueBase : IDataBlock
{
	#region Constructors/Destructors

	protected ChannelValueBase()
	{
	}

	#endregion Constructors/Destructors

    #region Accessors

	protected int packed;

	[System.Runtime.CompilerServices.SpecialName]
	public abstract MessageKind GetHeader();

    #endregion Accessors

	#region Binary Conversion

	public byte[] GetBytes()
	{
		// BitConverter uses the platform byte order, so on little-endian machines the low byte is
		// written first.
		return BitConverter.GetBytes(this.packed);
	}

	#endregion Binary Conversion

    #region Helpers

	internal static int SetLowByte(int packedValue, int part)
	{
		if (part < 0 || part > 255)
		{
            throw new ArgumentOutOfRangeException(StringDecoder.DecryptString(-580205337), part, StringDecoder.DecryptString(-580205334));
		}
		// -256 is 0xFFFFFF00, which clears bits 0–7 and keeps the rest; for example, 0x1234 with
		// part 0x56 gives 0x1256.
		return (packedValue & -256) | part;
	}

	internal static int SetHighByte(int packedValue, int part)
	{
		if (part < 0 || part > 127)
		{
            throw new ArgumentOutOfRangeException(StringDecoder.DecryptString(-580205431), part, StringDecoder.DecryptString(-580205411));
		}
		// -65281 is 0xFFFF00FF, which clears only bits 8–15 before the part is shifted in.
		return (packedValue & -65281) | part << 8;
	}

	internal static int SetThirdByte(int packedValue, int part)
	{
		if (part < 0 || part > 127)
		{
            throw new ArgumentOutOfRangeException(StringDecoder.DecryptString(-580205380), part, StringDecoder.DecryptString(-580205504));
		}
		// 65535 keeps only the low two bytes, so this zeroes the top byte as well as replacing the
		// third.
		return (packedValue & 65535) | part << 16;
	}

	internal static int GetLowByte(int packedValue)
	{
		return packedValue & 255;
	}

	internal static int GetHighByte(int packedValue)
	{
		return (packedValue & 65280) >> 8;
	}

	internal static int GetHighWord(int packedValue)
	{
		// The shift is arithmetic, so a set top bit gives a negative result; values built by
		// SetThirdByte have a zero top byte and return just the third byte.
		return (packedValue & -65536) >> 16;
	}

	public int GetValue()
	{
		return this.packed;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetCount()
	{
		return ChannelValueBase.GetLowByte(this.packed);
	}

    #endregion Helpers
}
