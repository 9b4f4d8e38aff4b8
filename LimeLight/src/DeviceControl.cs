/*
 * A mappable control that belongs to a ControlGroup, lists the message types it answers to, and
 * clamps incoming values against a stored minimum and maximum before dispatching them by control
 * index. The limits are kept as floats for XML, and Max and Min are byte views of them on a 0 to
 * 127 scale. Setting ParentDevice records the group's name, minus any leading bracketed tag, as
 * the first alias.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

public class DeviceControl
{
    public DeviceControl() { ParentAlias = new List<String>(1); Controls = new List<String>(); Max = 127; Min = 0; }
    /// <summary>
    /// Chaining to this() creates ParentAlias before the ParentDevice setter inserts into it.
    /// Controls is then replaced by an empty list with capacity c.
    /// </summary>
    public DeviceControl(ControlGroup pd, String n, int c):this()
    {
        ParentDevice = pd; 
        Name = n;
        Controls = new List<string>(c);
    }
          
    /// <summary>
    /// Stored as a fraction of 127; this is the field that Max reads and writes. The default
    /// constructor sets it to 1.0.
    /// </summary>
    public float fMax;
    public float fMin;

    [XmlIgnore]
    public byte Max {
        get
        {
            // Example: fMax 0.5 gives 63.5, which Math.Round rounds to the even value 64.
            return (byte)Math.Round(fMax*127);
        }
        set
        {
            fMax = value / 127.0f;
        }
    }
    [XmlIgnore]
    public byte Min { 
        get
        {
            return (byte)Math.Round(fMin * 127);
        }
        set{
            if (value > 0)
            {
                fMin = value / 127.0f;
            }
            else
            {
                fMin = 0;
            }
        }
    }
    [XmlIgnore]
    protected int NControls;

    private ControlGroup parentDevice;
    
    public String    Name;
    
    public List<String>  Controls;
    public List<String> ParentAlias;

    [XmlIgnore]
    public ControlGroup ParentDevice
    {
        get { return parentDevice; }
        set
        {
            parentDevice = value;
            String parentName = parentDevice.Name;
            // Matches a leading "[...]" followed by whitespace. For example, "[Rack 2] Dimmer"
            // becomes "Dimmer".
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"^\[[^\]]*\]\s*");
            // Names of zero or one character are kept as they are.
            if (parentName.Length > 1)
            {
                System.Text.RegularExpressions.Match m = r.Match(parentName);
                if (m.Success)
                {
                    parentName = parentName.Substring(m.Index + m.Length);
                }

            }
            // The alias list stays free of duplicates, and a new parent name goes to the front.
            // The value must be non-null because its Name is read.
            if (!ParentAlias.Contains(parentName))
            {
                ParentAlias.Insert(0, parentName);
            }
        }
    }
    
    public virtual void ProcessMessage(String messageType, float Value)
    {
        // Every index whose entry matches receives the value, so a message type listed twice is
        // dispatched twice.
        for (int i = 0; i < Controls.Count; i++)
        {
            if (Controls[i] == messageType)
            {
                // Values above fMax become 127 and values below fMin become 0. The clamped value
                // carries over to later matching indices.
                if (Value > fMax) Value = 127f;
                else if (Value < fMin) Value = 0f;
                ProcessMessage(i, Value); 
            }
        }
    }

    public virtual void ProcessMessage(int Control, float Value) { }

    public override string ToString()
    {
        // ParentDevice must be set, because its Name is read.
        return this.ParentDevice.Name + " : " + this.Name;
    }

    //Update mapping count 
    public void UpdateControlCount()
    {
        // Caches the count; later changes to Controls are not reflected until this is called
        // again.
        NControls = Controls.Count;
    }
}
