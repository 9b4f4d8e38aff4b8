/*
 * Holds an immutable typed payload of bytes. The constructor checks that the length is allowed for
 * its BlockKind, copies the input, and computes the hash once, so equality and hashing depend only
 * on kind and content. Callers read the data through GetByte or through a fresh copy from
 * GetBytes, so no outside array can change what is stored.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;

[ImmutableObject(true), DefaultMember("Item")]
public sealed class ByteMessage : IDataBlock
{
	/// <summary>
	/// Shared empty instance; EndOfTrack accepts only length 0, so this instance passes validation.
	/// </summary>
	public static readonly ByteMessage Empty = new ByteMessage(BlockKind.EndOfTrack, new byte[0]);
	private BlockKind kind;
	private byte[] data;
	private int hashCode;
	public ByteMessage(BlockKind kind, byte[] bytes)
	{
		if (bytes == null)
		{
			throw new ArgumentNullException(StringDecoder.DecryptString(-580206064));
		}
		if (!this.IsValidLength(kind, bytes.Length))
		{
			throw new ArgumentException(StringDecoder.DecryptString(-580206222));
		}
		this.kind = kind;
		// The copy means later changes to the caller's array cannot alter this message or its
		// cached hash.
		this.data = new byte[bytes.Length];
		bytes.CopyTo(this.data, 0);
		// Must run after kind and data are set, since the hash reads both.
		this.ComputeHash();
	}
	public byte[] GetBytes()
	{
		// A clone is returned so callers cannot mutate the internal array.
		return (byte[])this.data.Clone();
	}
	public override int GetHashCode()
	{
		return this.hashCode;
	}
	public override bool Equals(object obj)
	{
		if (!(obj is ByteMessage))
		{
			return false;
		}
		// Compares kind first, then length, then each byte, and stops at the first mismatch; the
		// length check keeps other.GetByte from going out of range.
		bool result = true;
		ByteMessage other = (ByteMessage)obj;
		if (this.Type() != other.Type())
		{
			result = false;
		}
		if (result && this.Length() != other.Length())
		{
			result = false;
		}
		for (int i = 0; i < this.Length(); i++)
		{
			if (!result)
			{
				break;
			}
			if (this.GetByte(i) != other.GetByte(i))
			{
				result = false;
			}
		}
		return result;
	}
	/// <summary>
	/// XORs the kind value with every byte, shifting each by 0, 7 or 14 bits according to its
	/// position mod 3. Example: kind k with data {1,2,3,4} gives k ^ 1 ^ 4 ^ (2&lt;&lt;7) ^
	/// (3&lt;&lt;14).
	/// </summary>
	private void ComputeHash()
	{
		this.hashCode = (int)this.Type();
		for (int i = 0; i < this.data.Length; i += 3)
		{
			this.hashCode ^= (int)this.data[i];
		}
		for (int j = 1; j < this.data.Length; j += 3)
		{
			this.hashCode ^= (int)this.data[j] << 7;
		}
		for (int k = 2; k < this.data.Length; k += 3)
		{
			this.hashCode ^= (int)this.data[k] << 14;
		}
	}
	/// <summary>
	/// Kinds not listed here accept any length, including 0.
	/// </summary>
	private bool IsValidLength(BlockKind kind, int length)
	{
		if (kind == BlockKind.SequenceNumber)
		{
			if (length != 0 && length != 2)
			{
				return false;
			}
		}
		else if (kind == BlockKind.EndOfTrack)
		{
			if (length != 0)
			{
				return false;
			}
		}
		else if (kind == BlockKind.Tempo)
		{
			if (length != 3)
			{
				return false;
			}
		}
		else if (kind == BlockKind.SmpteOffset)
		{
			if (length != 5)
			{
				return false;
			}
		}
		else if (kind == BlockKind.TimeSignature)
		{
			if (length != 4)
			{
				return false;
			}
		}
		else if (kind == BlockKind.KeySignature && length != 2)
		{
			return false;
		}
		return true;
	}
	[SpecialName]
	public int GetCount()
	{
		return 255;
	}
	[SpecialName]
	public MessageKind GetHeader()
	{
		return MessageKind.Meta;
	}
	public byte GetByte(int index)
	{
		if (index < 0 || index >= this.Length())
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecryptString(-580206292), index, StringDecoder.DecryptString(-580206288));
		}
		return this.data[index];
	}
	public int Length()
	{
		return this.data.Length;
	}
	public BlockKind Type()
	{
		return this.kind;
	}
}
