/// <summary>
/// The type byte of a MIDI meta message (ByteMessage). RecordReader casts the type byte read from a
/// file straight to it, so the values are the standard meta types. The nine text kinds (1 to 9)
/// are the ones TextPayload carries; RecordLimit is the three-byte tempo block
/// (RecordLimitSetting, MultimediaClock) and XInputMidiCode the four-byte time signature block
/// (ByteConfig).
/// </summary>
public enum BlockKind
{
	SequenceNumber = 0x00,
	COMPILED_ICON = 0x01,
	RAW_ICON = 0x02,
	WAV = 0x03,
	MP3 = 0x04,
	ENTITYCONT = 0x05,
	BACKGROUND = 0x06,
	IMAGE = 0x07,
	COMPILED_IMAGE = 0x08,
	TEXT = 0x09,
	EndOfTrack = 0x2F,
	Tempo = 0x51,
	RecordLimit = Tempo,
	SmpteOffset = 0x54,
	TimeSignature = 0x58,
	XInputMidiCode = TimeSignature,
	KeySignature = 0x59,
}
