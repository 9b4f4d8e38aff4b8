/// <summary>
/// Packs a non-channel message into one int: the PrimaryKind in the low byte and up to two data
/// values above it. It reports itself as SystemCommon.
/// </summary>
[System.ComponentModel.ImmutableObject(true)]
public sealed class ControlMessage : ChannelValueBase {
    public ControlMessage(PrimaryKind b)
    {
        // The whole enum value is stored, and GetCommand reads back only its low byte.
        packed = (int) b;
    }

    public ControlMessage(PrimaryKind b, int c)
    {
        packed = (int) b;
        packed = ChannelValueBase.SetHighByte(packed, c);
    }

    public ControlMessage(PrimaryKind b, int c, int e)
    {
        packed = (int) b;
        packed = ChannelValueBase.SetHighByte(packed, c);
        packed = SetThirdByte(packed, e);
    }

    internal ControlMessage(int b)
    {
        packed = b;
    }

    public override int GetHashCode()
    {
        return packed;
    }

    public override bool Equals(object b)
    {
        if (false == b is ControlMessage)
        {
            return false;
        }
        var c = (ControlMessage) b;
        // Equality compares the decoded command and both data values, while the hash is the packed
        // int.
        return this.GetCommand() == c.GetCommand() && GetData1() == c.GetData1() && GetData2() == c.GetData2();
    }

    public PrimaryKind GetCommand()
    {
        return (PrimaryKind) ChannelValueBase.GetLowByte(packed);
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
        return MessageKind.SystemCommon;
    }
}
