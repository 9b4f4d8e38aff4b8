/*
 * Converts between a key-signature message and a Key value. ParseMessage reads the message's two
 * data bytes into the key field, and SetKey replaces the key directly. Refresh builds a new
 * two-byte key-signature message from the current key, which GetMessage then returns. The first
 * byte is a signed count of accidentals, negative for flats and positive for sharps. The second
 * byte selects major when it is 0 and minor otherwise; Refresh writes 1 for minor. Call Refresh
 * after changing the key, or GetMessage will not reflect the change.
 */
using Sanford.Multimedia;
using System;

public sealed class KeyCommand : IRefreshable
{
    /// <summary>
    /// Only Refresh assigns this field, so it stays null until Refresh is first called; parsing a
    /// message does not store that message here.
    /// </summary>
    private ByteMessage message;
    /// <summary>
    /// The default key is kept when the parameterless constructor is used, or when a parsed
    /// accidental count falls outside -7 to 7.
    /// </summary>
    private Key key = Key.CMajor;

    public KeyCommand()
    {
    }

    /// <summary>
    /// Sets the key through ParseMessage, so it throws on the same inputs.
    /// </summary>
    public KeyCommand(ByteMessage message)
    {
        this.ParseMessage(message);
    }

    /// <summary>
    /// Checks the message kind, then picks the key from a table chosen by mode and accidental
    /// count; every case returns, so at most one assignment happens.
    /// </summary>
    public void ParseMessage(ByteMessage message)
    {
        if (message == null)
        {
            throw new ArgumentNullException(StringDecoder.DecryptString(-580206148));
        }
        // Any block kind other than a key signature is rejected before its bytes are read.
        if (message.Type() != BlockKind.KeySignature)
        {
            throw new ArgumentException(StringDecoder.DecryptString(-580206258), StringDecoder.DecryptString(-580206239));
        }
        // Casting to sbyte turns the stored byte into a signed count; for example, 0xFD becomes
        // -3, which means three flats.
        sbyte accidentals = (sbyte) message.GetByte(0);
        // Zero in the second byte means major; any nonzero value falls through to the minor table
        // below.
        if (message.GetByte(1) == 0)
        {
            switch (accidentals)
            {
                case -7:
                    this.key = Key.CFlatMajor;
                    return;

                case -6:
                    this.key = Key.GFlatMajor;
                    return;

                case -5:
                    this.key = Key.DFlatMajor;
                    return;

                case -4:
                    this.key = Key.AFlatMajor;
                    return;

                case -3:
                    this.key = Key.EFlatMajor;
                    return;

                case -2:
                    this.key = Key.BFlatMajor;
                    return;

                case -1:
                    this.key = Key.FMajor;
                    return;

                case 0:
                    this.key = Key.CMajor;
                    return;

                case 1:
                    this.key = Key.GMajor;
                    return;

                case 2:
                    this.key = Key.DMajor;
                    return;

                case 3:
                    this.key = Key.AMajor;
                    return;

                case 4:
                    this.key = Key.EMajor;
                    return;

                case 5:
                    this.key = Key.BMajor;
                    return;

                case 6:
                    this.key = Key.FSharpMajor;
                    return;

                case 7:
                    this.key = Key.CSharpMajor;
                    return;
            }
            // A count outside -7 to 7 leaves the previous key in place and raises no error.
            return;
        }
        // Each minor key shares its accidental count with its relative major; for example, -3
        // gives C minor here and E-flat major in the table above.
        switch (accidentals)
        {
            case -7:
                this.key = Key.AFlatMinor;
                return;

            case -6:
                this.key = Key.EFlatMinor;
                return;

            case -5:
                this.key = Key.BFlatMinor;
                return;

            case -4:
                this.key = Key.FMinor;
                return;

            case -3:
                this.key = Key.CMinor;
                return;

            case -2:
                this.key = Key.GMinor;
                return;

            case -1:
                this.key = Key.DMinor;
                return;

            case 0:
                this.key = Key.AMinor;
                return;

            case 1:
                this.key = Key.EMinor;
                return;

            case 2:
                this.key = Key.BMinor;
                return;

            case 3:
                this.key = Key.FSharpMinor;
                return;

            case 4:
                this.key = Key.CSharpMinor;
                return;

            case 5:
                this.key = Key.GSharpMinor;
                return;

            case 6:
                this.key = Key.DSharpMinor;
                return;

            case 7:
                this.key = Key.ASharpMinor;
                return;
        }
    }

    public Key GetKey()
    {
        return this.key;
    }

    /// <summary>
    /// Changes only the key; the stored message is not rebuilt until Refresh is called.
    /// </summary>
    public void SetKey(Key key)
    {
        this.key = key;
    }

    public ByteMessage GetMessage()
    {
        return this.message;
    }

    /// <summary>
    /// Encodes the current key in the same two-byte form that ParseMessage reads, so parsing the
    /// result gives back the same key.
    /// </summary>
    public void Refresh()
    {
        // Both bytes start at zero, so a Key value that matches no case below is written as C
        // major.
        byte[] buffer = new byte[2];
        switch (this.GetKey())
        {
            case Key.CFlatMajor:
                // 0xF9 reads back as -7 when cast to a signed byte; the flat keys run upward from
                // here to 0xFF, which reads as -1.
                buffer[0] = 0xf9;
                buffer[1] = 0;
                break;

            case Key.GFlatMajor:
                buffer[0] = 250;
                buffer[1] = 0;
                break;

            case Key.DFlatMajor:
                buffer[0] = 0xfb;
                buffer[1] = 0;
                break;

            case Key.AFlatMajor:
                buffer[0] = 0xfc;
                buffer[1] = 0;
                break;

            case Key.EFlatMajor:
                buffer[0] = 0xfd;
                buffer[1] = 0;
                break;

            case Key.BFlatMajor:
                buffer[0] = 0xfe;
                buffer[1] = 0;
                break;

            case Key.FMajor:
                buffer[0] = 0xff;
                buffer[1] = 0;
                break;

            case Key.CMajor:
                buffer[0] = 0;
                buffer[1] = 0;
                break;

            case Key.GMajor:
                buffer[0] = 1;
                buffer[1] = 0;
                break;

            case Key.DMajor:
                buffer[0] = 2;
                buffer[1] = 0;
                break;

            case Key.AMajor:
                buffer[0] = 3;
                buffer[1] = 0;
                break;

            case Key.EMajor:
                buffer[0] = 4;
                buffer[1] = 0;
                break;

            case Key.BMajor:
                buffer[0] = 5;
                buffer[1] = 0;
                break;

            case Key.FSharpMajor:
                buffer[0] = 6;
                buffer[1] = 0;
                break;

            case Key.CSharpMajor:
                buffer[0] = 7;
                buffer[1] = 0;
                break;

            // Minor keys use the same first-byte values as their relative majors, with 1 in the
            // second byte; for example, CMinor writes 0xFD and 1.
            case Key.AFlatMinor:
                buffer[0] = 0xf9;
                buffer[1] = 1;
                break;

            case Key.EFlatMinor:
                buffer[0] = 250;
                buffer[1] = 1;
                break;

            case Key.BFlatMinor:
                buffer[0] = 0xfb;
                buffer[1] = 1;
                break;

            case Key.FMinor:
                buffer[0] = 0xfc;
                buffer[1] = 1;
                break;

            case Key.CMinor:
                buffer[0] = 0xfd;
                buffer[1] = 1;
                break;

            case Key.GMinor:
                buffer[0] = 0xfe;
                buffer[1] = 1;
                break;

            case Key.DMinor:
                buffer[0] = 0xff;
                buffer[1] = 1;
                break;

            case Key.AMinor:
                buffer[0] = 0;
                buffer[1] = 1;
                break;

            case Key.EMinor:
                buffer[0] = 1;
                buffer[1] = 1;
                break;

            case Key.BMinor:
                buffer[0] = 2;
                buffer[1] = 1;
                break;

            case Key.FSharpMinor:
                buffer[0] = 3;
                buffer[1] = 1;
                break;

            case Key.CSharpMinor:
                buffer[0] = 4;
                buffer[1] = 1;
                break;

            case Key.GSharpMinor:
                buffer[0] = 5;
                buffer[1] = 1;
                break;

            case Key.DSharpMinor:
                buffer[0] = 6;
                buffer[1] = 1;
                break;

            case Key.ASharpMinor:
                buffer[0] = 7;
                buffer[1] = 1;
                break;
        }
        // Every call builds a fresh buffer and a new message and replaces the field, leaving any
        // previously returned message unchanged.
        this.message = new ByteMessage(BlockKind.KeySignature, buffer);
    }
}
