/// <summary>
/// Packs a MIDI channel message into one int: the command in bits 4 to 7, the channel in bits 0 to
/// 3, and the data values above them through the base class's byte setters. Equality and hash both
/// use the packed int, so equal messages hash alike.
/// </summary>
[System.ComponentModel.ImmutableObject(true)]
public sealed class ChannelMessageValue : ChannelValueBase {
    public ChannelMessageValue(Sanford.Multimedia.Midi.ChannelCommand b, int c, int e)
    {
        packed = 0;
        packed = WithCommand(packed, b);
        packed = WithChannel(packed, c);
        packed = SetHighByte(packed, e);
    }

    public ChannelMessageValue(Sanford.Multimedia.Midi.ChannelCommand b, int c, int e, int f)
    {
        packed = 0;
        packed = WithCommand(packed, b);
        packed = WithChannel(packed, c);
        packed = SetHighByte(packed, e);
        packed = SetThirdByte(packed, f);
    }

    internal ChannelMessageValue(int b)
    {
        packed = b;
    }

    public override int GetHashCode()
    {
        return packed;
    }

    public override bool Equals(object b)
    {
        if (!(b is ChannelMessageValue))
        {
            return false;
        }
        var c = (ChannelMessageValue) b;
        return packed == c.packed;
    }

    internal static int GetChannelCommandLength(Sanford.Multimedia.Midi.ChannelCommand b)
    {
        int c;

        // In MIDI, program change and channel pressure carry one data byte; every other channel
        // command carries two.
        if (b == Sanford.Multimedia.Midi.ChannelCommand.ChannelPressure || b == Sanford.Multimedia.Midi.ChannelCommand.ProgramChange)
        {
            c = 1;
        }
        else
        {
            c = 2;
        }
        return c;
    }

    internal static Sanford.Multimedia.Midi.ChannelCommand CommandFromData(int b)
    {
        // Keeps bits 4 to 7 of the low byte, the status nibble: 0x93 gives 0x90, NoteOn.
        return (Sanford.Multimedia.Midi.ChannelCommand) (b & 255 & 240);
    }

    internal static int ClearChannel(int b)
    {
        return b & 255 & ~240;
    }

    internal static int WithChannel(int b, int c)
    {
        // MIDI has 16 channels, numbered 0 to 15 here; any other value is rejected before packing.
        if (c < 0 || c > 15)
        {
            throw new System.ArgumentOutOfRangeException("Channel", c, "Channel must be in the range from 0 to 15.");
        }
        // Clears the low nibble and ORs in the channel: 0x90 with channel 3 becomes 0x93.
        return b & ~15 | c;
    }

    internal static int WithCommand(int b, Sanford.Multimedia.Midi.ChannelCommand c)
    {
        // Replaces bits 4 to 7 with the command value, whose low nibble is zero for channel
        // commands, so the channel bits stay as they were.
        return b & ~240 | (int) c;
    }

    public Sanford.Multimedia.Midi.ChannelCommand GetChannelCommand()
    {
        return CommandFromData(packed);
    }

    public int GetData()
    {
        return ClearChannel(packed);
    }

    public int GetData1()
    {
        return ChannelValueBase.GetHighByte(packed);
    }

    public int GetData2()
    {
        return GetHighWord(packed);
    }

    public override MessageKind GetHeader()
    {
        return MessageKind.Channel;
    }
}
