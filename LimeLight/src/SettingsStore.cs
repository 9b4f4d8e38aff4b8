/*
 * Static name-to-value settings store whose records carry the scope that first defined them;
 * records are kept in a list sorted by name and found by binary search. XML loading, registry
 * loading and StoreSetting all go through InternalSet and then Notify, which raises the general
 * callback followed by the one for the record's scope. Typed getters read a value, insert the
 * default when the name is missing, and parse text into the requested type, storing the parsed
 * value back. Saving writes only one scope's records, as text, with enums written by name.
 */
using System;

public static class SettingsStore
{
    /// <summary>
    /// Synchronized on a static method locks on the type, so all the Add and Remove methods share
    /// one lock.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public static void AddSettingChanged(FilterCallback handler)
    {
        mValueChanged += handler;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public static void RemoveSettingChanged(FilterCallback handler)
    {
        mValueChanged -= handler;
    }
    /// <summary>
    /// Subscribes to changes of MemoryConfig records.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public static void AddSourceZeroChanged(FilterCallback handler)
    {
        mMemoryChanged += handler;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public static void RemoveSourceZeroChanged(FilterCallback handler)
    {
        mMemoryChanged -= handler;
    }
    /// <summary>
    /// Subscribes to changes of RegistryConfig records.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public static void AddSourceOneChanged(FilterCallback handler)
    {
        mRegistryChanged += handler;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public static void RemoveSourceOneChanged(FilterCallback handler)
    {
        mRegistryChanged -= handler;
    }
    /// <summary>
    /// Subscribes to changes of ShowConfig records.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public static void AddSourceTwoChanged(FilterCallback handler)
    {
        mSourceTwoChanged += handler;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public static void RemoveSourceTwoChanged(FilterCallback handler)
    {
        mSourceTwoChanged -= handler;
    }

    public static void LoadFromXml(System.Xml.XmlNode config, StoreScope profile)
    {
        // The root name must equal the string from StringDecoder; any other root throws before a
        // setting is read.
        if (config.Name != StringDecoder.DecryptString(-580156971)) throw new LightingException("Non-AmpedUp XML node");
        foreach (System.Xml.XmlNode node in config)
        {
            // Only children named exactly Config count; attribute names match in any case, and an
            // entry missing either attribute is skipped.
            if (node.Name == "Config")
            {
                string name = string.Empty;
                string sValue = string.Empty;
                bool foundName = false;
                bool foundValue = false;
                foreach (System.Xml.XmlAttribute attr in node.Attributes)
                {
                    if (attr.Name.ToLower() == "name")
                    {
                        name = attr.InnerText;
                        foundName = true;
                    }
                    else if (attr.Name.ToLower() == "value")
                    {
                        sValue = attr.InnerText;
                        foundValue = true;
                    }
                }
                if (foundName)
                {
                    if (foundValue)
                    {
                        StoreSetting(name, sValue, profile, AccessLevel.Load);
                    }
                }
            }
        }
    }
    public static void LoadFromRegistry(StoreScope profile)
    {
        Microsoft.Win32.RegistryKey lookup = AppController.GetSettingsKey();
        // Every value under the settings key is stored as the registry returns it, without
        // conversion.
        string[] name = lookup.GetValueNames();
        object value;

        for (int i = 0; i < name.Length; i++)
        {
            value = lookup.GetValue(name[i]);
            StoreSetting(name[i], value, profile, AccessLevel.Load);
        }
    }
    public static void SaveToXml(System.Xml.XmlTextWriter writer, StoreScope profile)
    {
        // Writes the same root element that LoadFromXml checks, so the output can be read back.
        writer.WriteStartElement(StringDecoder.DecryptString(-580156971));

        foreach (NamedValue v in mRecords)
        {
            if (v.Kind == profile)
            {
                if (v.Value != null)
                {
                    writer.WriteStartElement("Config");
                    writer.WriteAttributeString("name", v.Name);
                    writer.WriteAttributeString("value", ToString(v.Value));
                    writer.WriteEndElement();
                }
            }
        }

        writer.WriteEndElement();
    }
    public static void SaveToRegistry(StoreScope profile)
    {
        Microsoft.Win32.RegistryKey settingsKey = AppController.GetSettingsKey();

        foreach (NamedValue v in mRecords)
        {
            if (v.Kind == profile)
            {
                if (v.Value != null)
                {
                    // Values go to the registry as strings, so on reload they come back as text
                    // for the typed getters to parse.
                    settingsKey.SetValue(v.Name, ToString(v.Value));
                }
            }
        }
    }
    public static void StoreSetting(string valueName, object valueData, StoreScope profile, AccessLevel action)
    {
        // A record owned by another scope comes back unchanged and is still notified.
        NamedValue record = InternalSet(valueName, valueData, profile);
        Notify(record, action);
    }
    private static NamedValue InternalSet(string name, object value, StoreScope profile)
    {
        if (value == null) throw new LightingException("Cannot set empty value");
        NamedValue record;

        // On a miss, BinarySearch returns the complement of the insert point; e.g. -3 becomes
        // index 2, which keeps the list sorted.
        int i = mRecords.BinarySearch(name);
        if (i < 0)
        {
            record = new NamedValue(name, value, profile);
            mRecords.Insert(~i, record);
        }
        else
        {
            record = (NamedValue)mRecords[i];
            if (record.Kind == profile)  // If another profile owns this value, don't overwrite it.
            {
                record.Name = name;
                record.Value = value;
            }
            else
            {
                AppController.LogMessage(LimeLight.LogDetail.Fine, "Program", "A saved preference for " + record.Name + " was defined by this machine's profile. This overrode any settings from the show file.");
            }
        }

        return record;
    }
    public static object GetSetting(string name)
    {
        StoreScope owner = StoreScope.MemoryConfig;
        // No default is passed, so a missing name gives null and nothing is added.
        return TryGetSetting(name, null, ref owner);
    }
    public static object TryGetSetting(string name, object defaultValue, ref StoreScope owner)
    {
        int i = mRecords.BinarySearch(name);

        if (i >= 0)
        {
            // On a hit, the caller's owner is replaced by the record's scope.
            owner = ((NamedValue)mRecords[i]).Kind;
            return ((NamedValue)mRecords[i]).Value;
        }
        else if (defaultValue != null)
        {
            // A miss with a default stores it under the caller's scope, without notifications.
            InternalSet(name, defaultValue, owner);
            return defaultValue;
        }
        else return null;
    }
    public static string GetString(string name, string defaultValue, StoreScope owner)
    {
        object result = TryGetSetting(name, defaultValue, ref owner);
        return ToString(result);
    }
    public static int GetInt(string name, object defaultValue, StoreScope owner)
    {
        object result = TryGetSetting(name, defaultValue, ref owner);
        if (result is int) return (int)result;
        // Other types, such as text from XML or the registry, are parsed and stored back as int;
        // e.g. "42" becomes 42. The owner now holds the record's scope, so the write-back is
        // accepted. A missing name with no default throws here.
        int i = int.Parse(result.ToString());
        InternalSet(name, i, owner);
        return i;
    }
    public static long GetLong(string name, object defaultValue, StoreScope owner)
    {
        object result = TryGetSetting(name, defaultValue, ref owner);
        // An int is widened directly; any other type, a long included, is parsed from its text and
        // stored back.
        if (result is int) return (int)result;
        long i = long.Parse(result.ToString());
        InternalSet(name, i, owner);
        return i;
    }
    public static float GetFloat(string name, object defaultValue, StoreScope owner) 
    {
        object result = TryGetSetting(name, defaultValue, ref owner);
        if (result is float) return (float)result;
        float f = float.Parse(result.ToString());
        InternalSet(name, f, owner);
        return f;
    }
    public static double GetDouble(string name, object defaultValue, StoreScope owner) 
    {
        object result = TryGetSetting(name, defaultValue, ref owner);
        if (result is double) return (double)result;
        double f = double.Parse(result.ToString());
        InternalSet(name, f, owner);
        return f;
    }
    public static bool GetBool(string name, object defaultValue, StoreScope owner)
    {
        object result = TryGetSetting(name, defaultValue, ref owner);
        if (result is bool) return (bool)result;
        bool b = bool.Parse(result.ToString());
        InternalSet(name, b, owner);
        return b;
    }
    public static object GetEnum(string name, Type enumType, object defaultValue, StoreScope owner)
    {
        object result = TryGetSetting(name, defaultValue, ref owner);
        // Null only when the name is missing and no default was given.
        if (result == null) return null;
        if (result.GetType() == enumType) return result;

        object converted = defaultValue;

        try
        {
            // The stored text is parsed as an enum name or number; on failure the default is kept,
            // and if that default is null, InternalSet throws.
            converted = Enum.Parse(enumType, result.ToString());
        }
        catch
        {
            //if type parsing fails, resort to default value
        }
        InternalSet(name, converted, owner);
        return converted;
    }
    private static string ToString(object o)
    {
        // Enums are written by name so that Enum.Parse in GetEnum can read them back.
        if (o is Enum) return Enum.GetName(o.GetType(), o);    // return enum as text
        if (o == null) return string.Empty;
        return o.ToString();
    }
    private static void Notify(NamedValue value, AccessLevel action)
    {
        // The general callback fires for every record; a scope callback fires only for the three
        // scopes listed below.
        if (mValueChanged != null)
            mValueChanged(new FilterEventArgs(value.Name, action));

        switch (value.Kind)
        {
            case StoreScope.MemoryConfig:
                if (mMemoryChanged != null) mMemoryChanged(new FilterEventArgs(value.Name, action));
                break;
            case StoreScope.RegistryConfig:
                if (mRegistryChanged != null) mRegistryChanged(new FilterEventArgs(value.Name, action));
                break;
            case StoreScope.ShowConfig:
                if (mSourceTwoChanged != null) mSourceTwoChanged(new FilterEventArgs(value.Name, action));
                break;
        }
    }

    private static FilterCallback mValueChanged;
    private static FilterCallback mMemoryChanged;
    private static FilterCallback mRegistryChanged;
    private static FilterCallback mSourceTwoChanged;
    /// <summary>
    /// Records are sorted by name, and each insert in InternalSet keeps that order.
    /// </summary>
    private static System.Collections.ArrayList mRecords = new System.Collections.ArrayList();
}
