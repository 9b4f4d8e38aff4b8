using System;
using System.Xml;

///<summary> 
///Describes available cues in Samantha. Available cues 
///are determined by the type indicated in the Samantha 
///list. This type is passed to the parameters DLL, and 
///the DLL looks up what cues are ok for those types, 
///and passes back a list of those cues. 
///</summary> 
public sealed class NameValuePair : IComparable {
	///<summary> 
///The name of the cue (which is what's shown to the user) 
///</summary> 
public string Name = string.Empty;
	///<summary> 
///The name of the class 
///<remarks>Bad name -- DLL name+filename forming a unique identifier 
///to LL, which allows for runtime binding of individual cues. 
///Although within LL these are called the "filename;dllname", this can be seen 
///by the user when SAML is run. This happens since the Class attr. is the 
///only attribute fed back to SAM. (SAM looks up the classname, matches it to 
///the right name in he SAML describing which dll the cue list is in, and 
///sends a message describing the file hosting the class, and the classname, to LL.) 
///</remarks> 
///</summary> 
public string Value = string.Empty;
public NameValuePair() {
    
}
public NameValuePair(string b, string c) {
    Name = b;
    Value = c;
}
///<summary> 
///Constructor building this object from an XmlNode describing it 
///</summary> 
public NameValuePair(XmlNode b) {
    ReadXml(b);
}
	/// <summary> 
/// Builds this object from an Xmlnode. 
/// </summary> 
public void ReadXml(XmlNode b) {
    // Attribute names are matched case-insensitively; attributes that are not recognised are
    // skipped.
    foreach (XmlAttribute c in b.Attributes) {
        string f = c.Name.ToLower();
        if (f == StringDecoder.DecryptString(-580161849)) {
            Name = c.InnerText;
        } else if (f == StringDecoder.DecryptString(-580163286)) {
            Value = c.InnerText;
        }
    }
}
	///<summary> 
///Create an xml string representation of this availcueref 
///</summary> 
///<param name="b">The xml stream describing all available cue 
///references to samantha</param> 
public void WriteXml(XmlTextWriter b) {
    b.WriteStartElement(StringDecoder.DecryptString(-580167225));
    b.WriteAttributeString(StringDecoder.DecryptString(-580185371), Name);
    b.WriteAttributeString(StringDecoder.DecryptString(-580167220), Value);
    b.WriteEndElement();
} 
public int CompareTo(object b) {
    string c = b as string;
    if (c == null) {
        NameValuePair e = b as NameValuePair;
        if (e == null) {
            throw new LightingException(StringDecoder.DecryptString(-580240890));
        }
        c = e.Name;
    }
    return Name.CompareTo((object)c);
}
/// <summary>
/// Equals compares by Name while GetHashCode is left as the default, so equal pairs can hash
/// differently in a hashed collection.
/// </summary>
public override bool Equals(object b) {
    string c = b as string;
    if (c == null) {
        NameValuePair e = b as NameValuePair;
        if (e == null) {
            throw new LightingException(StringDecoder.DecryptString(-580240890));
        }
        c = e.Name;
    }
    return Name.Equals((object)c);
}
public override string ToString() {
    return this.Value + StringDecoder.DecryptString(-580159724) + this.Name + StringDecoder.DecryptString(-580167771);
}
} 
