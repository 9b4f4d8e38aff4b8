/// <summary>
/// Loads the filter entries from the settings XML into a static list. FindEntry returns the first
/// entry whose attributes a fixture has, or null.
/// </summary>
public static class FixtureMapRegistry {
    public static System.Collections.ArrayList Entries;

    public static void LoadEntries()
    {
        Entries = new System.Collections.ArrayList();
        var b = new System.Xml.XmlDocument();
        // A null resolver stops the loader from fetching external DTDs or entities.
        b.XmlResolver = null;
        b.Load(AppController.Paths.GetSettingsFilePath());
        // Every child of the root updatedata element, comments included, becomes an entry; a
        // missing root element makes this line throw.
        var c = b["updatedata"].ChildNodes;

        foreach (System.Xml.XmlNode e in c) {
            Entries.Add(new FixtureFilterEntry(e));
        }
    }

    public static FixtureFilterEntry FindEntry(LimeLight.LLDataStructure.Fixture b)
    {
        // Entries are tried in file order, and the first match wins.
        foreach (FixtureFilterEntry c in Entries)
        {
            if (c.Matches(b))
            {
                return c;
            }
        }
        return null;
    }
}
