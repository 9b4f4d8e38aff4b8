public sealed partial class Fader
{
	/// <summary>
	/// How GoWithReason moves the fader. Up and Down are the latched fades (a fade in, flash or
	/// mute goes up; a fade out, release or unmute comes down), StepUp and StepDown the step
	/// fades; every other command (Direct, Auto, HTP) is a direct move to the level.
	/// </summary>
	public enum FadeCommand
	{
		Direct = 0,
		Auto = Direct,
		HTP = Direct,
		Up = 1,
		FadeIn = Up,
		Flash = Up,
		Mute = Up,
		Down = 2,
		FadeOut = Down,
		Release = Down,
		Unmute = Down,
		StepUp = 3,
		StepDown = 4
	}
}
