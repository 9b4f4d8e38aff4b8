/*
 * Identifies a channel attribute in one of two forms: by its index in the active project's channel
 * attribute list, or by a fixture id and attribute name pair as read from XML. TryResolve turns
 * the pair into an index once the fixture and its attribute can be found. Once resolvable,
 * WriteXml, CompareTo and GetFixtureIdResolved take the fixture id and title from the live channel
 * and use the stored pair only as a fallback. A fade mode travels along unchanged.
 */
using System;
using System.Xml;

using LimeLight.LLDataStructure;
using LimeLight.LLOutputManager;

/// <summary>
/// Refers to a fixture attribute either by its index or by fixture id and attribute name.
/// </summary>
public sealed class FixtureReference : IComparable
{
    /// <summary>
    /// Keeps the enum's default value unless a constructor, a setter or the XML supplies one.
    /// </summary>
    private FadeMode fadeMode;
    private string attributeName;
    /// <summary>
    /// -1 means no index, but ResolveAttribute still passes it to GetChannelAttribute.
    /// </summary>
    private int attributeIndex = -1;
    /// <summary>
    /// Only ReadXml sets this field; it stays -1 otherwise, and TryResolve resets it after
    /// resolving.
    /// </summary>
    private int fixtureId = -1;

    public FixtureReference(string name)
    {
        attributeName = name;
    }

    public FixtureReference(string name, FadeMode mode)
    {
        attributeName = name;
        fadeMode = mode;
    }

    public FixtureReference(int index)
    {
        attributeIndex = index;
    }

    public FixtureReference(int index, string name)
    {
        attributeIndex = index;
        attributeName = name;
    }

    public FixtureReference(int index, FadeMode mode)
    {
        attributeIndex = index;
        fadeMode = mode;
    }

    public FixtureReference(XmlNode node)
    {
        ReadXml(node);
    }

    /// <summary>
    /// Despite the name, this sets and returns the attribute index; the fixtureId field is
    /// untouched.
    /// </summary>
    public void SetFixtureId(int index)
    {
        attributeIndex = index;
    }

    public int GetFixtureId()
    {
        return attributeIndex;
    }

    public void SetFadeMode(FadeMode mode)
    {
        fadeMode = mode;
    }

    public FadeMode GetFadeMode()
    {
        return fadeMode;
    }

    public Channel ResolveAttribute()
    {
        return AppController.ActiveProject().GetChannelAttribute(attributeIndex);
    }

    public string GetFixtureName()
    {
        return attributeName;
    }

    /// <summary>
    /// Returns the stored id without resolving, so it is -1 after a successful TryResolve or when
    /// nothing was read from XML.
    /// </summary>
    public int GetResolvedFixtureId()
    {
        return fixtureId;
    }

    public int GetFixtureIdResolved()
    {
        // Prefers the fixture id of the resolved channel's target and falls back to the stored id.
        Channel channel = ResolveAttribute();
        if (channel != null)
        {
            return channel.GetTarget().FixtureId;
        }
        return fixtureId;
    }

    /// <summary>
    /// Replaces the fixture id and name by the attribute index once the attribute can be found.
    /// </summary>
    public void TryResolve()
    {
        // Needs both a name and a non-negative id. For example, with id 3 and a name, finding
        // fixture 3 and its attribute stores the channel's position and clears the pair; if either
        // lookup fails nothing changes, so the call can be repeated later.
        if (attributeName != null && fixtureId >= 0)
        {
            Fixture fixture = AppController.ActiveProject().FindFixtureById(fixtureId);
            if (fixture != null)
            {
                Channel channel = fixture.GetAttrib(attributeName);
                if (channel != null)
                {
                    attributeIndex = channel.Position;
                    attributeName = null;
                    fixtureId = -1;
                }
            }
        }
    }

    public void ReadXml(XmlNode node)
    {
        // The element name is compared in lower case; an element with any other name leaves every
        // field as it was.
        if (node.Name.ToLower() == StringDecoder.DecryptString(-580253940))
        {
            foreach (XmlAttribute attribute in node.Attributes)
            {
                string key = attribute.Name.ToLower();
                if (key == StringDecoder.DecryptString(-580248834))
                {
                    // A failed parse sets fixtureId to 0, not -1.
                    int.TryParse(attribute.InnerText, out fixtureId);
                }
                else if (key == StringDecoder.DecryptString(-580149592))
                {
                    attributeName = attribute.InnerText;
                }
                else if (key == StringDecoder.DecryptString(-580162531))
                {
                    try
                    {
                        // An unparsable fade mode is swallowed, and the previous mode is kept.
                        fadeMode = (FadeMode)Enum.Parse(typeof(FadeMode), attribute.InnerText);
                    }
                    catch
                    {
                    }
                }
            }
        }
    }

    public void WriteXml(XmlTextWriter writer)
    {
        // A resolvable reference is written with its fixture id and title. An unresolved one is
        // written with its name only, without a fixture id. Nothing is written when there is
        // neither.
        Channel channel = ResolveAttribute();
        if (channel != null)
        {
            writer.WriteStartElement(StringDecoder.DecryptString(-580253940));
            writer.WriteAttributeString(StringDecoder.DecryptString(-580248834), channel.GetTarget().FixtureId.ToString());
            writer.WriteAttributeString(StringDecoder.DecryptString(-580149592), channel.GetTitle());
            writer.WriteAttributeString(StringDecoder.DecryptString(-580162531), fadeMode.ToString());
            writer.WriteEndElement();
            return;
        }
        if (attributeName != null && attributeName != string.Empty)
        {
            writer.WriteStartElement(StringDecoder.DecryptString(-580253940));
            writer.WriteAttributeString(StringDecoder.DecryptString(-580149592), attributeName);
            writer.WriteAttributeString(StringDecoder.DecryptString(-580162531), fadeMode.ToString());
            writer.WriteEndElement();
        }
    }

    public int CompareTo(object obj)
    {
        // Both sides prefer their live channel's fixture id and title over the stored pair.
        Channel channel = ResolveAttribute();
        int ownFixtureId = fixtureId;
        string ownName = attributeName;
        if (channel != null)
        {
            ownFixtureId = channel.GetTarget().FixtureId;
            ownName = channel.GetTitle();
        }

        int otherFixtureId;
        string otherName;
        if (obj is FixtureReference)
        {
            FixtureReference other = (FixtureReference)obj;
            Channel otherChannel = other.ResolveAttribute();
            if (otherChannel != null)
            {
                otherFixtureId = otherChannel.GetTarget().FixtureId;
                otherName = otherChannel.GetTitle();
            }
            else
            {
                otherFixtureId = other.fixtureId;
                otherName = other.attributeName;
            }
        }
        else if (obj is Channel)
        {
            Channel otherChannel = (Channel)obj;
            otherFixtureId = otherChannel.GetTarget().FixtureId;
            otherName = otherChannel.GetTitle();
        }
        else if (obj is int)
        {
            // An int is taken as an attribute index, and an index with no channel throws.
            Channel otherChannel = AppController.ActiveProject().GetChannelAttribute((int)obj);
            if (otherChannel == null)
            {
                throw new LightingException(StringDecoder.DecryptString(-580253597));
            }
            otherFixtureId = otherChannel.GetTarget().FixtureId;
            otherName = otherChannel.GetTitle();
        }
        else if (obj is string)
        {
            // A plain string is compared as a name with fixture id -1.
            otherFixtureId = -1;
            otherName = (string)obj;
        }
        else
        {
            throw new LightingException(StringDecoder.DecryptString(-580253693));
        }

        // Ordering is by name first, then by fixture id difference: equal names with ids 2 and 5
        // give -3.
        int result = ownName.CompareTo(otherName);
        if (result == 0)
        {
            return ownFixtureId - otherFixtureId;
        }
        return result;
    }
}
