using System;
using System.Collections;
using System.Xml;
using System.Data;

using LimeLight;
using LimeLight.LLDataStructure;

///<summary>
///A cue bound to a light, a light group or a cue list.
///<remarks>
///This class implements most of the functions of a cue.
///</remarks>
///</summary>
public sealed partial class CueBinding : MeasureSetting, IDataTableSource {
	#region Events
///<summary>
///Raised when an internal property changes 
///</summary> 
private EventHandler dataReady;
public override event EventHandler DataReady {
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    add {
        dataReady += value;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    remove {
        dataReady -= value;
    }
}
///<summary>
///Raised when the cue is enabled or disabled.
///</summary>
private EventHandler enabledChanged;
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
public void AddEnabledChangedHandler(EventHandler b) {
    enabledChanged += b;
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
public void RemoveEnabledChangedHandler(EventHandler b) {
    enabledChanged -= b;
}
///<summary>
///Raised when a playingcue is deleted entirely (ie, if its parent cuelist is deleted.)
///</summary>
private EventHandler missing;
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
public void AddMissingHandler(EventHandler b) {
    missing += b;
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
public void RemoveMissingHandler(EventHandler b) {
    missing -= b;
}
///<summary>
///Raised when the cue's object is changed
///</summary>
private EventHandler refreshed;
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
public void AddRefreshedHandler(EventHandler b) {
    refreshed += b;
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
public void RemoveRefreshedHandler(EventHandler b) {
    refreshed -= b;
}
///<summary>
///Raised when this cue's data row is updated.
///</summary>
private EventHandler updated;
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
public void AddUpdateListener(EventHandler b) {
    updated += b;
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
public void RemoveUpdateListener(EventHandler b) {
    updated -= b;
}
#endregion
///<summary>
///While set, the data row of this cue is not updated.
///</summary>
public volatile bool isSuspended = false;
///<summary>
///Light object.  This is the object which this cue manipulates.
///</summary>
private Fixture2 source = null;
///<summary>
///The cuelist owning this cue
///</summary>
private CueTracker tracker = null;
///<summary>
///The cuelist which indirectly owns this cue (since a cue can own
///another cue.)  This isn't used if this cue is a child of a cuelist.
///</summary>
private Fixture2 parent = null;
///<summary>
///The datarow correspondent to this cue
///</summary>
private DataRow row = null;
///<summary>
///The cue's links
///</summary>
private FadeLevelList children=null;
///<summary>
///Our keyframe for this cue.
///</summary>
private Keyframe keyframe=null;
#region Nxf Interpretation
///<summary>
///An object the caller may attach to this cue.
///</summary>
private object userTag = null;
public object GetTag2() {
    return this.userTag;
}
public void SetTag(object b) {
    this.userTag = b;
}
#endregion
///<summary>
///Constructor specifies a light and an edit ref light
///</summary>
public CueBinding(Fixture2 b, Fixture2 c) : this(b, c, new Keyframe(UnsetValue)) {
    forcedPosition = -1;
}
///<summary>
///The user's name for this cue.
///</summary>
private string customName = string.Empty;
///<summary>
///Bool indicating that this is enabled
///</summary>
private bool enabled = true;
///<summary>
///MidiValue
///(id in the primary midi-bytestream describing a given cue)
///</summary>
private long offset = -1;
private string offsetLabel = string.Empty;
///<summary>
///Constructor specifies a light, an edit ref light
///and a llcuenxf</summary>
public CueBinding(Fixture2 b, Fixture2 c, Keyframe e) : base(b.GetLevel(), b.GetDisplayName()) {
    this.parent = c;
    // A fresh keyframe is made and only then loaded from the argument through CopyFrom, so the
    // argument never receives this cue's change events.
    this.keyframe = new Keyframe(UnsetValue);
    this.keyframe.AddChangedListener(new EventHandler(OnKeyframeChanged));
    // The source has to be set before ApplyDefaults and before elementName is taken from it, since
    // both read the source.
    this.SetSource(b);
    this.GetSettings().CopyFrom(e);
    this.ApplyDefaults();
    this.elementName = this.source.GetElementName();
}
///<summary> 
///Populates this cuelist link dlcue 
///</summary> 
public CueBinding(string b, double c, Fixture2 e) : this(b, c, e, new Keyframe(UnsetValue)) {
    
}
///<summary>
///Populates this cuelist all but data variables.
///</summary>
///<param name="b">Name of the cue</param>
///<param name="c">FunctionID -- cue number in the database</param>
///<param name="e">Edit reference -- the light or lightgroup we need to update to notify the clients on the network that the light data has changed</param>
///<param name="f">Object tree representing this cue's value for a given light channel on given cuelist</param>
public CueBinding(string b, double c, Fixture2 e, Keyframe f) : base(c) {
    this.parent = e;
    this.keyframe = new Keyframe(UnsetValue);
    this.keyframe.AddChangedListener(new EventHandler(OnKeyframeChanged));
    this.GetSettings().CopyFrom(f);
    // One element name is mapped to another, and every other name is kept as given.
    if (b != StringDecoder.DecryptString(-580230752)) {
        this.elementName = b;
    } else {
        this.elementName = StringDecoder.DecryptString(-580173404);
    }
}
///<summary> 
///Constructor which builds a cue from an xmlnode corresponding to it. 
///Note that the function ReadXml performs this function. 
///</summary> 
public CueBinding(XmlNode b, Fixture2 c) : base(0) {
    this.parent = c;
    this.keyframe = new Keyframe(UnsetValue);
    this.keyframe.AddChangedListener(new EventHandler(OnKeyframeChanged));
    this.ReadXml(b);
}
/// <summary>
/// -2 marks a keyframe value as unset, and ApplyDefaults then takes that value from the source.
/// </summary>
public static long UnsetValue = -2;
///<summary>
///Registers the listeners for parsednxf value changes
///(to update the correct lights on samantha and lamps in networklights for a
///given cue) and updates the object properties for the cue
///</summary>
private void ApplyDefaults() {
    this.GetSettings().CopyFrom(this.keyframe);
    string b = this.source.GetElementName();
    // Defaults are inherited only for the three listed element kinds; the cast to MeasureSetting
    // assumes that the source of those kinds is one.
    if (b == StringDecoder.DecryptString(-580130210)
        || b == StringDecoder.DecryptString(-580173439)
        || b == StringDecoder.DecryptString(-580173404)) {
        if (this.keyframe.GetTime() == UnsetValue) {
            this.SetFirstLong(((MeasureSetting)this.source).GetFirstLong());
        }
        if (this.keyframe.GetRate() == UnsetValue) {
            this.SetFirstFloat(((MeasureSetting)this.source).GetFirstFloat());
        }
        if (this.keyframe.GetOffset() == UnsetValue) {
            this.SetSecondFloat(((MeasureSetting)this.source).GetSecondFloat());
        }
        if (this.keyframe.GetSpeed() == UnsetValue) {
            this.SetThirdFloat(((MeasureSetting)this.source).GetThirdFloat());
        }
        if (this.keyframe.GetDuration() == UnsetValue) {
            this.SetSecondLong(((MeasureSetting)this.source).GetSecondLong());
        }
        if (this.keyframe.GetWeight() == UnsetValue) {
            this.SetFourthFloat(((MeasureSetting)this.source).GetFourthFloat());
        }
        if (this.keyframe.GetStrength() == UnsetValue) {
            this.SetFifthFloat(((MeasureSetting)this.source).GetFifthFloat());
        }
        if (this.keyframe.GetAngle() == UnsetValue) {
            this.SetSixthFloat(((MeasureSetting)this.source).GetSixthFloat());
        }
        if (this.keyframe.GetSeed() == UnsetValue) {
            this.SetThirdLong(((MeasureSetting)this.source).GetThirdLong());
        }
    }
}
///<summary> 
///Updates the object properties for the cue, and marshals a message 
///indicating that the object properties have changed. 
///Is triggered as a result of the linked light receiving a message indicating 
///that its change has changed; the cue registers for this message and 
///when it's received, it means the cue has information that SAM will want to know.  
///</summary> 
private void OnKeyframeChanged(object b, System.EventArgs c) {
    this.ApplyDefaults();
    this.UpdateRow(CueBinding.RowFields.Timing);
}
///<summary> 
///Returns the lights contained in this cue 
///</summary> 
public override FixtureSetting[] GetAllLevels(bool b) {
    return this.source.GetAllLevels(b);
}
///<summary>
///Function used to reload the lights indicated by this cue
///from samantha (used so that cue->light mappings don't need to be
///rewritten in samantha once these are changed.)
///</summary>
public void RefreshFromSource() {
    this.SetLevel(this.GetResolvedSource().GetLevel());
    this.SetDisplayName(this.GetResolvedSource().GetDisplayName());
    base.SetTag(this.GetResolvedSource().GetTag());
    this.UpdateRow(CueBinding.RowFields.Name);
}
///<summary> 
///Internal function used to initialize the cue from its 
///size 
///</summary> 
protected override void OnChanged() {
    this.UpdateRow(CueBinding.RowFields.Name);
    base.OnChanged();
}
///<summary>
///Triggered when the the light or lightgroup this cue steers is deleted.
///</summary>
private void ClearTracker() {
    // Only the link is dropped; the old tracker keeps whatever handlers were already on it.
    if (this.tracker != null) {
        this.tracker = null;
    }
}
///<summary>
///Get our cuelist, if there's an ID, or fool cue into belieiving it has a cuelist otherwise
///<remarks>This function is called both from the cuefromxmlnode constructor and the updatecue
///function.  
///This function requests a cuelist from GetCueList, with the changeid in the cue as the query parameter, or, if
///no such changeid is available, it creates a fake cuelist (this last functionality is hardly ever used--ONLY
///in cases when the cue needs to sten light data ONLY? (some group initialization?) )
///<para>We handle the changeid or internal call to changecuelist here as cases to help improve performance times
///during program initialization (such that each internally called changecuelist only places lookups on the hash table
///for blackout, and no other key.</para>
///</remarks>
///</summary>
private void AttachTracker() {
    this.ClearTracker();
    // For these two kinds the source is wrapped in a new tracker at its own level, while the third
    // kind below is itself used as the tracker.
    if (this.source.GetElementName() == StringDecoder.DecryptString(-580173404) || this.source.GetElementName() == StringDecoder.DecryptString(-580150134)) {
        CueList b = (CueList)this.source;
        this.tracker = new CueTracker(b, b.GetLevel());
    }
    if (this.source.GetElementName() == StringDecoder.DecryptString(-580230752)) {
        this.tracker = (CueTracker)this.source;
    }
}
///<summary>
///Assumes that the name of the object the xmlnode passed
///into the cue describes a cue, cuelist, or light
///labels those which the user may update, whenever they need to be updated
///(from a call to the updatecue method, usually), and makes sure not to 
///update the primary keys (changeid) for those who are part of the
///database: lightgroup, cuelist, and light.
///</summary>
public void WriteXml(XmlTextWriter b) {
    b.WriteStartElement(this.elementName);
    b.WriteAttributeString(StringDecoder.DecryptString(-580161849), base.GetLevel().ToString());
    b.WriteAttributeString(StringDecoder.DecryptString(-580253810), this.IsEnabled().ToString());
    if (customName != string.Empty) {
        b.WriteAttributeString(StringDecoder.DecryptString(-580253805), customName);
    }
    this.keyframe.WriteXmlAttributes(b);
    // The offset and its label are written together and only for a non-negative offset, because
    // ReadXml rejects an offset without a label.
    if (offset >= 0) {
        b.WriteAttributeString(StringDecoder.DecryptString(-580253791), offset.ToString());
        b.WriteAttributeString(StringDecoder.DecryptString(-580253770), this.offsetLabel);
    }
    b.WriteAttributeString(StringDecoder.DecryptString(-580253766), this.forcedPosition.ToString());
    if (children != null) {
        foreach (FixtureReference link in children) {
            link.WriteXml(b);
        }
    }
    b.WriteEndElement();
} 
///<summary>
///Constructor:
///Expects to receive a node warranting the creation of a light, lightgroup, cuelist, or cue
///<remarks>
///This function looks for attrs: dnname, funcid, midval, and changeid, and grabs their values,
///else it expects a call function containing parsedcuexf's, which configure
///the cue's a, base, and targ.
///</remarks>
///</summary>
public bool ReadXml(XmlNode b) {
    bool l = true;
    try {
        this.elementName = b.Name;
    } catch (NullReferenceException) {
        return false;
    }
    this.keyframe.ReadXmlAttributes(b);
    // The offset is reset before parsing, so a node with no offset attribute leaves the cue
    // without one.
    this.offset = -1;
    this.offsetLabel = string.Empty;
    double x;
    // We do NOT use Decimal.Parse to attempt to convert this--we instead default
    // to doubles, whose precision far outstrips that of decimals for floats.
    // so cuenums would be off.
    foreach (XmlAttribute a in b.Attributes) {
        string m = a.Name.ToLower();
        if (m == StringDecoder.DecryptString(-580161849)) {
            // When the level attribute is present the element body is not parsed as the level, and
            // its child link nodes are read instead; a level that fails to parse is skipped and
            // the current level is kept.
            l = false;
            if (!double.TryParse(a.InnerText, out x)) {
                continue;
            }
            base.SetLevel(x);
        } else if (m == StringDecoder.DecryptString(-580253810)) {
            bool.TryParse(a.InnerText, out this.enabled);
        } else if (m == StringDecoder.DecryptString(-580253791)) {
            long.TryParse(a.InnerText, out offset);
        } else if (m == StringDecoder.DecryptString(-580253770)) {
            this.offsetLabel = a.InnerText;
        } else if (m == StringDecoder.DecryptString(-580244702)) {
            this.customName = a.InnerText;
        } else if (m == StringDecoder.DecryptString(-580253878)) {
            double.TryParse(a.InnerText, out forcedPosition);
        }
    }
    if (offset >= 0 && this.offsetLabel == string.Empty) {
        throw new LightingException(StringDecoder.DecryptString(-580253862));
    }
    if (l) {
        // Without the level attribute the body text must parse as a double, or this throws.
        base.SetLevel(double.Parse(b.InnerText));
    } else {
        //Install links to other cues
        foreach (XmlNode c in b.ChildNodes) {
            if (c.Name.ToLower() == StringDecoder.DecryptString(-580253940)) {
                FixtureReference d = new FixtureReference(c);
                if (children == null) {
                    children = new FadeLevelList();
                }
                // Links are kept sorted through AddSorted as they are read.
                this.children.AddSorted(d);
            }
        }
    }
    return true;
}
///<summary>
///Configures this cue -- essentially a call to the constructor, with the assumption
///that the late binding on the cue->lightgroup object indicated its cuelist is done elsewhere
///(ie in the cuelist itself, when the lightgroup is loaded from samantha, which is why we
///don't also call ApplyDefaults...(I think?))
///</summary>
public bool LoadFromProvider(ShowData b) {
    string e = this.elementName;
    if (e == StringDecoder.DecryptString(-580130210)) {
        this.SetSource(b.GetStaticState(base.GetLevel()));
    } else if (e == StringDecoder.DecryptString(-580173439)) {
        this.SetSource(b.GetCue(base.GetLevel()));
    } else if (e == StringDecoder.DecryptString(-580150134) || e == StringDecoder.DecryptString(-580230752) || e == StringDecoder.DecryptString(-580173404)) {
        this.SetSource(b.GetCueList(base.GetLevel()));
    }
    // False means no project item matched the element name and level, and then neither the
    // defaults nor the links are applied.
    if (this.GetResolvedSource() == null) {
        return false;
    }
    this.ApplyDefaults();
    if (children != null) {
        foreach (FixtureReference link in children) {
            link.TryResolve();
        }
    }
    return true;
}
///<summary>
///Returns the keyframe for this cue.
///</summary>
public Keyframe GetPropertyBag() {
    return this.keyframe;
}
///<summary>
///Use when the ParsedNXFs of any object change and you want to update the lights on the network
///</summary>
public void Resync() {
    this.ApplyDefaults();
}
public void SetEnabled(bool b) {
    this.enabled = b;
    if (this.enabledChanged != null) {
        this.enabledChanged(this, new EventArgs());
    }
}
///<summary>
///Determines whether the cue is enabled or not.
///<para>This is to help the engine know what cues to ignore (ie
///not pull anything from as the fade comes from disabled cues)
///</para>
///</summary>
public bool IsEnabled() {
    return enabled;
}
///<summary>
///Starts playing the cue manually-tells the master program that it should start here
///<para>If the cue is the member of a cuelist, then
///a signal with the cuelist owner is send, indicating that the cue should
///be started manually. If the cue is an individual cue not owned by a cuelist,
///then a message is marshalled, and the master includes it in the next output,
///changing the pulsegen to the current bar</para>
///</summary>
public void Play() {
    if (this.tracker != null) {
        this.tracker.Advance();
    }
    else if (this.source is Cue) {
        ((Cue)this.source).StartAllSlots();
    }
}
///<summary>
///Starts the cue if its cuelist is stopped.
///</summary>
public void PlayIfStopped() {
    if (this.tracker != null) {
        if (this.tracker.GetPlayStatus() == PlayState.Stopped) {    
            this.tracker.Advance();
        }
    }
    else if (this.source is Cue) {
        ((Cue)this.source).StartAllSlots();
    }
}
///<summary>
///Quick triggers a cuelist on its quickbutton.
///</summary>
public void Stop() {
    if (this.tracker != null) {
        this.tracker.MarkRefresh();
    }
    else if (this.source is Cue) {
        ((Cue)this.source).ResetAllSlots();
    }
}
#region light referents
///<summary> 
///Changes the light referent for this cue, and makes sure that the indirect cuelist (if any) 
///is updated. 
///</summary> 
public void SetSource(Fixture2 b) {
    // The play state and pulse are kept from the old tracker so that they can be carried over to
    // the new one.
    PlayState c = PlayState.Stopped;
    PulseGen e = null;
    if (this.tracker != null) {
        c = this.tracker.GetPlayStatus();
        e = this.tracker.GetControlPulse();
    }
    // Handlers are unhooked before the source changes, because UnhookDataReady picks the tracker
    // or the source from the current fields.
    this.UnhookDataReady();
    this.source = b;
    if (this.source != null) {
        this.AttachTracker();
        this.HookDataReady();
        if (this.tracker != null) {
            this.tracker.SetControlPulse(e);
            // Playback is resumed only when there is no pulse to carry over and the old tracker
            // was not stopped.
            if (e == null && c != PlayState.Stopped) {
                this.tracker.Advance();
            }
        }
    }
    // This runs even when the source is null, and GetResolvedSource can then return null, which
    // makes the level read throw.
    this.RefreshFromSource();
    this.UpdateRow(CueBinding.RowFields.Name | CueBinding.RowFields.Timing | CueBinding.RowFields.Offset | CueBinding.RowFields.Order | CueBinding.RowFields.State);
}
///<summary>
///Returns the radio button's light object.  This object can be changed
///by samantha, or the parent cues who use a group instead of a light solo.
///</summary>
public Fixture2 GetResolvedSource() {
    // While the source reports data ready, it is looked up again by type and level and replaced,
    // which can set it to null and raise Missing; Refreshed is raised after every lookup.
    if (this.source != null && this.source.IsDataReady()) {
        Fixture2 li = AppController.ActiveProject().GetItemByTypeAndNumber(this.source.GetElementName(), this.source.GetLevel());
        this.source = li;
        if (li == null && this.missing != null) {
            this.missing(this, new EventArgs());
        }
        if (this.refreshed != null) {
            this.refreshed(this, new EventArgs());
        }
    }
    if (this.tracker == null) {
        return this.source;
    }
    // The tracker is returned in place of the source whenever one exists.
    return this.tracker;
}
///<summary>
///Returns the radio button's true light object.  This
///is functionally the same as GetResolvedSource, but without
///checking the underlying cue list, in case that's
///what the user wants.
///</summary>
public Fixture2 GetSourceWithoutResolve() {
    if (this.source != null && this.source.IsDataReady()) {
        Fixture2 li = AppController.ActiveProject().GetItemByTypeAndNumber(this.source.GetElementName(), this.source.GetLevel());
        this.source = li;
        if (li == null && this.missing != null) {
            this.missing(this, new EventArgs());
        }
        if (this.refreshed != null) {
            this.refreshed(this, new EventArgs());
        }
    }
    return this.source;
}
#endregion
#region pulsegen and data triggers
///<summary> 
///Manages dataready events, passes them up the chain (the chain!) 
///</summary> 
private void OnDataReady(object b, System.EventArgs c) {
    if (this.dataReady != null) {
        this.dataReady(this, new EventArgs());
    }
}
private void HookDataReady() {
    if (this.tracker == null) {
        this.source.DataReady += new EventHandler(this.OnDataReady);
    } else {
        this.tracker.DataReady += new EventHandler(this.OnDataReady);
    }
}
private void UnhookDataReady() {
    // This mirrors HookDataReady and removes the handler from the tracker when there is one and
    // from the source otherwise.
    if (this.tracker != null) {
        this.tracker.DataReady -= new EventHandler(this.OnDataReady);
    } else if (this.source != null) {
        this.source.DataReady -= new EventHandler(this.OnDataReady);
    }
}
#endregion 
#region Midi Value
///<summary>
///Sets this cue's MidiValue
///</summary>
public void SetOffset(long b) {
    offset = b;
    this.UpdateRow(CueBinding.RowFields.Offset);
}
///<summary>
///Gets this cue's MidiValue
///</summary>
public long GetOffset() {
    return offset;
}
public void SetOffsetLabel(string b) {
    offsetLabel = b;
    this.UpdateRow(CueBinding.RowFields.Offset);
}
public string GetOffsetLabel() {
    return this.offsetLabel;
}
public void SetOffsets(string b, long c) {
    this.offsetLabel = b;
    this.offset = c;
    this.UpdateRow(CueBinding.RowFields.Offset);
}
#endregion
///<summary>
///Returns the path of this light or lightgroup, or
///string.empty if it's a cue.
///</summary>
public string GetDisplayLabel() {
    if (!this.source.IsOff()) {
        return this.GetSourceName() + this.source.GetLevel().ToString();
    }
    return string.Empty;
}
#region LightRef Manipulation
///<summary>
///The columns of the cue's data row that UpdateRow writes; combined as flags.
///</summary>
[Flags]
public enum RowFields {
    Name = 1,
    Timing = 2,
    Offset = 4,
    Order = 8,
    State = 16,
}
///<summary>
///Updates the datarow with its data
///<remarks>
///It's used to update the datarow properties of the cue when the network changes
///anything, signalled by the registration with the ParsedNXFs' network updates
///property changes.
///</remarks>
///</summary>
private void UpdateRow(CueBinding.RowFields b) {
    this.UpdateRow(b, true);
}
/// <summary>
/// The flag c decides whether Updated is raised. Each column is written on its own, so one failing
/// column is logged and the rest are still written.
/// </summary>
private void UpdateRow(CueBinding.RowFields b, bool c) {
    if (!this.isSuspended) {
        if (this.row != null) {
            if ((b & CueBinding.RowFields.Name) != 0) {
                try {
                    this.row[StringDecoder.DecryptString(-580185371)] = this.GetDisplayLabel();
                } catch (Exception e) {
                    AppController.TryLog(this, StringDecoder.DecryptString(-580253935), e.Message);
                }
                try {
                    this.row[StringDecoder.DecryptString(-580185289)] = this.GetDisplayName2();
                } catch (Exception e) {
                    AppController.TryLog(this, StringDecoder.DecryptString(-580254011), e.Message);
                }
            }

            if ((b & CueBinding.RowFields.Timing) != 0) {
                try {
                    this.row[StringDecoder.DecryptString(-580178636)] = this.GetSecondLong();
                } catch (Exception e) {
                    AppController.TryLog(this, StringDecoder.DecryptString(-580253961), e.Message);
                }
                try {
                    this.row[StringDecoder.DecryptString(-580178789)] = this.GetFirstLong();
                } catch (Exception e) {
                    AppController.TryLog(this, StringDecoder.DecryptString(-580254042), e.Message);
                }
                try {
                    this.row[StringDecoder.DecryptString(-580178868)] = this.GetThirdLong();
                } catch (Exception e) {
                    AppController.TryLog(this, StringDecoder.DecryptString(-580254125), e.Message);
                }
            }

            if ((b & CueBinding.RowFields.Offset) != 0) {
                try {
                    this.row[StringDecoder.DecryptString(-580185396)] = this.GetOffsetLabel();
                } catch (Exception e) {
                    AppController.TryLog(this, StringDecoder.DecryptString(-580254205), e.Message);
                }

                try {
                    this.row[StringDecoder.DecryptString(-580185392)] = this.GetOffset();
                } catch (Exception e) {
                    AppController.TryLog(this, StringDecoder.DecryptString(-580254156), e.Message);
                }
            }
            if ((b & CueBinding.RowFields.Order) != 0) {
                try {
                    this.row[StringDecoder.DecryptString(-580178418)] = this.GetIndex();
                } catch (Exception e) {
                    AppController.TryLog(this, StringDecoder.DecryptString(-580254234), e.Message);
                }

                try {
                    this.row[StringDecoder.DecryptString(-580253766)] = this.GetPosition().ToString();
                } catch (Exception e) {
                    AppController.TryLog(this, StringDecoder.DecryptString(-580254313), e.Message);
                }
            }
            if ((b & CueBinding.RowFields.State) != 0) {
                try {
                    // Tables named with this element name get no enabled or active columns.
                    if (this.row.Table.TableName != StringDecoder.DecryptString(-580173404)) {
                        this.row[StringDecoder.DecryptString(-580178414)] = this.IsEnabled();
                    }
                } catch (Exception e) {
                    AppController.TryLog(this, StringDecoder.DecryptString(-580254400), e.Message);
                }

                try {
                    if (this.row.Table.TableName != StringDecoder.DecryptString(-580173404)) {
                        this.row[StringDecoder.DecryptString(-580178393)] = !this.source.IsOffState();
                    }
                } catch (Exception e) {
                    AppController.TryLog(this, StringDecoder.DecryptString(-580254352), e.Message);
                }
            }
            if (this.updated != null) {
                if (c) {
                    this.updated(this, new System.EventArgs());
                }
            }
        }
    }
}
///<summary>
///Returns the data row of this cue in the given table, creating and
///filling it if the cue has no row in that table yet.
///<remarks>
///Performance essential.
///</remarks>
///</summary>
public DataRow FindRow(DataTable b) {
    // A new row is made whenever the table differs from the current one; it is filled without
    // raising Updated, and it is not added to the table here.
    if (this.row == null || this.row.Table != b) {
        this.row = b.NewRow();
        this.UpdateRow(RowFields.Name | RowFields.Timing | RowFields.Offset | RowFields.Order | RowFields.State, false);
    }
    return this.row;
}
///<summary>
///Writes every column of the cue's data row again and raises Updated.
///</summary>
public void RefreshTable() {
    this.UpdateRow(RowFields.Name | RowFields.Timing | RowFields.Offset | RowFields.Order | RowFields.State);
}
///<summary>
///Called when this cue is no longer in the master cuelist and
///its cue data row should no longer be accessed.
///</summary>
public void ReleaseRow() {
    this.row = null;
}
///<summary>
///Returns the light reference for this light or lightgroup, or
///string.empty if it's a cue
///</summary>
public string GetSourceName() {
    return AttributeKeys.GetTypeName(this.source);
}
#endregion
///<summary>
///Returns the owning cue.
///</summary>
public Fixture2 GetParent() {
    return this.parent;
}
///<summary>
///Returns the index of the cue in its cuelist or cue
///<remarks>This function is called when the changecue button
///is pressed and we need to tell them the cue number as stored in its
///parent cue or parent cuelist's cue index
///</remarks>
///</summary>
public int GetIndex() {
    if (this.parent is Cue) {
        return ((Cue)this.parent).IndexOf(this);
    }
    else if (this.parent is CueList) {
        return ((CueList)this.parent).IndexOf(this);
    }
    return -1;
}
///<summary>
///Tell the master that we're changing our order in the indirect cuelist.
///<remarks>This event
///is to notify the master that the cuelist is not sorted.</remarks>
///</summary>
public void NotifyIndexChanged() {
    this.UpdateRow(CueBinding.RowFields.Order);
}
///<summary>
///Set links for this cue
///</summary>
public void SetChildren(FadeLevelList b) {
    this.children = b;
}
///<summary>
///Return links for this cue 
///</summary>
public FadeLevelList GetChildren() {
    return this.children;
}
///<summary>
///Changes the username of the cue as stored in the database to b.
///</summary>
public void SetCustomName(string b) {
    this.customName = b;
}
#region Value Reading

#region Name
///<summary>
///Tells the cuelist the name of the object this cue describes.
///(this is the light name if the lightgroup was a solo light,
///the cuelist name if it was a cuelist, or the cuename if its parent is
///another cue.
///</summary>
public string GetDisplayName2() {
    if (this.customName == string.Empty) {
        if (this.GetResolvedSource() != null) {
            return this.GetResolvedSource().GetDisplayName();
        }
        return StringDecoder.DecryptString(-580254419);
    }
    return this.customName;
}
#endregion
#endregion
private double forcedPosition;
public double GetPosition() {
    // Any positive forced position takes priority; zero or a negative value falls back to the
    // index.
    if (this.forcedPosition > 0) {
        return forcedPosition;
    }
    return this.GetIndex();
}
public void SetForcedPosition(double b) {
    this.forcedPosition = b;
}
}
internal sealed class CueEntry2 {
#region
public string Name;
public LayoutNodeReader target;
public ArrayList indices = new ArrayList();
public int index = -1;
public CueEntry2(string b, string c) {
    this.Name = b;
    int.TryParse(c, out index);
}
///<summary>
///This file contains functions for this cue which are only 
///used once, when the cue is parsed from xml.  This is for consistency
///between ll and sam.
///</summary>
public CueEntry2(XmlNode b, ArrayList c) {
    string[] f;
    foreach (XmlAttribute e in b.Attributes) {
        string m = e.Name.ToLower();
        if (m == StringDecoder.DecryptString(-580161849)) {
            this.Name = e.InnerText;
        } else if (m == StringDecoder.DecryptString(-580162003)) {
            // The first number in the list is the index; later values are kept only when they
            // parse to zero or more.
            f = e.InnerText.Split(new char[] { ',' });
            int.TryParse(f[0], out index);
            int i;
            for (i = 1; i < f.Length; i++) {
                int j = -1;
                int.TryParse(f[i], out j);
                if (j >= 0) {
                    this.indices.Add(j);
                }
            }
        } else if (m == StringDecoder.DecryptString(-580161991)) {
            // Attributes that are not recognised, and all child nodes, are passed on through the
            // caller's list as serialized text.
            c.Add(StringDecoder.DecryptString(-580162099));
        } else {
            c.Add(ProfileDocument.SerializeNode(e));
        }
    }
    foreach (XmlNode child in b) {
        c.Add(ProfileDocument.SerializeNode(child));
    }
}
#endregion
}
