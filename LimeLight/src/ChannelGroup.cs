/*
 * Holds a channel id, a name, an optional member list and a key, and is ordered by channel id. It
 * can list which of the active project's channel attributes carry a level on this channel.
 */
using System;
using System.Collections;

public sealed class ChannelGroup : IComparable
{
    public int channelId;
    public string channelName;
    public long groupKey;
    public ArrayList members;

    /// <summary>
    /// Members default to null and the key to -1 when only an id and a name are given.
    /// </summary>
    public ChannelGroup(int id, string name) : this(id, name, null, -1L)
    {
    }

    public ChannelGroup(int id, string name, ArrayList groupMembers, long key)
    {
        channelId = id;
        channelName = name;
        members = groupMembers;
        groupKey = key;
    }

    /// <summary>
    /// Returns the indices of the attributes that have a level on this channel.
    /// </summary>
    public ArrayList FindMatchingFixtures()
    {
        ArrayList result = new ArrayList();
        for (int i = 0; i < AppController.ActiveProject().GetChannelAttributeCount(); i++)
        {
            // A negative level counts as no level, so only indices whose level is zero or above
            // are collected.
            if (AppController.ActiveProject().GetLevel(i, channelId) >= 0f)
            {
                result.Add(i);
            }
        }
        return result;
    }

    public override string ToString()
    {
        return channelId.ToString() + StringDecoder.DecryptString(-580159515) + channelName;
    }

    public int CompareTo(object obj)
    {
        if (obj is ChannelGroup)
        {
            // Ordering is the id difference, so ids 7 and 3 give 4. A boxed int is compared as a
            // channel id, and any other type throws.
            return channelId - ((ChannelGroup)obj).channelId;
        }
        if (obj is int)
        {
            return channelId - (int)obj;
        }
        throw new LightingException(StringDecoder.DecryptString(-580248894));
    }
}
