/*
 * Parses one XML element. The lowercased element name, matched against a decoded string, sets
 * IsRoot, and attribute names compared in lower case fill Values, Title and Description. Every
 * other attribute and every child node is serialized into the caller's list.
 */
using System;
using System.Collections;
using System.Xml;

/// <summary>
/// Reads the known attributes of a node and collects the remaining ones.
/// </summary>
internal sealed class NodeAttributes
{
	public string[] Values;
	public string Title;
	public string Description;
	public bool IsRoot;

	public NodeAttributes(XmlNode pNode, ArrayList pUnknownNodes)
	{
		if (pNode.Name.ToLower() == StringDecoder.DecryptString(-580161877))
		{
			IsRoot = true;
		}

		foreach (XmlAttribute attr in pNode.Attributes)
		{
			string lc = attr.Name.ToLower();
			if (lc == StringDecoder.DecryptString(-580161849))
			{
				// Splits on commas without trimming, so "a, b" keeps the leading space before "b".
				Values = attr.InnerText.Split(',');
			}
			else if (lc == StringDecoder.DecryptString(-580163286))
			{
				Title = attr.InnerText;
			}
			else if (lc == StringDecoder.DecryptString(-580162055))
			{
				Description = attr.InnerText;
			}
			else
			{
				pUnknownNodes.Add(ProfileDocument.SerializeNode(attr));
			}
		}

		foreach (XmlNode node in pNode)
		{
			pUnknownNodes.Add(ProfileDocument.SerializeNode(node));
		}
	}
}
