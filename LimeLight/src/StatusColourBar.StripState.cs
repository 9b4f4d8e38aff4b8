public partial class StatusColourBar
{
	/// <summary>
	/// What the strip shows: grey (Off), the strip colour (On), or the strip colour only while the
	/// bar is active (WhenActive). Normal stands for Off, Highlighted and Active for On.
	/// </summary>
	public enum StripState
	{
		Off = 0,
		On = 1,
		WhenActive = 2,
		Normal = Off,
		Highlighted = On,
		Active = On
	}
}
