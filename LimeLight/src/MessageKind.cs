/// <summary>
/// The kind of a MIDI message (IDataBlock.GetHeader): it tells which message class a block is, so
/// that a reader can cast it (MidiWriter, EventDispatcher, Record).
/// </summary>
public enum MessageKind
{
	/// <summary> A channel message (ChannelMessageValue). </summary>
	Channel,
	/// <summary> A system exclusive message (TransferMessage). </summary>
	SystemExclusive,
	/// <summary> A system common message (ControlMessage). </summary>
	SystemCommon,
	/// <summary> A system realtime message (StatusCode). </summary>
	SystemRealtime,
	/// <summary> A meta message of a MIDI file (ByteMessage). </summary>
	Meta
}
