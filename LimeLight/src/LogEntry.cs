/*
 * Holds one log record with its time, detail level, category, message and extra text. It is built
 * either from its parts and stamped with the current local time, or read back from an XML node's
 * attributes and inner text.
 */
using System;
using System.Xml;
using LimeLight;

public sealed class LogEntry
{
    public DateTime timestamp;
    public LogDetail detail;
    public string category;
    public string message;
    public string more;
    public string details;
    public LogEntry()
    {
        timestamp = System.DateTime.Now;
    }
    /// Create a log item from its parts
    public LogEntry(LogDetail detail, string source, string error, string more, string data)
    {
        timestamp = System.DateTime.Now;
        this.detail = detail; 
        category = source; 
        message = error; 
        this.more = more; 
        details = data; 
    }
    /// import from xml item to local class stored item
    public LogEntry(XmlNode xmlData)
    {
        // The XML constructor does not set the time to now, so timestamp stays default(DateTime)
        // when the node has no timestamp attribute.
        foreach (XmlAttribute attrItem in xmlData.Attributes)
        {
            switch (attrItem.Name)
            {
                case "timestamp":
                    // DateTime.Parse uses the current culture and throws on unreadable text, so a
                    // malformed timestamp fails the whole constructor.
                    timestamp = DateTime.Parse(attrItem.Value);
                    break;
                case "detail":
                    byte t1 = new byte();
                    // Text that is not a byte, such as "300" or "high", falls back to
                    // LogDetail.Normal; a byte value is cast as it is.
                    if (byte.TryParse(attrItem.Value, out t1))
                        detail = (LogDetail)t1;
                    else
                        detail = LogDetail.Normal;
                    break;
                // The XML names map to differently named fields: source becomes category and error
                // becomes message.
                case "source":
                    category = attrItem.Value;
                    break;
                case "error":
                    message = attrItem.Value;
                    break;
                case "more":
                    more = attrItem.Value;
                    break;
                default:
                    break;
            }
            details = xmlData.InnerText;
        }
    }
}
