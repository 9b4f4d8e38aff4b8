/*
 * Value type holding a start position and a length in float units, with grid snapping and two
 * string encodings of a single float. TryParseByVersion picks the encoding: version 1.1 and later
 * use '#' plus eight hex digits, and older versions use one character per byte.
 */
using System;
using System.Globalization;

public struct Span
{
	public float Start;

	public float Length;

	public Span(float start) : this(start, 0f)
	{
	}

	public Span(float start, float length)
	{
		this.Length = 0f;
		this.Start = start;
		this.SetLength(length);
	}

	public void SetLength(float length)
	{
		if (length != 0f)
		{
			this.Length = length;
		}
		this.Length = length;
	}

	public float GetLength()
	{
		return this.Length;
	}

	public void SetRange(float start, float length)
	{
		this.Length = 0f;
		this.Start = start;
		this.SetLength(length);
	}

	/// <summary>
	/// A Start of exactly -1 is treated as zero, so the end is just the length.
	/// </summary>
	public float GetEnd()
	{
		if (this.Start == -1f)
		{
			return this.GetLength();
		}
		return this.Start + this.GetLength();
	}

	public override string ToString()
	{
		string[] array = new string[5];
		array[0] = StringDecoder.DecryptString(-580188902);
		array[1] = this.Start.ToString();
		array[2] = StringDecoder.DecryptString(-580157839);
		array[3] = this.GetLength().ToString();
		array[4] = StringDecoder.DecryptString(-580167771);
		return string.Concat(array);
	}

	/// <summary>
	/// Rounds to the nearest multiple of grid, with an exact half rounding down. With grid 5: 7
	/// becomes 5 (remainder 2 ≤ 2.5), 8 becomes 10 (3 &gt; 2.5), and 7.5 becomes 5.
	/// </summary>
	public static void SnapValueToGrid(ref float value, float grid)
	{
		float remainder = value % grid;
		int steps = (int)Math.Floor((double)(value / grid));
		float half = grid / 2f;
		if (remainder > half)
		{
			steps++;
		}
		value = steps * grid;
	}

	public static void SnapSpanToGrid(ref Span span, float grid)
	{
		Span.SnapValueToGrid(ref span.Start, grid);
		Span.SnapValueToGrid(ref span.Length, grid);
	}

	/// <summary>
	/// Each of the four bytes from BitConverter, in machine byte order, becomes one char in the
	/// range 0–255.
	/// </summary>
	public static string SingleToRawString(float value)
	{
		byte[] bytes = BitConverter.GetBytes(value);
		string result = string.Empty;
		foreach (byte b in bytes)
		{
			result = result + (char)b;
		}
		return result;
	}

	public static string SingleToHexString(float value)
	{
		byte[] bytes = BitConverter.GetBytes(value);
		string result = StringDecoder.DecryptString(-580160573);
		foreach (byte b in bytes)
		{
			result += b.ToString(StringDecoder.DecryptString(-580160565));
		}
		return result;
	}

	/// <summary>
	/// Reverses SingleToRawString. Chars above 255 lose their high bits, bytes past the fourth are
	/// ignored, and fewer than four bytes make ToSingle throw, which is reported as false with 0.
	/// </summary>
	public static bool TryParseRawString(string text, out float value)
	{
		char[] chars = text.ToCharArray();
		byte[] bytes = new byte[chars.Length];
		for (int i = 0; i < chars.Length; i++)
		{
			bytes[i] = (byte)chars[i];
		}
		try
		{
			value = BitConverter.ToSingle(bytes, 0);
		}
		catch
		{
			value = 0f;
			return false;
		}
		return true;
	}

	public static bool TryParseHexString(string text, out float value)
	{
		// Accepts exactly '#' plus eight hex digits, read as four bytes in order. '#0000803F'
		// gives 00 00 80 3F, which is 1.0 on a little-endian machine. A bad pair returns false
		// with 0, and a wrong length or prefix is logged and also returns false.
		if (text.Length == 9 && text[0] == '#')
		{
			byte[] bytes = new byte[4];
			int index = 0;
			for (int i = 1; i < text.Length; i += 2)
			{
				try
				{
					bytes[index++] = byte.Parse(text.Substring(i, 2), NumberStyles.AllowHexSpecifier);
				}
				catch
				{
					value = 0f;
					return false;
				}
			}
			try
			{
				value = BitConverter.ToSingle(bytes, 0);
			}
			catch (Exception ex)
			{
				AppController.TryLog(StringDecoder.DecryptString(-580196415), StringDecoder.DecryptString(-580196378) + text, ex.Message);
				value = 0f;
				return false;
			}
			return true;
		}
		AppController.LogNormal(StringDecoder.DecryptString(-580196415), StringDecoder.DecryptString(-580196470) + text);
		value = 0f;
		return false;
	}

	public static bool TryParseByVersion(string text, float version, out float value)
	{
		if (version >= 1.1f)
		{
			return Span.TryParseHexString(text, out value);
		}
		return Span.TryParseRawString(text, out value);
	}
}
