public sealed partial class DimmerControl
{
	/// <summary>
	/// How a slider shows its value: with one decimal (Float, also named Decimal, Normal and
	/// Locked), as a whole number (Int, Integer), or not at all (Unlocked, for a slider linked to
	/// another that shows a fixed label instead).
	/// </summary>
	public enum DisplayMode
	{
		Float = 0,
		Decimal = Float,
		Normal = Float,
		Locked = Float,
		Int = 1,
		Integer = Int,
		Unlocked = 2
	}
}
