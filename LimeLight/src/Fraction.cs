/*
 * Holds two integers as a fraction with no reduction or sign handling, compares them field by
 * field, and parses text of the form a/b or a bare integer.
 */
using System;

public struct Fraction
{
	public int Numerator;

	public int Denominator;

	public Fraction(int numerator, int denominator)
	{
		this.Numerator = numerator;
		this.Denominator = denominator;
	}
	
	/// <summary>
	/// Default value, with numerator and denominator both 0.
	/// </summary>
	public static Fraction Empty;
	
	public float GetRatio()
	{
		// Float division, so a zero denominator gives infinity or NaN rather than an exception.
		return (float)this.Numerator / (float)this.Denominator;
	}
	
	public override string ToString()
	{
		return this.Numerator.ToString() + StringDecoder.DecryptString(-580172907) + this.Denominator.ToString();
	}
	
	/// <summary>
	/// Fields are compared exactly, so 1/2 and 2/4 are unequal; anything that is not a Fraction,
	/// null included, raises LightingException.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (obj is Fraction)
		{
			Fraction other = (Fraction)obj;
			return other.Numerator == this.Numerator && other.Denominator == this.Denominator;
		}
		throw new LightingException(StringDecoder.DecryptString(-580172899));
	}
	
	/// <summary>
	/// Splits on '/': "3/4" gives 3/4, "5" gives 5/1 and "1/2/3" fails. A failed parse may leave
	/// result half filled, so "3/x" leaves 3/0. A zero denominator is accepted.
	/// </summary>
	public static bool TryParseFraction(string text, out Fraction result)
	{
		result = new Fraction(0, 0);
		string[] array = text.Split(new char[]
		{
			'/'
		});
		if (array.Length > 2)
		{
			return false;
		}
		if (array.Length == 0)
		{
			return false;
		}
		if (!int.TryParse(array[0], out result.Numerator))
		{
			return false;
		}
		if (array.Length == 1)
		{
			result.Denominator = 1;
		}
		else
		{
			if (!int.TryParse(array[1], out result.Denominator))
			{
				return false;
			}
		}
		return true;
	}
}
