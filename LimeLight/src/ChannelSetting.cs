/*
 * Holds a named channel entry with a position span and a fade time, and converts it to and from an
 * XML element. WriteXml emits one element with attributes, leaving out the length when it is zero
 * and the fade time unless it is below 1. ReadXml resets the fields, then passes each attribute
 * (version 1.1 and later) or each child node (earlier versions) to Read. Read matches the lowered
 * node name against the same decoded keys used when writing.
 */
using System;
using System.Xml;

public sealed class ChannelSetting
{
    public string name;
    public Span position;

    /// <summary>
    /// Default for a new instance; ReadXml replaces it with 1 before parsing.
    /// </summary>
    public float fadeTime = -6f;

    public ChannelSetting()
    {
    }

    public ChannelSetting(System.Xml.XmlNode node, float ver)
    {
        ReadXml(node, ver);
    }

    public void WriteXml(System.Xml.XmlTextWriter xTW)
    {
        xTW.WriteStartElement(StringDecoder.DecryptString(-580250434));
        xTW.WriteAttributeString(StringDecoder.DecryptString(-580149592), name);
        xTW.WriteAttributeString(StringDecoder.DecryptString(-580170630), Span.SingleToHexString(position.Start));
        if (position.GetLength() != 0f)
        {
            xTW.WriteAttributeString(StringDecoder.DecryptString(-580240514), Span.SingleToHexString(position.GetLength()));
        }
        if (fadeTime < 1f)
        {
            xTW.WriteAttributeString(StringDecoder.DecryptString(-580240620), Span.SingleToHexString(fadeTime));
        }
        xTW.WriteEndElement();
    }

    public void ReadXml(System.Xml.XmlNode node, float version)
    {
        // Reset first so a value missing from the element does not keep what an earlier read set.
        position = default(Span);
        fadeTime = 1f;
        if (version >= 1.1f)
        {
            foreach (XmlAttribute attribute in node.Attributes)
            {
                Read(attribute, version);
            }
        }
        else
        {
            foreach (XmlNode attribute in node)
            {
                Read(attribute, version);
            }
        }
    }

    /// <summary>
    /// Returns false for an unrecognised name or when parsing fails; ReadXml does not check the
    /// result, so such nodes are simply skipped.
    /// </summary>
    private bool Read(System.Xml.XmlNode node, float version)
    {
        string key = node.Name.ToLower();
        if (key == StringDecoder.DecryptString(-580240514))
        {
            return Span.TryParseByVersion(node.InnerText, version, out position.Length);
        }
        if (key == StringDecoder.DecryptString(-580170630))
        {
            return Span.TryParseByVersion(node.InnerText, version, out position.Start);
        }
        if (key == StringDecoder.DecryptString(-580240620))
        {
            return Span.TryParseByVersion(node.InnerText, version, out fadeTime);
        }
        if (key == StringDecoder.DecryptString(-580149592))
        {
            name = node.InnerText;
            return true;
        }
        return false;
    }
}
