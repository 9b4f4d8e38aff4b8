/*
 * Represents a text entry by a pattern in which each run of digits is collapsed to one
 * placeholder, with the digits kept apart in Number, and writes it out as one XML element. The
 * constructors normalise the text through Normalize, and Expand puts a number back into Template.
 * CompareTo orders entries by Pattern and then Name, which also lets an entry be compared with a
 * bare pattern string.
 */
using System;
using System.Xml;

public sealed class Entry : IComparable
{
	#region Variables
	public bool Flagged;
	public string Pattern = string.Empty;
	public string Name = string.Empty;
	public string Template = string.Empty;
	public string Category = string.Empty;
	public string Group = string.Empty;
	public string Description = string.Empty;
	/// <summary>
	/// A negative Value means unset: WriteTo writes this attribute only when Value is zero or more.
	/// </summary>
	public float Value = -1f;
	public string Alias = string.Empty;
	public string RangeLow = string.Empty;
	public string RangeHigh = string.Empty;
	public string Number = string.Empty;
	#endregion

	#region Constructors
	public Entry(string text)
	{
		Pattern = Normalize(text, out Number);
	}

	public Entry(string text, string name)
	{
		Pattern = Normalize(text, out Number);
		Name = name;
	}
	#endregion

	public bool HasRange()
	{
		return RangeLow != string.Empty || RangeHigh != string.Empty;
	}

	public void WriteTo(XmlTextWriter writer)
	{
		// The element name depends on HasRange, so an entry with either range bound becomes a
		// different element kind; optional text attributes below are written only when non-empty.
		if (!HasRange())
		{
			writer.WriteStartElement(StringDecoder.DecryptString(-580163527));
			writer.WriteAttributeString(StringDecoder.DecryptString(-580161585), Name);
		}
		else
		{
			writer.WriteStartElement(StringDecoder.DecryptString(-580161582));
			writer.WriteAttributeString(StringDecoder.DecryptString(-580161563), Name);
		}
		writer.WriteAttributeString(StringDecoder.DecryptString(-580161549), Template);
		if (Category != string.Empty)
			writer.WriteAttributeString(StringDecoder.DecryptString(-580161660), Category);
		if (Group != string.Empty)
			writer.WriteAttributeString(StringDecoder.DecryptString(-580161643), Group);
		if (Description != string.Empty)
			writer.WriteAttributeString(StringDecoder.DecryptString(-580161640), Description);
		if (Flagged)
			writer.WriteAttributeString(StringDecoder.DecryptString(-580161619), StringDecoder.DecryptString(-580161602));
		if (Value >= 0f)
			writer.WriteAttributeString(StringDecoder.DecryptString(-580161725), Value.ToString());
		if (Alias != string.Empty)
			writer.WriteAttributeString(StringDecoder.DecryptString(-580161706), Alias);
		if (RangeLow != string.Empty)
			writer.WriteAttributeString(StringDecoder.DecryptString(-580161689), RangeLow);
		if (RangeHigh != string.Empty)
			writer.WriteAttributeString(StringDecoder.DecryptString(-580161686), RangeHigh);
		writer.WriteEndElement();
	}

	/// <summary>
	/// Fills the number into the template.
	/// </summary>
	public string Expand(string number)
	{
		return Template.Replace(StringDecoder.DecryptString(-580161670), number);
	}

	public static string Normalize(string text)
	{
		string digits;
		return Normalize(text, out digits);
	}

	/// <summary>
	/// Replaces every run of digits with a placeholder and returns the digits found.
	/// </summary>
	public static string Normalize(string text, out string digits)
	{
		// Digits from separate runs are joined with no separator, so "A12B3" gives a pattern of A,
		// placeholder, B, placeholder and digits "123"; an empty text gives empty results.
		string pattern = string.Empty;
		bool inNumber = false;
		digits = string.Empty;
		for (int i = 0; i < text.Length; i++)
		{
			if (char.IsDigit(text[i]))
			{
				if (!inNumber)
					pattern += StringDecoder.DecryptString(-580161670);
				inNumber = true;
				digits = string.Concat(digits, text[i].ToString());
			}
			else
			{
				pattern += text[i].ToString();
				inNumber = false;
			}
		}
		return pattern;
	}

	public int CompareTo(object other)
	{
		// Equal patterns fall back to comparing Name; a string argument is compared with Pattern
		// only, and any other type throws.
		if (other is Entry)
		{
			Entry entry = other as Entry;
			if (Pattern == entry.Pattern)
				return Name.CompareTo(entry.Name);
			return Pattern.CompareTo(entry.Pattern);
		}
		if (other is string)
		{
			string text = other as string;
			return Pattern.CompareTo(text);
		}
		throw new Exception(StringDecoder.DecryptString(-580161790));
	}

	public override bool Equals(object other)
	{
		// Types other than Entry and string are turned away here so that the exception in
		// CompareTo is never reached from Equals.
		if (!(other is Entry) && !(other is string))
			return false;
		return CompareTo(other) == 0;
	}

	public override string ToString()
	{
		return Pattern + StringDecoder.DecryptString(-580161729) + Name;
	}
}
