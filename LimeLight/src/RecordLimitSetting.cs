using System;

/// <summary>
/// A record limit that is exchanged as a three byte block.
/// </summary>
public sealed class RecordLimitSetting : IRefreshable
{
	/// <summary>
	/// The encoded block.
	/// </summary>
	private ByteMessage mEncoded;

	/// <summary>
	/// The record limit.
	/// </summary>
	private int mRecordLimit = 500000;

	/// <summary>
	/// Whether the block has to be encoded again.
	/// </summary>
	private bool mDirty = true;

	/// <summary>
	/// The constructor.
	/// </summary>
	public RecordLimitSetting()
	{
	}

	/// <summary>
	/// The constructor.
	/// </summary>
	/// <param name="message">The block to read.</param>
	public RecordLimitSetting(ByteMessage message)
	{
		// LoadFromBuffer marks the block dirty, so the loaded value is encoded on the
		// next Refresh.
		LoadFromBuffer(message);
	}

	/// <summary>
	/// Read the limit from a block.
	/// </summary>
	/// <param name="message">The block to read.</param>
	public void LoadFromBuffer(ByteMessage message)
	{
		if (message == null)
		{
			// The parameter name given here is shared with the argument check below.
			throw new ArgumentNullException(StringDecoder.DecryptString(-580206473));
		}
		// Only RecordLimit blocks are read. Any other kind throws before the value changes.
		if (message.Type() != BlockKind.RecordLimit)
		{
			throw new ArgumentException(StringDecoder.DecryptString(-580203758), StringDecoder.DecryptString(-580206473));
		}

		// On a little-endian host the last byte is the least significant. For example, 07 A1 20
		// reads as 0x07A120 = 500000. A block longer than 4 bytes would shift past the int.
		int value = 0;
		if (BitConverter.IsLittleEndian)
		{
			int index = message.Length() - 1;
			for (int i = 0; i < message.Length(); i++)
			{
				value |= message.GetByte(index) << 8 * i;
				index--;
			}
		}
		else
		{
			// On a big-endian host the first byte is taken as the least significant.
			for (int i = 0; i < message.Length(); i++)
			{
				value |= message.GetByte(i) << 8 * i;
			}
		}
		mRecordLimit = value;
		mDirty = true;
	}

	/// <summary>
	/// Get the record limit.
	/// </summary>
	/// <returns>The limit.</returns>
	public int GetRecordLimit()
	{
		return mRecordLimit;
	}

	/// <summary>
	/// Set the record limit.
	/// </summary>
	/// <param name="limit">The limit, not negative.</param>
	public void SetRecordLimit(int limit)
	{
		// Zero is allowed. Only negative limits are rejected.
		if (limit < 0)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecryptString(-580205115), limit, StringDecoder.DecryptString(-580203725));
		}
		mRecordLimit = limit;
		// The new value is not encoded until Refresh runs.
		mDirty = true;
	}

	/// <summary>
	/// Get the encoded block.
	/// </summary>
	/// <returns>The block.</returns>
	public ByteMessage GetEncodedValue()
	{
		// This is null until Refresh has run once.
		return mEncoded;
	}

	/// <summary>
	/// Encode the limit again if it has changed.
	/// </summary>
	public void Refresh()
	{
		if (mDirty)
		{
			// Only the low 24 bits are kept, so limits above 16777215 are cut short.
			byte[] bytes = new byte[3];
			if (BitConverter.IsLittleEndian)
			{
				int index = bytes.Length - 1;
				for (int i = 0; i < bytes.Length; i++)
				{
					// The most significant byte goes first; 500000 gives 07 A1 20.
					bytes[index] = (byte)(mRecordLimit >> 8 * i);
					index--;
				}
			}
			else
			{
				for (int i = 0; i < bytes.Length; i++)
				{
					bytes[i] = (byte)(mRecordLimit >> 8 * i);
				}
			}
			// mEncoded is replaced with a new block rather than changed in place.
			mDirty = false;
			mEncoded = new ByteMessage(BlockKind.RecordLimit, bytes);
		}
	}
}
