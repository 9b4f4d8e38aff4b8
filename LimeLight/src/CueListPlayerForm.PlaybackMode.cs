public sealed partial class CueListPlayerForm
{
	/// <summary>
	/// What a new cue starts from: Blank clears the output, KeepOutput leaves it as it is,
	/// Snapshot clears it and merges the captured snapshot. The numbers are the ones the menu
	/// items report and the host message carries.
	/// </summary>
	private enum PlaybackMode
	{
		Blank = 0,
		KeepOutput = 1,
		Snapshot = 2
	}
}
