/*
 * Reads and writes a MIDI file header: HeaderBytes followed by format, track count and division as
 * big-endian 16-bit values. Read scans for the signature, then fills the fields through the
 * validating setters, so values that break their rules throw. Format and track count are checked
 * against each other, and the division's high byte decides SMPTE or pulses-per-quarter.
 */
using System;
using System.IO;

internal sealed class MidiFileHeader
{
	#region Data
	/// <summary>
	/// Write emits all eight bytes; Read matches only the first four and skips the rest.
	/// </summary>
	private static readonly byte[] HeaderBytes = new byte[] { 77, 84, 104, 100, 0, 0, 0, 6 };
	private int trackCount;
	private DivisionType divisionType;
	private int format = 1;
	private int division = 24;
	#endregion

	#region Constructors
	public MidiFileHeader()
	{
	}
	#endregion

	#region Public Methods
	public void Read(Stream stream)
	{
		if (stream == null)
			throw new ArgumentNullException(StringDecoder.DecryptString(-580206465));

		// Zeroing stops SetFormat from checking a stale track count; since format is set first, a
		// format 0 header listing two tracks throws in SetTrackCount.
		format = trackCount = division = 0;
		FindHeader(stream);
		SetFormat(ReadUInt16(stream));
		SetTrackCount(ReadUInt16(stream));
		SetDivision(ReadUInt16(stream));
	}

	public void Write(Stream stream)
	{
		if (stream == null)
			throw new ArgumentNullException(StringDecoder.DecryptString(-580206465));

		stream.Write(HeaderBytes, 0, HeaderBytes.Length);
		WriteUInt16(stream, (ushort)GetFormat());
		WriteUInt16(stream, (ushort)GetTrackCount());
		WriteUInt16(stream, (ushort)GetDivision());
	}

	public int GetFormat()
	{
		return format;
	}

	public void SetFormat(int value)
	{
		if (value < 0 || value > 3)
			throw new ArgumentOutOfRangeException(StringDecoder.DecryptString(-580204592), value, StringDecoder.DecryptString(-580204573));
		if (value == 0 && trackCount > 1)
			throw new ArgumentException(StringDecoder.DecryptString(-580204658));
		format = value;
	}

	public int GetTrackCount()
	{
		return trackCount;
	}

	public void SetTrackCount(int value)
	{
		if (value < 0)
			throw new ArgumentOutOfRangeException(StringDecoder.DecryptString(-580204615), value, StringDecoder.DecryptString(-580204728));
		if (value > 1 && GetFormat() == 0)
			throw new ArgumentException(StringDecoder.DecryptString(-580204696));
		trackCount = value;
	}

	public int GetDivision()
	{
		return division;
	}

	public void SetDivision(int value)
	{
		// Example: 480 (0x01E0) has high byte 1, so it is pulses and passes 480 % 24; 100 would
		// throw. 0xE728 has high byte -25 as sbyte, so it is SMPTE and accepted.
		if (IsSmpte(value))
		{
			byte[] bytes = BitConverter.GetBytes((short)value);
			if (BitConverter.IsLittleEndian)
				Array.Reverse(bytes);
			sbyte frames = (sbyte)bytes[0];
			if (frames != -24 && frames != -25 && frames != -30 && frames != -29)
				throw new ArgumentException(StringDecoder.DecryptString(-580204771));
			divisionType = DivisionType.Smpte;
		}
		else
		{
			if (value % 24 != 0)
				throw new ArgumentException(StringDecoder.DecryptString(-580204739));
			divisionType = DivisionType.Ppqn;
		}
		division = value;
	}

	public DivisionType GetDivisionType()
	{
		return divisionType;
	}
	#endregion

	#region Private Methods
	private void FindHeader(Stream stream)
	{
		bool found = false;
		// Each unmatched byte is consumed and matching restarts at the next read; a negative
		// ReadByte means the stream ended before the signature.
		while (!found)
		{
			int value = stream.ReadByte();
			if (value == 77)
			{
				value = stream.ReadByte();
				if (value == 84)
				{
					value = stream.ReadByte();
					if (value == 104)
					{
						value = stream.ReadByte();
						if (value == 100)
							found = true;
					}
				}
			}
			if (value < 0)
				throw new ApplicationFailure(StringDecoder.DecryptString(-580206588));
		}
		// Running out of data while skipping these four bytes also throws.
		for (int i = 0; i < 4; i++)
		{
			if (stream.ReadByte() < 0)
				throw new ApplicationFailure(StringDecoder.DecryptString(-580206588));
		}
	}

	private ushort ReadUInt16(Stream stream)
	{
		byte[] bytes = new byte[2];
		int read = stream.Read(bytes, 0, bytes.Length);
		if (read != bytes.Length)
			throw new ApplicationFailure(StringDecoder.DecryptString(-580206547));
		// Reversing on little-endian hosts reads the high byte first on any host, e.g. bytes 01 E0
		// give 480.
		if (BitConverter.IsLittleEndian)
			Array.Reverse(bytes);
		return BitConverter.ToUInt16(bytes, 0);
	}

	private void WriteUInt16(Stream stream, ushort value)
	{
		byte[] bytes = BitConverter.GetBytes(value);
		if (BitConverter.IsLittleEndian)
			Array.Reverse(bytes);
		stream.Write(bytes, 0, 2);
	}

	private static bool IsSmpte(int value)
	{
		byte[] bytes = BitConverter.GetBytes((short)value);
		if (BitConverter.IsLittleEndian)
			Array.Reverse(bytes);
		return (sbyte)bytes[0] < 0;
	}
	#endregion
}
