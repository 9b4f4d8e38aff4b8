/*
 * Supplies a value by reading an attribute channel of the parent's target. The constructor
 * resolves the channel once from a name string, and GetValue then returns that channel's current
 * value.
 */
using System;

internal sealed class SmoothMapper : IValueProvider
{
    private string name;
    private Channel channel;

    public SmoothMapper(string s, Channel parent)
    {
        if(s == null)
        {
            throw new LightingException(StringDecoder.DecryptString(-580246971));
        }
        name = s;
        // A name without the required prefix is rejected. Only the first character is dropped.
        if(name.StartsWith(StringDecoder.DecryptString(-580179506)))
        {
            name = name.Substring(1);
        }
        else
        {
            throw new LightingException(StringDecoder.DecryptString(-580246937));
        }
        // The path is the text before the first occurrence of the separator. If the separator is
        // missing, IndexOf returns -1 and Substring throws ArgumentOutOfRangeException.
        string path = (name.Substring(0,name.IndexOf(StringDecoder.DecryptString(-580162011))));
        channel = parent.GetTarget().GetAttrib(path);
        if(channel==null)
        {
            // A path that the target cannot resolve is rejected here, so GetValue always has a
            // channel to read.
            throw new LightingException(StringDecoder.DecryptString(-580247074));
        }
    }

    public double GetValue()
    {
        return channel.GetValue();
    }
}
