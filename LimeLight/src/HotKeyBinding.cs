/*
 * Binds a key to an action on a kind of controlled item, with an array of parameters. Loading from
 * XML takes two stages: ReadXml keeps only the raw argument texts, and ResolveParameters later
 * turns them into objects looked up in a ShowData. Until that second call, parameters stays as it
 * was. WriteXml turns parameters back into text, using ids, levels or names for known item types.
 * Each instance registers a callback with the active project, so a replaced Fixture2 held in
 * parameters is swapped for its successor. Bindings order by key through CompareTo.
 */
using System;
using System.Windows.Forms;
using System.Xml;

public sealed partial class HotKeyBinding : IComparable
{
    /// <summary>
    /// Compared in CompareTo and written to XML as its integer value.
    /// </summary>
    public Keys Key;
    public LimeLight.LLDataStructure.__HotKeyAction Action;
    public LimeLight.LLDataStructure.__ControledItemType ItemType;
    /// <summary>
    /// Resolved arguments. Slot 0 usually holds the controlled item, and later slots hold numbers
    /// or text.
    /// </summary>
    public object[] parameters;
    public bool IsLatched;
    /// <summary>
    /// Raw argument texts from XML, placed by their index attribute; positions never read stay
    /// null.
    /// </summary>
    public string[] argumentTexts;
    public HotKeyBinding.BindingTarget target;
    public bool IsInverted;
    /// <summary>
    /// Load id; -1 means none was assigned or the XML value did not parse.
    /// </summary>
    public int index = -1;

    /// <summary>
    /// With _easy true, the index comes from the project's NextLoadId; with false it stays -1.
    /// </summary>
    public HotKeyBinding(bool _easy)
    {
        AppController.ActiveProject().AddItemChanged(new FixturePairCallback((FixturePairEventArgs change) =>
        {
            if (this.parameters == null)
                return;
            for (int i = 0; i < this.parameters.Length; ++i)
            {
                // The comparison is by reference: only the exact object reported as change.first
                // is replaced by change.second, and only if it is a Fixture2.
                if ( this.parameters[i] != null && this.parameters[i] is Fixture2 && ( object) change.first == this.parameters[i])
                    this.parameters[i] = ( object) change.second;
            }
        }
        ));
        if (!_easy)
            return;
        this.index = AppController.ActiveProject().NextLoadId();
    }

    /// <summary>
    /// Runs the _easy constructor first, so the callback and index are set before the key.
    /// </summary>
    public HotKeyBinding(Keys _kc, bool _easy)
        : this(_easy)
    {
        this.Key = _kc;
    }

    /// <summary>
    /// This constructor never calls NextLoadId, so index comes from the XML or stays -1. The
    /// callback is registered after reading, but it has nothing to swap until ResolveParameters
    /// fills parameters.
    /// </summary>
    public HotKeyBinding(XmlNode _node)
    {
        this.ReadXml( _node);
        AppController.ActiveProject().AddItemChanged(new FixturePairCallback((FixturePairEventArgs change) =>
        {
            if (this.parameters == null)
                return;
            for (int i = 0; i < this.parameters.Length; ++i)
            {
                if ( this.parameters[i] != null && this.parameters[i] is Fixture2 && ( object) change.first == this.parameters[i])
                    this.parameters[i] = ( object) change.second;
            }
        }
        ));
    }

    /// <summary>
    /// Returns null both when parameters is null and when it is empty.
    /// </summary>
    public object GetFirstParameter()
    {
        if (this.parameters != null && this.parameters.Length > 0)
            return this.parameters[0];
        return ( object) null;
    }

    public override string ToString()
    {
        return Enum.Format ( typeof ( LimeLight.LLDataStructure.__HotKeyAction), ( object) this.Action, StringDecoder.DecryptString(-580162325));
    }

    /// <summary>
    /// Writes one element holding the index, the key as an int, the action and item-type names, and
    /// one child per parameter slot tagged with its position.
    /// </summary>
    public void WriteXml(XmlTextWriter _writer)
    {
        _writer.WriteStartElement(StringDecoder.DecryptString(-580250112));
        _writer.WriteElementString ( StringDecoder.DecryptString(-580161849), this.index.ToString());
        _writer.WriteElementString ( StringDecoder.DecryptString(-580173705), ( ( int) this.Key).ToString());
        _writer.WriteElementString ( StringDecoder.DecryptString(-580173589),  Enum.GetName( typeof(LimeLight.LLDataStructure.__HotKeyAction), (object) this.Action));
        _writer.WriteElementString ( StringDecoder.DecryptString(-580250081),  Enum.GetName( typeof(LimeLight.LLDataStructure.__ControledItemType), (object) this.ItemType));
        if (this.parameters != null)
        {
            for (int i = 0; i < this.parameters.Length; ++i)
            {
                object parameter = this.parameters[i];
                string text = ( string) null;
                // Fixture2 is written as its GetLevel() value, ChannelGroup by channelId, Fixture
                // by FixtureId, fixtureGroup by display name, and a form type by its enum name.
                // Anything else uses ToString. A null slot becomes empty text, so positions are
                // kept.
                if (parameter is Fixture2)
                    text = ( ( Fixture2) parameter).GetLevel().ToString();
                else if (parameter is ChannelGroup)
                    text = ( ( ChannelGroup) parameter).channelId.ToString();
                else if (parameter is LimeLight.LLDataStructure.Fixture)
                    text = ( ( LimeLight.LLDataStructure.Fixture) parameter).FixtureId.ToString();
                else if (parameter is LimeLight.LLDataStructure.fixtureGroup)
                    text = ( ( LimeLight.LLDataStructure.fixtureGroup) parameter).GetDisplayName();
                else if (parameter is LimeLight.GUI.__FormTypes)
                    text = Enum.GetName( typeof(LimeLight.GUI.__FormTypes), (object) (LimeLight.GUI.__FormTypes) parameter);
                else if (parameter != null)
                    text = parameter.ToString();
                else
                    text = string.Empty;
                // Text can only be null here if a ToString or GetDisplayName call returned null;
                // such a slot is left out.
                if (text != null)
                {
                    _writer.WriteStartElement(StringDecoder.DecryptString(-580250066));
                    _writer.WriteAttributeString ( StringDecoder.DecryptString(-580161849), i.ToString());
                    _writer.WriteValue ( text);
                    _writer.WriteEndElement ();
                }
            }
        }
        _writer.WriteEndElement ();
    }

    /// <summary>
    /// Matches lowercased child names against stored names and ignores unknown children. Fields not
    /// present in the node keep their current values, and the method always returns true.
    /// </summary>
    public bool ReadXml(XmlNode _node)
    {
        foreach (XmlNode child in _node.ChildNodes)
        {
            string name = child.Name.ToLower();
            if (name == StringDecoder.DecryptString(-580250049))
            {
                int result1 = 0;
                int.TryParse( child.InnerText, out result1);
                // An unparsable key leaves result1 at 0, which is Keys.None.
                this.Key = ( Keys) result1;
            }
            else if (name == StringDecoder.DecryptString(-580172166))
            {
                // A name that is not an enum member leaves Action unchanged.
                try
                {
                    this.Action = (LimeLight.LLDataStructure.__HotKeyAction) Enum.Parse( typeof(LimeLight.LLDataStructure.__HotKeyAction), child.InnerText, true);
                }
                catch
                {
                }
            }
            else if (name == StringDecoder.DecryptString(-580250171))
            {
                // An unknown item-type name leaves ItemType unchanged.
                try
                {
                    this.ItemType = (LimeLight.LLDataStructure.__ControledItemType) Enum.Parse( typeof(LimeLight.LLDataStructure.__ControledItemType), child.InnerText, true);
                }
                catch
                {
                }
            }
            else if (name == StringDecoder.DecryptString(-580250156))
            {
                int result2 = 0;
                // A missing or non-numeric index attribute leaves result2 at 0, so that text goes
                // into slot 0.
                try
                {
                    result2 = int.Parse( child.Attributes[StringDecoder.DecryptString(-580161849)].Value);
                }
                catch
                {
                }
                // Grows the array to hold index result2 and copies old entries. Reading index 2
                // into an empty binding gives three slots, with 0 and 1 still null.
                if (this.argumentTexts == null || result2 + 1 > this.argumentTexts.Length)
                {
                    string[] grown = new string[result2 + 1];
                    if ( this.argumentTexts != null)
                    {
                        for (int i = 0; i < this.argumentTexts.Length; ++i)
                            grown[i] = this.argumentTexts[i];
                    }
                    this.argumentTexts = grown;
                }
                // A repeated index overwrites the earlier text.
                this.argumentTexts[result2] = child.InnerText;
            }
            else if (name == StringDecoder.DecryptString(-580161849))
            {
                // A failed TryParse writes 0 into index, so it is set back to -1 explicitly.
                if (!int.TryParse( child.InnerText, out this.index))
                    this.index = -1;
            }
        }
        return true;
    }

    /// <summary>
    /// Builds a new parameters array the same length as argumentTexts; with no texts, parameters is
    /// left untouched. Slot 0 is looked up according to Action and ItemType. Each later slot takes
    /// the first parse that succeeds, in the order double, int, then raw text.
    /// </summary>
    public void ResolveParameters(ShowData _program)
    {
        if (this.argumentTexts == null || this.argumentTexts.Length <= 0)
            return;
        this.parameters = new object[this.argumentTexts.Length];
        for (int i = 0; i < this.argumentTexts.Length; ++i)
        {
            double number = -1.0;
            bool flag1 = double.TryParse( this.argumentTexts[i], out number);
            int result1 = -1;
            bool flag2 = int.TryParse( this.argumentTexts[i], out result1);
            if (i == 0)
            {
                // Actions ordered at or after Flash look up the item by its type; a text
                // that does not parse leaves the slot null.
                if (this.Action >= LimeLight.LLDataStructure.__HotKeyAction.Flash)
                {
                    // Static state, cue, cue list and submaster are looked up by the double value;
                    // palette, fixture and fixture group use the int value. Item types not listed
                    // leave slot 0 null.
                    switch (this.ItemType)
                    {
                        case LimeLight.LLDataStructure.__ControledItemType.StaticState:
                            if (!flag1)
                                break;
                            this.parameters[i] = _program.GetStaticState( number);
                            break;
                        case LimeLight.LLDataStructure.__ControledItemType.Cue:
                            if (!flag1)
                                break;
                            this.parameters[i] = _program.GetCue( number);
                            break;
                        case LimeLight.LLDataStructure.__ControledItemType.CueList:
                            if (!flag1)
                                break;
                            this.parameters[i] = _program.GetCueList( number);
                            break;
                        case LimeLight.LLDataStructure.__ControledItemType.Palette:
                            if (!flag2)
                                break;
                            this.parameters[i] = _program.GetSlotSettings( result1);
                            break;
                        case LimeLight.LLDataStructure.__ControledItemType.Fixture:
                            if (!flag2)
                                break;
                            this.parameters[i] = _program.FindFixtureById( result1);
                            break;
                        case LimeLight.LLDataStructure.__ControledItemType.FixtureGroup:
                            if (!flag2)
                                break;
                            this.parameters[i] = _program.GetFixtureGroupByNumber( result1);
                            break;
                        case LimeLight.LLDataStructure.__ControledItemType.Submaster:
                            if (!flag1)
                                break;
                            this.parameters[i] = _program.GetTimedEvent( number);
                            break;
                    }
                }
                else if (this.Action == LimeLight.LLDataStructure.__HotKeyAction.Tap)
                {
                    if ( number > -1.0)
                        this.parameters[i] = _program.GetPulseGen( number);
                }
                else if (this.ItemType == LimeLight.LLDataStructure.__ControledItemType.CueList)
                {
                    if (flag1)
                        this.parameters[i] = _program.GetCueList( number);
                }
                else
                {
                    // Otherwise slot 0 is a form-type name, parsed case-insensitively. A name that
                    // fails is logged and the slot stays null.
                    try
                    {
                        LimeLight.GUI.__FormTypes formType = (LimeLight.GUI.__FormTypes) Enum.Parse( typeof(LimeLight.GUI.__FormTypes), this.argumentTexts[i], true);
                        this.parameters[i] = formType;
                    }
                    catch (Exception ex)
                    {
                        AppController.LogException(LimeLight.LogDetail.Normal, ( object) this, StringDecoder.DecryptString(-580250139), ex);
                    }
                }
            }
            else if (flag1)
                this.parameters[i] = number;
            else if (flag2)
                this.parameters[i] = result1;
            else
                this.parameters[i] = this.argumentTexts[i];
        }
    }

    /// <summary>
    /// Accepts another binding or a bare Keys value and compares the numeric key values. Keys.A
    /// (65) against Keys.B (66) gives a negative result. Any other argument throws
    /// LightingException.
    /// </summary>
    public int CompareTo(object obj)
    {
        Keys other = Keys.None;
        bool found = false;
        if (obj is HotKeyBinding)
        {
            HotKeyBinding binding = obj as HotKeyBinding;
            other = binding.Key;
            found = true;
        }
        else if (obj is Keys)
        {
            other = (Keys) obj;
            found = true;
        }
        if (!found)
            throw new LightingException(StringDecoder.DecryptString(-580250239));
        return this.Key.CompareTo((object) other);
    }

    /// <summary>
    /// State of a flash binding: released (Off), held on (On) or flashed for a time (Timed).
    /// </summary>
    public enum BindingTarget
    {
        Off = 0,
        /// <summary>
        /// None is an alias of Off: both are 0, so parsing either name yields the same value.
        /// </summary>
        None = Off,
        On = 1,
        Timed = 2,
    }
}
