/*
 * Holds one entry read from an XML node: a numeric position, plus title, summary and details text
 * taken from child elements. Entries sort by position, and can also be compared with a boxed
 * double.
 */
using System;
using System.Xml;

public sealed class TableEntry : IComparable
{
    public static string DefaultKey = StringDecoder.DecryptString(-580250038);

    public string title;
    public string summary;
    public string details;
    public long position;

    public TableEntry(XmlNode x)
    {
        long l = 0;
        // Only the first attribute is checked. If its name differs, position stays 0.
        XmlAttribute  a = x.Attributes[0];
        if(a.Name == StringDecoder.DecryptString(-580185371))
        {
            if(long.TryParse(a.Value, out l))
            {
                position = l;
            }
            else
            {
                // An attribute with the right name but a value that does not parse as a long is
                // rejected instead of defaulting.
                throw new LightingException(StringDecoder.DecryptString(-580249860));
            }
        }
        // Children are matched by name. Unknown names are ignored, and a repeated name overwrites
        // the earlier text.
        foreach(XmlNode n in x.ChildNodes)
        {
            string nodeName = n.Name;
            if(nodeName == null)
            {
                continue;
            }
            if(nodeName == StringDecoder.DecryptString(-580249940))
            {
                title = n.InnerText;
            }
            else if(nodeName == StringDecoder.DecryptString(-580249936))
            {
                summary = n.InnerText;
            }
            else if(nodeName == StringDecoder.DecryptString(-580250043))
            {
                details = n.InnerText;
            }
        }
    }
    int System.IComparable.CompareTo(object o)
    {
        TableEntry x = o as TableEntry;
        if(x!=null)
        {
            return position.CompareTo(x.position);
        }
        else if(o is double)
        {
            return ((double)position).CompareTo((double)o);
        }
        else
        {
            // Any other argument, including null, throws.
            throw new LightingException(StringDecoder.DecryptString(-580250021));
        }
    }
}
