using System;

/// <summary>
/// Four-byte settings block: channel count, log2 of block size, padding, window.
/// </summary>
public sealed class ByteConfig : IRefreshable
{
	ByteMessage finalCode;
	/// <summary>
	/// LoadFrom replaces this array with the message bytes, so later setters write into that array.
	/// </summary>
	byte[] midiOut = new byte[4];
	bool changed = true;

	public ByteConfig()
	{
		SetChannelCount(4);
		SetBlockSize(2);
		SetPadding(24);
		SetWindow(8);
	}

	public ByteConfig(ByteMessage code)
	{
		LoadFrom(code);
	}


	public void LoadFrom(ByteMessage muc)
	{
		// Only XInputMidiCode messages are accepted.
		if (muc.Type() != BlockKind.XInputMidiCode)
		{
			throw new ArgumentException(StringDecoder.DecryptString(-580206258), StringDecoder.DecryptString(-580206148));
		}

		midiOut = muc.GetBytes();
	}

	public byte GetChannelCount()
	{
		return midiOut[0];
	}

	public void SetChannelCount(byte value)
	{
		if (value < 1)
		{
			// Only zero is rejected; values above 16 pass.
			throw new ArgumentOutOfRangeException("Channels between 1-16] only.", value, "Value");
		}

		midiOut[0] = value;
		changed = true;
	}

	public byte GetBlockSize()
	{
		// Byte 1 stores the exponent: 3 reads back as 8.
		return Convert.ToByte(Math.Pow(2, midiOut[1]));
	}

	public void SetBlockSize(byte value)
	{
		if (value < 2 || value > 32)
		{
			throw new ArgumentOutOfRangeException("Number must be a power of 2. Must be between 2-32.");
		}

		// Clearing the lowest set bit leaves zero only for powers of two: 8 & 7 is 0, 12 & 11 is
		// 8.
		if ((value & (value - 1)) != 0)
		{
			throw new ArgumentException("Number must be a power of 2.");
		}

		midiOut[1] = Convert.ToByte(Math.Log(value, 2));
		changed = true;
	}

	public byte GetPadding()
	{
		return midiOut[2];
	}

	public void SetPadding(byte value)
	{
		midiOut[2] = value;
		changed = true;
	}

	public byte GetWindow()
	{
		return midiOut[3];
	}

	public void SetWindow(byte value)
	{
		midiOut[3] = value;
		changed = true;
	}

	/// <summary>
	/// Returns null until Refresh has run once, and stays stale after a change until the next
	/// Refresh.
	/// </summary>
	public ByteMessage BuildConfig()
	{
		return finalCode;
	}

	public void Refresh()
	{
		if (changed)
		{
			finalCode = new ByteMessage(BlockKind.XInputMidiCode, midiOut);
			changed = false;
		}
	}
}
