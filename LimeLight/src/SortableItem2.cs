/*
 * List item ordered by its clip when one is set, otherwise by textValue. ToString shows the clip
 * or defaultText.
 */
using System;

public sealed class SortableItem2 : IComparable
{
    public string textValue;
    public ClipInfo clip;
    public string defaultText = StringDecoder.DecryptString(-580249765);

    public SortableItem2()
    {
    }

    public override string ToString()
    {
        if (clip != null)
        {
            return clip.ToString();
        }
        return defaultText;
    }

    int IComparable.CompareTo(object other)
    {
        if (clip == null)
        {
            if (textValue != null)
            {
                // The cast throws InvalidCastException if other is not a SortableItem2.
                return textValue.CompareTo(((SortableItem2)other).textValue);
            }
            // An item with neither clip nor text cannot be ordered.
            throw new LightingException(StringDecoder.DecryptString(-580249749));
        }
        return clip.CompareTo(other);
    }
}
