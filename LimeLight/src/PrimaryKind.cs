/// <summary>
/// The status byte of a system common message (ControlMessage, PackedRecord2), as read from a MIDI
/// stream.
/// </summary>
public enum PrimaryKind
{
	MidiTimeCode = 0xF1,
	SongPositionPointer = 0xF2,
	SongSelect = 0xF3,
	Undefined1 = 0xF4,
	Undefined2 = 0xF5,
	TuneRequest = 0xF6
}
