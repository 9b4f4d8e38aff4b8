/// <summary>
/// The status byte of a MIDI system realtime message (StatusCode): the standard realtime types.
/// ActiveSensing and SystemReset are the MIDI parser's names for ActiveSense and Reset; Record,
/// Pause, Resume and Idle are the EventDispatcher's names, each the code whose StatusCode its
/// MessageKindArgs of the same name carries (Record ActiveSense, Pause Clock, Resume Tick), Idle
/// being the one code left for it (Continue).
/// </summary>
public enum CommandCode
{
	Clock = 0xF8,
	Tick = 0xF9,
	Start = 0xFA,
	Continue = 0xFB,
	Stop = 0xFC,
	ActiveSense = 0xFE,
	Reset = 0xFF,

	ActiveSensing = ActiveSense,
	SystemReset = Reset,

	Record = ActiveSense,
	Pause = Clock,
	Resume = Tick,
	Idle = Continue,
}
