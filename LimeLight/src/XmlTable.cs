using System;
using System.Xml;
using LimeLight;
using System.Collections;

/// <summary>
/// Loads table entries from an xml file and looks them up by value.
/// </summary>
public sealed class XmlTable
{
    ArrayList attList = new ArrayList();

    public XmlTable(string xmlFileName) {
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.Load(xmlFileName);

        XmlNode rootNode = doc.DocumentElement;
        foreach (XmlNode n in rootNode.ChildNodes)
        {
            if (n.Name == TableEntry.DefaultKey) 
            attList.Add(new TableEntry(n));
        }

        // sort as needed.
        attList.Sort();
    }

    public TableEntry FindEntry(double value)
    {
        int idx = this.attList.BinarySearch(value);
        if (idx >= 0) {
            return (TableEntry)this.attList[idx];
        }
        else {
            return null;
        }
    } 
}
