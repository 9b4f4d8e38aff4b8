/*
 * Event data pairing a Channel2 with its new level as a double.
 */
using System;

public sealed class LevelChangedEventArgs3 : EventArgs
{
    public Channel2 Channel;
    public double Level;

    public LevelChangedEventArgs3(Channel2 _channel, double _level)
    {
        this.Channel = _channel;
        this.Level = _level;
    }
}
