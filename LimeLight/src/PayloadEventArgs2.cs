/*
 * Event data that holds one ChannelMessageValue, set at construction and returned by GetPayload.
 */
using System;

public sealed class PayloadEventArgs2 : EventArgs
{
    private ChannelMessageValue payload;

    public PayloadEventArgs2(ChannelMessageValue payload)
    {
        this.payload = payload;
    }

    public ChannelMessageValue GetPayload()
    {
        return this.payload;
    }
}
