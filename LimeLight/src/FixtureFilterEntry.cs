/// <summary>
/// One filter entry read from an XML node: a label, an EffectMode category, and three attribute
/// names, each with a strict flag. Matches checks that a fixture has every named attribute.
/// IsSameAs compares the category, names and flags with a FixtureGroup2. FixtureMapRegistry builds
/// one entry per child node of its settings file.
/// </summary>
public sealed class FixtureFilterEntry {
    private EffectMode category;
    private bool firstRequired;
    private bool secondRequired;
    private bool thirdRequired;
    private string label = string.Empty;
    private string firstValue = string.Empty;
    private string secondValue = string.Empty;
    private string thirdValue = string.Empty;

    public FixtureFilterEntry(System.Xml.XmlNode b)
    {
        foreach (System.Xml.XmlNode c in b.ChildNodes) {
            // Child names are matched after lowering them. Unknown children are ignored, and a
            // repeated child overwrites the earlier value.
            switch (c.Name.ToLower())
            {
                case "name":
                    label = c.InnerText;
                    break;

                case "enabled":
                    // int.Parse throws FormatException on a non-numeric value, which aborts the
                    // whole entry.
                    var e = int.Parse(c.InnerText);
                    category = (EffectMode) e;
                    break;

                case "models":
                    foreach (System.Xml.XmlAttribute f in c.Attributes) {
                        if (f.Name.ToLower() == "strict")
                        {
                            // TryParse sets the flag to false when the text is not a boolean.
                            bool.TryParse(f.InnerText, out firstRequired);
                        }
                    }
                    firstValue = c.InnerText;
                    break;

                case "manufacturers":
                    foreach (System.Xml.XmlAttribute g in c.Attributes) {
                        if (g.Name.ToLower() == "strict")
                        {
                            bool.TryParse(g.InnerText, out secondRequired);
                        }
                    }
                    secondValue = c.InnerText;
                    break;

                // ToLower makes the node name lower case, so the label is compared in lower
                // case.
                case "dimtype":
                    foreach (System.Xml.XmlAttribute h in c.Attributes) {
                        if (h.Name.ToLower() == "strict")
                        {
                            bool.TryParse(h.InnerText, out thirdRequired);
                        }
                    }
                    thirdValue = c.InnerText;
                    break;
            }
        }
    }

    private bool HasAttrib(string b, LimeLight.LLDataStructure.Fixture c)
    {
        // An empty name places no requirement; otherwise the fixture must return a non-null
        // attribute for it.
        return b == string.Empty || c.GetAttrib(b) != null;
    }

    public bool Matches(LimeLight.LLDataStructure.Fixture b)
    {
        // The strict flags play no part here; all three names must be satisfied.
        return this.HasAttrib(firstValue, b) && this.HasAttrib(secondValue, b) && this.HasAttrib(thirdValue, b);
    }

    public bool IsSameAs(FixtureGroup2 b)
    {
        // The label is left out of the comparison.
        return category == b.Mode && firstValue == b.PrimaryAttribute && secondValue == b.SecondaryAttribute && thirdValue == b.TertiaryAttribute && firstRequired == b.GetPrimaryFlag() && secondRequired == b.GetSecondaryFlag() && thirdRequired == b.GetTertiaryFlag();
    }

    public override string ToString()
    {
        return label;
    }

    public string GetLabel()
    {
        return label;
    }

    public EffectMode GetCategory()
    {
        return category;
    }

    public string GetFirstValue()
    {
        return firstValue;
    }

    public string GetSecondValue()
    {
        return secondValue;
    }

    public string GetThirdValue()
    {
        return thirdValue;
    }

    public bool IsFirstRequired()
    {
        return firstRequired;
    }

    public bool IsSecondRequired()
    {
        return secondRequired;
    }

    public bool IsThirdRequired()
    {
        return thirdRequired;
    }
}
