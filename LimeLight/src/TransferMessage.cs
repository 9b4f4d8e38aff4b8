using System;
using System.Collections;

[System.Reflection.DefaultMember("Item")]
public sealed class TransferMessage : IDataBlock, System.Collections.IEnumerable
{
    private byte[] data;

    /// <summary>
    /// Creates a message from a complete system exclusive byte array.
    /// </summary>
    public TransferMessage(byte[] data)
    {
        // An empty array is rejected, and so is any first byte other than F0 or F7.
        if(data.Length < 1)
            throw new ArgumentException(StringDecoder.DecryptString(-580203632), StringDecoder.DecryptString(-580206064));
        if(data[0] != 0xF0 && data[0] != 0xF7)
            throw new ArgumentException(StringDecoder.DecryptString(-580203706), StringDecoder.DecryptString(-580206064));

        // The bytes are copied, so later changes to the caller's array do not alter the message.
        this.data = new byte[data.Length];
        data.CopyTo(this.data, 0);
    }

    /// <summary>
    /// Returns a copy of this message's byte stream.
    /// </summary>
    /// <returns>
    /// Copy of this message's byte stream.
    /// </returns>
    public byte[] GetBytes()
    {
        byte[] b = new byte[data.Length];
        data.CopyTo(b, 0);

        return b;
    }

    /// <summary>
    /// Copies the message's byte stream to the given array.
    /// </summary>
    /// <param name="array">
    /// The array to copy the byte stream to.
    /// </param>
    /// <param name="index">
    /// The index at which to copy the first byte of the byte stream.
    /// </param>
    public void CopyTo(byte[] array, int index)
    {
        data.CopyTo(array, index);
    }

    public override bool Equals(object o)
    {
        // Equality compares contents byte by byte. A length mismatch stops the loop before any
        // byte is read.
        if(!(o is TransferMessage))
            return false;

        TransferMessage m = (TransferMessage)o;

        bool tf = true;

        if(Length() != m.Length())
            tf = false;
        for(int i = 0; (i < Length()) && (tf != false); ++i)
        {
            if(GetByte(i) != m.GetByte(i))
                tf = false;
        }

        return tf;
    }

    public override int GetHashCode()
    {
        int h = data.Length;
        foreach(byte b in data)
            h = unchecked(h * 31 + b);
        return h;
    }

    public byte GetByte(int index)
    {
        // Valid indexes are 0 to Length() - 1.
        if(index<0 || index>=Length())
            throw new ArgumentOutOfRangeException(StringDecoder.DecryptString(-580206292), (object)index, StringDecoder.DecryptString(-580203686));

        return data[index];
    }

    public int Length()
    {
        return data.Length;
    }

    public StatusByteKind GetStatusByte()
    {
        return (StatusByteKind)data[0];
    }

    /// <summary>
    /// Status byte of the message.
    /// </summary>
    public int GetCount()
    {
        return data[0];
    }
    
    /// <summary>
    /// Always SystemExclusive, even when the first byte is F7.
    /// </summary>
    public MessageKind GetHeader()
    {
        return MessageKind.SystemExclusive;
    }
    
    public IEnumerator GetEnumerator()
    {
        // Enumerates the internal bytes directly, each one boxed.
        return data.GetEnumerator();
    }
    
}
