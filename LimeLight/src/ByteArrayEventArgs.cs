/*
 * Event data carrying a byte array, which GetBytes hands back as a non-generic ICollection.
 */
using System;

public sealed class ByteArrayEventArgs : EventArgs
{
    private byte[] mBytes;

    public ByteArrayEventArgs(byte[] bytes)
    {
        mBytes = bytes;
    }

    public System.Collections.ICollection GetBytes()
    {
        return mBytes;
    }
}
