/*
 * Wraps a Channel so a list can show it by display name and compare it with a title string. Also
 * keeps a static table that links each palette frame kind to a file name and an image loaded from
 * resources. InitializeEntries must run before AddImages or FindByForm, since both read Entries.
 * AddImages copies those images, plus three build icons, into an image list under string keys.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

/// <summary>
/// Sortable wrapper object class for a channel.
/// </summary>
public sealed class SortableItem4 :
	System.IComparable
{
	public Channel
		item;

	/// <summary>
	/// Initializes new instance.
	/// </summary>
	/// <param name="target"></param>
	public SortableItem4(Channel target)
	{
		item = target;
	}

	/// <summary>
	/// Returns the channel's display name.
	/// </summary>
	/// <returns>a string.</returns>

	public override string ToString()
	{
		// A null channel shows as empty text rather than failing.
		return (item != null) ?
			item.GetDisplayName()
			: string.Empty;
	}

	public int CompareTo(object value)
	{
		// Only strings are supported; comparing with another SortableItem4 or any other type
		// throws.
		if (value is string)
		{
			// Compares the channel's title, not the display name shown by ToString, using
			// culture-sensitive string.CompareTo. A negative result means the title sorts before
			// the argument.
			return item.GetTitle().CompareTo((string)value);
		}
		else
		{
			throw new LightingException(
				"Arguments of this type are not supported in comparison."
				);
		}
	}
}

/// <summary>
/// The PaletteEntry class maps palette frame kinds to their images.
/// </summary>
internal sealed class PaletteEntry
{
	public static PaletteEntry[]
		Entries;

	public AttributeGroup.PaletteFrameKind
		form;

	public string
		label;
	public Image
		image;

	public PaletteEntry(AttributeGroup.PaletteFrameKind target, string name, Image graphic)
	{
		this.form
			= target;

		this.label 
			= name;
		
		this.image
			= graphic;
	}

	// load the static array.
	public static void InitializeEntries()
	{
		// The array has fixed size 8, one entry per listed kind. Calling this again replaces the
		// array and reloads every image.
		Entries = new PaletteEntry[8];

		// write the palettes.
		Entries[0] = new PaletteEntry(
			AttributeGroup.PaletteFrameKind.Intensity, "int.gif",
			GetResourceObject("int.gif"));
		Entries[1] = new PaletteEntry(
			AttributeGroup.PaletteFrameKind.Movement, "mov.gif",
			GetResourceObject("mov.gif")
			);
		Entries[2] = new PaletteEntry(
			AttributeGroup.PaletteFrameKind.Col, "col.gif",
			GetResourceObject("col.gif"));
		Entries[3] = new PaletteEntry(
			AttributeGroup.PaletteFrameKind.Gobo, "gob.gif",
			GetResourceObject("gob.gif"));
		Entries[4] = new PaletteEntry(
			AttributeGroup.PaletteFrameKind.Beam, "beam.gif",
			GetResourceObject("beam.gif"));
		Entries[5] = new PaletteEntry(
			AttributeGroup.PaletteFrameKind.Other, "other.gif",
			GetResourceObject("other.gif"));
		Entries[6] = new PaletteEntry(
			AttributeGroup.PaletteFrameKind.Lamp, "lamp.png",
			GetResourceObject("lamp.png"));
		// The Reset entry is labelled "rst.png", but its image is loaded from "default_state.png".
		Entries[7] = new PaletteEntry(
			AttributeGroup.PaletteFrameKind.Reset, "rst.png",
			GetResourceObject("default_state.png"));
	}

	public static void AddImages(ImageList.ImageCollection graphics)
	{
		if (graphics != null)
		{
			// The Intensity image is keyed "arrow.gif", not by its label "int.gif".
			graphics.Add("arrow.gif", Entries[0].image);
			graphics.Add("mov.gif", Entries[1].image);
			graphics.Add("col.gif", Entries[2].image);
			graphics.Add("gob.gif", Entries[3].image);
			graphics.Add("beam.gif", Entries[4].image);
			graphics.Add("other.gif", Entries[5].image);

			// the build icons.
			graphics.Add("build.png", GetResourceObject("build.png"));
			graphics.Add("play.png", GetResourceObject("play.png"));
			graphics.Add("pause.png", GetResourceObject("pause.png"));

			// Reset and Lamp are added after the build icons, in the reverse of their Entries
			// order, which fixes their indexes in the collection.
			graphics.Add("rst.png", Entries[7].image);
			graphics.Add("lamp.png", Entries[6].image);
		}
	}

	private static Image
		GetResourceObject(string name)
	{
		return ButtonPainter.GetResourceImage(name);
	}

	public static PaletteEntry FindByForm(
		AttributeGroup.PaletteFrameKind target)
	{
		// This is a linear scan that returns the first entry whose kind matches. It throws if
		// Entries has not been initialized.
		foreach (PaletteEntry entry in Entries)
		{
			if (entry.form == target)
			{
				return entry;
			}
		}

		// Returns null when the kind has no entry in the table.
		return null;
	}
}
