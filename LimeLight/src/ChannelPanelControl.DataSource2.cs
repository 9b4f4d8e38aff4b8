public partial class ChannelPanelControl
{
	/// <summary>
	/// Palette type of a channel, which the channel panels also show as their state: none set
	/// (None), bound Off, bound On or in Part, or a Numeric or Colour palette. The panels name the
	/// first three values after what they show (msNone, msLightsOff, msBlindedOn; the mode selector
	/// Normal, MirrorX, MirrorY) and keep any other value without showing it.
	/// </summary>
	public enum DataSource2
	{
		None = 0,
		msNone = None,
		Normal = None,
		Off = 1,
		msLightsOff = Off,
		MirrorX = Off,
		On = 2,
		msBlindedOn = On,
		MirrorY = On,
		Part = 3,
		Numeric = 4,
		Colour = 5
	}
}
