// A Stairville fixture profile (*.ssd), as the fixture writer imports it (FixtureEditorForm2.cs,
// LoadFromStairville and the batch conversion), and the serializer the XML readers use to keep
// the attributes and nodes they do not know (FormManager, NodeAttributes, Cue, LevelTrack).
// SerializeNode does its work. The import itself does not: the layout of a *.ssd file (which
// elements hold the sections, the devices and their references) and how a section becomes a
// fixture definition are not part of this source, so the constructor and the three import members
// throw NotSupportedException instead of guessing the format.
using System;
using System.Collections;
using System.Xml;

internal sealed class ProfileDocument
{
	private const string FormatMissing = "The layout of Stairville profiles (*.ssd) is not part of this source.";

	public ProfileDocument(string path)
	{
		throw new NotSupportedException(FormatMissing);
	}

	/// <summary>
	/// The profile's sections (NodeGroup items), for ItemPickerDialog.ChooseIndex.
	/// </summary>
	public ArrayList GetSections()
	{
		throw new NotSupportedException(FormatMissing);
	}

	/// <summary>
	/// The references (XmlAttributeReader items) that the entry store does not hold yet.
	/// </summary>
	public ArrayList GetUnresolvedReferences(EntryStore store)
	{
		throw new NotSupportedException(FormatMissing);
	}

	/// <summary>
	/// The fixture definition made from one section, resolved through the entry store.
	/// </summary>
	public ShowDocument BuildResult(int section, EntryStore store)
	{
		throw new NotSupportedException(FormatMissing);
	}

	/// <summary>
	/// The node as XML text, so an attribute or element that a reader does not know is kept
	/// instead of dropped: an attribute gives name="value", an element its whole markup.
	/// </summary>
	public static string SerializeNode(XmlNode node)
	{
		return node.OuterXml;
	}
}
