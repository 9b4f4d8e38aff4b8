/// <summary>
/// How the division of a MIDI file header counts time (MidiFileHeader.SetDivision): ticks per
/// quarter note, or SMPTE frames.
/// </summary>
public enum DivisionType
{
	Ppqn,
	Smpte
}
