using System;
using System.Xml;

/// <summary>
/// One fixture's own attribute names in a projection group: the names of the up to three
/// nearest colours found for the fixture, and whether the first is a gobo. A group keeps these
/// sorted by fixture id and finds them by a plain int id, so an item compares with another item
/// or with an int.
/// </summary>
public sealed class PresetItem : IComparable
{
    public int FixtureId;
    public string Name = string.Empty;
    public string Description = string.Empty;
    public string Notes = string.Empty;
    public bool IsGobo;

    public PresetItem(int fixtureId, string name, string description, string notes, bool isGobo)
    {
        FixtureId = fixtureId;
        Name = name;
        Description = description;
        Notes = notes;
        IsGobo = isGobo;
    }

    /// <summary>
    /// Reads an item written by WriteXml; a child it lacks keeps its default.
    /// </summary>
    public PresetItem(XmlNode node)
    {
        foreach (XmlNode child in node.ChildNodes)
        {
            switch (child.Name)
            {
                case "FixtureId":
                    FixtureId = int.Parse(child.InnerText);
                    break;
                case "Name":
                    Name = child.InnerText;
                    break;
                case "Description":
                    Description = child.InnerText;
                    break;
                case "Notes":
                    Notes = child.InnerText;
                    break;
                case "IsGobo":
                    IsGobo = bool.Parse(child.InnerText);
                    break;
            }
        }
    }

    /// <summary>
    /// Writes the item under the element name the group's Load reads mappings from.
    /// </summary>
    public void WriteXml(XmlTextWriter writer)
    {
        writer.WriteStartElement(StringDecoder.DecryptString(-580240972));
        writer.WriteElementString("FixtureId", FixtureId.ToString());
        writer.WriteElementString("Name", Name);
        writer.WriteElementString("Description", Description);
        writer.WriteElementString("Notes", Notes);
        writer.WriteElementString("IsGobo", IsGobo.ToString());
        writer.WriteEndElement();
    }

    public int CompareTo(object obj)
    {
        if (obj is PresetItem)
        {
            return FixtureId.CompareTo(((PresetItem)obj).FixtureId);
        }
        if (obj is int)
        {
            return FixtureId.CompareTo((int)obj);
        }
        throw new ArgumentException("Argument is neither a PresetItem nor an int");
    }
}
