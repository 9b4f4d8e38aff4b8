public static partial class ButtonPainter
{
	/// <summary>
	/// Colour set the painter applies to its shared colours.
	/// </summary>
	private enum PaintPalette
	{
		Lime = 0,
		Blue = 1
	}

	/// <summary>
	/// Which cached state images a control's tiles use: none (Normal), the toggle-button ones or
	/// the indicator ones.
	/// </summary>
	public enum StateKind
	{
		Normal = 0,
		Toggle = 1,
		Indicator = 2
	}
}
