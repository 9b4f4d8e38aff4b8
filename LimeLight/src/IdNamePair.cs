using System.Xml;

/// <summary>
/// A named entry with a numeric key: the show's layouts (control states) in ShowData, keyed by Id,
/// written as one element each by ShowData.WriteLayouts and read back by the ShowData loader,
/// which skips the entry with Id 0 (the global mixer state every show makes itself).
/// </summary>
public sealed class IdNamePair
{
	public long Id;

	public string Name = string.Empty;

	public IdNamePair(string name)
	{
		Name = name;
	}

	public IdNamePair(XmlNode node)
	{
		// Attribute names are matched case-insensitively; an id that does not parse stays 0.
		foreach (XmlAttribute attribute in node.Attributes)
		{
			switch (attribute.Name.ToLower())
			{
				case "id":
					long.TryParse(attribute.InnerText, out Id);
					break;
				case "name":
					Name = attribute.InnerText;
					break;
			}
		}
	}

	/// <summary>
	/// Writes the element the show loader reads back as a layout.
	/// </summary>
	public void WriteXml(XmlTextWriter writer)
	{
		writer.WriteStartElement(StringDecoder.DecryptString(-580240314));
		writer.WriteAttributeString("Id", Id.ToString());
		writer.WriteAttributeString("Name", Name);
		writer.WriteEndElement();
	}

	public override string ToString()
	{
		return Name;
	}
}
