/*
 * Holds a caption for a list entry, with an optional image, tag and checked flag. ToString returns
 * the caption, so list controls show it as the text.
 */
using System;
using System.Drawing;

#region ListItem class

public sealed class ListItem
{
	public string Caption;
	public Image Icon;
	public Object Tag;
	public bool IsChecked;

	/// <summary>
	/// The constructors without an isChecked argument leave IsChecked at its default of false.
	/// </summary>
	public ListItem(string text)
	{
		Caption = text;
		Icon = null;
		Tag = null;
	}

	public ListItem(string text, bool isChecked)
	{
		Caption = text;
		Icon = null;
		Tag = null;
		IsChecked = isChecked;
	}

	public ListItem(string text, object tag, bool isChecked)
	{
		Caption = text;
		Icon = null;
		Tag = tag;
		IsChecked = isChecked;
	}

	public ListItem(string text, object tag)
	{
		Caption = text;
		Icon = null;
		Tag = tag;
	}

	public ListItem(string text, Image image)
	{
		Caption = text;
		Icon = image;
		Tag = null;
	}

	public ListItem(string text, Image image, object tag)
	{
		Caption = text;
		Icon = image;
		Tag = tag;
	}

	public override string ToString()
	{
		return Caption;
	}
}

#endregion
