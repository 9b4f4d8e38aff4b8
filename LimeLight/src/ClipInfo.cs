using System;
using System.Xml;

/// <summary>
/// Contains helper information for preferences.
/// </summary>
public sealed class ClipInfo : IComparable
{
	/// <summary>
	/// If LimeLight or the device supports the ability
	/// to command a certain voltage or amperage.
	/// </summary>
	public bool Hidden = false;
	public bool Selected = false;
	/// <summary>
	/// If the device, and LimeLight support the
	/// ability for the level controls to be autorange.
	/// </summary>
	public bool Locked = false;
	/// <summary>
	/// Name of the device this instance contains
	/// our configuration data about.
	/// </summary>
	public string key = string.Empty;
	/// <summary>
	/// Common name for this device.
	/// </summary>
	public string label = string.Empty;
	/// <summary>
	/// Brand information.
	/// </summary>
	public string category = string.Empty;
	/// <summary>
	/// Device type string.
	/// </summary>
	public string sortOrder = string.Empty;
	/// <summary>
	/// Polarity of the device.
	/// </summary>
	public float weight = -1;
	/// <summary>
	/// Fixture we are using to attain levels with.
	/// </summary>
	public string tag = string.Empty;
	/// <summary>
	/// Fixture we are using to attain frequencies with.
	/// </summary>
	public string group = string.Empty;
	/// <summary>
	/// Equation for calculating the magnitude of a level control value.
	/// </summary>
	public string owner = string.Empty;
	/// <summary>
	/// Equation for calculating the amperage of a level control value.
	/// </summary>
	public string source = string.Empty;
	/// <summary>
	/// Equation for calculating the power level of a level control value.
	/// </summary>
	public string note = string.Empty;
	/// <summary>
	/// Separates the text part of a label from a glyph that is drawn with the symbol font
	/// (AttributeKeys.ParseQuantity builds such labels).
	/// </summary>
	public const string fontawesomeMarker = "\u0001";
	/// <summary>
	/// Create a default instance of a device.
	/// </summary>
	public ClipInfo() {}
	/// <summary>
	/// Create a instance of device preferences, setting
	/// the name and common name.
	/// </summary>
	/// <param name="name">Name of the device this
	/// preference object holds information about.</param>
	/// <param name="commonName">Common name to refer the device as.</param>
	public ClipInfo(string name, string commonName)
	{
		key = name;
		label = commonName;
	}
	/// <summary>
	/// Create an instance of device preferences, setting
	/// this information from an XML node.
	/// </summary>
	/// <param name="node">Node to load device preferences from.</param>
	public ClipInfo(XmlNode node)
	{
		LoadFromXml(node);
	}
	/// <summary>
	/// Setup the preferences from an XML data node.
	/// </summary>
	/// <param name="node">The node to try to load our device information from.</param>
	public void LoadFromXml(System.Xml.XmlNode node)
	{
		// Attribute names are matched case-insensitively, and unknown attributes are ignored. Each
		// value is applied in document order, so if a name appears twice, the last occurrence
		// wins. For polarity and the two flags, text that cannot be parsed leaves the previous
		// value in place. The node must have attributes, or the enumeration throws.
		foreach (XmlAttribute attribute in node.Attributes)
		{
			switch (attribute.Name.ToLower())
			{
				case "name":
					key = attribute.InnerText;
					continue;
				case "commonname":
					label = attribute.InnerText;
					continue;
				case "brand":
					category = attribute.InnerText;
					continue;
				case "type":
					sortOrder = attribute.InnerText;
					continue;
				case "polarity":
					float num;
					if (float.TryParse(attribute.InnerText, out num))
                        weight = num;
					continue;
				case "supportcommands":
					bool result;
					if (bool.TryParse(attribute.InnerText, out result))
                        Hidden = result;
					continue;
				case "autorange":
					bool result2;
					if (bool.TryParse(attribute.InnerText, out result2))
                        Locked = result2;
					continue;
				case "levelusing":
					tag = attribute.InnerText;
					continue;
				case "frequencyusing":
					group = attribute.InnerText;
					continue;
				case "ac":
					owner = attribute.InnerText;
					continue;
				case "dc":
					source = attribute.InnerText;
					continue;
				case "dcpower":
					note = attribute.InnerText;
					break;
			}
		}
	}
	public void WriteXml(System.Xml.XmlTextWriter writer)
	{
		writer.WriteStartElement("Device");
		writer.WriteAttributeString("Name", this.key);
		writer.WriteAttributeString("CommonName", this.label);
		writer.WriteAttributeString("Brand", this.category);
		writer.WriteAttributeString("Type", this.sortOrder);
		// A negative polarity means it is unset. The default is -1, and in that case the attribute
		// is omitted, so loading the file again keeps -1. Flags are written only when true, and
		// text fields only when not empty. A null field would be written, because null is not
		// equal to string.Empty.
		if (this.weight >= 0f)
		{
			writer.WriteAttributeString("Polarity", this.weight.ToString());
		}
		if (this.Hidden)
		{
			writer.WriteAttributeString("SupportCommands", "True");
		}
		if (this.Locked)
		{
			writer.WriteAttributeString("Autorange", "True");
		}
		if (this.tag != string.Empty)
		{
			writer.WriteAttributeString("LevelUsing", this.tag);
		}
		if (this.group != string.Empty)
		{
			writer.WriteAttributeString("FrequencyUsing", this.group);
		}
		if (this.owner != string.Empty)
		{
			writer.WriteAttributeString("AC", this.owner);
		}
		if (this.source != string.Empty)
		{
			writer.WriteAttributeString("DC", this.source);
		}
		if (this.note != string.Empty)
		{
			writer.WriteAttributeString("DCPower", this.note);
		}
		writer.WriteEndElement();
	}
	/// <summary>
	/// Comparison method to sort the list properly.
	/// </summary>
	public int CompareTo(object obj)
	{
		ClipInfo other = obj as ClipInfo;
		if (other == null)
		{
			// Comparing with null or with a different type throws instead of returning a sort
			// order.
			throw new LightingException("The comparision was used on the wrong object.");
		}
		// Items are ordered by key, and entries with the same key are ordered by sortOrder, using
		// culture-sensitive string comparison. A null key throws when this instance is the one
		// being compared.
		if (this.key == other.key)
		{
			return this.sortOrder.CompareTo(other.sortOrder);
		}
		return this.key.CompareTo(other.key);
	}
	/// <summary>
	/// Compares the device settings of two instances.
	/// </summary>
	public override bool Equals(object obj)
	{
		// The label is not compared, so two devices that differ only in common name are equal.
		// GetHashCode is not overridden alongside this, so hashed collections do not use this
		// equality.
		ClipInfo other = obj as ClipInfo;
		if (other == null)
		{
			return false;
		}
		if (this.key != other.key)
		{
			return false;
		}
		if (this.category != other.category)
		{
			return false;
		}
		if (this.sortOrder != other.sortOrder)
		{
			return false;
		}
		if (this.weight != other.weight)
		{
			return false;
		}
		if (this.Hidden != other.Hidden)
		{
			return false;
		}
		if (this.Locked != other.Locked)
		{
			return false;
		}
		if (this.tag != other.tag)
		{
			return false;
		}
		if (this.group != other.group)
		{
			return false;
		}
		if (this.owner != other.owner)
		{
			return false;
		}
		if (this.source != other.source)
		{
			return false;
		}
		if (this.note != other.note)
		{
			return false;
		}
		return true;
	}
	public override string ToString()
	{
		return this.label;
	}
}
