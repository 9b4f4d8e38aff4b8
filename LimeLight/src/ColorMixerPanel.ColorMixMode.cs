public sealed partial class ColorMixerPanel
{
	/// <summary>
	/// Colour space the mixer works in, in the order of its three selections: RGB (0), CMY (1)
	/// and the hue-based space (2), which the code names Hsl, Hsv and Hue.
	/// </summary>
	public enum ColorMixMode
	{
		Rgb = 0,
		Cmy = 1,
		Hsl = 2,
		Hsv = Hsl,
		Hue = Hsl
	}
}
