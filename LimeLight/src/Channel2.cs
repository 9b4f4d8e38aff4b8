/// <summary>
/// A command for a cue list, sent by a hot key (HotKeyHandler.RunCueListCommand) to the cue list
/// editor in LevelChangedEventArgs3.
/// </summary>
public enum Channel2
{
	Go,
	Step,
	StepBack,
	FadeBack,
	FastForward,
	Pause,
	Stop,
}
