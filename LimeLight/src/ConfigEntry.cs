using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// One colour category of the colour file: its name, which is the colour itself (a colour name or
/// an #RRGGBB value), and the terms filed under it, one per element (element name, text).
/// </summary>
public sealed class ConfigEntry
{
	private string name = string.Empty;
	private readonly List<StringPair> pairs = new List<StringPair>();

	/// <summary>
	/// The colour the category's name stands for.
	/// </summary>
	public Color Color;

	public string GetName()
	{
		return name;
	}

	public void SetName(string name)
	{
		this.name = name;
		Color = ColorTranslator.FromHtml(name);
	}

	public void AddValue(string first, string second)
	{
		pairs.Add(new StringPair(first, second));
	}

	public int GetCount()
	{
		return pairs.Count;
	}

	public StringPair GetPair(int index)
	{
		return pairs[index];
	}

	/// <summary>
	/// The first term filed under the given element name, or StringPair.Empty.
	/// </summary>
	public StringPair FindPair(string first)
	{
		foreach (StringPair pair in pairs)
		{
			if (pair.First == first)
			{
				return pair;
			}
		}
		return StringPair.Empty;
	}
}
