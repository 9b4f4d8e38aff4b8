/*
 * Ties a content string to a chase plugin, either as a live plugin object or as a stored name, and
 * round-trips it as a plugin element with a name attribute and the content as text. GetPluginName
 * prefers the live plugin's name and falls back to the stored one, so writing uses whichever is
 * present. Reading sets only the stored name and content and leaves Plugin null. Equality compares
 * the resolved plugin name and the content.
 */
#pragma warning disable 1591
public sealed class PluginReference {
    // Fields
    public LLPluginBase.ILLChasePlugin Plugin = null;
    public string Content;
    private string pluginName;

    // Constructors
    public PluginReference()
    {
    }

    public PluginReference(string effectName)
    {
        this.Content = effectName;
    }

    public PluginReference(string effectName, LLPluginBase.ILLChasePlugin plugin)
    {
        this.Plugin = plugin;
        this.Content = effectName;
    }

    public PluginReference(System.Xml.XmlNode node)
    {
        this.ReadXml(node);
    }


    // Methods
    public override string ToString()
    {
        if (this.Plugin != null)
        {
            return this.Plugin.Name;
        }

        // Without a live plugin this gives "<None>", even when a name is stored.
        return "<None>";
    }

    public string GetPluginName()
    {
        if (this.Plugin == null)
        {
            return this.pluginName;
        }

        return this.Plugin.Name;
    }

    public void SetPluginName(string name)
    {
        this.pluginName = name;
    }

    public void WriteXml(System.Xml.XmlTextWriter writer)
    {
        writer.WriteStartElement("plugin");
        writer.WriteAttributeString("name", this.GetPluginName());
        writer.WriteString(this.Content);
        writer.WriteEndElement();
    }


    public void ReadXml(System.Xml.XmlNode node)
    {
        // Matches the element name without regard to case, so "Plugin" is also accepted.
        if (node.Name.ToLower() != "plugin")
        {
            throw new LightingException("Bad XML node: expected 'plugin'");
        }

        try
        {
            this.pluginName = node.Attributes["name"].InnerText;
            this.Content = node.InnerText;
        }
        catch (System.Xml.XmlException)
        {
            throw new LightingException("Bad XML node: bad 'plugin' node.");
        }
    }

    public override bool Equals(object obj)
    {
        if (obj is PluginReference)
        {
            PluginReference to = (PluginReference)obj;
            // Both names are resolved through GetPluginName, so a live plugin and a stored name
            // with the same text compare equal.
            return this.GetPluginName() == to.GetPluginName() && this.Content == to.Content;
        }

        return false;
    }

}
#pragma warning restore 1591
