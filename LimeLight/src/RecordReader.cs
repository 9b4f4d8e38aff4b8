using System;
using System.IO;

/// <summary>
/// Reads the first MTrk chunk of a MIDI stream into a Record whose messages are keyed by absolute
/// tick time.
/// </summary>
internal sealed class RecordReader
{
    private Stream str;				// source stream
    private byte[] stream = null;	// source data buffer
    private int sp = 0;				// stream pointer - absolute position in stream while parsing
    private int st_prev = 0;		// absolute time of the previous message
    private int st = 0;				// absolute time of the current message
    private int rstat = 0;			// status of the current message
    private int rmdat = 0;			// running status
    private Record track = new Record();
    private Record tr_tmp = new Record();
    private MidiChannelEvent mvoice = new MidiChannelEvent();
    private PackedRecord2 mcomm = new PackedRecord2();

    public RecordReader()
    {
    }

    public void Read(Stream instr)
    {
        str = instr;
        // Skips every byte up to and including the MTrk tag, so the header chunk before it is
        // passed over.
        FindTrackChunk();
        
        int size = ReadInt32();	// read MTrk chunk length
        // The chunk length is rejected if it is negative or, on a seekable stream, larger than the
        // bytes that remain.
        if(size < 0 || (instr.CanSeek && size > instr.Length - instr.Position))
        {
            throw new ApplicationFailure(StringDecoder.DecryptString(-580206547));
        }
        stream = new byte[size];

        // Read in the midi file
        int rc = 0;
        int n;
        while(rc < size && (n = instr.Read(stream, rc, size - rc)) > 0)
        {
            rc += n;
        }

        if(rc<size)
        {
            throw new ApplicationFailure(StringDecoder.DecryptString(-580206547));
        }

        // Parsing fills a fresh record, and track is replaced only after Parse returns; a failure
        // leaves GetResult returning the earlier result.
        tr_tmp = new Record();
        Parse();
        track = tr_tmp;
    }

    // *** start of file parser

    private void FindTrackChunk()
    {
        bool matched = false;
        while(!matched)
        {
            int read = str.ReadByte();
            if(read==77)		// 'M'
            {
                read = str.ReadByte();
                if(read==84)	// 'T'
                {
                    read = str.ReadByte();
                    if(read==114) // 'r'
                    {
                        read = str.ReadByte();
                        if(read==107) // 'k'
                            matched = true;
                    }
                }
            }
            // End of stream (-1) before the tag is found raises a failure instead of looping
            // forever.
            if(read<0)
            {
                throw new ApplicationFailure(StringDecoder.DecryptString(-580204309));
            }
        }
    }

    // Read and return next 32-bit integer from the stream
    private int ReadInt32()
    {
        byte[] bytes = new byte[4];
        int rc = str.Read(bytes,0,bytes.Length);
        if(rc<bytes.Length)
        {
            throw new ApplicationFailure(StringDecoder.DecryptString(-580206547));
        }
        // Chunk lengths are stored most significant byte first, so they are reversed on
        // little-endian hosts before BitConverter reads them: 00 00 00 06 gives 6.
        if(BitConverter.IsLittleEndian)
        {
            Array.Reverse(bytes);
        }
        return BitConverter.ToInt32(bytes, 0);
    }

    /// <summary>
    /// Parse the track data and store its messages in the record
    /// </summary>
    private void Parse()
    {
        // Initialize values that are part of the parsing state
        sp = 0;
        st = 0;
        rmdat = 0;

        // Each event is a delta time, then an optional status byte, then the event's data.
        while(sp < stream.Length)
        {
            // Store the start time of the previous message
            st_prev = st;

            // Add the delta time of the current message
            st += ReadVariableLength();

            // Get the status byte in order to see what the next message is
            if ((stream[sp] & 0x80) == 0x80)
            {
                rstat = stream[sp];
                sp++;
            }
            else
            {
                // Running status: the data byte is not consumed here, and the last channel status
                // is reused for it.
                rstat = rmdat;
            }

            ProcessEvent();	// Process MIDI event
        }
    }

    private void ProcessEvent()
    {
        // The 0xFF test comes before the realtime range, so 0xFF is always parsed as a meta event
        // and the realtime branch sees only 0xF8 to 0xFE.
        if((rstat>=0x80)&&(rstat<=0xEF))
        {
            ParseChannelMessage();
        }
        else if(rstat==0xFF)
        {
            ParseMetaEvent();
        }
        else if(rstat==0xF0)
        {
            ParseSysEx();
        }
        else if(rstat==0xF7)
        {
            ParseSysExEscape();
        }
        else if((rstat>=0xF1) && (rstat<=0xF6))
        {
            ParseSystemCommon();
        }
        else if((rstat>=0xF8)&&(rstat<=0xFF))
        {
            ParseSystemRealtime();
        }
    }

    private void ParseChannelMessage()
    {
        if(sp >= stream.Length)
        {
            throw new ApplicationFailure(StringDecoder.DecryptString(-580204398));
        }

        // Set the status and channel fields of a channel message
        mvoice.SetCommand(ChannelMessageValue.CommandFromData(rstat));
        mvoice.SetChannel(ChannelMessageValue.ClearChannel(rstat));

        // Set the first data field
        mvoice.SetFirstData(stream[sp]);
        sp++;

        // The builder is reused: a message with one data field must not keep the last one's second.
        mvoice.SetSecondData(0);

        // If the message has two data fields, set the second data field
        if(ChannelMessageValue.GetChannelCommandLength(mvoice.GetCommand())==2)
        {
            if(sp >= stream.Length)
            {
                throw new ApplicationFailure(StringDecoder.DecryptString(-580204398));
            }

            mvoice.SetSecondData(stream[sp]);
            sp++;
        }

        mvoice.Refresh();

        // Save message to storage
        tr_tmp.Add(st, mvoice.GetMessage());

        // Only channel messages set running status; sysex and system common messages clear it.
        rmdat = rstat;
    }

    private void ParseMetaEvent()
    {
        if(sp >= stream.Length)
        {
            throw new ApplicationFailure(StringDecoder.DecryptString(-580204398));
        }

        BlockKind metatype = (BlockKind)stream[sp];
        sp++;

        if(sp >= stream.Length)
        {
            throw new ApplicationFailure(StringDecoder.DecryptString(-580204398));
        }

        // Handle end of track events
        if(metatype==BlockKind.EndOfTrack)
        {
            // End of track stores its own delta time as the record offset, and sp++ skips its
            // length byte.
            tr_tmp.SetOffset(st-st_prev);
            sp++;
            return;
        }

        // ReadDataLength has already checked that this many bytes remain, so the copy stays inside
        // the buffer.
        byte[] data = new byte[ReadDataLength()];
        Array.Copy(stream, sp, data, 0, data.Length);
        tr_tmp.Add(st, new ByteMessage(metatype, data));	// save data
        sp += data.Length;
    }

    private void ParseSysEx()
    {
        rmdat = 0;
        // The status byte was consumed in Parse, so it is put back in front: a data length of 3
        // gives a 4-byte message starting with F0.
        byte[] bytes = new byte[ReadDataLength()+1];
        bytes[0] = 0xF0;
        Array.Copy(stream, sp, bytes, 1, bytes.Length-1);
        tr_tmp.Add(st,new TransferMessage(bytes));
        sp += bytes.Length-1;
    }

    private void ParseSysExEscape()
    {
        sp++;
        if(sp >= stream.Length)
        {
            throw new ApplicationFailure(StringDecoder.DecryptString(-580204398));
        }

        rmdat = 0;

        // If high bit is set at end of SysEx then it is an escape code
        if((stream[sp] & 0x80) == 0x80)
        {
            // Escape code, so set rstat and continue parsing
            rstat = stream[sp];
            sp++;
            ProcessEvent();	// Process MIDI event
            return;
        }

        // Stored with a leading F7, laid out the same way as ParseSysEx.
        byte[] bytes = new byte[ReadDataLength()+1];
        bytes[0] = 0xF7;
        Array.Copy(stream, sp, bytes, 1, bytes.Length-1);
        tr_tmp.Add(st,new TransferMessage(bytes));
        sp += bytes.Length-1;
    }

    private void ParseSystemCommon()
    {
        if(sp >= stream.Length)
        {
            throw new ApplicationFailure(StringDecoder.DecryptString(-580204398));
        }

        rmdat = 0;

        mcomm.SetPrimary((PrimaryKind)rstat);
        switch((PrimaryKind)rstat)
        {
            case PrimaryKind.MidiTimeCode:	// MTC Quarterframe
                mcomm.SetSecondary(stream[sp]);
                sp++;
                break;
            case PrimaryKind.SongPositionPointer:	// Song Pointer
                mcomm.SetSecondary(stream[sp]);
                sp++;
                // Song position pointer carries two data bytes, so the buffer end is checked again
                // before the second one.
                if(sp >= stream.Length)
                {
                    throw new ApplicationFailure(StringDecoder.DecryptString(-580204398));
                }

                mcomm.SetTertiary(stream[sp]);
                sp++;
                break;
            case PrimaryKind.SongSelect: // Song Select
                mcomm.SetSecondary(stream[sp]);
                sp++;
                break;
            case PrimaryKind.Undefined1:  // RESERVED
                break;
            case PrimaryKind.Undefined2:  // RESERVED
                break;
            case PrimaryKind.TuneRequest: // Tune Request
                break;
        }
        mcomm.Refresh();

        // Save message to storage
        tr_tmp.Add(st, mcomm.GetRecord());
    }

    private void ParseSystemRealtime()
    {
        // Realtime messages have no data bytes, so sp is not advanced.
        StatusCode sc = null;
        switch((CommandCode)rstat)
        {
            case CommandCode.ActiveSensing:
                sc = StatusCode.Zeta;
                break;
            case CommandCode.Clock:
                sc = StatusCode.Delta;
                break;
            case CommandCode.Continue:
                sc = StatusCode.Beta;
                break;
            case CommandCode.SystemReset:
                sc = StatusCode.Eta;
                break;
            case CommandCode.Start:
                sc = StatusCode.Alpha;
                break;
            case CommandCode.Stop:
                sc = StatusCode.Gamma;
                break;
            case CommandCode.Tick:
                sc = StatusCode.Epsilon;
                break;
        }

        // Save message to storage
        tr_tmp.Add(st, sc);
    }

    // Read in a variable-length quantity. These numbers are represented 7 bits
    // per byte, with MSB first.
    private int ReadVariableLength()
    {
        // Example: 0x7F gives 127, and 0x81 0x48 gives (1 << 7) | 0x48 = 200. Each continuation
        // byte shifts the result 7 bits left.
        if(sp >= stream.Length)
        {
            throw new ApplicationFailure(StringDecoder.DecryptString(-580204398));
        }

        int ret = 0;
        ret = stream[sp];
        sp++;

        if((ret & 0x80) == 0x80)
        {
            ret &= 0x7F;
            int c;
            do
            {
                if(sp >= stream.Length)
                {
                    throw new ApplicationFailure(StringDecoder.DecryptString(-580204398));
                }

                c = stream[sp];
                sp++;
                ret = ret << 7;
                ret |= (c & 0x7F);
            } while((c & 0x80)==0x80);
        }
        return ret;
    }

    // Read a variable-length data size and make sure that many bytes remain in the buffer.
    private int ReadDataLength()
    {
        int len = ReadVariableLength();
        // Negative lengths and lengths past the remaining bytes are rejected before any caller
        // copies data.
        if(len < 0 || len > stream.Length - sp)
        {
            throw new ApplicationFailure(StringDecoder.DecryptString(-580204398));
        }
        return len;
    }

    /// <summary>
    /// Before the first successful Read this returns an empty record.
    /// </summary>
    public Record GetResult()
    {
        return track;
    }
    
    // *** end of file parser
}
