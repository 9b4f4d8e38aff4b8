/*
 * A named value with a StoreScope kind. CompareTo accepts another NamedValue or a plain string, so
 * an entry can be compared directly against a name.
 */
using System;

public sealed class NamedValue : IComparable
{
    public string Name;
    public object Value;
    public StoreScope Kind;

    public NamedValue(string name,  object value, StoreScope kind)
    {
        this.Name = name;
        this.Value = value;
        this.Kind = kind;
    }

    public int CompareTo(object obj)
    {
        // Uses string.CompareTo, which is culture-sensitive rather than ordinal.
        if (obj is NamedValue)
            return this.Name.CompareTo (( obj as NamedValue).Name);
        if (obj is string)
            return this.Name.CompareTo ( obj as string);
        throw new LightingException ( StringDecoder.DecryptString(-580196529));
    }
}
