using System;

public sealed partial class PayloadEventArgs
{
	/// <summary>
	/// Why a fader level changed.
	/// </summary>
	public enum ChangeMode
	{
		None = 0,
		Direct = 1,
		Fade = 2,
		Manual = 3,
		HotKey = 4,
		MacroProcessing = 5,
		Reset = 6,
	}
}
