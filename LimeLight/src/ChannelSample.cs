/// <summary>
/// Value record pairing a channel number with a value and an enabled flag; Empty gives zero, zero,
/// disabled.
/// </summary>
internal struct ChannelSample
{
    public int Channel;
    public int Value;
    public bool Enabled;

    public ChannelSample(int channel, int value, bool enabled)
    {
        Channel = channel;
        Value = value;
        Enabled = enabled;
    }

    public static ChannelSample Empty()
    {
        return new ChannelSample(0, 0, false);
    }
}
