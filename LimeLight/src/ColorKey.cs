/*
 * Wraps a Color with a weight that starts at 1, and orders keys by red, then green, then blue.
 * CompareTo accepts a ColorKey or a plain Color and throws for any other type.
 */
using System;
using System.Drawing;

internal sealed class ColorKey : IComparable
{
	public Color color;
	public int weight = 1;

	public ColorKey(Color theColor)
	{
		this.color = theColor;
	}
	/// <summary>
	/// True when all three channels are equal, e.g. (128, 128, 128).
	/// </summary>
	public bool IsGray()
	{
		return color.R == color.G 
			&& color.G == color.B;
	}
	#region IComparable members
	public int CompareTo(object obj)
	{
		Color c;
		if (obj is ColorKey)
			c = ((ColorKey)obj).color;
		else if (obj is Color)
			c = (Color)obj;
		else
			throw new LightingException("Internal Error: Unknown type.");

		// R
		if (this.color.R != c.R)
			return (int)(this.color.R - c.R);

		// G
		if (this.color.G != c.G)
			return (int)(this.color.G - c.G);

		// B
		return (int)(this.color.B - c.B);
	}
	#endregion
}
